/*
 * Loads and unloads the skin editor scene additively and manages the skin textures. ShowMenu
 * stores the exit callback in a static field before loading, because no instance exists yet;
 * HideMenu unloads the scene and calls it. Before a material's texture is replaced, the old one is
 * destroyed, and OnDestroy destroys the edited material's last texture.
 */
using UnityEngine;

public class SkinEditorMenu : MonoBehaviour
{
    public Material actualMaterial;
    public Material[] defaulMaterials;
    public Material[] customMaterials;

    public delegate void OnExit();

    private static OnExit onExit;

    public static void ShowMenu(OnExit _onExit)
    {
        onExit = _onExit;
        Application.LoadLevelAdditive("SkinEditorPS4");
    }

    public void HideMenu()
    {
        Debug.Log("Hide Menu");
        Application.UnloadLevel("SkinEditorPS4");
        if (onExit != null)
        {
            onExit();
        }
    }

    private void Start()
    {
        SetPlayerTextureClone(defaulMaterials[0].mainTexture as Texture2D);
    }

    /// <summary>
    /// Clone copies the source so edits leave it unchanged. Instance assigns the given texture
    /// itself, which is then destroyed on the next replacement.
    /// </summary>
    public void SetPlayerTextureClone(Texture2D tex)
    {
        SetTextureClone(actualMaterial, tex);
    }

    public void SetPlayerTextureInstance(Texture2D tex)
    {
        SetTextureInstance(actualMaterial, tex);
    }

    public void SetTextureClone(Material mat, Texture2D tex)
    {
        if (mat.mainTexture)
            Destroy(mat.mainTexture);

        mat.mainTexture = Instantiate(tex) as Texture2D;
    }

    public void SetTextureInstance(Material mat, Texture2D tex)
    {
        if (mat.mainTexture)
            Destroy(mat.mainTexture);

        mat.mainTexture = tex;
    }

    /// <summary>
    /// The slot material gets its own copy. The PNG bytes are stored as base64 under
    /// "CustomSkin"+socket, the key OnSelectSkin checks.
    /// </summary>
    public void Save(int socket)
    {
        Texture2D tex = actualMaterial.mainTexture as Texture2D;

        SetTextureClone(customMaterials[socket - 1], tex);

        byte[] bytes = tex.EncodeToPNG();
        string toSave = System.Convert.ToBase64String(bytes);
        Prefs.SetString("CustomSkin" + socket, toSave);
    }

    void OnDestroy()
    {
        Destroy(actualMaterial.mainTexture);
    }
}
