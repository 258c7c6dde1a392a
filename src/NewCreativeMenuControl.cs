/*
 * Runs a creative new-game menu that lives in its own scene: ShowMenu stores a callback and loads
 * that scene additively, and ExitMenu unloads it and then fires the callback. Each frame, the
 * submit key clicks the button the event system has selected, and the back key clicks the back
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NewCreativeMenuControl : MonoBehaviour {

	public delegate void OnExit();
	/// <summary>
	/// Static so that the static ShowMenu can store it for ExitMenu, which runs on an instance.
	/// </summary>
	private static OnExit onexit;
	
	float initCursorMoveTime = 0.3f;
	float cursorMoveTime = 0.15f;
	public Color normalColor;
	public Color selectedColor;

	bool holdCursorMove = false;
	public int selected = 0;
	public int selectedStart = 0;
	public int updateFix = 10;
	public GameObject[] uiButtons;
	public Button uiBackButton;

	public static void ShowMenu(OnExit onExit)
	{
		onexit = onExit;
		Application.LoadLevelAdditive("CreativeNewGame Menu");
	}

	void ExitMenu()
	{
		Application.UnloadLevel("CreativeNewGame Menu");
		onexit();
	}
	

	void Update () 
	{
		//submit
		if (Options1.instance.MenuSubmit_KeyDown() && EventSystem.current.currentSelectedGameObject != null)
		{
			Sound.Play(Sound.clip[30]);
			EventSystem.current.currentSelectedGameObject.GetComponent<Button>().onClick.Invoke();
		}
		if (Options1.instance.MenuBack_KeyDown() && uiBackButton)
		{
			uiBackButton.onClick.Invoke();
		}
	}

	public void UpdateTextColor(int selected)
	{
		//update ui color
		for (int i = 0; i < uiButtons.Length; i++)
		{
			if (i == selected && uiButtons[i].GetComponentInChildren<Button>())
				uiButtons[i].GetComponentInChildren<Text>().color = Color.white;
			else 
				uiButtons[i].GetComponentInChildren<Text>().color = Color.gray;
		}
	}
}
