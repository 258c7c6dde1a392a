using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The jobs run from the main menu on the host's scenes: a new survival game on the default island,
// saved with the pause menu and brought back with Continue, and a new creative game on a generated
// island, saved into a free creative slot and loaded from it.
public class HostTests : GameTest
{
	public HostTests()
	{
		Scenes.Register();
		SceneManager.LoadScene("Main Menu");
		EngineHost.Step(2);
		Click("btn_language_confirm");
	}

	static void Click(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, name);
		EngineHost.Click(go);
		EngineHost.Step();
	}

	// Frames until the game scene has built its map and placed the player.
	static GameObject Play()
	{
		for (int i = 0; i < 3000 && (SceneManager.GetActiveScene().name != "Game" || GameInitializer.generatingMap); i++)
			EngineHost.Step();
		Assert.False(GameInitializer.generatingMap);
		EngineHost.Step(10);
		return GameObject.Find("Player");
	}

	[Fact]
	public void NewSurvivalGameIsSavedAndContinuedWithItsBlocksAndPlace()
	{
		Click("btn_survival");
		Click("btn_new_survival");
		Press(KeyCode.Escape); // skips the intro
		GameObject player = Play();
		Assert.Equal((89f, 237f), (player.transform.position.x, player.transform.position.z));
		Assert.Equal("Sand Block", Map.instance.GetBlock(new Vector3i(89, 20, 237)).block.name);

		(Vector3i stone, Vector3 saved) = BuildAndSave(player, 92, 240);
		Click("btn_survival");
		Click("btn_continue");
		player = Play();
		Assert.Equal("Stone Block", Map.instance.GetBlock(stone).block.name);
		Assert.Equal(saved, player.transform.position);
	}

	// The player builds a stone block at (x, z), climbs on it, saves with the pause menu's save
	// button and goes back to the main menu.
	static (Vector3i, Vector3) BuildAndSave(GameObject player, int x, int z)
	{
		Vector3i stone = new Vector3i(x, Map.instance.GetMaxY(x, z) + 1, z);
		Assert.True(MapBuilder.SetBlockAndRebuild(Map.instance, stone, new DataBlock(BlockSet.instance.FindBlock("Stone Block"))));
		player.transform.position = new Vector3(x + 0.5f, stone.y + 1, z + 0.5f);
		EngineHost.Step(5);
		Vector3 saved = player.transform.position;
		Press(KeyCode.Escape);
		Click("btn_save");
		Click("btn_main_menu");
		EngineHost.Step(2);
		return (stone, saved);
	}

	[Fact]
	public void NewCreativeGameIsSavedIntoTheFirstFreeSlotAndLoadedFromIt()
	{
		Prefs.SetString("SaveCreativeDateSlot1", "taken");
		Click("btn_creative");
		Click("btn_new_creative");
		GameObject player = Play();
		Vector3 at = player.transform.position;
		Assert.Equal((160f, 160f), (at.x, at.z));
		Assert.Equal(Map.instance.GetMaxY(160, 160) + 1, Mathf.RoundToInt(at.y));
		Assert.False(GameManager.survival);

		(Vector3i stone, Vector3 saved) = BuildAndSave(player, 165, 160);
		Assert.Equal("taken", Prefs.GetString("SaveCreativeDateSlot1"));
		Click("btn_creative");
		Click("btn_creative_slot2");
		player = Play();
		Assert.Equal("Stone Block", Map.instance.GetBlock(stone).block.name);
		Assert.Equal(saved, player.transform.position);
		Assert.Empty(EngineHost.errors);
	}
}
