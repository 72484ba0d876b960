/*
 * Spins in place at a random speed and direction and counts timeToShow down. When the count
 * reaches zero it records between two and four new fish of typeFish in PlayerPrefs, with mission
 * progress and a birth message for each, and destroys itself. Touching a Ground trigger freezes
 * its Rigidbody and stops the spin.
 */
using UnityEngine;

public class Cavar : MonoBehaviour
{

    float speedRotate;


    [SerializeField]
    public float timeToShow;


    bool inEathf = false;

    bool isGrow = false;

    [SerializeField]
    public int typeFish;

    private Cavar(float _time, int _type)
    {
        timeToShow = _time;
        typeFish = _type;
    }

    void Awake()
    {
    }

    void Start()
    {
        speedRotate = Random.Range(0.5f, 0.6f);
        int side = Random.Range(0, 2);
        // Integer Random.Range excludes its upper bound, so side is 0 or 1 and the speed's sign is
        // chosen with equal odds.
        speedRotate = (side == 1 ? 1 : -1) * speedRotate;

    }


    // Update is called once per frame
    void Update()
    {
     
        transform.Rotate(transform.forward, speedRotate, Space.World);
        if (timeToShow > 0)
        {
            timeToShow -= Time.deltaTime;
        }
        else
        {

            if (!isGrow)
            {
                isGrow = true;
                // The upper bound 5 is excluded, so young is 2, 3 or 4.
                int young = Random.Range(2, 5);
                while (young > 0)
                {
                    young--;
                    PlayerPrefs.SetInt("CountFishType" + typeFish, PlayerPrefs.GetInt("CountFishType" + typeFish, 0) + 1);
                    ExperienceLevel.CompleteMission(TaskType.GrowAChild);
                    MessagesController.Insatance.Add(MessagesController.MessageKind.bornNew);
                    Destroy(gameObject);
                }
            }
        }


    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ground"))
        {


            Rigidbody r = GetComponent<Rigidbody>();
            r.constraints = RigidbodyConstraints.FreezeAll;
            speedRotate = 0;

        }
    }

}
