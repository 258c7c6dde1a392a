using UnityEngine;

/// <summary>
/// The pause menu's pages: each time the menu opens it shows the first page, or the help page when
/// helpButton was set (the help key).
/// </summary>
public class SwitchMenu : MonoBehaviour
{
	public GameObject[] pages;
	public int helpPage = 1;
	public bool helpButton;

	void OnEnable()
	{
		Show(helpButton ? helpPage : 0);
		helpButton = false;
	}

	public void Show(int page)
	{
		for (int i = 0; i < pages.Length; i++)
			pages[i].SetActive(i == page);
	}
}
