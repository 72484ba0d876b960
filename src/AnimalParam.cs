using System;

/// <summary>The saved form of an animal (FishBot.SaveBySell, FishBot.Initialization).</summary>
[Serializable]
public class AnimalParam
{
    public bool isMale;
    public int animalType;
    public bool isAdult;
    public bool isHaveBaby;
    public int material;
    public string name;
}
