/*
 * Opens the Steam leaderboard and hides the menu if the user is logged on, or else shows an info
 * box. OnExit restores the menu with a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnClickLoadRanking : MonoBehaviour
{
	public GameObject menuCanvas;
	public GameObject infoBox;
	
	public void Click()
	{
		if (!Steamworks.SteamUser.BLoggedOn())
		{
			infoBox.SetActive(true);
			return;
		}
		SteamLeaderboards.ShowLeaderBoard(OnExit);
		menuCanvas.SetActive(false);
	}

	public void OnExit()
	{
		Sound.Play(Sound.clip[30]);
		menuCanvas.SetActive(true);
	}
}
