// Stand-in for the Unity engine: the player's part that the host program and the tests drive (not Unity API):
// the world of objects, the frame loop, scene loading and Reset.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>
		/// Each frame advances time by this fixed amount times Time.timeScale, however long the
		/// frame really took; in Unity, deltaTime follows the real frame time.
		/// </summary>
		public static float frameTime = 0.02f;
		public static bool quitRequested;
		// Exceptions thrown by game code inside the life cycle, coroutines, SendMessage (logged, as Unity does, and kept here).
		public static readonly List<Exception> errors = new List<Exception>();

		internal const string DontDestroyScene = "DontDestroyOnLoad";
		internal static readonly List<GameObject> objects = new List<GameObject>();       // scene objects and prefabs, in creation order
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, double time)> destroyQueue = new List<(Object, double)>();
		static readonly List<Action> sceneOps = new List<Action>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();   // build index = order of registration
		static readonly List<string> loadedScenes = new List<string>();
		internal static string activeScene, loadingScene;
		static int deferDepth;
		internal static bool inFrame, inEndOfFrame;
		static double fixedTimeDebt;

		internal static string SceneForNewObjects => loadingScene ?? activeScene;

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}

		// Runs build with Awake/OnEnable held back until it returns (fields are wired first), then wakes the objects.
		public static void Build(Action build)
		{
			// Unity runs Awake during AddComponent or Instantiate. Here, while the depth is above
			// zero, Awake and OnEnable wait until the outermost Build returns.
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			if (deferDepth > 0) return;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && (object)go.m_Transform.m_Parent == null) RefreshTree(go, !go.prefab);
		}

		// Takes the tree out of the scene: no life cycle, not found by Find / FindObjectOfType; Instantiate copies it.
		public static GameObject MakePrefab(GameObject go)
		{
			if ((object)go.m_Transform.m_Parent != null) go.m_Transform.Attach(null);
			go.prefab = true;
			Refresh(go);
			return go;
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame()
		{
			ProcessDestroys();
			inFrame = true;
			try
			{
				Time.frameCount++;
				Time.frameDelta = frameTime * Time.timeScale;
				Time.timeDouble += Time.frameDelta;
				RunStarts();
				fixedTimeDebt += Time.frameDelta;
				// Every owed fixed step runs before Update, and nothing like Unity's
				// Time.maximumDeltaTime limits how many run in one frame.
				while (Time.fixedDeltaTime > 0f && fixedTimeDebt >= Time.fixedDeltaTime - 1e-6)
				{
					fixedTimeDebt -= Time.fixedDeltaTime;
					Time.inFixedUpdate = true;
					try { Run(MonoBehaviour.Life.FixedUpdate); }
					finally { Time.inFixedUpdate = false; }
				}
				RunStarts();
				Run(MonoBehaviour.Life.Update);
				RunCoroutines(false);
				Run(MonoBehaviour.Life.LateUpdate);
				// OnGUI runs once per frame here, with no event. Unity calls it once for each GUI
				// event, so at least twice per frame.
				Run(MonoBehaviour.Life.OnGUI);
				inEndOfFrame = true;
				RunCoroutines(true);
				inEndOfFrame = false;
				ProcessDestroys();
				Input.EndFrame();
			}
			finally { inFrame = inEndOfFrame = false; }
			RunSceneOps();
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void RunStarts()
		{
			while (starts.Count > 0)
			{
				MonoBehaviour[] batch = starts.ToArray();
				starts.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					mb.startQueued = false;
					if (mb.destroyed || mb.started || !mb.live) continue;
					mb.started = true;
					mb.Call(MonoBehaviour.Life.Start);
				}
			}
		}

		static void Run(MonoBehaviour.Life l)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && mb.started && !mb.destroyed && mb.Has(l)) mb.Call(l);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.Due(endOfFrame)) c.Advance();
			coroutines.RemoveAll(c => c.done);
		}

		// Unity's life cycle for an object whose activity changed (or a new component): Awake on first
		// activation, OnEnable / OnDisable as it becomes active and enabled or not. Held back inside Build.
		internal static void Refresh(GameObject go)
		{
			if (deferDepth > 0 || go.destroyed) return;
			Transform p = go.m_Transform.m_Parent;
			RefreshTree(go, !go.IsPrefab && ((object)p == null || p.m_GameObject.activeInHierarchy));
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			if (deferDepth > 0 || mb.destroyed) return;
			mb.Refresh(mb.m_GameObject.activeInHierarchy && !mb.m_GameObject.IsPrefab);
		}

		static void RefreshTree(GameObject go, bool parentActive)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) mb.Refresh(parentActive && go.activeSelfRaw);
			if (go.destroyed) return;
			foreach (Transform child in go.m_Transform.children.ToArray())
				if (!child.destroyed) RefreshTree(child.m_GameObject, parentActive && go.activeSelfRaw);
		}

		// Scene objects (active in the hierarchy, not prefabs) of a type, or every one with all.
		internal static IEnumerable<Object> SceneObjects(Type type, bool all)
		{
			if (typeof(MonoBehaviour).IsAssignableFrom(type))
			{
				for (int i = 0; i < behaviours.Count; i++)
				{
					MonoBehaviour mb = behaviours[i];
					if (!mb.destroyed && type.IsInstanceOfType(mb) && (all || InScene(mb.m_GameObject))) yield return mb;
				}
				yield break;
			}
			bool goType = type.IsAssignableFrom(typeof(GameObject));
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (go.destroyed) continue;
				if (goType && (all || InScene(go))) yield return go;
				for (int j = 0; j < go.components.Count; j++)
					if (type.IsInstanceOfType(go.components[j]) && (all || InScene(go))) yield return go.components[j];
			}
		}

		static bool InScene(GameObject go) => go.activeInHierarchy && !go.IsPrefab;

		internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.timeDouble + t));

		static void ProcessDestroys()
		{
			if (destroyQueue.Count == 0) return;
			double now = Time.timeDouble + 1e-6;
			List<Object> due = new List<Object>();
			foreach ((Object obj, double time) d in destroyQueue) if (d.time <= now) due.Add(d.obj);
			destroyQueue.RemoveAll(d => d.time <= now);
			foreach (Object o in due) DestroyNow(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				Kill(go);
				go.m_Transform.Attach(null);
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				c.m_GameObject.components.Remove(c);
				if (c is MonoBehaviour mb) mb.Kill();
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void Kill(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) mb.Kill();
			foreach (Transform child in go.m_Transform.children.ToArray()) Kill(child.m_GameObject);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
		}

		internal static void LoadScene(string name, bool additive)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			sceneOps.Add(() => DoLoad(name, build, additive));
			// When it is called between frames, the load runs at once, before LoadScene returns.
			// Unity completes a LoadScene in the next frame.
			RunSceneOps();
		}

		// Scene loads and unloads wait for the end of the frame, or for the load in progress.
		static bool runningSceneOps;
		static void RunSceneOps()
		{
			if (inFrame || runningSceneOps) return;
			runningSceneOps = true;
			try { while (sceneOps.Count > 0) { Action op = sceneOps[0]; sceneOps.RemoveAt(0); op(); } }
			finally { runningSceneOps = false; }
		}

		static void DoLoad(string name, Action build, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && (object)go.m_Transform.m_Parent == null && !go.prefab && go.sceneName != DontDestroyScene
						&& (go.hideFlags & HideFlags.DontSave) == 0) DestroyNow(go);
				loadedScenes.Clear();
				activeScene = name;
			}
			loadedScenes.Add(name);
			string outer = loadingScene;
			loadingScene = name;
			try { Build(build); }
			finally { loadingScene = outer; }
			SceneManager.RaiseSceneLoaded(new Scene(name), additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
		}

		internal static bool UnloadScene(string name)
		{
			if (!loadedScenes.Contains(name)) return false;
			sceneOps.Add(() => DoUnload(name));
			RunSceneOps();
			return true;
		}

		static void DoUnload(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && (object)go.m_Transform.m_Parent == null && !go.prefab && go.sceneName == name) DestroyNow(go);
			loadedScenes.Remove(name);
			if (activeScene == name) activeScene = loadedScenes.Count > 0 ? loadedScenes[0] : null;
		}

		internal static int SceneIndex(string name) => name == null ? -1 : sceneOrder.IndexOf(name);

		// Destroys every object (scene and prefabs, without their callbacks) and clears Time, Input,
		// the registered scenes, Physics' ray hit and PlayerPrefs' cache.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); starts.Clear(); coroutines.Clear();
			destroyQueue.Clear(); sceneOps.Clear(); scenes.Clear(); sceneOrder.Clear(); loadedScenes.Clear(); Resources.prefabs.Clear();
			Object.assets = new System.Runtime.CompilerServices.ConditionalWeakTable<Object, object>();
			activeScene = loadingScene = null;
			deferDepth = 0; inFrame = inEndOfFrame = runningSceneOps = false; fixedTimeDebt = 0;
			frameTime = 0.02f; quitRequested = false; errors.Clear();
			SceneManager.ClearHandlers();
			Time.Reset();
			Input.Clear();
			Physics.rayHit = null;
			PlayerPrefs.Reload();
		}
	}
}
