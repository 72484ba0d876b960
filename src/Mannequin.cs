/*
 * Builds a display copy of an animal for a shop item and renders it through a camera into a
 * RenderTexture that the item's RawImage shows. CreateMannequin clones the animal, disables its
 * FishBot, places the clone under the item's camera target and then calls Initialize. Initialize
 * moves the renderers to the Shop layer, gives the camera a fresh texture and strips the physics
 * components. Update then keeps the copy turning.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mannequin : MonoBehaviour
{
    public AnimalCustomize mainCustomize;
    public RenderTexture texture;
    public Camera camera;
    public bool rotate;

    public static Mannequin CreateMannequin(ShopPanelItemAnimal shopItem, AnimalCustomize animal, int meshNumber)
    {
        Mannequin mannequin = new GameObject("Mannequin", typeof(Mannequin)).GetComponent<Mannequin>();

        AnimalCustomize animalClone = Instantiate(animal, mannequin.transform);
        animalClone.transform.Set(mannequin.transform, false, false);
        animalClone.transform.localScale = Vector3.one;
        // The animal must have a FishBot among its children, or this line throws.
        animalClone.GetComponentInChildren<FishBot>().enabled = false;
        animalClone.SetParam(false, meshNumber, false);
        mannequin.transform.localScale = Vector3.one;

        shopItem.mannequin = mannequin;
        // The camera prefab is created once per shop item; later mannequins for the same item
        // reuse it and its first child as the target.
        if (shopItem.mannequinTarget == null)
        {
            shopItem.camera = Instantiate(PrefabManagger.Instance.mannequin, shopItem.transform).GetComponent<Camera>();
            shopItem.mannequinTarget = shopItem.camera.transform.GetChild(0);
            shopItem.camera.transform.localPosition = shopItem.camera.transform.localPosition.YZ();
        }

        mannequin.transform.Set(shopItem.mannequinTarget, false, true);
        mannequin.camera = shopItem.camera;
        mannequin.Initialize();

        shopItem.itemRawImage.texture = mannequin.texture;
        return mannequin;
    }
    void Awake()
    {

    }

    public void Initialize()
    {
        // Inactive renderers are included, so the whole copy lands on the Shop layer.
        foreach (var item in GetComponentsInChildren<Renderer>(true))
        {
            item.gameObject.layer = LayerMask.NameToLayer("Shop");
        }
        // Each call allocates a new 256x256 texture with a 16-bit depth buffer; the reused
        // camera's previous one is destroyed.
        if (camera.targetTexture != null)
            Destroy(camera.targetTexture);
        texture = new RenderTexture(256, 256, 16);
        camera.targetTexture = texture;
        List<Object> trashCanDestroy = new List<Object>();
        // Rigidbodies and colliders are gathered first and then destroyed immediately rather than
        // at frame end, so the copy has no physics left once it is shown.
        trashCanDestroy.AddRange(GetComponentsInChildren<Rigidbody>(true));
        trashCanDestroy.AddRange(GetComponentsInChildren<Collider>(true));
        transform.localScale = Vector3.one;
        foreach (var item in trashCanDestroy)
        {
            DestroyImmediate(item);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // With rotate false, the copy turns at 30 degrees per second of unscaled time, so it keeps
        // turning while timeScale is 0; after 3 s its yaw is 90. With rotate true, it is held at
        // identity.
        if (!rotate)
            transform.eulerAngles = Vector3.up * 30 * Time.unscaledTime;
        else
            transform.rotation = Quaternion.identity;
    }
}
