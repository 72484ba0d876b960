/*
 * Manages decor slots placed at the Plan1 points and the happiness they give. Awake marks every
 * slot empty with -1, fills freePosition with all points, and finds the Valter and AnimalManagger
 * in its children. AddAlga picks a random free slot, records it in PlayerPrefs and the campaign
 * save, then AddOnMap spawns the shop prefab, takes the slot out of freePosition and adds its
 * happiness. HappyRate turns the summed happiness per fish into a bonus tier. SellAllDecor undoes
 * all of this and rebuilds the free list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class AlgaController : MonoBehaviour, IHappy
{
    private Valter valter;
    private AnimalManagger animalManagger;
    public Transform[] Plan1;
    public Transform algasParrent;
    public GameObject[] algasPrefabs;
    /// <summary>
    /// Decor index per slot, parallel to Plan1; -1 marks an empty slot.
    /// </summary>
    public int[] algas;

    /// <summary>
    /// Plan1 points without decor; it must stay in step with algas, since AddAlga draws only from
    /// here.
    /// </summary>
    private List<Transform> freePosition = new List<Transform>();
    private Transform[] busyPosition;

    [SerializeField, Header("OnlyForViev")]
    public float commonHappy;
    public int startCommonHappy;
    public int ilgaPointsCount;

    private void Awake()
    {
        // One slot per Plan1 point, so Plan1 must be assigned before Awake runs.
        ilgaPointsCount = Plan1.Length;
        algas = new int[ilgaPointsCount];
        for (int x = 0; x < algas.Length; x++)
        {
            algas[x] = -1;
        }
        InitFreePositin();
        valter = GetComponentInChildren<Valter>();
        animalManagger = GetComponentInChildren<AnimalManagger>();
    }

    void Start()
    {
    }

    void InitFreePositin()
    {
        foreach (var t in Plan1)
        {

            freePosition.Add(t);
        }
    }

    private void LoadAlga()
    {
        commonHappy = startCommonHappy = 0;
    }

    public void AddOnMap(int num, int pos)
    {
        // num indexes the shop's Decors and pos indexes Plan1. Callers pass a free slot; AddAlga
        // does so by drawing from freePosition.
        var prefab = ShopController.Instance.decorShop.Decors[num];
        var newObj = Instantiate(prefab, Plan1[pos].position, prefab.transform.rotation);
        freePosition.Remove(Plan1[pos]);
        newObj.transform.parent = algasParrent;
        // The sum is later divided by the fish count in HappyRate.
        commonHappy += ShopController.Instance.decorShop.HappyByIndex(num);
        algas[pos] = num;
    }



    /// <summary>
    /// True while a slot is free; AddAlga needs that, because with an empty list it would read
    /// freePosition[0].
    /// </summary>
    public bool CanAddAlga()
    { 
            if (freePosition.Count == 0)
            {
                return false; 
            }
            return true;
    }


    public void AddAlga(int _num)
    {
        // The integer Random.Range excludes its upper bound, so any free point can be picked;
        // IndexOf maps it back to its slot number.
        var point = freePosition[UnityEngine.Random.Range(0, freePosition.Count)];
        var pos = Array.IndexOf(Plan1, point);

        // For example, slot 3 is stored under the key "alga_3".
        PlayerPrefs.SetInt("alga_" + pos, _num);
        SaveDecor(pos, _num);

        Instantiate(PrefabManagger.Instance.adultParticle, Plan1[pos].transform.position, Quaternion.identity);
        AddOnMap(_num, pos);
    }


    /// <summary>
    /// The save entry is chosen by valter.valterCount. Its list is created on first use with 16
    /// entries of -1, so freePos must be below 16.
    /// </summary>
    void SaveDecor(int freePos, int num)
    {
        var save = SaveManager.Instance.saveData.campainSaver[valter.valterCount];
        if (save.decorsOnPlate == null)
        {
            save.decorsOnPlate = new List<int>();
            for (int x = 0; x < 16; x++)
            {
                save.decorsOnPlate.Add(-1);
            }
        }
        save.decorsOnPlate[freePos] = num;
        SaveManager.Instance.SaveData();
    }




    void clearSave()
    {
        var save = SaveManager.Instance.saveData.campainSaver[valter.valterCount];
        save.decorsOnPlate = new List<int>();
        for (int x = 0; x < 16; x++)
        {
            save.decorsOnPlate.Add(-1);
        }

        SaveManager.Instance.SaveData();

    }

    /// <summary>
    /// Returns the free point with the smallest x. Because min starts at 1000, index stays 0 if
    /// every x is 1000 or more; an empty list throws on freePosition[0].
    /// </summary>
    Transform FindFarther()
    {
        float min = 1000;
        int index = 0;
        for (int x = 0; x < freePosition.Count; x++)
        {
            if (freePosition[x].position.x < min)
            {
                index = x;
                min = freePosition[x].position.x;
            }
        }
        return freePosition[index];
    }

    /// <summary>
    /// For example, commonHappy 30 with 4 fish gives rate 7.5; Max keeps zero fish from dividing by
    /// zero. The loop keeps the last tier whose ratio the rate reaches, and 0 if none is reached.
    /// </summary>
    public int HappyRate()
    {
        float rate = commonHappy / Mathf.Max(animalManagger.fishs.Count, 1);
        var arr = CloudLoadedParam.Instance.decorParams;
        int addHappy = 0;
        for (int x = 0; x < arr.Length; x++)
        {
            if (rate >= arr[x].ratio) addHappy = arr[x].addHappy;
        }
        return addHappy;
    }

    public int HappyFace()
    { 
        // Negative tiers are reported as 0.
        if (HappyRate() <= 0) return 0;
        return HappyRate();
    }

    void Update()
    {

    }
    
    public void SellAllDecor()
    {
        MessagesController.Insatance.Add(MessagesController.MessageKind.SellDecor);

        AnalyticsPack.Analytics.Instance.events.SendEventByName("Sell Item", "All decor", string.Empty);
        // GetComponentsInChildren includes algasParrent's own transform, which is why the check
        // below skips it.
        var children = algasParrent.GetComponentsInChildren<Transform>();
        foreach (var el in children)
        {
            if (el != algasParrent) GameObject.Destroy(el.gameObject);
        }
        // Happiness returns to its base value before each sold decor is passed to the shop.
        commonHappy = startCommonHappy;
        for (int x = 0; x < ilgaPointsCount; x++)
        {
            if (algas[x] != -1)
            {
                ShopController.Instance.SellDecor(algas[x]);
                algas[x] = -1;

            }
            clearSave();
        }
        // Every Plan1 point becomes free again.
        freePosition.Clear();
        InitFreePositin();
    }

}
