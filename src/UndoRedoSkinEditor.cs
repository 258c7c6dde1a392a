/*
 * Keeps undo and redo stacks of full pixel snapshots of characterMaterial's main texture and sets
 * the two buttons to match. A new Write empties the redo stack. Undo and Redo each push the
 * current pixels onto the other stack before restoring a snapshot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UndoRedoSkinEditor : MonoBehaviour {

	public Material characterMaterial;

	List<Color[]> undoElements = new List<Color[]>();
	List<Color[]> rendoElements = new List<Color[]>();

	public Button undoButton;
	public Button rendoButton;

	/// <summary>
	/// Past 100 snapshots the oldest one is dropped.
	/// </summary>
	const int maxNumberOfUndo = 100;

	public static UndoRedoSkinEditor instance;

	void Awake()
	{
		instance = this;

		if(!CaneUndo())
			undoButton.interactable = false;

		if(!CaneRendo())
			rendoButton.interactable = false;
	}

	public bool CaneUndo()
	{
		return undoElements.Count > 0;
	}

	public bool CaneRendo()
	{
		return rendoElements.Count > 0;
	}

	/// <summary>
	/// Pushes the current pixels without changing the texture and clears any redo history.
	/// </summary>
	public void Write(){
		undoElements.Add (((Texture2D)characterMaterial.mainTexture).GetPixels ());

		if (undoElements.Count > maxNumberOfUndo) {
			undoElements.RemoveAt (0);
		}

		if (CaneRendo ()) {
			rendoElements.Clear ();
			rendoButton.interactable = false;
		} 

		undoButton.interactable = true;
	}

	/// <summary>
	/// Discards the latest snapshot without restoring it; the undo stack must not be empty, as
	/// RemoveAt(-1) throws.
	/// </summary>
	public void UndoWrite(){
		undoElements.RemoveAt (undoElements.Count-1);
		if (!CaneUndo ()) {
			undoButton.interactable = false;
		}
	}

	public void Clear(){
		undoElements.Clear ();
		rendoElements.Clear ();
		undoButton.interactable = false;
		rendoButton.interactable = false;
	}
		
	/// <summary>
	/// Saves the current pixels for Redo, then restores and uploads the latest undo snapshot.
	/// </summary>
	public void Undo()
	{
		if (undoElements.Count == 0)
			return;
		rendoElements.Add (((Texture2D)characterMaterial.mainTexture).GetPixels ());
		((Texture2D)characterMaterial.mainTexture).SetPixels (undoElements [undoElements.Count - 1]);

		undoElements.RemoveAt (undoElements.Count-1);

		((Texture2D)characterMaterial.mainTexture).Apply ();

		if (!CaneUndo ()) {
			undoButton.interactable = false;
		}
		rendoButton.interactable = true;

	}

	public void Redo()
	{
		if (rendoElements.Count == 0)
			return;

		undoElements.Add (((Texture2D)characterMaterial.mainTexture).GetPixels ());

		((Texture2D)characterMaterial.mainTexture).SetPixels (rendoElements [rendoElements.Count - 1]);

		rendoElements.RemoveAt (rendoElements.Count-1);

		((Texture2D)characterMaterial.mainTexture).Apply ();

		if (!CaneRendo ()) {
			rendoButton.interactable = false;
		}
		undoButton.interactable = true;
	}

	/// <summary>
	/// Reports the same thing as CaneUndo: whether any snapshot is stored.
	/// </summary>
	public bool IsChanges()
	{
		return undoElements.Count > 0;
	}

}
