/*
 * Shows skin templates as child objects named T0, T1 and so on, and copies the clicked template's
 * texture onto the player model. Start fills each template child with its texture, Update raycasts
 * mouse clicks, and BackToEditor returns without changing the skin. Both exits re-show
 * hideShowObject, enable customSkin with fromTemplates set, hide this object and activate the
 * player.
 */
using UnityEngine;

public class TemplateSkin : MonoBehaviour 
{
    [SerializeField]Texture2D[] templateTexture;

    private Material[] templateMaterials;
    public Material templateMaterial;

    public CustomSkin customSkin;
    Camera camera;
    public GameObject player;
    public Texture2D textureDefault;
    public GameObject[] hideShowObject;

    void Start () 
    {
        templateMaterials = new Material[templateTexture.Length];
        Material mat = new Material(templateMaterial);
        mat.mainTexture = textureDefault;
        for (int i = 0; i < templateTexture.Length; i++)
        {
            templateMaterials[i] = templateMaterial;
            templateMaterials[i].mainTexture = templateTexture[i];
            // transform.Find("T" + i) must find a child for every entry of templateTexture.
            setMaterial(transform.Find("T"+i),templateMaterials[i]);
            setRenderer(transform.Find("T" + i), templateTexture[i]);
        }

        // FindObjectOfType returns the first active camera it finds, and that camera casts the
        // click rays.
        camera = FindObjectOfType<Camera>();
	}

    public void showObject(bool show)
    {
        for (int i = 0; i < hideShowObject.Length; i++ )
        {
            hideShowObject[i].SetActive(show);
        }
    }
	
    void setMaterial(Transform t,Material m)
    {
        Renderer[] templateRenderers = t.GetComponentsInChildren<Renderer>();
        foreach (var item in templateRenderers)
        {
            // Each renderer's current material instance is destroyed before m replaces it.
            Destroy(item.material);
            item.material = m;
        }
       
    }
    void setRenderer(Transform t, Texture2D texture)
    {
        
        Renderer[] templateRenderers = t.GetComponentsInChildren<Renderer>();
        foreach (var item in templateRenderers)
        {
            Renderer rend = item;
            // The renderer's main texture must be a Texture2D and the template must be readable.
            // Its pixels are read through EncodeToPNG and loaded over that texture with LoadImage.
            var mat = (Texture2D)rend.material.mainTexture;
           mat.LoadImage(texture.EncodeToPNG());
           mat.Apply();
           
            rend.material.mainTexture = mat;
        }
            
    }
   
	// Update is called once per frame
	void Update () 
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            var point = Input.mousePosition;

            if (Physics.Raycast(camera.ScreenPointToRay(point), out hit))
            {
                if (hit.transform.name[0]=='T')
                {
                    string tempString=hit.transform.name.Substring(1);
                    print("SKin ID: "+tempString);
                    // Any hit object whose name starts with T counts as a template. The rest of
                    // the name must parse as an integer index into templateTexture; for example,
                    // T3 gives 3.
                    int templateIndex = int.Parse(tempString);

                    showObject(true);
                    Sound.Play(Sound.clip[30]);
                    setRenderer(player.transform, templateTexture[templateIndex]);
                    customSkin.enabled = true;
                    gameObject.SetActive(false);
                    customSkin.fromTemplates = true;
                    player.SetActive(true);
                }
            }
        }
	}

    public void BackToEditor()
    {
        customSkin.enabled = true;
        gameObject.SetActive(false);
        player.SetActive(true);
        showObject(true);
        customSkin.fromTemplates = true;
    }
}
