// --make-default-island DIR: writes the default island that a new survival game imports
// (Save/DefaultIsland11_0..59, base64 of MapSaver's batches), made by the game's own
// IslandGenerator in the main menu and saved by MapSaver as GameState.Save does.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class DefaultIsland
{
	public static int Make(string dir)
	{
		SceneManager.LoadScene("Main Menu");
		EngineHost.Step(2);
		// The island's shape: its map saves in the 60 batches that MenuManager.MapIdCount gives
		// island 11, and the survival start (89, 21, 237) stands on its shore at height 20.
		IslandGenerator island = UnityEngine.Object.FindObjectOfType<IslandGenerator>();
		island.radius = 114f;
		island.hillHeight = 76;
		island.seaFloor = 10;
		island.offset = new Vector2(10f, 50f);
		island.voda = IslandGenerator.wantWater = true;
		island.Generate();
		Console.WriteLine("Height at the survival start: " + Map.instance.GetMaxY(89, 237));
		Directory.CreateDirectory(dir);
		MapSaver.id = -1;
		bool more = true;
		while (more)
		{
			more = MapSaver.Export(out byte[] data);
			File.WriteAllText(Path.Combine(dir, "DefaultIsland11_" + MapSaver.id + ".txt"), Convert.ToBase64String(data));
		}
		Console.WriteLine("Wrote " + (MapSaver.id + 1) + " batches to " + dir);
		return 0;
	}
}
