using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The jobs run from the main menu on the host's scenes: a new survival game on the default island,
// saved with the pause menu and brought back with Continue after a restart, and a new creative game
// on a generated island, saved into a free creative slot and loaded from it after a restart, with
// the objects of its blocks; a tower-defence record shown by the main menu of the next start.
public class HostTests : GameTest
{
	public HostTests() => Start();

	// The program's start: the first scene, and the language confirmed.
	static void Start()
	{
		Scenes.Register();
		SceneManager.LoadScene("Main Menu");
		EngineHost.Step(2);
		Click("btn_language_confirm");
	}

	// A restart: the engine and the game's statics fresh (as a new test has them), the data folder kept.
	class Restart : GameTest
	{
		public Restart(string path)
		{
			Directory.Delete(dataPath);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", path);
			Environment.SetEnvironmentVariable("UNITY_DATA_PATH", path);
			EngineHost.Reset();
			Start();
		}
	}

	[Fact]
	public void NewSurvivalGameIsSavedAndContinuedAfterARestartWithItsBlocksAndPlace()
	{
		GameObject player = NewSurvivalGame();
		Assert.Equal((89f, 237f), (player.transform.position.x, player.transform.position.z));
		Assert.Equal("Sand Block", Map.instance.GetBlock(new Vector3i(89, 20, 237)).block.name);
		List<TrItem> goods = GameState.instance.trader.GetComponent<Trader>().vzory;

		(Vector3i stone, Vector3 saved, ushort[] map) = BuildAndSave(player, 92, 240);
		// The traders' first stock, rolled for the level-0 player: goods of level 1 at most.
		for (int i = 0; i < Trader.priceName.Length; i++)
			foreach (string k in Prefs.GetString("Trader" + i).Split(','))
				if (k != "-1") Assert.InRange(goods[int.Parse(k)].level, 0, 1);
		new Restart(dataPath);
		Click("btn_survival");
		Click("btn_continue");
		player = Play();
		Assert.Equal("Stone Block", Map.instance.GetBlock(stone).block.name);
		Assert.Equal(map, Blocks());
		Assert.Equal(saved, player.transform.position);
	}

	// The player builds a stone block at (x, z), climbs on it, saves with the pause menu's save
	// button and goes back to the main menu; with the blocks as saved.
	static (Vector3i, Vector3, ushort[]) BuildAndSave(GameObject player, int x, int z)
	{
		Vector3i stone = new Vector3i(x, Map.instance.GetMaxY(x, z) + 1, z);
		Assert.True(MapBuilder.SetBlockAndRebuild(Map.instance, stone, new DataBlock(BlockSet.instance.FindBlock("Stone Block"))));
		player.transform.position = new Vector3(x + 0.5f, stone.y + 1, z + 0.5f);
		EngineHost.Step(5);
		Vector3 saved = player.transform.position;
		Press(KeyCode.Escape);
		ushort[] map = Blocks();
		Click("btn_save");
		Click("btn_main_menu");
		EngineHost.Step(2);
		return (stone, saved, map);
	}

	// Every block of the map, by id.
	static ushort[] Blocks()
	{
		int h = ChunkGrid.HEIGHT * Chunk.SIZE;
		ushort[] ids = new ushort[Map.size * Map.size * h];
		for (int x = 0; x < Map.size; x++)
			for (int z = 0; z < Map.size; z++)
				for (int y = 0; y < h; y++)
					ids[(x * Map.size + z) * h + y] = Map.instance.GetBlock(x, y, z).blockID;
		return ids;
	}

	// The lowest Coconut Wood of the first palm found (x, then z), the trunk's foot.
	static Vector3i Palm()
	{
		Block wood = BlockSet.instance.FindBlock("Coconut Wood");
		for (int x = 0; x < Map.size; x++)
			for (int z = 0; z < Map.size; z++)
				for (int y = 20; y < 25; y++)
					if (Map.instance.GetBlock(x, y, z).block == wood) return new Vector3i(x, y, z);
		Assert.Fail("no palm");
		return default;
	}

	// The player, beside the palm's foot (on the south, the ground there made level with it), digs
	// its trunk's second block with the attack key (the bare hand).
	static void DigPalm(GameObject player)
	{
		Vector3i foot = Palm(), wood = foot + Vector3i.up, beside = foot - new Vector3i(0, 0, 1);
		Map.instance.SetBlock(beside - Vector3i.up, new DataBlock(BlockSet.instance.FindBlock("Sand Block")));
		Map.instance.SetBlock(beside, default(DataBlock));
		Map.instance.SetBlock(beside + Vector3i.up, default(DataBlock));
		Aim(player, (Vector3)beside + new Vector3(0.5f, 0f, 0.5f), (Vector3)wood + Vector3.one * 0.5f);
		Assert.Equal("Coconut Wood", Map.instance.GetBlock(wood).block.name);
		Assert.InRange(Dig(wood), 1, 599);
		Assert.Empty(EngineHost.errors);
	}

