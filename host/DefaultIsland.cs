// --make-default-island DIR [ID]: writes the default data of island ID (11, the one a new survival
// game imports, by default): Save/DefaultIsland<ID>_0..MapIdCount[ID], base64 of MapSaver's batches,
// made by the game's own IslandGenerator in the main menu and saved by MapSaver as GameState.Save does.
// An island whose data does not ship has it made so on the loader's first ask (Load).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class DefaultIsland
{
	// Each island's shape (radius, hill height, sea floor, noise offset, sea up to height 20), set so
	// that its map saves in the MenuManager.MapIdCount[id] + 1 batches that the loader reads.
	static readonly Dictionary<int, (float radius, int hill, int floor, Vector2 offset, bool water)> shapes = new Dictionary<int, (float, int, int, Vector2, bool)>
	{
		// 60 batches, and the survival start (89, 21, 237) stands on the shore at height 20.
		{ 11, (114f, 76, 10, new Vector2(10f, 50f), true) },
		// Tower defence: dry islands (the sea alone would fill a second layer of chunks) with the top
		// block one below both players' starts (GameInitializer); 73 a basin in high ground, with
		// ground in every column.
		{ 70, (85f, 19, 14, new Vector2(20f, 0f), false) },
		{ 71, (325f, 3, 11, new Vector2(40f, 10f), false) },
		{ 72, (135f, 1, 15, new Vector2(30f, 10f), false) },
		{ 73, (150f, -21, 32, new Vector2(0f, 50f), false) },
		{ 74, (220f, 2, 15, new Vector2(10f, 10f), false) },
		// The islands next to the start (up, left, right, down): plain domes, 56, 63, 56 and 46 batches.
		{ 9, (170f, 42, 10, Vector2.zero, true) },
		{ 10, (170f, 54, 10, Vector2.zero, true) },
		{ 12, (170f, 42, 10, Vector2.zero, true) },
		{ 16, (170f, 23, 10, Vector2.zero, true) },
	};

	public static int Make(string dir, int id)
	{
		SceneManager.LoadScene("Main Menu");
		EngineHost.Step(2);
		IslandGenerator island = UnityEngine.Object.FindObjectOfType<IslandGenerator>();
		if (shapes.TryGetValue(id, out var shape)) Batches(island, shape);
		else if (!Plain(island, id)) return 1;
		Console.WriteLine("Height at the survival start: " + Map.instance.GetMaxY(89, 237));
		Directory.CreateDirectory(dir);
		MapSaver.id = -1;
		bool more = true;
		while (more)
		{
			more = MapSaver.Export(out byte[] data);
			File.WriteAllText(Path.Combine(dir, "DefaultIsland" + id + "_" + MapSaver.id + ".txt"), Convert.ToBase64String(data));
		}
		Console.WriteLine("Wrote " + (MapSaver.id + 1) + " batches to " + dir);
		return 0;
	}

	// The islands with no shape above: the plain dome of islands 9..16 (dry where the sea alone saves
	// in more batches), with the lowest hills that save in the MapIdCount[id] + 1 batches.
	static bool Plain(IslandGenerator island, int id)
	{
		int batches = ((int[])typeof(MenuManager).GetField("MapIdCount", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))[id] + 1;
		foreach (bool water in new[] { true, false })
		{
			int low = 0, high = 100;
			while (low < high)
			{
				int hill = (low + high) / 2;
				if (Batches(island, (170f, hill, 10, Vector2.zero, water)) < batches) low = hill + 1;
				else high = hill;
			}
			if (Batches(island, (170f, low, 10, Vector2.zero, water)) == batches) return true;
		}
		Console.Error.WriteLine("No plain island saves in " + batches + " batches");
		return false;
	}

	// The island generated on a new map, and the number of batches that MapSaver saves it in.
	static int Batches(IslandGenerator island, (float, int, int, Vector2, bool) shape)
	{
		if (Map.instance) UnityEngine.Object.DestroyImmediate(Map.instance.gameObject);
		(island.radius, island.hillHeight, island.seaFloor, island.offset, island.voda) = shape;
		IslandGenerator.wantWater = island.voda;
		island.Generate();
		MapSaver.id = -1;
		while (MapSaver.Export(out _)) { }
		return MapSaver.id + 1;
	}

	// Resources' madeData: the default data of an island that does not ship, made on the loader's
	// first ask (batch 0) by --make-default-island in a process of its own (its own data folder), into
	// DefaultIslands under the run's Application.persistentDataPath.
	public static byte[] Load(string path)
	{
		Match m = Regex.Match(path, @"^Save/DefaultIsland(\d+)_(\d+)$");
		if (!m.Success) return null;
		string dir = Path.Combine(Application.persistentDataPath, "DefaultIslands"), file = Path.Combine(dir, Path.GetFileName(path) + ".txt");
		if (m.Groups[2].Value == "0" && !File.Exists(file))
		{
			Stopwatch clock = Stopwatch.StartNew();
			string scratch = Directory.CreateTempSubdirectory("island").FullName;
			var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
			foreach (string arg in new[] { typeof(DefaultIsland).Assembly.Location, "--make-default-island", dir, m.Groups[1].Value })
				start.ArgumentList.Add(arg);
			start.Environment["UNITY_PERSISTENT_DATA_PATH"] = start.Environment["UNITY_DATA_PATH"] = scratch;
			using (Process make = Process.Start(start))
			{
				string output = make.StandardOutput.ReadToEnd();
				make.WaitForExit();
				Console.WriteLine(output.TrimEnd().Split('\n')[^1] + " (island " + m.Groups[1].Value + ", " + clock.ElapsedMilliseconds + " ms)");
			}
			Directory.Delete(scratch, true);
		}
		return File.Exists(file) ? File.ReadAllBytes(file) : null;
	}
}
