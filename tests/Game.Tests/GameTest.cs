using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

// Base of the tests: a fresh data folder, an empty engine world and the game's static fields as they
// were at start, for each test (a Unity player starts each run with fresh statics too).
public abstract partial class GameTest : IDisposable
{
	protected readonly string dataPath;
	static List<(FieldInfo field, object value)> statics;

	protected GameTest()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dataPath);
		EngineHost.Reset();
		RestoreStatics();
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}

	static void RestoreStatics()
	{
		if (statics == null)
		{
			statics = new List<(FieldInfo, object)>();
			foreach (Type t in typeof(GameManager).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && (!f.IsInitOnly || f.GetValue(null) is ICollection c && c.Count == 0 && !(c is Array)))
						statics.Add((f, Copy(f.GetValue(null))));
			}
		}
		foreach (var (f, v) in statics)
			if (f.IsInitOnly) f.FieldType.GetMethod("Clear", Type.EmptyTypes).Invoke(f.GetValue(null), null);
			else f.SetValue(null, Copy(v));
	}

	// Arrays and collections are copied, so that a test's changes to them don't reach the next test.
	static object Copy(object v)
	{
		if (v is Array a) return a.Clone();
		if (v is ICollection)
			try { return Activator.CreateInstance(v.GetType(), v); } catch (MissingMethodException) { }
		return v;
	}
}
