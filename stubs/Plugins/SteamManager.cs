// Stand-in for the Steamworks.NET sample SteamManager: the local Steam (Steamworks.cs) is always initialised; this component,
// made on demand on a hidden object that outlives scene loads, holds its state and runs its callbacks each frame.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	static SteamManager s_instance;
	internal readonly Steamworks.LocalSteam steam = new Steamworks.LocalSteam();

	public static bool Initialized => true;

	internal static SteamManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("SteamManager");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<SteamManager>();
			}
			return s_instance;
		}
	}

	// FixedUpdate runs before the frame's Updates, so a result comes before the game asks again; Update covers a paused game.
	void FixedUpdate() { Instance.steam.Run(); }
	void Update() { Instance.steam.Run(); }
}
