/*
 * Holds the player's coins and the shop stock. Initialize fills the animal and aviary rows from
 * the balance sheet and grants the start reward on the first run. Buy is this class's only
 * deduction path: it either subtracts the price, saves to PlayerPrefs and raises UPDATE_GUI, or
 * raises NO_MONEY, which this component answers itself by opening noMoneyPanel. The buy and sell
 * methods act on ValterController's current aviary. The sheet rows are null until Initialize runs,
 * so UpdateShop, BuyAnimal, InitParamFish and SellFish need it to run first.
 */
using System;
using UnityEngine;

/// <summary>Coins, and buying and selling animals and decor.</summary>
public class ShopController : MonoBehaviour
{
    [Serializable]
    public class CloudAnimalItem
    {
        public string name;
        public int price;
        public int priceSell;
        public bool canBeAMan;
        public int needHappyToFuck;
        /// <summary>
        /// Copied into FishBot.lifeTime by InitParamFish.
        /// </summary>
        public float lifeTime;
        public float speed;
    }

    [Serializable]
    public class CloudContainerItem
    {
        public string name;
        /// <summary>
        /// BuyAnimal compares an aviary's AnimalCount against this limit.
        /// </summary>
        public int maxAnimal;
    }

    [Serializable]
    public class AnimalShop
    {
        public CloudAnimalItem[] cloudAnimalItem;
        public FishBot[] Animals;

        /// <summary>Sets a new animal's values from its type's row.</summary>
        public void InitParamFish(FishBot fish, int type)
        {
            // type must be a valid row index; an index out of range throws, and so does a call
            // before Initialize has filled the array.
            var item = cloudAnimalItem[type];
            fish.typeInt = type;
            fish.prise = item.price;
            fish.lifeTime = item.lifeTime;
            fish.startSpeed = item.speed;
        }
    }

    [Serializable]
    public class ValterShop
    {
        public CloudContainerItem[] cloudContainerItem;
    }

    [Serializable]
    public class DecorShop
    {
        /// <summary>Prefabs carrying Alga.</summary>
        public GameObject[] Decors;

        public int HappyByIndex(int num)
        {
            // num indexes Decors; the value is the prefab's addFunny, for example 15 for the third
            // decor built by the example scene.
            return Decors[num].GetComponent<Alga>().addFunny;
        }
    }

    static ShopController instance;
    public static ShopController Instance
    {
        get
        {
            // Unity's == also reports a destroyed component as null, so the lookup runs again
            // after a scene change.
            if (instance == null)
                instance = FindObjectOfType<ShopController>();
            return instance;
        }
    }

    public int scores;
    /// <summary>
    /// BuyAnimal looks up the aviary limit by this index rather than by the current aviary's type.
    /// </summary>
    public int CurrentValter;
    public Sprite[] fishImages;
    public AnimalShop animalShop = new AnimalShop();
    public ValterShop valterShop = new ValterShop();
    public DecorShop decorShop = new DecorShop();
    public ShopPanelItemAnimal[] animalItems;
    public GameObject noMoneyPanel;

    void Awake()
    {
        // Coins start at 0 when PlayerPrefs holds no saved value.
        scores = PlayerPrefs.GetInt(GamePrefsKey.scores, 0);
        // Registered in Awake and removed in OnDestroy, so a destroyed shop is no longer called on
        // NO_MONEY.
        EventManager.AddEventListener(GameEventNames.NO_MONEY, OpenNoMoney);
    }

    void OnDestroy()
    {
        EventManager.RemoveEventListener(GameEventNames.NO_MONEY, OpenNoMoney);
    }

    public void Initialize()
    {
        animalShop.cloudAnimalItem = SheetReader.ReadSheet<CloudAnimalItem>(GameManager.balanceSheetId, "Animals");
        valterShop.cloudContainerItem = SheetReader.ReadSheet<CloudContainerItem>(GameManager.balanceSheetId, "Aviaries");
        // The key is missing only until the first SaveScores writes it, so the start reward is
        // granted once.
        if (!PlayerPrefs.HasKey(GamePrefsKey.scores))
            AddMoney(CloudLoadedParam.Instance.reward[0].startReward);
    }

    public void AddMoney(int count)
    {
        scores += count;
        SaveScores();
    }

