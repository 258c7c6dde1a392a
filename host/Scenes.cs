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
		// The Resources folder's prefab that new islands grow their palms from (MenuManager.GenerateTrees).
		PalmaTree palm = EngineHost.MakePrefab(new GameObject("Coconut Tree")).AddComponent<PalmaTree>();
		(palm.wood, palm.leaf) = (Blocks.Find("Coconut Wood"), Blocks.Find("Coconut Leaf"));
		Resources.prefabs["Trees/Coconut Tree"] = palm.gameObject;
		Resources.madeData = DefaultIsland.Load;
	}

	static void Scene(string name, Action build)
	{
		EngineHost.RegisterScene(name, () =>
		{
			build();
			// What the scene file leaves unset comes blank.
			for (int i = 0; i < built.Count; i++) Blank(built[i]);
			built.Clear();
		});
	}

	// A named object; tag and activity as in the scene.
	public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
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

	public static Button Button(string name, Transform parent, params UnityAction[] onClick)
	{
		Button b = Obj(name, parent).AddComponent<Button>();
		Obj("Text", b.transform).AddComponent<Text>();
		foreach (UnityAction a in onClick) b.onClick.AddListener(a);
		return b;
	}

	// A serialized private field, as the scene file sets it.
	public static void Set(object o, string field, object value) =>
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);

	static UnityAction Show(GameObject go, bool on) => () => go.SetActive(on);

	// Engine objects and art that the scene leaves unset come blank: an object named after the field
	// under the component for a GameObject, Transform or engine component, a blank asset otherwise.
	// References to the game's own components and blocks stay null unless the scene sets them.
	static void Blank(Component c)
	{
		for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				Type ft = f.FieldType;
				if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeField)) || ft.Assembly != typeof(Object).Assembly
					|| ft.IsAbstract || !typeof(Object).IsAssignableFrom(ft) || (Object)f.GetValue(c) != null) continue;
				object b = ft == typeof(GameObject) ? Obj(f.Name, c.transform)
					: ft == typeof(Transform) ? Obj(f.Name, c.transform).transform
					: ft == typeof(Animation) ? Limb(f.Name, c.transform).GetComponent<Animation>()
					: typeof(Component).IsAssignableFrom(ft) ? Obj(f.Name, c.transform).AddComponent(ft)
					: ft == typeof(Texture2D) ? new Texture2D(2, 2) { name = f.Name }
					: ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft) : null;
				if (b is Object a) a.name = f.Name;
				f.SetValue(c, b);
			}
	}
}
