/*
 * Spawns dirt patches inside a box given by this object's position and scale, tracks the live ones
 * and reports dirt as a happiness score. Update counts down a 15-second timer and then calls
 * MakeMud. If patches exist, MakeMud clones one nearby; if none exist, it starts a new patch on
 * the box's +X face half the time. Each Mud calls MudClear when wiped, which removes it, pays the
 * player and posts a notice once the last one is gone.
 */
using System.Collections.Generic;
using UnityEngine;

public class MudController : MonoBehaviour, IHappy
{
    private static MudController instance;
    [SerializeField]
    private float timerMakeMud = 0;
    public List<Mud> muds = new List<Mud>();
    public static MudController Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<MudController>();
            return instance;
        }
    }
    void Start()
    {
        timerMakeMud = 15;
    }

    // Update is called once per frame
    void Update()
    {
        if (timerMakeMud > 0)
        {
            timerMakeMud -= Time.deltaTime;
        }
        else
        {
            MakeMud();
        }
    }

    /// <summary>
    /// Any live patch lowers happiness by 1; with none it is 0.
    /// </summary>
    public int HappyRate()
    {
        if (CheckHaveMud())
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    public int HappyFace()
    {
        if (CheckHaveMud())
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    public bool CheckHaveMud()
    {
        return (muds.Count > 0);
    }

    private void MakeMud(Mud mud)
    {
        muds.Add(mud);
    }

    /// <summary>
    /// Every wiped patch, not only the last, adds 5 money and completes a SellAnimal mission; the
    /// AquaClear notice appears only when the list becomes empty.
    /// </summary>
    public void MudClear(Mud mud)
    {
        muds.Remove(mud);
        if (!CheckHaveMud())
        {
            MessagesController.Insatance.Add(MessagesController.MessageKind.AquaClear);
        }
        ExperienceLevel.CompleteMission(TaskType.SellAnimal);
        ShopController.Instance.AddMoney(5);
    }

    public bool CheckPointInArea(Vector3 pos)
    {
        Vector3 localpos = transform.position - pos;
        localpos = new Vector3(Mathf.Abs(localpos.x), Mathf.Abs(localpos.y), Mathf.Abs(localpos.z));
        // Vector3.Min works per component, so equality means each absolute offset is within half
        // the scale on its axis: an x offset of 2 in a box of x-scale 6 passes because 2 ≤ 3. The
        // box is treated as axis-aligned.
        if (Vector3.Min(localpos, transform.localScale / 2f) == localpos)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clamping each axis separately moves an outside point to the nearest point of the same box.
    /// </summary>
    public Vector3 GetPositinInArea(Vector3 pos)
    {
        float newX = Mathf.Clamp(pos.x, transform.position.x - transform.localScale.x / 2, transform.position.x + transform.localScale.x / 2);
        float newY = Mathf.Clamp(pos.y, transform.position.y - transform.localScale.y / 2, transform.position.y + transform.localScale.y / 2);
        float newZ = Mathf.Clamp(pos.z, transform.position.z - transform.localScale.z / 2, transform.position.z + transform.localScale.z / 2);
        Vector3 newPos = new Vector3(newX, newY, newZ);
        return newPos;
    }

    void CreateClone(Vector3 pos)
    {
        // The clone keeps the source X, and its Y and Z are shifted by up to 3 units before being
        // clamped back into the box.
        Vector3 newPos = new Vector3(pos.x, pos.y + Random.Range(-3f, 3f), pos.z + Random.Range(-3f, 3f));
        newPos = GetPositinInArea(newPos);
        GameObject clone = Instantiate(PrefabManagger.Instance.mud, newPos, Quaternion.Euler(Random.Range(0, 360), 0, 0));
        muds.Add(clone.GetComponent<Mud>());
    }
    private void MakeMud()
    {
        timerMakeMud = 15;
        // The timer is reset first, so each 15-second tick spawns at most one patch.
        if (CheckHaveMud())
        {
          // This takes whichever Mud the scene search returns, which need not be in the list.
          Mud myMud =  FindObjectOfType<Mud>();
          CreateClone(myMud.transform.position);
        }
        else
        {
            // The integer Range excludes its maximum and returns 1 or 2, so a new patch starts on
            // half the ticks that find the tank clean.
            if (Random.Range(1, 3) == 1)
            {
                Vector3 posMud = transform.position + new Vector3(transform.localScale.x / 2, Random.Range(-transform.localScale.y / 2, transform.localScale.y / 2), Random.Range(-transform.localScale.z / 2, transform.localScale.z / 2));
                MessagesController.Insatance.Add(MessagesController.MessageKind.DirtyAqua);
                GameObject clone = Instantiate(PrefabManagger.Instance.mud, posMud, Quaternion.Euler(Random.Range(0, 0), 0, 0));
                muds.Add(clone.GetComponent<Mud>());
            }
        }
    }
}
