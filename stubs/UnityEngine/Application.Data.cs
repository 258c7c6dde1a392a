// Stand-in for the Unity engine: Application's folders (from UNITY_PERSISTENT_DATA_PATH / UNITY_DATA_PATH) and language.
using System;
using System.IO;

namespace UnityEngine
{
	public static partial class Application
	{
		public static string persistentDataPath => Folder("UNITY_PERSISTENT_DATA_PATH", "PersistentData");
		public static string dataPath => Folder("UNITY_DATA_PATH", "Data");
		/// <summary>
		/// Fixed at English here, whereas Unity reports the operating system's language.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;

		static string Folder(string variable, string fallback)
		{
			string path = Environment.GetEnvironmentVariable(variable);
			if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), fallback);
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
