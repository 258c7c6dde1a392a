using UnityEngine;
using Xunit;

// The player of the host's "Game" scene: the stats, hints and level through the game's own save
// path (GameState.Save) and rules, walking with its body's steps, flying in creative, the level-up.
public class HostPlayerTests : HostGameTest
{
	// The stats go with GameState.Save and come back in a new session. The head stays under water
	// (the sea west of the shore), so the air is not refilled.
	[Fact]
	public void GameStateSavesTheStatsAndANewStatsLoadsThem()
	{
		LoadGame();
		Stats stats = player.GetComponent<Stats>();
		stats.HP = 37.5f;
		stats.meal = 40;
		stats.water = 55;
		stats.oxy = 90;
		player.transform.position = new Vector3(80.5f, 17f, 237.5f);

		Object.FindObjectOfType<GameState>().Save(GameManager.slot, string.Empty);
		Reload();

		Stats loaded = player.GetComponent<Stats>();
		Assert.Equal(37.5f, loaded.GetHP());
		Assert.Equal(40, loaded.GetMeal());
		Assert.Equal(55, loaded.GetWater());
		Assert.Equal(90, loaded.GetOxy());
	}

	[Fact]
	public void AHintShowsOnceAndStaysShownAfterASaveAndALoad()
	{
		LoadGame();
		Assert.True(HintManager.instance.ShowHint(12));
		Assert.False(HintManager.instance.ShowHint(12));

		Object.FindObjectOfType<GameState>().Save(GameManager.slot, string.Empty);
		Reload();

		Assert.True(HintManager.instance.GetHint(12));
		Assert.False(HintManager.instance.ShowHint(12));
		Assert.True(HintManager.instance.ShowHint(13));
	}

	// Eating is the use key with food in hand and no block in reach (Builder): the player looks at the sky.
	[Fact]
	public void EatingAndDrinkingStopAtTheCapAndDamageTakesHP()
	{
		LoadGame();
		Aim(new Vector3(90.5f, 21f, 237.5f), new Vector3(90.5f, 40f, 238.5f));
		Stats stats = player.GetComponent<Stats>();
		stats.meal = 90;
		stats.water = 90;

		foreach (string food in new[] { "Red Mushroom", "Mango", "Limeberry Juice" })
		{
			builder.SetSelectedBlock(B(food));
			Press(KeyCode.Mouse0);
		}

		Assert.Equal(100, stats.GetMeal());
		Assert.Equal(100, stats.GetWater());
		// The red mushroom feeds a little and takes 30 HP.
		Assert.Equal(Stats.maxHP - 30, stats.GetHP());
	}

	// An empty need takes 1 HP a second; the air goes only with the head under water.
	[Fact]
	public void StarvingTakesHPAndTheAirRunsOutUnderWater()
	{
		LoadGame();
		Stats stats = player.GetComponent<Stats>();
		stats.meal = 0;
		player.GetComponent<CharacterMotorSwimming>().IAmUnderWater = true;

		EngineHost.Step(160);

		Assert.Equal(Stats.maxHP - 3, stats.GetHP());
		Assert.Equal(90, stats.GetOxy());
		player.GetComponent<CharacterMotorSwimming>().IAmUnderWater = false;
		EngineHost.Step();
		Assert.Equal(100, stats.GetOxy());
	}

	// The land motor on the sand shore (top at y 21): a fall of 9 m lands with (9 - 4) * 8 HP lost,
	// then a jump rises over a block's height and comes back down to the floor.
	[Fact]
	public void AFallHurtsAndAJumpLandsBackOnTheFloor()
	{
		LoadGame();
		player.transform.position = new Vector3(90.5f, 30f, 237.5f);
		// The test's frames outrun the wall clock, which the anti-cheat would punish as a speed hack.
		player.GetComponent<AntiHack>().enabled = false;
		CharacterMotor motor = player.GetComponent<CharacterMotor>();
		// Fed below half, so no HP comes back meanwhile.
		player.GetComponent<Stats>().meal = 40;

		EngineHost.Step(150);
		Assert.True(motor.IsGrounded());
		Assert.Equal(21f, player.transform.position.y, 1);
		Assert.Equal(Stats.maxHP - 40, player.GetComponent<Stats>().GetHP());

		// The jump key is held for the whole jump.
		KeyCode jump = new SettingsSave().jumpFlyUp;
		Input.SetKey(jump, true);
		float top = 0;
		for (int i = 0; i < 100; i++)
		{
			EngineHost.Step();
			top = Mathf.Max(top, player.transform.position.y);
		}
		Input.SetKey(jump, false);
		EngineHost.Step();
		Assert.InRange(top, 22.1f, 23f);
		Assert.Equal(21f, player.transform.position.y, 1);
		Assert.Equal(Stats.maxHP - 40, player.GetComponent<Stats>().GetHP());
	}

