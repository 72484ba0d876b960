/// <summary>Mission kinds; the LevelExp sheet names its tasks by these members.</summary>
public enum TaskType
{
    GrowAChild,
    SellAnimal,
    MakeAChild,
    Eat
}
