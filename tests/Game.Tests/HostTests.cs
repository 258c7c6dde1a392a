using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The jobs run from the main menu on the host's scenes: a new survival game on the default island,
// saved and brought back with Continue, and a new creative game on a generated island.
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

	static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		EngineHost.Step();
		Input.SetKey(key, false);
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

		// The player builds a stone block, climbs on it and saves (what the pause menu's save does).
		Vector3i stone = new Vector3i(92, Map.instance.GetMaxY(92, 240) + 1, 240);
		Assert.True(MapBuilder.SetBlockAndRebuild(Map.instance, stone, new DataBlock(BlockSet.instance.FindBlock("Stone Block"))));
		player.transform.position = new Vector3(92.5f, stone.y + 1, 240.5f);
		EngineHost.Step(5);
		Vector3 saved = player.transform.position;
		Object.FindObjectOfType<GameState>().Save("1", string.Empty);

		Press(KeyCode.Escape);
		Click("btn_main_menu");
		EngineHost.Step(2);
		Click("btn_survival");
		Click("btn_continue");
		player = Play();
		Assert.Equal("Stone Block", Map.instance.GetBlock(stone).block.name);
		Assert.Equal(saved, player.transform.position);
	}

	[Fact]
	public void NewCreativeGamePlacesThePlayerOnTheGeneratedIsland()
	{
		Click("btn_creative");
		Click("btn_new_creative");
		GameObject player = Play();
		Vector3 at = player.transform.position;
		Assert.Equal((160f, 160f), (at.x, at.z));
		Assert.Equal(Map.instance.GetMaxY(160, 160) + 1, Mathf.RoundToInt(at.y));
		Assert.False(GameManager.survival);
	}
}
