using UnityEngine;

/// <summary>
/// Plays the new survival game's intro, then starts the game: the survival flags and
/// PWscreen.newgame are set and the loading screen is shown, whose OnEnable calls
/// MenuManager.LoadNewMap. Any key skips the intro; PWscreen.newSurvivalGameShowVideo off skips it
/// altogether.
/// </summary>
public class IntroPlayer : MonoBehaviour
{
	public GameObject videoScreen;
	public float length = 20f;

	private float timer;
	private bool playing;

	public void Play()
	{
		GameManager.mpl = false;
		GameManager.survival = true;
		PWscreen.newgame = true;
		if (!LerpMainMenuCameraPosition.pwInstance.newSurvivalGameShowVideo)
		{
			End();
			return;
		}
		playing = true;
		PS4Video.play = true;
		timer = length;
		videoScreen.SetActive(true);
	}

	void Update()
	{
		if (!playing)
			return;
		timer -= Time.deltaTime;
		if (timer <= 0 || Options1.instance.AnyKey())
			End();
	}

	private void End()
	{
		playing = false;
		PS4Video.play = false;
		PS4Video.end = true;
		if (videoScreen)
			videoScreen.SetActive(false);
		LerpMainMenuCameraPosition.pwInstance.gameObject.SetActive(true);
	}
}
