/*
 * Imports and exports the skin texture held by characterMaterial as PNG through FileBrowser
 * dialogs. Model rotation and drawing are turned off while a dialog is open, and in this class
 * they are turned back on only when a dialog returns an empty path. Results are reported by
 * activating one of the message-box objects.
 */
using UnityEngine;
using System;
using System.IO;

public class ImportExportSkin : MonoBehaviour {
	public Material characterMaterial;
	
	public Sprite fileIcon;
	public UndoRedoSkinEditor undoRendo;

	[Header("Control Elements")]
	public ModelControlMotor modelControlMotor;
	public DrawCursor drawCursor;

	[Header("MesssgeBoxes")]
	public GameObject leaveAllChanges;
	public GameObject importSucessfull;
	public GameObject importFailed;
	public GameObject exportSucessfull;
	public GameObject exportFailed;

	public void OnClickImport(){
		modelControlMotor.enabled = false;
		drawCursor.enabled = false;
		// When there are edits that can be undone, the leaveAllChanges box is shown instead of the
		// dialog.
		if(undoRendo.CaneUndo()){
			leaveAllChanges.gameObject.SetActive(true);
		}else{
			StartImort();
		}
	}

	public void OnClickExport(){
		modelControlMotor.enabled = false;
		drawCursor.enabled = false;
		StartExport();
	}

	public void StartImort(){
		FileBrowser.OpenFileDialog(GetName.GetBtn ("import"), string.Empty, "*.png", ImportSkin, fileIcon);
	}

	public void StartExport(){
		// The current time becomes a file-name suffix, with ':', '/' and spaces replaced.
		string sufixo = DateTime.Now.ToString();
		sufixo = sufixo.Replace (':', '-');
		sufixo = sufixo.Replace ('/', '-');
		sufixo = sufixo.Replace (' ', '_');

		string txt = GetName.GetBtn ("export");
		FileBrowser.SaveFileDialog(txt, string.Empty, "Skin_" +  sufixo, "*.png", ExportSkin, fileIcon, txt.ToUpper ());
	}

	void ImportSkin(string path){
		if (path == string.Empty) {
			modelControlMotor.enabled = true;
			drawCursor.enabled = true;
			return;
		}

		byte[] bitmap;
		try{
			bitmap = File.ReadAllBytes (path);
		}catch{
			importFailed.SetActive(true);
			return;
		}

		// LoadImage replaces the 1x1 placeholder size with the image's own size.
		Texture2D imageLoaded = new Texture2D(1, 1);
		imageLoaded.LoadImage (bitmap);			

		// Only 128x128 images are copied, and SetPixels needs the skin texture to be that size
		// too; the undo history is cleared because it no longer matches the texture.
		if (imageLoaded.width == 128 && imageLoaded.height == 128) {
			Texture2D skin = characterMaterial.mainTexture as Texture2D;					

			skin.SetPixels (imageLoaded.GetPixels ());

			skin.Apply ();

			importSucessfull.SetActive(true);
			undoRendo.Clear();
		}else{
			importFailed.SetActive(true);
		}

		
		Destroy(imageLoaded);

	}
	void ExportSkin(string path){
		if (path == string.Empty) {
			modelControlMotor.enabled = true;
			drawCursor.enabled = true;
			return;
		}

		try{
			Texture2D skin = characterMaterial.mainTexture as Texture2D;
			
			byte[] bytes = skin.EncodeToPNG();
			
			File.WriteAllBytes(path, bytes);
			exportSucessfull.SetActive(true);
		}catch{
			exportFailed.SetActive(true);
		}
	}
}
