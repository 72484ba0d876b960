using UnityEngine;

public class init : MonoBehaviour
{
    //for unity static Batch
    public GameObject[] go;
    // Start is called before the first frame update
    void Start()
    {
        foreach (var item in go)
        {

            // Combined copies must not be moved, since their meshes are merged for static
            // batching.
            StaticBatchingUtility.Combine(Instantiate(item));
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
