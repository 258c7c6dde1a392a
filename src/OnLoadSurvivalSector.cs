using System.Collections;
using UnityEngine;

/// <summary>
/// The start of "Survival Sector": loads the island that GameState.SaveSector crossed to. Its slot
/// is the island's x and y concatenated, as GameState.Save names it from islandPos and dir, and
/// MenuManager.Load reads the island's position from that slot's keys.
/// </summary>
public class OnLoadSurvivalSector : MonoBehaviour {

	/// <summary>
	/// Waits a frame, because MenuManager.Start clears the load flags that MenuManager.Load sets.
	/// </summary>
	IEnumerator Start()
	{
		yield return null;
		int x = GameManager.islandPos.x + (GameManager.dir == "d" ? 1 : GameManager.dir == "u" ? -1 : 0);
		int y = GameManager.islandPos.y + (GameManager.dir == "r" ? 1 : GameManager.dir == "l" ? -1 : 0);
		MenuManager.Load(x + "" + y, "Survival");
	}
}
