/*
 * When the component starts, destroys loaded materials with either of two exact names and render
 * textures whose names contain any of three substrings, then has Unity unload unused assets.
 */
using UnityEngine;
using System.Linq;

public class GOFinder : MonoBehaviour
{
    int i = 1;

    // Use this for initialization
    void Start()
    {
        print("----VYPISUJEM OBJEKTY----");

        // Also returns assets and hidden objects, not only ones in the scene.
        Material[] objects2 = Resources.FindObjectsOfTypeAll<Material>();

        foreach (Material go2 in objects2)
        {
           if(go2.name=="Ceto/NormalFade" || go2.name == "Ceto/CopyDepth")
            {
                Destroy(go2);
            }
        }

        RenderTexture[] objects3 = Resources.FindObjectsOfTypeAll<RenderTexture>();

        foreach (RenderTexture go3 in objects3)
        {
            // Substring test, so any texture with a name containing one of these matches.
            if (go3.name.Contains("TempBuffer") || go3.name.Contains("Target0") || go3.name.Contains("Ceto Overlay Clip Buffer")) 
            {
                Destroy(go3);
            }
        }

        Resources.UnloadUnusedAssets();

    }

}
