// The start: does the Unity player's part for the game in src/. It registers the scenes, loads the
// first one and runs frames, fed by an input script; it holds no game logic.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	static int frames = -1, frame;
	static bool fast;
	static readonly Stopwatch clock = Stopwatch.StartNew();

	public static int Main(string[] args)
	{
		string scene = "Main Menu", script = null, island = null;
		int islandId = 11;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--frames") frames = int.Parse(args[++i]);
			else if (args[i] == "--script") script = args[++i];
			else if (args[i] == "--fast") fast = true;
			else if (args[i] == "--make-default-island")
			{
				island = i + 1 < args.Length ? args[++i] : "src/Resources/Save";
				if (i + 1 < args.Length && int.TryParse(args[i + 1], out islandId)) i++;
			}
			else scene = args[i];
		}
		Scenes.Register();
		if (island != null) return DefaultIsland.Make(island, islandId);
		SceneManager.LoadScene(scene);
		if (script != null) InputScript.Run(File.ReadAllLines(script));
		while (Step()) { }
		return EngineHost.errors.Count > 0 ? 1 : 0;
	}

	// One frame, unless the game has quit or the frame limit is reached. Frames keep to the clock
	// (a frame every EngineHost.frameTime) as a player does, unless --fast.
	public static bool Step()
	{
		if (EngineHost.quitRequested || frames >= 0 && frame >= frames) return false;
		frame++;
		int wait = (int)(frame * EngineHost.frameTime * 1000 - clock.ElapsedMilliseconds);
		if (!fast && wait > 0) Thread.Sleep(wait);
		EngineHost.Step();
		return true;
	}
}
