/*
 * Fills a detail popup for one FishBot with its name and sprite, life-stage icons and label, time
 * left, food and decor happiness, a hint when more happiness is needed to breed, its sell price
 * and a satiety bar. ShowFish stores the bot, so SellFish and ShowFishDetals act on the last one
 * shown. Decor happiness comes from the current aviary's alga controller, not from the bot.
 */
using UnityEngine;
using UnityEngine.UI;
public class PopupFishInfo : MonoBehaviour
{
    public Text nameFish;
    public Image fishImage;
    public GameObject iconCaviarLock;
    public GameObject iconCaviarDisable;
    public Image babyIcon;
    public Text textLifePeriod;
    public bool lifePeriod;
    public Text textTimeLeft;
    public Fases commonHappy;
    public GameObject needHappy;
    public Text needHappyText;
    public GameObject[] satietySegment;
    public Fases eatHappy;
    public Fases decorHappy;
    public Fases mudHappy;
    public int sellCost;
    public Text textSellCost;
    public FishBot botFish;
    void Start()
    {

    }
    public void SellFish()
    {
        ShopController.Instance.SellFish(botFish);
    }
    public void ShowFish(FishBot _bot)
    {
        nameFish.text = _bot.name.ToString().Trim();
        fishImage.sprite = _bot.animalCustomize.GetSprite();
        babyIcon.sprite = _bot.animalCustomize.GetSprite();
        iconCaviarLock.SetActive(!_bot.adult);
        iconCaviarDisable.SetActive(_bot.haveBaby);
        botFish = _bot;
        textLifePeriod.text = (!_bot.adult) ? "To Adult" : "Life Time";
        textTimeLeft.text = _bot.TimeEnd();
        eatHappy.ShowGlade(_bot.HappyFase(), _bot.HappyRate());
        decorHappy.ShowGlade(ValterController.Instance.currentValter.algaController.HappyFace(), ValterController.Instance.currentValter.algaController.HappyRate());
        // The overall rating is the food rating plus the decor rating.
        commonHappy.GladeState = eatHappy.Rate() + decorHappy.Rate();
        if (needHappy != null)
        {
            // The hint shows only for an adult without a baby whose overall rating is below its
            // type's needHappyToFuck; the label always shows that threshold with a plus sign.
            needHappy.SetActive(!_bot.haveBaby && _bot.adult && commonHappy.Rate() < ShopController.Instance.animalShop.cloudAnimalItem[_bot.typeInt].needHappyToFuck);
            needHappyText.text = "+" + ShopController.Instance.animalShop.cloudAnimalItem[_bot.typeInt].needHappyToFuck;
        }
        // Integer division halves the price for a non-adult and rounds down, so 25 becomes 12.
        sellCost = ShopController.Instance.animalShop.cloudAnimalItem[_bot.typeInt].priceSell / ((!_bot.adult) ? 2 : 1);
        textSellCost.text = sellCost.ToString();
        ShowSatietySegment(_bot.Satiety);
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Lights segments 0 through num: satiety 0 lights one segment, 3 or more lights all four, and
    /// a negative value lights none. The array needs at least four entries.
    /// </summary>
    void ShowSatietySegment(int num)
    {
        if (num > 3)
            num = 3;
        for (int i = 0; i < 4; i++)
        {
            satietySegment[i].SetActive(i <= num);
        }
    }

    public void ShowFishDetals()
    {
        GameManager.Instance.ShowFishDetals(botFish);
    }
}
