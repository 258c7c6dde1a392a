/*
 * If the continue button is interactable, the survival menu is swapped for a message box.
 * Otherwise the menu hides and the intro plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnClickLoadNewSurvivalGame : MonoBehaviour {

	public GameObject messgeBox;
	public GameObject menu;
	public GameObject survivalMenu;
	public Button continueButton;
	public IntroPlayer introPlayer;
	public void OnClick()
	{
		if (continueButton.interactable)
		{
			survivalMenu.SetActive(false);
			messgeBox.SetActive(true);
		}
		else 
		{
			menu.SetActive(false);
			LoadNewSurvival();
		}
	}
	
	public void LoadNewSurvival()
	{
		introPlayer.Play();
	}
}
