/*
 * Keeps one highlighted entry in a vertical cursor list that wraps at both ends, with held-key
 * auto-repeat. Escape opens the menu and U opens the load menu. Both disable the objects in
 * enableDisableOnMenuObjects, and closing a panel enables them again.
 */
using UnityEngine;

public class SkinMenuCursor : MonoBehaviour {

	public int selected = 0;

	public GameObject[] cursors;

	bool holdCursorMove = false;

	float initCursorMoveTime = 0.3f;
	float cursorMoveTime = 0.15f;

	public GameObject[] menu;
	/// <summary>
	/// May hold GameObjects, which are activated or deactivated, or MonoBehaviours, which are
	/// enabled or disabled; they are always set opposite to the menu panels.
	/// </summary>
	public Object[] enableDisableOnMenuObjects;
	public GameObject[] loadMenu;

	public void Select(int id)
	{
		selected = id;
		Select ();
	}
		
	/// <summary>
	/// Wraps past the last cursor back to index 0; SelectPrevious wraps the other way.
	/// </summary>
	public void SelectNext()
	{
		selected++;
		if (selected >= cursors.Length) {
			selected = 0;
		}
		Select ();
	}

	public void SelectPrevious()
	{
		selected--;
		if (selected < 0) {
			selected = cursors.Length - 1;
		}
		Select ();
	}

	public void Select()
	{
		for (int i = 0; i < cursors.Length; i++) {
			if (i == selected) {
				cursors [i].SetActive (true);
			} else {
				cursors [i].SetActive (false);		
			}	
		}	
	}

	public void DesableAll()
	{
		for (int i = 0; i < cursors.Length; i++) {
			cursors [i].SetActive (false);		
		}
	}

	void Start () 
	{
		Select (0);
	}
		
	/// <summary>
	/// Arrow handling uses the same repeat timing as the load menu: an immediate move, a 0.3 second
	/// pause, then one move every 0.15 seconds.
	/// </summary>
	void Update()
	{
		if (Input.GetKey (KeyCode.UpArrow)) {
			if (CaneMoveCursor ()) 
			{
				Sound.Play (Sound.clip [ 30 ]);
				SelectPrevious ();
			}
		}

		if (Input.GetKey (KeyCode.DownArrow)) {
			if (CaneMoveCursor ()) 
			{
				Sound.Play (Sound.clip [ 30 ]);
				SelectNext ();
			}
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			Sound.Play (Sound.clip [ 30 ]);
			EnableMenu ();
		}

		if (Input.GetKeyDown (KeyCode.U)) {
			Sound.Play (Sound.clip [ 30 ]);
			EnableLoadMenu ();
		}
	
		ResetMoveCursor ();
	}
		
	/// <summary>
	/// Shows the menu objects and switches the listed objects off; DisableMenu does the reverse.
	/// </summary>
	public void EnableMenu()
	{
		foreach (GameObject g in menu) {
			g.SetActive (true);
		}
		foreach (Object g in enableDisableOnMenuObjects) {
			if (g is GameObject) {
				((GameObject)g).SetActive (false);
			}
			if (g is MonoBehaviour) {
				((MonoBehaviour)g).enabled = false;
			}
		}
	}

	public void DisableMenu()
	{
		foreach (GameObject g in menu) {
			g.SetActive (false);
		}
		foreach (Object g in enableDisableOnMenuObjects) {
			if (g is GameObject) {
				((GameObject)g).SetActive (true);
			}
			if (g is MonoBehaviour) {
				((MonoBehaviour)g).enabled = true;
			}
		}
	}

	/// <summary>
	/// Same as EnableMenu, for the load menu objects.
	/// </summary>
	public void EnableLoadMenu()
	{
		foreach (GameObject g in loadMenu) {
			g.SetActive (true);
		}
		foreach (Object g in enableDisableOnMenuObjects) {
			if (g is GameObject) {
				((GameObject)g).SetActive (false);
			}
			if (g is MonoBehaviour) {
				((MonoBehaviour)g).enabled = false;
			}
		}
	}

	public void DisableLoadMenu()
	{
		foreach (GameObject g in loadMenu) {
			g.SetActive (false);
		}
		foreach (Object g in enableDisableOnMenuObjects) {
			if (g is GameObject) {
				((GameObject)g).SetActive (true);
			}
			if (g is MonoBehaviour) {
				((MonoBehaviour)g).enabled = true;
			}
		}
	}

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
	/// Resets the repeat timers on any frame without an arrow key held.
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
