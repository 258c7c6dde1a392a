/*
 * Confirms a new survival game by hiding the menu and playing the intro.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnClickLoadNewSurvivalGameYes : MonoBehaviour {
	
	public GameObject menu;
	public IntroPlayer introPlayer;
	
	public void OnClick()
	{
		LoadNewSurvival();
	}
	
	public void LoadNewSurvival()
	{
		menu.SetActive(false);
		introPlayer.Play();
	}
}
