// Stand-in for the Unity engine: Application's scene loading (legacy LoadLevel API) and player settings.
namespace UnityEngine
{
	public static partial class Application
	{
		public static void LoadLevel(string name) => EngineHost.LoadScene(name, false);
		public static void LoadLevelAdditive(string name) => EngineHost.LoadScene(name, true);
		public static bool UnloadLevel(string name) => EngineHost.UnloadScene(name);
		// The build index is the order in which the host registered the scenes.
		public static int loadedLevel => EngineHost.SceneIndex(EngineHost.activeScene);
		public static string loadedLevelName => EngineHost.activeScene ?? "";
		public static bool isPlaying => true;
		public static int targetFrameRate { get; set; } = -1;
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}
}
