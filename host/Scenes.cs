// The scenes that the game loads by name, built as Unity loads them from the scene files: named
// objects carrying the game's own components, their fields wired before they wake, blank art.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	static readonly Assembly game = typeof(GameManager).Assembly;
	static readonly List<Component> built = new List<Component>();

	// The registration order is the build index: the code tests index 2 for "Game".
	public static void Register()
	{
		Scene("Main Menu", MainMenu);
		Scene("Survival Sector", SurvivalSector);
		Scene("Game", Game);
		Scene("CreativeNewGame Menu", CreativeNewGameMenu);
		Scene("SkinEditorPS4", SkinEditor);
		Scene("Ranking", Ranking);
		Scene("FileBrowserScene", FileBrowserScene);
	}

	static void Scene(string name, Action build)
	{
		EngineHost.RegisterScene(name, () =>
		{
			build();
			// What the scene file leaves unset comes as Unity's serializer gives it.
			for (int i = 0; i < built.Count; i++) Blank(built[i], built[i].transform);
			built.Clear();
		});
	}

	// A named object; tag and activity as in the scene.
	static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.SetParent(parent, false);
		if (tag != null) go.tag = tag;
		if (!active) go.SetActive(false);
		return go;
	}

	// The game's component on go, its fields set by set before the scene wakes.
	static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		if (c.GetType().Assembly == game) built.Add(c);
		return c;
	}

	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = EngineHost.MakePrefab(new GameObject(name));
		foreach (Type t in components) built.Add(go.AddComponent(t));
		return go;
	}

	static Button Button(string name, Transform parent, params UnityAction[] onClick)
	{
		Button b = Obj(name, parent).AddComponent<Button>();
		Obj("Text", b.transform).AddComponent<Text>();
		foreach (UnityAction a in onClick) b.onClick.AddListener(a);
		return b;
	}

	static UnityAction Show(GameObject go, bool on) => () => go.SetActive(on);

	// Serialized fields that the scene leaves unset, as Unity gives them: "" for a string, an empty
	// array or list, a new serializable object; a blank object (named after the field, under the
	// component) for an engine object or asset. References to the game's own components and blocks
	// stay null unless the scene sets them.
	static void Blank(object o, Transform owner)
	{
		for (Type t = o.GetType(); t != null && t.Assembly == game; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
				object v = f.GetValue(o);
				if (v is Object uo ? (object)uo != null : v != null)
				{
					if (!(v is Object) && f.FieldType.IsClass && f.FieldType.Assembly == game && f.FieldType.IsSerializable) Blank(v, owner);
					continue;
				}
				object b = BlankValue(f.FieldType, f.Name, owner);
				if (b != null) f.SetValue(o, b);
			}
	}

	static object BlankValue(Type t, string name, Transform owner)
	{
		if (t == typeof(string)) return "";
		if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
		if (t.Assembly == game)
		{
			if (!t.IsClass || t.IsAbstract || typeof(Object).IsAssignableFrom(t) || !t.IsSerializable) return null;
			object n = Activator.CreateInstance(t, true);
			Blank(n, owner);
			return n;
		}
		if (t.Assembly != typeof(Object).Assembly || t.IsAbstract) return null;
		if (!typeof(Object).IsAssignableFrom(t)) return t.IsClass && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
		if (t == typeof(GameObject)) return Obj(name, owner);
		if (t == typeof(Transform)) return Obj(name, owner).transform;
		if (typeof(Component).IsAssignableFrom(t)) return Obj(name, owner).AddComponent(t);
		if (t == typeof(Texture2D)) return new Texture2D(2, 2) { name = name };
		if (typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
		{
			Object a = (Object)Activator.CreateInstance(t);
			a.name = name;
			return a;
		}
		return null;
	}
}
