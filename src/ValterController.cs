using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The aviaries: brings them back from the save, keeps the current one, checks for a loss.</summary>
public class ValterController : MonoBehaviour
{
    static ValterController instance;
    public static ValterController Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<ValterController>();
            return instance;
        }
    }

    public Valter[] valters;
    public Valter currentValter;
    public CameraMove cameraMove;
    [Header("Aquarium popup")]
    public Transform aquariumInfoContent;
    public PopupAquariumInfo aquariumInfoItem;

    public void Initialize()
    {
        foreach (var valter in valters)
        {
            valter.Load();
        }
        // A scene without aviaries (the menu) has no current one.
        if (valters.Length == 0)
            return;
        SelectValter(ShopController.Instance.CurrentValter);
        cameraMove.InstanseMoveToTarget(currentValter.transform.position);
    }

    /// <summary>Makes the aviary current; the camera moves to it.</summary>
    public void SelectValter(int index)
    {
        ShopController.Instance.CurrentValter = index;
        currentValter = valters[index];
        cameraMove.SetTarget(currentValter.transform.position);
    }

    /// <summary>Lost when no aviary holds an animal and the coins buy none of those the aviaries sell.</summary>
    public void CheckLose()
    {
        if (valters.Any(v => v.animalManagger.fishs.Count > 0))
            return;
        if (ShopController.Instance.scores >= valters.Min(v => ShopController.Instance.animalShop.cloudAnimalItem[v.animalType].price))
            return;
        GameManager.Instance.Lose();
    }

    /// <summary>One item per animal of the current aviary; its Details button opens the animal's popup.</summary>
    public void ShowAquqriumInfo()
    {
        foreach (Transform item in aquariumInfoContent)
        {
            Destroy(item.gameObject);
        }
        foreach (var fish in currentValter.animalManagger.fishs.Where(f => !f.dead))
        {
            var item = Instantiate(aquariumInfoItem, aquariumInfoContent);
            item.gameObject.SetActive(true);
            item.ShowFish(fish);
            item.transform.Find("Details").GetComponent<Button>().onClick.AddListener(() => GameManager.Instance.ShowFishDetals(fish));
        }
    }
}
