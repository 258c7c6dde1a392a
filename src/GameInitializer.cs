/*
 * Places the player or players once the map has loaded, then reactivates them. Start is a
 * coroutine that waits frame by frame until ComputeSize reports a map wider than one chunk. It
 * then picks each spawn point in one of three ways: from the multiplayer mode and island ID, from
 * a stored transition position, or from positions saved in Prefs. Each spawn is written to
 * Stats.lastPos. The static generatingMap flag is set true both on start and on destroy. OnDestroy
 * also tears down the shared BlockSet and Map objects.
 */
using System.Collections;
using UnityEngine;

public class GameInitializer : MonoBehaviour
{
	/// <summary>
	/// Searches the scene on every access rather than caching a reference.
	/// </summary>
	public GameInitializer instance
	{
		get
		{
			return FindObjectOfType<GameInitializer>();
		}
	}

	public GameObject camGPPlayer;

	GameObject player;

	GameObject player2;

	static public bool generatingMap = true;

	/// <summary>
	/// Spawn candidates for the first player in mpmode 1 on islands above 64. When the list is
	/// empty, the randomized center spawn is used instead.
	/// </summary>
	public static System.Collections.Generic.List<Vector3i> playerGPPos = new System.Collections.Generic.List<Vector3i>();

	public static System.Collections.Generic.List<Vector3i> playerTVPos = new System.Collections.Generic.List<Vector3i>();

