using UnityEngine;

/// <summary>The prefabs the game instantiates.</summary>
public class PrefabManagger : MonoBehaviour
{
    static PrefabManagger instance;
    public static PrefabManagger Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<PrefabManagger>();
            return instance;
        }
    }

    public GameObject worm;
    public GameObject meat;
    public GameObject adultParticle;
    public GameObject adultParticleSmall;
    public GameObject loveParticle;
    public GameObject mud;
    /// <summary>A camera with one child, the place of the shop preview.</summary>
    public GameObject mannequin;
}
