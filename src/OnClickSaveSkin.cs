/*
 * Saves the edited skin into a numbered slot and asks first when that slot already holds a
 * texture. OnEnable checks the slot's custom material. If the slot is occupied, OnClick shows an
 * override prompt and hands it Save as a callback; otherwise Save runs at once.
 */
using UnityEngine;

public class OnClickSaveSkin : MonoBehaviour {

    public SkinEditorMenu skinEditorMenu;

    /// <summary>
    /// The slot number is 1-based: socket 1 maps to customMaterials[0].
    /// </summary>
    public int socket;
    private bool saved;

    public GameObject savePanel;
    public GameObject saveGraphic;
    public GameObject MessageBoxSkinWasSaved;
    public GameObject MessageBoxOverrideSave;

    public OnClickYesOverrideSkinSave onClickYesOverrideSkinSave;

    public void OnEnable()
    {
        // Unity's implicit object-to-bool conversion makes this true when the material has a
        // texture assigned.
        saved = skinEditorMenu.customMaterials[socket-1].mainTexture;
    }

    public void OnClick()
    {
        if (saved)
        {
            savePanel.SetActive(false);
            saveGraphic.SetActive(false);
            MessageBoxOverrideSave.SetActive(true);
            onClickYesOverrideSkinSave.save = Save;
        }
        else
        {
            Save();
        }
    }

    public void Save()
    {
        skinEditorMenu.Save(socket);

        savePanel.SetActive(false);
        saveGraphic.SetActive(false);
        MessageBoxOverrideSave.SetActive(false);
        MessageBoxSkinWasSaved.SetActive(true);
    }
}
