using UnityEngine;

/// <summary>Food dropped into an aviary (worm or meat); animals look only for food they can search.</summary>
public class Worm : MonoBehaviour
{
    public bool canSearsh = true;
}
