/*
 * Runs one tank's animals: the fish list, a box-shaped swim area, a breeding timer and the food on
 * the tree. The area is centred on this transform, refreshed every frame, with full size 13 by 2
 * by 5. Outside menu scenes the timer starts at 40 seconds; when it drops below zero
 * FindFishToMakeChild resets it to 20 or 40, so pairing attempts repeat. Feed buys food, spawns a
 * worm or meat object and tells every fish, and WormRemove undoes that. Happiness queries are
 * forwarded to the tank's AlgaController.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AnimalManagger : MonoBehaviour, IHappy
{
    public Valter currentValter;
    [Header("Aquarium setting")]
    public int echelon;
    public bool isMenu;
    public bool childBorn;
    /// <summary>
    /// Static, so the value is shared by all managers.
    /// </summary>
    public static FishBot parentChiBot;
    Vector3 startPosition;
    /// <summary>
    /// Full size of the area box, so its half extents are 6.5, 1 and 2.5.
    /// </summary>
    Vector3 startLocalScale = new Vector3(13, 2, 5);

    public Transform animalParrent;

    public List<FishBot> fishReadyToMama = new List<FishBot>();
    public List<FishBot> fishReadyToPapa = new List<FishBot>();
    [Header("Fishs")]
    public List<FishBot> fishs;
    public GameObject[] fishObject;

    [SerializeField]
    private float timerMakeChild;
    [SerializeField]
    private List<Worm> worms = new List<Worm>();
    /// <summary>
    /// A fish with withBaby counts twice; for example, 3 fish with one of them withBaby gives 4.
    /// </summary>
    public int AnimalCount
    {
        get
        {
            int count = 0;
            for (int x = 0; x < fishs.Count; x++)
            {
                if (fishs[x].withBaby)
                {
                    count++;
                }
                count++;
            }
            return count;
        }
    }

    private void Awake()
    {
        fishs = new List<FishBot>();
        currentValter = GetComponentInChildren<Valter>();
    }

    public bool CheckPointInArea(Vector3 pos)
    { 
        // For example, with centre (0,0,0) the point (3,0.5,-2) gives offset (3,0.5,2), which is
        // within (6.5,1,2.5), so it is inside.
        var offset = startPosition - pos;
        offset = new Vector3(Mathf.Abs(offset.x), Mathf.Abs(offset.y), Mathf.Abs(offset.z)); 
        // Vector3.Min equals offset only when every axis offset is within the half size, boundaries
        // included.
        if (Vector3.Min(offset, startLocalScale/2) == offset)
        {
            return true; 
        }
        return false;
    }

    /// <summary>
    /// Among fish that CanBeFather, fewer males than females means a male is needed; for example, 1
    /// male and 2 females gives true, while equal counts give false.
    /// </summary>
    public bool CheckNeedMan(FishBot bot)
    { 
        if (!ShopController.Instance.animalShop.cloudAnimalItem[bot.typeInt].canBeAMan)
        {
            return false;
        }

        int  menCount = 0;
        int  womanCount = 0;

        foreach (var a in fishs)
        {  
            if (a.CanBeFather())
            {
                if (a.isMale)
                    menCount++;
                else
                    womanCount++;
            }
        } 
        if (menCount >= womanCount)
        {
            return false; 
        }
        return true;
    }

    public int HappyRate()
    { 
        return currentValter.algaController.HappyRate(); 
    }

    public int HappyFace()
    { 
        return currentValter.algaController.HappyFace();
    }

    public Vector3 GetPositinInArea(Vector3 pos)
    {
        if (CheckPointInArea(pos)) return pos; 

        // Each axis is clamped on its own; for example, x 10 with centre x 0 becomes 6.5.
        return new Vector3(Mathf.Clamp(pos.x, startPosition.x - startLocalScale.x / 2, startPosition.x + startLocalScale.x / 2),
            Mathf.Clamp(pos.y, startPosition.y - startLocalScale.y / 2, startPosition.y + startLocalScale.y / 2),
            Mathf.Clamp(pos.z, startPosition.z - startLocalScale.z / 2, startPosition.z + startLocalScale.z / 2));
    }

    public Vector3 GetRandomPos()
    {
        // The result has world y 0, not the centre's y.
        startPosition = transform.position;
        return new Vector3(Random.Range(startPosition.x - startLocalScale.x / 2, startPosition.x + startLocalScale.x / 2), 0,
            Random.Range(startPosition.z - startLocalScale.z / 2, startPosition.z + startLocalScale.z / 2));
    }

    void Start()
    {
        if (isMenu)
        {
            StartRandomFishMenu();
        }
        else
        {
            // Menu tanks never breed on the timer, but the space key still triggers pairing.
            timerMakeChild = 40;
        }
    }



    public void AnimalIsChild(FishBot parrent)
    {
        childBorn = true;
        parentChiBot = parrent;
    }


    void Update()
    {
        // The area follows this object as it moves.
        startPosition = transform.position;
        if (Input.GetKeyDown("space"))
        {
            FindFishToMakeChild();
        }

        if (!isMenu && timerMakeChild >= 0)
        { 
          timerMakeChild -= Time.deltaTime;
          // At zero the tank asks its animals to pair, as the space key does.
          if (timerMakeChild < 0)
              FindFishToMakeChild();
        }
    }

    /// <summary>
    /// Pairs at most one couple per call: the first happy male, as papa, with a same-type female
    /// that has not bred, as FishBot.FindGirl picks.
    /// The timer becomes 20, or 40 once a pair is chosen, even if the cap later stops it.
    /// </summary>
    public void FindFishToMakeChild()
    {

        fishReadyToMama.Clear();
        fishReadyToPapa.Clear();
        Debug.Log("Find Love");
        timerMakeChild = 20;
        // Only fish that CanBeFather enter either list; each of them is in the papa list, and
        // those passing CheckCanFindGIrl are also in the mama list.
        for (int x = 0; x < fishs.Count; x++)
        {
            if (fishs[x].CanBeFather())
            {
                if (fishs[x].CheckCanFindGIrl()) fishReadyToMama.Add(fishs[x]);
                fishReadyToPapa.Add(fishs[x]);
            }
        }

        if (fishReadyToMama.Count > 0)
        {
            for (int x = 0; x < fishReadyToMama.Count; x++)
            {
                // fishReadyToMama holds the happy males (CheckCanFindGIrl); each is also in the
                // papa list, so p != it keeps a fish from pairing with itself. The female is the mama.
                FishBot target = fishReadyToPapa.FirstOrDefault(p => p.typeInt == fishReadyToMama[x].typeInt && p != fishReadyToMama[x] && p.isMale != fishReadyToMama[x].isMale && !p.haveBaby);
                if (target)
                {
                    FishSwimToMakeChild(fishReadyToMama[x], target);
                    timerMakeChild = 40;
                    Debug.Log("Love FishSwimToMakeChild");
                    break;
                }
            }
        }
    }

    public void FishSwimToMakeChild(FishBot papa, FishBot mama)
    {
        // The cap reads the currently selected tank through ValterController, not this manager's
        // own count.
        if (ValterController.Instance.currentValter.animalManagger.AnimalCount >= (ShopController.Instance.valterShop.cloudContainerItem[ShopController.Instance.CurrentValter]).maxAnimal)
        {
            return;
        }
        // Each fish points to the other before both swim; the second argument is the one flagged
        // as mama.
        papa.parrent = mama;
        mama.parrent = papa;
        mama.SwimToGirl();
        papa.SwimToGirl();
        mama.isMama = true;

    }

    private void StartRandomFishMenu()
    {
        // Needs at least five fishObject entries; offsets keep x at 0, y within ±1 and z within
        // ±2.5 around this object, and these fish are not added to fishs.
        for (int x = 0; x < 5; x++)
        {
            Vector3 val = new Vector3(0, Random.Range(-startLocalScale.y / 2, startLocalScale.y / 2),
                                      Random.Range(-startLocalScale.z / 2, startLocalScale.z / 2));
            GameObject newFish = Instantiate(fishObject[x], transform.position + val, Quaternion.identity);
            newFish.GetComponent<FishBot>().Activate();
        }
    }

    public void RemoveFish(FishBot bot)
    {
        // A fish not in the list is only logged; otherwise it is destroyed, the tank is saved and
        // the lose check runs.
        if (fishs.Contains(bot))
        {
            fishs.Remove(bot);
            Destroy(bot.gameObject);
            currentValter.Save();
            ValterController.Instance.CheckLose(); 

        }
        else
        {
            Debug.Log(" Рыбу продаем а ее нету,, может сдохла уже ");
        }
    }

    public FishBot AddFish(AnimalParam param)
    {
        return AddFish(param, Vector3.zero);
    }

    public FishBot AddFish(AnimalParam param, Vector3 pos)
    {
        Vector3 val;
        // Vector3.zero means no position was given, so a fish cannot be placed exactly at the
        // local origin; it gets a random local x and z inside the box at height 1.
        if (pos == Vector3.zero)
        {
            val = new Vector3(Random.Range(-startLocalScale.x / 2, startLocalScale.x / 2), 1,
                 Random.Range(-startLocalScale.z / 2, startLocalScale.z / 2));
        }
        else
        {
            val = pos;
        }
        var prefab = ShopController.Instance.animalShop.Animals[param.animalType];

        // The position is local to animalParrent.
        var newAnimal = Instantiate(prefab, animalParrent);
        newAnimal.transform.localPosition = val;
        ShopController.Instance.animalShop.InitParamFish(newAnimal, param.animalType);
        newAnimal.parrentMannager = this;
        newAnimal.Initialization(param);
        fishs.Add(newAnimal);
        return newAnimal;
    }

    public Worm FindWorm(Vector3 pos)
    {
        // Food whose canSearsh is false is dropped from the list for good; on equal distances the
        // first entry wins.
        worms = worms.Where(p => p.canSearsh).ToList();
        if (worms.Count == 0)
        {
            return null;
        }
        var worm = worms.FirstOrDefault(p => ((p.transform.position - pos).magnitude) == worms.Min(a => (a.transform.position - pos).magnitude));
        return worm;
    }

    public void Save()
    {
        currentValter.Save();
    }

    public void WormRemove(Worm worm)
    {
        // Each fish is told before the object is destroyed.
        worms.Remove(worm);
        for (int x = 0; x < fishs.Count; x++)
        {
            fishs[x].WormRemoveInFish(worm);
        }
        Destroy(worm.gameObject);

    }

    public void Feed()
    {
        // Food is spawned only when the purchase succeeds.
        if (ShopController.Instance.Buy(1, -1))
        {
            GameObject newWorn;
            // Animal types 0, 1 and 4 get the worm prefab; all other types get meat.
            if (currentValter.animalType == 0 || currentValter.animalType == 1 || currentValter.animalType == 4)
            {
                newWorn = PrefabManagger.Instance.worm;
            }
            else
            {
                newWorn = PrefabManagger.Instance.meat;
            }
            var worn = Instantiate(newWorn, animalParrent);
            worn.transform.position = GetRandomPos() + Vector3.up * 1;

            var newPart = Instantiate(PrefabManagger.Instance.adultParticle, worn.transform.position, Quaternion.identity);

            // Only the particle is timed; the food stays until WormRemove.
            Destroy(newPart, 3f);
            WormAdd(worn.GetComponent<Worm>());
           
            GameManager.Instance.SoundPlay("Feed");
        }
    }

    void WormAdd(Worm worm)
    {
        worms.Add(worm);
        for (int x = 0; x < fishs.Count; x++)
        {
            fishs[x].WormAddNew();
        }
    }

    /// <summary>
    /// Unlike RemoveFish, this neither destroys the fish nor saves.
    /// </summary>
    public void Remove(FishBot fish)
    {
        if (fishs.Contains(fish))
        {
            fishs.Remove(fish);
        }
    }

}
