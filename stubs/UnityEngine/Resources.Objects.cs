// Stand-in for the Unity engine: Resources' object queries and unloading (nothing to free here).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Resources
	{
		// Every object of the type: scene objects, inactive ones, prefabs and assets.
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<Object> found = new List<Object>(EngineHost.SceneObjects(typeof(T), true));
			foreach (KeyValuePair<Object, object> kv in (IEnumerable<KeyValuePair<Object, object>>)Object.assets)
				if (kv.Key is T && !kv.Key.destroyed) found.Add(kv.Key);
			return Object.ToArray<T>(found);
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static void UnloadUnusedAssets() { }
	}
}
