/*
 * Holds a price and an addFunny value; its lifecycle methods are empty.
 */
using UnityEngine;

public class Alga : MonoBehaviour
{
    public enum Type { low, mid, high }
    public int price;
    public int addFunny;

    void Start()
    {
    }
    void Update()
    {
    }
}
