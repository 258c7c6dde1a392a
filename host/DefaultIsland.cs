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
	// Each island's shape (radius, hill height, sea floor, noise offset, sea up to height 20), set so
	// that its map saves in the MenuManager.MapIdCount[id] + 1 batches that the loader reads.
	static readonly Dictionary<int, (float radius, int hill, int floor, Vector2 offset, bool water)> shapes = new Dictionary<int, (float, int, int, Vector2, bool)>
	{
		// 60 batches, and the survival start (89, 21, 237) stands on the shore at height 20.
		{ 11, (114f, 76, 10, new Vector2(10f, 50f), true) },
		// Tower defence: low dry islands (the sea alone would fill a second layer of chunks), island
		// 70's players' starts (GameInitializer) above the ground.
		{ 70, (125f, 10, 10, Vector2.zero, false) },
		{ 71, (185f, 10, 10, Vector2.zero, false) },
		{ 72, (155f, 10, 10, Vector2.zero, false) },
		{ 73, (195f, 31, 10, Vector2.zero, false) },
		{ 74, (180f, 16, 10, Vector2.zero, false) },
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
		(island.radius, island.hillHeight, island.seaFloor, island.offset, island.voda) = shapes[id];
		IslandGenerator.wantWater = island.voda;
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
