using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Island travel on the host's scenes: from a new survival game on island 11 the player walks into
// the strip along an edge, answers the travel question, and "Survival Sector" loads the island
// crossed to, where the player stands at the opposite edge.
public class IslandTravelTests : GameTest
{
	public IslandTravelTests()
	{
		Scenes.Register();
		SceneManager.LoadScene("Main Menu");
		EngineHost.Step(2);
		Click("btn_language_confirm");
		Click("btn_survival");
		Click("btn_new_survival");
		Press(KeyCode.Escape); // skips the intro
	}

	// The player steps into the strip at (x, z) and the travel question comes up.
	static void ToEdge(GameObject player, float x, float z)
	{
		player.transform.position = new Vector3(x, Map.instance.GetMaxY((int)x, (int)z) + 1, z);
		EngineHost.Step(2);
		Assert.True(GameObject.Find("TravelQuestion") != null);
	}

	[Fact]
	public void CrossingUpLoadsIsland9AndCrossingBackKeepsWhatWasDug()
	{
		GameObject player = Play();
		Vector3i dug = new Vector3i(105, Map.instance.GetMaxY(105, 236), 236);
		Assert.True(MapBuilder.SetBlockAndRebuild(Map.instance, dug, default(DataBlock)));
		ToEdge(player, 100.5f, 317.5f);
		Click("btn_yes");
		player = Play();
		Assert.Equal(9, GameManager.GetIslandID());
		Assert.Equal((100.5f, 6.5f), (player.transform.position.x, player.transform.position.z));

		ToEdge(player, 100.5f, 2.5f);
		Click("btn_yes");
		player = Play();
		Assert.Equal(11, GameManager.GetIslandID());
		Assert.Equal((100.5f, 313.5f), (player.transform.position.x, player.transform.position.z));
		Assert.True(Map.instance.GetBlock(dug).IsEmpty());
		Assert.Empty(EngineHost.errors);
	}

	// Island 8 ships no default data: the host makes it on the loader's first ask.
	[Fact]
	public void CrossingOnFromIsland9LoadsIsland8ThatDoesNotShip()
	{
		GameObject player = Play();
		ToEdge(player, 100.5f, 317.5f);
		Click("btn_yes");
		player = Play();
		ToEdge(player, 2.5f, 100.5f);
		Click("btn_yes");
		player = Play();
		Assert.Equal(8, GameManager.GetIslandID());
		Assert.Equal((313.5f, 100.5f), (player.transform.position.x, player.transform.position.z));
		Assert.True(Map.instance.GetMaxY(160, 160) > 20);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void AnsweringNoKeepsThePlayerAndAsksAgainOnlyAfterLeavingTheStrip()
	{
		GameObject player = Play();
		ToEdge(player, 2.5f, 200.5f);
		Vector3 at = player.transform.position;
		Click("btn_no");
		EngineHost.Step(5);
		Assert.True(GameObject.Find("TravelQuestion") == null);
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Assert.Equal((at.x, at.z), (player.transform.position.x, player.transform.position.z));
		Assert.False(Prefs.HasKey("IslandSlotxT54"));

		player.transform.position = new Vector3(6.5f, at.y, 200.5f);
		EngineHost.Step(2);
		Assert.True(GameObject.Find("TravelQuestion") == null);
		ToEdge(player, 2.5f, 200.5f);
		Assert.Empty(EngineHost.errors);
	}

	// Each neighbour of the start island ships the batches that MenuManager's loader reads: 0 to
	// MapIdCount[id].
	[Fact]
	public void TheStartsNeighboursShipTheirDefaultBatches()
	{
		int[] last = (int[])typeof(MenuManager).GetField("MapIdCount", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		foreach (int id in new[] { GameManager.sector[4, 5], GameManager.sector[5, 4], GameManager.sector[5, 6], GameManager.sector[6, 5] })
		{
			Assert.NotNull(Resources.Load<TextAsset>("Save/DefaultIsland" + id + "_" + last[id]));
			Assert.Null(Resources.Load<TextAsset>("Save/DefaultIsland" + id + "_" + (last[id] + 1)));
		}
	}
}
