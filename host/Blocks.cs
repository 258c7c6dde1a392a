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

	// The objects that the loaders (MenuManager, GameobjectsGenerator) place by index: the prefab of
	// the block whose id the index stands for, blank where no block has it.
	static readonly int[] musleIds = { 205, 206, 125, 126, 127, 128, 129, 130, 207, 215, 224, 228, 227, 226, 225, 223, 222, 221,
		270, 284, 277, 271, 285, 278, 272, 286, 279, 273, 287, 280, 274, 288, 281, 275, 289, 282, 276, 290, 283,
		-1, -1, -1, -1, -1, -1, -1, 323, 324, 362, 374, 373, 63, 15, 59, 423, 211, 425, 424 };

	public static GameObject[] Musle
	{
		get
		{
			if (musle != null && musle[0] != null) return musle;
			musle = new GameObject[100];
			for (int i = 0; i < musle.Length; i++)
			{
				int id = i < musleIds.Length ? musleIds[i] : i < 83 ? 383 + i : i < 91 ? 407 + i : 410 + i;
				musle[i] = id >= 0 && Prefab[id] is GameObjectBlock b ? b.gameObject : EngineHost.MakePrefab(new GameObject("musle" + i));
			}
			return musle;
		}
	}

	// A block's scene object, named after it, with what the code finds on it: the Open state and its
	// animated part on doors, cupboards, chests of drawers, floor chairs and the bear trap (with its
	// collider); the on flag and the charge in child 0 of the explosive and the mines (with the
	// mine's detonator); the fire, coal and three-material renderer of a furnace or fireplace.
	static GameObject Parts(GameObjectBlock b)
	{
		GameObject go = EngineHost.MakePrefab(new GameObject(b.name));
		string n = b.name;
		if (b.door || n.Contains("Cupboard") || n.EndsWith("Tansu") || n.EndsWith("Zaisu") || n == "Bear Trap")
		{
			go.AddComponent<Open>();
			Scenes.Limb("model", go.transform);
			if (n == "Bear Trap") go.AddComponent<BoxCollider>();
		}
		else if (n == "Explosive Block")
		{
			ExplosiveBlock e = Scenes.Limb("charge", go.transform).AddComponent<ExplosiveBlock>();
			e.myExplosiveBlockAc = go.AddComponent<ExplosiveBlockAc>();
			e.explossionTrigger = e.gameObject.AddComponent<BoxCollider>();
			e.myMeshRenderer = e.gameObject.AddComponent<MeshRenderer>();
			e.postExplosion = e.gameObject.AddComponent<ParticleSystem>();
		}
		else if (n.StartsWith("Mine Trap"))
		{
			MineTrap m = Scenes.Obj("charge", go.transform).AddComponent<MineTrap>();
			m.mineTrapAc = go.AddComponent<MineTrapAc>();
			m.particleSystem = m.gameObject.AddComponent<ParticleSystem>();
			m.explossionCollider = m.gameObject.AddComponent<BoxCollider>();
			m.sandCubeRenderer = m.gameObject.AddComponent<MeshRenderer>();
			m._smallCube = Scenes.SmallCube();
			MineTrapOn on = go.AddComponent<MineTrapOn>();
			on.myExplosion = m;
			on.mineTrapAc = m.mineTrapAc;
		}
		else if (n == "Furnace" || n == "Fireplace")
		{
			FurnanceControl f = Scenes.Obj("control", go.transform).AddComponent<FurnanceControl>();
			f.fernanceRenderer = f.gameObject.AddComponent<MeshRenderer>();
			f.fernanceRenderer.sharedMaterials = new[] { new Material(), new Material(), new Material() };
			f.fireObject = Scenes.Obj("fire", go.transform);
			f.fireObject.AddComponent<ParticleSystem>();
			f.fireObject.SetActive(false);
			f.coalObject = Scenes.Obj("coal", go.transform);
			f.coalObject.SetActive(false);
			foreach (string cracks in new[] { "frontSideCracksAmbientOclusion", "frontSideCracksNormal", "sideCracksAmbientOclusion", "sideCracksNormal" })
				Scenes.Set(f, cracks, Scenes.Textures(Builder.pukTex));
		}
		return go;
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
			block.icon = new Texture2D(16, 16) { name = parts[2] };
			foreach (FieldInfo f in type.GetFields())
				if (f.FieldType == typeof(Face))
					f.SetValue(block, new Face { material = f.Name.EndsWith("LOD1") ? lod1 : lod0, rect = new Rect(0f, 0f, 1f, 1f) });
			for (int i = 3; i < parts.Length; i++)
			{
				int eq = parts[i].IndexOf('=');
				FieldInfo f = type.GetField(parts[i].Substring(0, eq));
				string v = parts[i].Substring(eq + 1);
				if (f.FieldType == typeof(Block)) refs.Add((block, f, v));
				else if (f.FieldType == typeof(bool)) f.SetValue(block, v == "1");
				else f.SetValue(block, Convert.ChangeType(v, f.FieldType, CultureInfo.InvariantCulture));
			}
			if (block is GameObjectBlock gob) gob.gameObject = Parts(gob);
			set.AddBlock(block);
		}
		foreach ((Block block, FieldInfo field, string value) r in refs) r.field.SetValue(r.block, set.FindBlock(r.value));
		return set;
	}
}
