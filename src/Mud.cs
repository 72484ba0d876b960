/*
 * A dirt patch that grows in from a tenth of its scale and is worn away by moving the pointer over
 * it. Pointer enter or press turns counting on, and each counted frame subtracts the pointer's
 * travel, measured in screen heights, from life while also shrinking the target scale. When life
 * drops below zero, the patch reports itself to MudController, shrinks to nothing and is destroyed
 * two seconds later. Pointer up or exit turns counting off and resets the tracked position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Mud : MonoBehaviour,
IDragHandler, IBeginDragHandler,
IPointerDownHandler, IPointerEnterHandler,
IPointerUpHandler, IPointerExitHandler
{
    [SerializeField]
    float life;
    [SerializeField]
    bool canCount;
    public bool lifeEnd;
    /// <summary>
    /// Vector3.zero here means that there is no previous pointer position yet.
    /// </summary>
    Vector3 oldMousePosition = Vector3.zero;
    float speedScale;
    Vector3 startLocalScale;
    void Start()
    {
        startLocalScale = transform.localScale;
        transform.localScale = Vector3.one * 0.1f;
        speedScale = 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame the scale eases toward the target by 0.5 × deltaTime of the remaining gap;
        // after clearing, the rate becomes 1 and the target becomes zero.
        transform.localScale = Vector3.Lerp(transform.localScale, startLocalScale, speedScale * Time.deltaTime);
        if (canCount)
        {
            // On the first counted frame after the pointer comes back, start from the current
            // pointer position so no jump is subtracted from life.
            if (oldMousePosition == Vector3.zero)
            {
                oldMousePosition = Input.mousePosition;
            }

            if (!lifeEnd)
            {
                // With life 2 and a display 1080 pixels high, 2160 pixels of pointer travel clear
                // the patch.
                life -= (oldMousePosition - Input.mousePosition).magnitude / Screen.currentResolution.height;
                // This runs on every counted frame, even without movement, so a patch shrinks
                // while the pointer merely rests on it.
                startLocalScale = Vector3.Lerp(startLocalScale, startLocalScale / 2f, speedScale / 4f * Time.deltaTime);
                if (life < 0)
                {
                    // Setting lifeEnd stops this block, so MudClear runs once per patch.
                    lifeEnd = true;
                    MudController.Instance.MudClear(this);
                    startLocalScale = Vector3.zero;
                    speedScale = 1f;
                    Destroy(gameObject, 2f);
                }
            }
            oldMousePosition = Input.mousePosition;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        canCount = true;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        canCount = true;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        canCount = false;
        oldMousePosition = Vector3.zero;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        canCount = false;
        oldMousePosition = Vector3.zero;
    }
}