	// The water motor in the sea (water up to y 20, surface 20.7): with emersion (no key held) the
	// swimmer comes up and floats with the head out; without it (the down key held) the swimmer sinks.
	[Fact]
	public void ASwimmerFloatsUpAndSinksWithoutEmersion()
	{
		LoadGame();
		player.transform.position = new Vector3(80.5f, 17f, 237.5f);
		CharacterMotorSwimming swimming = player.GetComponent<CharacterMotorSwimming>();

		EngineHost.Step(300);
		Assert.True(swimming.IsInWater());
		Assert.InRange(player.transform.position.y, 19.6f, 20.7f);

		Input.SetKey(new SettingsSave().jumpFlyDown, true);
		EngineHost.Step(100);
		Assert.True(player.transform.position.y < 18f);
	}

	[Fact]
	public void LevelExpCarriesOverALevelUp()
	{
		LoadGame();

		Level.instance.AddExp(140);
		Level.instance.AddExp(25);

		Assert.Equal(1, Level.instance.level);
		Assert.Equal(15f, Level.instance.exp, 3);
	}

	// Walking forward moves the player and plays the body's steps; in creative, the fly key lifts
	// him on the up key while the walking motor keeps still, and puts him down again.
	[Fact]
	public void ThePlayerWalksAndInCreativeFliesUpAndLandsAgain()
	{
		GameManager.survival = false;
		LoadGame();
		SettingsSave keys = new SettingsSave();
		player.transform.position = new Vector3(90.5f, 21f, 237.5f);
		player.transform.rotation = Quaternion.LookRotation(Vector3.right);
		EngineHost.Step(5);
		Press(keys.moveUp, 50);
		Assert.True(player.transform.position.x > 91.5f);
		Assert.True(player.transform.Find("Body").GetComponent<Animation>().isPlaying);

		float ground = player.transform.position.y;
		Press(keys.dropItemFlyOnOf);
		Assert.True(player.GetComponent<CharacterInputController>().flying);
		Press(keys.jumpFlyUp, 50);
		Assert.True(player.transform.position.y > ground + 5f);
		EngineHost.Step(20);
		Assert.True(player.transform.position.y > ground + 5f);
		Press(keys.dropItemFlyOnOf);
		EngineHost.Step(200);
		Assert.Equal(ground, player.transform.position.y, 1);
		Assert.Empty(EngineHost.errors);
	}

	// Half a point short of level 1, the point that a dug block gives levels the player up: the
	// level's animation plays and the level is saved.
	[Fact]
	public void TheExperienceOfADugBlockLevelsThePlayerUp()
	{
		Prefs.SetFloat("exp", 149.5f);
		LoadGame();
		Aim(new Vector3(90.5f, 21f, 237.5f), new Vector3(91.5f, 20.9f, 237.5f));
		Input.SetKey(new SettingsSave().destroyAttack, true);
		for (int i = 0; i < 600 && Level.instance.level == 0; i++) EngineHost.Step();
		Input.SetKey(new SettingsSave().destroyAttack, false);

		Assert.Equal(1, Level.instance.level);
		Assert.True(Level.instance.GetComponent<Animation>().isPlaying);
		Level.instance.Save();
		Assert.Equal(1, Prefs.GetInt("level"));
		Assert.Empty(EngineHost.errors);
	}
}
