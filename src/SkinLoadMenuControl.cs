/*
 * Moves a cursor over a grid of saved skins with maxX by maxY cells, where cell id x + y*maxX
 * indexes both cursor and materials. Arrow moves wrap around the grid and skip cells whose
 * material has no texture. Pressing X clears the undo history and sends the selected texture to
 * skinEditorMenu, and holding an arrow key repeats the move after a delay.
 */
using UnityEngine;

public class SkinLoadMenuControl : MonoBehaviour {

	public int maxX = 5;
	public int maxY = 3;
	public int selectedX = 0;
	public int selectedY = 0;

	int max = 0;

	public GameObject[] cursor;
	public Material[] materials;

	public SkinEditorMenu skinEditorMenu;
	public SkinMenuCursor skinMenuCursor;

	void Start () 
	{
		// Total cell count, which caps the skipping loops in Update.
		max = maxX * maxY;
		Select ();
	}

	public void Select(int x, int y)
	{
		selectedX = x;
		selectedY = y;
		Select ();
	}
		
	/// <summary>
	/// Row-major wrap; with maxX 5, x 4 becomes 5, which adds one to y and resets x to 0, and
	/// stepping past the last row returns to row 0.
	/// </summary>
	public void SelectRight()
	{
		selectedX++;
		selectedY += (int)((float)selectedX / (float)maxX);
		selectedX = selectedX % maxX;
		if (selectedY > maxY - 1) {
			selectedY = 0; 
		}			
		Select ();
	}

	public void SelectLeft()
	{
		selectedX--;
		if (selectedX < 0) 
		{
			selectedX = maxX - 1;
			selectedY--;
			if (selectedY < 0) 
			{
				selectedY = maxY - 1;
			}
		}
		Select ();
	}
		
	/// <summary>
	/// Column-major wrap: moving above row 0 jumps to the bottom row of the previous column.
	/// </summary>
	public void SelectUp()
	{
		selectedY--;
		if (selectedY < 0) {
			selectedY = maxY - 1;
			selectedX--;
			if (selectedX < 0) 
			{
				selectedX = maxX - 1;
			}
		}
		Select ();
	}
		
	public void SelectDown()
	{
		selectedY++;
		selectedX += (int)((float)selectedY / (float)maxY);
		selectedY = selectedY % maxY;
		if (selectedX > maxX - 1) {
			selectedX = 0;
		}
		Select ();
	}

	public void Select()
	{
		int id = selectedX + selectedY * maxX;

		for (int i = 0; i < cursor.Length; i++) 
		{
			if (i == id) {
				cursor [i].SetActive (true);
			} else {
				cursor [i].SetActive (false);		
			}	
		}
	}

	/// <summary>
	/// A cell counts as filled only when its material has a texture.
	/// </summary>
	public bool CheckSelected(){
		int id = selectedX + selectedY * maxX;
		return materials[id].mainTexture != null;

	}
		
	bool holdCursorMove = false;

	float initCursorMoveTime = 0.3f;
	float cursorMoveTime = 0.15f;

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.X) && CheckSelected ()) {
			Sound.Play (Sound.clip [ 30 ]);
			int id = selectedX + selectedY * maxX;

			UndoRedoSkinEditor.instance.Clear();
			skinEditorMenu.SetPlayerTextureClone(materials [id].mainTexture as Texture2D);
			skinMenuCursor.DisableLoadMenu ();
		}	

		if (Input.GetKeyDown (KeyCode.Escape)) {
			Sound.Play (Sound.clip [ 30 ]);
			skinMenuCursor.DisableLoadMenu ();
		}

		if (Input.GetKey (KeyCode.UpArrow)) 
		{	
			if (CaneMoveCursor ()) 
			{
				Sound.Play (Sound.clip [ 30 ]);

				// At most max steps are taken, so a grid with no filled cell stops after one full
				// pass.
				int i = 0;
				do {				
					i++;
					SelectUp ();
				} while(!CheckSelected () && i < max);
			}
		}

		if (Input.GetKey (KeyCode.DownArrow)) 
		{
			if (CaneMoveCursor ()) 
			{
				Sound.Play (Sound.clip [ 30 ]);
				int i = 0;
				do {
					i++;
					SelectDown ();
				} while(!CheckSelected () && i < max);	
			}
		}

		if (Input.GetKey (KeyCode.LeftArrow)) 
		{
			if (CaneMoveCursor ()) 
			{
				Sound.Play (Sound.clip [ 30 ]);
				int i = 0;
				do {				
					i++;
					SelectLeft ();
				} while(!CheckSelected () && i < max);
			}
		}

		if (Input.GetKey (KeyCode.RightArrow)) 
		{
			if (CaneMoveCursor ()) 
			{
				Sound.Play (Sound.clip [ 30 ]);
				int i = 0;
				do {
					i++;					
					SelectRight ();
				} while(!CheckSelected () && i < max);
			}
		}

		ResetMoveCursor ();
	}

	/// <summary>
	/// The first held frame returns true because the timer still equals its reset value 0.3; later
	/// frames return false until it drops below zero, then true every 0.15 seconds.
	/// </summary>
	bool CaneMoveCursor()
	{
		holdCursorMove = true;

		if (initCursorMoveTime < 0.0f) {
			if (cursorMoveTime < 0.0f)
			{
				cursorMoveTime = 0.15f;
				return true;
			}
			else
			{
				cursorMoveTime -= Time.deltaTime;
				return false;
			}
		} else {
			if (initCursorMoveTime == 0.3f) 
			{
				initCursorMoveTime -= Time.deltaTime;
				return true;
			}
			else 
			{
				initCursorMoveTime -= Time.deltaTime;
				return false;	
			}
		}
	}

	/// <summary>
	/// Runs at the end of Update, so the timers reset on any frame when no arrow key called
	/// CaneMoveCursor.
	/// </summary>
	void ResetMoveCursor()
	{
		if (!holdCursorMove) {
			initCursorMoveTime = 0.3f;
			cursorMoveTime = 0.15f;
		}
		holdCursorMove = false;
	}
}