	// A new survival game's island (island 11's default data) has its palms, whose wood is dug.
	[Fact]
	public void ANewSurvivalGamesIslandHasPalmsWhoseWoodIsDug()
	{
		DigPalm(NewSurvivalGame());
	}

	// A new creative island with water grows palms on its shore (at random: the seed is set), whose
	// wood is dug.
	[Fact]
	public void ANewCreativeIslandWithWaterHasPalmsWhoseWoodIsDug()
	{
		Click("btn_creative");
		UnityEngine.Random.InitState(1);
		Click("btn_new_creative");
		DigPalm(Play());
	}

	[Fact]
	public void NewCreativeGameIsSavedIntoTheFirstFreeSlotAndLoadedFromItAfterARestart()
	{
		Prefs.SetString("SaveCreativeDateSlot1", "taken");
		Click("btn_creative");
		Click("btn_new_creative");
		GameObject player = Play();
		Vector3 at = player.transform.position;
		Assert.Equal((160f, 160f), (at.x, at.z));
		Assert.Equal(Map.instance.GetMaxY(160, 160) + 1, Mathf.RoundToInt(at.y));
		Assert.False(GameManager.survival);

		(Vector3i stone, Vector3 saved, ushort[] map) = BuildAndSave(player, 165, 160);
		Assert.Equal("taken", Prefs.GetString("SaveCreativeDateSlot1"));
		new Restart(dataPath);
		Click("btn_creative");
		Click("btn_creative_slot2");
		player = Play();
		Assert.Equal("Stone Block", Map.instance.GetBlock(stone).block.name);
		Assert.Equal(map, Blocks());
		Assert.Equal(saved, player.transform.position);
		Assert.Empty(EngineHost.errors);
	}

	// A creative slot's GameObject blocks have their objects again when it is loaded: a Bonfire
	// and an Oak Door beside a stone wall, built on a flat island and saved; loaded, the use key
	// on the door opens it, and on its upper half closes and opens it.
	[Fact]
	public void ALoadedCreativeSlotHasItsBonfireAndDoorObjectsAndTheDoorOpens()
	{
		Click("btn_creative");
		Click("btn_new_flat");
		Play();
		int y = Map.instance.GetMaxY(165, 160) + 1;
		(string name, Vector3i at)[] blocks = { ("Stone Block", new Vector3i(165, y, 161)), ("Stone Block", new Vector3i(165, y + 1, 161)),
			("Oak Door", new Vector3i(165, y, 160)), ("Door Up", new Vector3i(165, y + 1, 160)), ("Bonfire", new Vector3i(160, y, 165)) };
		foreach ((string name, Vector3i at) b in blocks)
			Assert.True(MapBuilder.SetBlockAndRebuild(Map.instance, b.at, new DataBlock(BlockSet.instance.FindBlock(b.name), BlockDirection.LEFT)));
		SaveToMainMenu();
		Click("btn_creative");
		Click("btn_creative_slot1");
		GameObject player = Play();
		Assert.NotNull(GameObject.Find("Bonfire#160#" + y + "#165"));
		Open door = GameObject.Find("Oak Door#165#" + y + "#160").GetComponent<Open>();
		player.transform.position = new Vector3(163.5f, y, 160.5f);
		player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		player.transform.Find("Pivot").localEulerAngles = new Vector3(30f, 0f, 0f);
		Press(new SettingsSave().createUseAutoAim);
		Assert.True(door.IsOpen);
		// The upper half, at eye height, closes it and opens it again, once each swing is done.
		player.transform.Find("Pivot").localEulerAngles = Vector3.zero;
		foreach (bool open in new[] { false, true })
		{
			EngineHost.Step(30);
			Press(new SettingsSave().createUseAutoAim);
			Assert.Equal(open, door.IsOpen);
		}
		Assert.Empty(EngineHost.errors);
	}

	// The main menu of a start with a tower-defence record in the prefs (as a game's end leaves
	// it) shows the record.
	[Fact]
	public void ATowerDefenceRecordShowsOnTheMainMenuAfterARestart()
	{
		Prefs.SetInt("TDWave70", 5);
		new Restart(dataPath);
		Assert.Equal(GetName.GetText("recordText") + 5, GameObject.Find("record70").GetComponent<GUIText>().text);
		Assert.Empty(EngineHost.errors);
	}
}
