/// <summary>What gives an animal its happiness: a rate added to its mood and a face index.</summary>
public interface IHappy
{
    int HappyRate();
    int HappyFace();
}
