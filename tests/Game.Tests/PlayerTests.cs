using Tenkoku.Core;
using UnityEngine;
using Xunit;

// The player's stats, hints and level, through the game's own save path (GameState.Save) and rules.
public class PlayerTests : GameTest
{
	public PlayerTests()
	{
		GameManager.survival = true;
		GameManager.slot = "7";
		GameManager.islandPos = new Vector2i(3, 4);
		GameInitializer.generatingMap = false;
	}

	// The player object as the game scene has it: collider, motors, inventory (with its panel
	// prefabs) and stats.
	static GameObject MakePlayer()
	{
		Map.Create();
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		// On land the walking motor runs and the swimming one is off.
		Body(player, 1.8f);
		Inventory inventory = player.AddComponent<Inventory>();
		inventory._craftingInventory = CraftingPrefab();
		Fill(inventory);
		player.AddComponent<Stats>();
		return player;
	}

	// A survival island with everything that GameState.Save asks for.
	static GameState MakeGame()
	{
		GameState gameState = null;
		EngineHost.Build(() =>
		{
			GameObject player = MakePlayer();
			MakeCamera(player);
			GameObject world = new GameObject("world");
			world.AddComponent<TenkokuModule>();
			TenkokuWeatherControl weather = world.AddComponent<TenkokuWeatherControl>();
			weather.weathers = new[] { new WeatherStructure { weatherName = "NormalWeather" } };
			world.AddComponent<HintManager>();
			Fill(world.AddComponent<Options1>());
			Fill(world.AddComponent<DayNight>());
			world.AddComponent<Level>();
			world.AddComponent<Statistika>();
			world.AddComponent<Zalievac>();
			foreach (System.Type t in generators)
				new GameObject(t.Name).AddComponent(t);
			AddMapa(new GameObject("mapa"));
			player.GetComponent<Inventory>().craftingScreen = new GameObject("crafting").AddComponent<CraftingScreen>();
			gameState = new GameObject("GameState").AddComponent<GameState>();
			gameState.menu = new GameObject("menu");
			gameState.menu2 = new GameObject("menu2");
			gameState.pleasewait = new GameObject("pleasewait");
			gameState.trader = new GameObject("trader");
			gameState.trader.AddComponent<Trader>();
		});
		EngineHost.Step();
		return gameState;
	}

	[Fact]
	public void GameStateSavesTheStatsAndANewStatsLoadsThem()
	{
		GameState gameState = MakeGame();
		Stats stats = Object.FindObjectOfType<Stats>();
		stats.HP = 37.5f;
		stats.meal = 40;
		stats.water = 55;
		stats.oxy = 90;

		gameState.Save(GameManager.slot, string.Empty);

		// A new session: the prefs are read back from storage. The head stays under water, so the
		// air is not refilled.
		EngineHost.Reset();
		Inventory.instances.Clear();
		EngineHost.Build(() => MakePlayer().GetComponent<CharacterMotorSwimming>().IAmUnderWater = true);
		EngineHost.Step();
		Stats loaded = Object.FindObjectOfType<Stats>();
		Assert.Equal(37.5f, loaded.GetHP());
		Assert.Equal(40, loaded.GetMeal());
		Assert.Equal(55, loaded.GetWater());
		Assert.Equal(90, loaded.GetOxy());
	}

	[Fact]
	public void AHintShowsOnceAndStaysShownAfterASaveAndALoad()
	{
		GameState gameState = MakeGame();
		Assert.True(HintManager.instance.ShowHint(12));
		Assert.False(HintManager.instance.ShowHint(12));

		gameState.Save(GameManager.slot, string.Empty);
		EngineHost.Reset();
		EngineHost.Build(() => Fill(new GameObject("hints").AddComponent<HintManager>().gameObject.AddComponent<Options1>()));

		Assert.True(HintManager.instance.GetHint(12));
		Assert.False(HintManager.instance.ShowHint(12));
		Assert.True(HintManager.instance.ShowHint(13));
	}

	static void MakeSound()
	{
		GameObject sound = new GameObject("sound");
		sound.AddComponent<Sound>()._clipNames = new string[260];
		sound.GetComponent<Sound>()._audio = EngineHost.MakePrefab(new GameObject("sound_as")).AddComponent<AudioSource>();
	}

	static Options1 MakeOptions()
	{
		Options1 options = Fill(new GameObject("Options").AddComponent<Options1>());
		options.daffaultSettings.graphicPresets = new SettingsSave.GraphicPreset[2];
		return options;
	}

