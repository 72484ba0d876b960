using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Keeps what each aviary needs to come back (its animals and decor) in PlayerPrefs.</summary>
public class SaveManager : MonoBehaviour
{
    [Serializable]
    public class CampainSaver
    {
        public List<AnimalParam> animals = new List<AnimalParam>();
        public List<int> decorsOnPlate;
    }

    [Serializable]
    public class CampainData
    {
        public List<CampainSaver> campainSaver = new List<CampainSaver>();
    }

    static SaveManager instance;
    public static SaveManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<SaveManager>();
            return instance;
        }
    }

    const string saveKey = "campainSave";
    public int campainCount = 1;
    public CampainData saveData;

    void Awake()
    {
        string json = PlayerPrefs.GetString(saveKey, string.Empty);
        saveData = json.Length > 0 ? JsonUtility.FromJson<CampainData>(json) : new CampainData();
        while (saveData.campainSaver.Count < campainCount)
        {
            saveData.campainSaver.Add(new CampainSaver());
        }
        // The save writes an aviary without decor as an empty list; AlgaController.SaveDecor fills its slots when it finds none.
        foreach (var saver in saveData.campainSaver)
        {
            if (saver.decorsOnPlate != null && saver.decorsOnPlate.Count == 0)
                saver.decorsOnPlate = null;
        }
    }

    public void SaveData()
    {
        PlayerPrefs.SetString(saveKey, JsonUtility.ToJson(saveData));
    }
}
