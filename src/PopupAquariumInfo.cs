/*
 * Fills a popup with a FishBot's trimmed name, the fishImages sprite for its type, a lock icon
 * while it is not adult and a marker once it has a baby. The shown bot is kept so that SellFish
 * passes it to ShopController.
 */
using UnityEngine;
using UnityEngine.UI;
public class PopupAquariumInfo : MonoBehaviour
{
    public Text nameFish;
    public Image fishImage;
    public GameObject iconCaviarLock;
    public GameObject iconCaviarDisable;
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
        fishImage.sprite = ShopController.Instance.fishImages[_bot.typeInt];
        iconCaviarLock.SetActive(!_bot.adult);
        iconCaviarDisable.SetActive(_bot.haveBaby);
        botFish = _bot;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