	// Eating is the use key with food in hand and no block in reach (Builder).
	[Fact]
	public void EatingAndDrinkingStopAtTheCapAndDamageTakesHP()
	{
		CrossBlock mango = new CrossBlock { name = "Mango", canBeDamaged = false, jedlo = true, jedlo_int = 30 };
		CrossBlock mushroom = new CrossBlock { name = "Red Mushroom", canBeDamaged = false, jedlo = true, jedlo_int = 5 };
		CrossBlock juice = new CrossBlock { name = "Limeberry Juice", canBeDamaged = false, voda = true, voda_int = 25 };
		GameObject player = null;
		EngineHost.Build(() =>
		{
			MakeOptions();
			MakeSound();
			MakeBlockSet(mango, mushroom, juice);
			player = MakePlayer();
			MakeCamera(player);
			Builder builder = player.AddComponent<Builder>();
			builder.water = new FluidBlock();
			GameObject rod = new GameObject("rod");
			builder.rod = rod.AddComponent<Rod>();
			player.GetComponent<Inventory>().rod = rod;
			Fill(builder);
			player.AddComponent<CameraController>();
			player.AddComponent<Dalekohlad>();
			new GameObject("level").AddComponent<Level>();
		});
		EngineHost.Step();
		Builder eater = player.GetComponent<Builder>();
		Stats stats = player.GetComponent<Stats>();
		stats.meal = 90;
		stats.water = 90;

		foreach (Block food in new Block[] { mushroom, mango, juice })
		{
			eater.SetSelectedBlock(food);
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
		GameObject player = null;
		EngineHost.Build(() => player = MakePlayer());
		EngineHost.Step();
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

	// The land motor on a stone floor (top at y 21): a fall of 9 m lands with (9 - 4) * 8 HP lost,
	// then a jump rises over a block's height and comes back down to the floor.
	[Fact]
	public void AFallHurtsAndAJumpLandsBackOnTheFloor()
	{
		CubeBlock stone = new CubeBlock { name = "Stone", createCollider = true };
		GameObject player = null;
		EngineHost.Build(() =>
		{
			MakeBlockSet(stone);
			player = MakePlayer();
			player.transform.position = new Vector3(10.5f, 30f, 10.5f);
		});
		for (int x = 8; x < 14; x++)
			for (int z = 8; z < 14; z++)
				Map.instance.SetBlock(new Vector3i(x, 20, z), stone);
		CharacterMotor motor = player.GetComponent<CharacterMotor>();
		EngineHost.Step();
		// Fed below half, so no HP comes back meanwhile.
		player.GetComponent<Stats>().meal = 40;

		EngineHost.Step(150);
		Assert.True(motor.IsGrounded());
		Assert.Equal(21f, player.transform.position.y, 1);
		Assert.Equal(Stats.maxHP - 40, player.GetComponent<Stats>().GetHP());

		// The key is held: the jump input is given once, the hold for the whole jump.
		motor.inputJump = motor.holdingInputJump = true;
		float top = 0;
		for (int i = 0; i < 100; i++)
		{
			EngineHost.Step();
			motor.inputJump = false;
			top = Mathf.Max(top, player.transform.position.y);
		}
		Assert.InRange(top, 22.1f, 23f);
		Assert.Equal(21f, player.transform.position.y, 1);
		Assert.Equal(Stats.maxHP - 40, player.GetComponent<Stats>().GetHP());
	}

	// The water motor in a pool up to y 20 (surface 20.7): with emersion the swimmer comes up and
	// floats with the head out; without it the swimmer sinks.
	[Fact]
	public void ASwimmerFloatsUpAndSinksWithoutEmersion()
	{
		FluidBlock water = new FluidBlock { name = "Water" };
		GameObject player = null;
		EngineHost.Build(() =>
		{
			MakeBlockSet(water);
			player = MakePlayer();
			player.transform.position = new Vector3(10.5f, 15f, 10.5f);
		});
		for (int y = 10; y <= 20; y++)
			Map.instance.SetBlock(new Vector3i(10, y, 10), water);
		CharacterMotorSwimming swimming = player.GetComponent<CharacterMotorSwimming>();
		player.GetComponent<CharacterMotor>().enabled = false;
		swimming.enabled = true;
		swimming.inputEmersion = true;

		EngineHost.Step(300);
		Assert.True(swimming.IsInWater());
		Assert.InRange(player.transform.position.y, 19.6f, 20.7f);

		swimming.inputEmersion = false;
		EngineHost.Step(100);
		Assert.True(player.transform.position.y < 18f);
	}

	[Fact]
	public void LevelExpCarriesOverALevelUp()
	{
		Level level = null;
		EngineHost.Build(() =>
		{
			MakePlayer();
			level = new GameObject("level").AddComponent<Level>();
			level.gameObject.AddComponent<Animation>();
			MakeSound();
		});
		EngineHost.Step();

		level.AddExp(140);
		level.AddExp(25);

		Assert.Equal(1, level.level);
		Assert.Equal(15f, level.exp, 3);
	}
}

// The player of the host's "Game" scene: walking with its body's steps, flying in creative, the
// level-up.
public class HostPlayerTests : HostGameTest
{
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
