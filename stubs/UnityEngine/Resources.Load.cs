// Stand-in for the Unity engine: Resources.Load from the "Resources" folder beside the build output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static partial class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".bytes", ".json", ".csv" };
		// The prefabs of the Resources folder, by path; the host fills it (not Unity API).
		public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		// Data that the host makes for a text path with no file (an island's default data), or null.
		public static Func<string, byte[]> madeData;

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		// Text and PNG files load for real; a missing data file gives null as in Unity, missing art a blank placeholder.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (prefabs.TryGetValue(path, out GameObject prefab))
				return typeof(Component).IsAssignableFrom(systemTypeInstance) ? prefab.GetComponent(systemTypeInstance) : prefab;
			string name = Path.GetFileName(path);
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string[] files = Directory.Exists(dir)
				? Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).ToArray()
				: new string[0];
			Type type = systemTypeInstance;

			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = files.FirstOrDefault(f => textExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
				byte[] data = file != null ? File.ReadAllBytes(file) : madeData?.Invoke(path);
				if (data != null) return new TextAsset(data) { name = name };
			}
			if (type == typeof(TextAsset) || type == typeof(Object) || type.IsAbstract) return null;
			if (type.IsAssignableFrom(typeof(Texture2D)))
			{
				string file = files.FirstOrDefault(f => Path.GetExtension(f).ToLowerInvariant() == ".png");
				var tex = new Texture2D(2, 2) { name = name };
				if (file != null) tex.LoadImage(File.ReadAllBytes(file));
				return tex;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(name);
				go.SetActive(false);
				EngineHost.MakePrefab(go);
				return type == typeof(GameObject) ? go : (Object)go.AddComponent(type);
			}
			var placeholder = (Object)Activator.CreateInstance(type);
			placeholder.name = name;
			return placeholder;
		}
	}
}
