using System.Linq;
using UnityEngine;

/// <summary>One aviary: its animals (AnimalManagger) and decor (AlgaController), of one animal type.</summary>
public class Valter : MonoBehaviour
{
    public AlgaController algaController;
    public AnimalManagger animalManagger;
    public int animalType;
    /// <summary>Its index in SaveManager's campainSaver.</summary>
    public int valterCount;

    void Awake()
    {
        algaController = GetComponent<AlgaController>();
        animalManagger = GetComponent<AnimalManagger>();
    }

    /// <summary>Brings the saved animals and decor back.</summary>
    public void Load()
    {
        var save = SaveManager.Instance.saveData.campainSaver[valterCount];
        foreach (var animal in save.animals)
        {
            animalManagger.AddFish(animal);
        }
        if (save.decorsOnPlate != null)
        {
            for (int pos = 0; pos < algaController.Plan1.Length && pos < save.decorsOnPlate.Count; pos++)
            {
                if (save.decorsOnPlate[pos] != -1)
                    algaController.AddOnMap(save.decorsOnPlate[pos], pos);
            }
        }
    }

    /// <summary>Stores the living animals; a menu tank's display animals are not saved.</summary>
    public void Save()
    {
        if (animalManagger.isMenu)
            return;
        SaveManager.Instance.saveData.campainSaver[valterCount].animals = animalManagger.fishs.Where(f => !f.dead).Select(f => f.SaveBySell()).ToList();
        SaveManager.Instance.SaveData();
    }

    /// <summary>A newborn of this aviary's type with its mother's material, at pos under the animals' parent.</summary>
    public void AddAnimal(int material, Vector3 pos)
    {
        var param = new AnimalParam();
        param.animalType = animalType;
        param.material = material;
        param.name = ShopController.Instance.animalShop.cloudAnimalItem[animalType].name;
        animalManagger.AddFish(param, pos);
        Save();
    }
}
