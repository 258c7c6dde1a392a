// The BlockSet prefab that MenuManager instantiates, made from the block catalogue
// Resources/BlockSet.txt (one block a line: id;class;name;field=value...), with blank art.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Blocks
{
	static BlockSet prefab;
	static GameObject[] musle;

	public static BlockSet Prefab
	{
		get { if (prefab == null) prefab = Load(); return prefab; }
	}

	public static Block Find(string name) => Prefab.FindBlock(name);

	// The objects that the loader places for the furniture and lights of a survival island (blank;
	// the furnaces, 53 and 54, carry their FurnanceControl).
	public static GameObject[] Musle
	{
		get
		{
			if (musle != null && musle[0] != null) return musle;
			musle = new GameObject[100];
			for (int i = 0; i < musle.Length; i++)
			{
				musle[i] = EngineHost.MakePrefab(new GameObject("musle" + i));
				if (i != 53 && i != 54) continue;
				GameObject furnace = new GameObject("Furnace");
				furnace.transform.SetParent(musle[i].transform, false);
				furnace.AddComponent<FurnanceControl>();
			}
			return musle;
		}
	}

	static BlockSet Load()
	{
		Material lod0 = new Material { name = "Terrain" }, lod1 = new Material { name = "TerrainLOD1" };
		GameObject go = EngineHost.MakePrefab(new GameObject("BlockSet"));
		BlockSet set = go.AddComponent<BlockSet>();
		List<(Block block, FieldInfo field, string value)> refs = new List<(Block, FieldInfo, string)>();
		foreach (string line in Resources.Load<TextAsset>("BlockSet").text.Split('\n'))
		{
			if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
			string[] parts = line.TrimEnd('\r').Split(';');
			Type type = typeof(Block).Assembly.GetType(parts[1]);
			Block block = (Block)Activator.CreateInstance(type);
			block.name = parts[2];
			block.icon = new Texture2D(2, 2) { name = parts[2] };
			foreach (FieldInfo f in type.GetFields())
				if (f.FieldType == typeof(Face))
					f.SetValue(block, new Face { material = f.Name.EndsWith("LOD1") ? lod1 : lod0, rect = new Rect(0f, 0f, 1f, 1f) });
			if (block is GameObjectBlock gob) gob.gameObject = EngineHost.MakePrefab(new GameObject(block.name));
			for (int i = 3; i < parts.Length; i++)
			{
				int eq = parts[i].IndexOf('=');
				FieldInfo f = type.GetField(parts[i].Substring(0, eq));
				string v = parts[i].Substring(eq + 1);
				if (f.FieldType == typeof(Block)) refs.Add((block, f, v));
				else if (f.FieldType == typeof(bool)) f.SetValue(block, v == "1");
				else f.SetValue(block, Convert.ChangeType(v, f.FieldType, CultureInfo.InvariantCulture));
			}
			set.AddBlock(block);
		}
		foreach ((Block block, FieldInfo field, string value) r in refs) r.field.SetValue(r.block, set.FindBlock(r.value));
		return set;
	}
}
