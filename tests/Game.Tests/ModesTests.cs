using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The split-screen modes from the main menu's mode screen on the host's scenes: a deathmatch (a
// killed player comes back and walks) and a tag game on a creative slot's map, and tower defence on
// island 70 with its default data, lost or won, whose result the main menu shows; each tower-defence
// island's start.
public class ModesTests : GameTest
{
	public ModesTests()
	{
		Scenes.Register();
		SceneManager.LoadScene("Main Menu");
		EngineHost.Step(2);
		Click("btn_language_confirm");
	}

	// A new creative island saved into slot 1 from the pause menu, back in the main menu. The
	// single-player game keeps only "Player".
	static void SaveCreativeSlot()
	{
		Click("btn_creative");
		Click("btn_new_creative");
		Play();
		Assert.Null(GameObject.Find("Player1"));
		Assert.Null(GameObject.Find("Player2"));
		Assert.Equal("Player", Stats.instance.name);
		SaveToMainMenu();
		Click("btn_modes");
	}

	// Creative slot 1 holding island 70's map, as a save leaves its batches and date.
	static void CreativeSlot()
	{
		for (int k = 0; k <= 26; k++)
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, GameManager.playerID + "_CL_C_1_" + k + ".sf"),
				Convert.FromBase64String(Resources.Load<TextAsset>("Save/DefaultIsland70_" + k).text));
		Prefs.SetInt("SaveCreativeIdSlot1", 26);
		Prefs.SetString("SaveCreativeDateSlot1", "saved");
		Click("btn_modes");
	}

	static (GameObject, GameObject) Players()
	{
		GameObject p1 = GameObject.Find("Player1"), p2 = GameObject.Find("Player2");
		Assert.True(p1 && p2 && p1.activeSelf && p2.activeSelf);
		Assert.Null(GameObject.Find("Player"));
		Assert.Equal("Player1", Stats.instance.name);
		Assert.True(GameManager.mpl);
		return (p1, p2);
	}

	[Fact]
	public void ADeathmatchOnACreativeSlotsMapPlacesBothPlayersWithAnimals()
	{
		SaveCreativeSlot();
		Click("tgl_animals");
		Click("btn_deathmatch_slot1");
		Play();
		(GameObject p1, GameObject p2) = Players();
		// Creative slot 1 is deathmatch map 6: survival on island 65, slot "115".
		Assert.Equal((1, true, "115", 65), (GameManager.mpmode, GameManager.survival, GameManager.slot, GameManager.GetIslandID()));
		Assert.True(DeathMatch.animals);
		Assert.False(DeathMatch.enemies);
		Assert.NotEqual(p1.transform.position, p2.transform.position);
		foreach (GameObject p in new[] { p1, p2 })
			Assert.InRange(p.transform.position.y, Map.instance.GetMaxY((int)p.transform.position.x, (int)p.transform.position.z) - 1, 80f);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<MobAIOld>());
		// Each player has his own inventory panels.
		Assert.NotSame(Get(p1.GetComponent<Inventory>(), "localInventory"), Get(p2.GetComponent<Inventory>(), "localInventory"));

		// Player 1 hits player 2 (Builder's attack on a "Player", its raycast's hit stood in for), then
		// kills him; with no "Spawn Player 2" block on the map he comes back where he started, and
		// walks. The frames run faster than the clock, which AntiHack would take for a speed hack.
		p2.GetComponent<AntiHack>().enabled = false;
		Vector3 start = p2.transform.position;
		Stats victim = p2.GetComponent<Stats>();
		float hp = victim.GetHP();
		victim.HPMinus(30f, p1.transform.position);
		Assert.Equal(hp - 30f, victim.GetHP());
		victim.HPMinus(80f, p1.transform.position);
		Assert.True(p2.GetComponent<Inventory>().dead);
		EngineHost.Step(160);
		Assert.False(p2.GetComponent<Inventory>().dead);
		Assert.Equal(Stats.maxHP, victim.GetHP());
		Assert.Equal((start.x, start.z), (p2.transform.position.x, p2.transform.position.z));
		Press(KeyCode.W, 20);
		Assert.NotEqual(start, p2.transform.position);
		Assert.Empty(EngineHost.errors);
	}

	// A deathmatch with enemies on, on deathmatch map 6 at 23:00 (its slot's saved time): the night
	// brings the split-screen wave of cannibals.
	[Fact]
	public void ADeathmatchWithEnemiesOnBringsThemAtNight()
	{
		Prefs.SetString("TimeSurvivalSlot115", "0#23");
		CreativeSlot();
		Click("tgl_enemies");
		Click("btn_deathmatch_slot1");
		Play();
		Assert.True(DeathMatch.enemies);
		for (int i = 0; i < 300 && GameObject.FindGameObjectsWithTag("enemy").Length == 0; i++) EngineHost.Step();
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("enemy"));
		Assert.Empty(EngineHost.errors);
	}

	// A deathmatch runs as survival on slot "115": its pause menu's save goes there, and the survival
	// game saved before (slot "1") is what Continue loads, on its island where it was, at its level,
	// exp and score.
	[Fact]
	public void ADeathmatchSavesIntoItsOwnSlotAndContinueLoadsTheSurvivalGame()
	{
		GameObject player = NewSurvivalGame();
		Press(KeyCode.W, 20);
		EngineHost.Step(50);
		Vector3 saved = player.transform.position;
		Level.instance.level = 2;
		Level.instance.exp = 50;
		SaveToMainMenu();
		(int, int) score = (Prefs.GetInt("Score"), Prefs.GetInt("Param"));
		CreativeSlot();
		Click("btn_deathmatch_slot1");
		Play();
		SaveToMainMenu();
		Assert.Equal((11, 5), (Prefs.GetInt("IslandSlotx115"), Prefs.GetInt("IslandSloty115")));

		Click("btn_survival");
		Click("btn_continue");
		player = Play();
		Assert.Equal((11, saved), (GameManager.GetIslandID(), player.transform.position));
		Assert.Equal((2, 50f, score), (Level.instance.level, Level.instance.exp, (Prefs.GetInt("Score"), Prefs.GetInt("Param"))));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void ATagGameStartsOnACreativeSlotsMap()
	{
		CreativeSlot();
		Click("btn_tag_slot1");
		Play();
		Players();
		Assert.Equal((MultiplayerModes.TAG, false, "1"), (GameManager.mpmode, GameManager.survival, GameManager.slot));
		Assert.Empty(EngineHost.errors);
	}

	// The deathmatch and tag buttons of a creative slot with no save are off, as the creative
	// menu's: their clicks start no load.
	[Fact]
	public void AnEmptySlotsModeButtonsDoNothing()
	{
		Click("btn_modes");
		Click("btn_deathmatch_slot2");
		Click("btn_tag_slot2");
		EngineHost.Step(5);
		Assert.False(GameManager.mpl);
		Assert.Empty(EngineHost.errors);
	}

	// Tower defence on island 70 from the mode screen, a frame every 0.1 s: faster than the clock,
	// which AntiHack would take for a speed hack (its HP taken, a player dies and the end waits).
	static (GameObject, GameObject) TowerDefence70()
	{
		EngineHost.frameTime = 0.1f;
		Click("btn_modes");
		Click("btn_tower_defence70");
		Play();
		(GameObject p1, GameObject p2) = Players();
		p1.GetComponent<AntiHack>().enabled = p2.GetComponent<AntiHack>().enabled = false;
		return (p1, p2);
	}

	// Each tower-defence island's default data has ground under the players' starts
	// (GameInitializer): both stand at their start's height at full HP; no column is empty.
	[Fact]
	public void EachTowerDefenceIslandStartsBothPlayersOnTheGroundAtFullHP()
	{
		float[] startY = { 27f, 12f, 13f, 8f, 16f };
		for (int i = 0; i < startY.Length; i++)
		{
			Click("btn_modes");
			Click("btn_tower_defence" + (70 + i));
			Play();
			EngineHost.Step(20);
			(GameObject p1, GameObject p2) = Players();
			foreach (GameObject p in new[] { p1, p2 })
				Assert.Equal((startY[i], 100f), (p.transform.position.y, p.GetComponent<Stats>().HP));
			Assert.DoesNotContain(Enumerable.Range(0, Map.size * Map.size), c =>
				Enumerable.Range(0, ChunkGrid.HEIGHT * Chunk.SIZE).All(y => Map.instance.GetBlock(c / Map.size, y, c % Map.size).IsEmpty()));
			Press(KeyCode.Escape);
			Click("btn_main_menu");
			EngineHost.Step(2);
		}
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void TowerDefenceWavesComeAlongThePathsUntilTheTowerFallsAndTheMenuShowsTheResult()
	{
		(GameObject p1, GameObject p2) = TowerDefence70();
		Assert.Equal((2, 70), (GameManager.mpmode, GameManager.GetIslandID()));
		Assert.Equal((160.5f, 176.5f), (p1.transform.position.x, p1.transform.position.z));
		Assert.Equal((176.5f, 160.5f), (p2.transform.position.x, p2.transform.position.z));

		// Every enemy follows its spawn point's path to the tower, where it takes the tower's HP.
		HashSet<string> paths = new HashSet<string>();
		float nearest = float.MaxValue;
		for (int i = 0; i < 5000 && TowerDefenceGenerator.towerHP > 0; i++)
		{
			EngineHost.Step();
			foreach (MojaCesta m in UnityEngine.Object.FindObjectsOfType<MojaCesta>())
			{
				paths.Add(m.cesta);
				nearest = Mathf.Min(nearest, Vector2.Distance(new Vector2(m.transform.position.x, m.transform.position.z), new Vector2(168f, 168f)));
			}
		}
		Assert.True(TowerDefenceGenerator.towerHP <= 0);
		Assert.Equal(new[] { "Cesta700", "Cesta701" }, paths.OrderBy(p => p));
		Assert.InRange(nearest, 0f, 3f);
		EngineHost.Step(2);
		Assert.Equal(2, Prefs.GetInt("TDWave70"));
		Assert.Matches(@"^0#0#1#0#[\d.]+#2#Record:$", Prefs.GetString("TowerDefence70"));

		Press(KeyCode.Escape);
		Click("btn_main_menu");
		EngineHost.Step(2);
		string result = GameObject.Find("TDResult(Clone)").transform.GetChild(2).GetComponent<GUIText>().text;
		Assert.Matches(@"^Tower defence 1\n\nSkin 1 :  0\nSkin 2 :  0\nTotal time :  \d\d:\d\d\.\d\nHighest wave :  2\n\nRecord:$", result);
		Assert.Equal(GetName.GetText("recordText") + 2, GameObject.Find("record70").GetComponent<GUIText>().text);
		Assert.Empty(EngineHost.errors);
	}

	// Tower defence on island 70 played to the win: the players' hits (Builder's attack, its
	// raycast's hit stood in for) kill the enemies as they come, each kill counted for both players;
	// the pause menu's resume plays on; the last wave's boss, the Spider Mother, falls to a hit, and
	// the island is won with the record, which the main menu shows.
	[Fact]
	public void TowerDefenceIsWonWhenTheLastWavesBossFalls()
	{
		(GameObject p1, GameObject p2) = TowerDefence70();
		Press(KeyCode.Escape);
		Assert.True(GameState.IsPause);
		Click("btn_resume");
		Assert.False(GameState.IsPause);

		int kills = 0;
		bool boss = false;
		for (int i = 0; i < 5000 && !Prefs.HasKey("TDWave70"); i++)
		{
			EngineHost.Step();
			foreach (MojaCesta m in UnityEngine.Object.FindObjectsOfType<MojaCesta>())
			{
				IDamegable enemy = m.GetComponent<IDamegable>();
				if (enemy.Kaput) continue;
				enemy.Hit(14f, p1.transform.position, 1, 1500f);
				if (enemy.Kaput) { kills++; boss |= m.tag == "SpiderMother"; }
			}
		}
		// 2 + 2, 3 + 2 + 1 and 4 + 3 + 2 of the table's waves, then the boss.
		Assert.True(boss);
		Assert.Equal(20, kills);
		Assert.Equal((20, 20), (p1.GetComponent<Stats>().GetKills(true), p2.GetComponent<Stats>().GetKills(false)));
		Assert.Equal(50, Prefs.GetInt("TDWave70"));
		Assert.Matches(@"^0#20#1#20#[\d.]+#50#Record:$", Prefs.GetString("TowerDefence70"));

		Press(KeyCode.Escape);
		Click("btn_main_menu");
		EngineHost.Step(2);
		Assert.Contains("Highest wave :  50\n", GameObject.Find("TDResult(Clone)").transform.GetChild(2).GetComponent<GUIText>().text);
		Assert.Equal(GetName.GetText("recordText") + 50, GameObject.Find("record70").GetComponent<GUIText>().text);
		Assert.Empty(EngineHost.errors);
	}
}
