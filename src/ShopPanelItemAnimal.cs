using UnityEngine;
using UnityEngine.UI;

/// <summary>One animal item of the shop, with its spinning preview; its button buys its animal.</summary>
public class ShopPanelItemAnimal : MonoBehaviour
{
    public int animalType;
    public Text priceText;
    public Mannequin mannequin;
    public Transform mannequinTarget;
    public Camera camera;
    public RawImage itemRawImage;

    public void Buy()
    {
        ShopController.Instance.BuyAnimal(animalType);
    }
}
