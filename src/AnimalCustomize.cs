/*
 * Sets the mesh and scale of an animal from its sex, child flag and mesh index. Start records the
 * renderer's original mesh as the fallback, then applies the settings. SetParam stores new
 * settings and applies them again, and Update keeps the baby icon spinning.
 */
using UnityEngine;
public class AnimalCustomize : MonoBehaviour
{
    [SerializeField, Header("Дефолтные значения женские")]
    private Mesh[] meshMatFamale;
    [SerializeField]
    private Mesh[] meshMat;

    public Sprite[] meshSprites;
    public GameObject babyIcons;
    [Header("Only for Viev")]
    public bool isChild;
    public bool isMan;
    public int selectedMaterial;
    [SerializeField]
    public Mesh startMeterial;
    SkinnedMeshRenderer meshRenderer;
    /// <summary>
    /// Counts the female meshes, so selectedMaterial must stay below this; for males it must also
    /// stay below meshMat's length.
    /// </summary>
    public int meshCount
    {
        get
        {
            return meshMatFamale.Length;
        }
    }

    public void SetWithBaby(bool with)
    {

        babyIcons.SetActive(with);
    }

    public Sprite GetSprite()
    {
        return meshSprites[selectedMaterial];
    }


    void Awake()
    {
        meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
    }

    void Start()
    {
        // Recorded before Init replaces the mesh, and used when the arrays are empty.
        startMeterial = meshRenderer.sharedMesh;
        Init();
        SetWithBaby(false);
    }


    private void Update()
    {
       
        // Turns 90 degrees per second.
        babyIcons.transform.Rotate(Vector3.up, Time.deltaTime * 90);
    }

    public void SetParam(bool _isMan, int numMat, bool _isChild)
    {
        selectedMaterial = numMat;
        isMan = _isMan;
        isChild = _isChild;
        Init();
    }

    void Init()
    {
        SetMesh();
    }

    void SetMesh()
    {
        Mesh mat = startMeterial;
        // Scale is reset on every call, so an animal set as adult after being a child returns to
        // full size.
        gameObject.transform.localScale = Vector3.one;
        if (meshMatFamale.Length > 0)
        {
            mat = meshMatFamale[selectedMaterial];
        }
        // A child keeps the female mesh even when isMan is set; for example, isChild and isMan
        // both true give the female mesh at half scale.
        if (isChild)
        {

            gameObject.transform.localScale = Vector3.one * 0.5f;
        }
        else if (isMan && meshMat.Length > 0)
        {
            mat = meshMat[selectedMaterial];
        }

        // Looks up the renderer again if it is not cached yet.
        if (meshRenderer == null)
        {
            meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        }
        meshRenderer.sharedMesh = mat;

    }
}
