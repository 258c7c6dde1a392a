/*
 * Shows or hides the configured buttons together, with the black screen set to the opposite state.
 */
using UnityEngine;

public class SkinBackQuestion : MonoBehaviour {

	[SerializeField]
	private GameObject[] buttons;
	[SerializeField]
	private GameObject blackScreen;

	public void ToogleButtonsAndPlayer(bool show)
	{
		this.blackScreen.SetActive (!show);
		for (int i = 0; i < buttons.Length; i++) {
			buttons [i].SetActive (show);
		}
		
	}
}
