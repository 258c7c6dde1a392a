// Stand-in for the Unity engine: SceneManager; a scene is what the host registered under its name (EngineHost.RegisterScene).
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal Scene(string name) { this.name = name; }
		public string name { get; }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		// At the end of the current frame, or at once when no frame runs.
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => EngineHost.LoadScene(sceneName, mode == LoadSceneMode.Additive);
		public static void UnloadSceneAsync(string sceneName) => EngineHost.UnloadScene(sceneName);
		public static Scene GetActiveScene() => new Scene(EngineHost.activeScene ?? "");

		internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			if (sceneLoaded == null) return;
			foreach (UnityAction<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
			{
				try { h(scene, mode); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		internal static void ClearHandlers() => sceneLoaded = null;
	}
}
