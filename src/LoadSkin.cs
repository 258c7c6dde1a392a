/*
 * Clears the undo history, then passes the texture of materials[skinID] to SetPlayerTextureClone.
 */
using UnityEngine;

public class LoadSkin : MonoBehaviour {
	public SkinEditorMenu skinEditorMenu;
	public Material[] materials;
	public int skinID;
	public void Load () {
		UndoRedoSkinEditor.instance.Clear();
		skinEditorMenu.SetPlayerTextureClone(materials[skinID].mainTexture as Texture2D);
	}
}
