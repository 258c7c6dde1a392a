using UnityEngine;

/// <summary>
/// On the survival island's Border: when the player walks into the strip along a map edge, it asks
/// (GameState.ShowMenu2) whether to travel to the neighbouring island, with GameManager.dir set to
/// that edge. traverse stays set while the question is open (Btn's btn_yes / btn_no answer it). The
/// player has to leave the strip before being asked again.
/// </summary>
public class SectorLoader : MonoBehaviour
{
	public static bool traverse;

	/// <summary>Width of the strip in blocks; a crossing player arrives 6.5 blocks inside.</summary>
	public float edge = 4f;

	private GameObject player;
	private bool atEdge = true;

	void Start()
	{
		traverse = false;
		player = GameObject.Find("Player");
	}

	void Update()
	{
		if (GameManager.mpl || !player || GameInitializer.generatingMap || GameState.IsPause)
			return;
		Vector3 pos = player.transform.position;
		string dir = pos.x < edge ? "l" : pos.x > Map.size - edge ? "r" : pos.z < edge ? "d" : pos.z > Map.size - edge ? "u" : string.Empty;
		bool entered = dir != string.Empty && !atEdge;
		atEdge = dir != string.Empty;
		if (entered && !traverse)
		{
			GameManager.dir = dir;
			traverse = true;
			FindObjectOfType<GameState>().ShowMenu2();
		}
	}
}
