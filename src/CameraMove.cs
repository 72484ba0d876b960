using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public Transform targetCamera;

    public Vector3 diff;
    private Vector3 target;
    bool moveTo;

    private void Awake()
    {
        // Stores the starting offset to targetCamera; every move keeps this offset from the point
        // passed in.
        diff = transform.position - targetCamera.position;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void InstanseMoveToTarget(Vector3 _target)
    {
        target = _target;
        transform.position = _target + diff;
    }

    public void SetTarget(Vector3 _target)
    {
        target = _target;
        moveTo = true;
    }

    /// <summary>
    /// Runs whether or not a target was set; until then target is Vector3.zero.
    /// </summary>
    void Update()
    {
        if (Vector3.Distance(transform.position, target + diff) < 0.2f)
        {
            moveTo = false;
            return;
        }
        // Closes a share of the gap each frame by real time, so it still moves when timeScale is
        // 0.
        transform.position = Vector3.Lerp(transform.position, target + diff, Time.unscaledDeltaTime);

    }
}
