/*
 * Toggles the panels of a loading overlay each time the object is enabled, leaving one of the
 * crafting background, controls, video or return panels on. The wait text shows only with the
 * crafting and controls panels, and HideScreen turns every panel off.
 */
using UnityEngine;

public class PWscreen : MonoBehaviour {
	public static bool newgame;
	public GameObject pleaseWaitText;
	public GameObject craftingScreenBackground;
	public GameObject controlsScreen;
	public GameObject videoScreen;
	public GameObject returnScreen;
	public bool showReturnScreen;
	public bool newSurvivalGameShowVideo = true;

	private void ShowCraftingScreen() {
		pleaseWaitText.SetActive(true);
		craftingScreenBackground.SetActive(true);
		controlsScreen.SetActive(false);
		videoScreen.SetActive(false);
		returnScreen.SetActive(false);
	}

	private void ShowControlsScreen() {
		pleaseWaitText.SetActive(true);
		craftingScreenBackground.SetActive(false);
		controlsScreen.SetActive(true);
		videoScreen.SetActive(false);
		returnScreen.SetActive(false);
	}

	private void ShowVideoScreen() {
		pleaseWaitText.SetActive(false);
		craftingScreenBackground.SetActive(false);
		controlsScreen.SetActive(false);
		videoScreen.SetActive(true);
		returnScreen.SetActive(false);
	}

	private void ShowReturnScreen() {
		pleaseWaitText.SetActive(false);
		craftingScreenBackground.SetActive(false);
		controlsScreen.SetActive(false);
		videoScreen.SetActive(false);
		returnScreen.SetActive(true);
	}

	private void HideScreen() {
		pleaseWaitText.SetActive(false);
		craftingScreenBackground.SetActive(false);
		controlsScreen.SetActive(false);
		videoScreen.SetActive(false);
		returnScreen.SetActive(false);
	}

	/// <summary>
	/// The return screen wins over game mode. Survival mode shows the crafting panel and, when the
	/// static newgame flag is set, starts a map load. Any other mode shows the controls panel.
	/// </summary>
	private void OnEnable() {
		if (showReturnScreen) {
			ShowReturnScreen();
		}
		else if (GameManager.survival) {
			ShowCraftingScreen();
			if (newgame) {
				// The flag is cleared before LoadNewMap, so enabling this object again later does
				// not start a second load.
				newgame = false;
				MenuManager.LoadNewMap();
			}
		}
		else {
			ShowControlsScreen();
		}
	}
}