    /// <summary>Takes the price, or, when the coins are short, says NO_MONEY and takes nothing.</summary>
    public bool Buy(int price, int itemType)
    {
        // The test is strict: 10 coins buy a price of 10 and leave 0, while 9 coins raise NO_MONEY
        // and nothing is taken.
        if (scores < price)
        {
            EventManager.TriggerEvent(GameEventNames.NO_MONEY);
            return false;
        }
        scores -= price;
        SaveScores();
        return true;
    }

    void SaveScores()
    {
        PlayerPrefs.SetInt(GamePrefsKey.scores, scores);
        // Every change of coins both saves them and raises UPDATE_GUI.
        EventManager.TriggerEvent(GameEventNames.UPDATE_GUI);
    }

    void OpenNoMoney()
    {
        noMoneyPanel.SetActive(true);
    }

    /// <summary>Shows the items of the current aviary's animal type, each with its spinning preview.</summary>
    public void UpdateShop()
    {
        // A current aviary must be set, or this throws.
        int type = ValterController.Instance.currentValter.animalType;
        foreach (var item in animalItems)
        {
            item.gameObject.SetActive(item.animalType == type);
            if (item.animalType != type)
                continue;
            item.priceText.text = animalShop.cloudAnimalItem[type].price.ToString();
            // The previous preview is destroyed first so that repeated openings do not pile up
            // mannequins.
            if (item.mannequin != null)
                Destroy(item.mannequin.gameObject);
            Mannequin.CreateMannequin(item, animalShop.Animals[type].animalCustomize, 0);
        }
    }

    /// <summary>A young animal of the type into the current aviary, within its limit.</summary>
    public void BuyAnimal(int type)
    {
        var valter = ValterController.Instance.currentValter;
        // The limit is checked before payment, so a full aviary costs nothing.
        if (valter.animalManagger.AnimalCount >= valterShop.cloudContainerItem[CurrentValter].maxAnimal)
        {
            MessagesController.Insatance.Add(MessagesController.MessageKind.AquaFull);
            return;
        }
        if (!Buy(animalShop.cloudAnimalItem[type].price, type))
            return;
        var param = new AnimalParam();
        param.animalType = type;
        param.name = animalShop.cloudAnimalItem[type].name;
        // Random.Range with ints excludes the upper bound, so material falls between 0 and
        // meshCount - 1.
        param.material = UnityEngine.Random.Range(0, animalShop.Animals[type].animalCustomize.meshCount);
        valter.animalManagger.AddFish(param);
        valter.Save();
        MessagesController.Insatance.Add(MessagesController.MessageKind.NewFish);
    }

    /// <summary>A decoration into a free place of the current aviary.</summary>
    public void BuyDecor(int num)
    {
        var alga = ValterController.Instance.currentValter.algaController;
        // A free place is checked before paying, so a full plate takes no coins.
        if (!alga.CanAddAlga())
            return;
        if (!Buy(decorShop.Decors[num].GetComponent<Alga>().price, -1))
            return;
        alga.AddAlga(num);
        MessagesController.Insatance.Add(MessagesController.MessageKind.NewDecor);
    }

    public void SellAllDecor()
    {
        ValterController.Instance.currentValter.algaController.SellAllDecor();
    }

    /// <summary>Pays back the decoration's price.</summary>
    public void SellDecor(int num)
    {
        AddMoney(decorShop.Decors[num].GetComponent<Alga>().price);
    }

    /// <summary>Pays the price PopupFishInfo shows (half for a young one); the animal leaves its aviary.</summary>
    public void SellFish(FishBot bot)
    {
        // Integer division: a young animal with priceSell 15 pays 7, and an adult pays 15.
        AddMoney(animalShop.cloudAnimalItem[bot.typeInt].priceSell / (bot.adult ? 1 : 2));
        // The info popup closes before the removal, which may lose the game and stop time.
        if (GameManager.Instance.popupFishInfo.activeSelf)
            GameManager.Instance.CloseFishInfo();
        bot.parrentMannager.RemoveFish(bot);
        ExperienceLevel.CompleteMission(TaskType.SellAnimal);
        MessagesController.Insatance.Add(MessagesController.MessageKind.Sellfish);
        // When the aviary list is open it is rebuilt, so the sold animal disappears from it.
        if (GameManager.Instance.popupAquqriumInfo.activeSelf)
            ValterController.Instance.ShowAquqriumInfo();
    }
}
