// --make-default-island DIR [ID]: writes the default data of island ID (11, the one a new survival
// game imports, by default): Save/DefaultIsland<ID>_0..MapIdCount[ID], base64 of MapSaver's batches,
// made by the game's own IslandGenerator in the main menu and saved by MapSaver as GameState.Save does.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class DefaultIsland
{
	// Each island's shape (radius, hill height, sea floor, noise offset), set so that its map saves
	// in the MenuManager.MapIdCount[id] + 1 batches that the loader reads.
	static readonly Dictionary<int, (float radius, int hill, int floor, Vector2 offset)> shapes = new Dictionary<int, (float, int, int, Vector2)>
	{
		// 60 batches, and the survival start (89, 21, 237) stands on the shore at height 20.
		{ 11, (114f, 76, 10, new Vector2(10f, 50f)) },
		// The islands next to the start (up, left, right, down): plain domes, 56, 63, 56 and 46 batches.
		{ 9, (170f, 42, 10, Vector2.zero) },
		{ 10, (170f, 54, 10, Vector2.zero) },
		{ 12, (170f, 42, 10, Vector2.zero) },
		{ 16, (170f, 23, 10, Vector2.zero) },
	};

	public static int Make(string dir, int id)
	{
		SceneManager.LoadScene("Main Menu");
		EngineHost.Step(2);
		IslandGenerator island = UnityEngine.Object.FindObjectOfType<IslandGenerator>();
		(island.radius, island.hillHeight, island.seaFloor, island.offset) = shapes[id];
		island.voda = IslandGenerator.wantWater = true;
		island.Generate();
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
}
