/*
 * Exits the skin editor. If the undo history reports changes, it shows a confirmation box in place
 * of the right menu; otherwise it closes the editor.
 */
using UnityEngine;

public class OnClickExitSkinEditor : MonoBehaviour {

    public  UndoRedoSkinEditor undoRedoSkinEditor;
    public  SkinEditorMenu     skinEditorMenu;

    public  GameObject         rightMenu;
    public  GameObject         messageBox;

    public void Exit()
    {
        if (undoRedoSkinEditor.IsChanges())
        {
            rightMenu.SetActive(false);
            messageBox.SetActive(true);
        }
        else
        {
            skinEditorMenu.HideMenu();
        }
    }	
}
