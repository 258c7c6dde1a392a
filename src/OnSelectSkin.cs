/*
 * A skin slot button that loads its skin into the editor. When there are unsaved edits, it goes
 * through a yes/cancel prompt first.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnSelectSkin : MonoBehaviour
{

    public int skinID;
    public UndoRedoSkinEditor undoRedoSkinEditor;

    public GameObject yesCancel;
    public GameObject rightPanel;
    public GameObject models;
    public GameObject ui;

    public Button myButton;

    private void OnEnable()
    {
        // Only IDs above 9 are custom slots: skinID 10 checks key "CustomSkin1". Buttons with IDs
        // of 9 or below keep their current interactable state.
        int customSkinInd = skinID - 9;
        if (customSkinInd > 0)
            myButton.interactable = Prefs.HasKey("CustomSkin" + customSkinInd);
    }

    public void OnClick()
    {
        // The ID is set on LoadSkin before either branch, so the prompt also loads the right skin.
        LoadSkin ls = yesCancel.GetComponent<LoadSkin>();
        ls.skinID = skinID;

        ui.SetActive(false);
        if (undoRedoSkinEditor.IsChanges())
            yesCancel.SetActive(true);
        else
        {
            models.SetActive(false);
            ls.Load();
            rightPanel.SetActive(true);
        }
    }
}