	IEnumerator Start()
	{
		// Set Max FPS
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;

		// Destroy Border if not survival
		if (!GameManager.survival)
			Destroy(GameObject.Find("Border"));

		// Init player.
		generatingMap = true;
		Map map = Map.instance;
		Vector3i size = ComputeSize(map);
		// ComputeSize returns the highest chunk index plus one. This loop therefore keeps waiting
		// until some chunk exists at x of 1 or more.
		while (size.x <= 1)
		{
			yield return null;
			size = ComputeSize(map);
		}
		if (GameManager.mpl)
		{
			player = GameObject.Find("Player1");
			player2 = GameObject.Find("Player2");
			player2.SetActive(false);
		} else {
			player = GameObject.Find("Player");
		}
		// Kept inactive while it is being moved; it is reactivated after lastPos is recorded.
		player.SetActive(false);

		Vector3i pos;

		if (GameManager.survival)
		{
			pos = new Vector3i(89, 21, 237);
		} else {
			// Example: a size of (4,2,4) halves to (2,1,2), which is then scaled by Chunk.SIZE.
			// The y value is replaced with a height two above the column's top block.
			pos = (size / 2).Mul(Chunk.SIZE);
			pos.y = map.GetMaxY(pos.x, pos.z) + 2;
		}

		if (GameManager.mpl)
		{
			if (GameManager.mpmode == 1 && GameManager.GetIslandID() == 61)
			{
				pos = new Vector3i(131, 49, UnityEngine.Random.Range(140, 180));
			} else if (GameManager.mpmode == 1 && GameManager.GetIslandID() == 64)
			{
				pos = new Vector3i(142, 52, 168);
			} else if (GameManager.mpmode == 1 && GameManager.GetIslandID() > 64 && playerGPPos.Count != 0)
			{
				pos = playerGPPos[UnityEngine.Random.Range(0, playerGPPos.Count)];
			} else if (GameManager.mpmode == 2 && GameManager.GetIslandID() == 70)
			{
				pos = new Vector3i(160, 27, 176);
			} else if (GameManager.mpmode == 2 && GameManager.GetIslandID() == 71)
			{
				pos = new Vector3i(187, 12, 160);
			} else if (GameManager.mpmode == 2 && GameManager.GetIslandID() == 72)
			{
				pos = new Vector3i(185, 13, 185);
			} else if (GameManager.mpmode == 2 && GameManager.GetIslandID() == 73)
			{
				pos = new Vector3i(134, 8, 160);
			} else if (GameManager.mpmode == 2 && GameManager.GetIslandID() == 74)
			{
				pos = new Vector3i(146, 16, 135);
			} else {
				// Integer Random.Range excludes its maximum, so each offset lies between -50 and
				// 49.
				pos = (size / 2).Mul(Chunk.SIZE) + new Vector3i(
				UnityEngine.Random.Range(-50, 50),
				 0,
				 UnityEngine.Random.Range(-50, 50));
				pos.y = map.GetMaxY(pos.x, pos.z) + 2;
			}
			// Adding 0.5 on every axis centers the player within the block cell.
			player.transform.position = (Vector3)pos + Vector3.one * 0.5f;
			player.transform.eulerAngles = new Vector3(0,
											  UnityEngine.Random.Range(0, 360f),
												 0);

			if (GameManager.mpmode == 1 && GameManager.GetIslandID() == 61)
			{
				pos = new Vector3i(187, 49, UnityEngine.Random.Range(140, 180));
			} else if (GameManager.mpmode == 1 && GameManager.GetIslandID() == 64)
			{
				pos = new Vector3i(193, 52, 168);
			} else if (GameManager.mpmode == 1 && GameManager.GetIslandID() > 64 && playerTVPos.Count != 0)
			{
				pos = playerTVPos[UnityEngine.Random.Range(0, playerTVPos.Count)];
			} else if (GameManager.mpmode == 2 && GameManager.GetIslandID() == 70)
			{
				pos = new Vector3i(176, 27, 160);
			} else if (GameManager.mpmode == 2 && GameManager.GetIslandID() == 71)
			{
				pos = new Vector3i(132, 12, 160);
			} else if (GameManager.mpmode == 2 && GameManager.GetIslandID() == 72)
			{
				pos = new Vector3i(150, 13, 150);
			} else if (GameManager.mpmode == 2 && GameManager.GetIslandID() == 73)
			{
				pos = new Vector3i(186, 8, 160);
			} else if (GameManager.mpmode == 2 && GameManager.GetIslandID() == 74)
			{
				pos = new Vector3i(176, 16, 135);
			} else {
				// At this point pos still holds the first player's spawn cell. The second player
				// therefore lands 3 to 19 blocks away on both x and z, with each sign chosen at
				// random.
				pos += new Vector3i(
				(UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1) * UnityEngine.Random.Range(3, 20),
				0,
				(UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1) * UnityEngine.Random.Range(3, 20));
				pos.y = map.GetMaxY(pos.x, pos.z) + 2;
			}
			player2.transform.position = (Vector3)pos + Vector3.one * 0.5f;
			player2.transform.eulerAngles = new Vector3(0,
											  UnityEngine.Random.Range(0, 360f),
												 0);

			player2.SetActive(true);
			// Where the second player was placed is his respawn point when the map lists none of his side.
			player2.GetComponent<Stats>().lastPos = player2.transform.position;
		} else {

			if (GameManager.prechod && GameManager.survival)
			{
				GameManager.prechod = false;

				// Uses the column's surface height, but never drops below the stored y. The
				// prechod flag is cleared first, so the transition position applies only once.
				float y = map.GetMaxY((int)GameManager.prechodPos.x, (int)GameManager.prechodPos.z);
				if (y < GameManager.prechodPos.y)
				{
					y = GameManager.prechodPos.y;
				}
				
				player.transform.position = new Vector3(GameManager.prechodPos.x, y, GameManager.prechodPos.z);
				player.transform.eulerAngles = GameManager.prechodRot;
				
			} else {

				// Keys combine axis, mode and save slot. When nothing is saved, the computed pos
				// serves as the default, with a yaw of 98 and a camera pitch of 0.
				player.transform.position = new Vector3(
				Prefs.GetFloat("PosX" + (GameManager.survival ? "Survival" : "Creative") + "Slot" + GameManager.slot, pos.x),
										 Prefs.GetFloat("PosY" + (GameManager.survival ? "Survival" : "Creative") + "Slot" + GameManager.slot, pos.y),
										 Prefs.GetFloat("PosZ" + (GameManager.survival ? "Survival" : "Creative") + "Slot" + GameManager.slot, pos.z));
				player.transform.eulerAngles = new Vector3(0,
										  Prefs.GetFloat("RotY" + (GameManager.survival ? "Survival" : "Creative") + "Slot" + GameManager.slot, 98),
											 0);
				camGPPlayer.transform.localEulerAngles = new Vector3(Prefs.GetFloat("RotX" + (GameManager.survival ? "Survival" : "Creative") + "Slot" + GameManager.slot, 0), 0, 0);

				Debug.Log("Pozicia: " + player.transform.position);
			}
		}
		// Records the final placement, whichever branch produced it.
		player.GetComponent<Stats>().lastPos = player.transform.position;
		player.SetActive(true);

		// Enable RuntimeBuilder if the scene is empty.
		RuntimeBuilder[] builder = map.GetComponentsInChildren<RuntimeBuilder>(true);
		// Enables the builder only when exactly one is found, counting inactive children as well.
		if (builder.Length == 1)
			builder[0].enabled = true;
	}

	static public Vector3i ComputeSize(Map map)
	{
		// First loop to compute it.
		Vector3i size = Vector3i.zero;
		foreach (Chunk chunk in map.grid.chunks)
		{
			if (chunk != null)
				size = Vector3i.Max(size, chunk.position);
		}
		// Adding one turns the highest chunk index into a count, so chunks up to (3,1,3) give
		// (4,2,4). An empty grid gives (1,1,1), which keeps Start waiting.
		return size + Vector3i.one;
	}

	public void OnDestroy()
	{
		// Resets the flag so the next initializer starts out in the generating state.
		generatingMap = true;
		if (BlockSet.instance)
			Destroy(BlockSet.instance.gameObject);
		if (Map.instance)
			Destroy(Map.instance.gameObject);
	}

}
