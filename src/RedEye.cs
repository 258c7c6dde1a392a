/*
 * Runs the on-screen danger and eye warning icon. PlayAnim records an enemy id in the shared
 * static list, plays the animation and sets musicGame.vidiMa. ShowIcon shows the danger texture
 * for 1.5 s. Update hides the icon and clears vidiMa once the timer has run out, no animation is
 * playing and the list is empty.
 */
using UnityEngine;

public class RedEye : MonoBehaviour
{
	public Texture2D eyeTex;
	public Texture2D dangerTex;

	/// <summary>
	/// The list is static and shared, and Start replaces it with a new one. While it holds any id,
	/// Update does not hide the icon.
	/// </summary>
	public static System.Collections.Generic.List<int> enemyCount1;
	private float timer = 0;

	void Start()
	{
		if(GameManager.mpl)
			enabled = false;

		if(GetComponent<Animation>().isPlaying)
			GetComponent<Animation>().Stop();

		enemyCount1 = new System.Collections.Generic.List<int>();
	}
	void Update()
	{
		if(GameState.IsPause || ! GameState.IsPlaying)
			return;

		if(timer > 0)
		{
			timer -= Time.deltaTime;
			if(timer <= 0)
			{
				if(!GetComponent<Animation>().isPlaying && enemyCount1.Count == 0)
				{
					GetComponent<GUITexture>().enabled = false;
					musicGame.vidiMa = false;
				}
			}
			else if(!GetComponent<GUITexture>().enabled)
				GetComponent<GUITexture>().enabled = true;
		}
		else if(enemyCount1.Count == 0)
		{
			GetComponent<GUITexture>().enabled = false;
			musicGame.vidiMa = false;
		}
	}

	public void ShowIcon()
	{
		// No icon is shown when the island id is None.
		if(GameManager.GetIslandID() == (int)GameManager.Islands.None)
			return;

		timer = 1.5f;
		if(!GetComponent<Animation>().isPlaying && enemyCount1.Count == 0)
		{
			GetComponent<GUITexture>().texture = dangerTex;
			GetComponent<GUITexture>().enabled = true;
		}
	}

	public void PlayAnim(int id)
	{
		// Adding an id that is already present does nothing, so each id appears at most once.
		if(!enemyCount1.Contains(id))
			enemyCount1.Add(id);
		GetComponent<GUITexture>().texture = eyeTex;
		GetComponent<Animation>().Play();
		
		musicGame.vidiMa = true;
	}
}
