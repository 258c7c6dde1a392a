using System.Reflection;
using Tenkoku.Core;
using UnityEngine;
using Xunit;

// The player's stats, hints and level, through the game's own save path (GameState.Save) and rules.
public class PlayerTests : GameTest
{
	public PlayerTests()
	{
		GameManager.survival = true;
		GameManager.mpl = false;
		GameManager.slot = "7";
		GameManager.islandPos = new Vector2i(3, 4);
		GameInitializer.generatingMap = false;
		GameState.PAUSE = GameState.PAUSE2 = false;
		Time.timeScale = 1f;
		Inventory.instances.Clear();
	}

	public override void Dispose()
	{
		foreach (var e in EngineHost.errors) System.Console.WriteLine("ERR " + e);
		GameInitializer.generatingMap = true;
		base.Dispose();
	}

	// Wires what the scene gives a component: every empty object, material, component and array
	// field gets a blank one (fields named with "_" and the cursor are prefabs).
	static void Fill(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields())
		{
			if (f.IsStatic || f.GetValue(c) != null)
				continue;
			System.Type t = f.FieldType;
			if (t == typeof(GameObject))
			{
				GameObject go = new GameObject(f.Name);
				f.SetValue(c, f.Name.StartsWith("_") || f.Name == "cursor" ? EngineHost.MakePrefab(go) : go);
			}
			else if (t == typeof(Material))
				f.SetValue(c, new Material());
			else if (t.IsArray)
				f.SetValue(c, System.Array.CreateInstance(t.GetElementType(), 0));
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
				f.SetValue(c, new GameObject(f.Name).AddComponent(t));
			else if (t.IsSerializable && t.IsClass && t.GetConstructor(System.Type.EmptyTypes) != null)
				f.SetValue(c, System.Activator.CreateInstance(t));
		}
	}

	// The player object as the game scene has it: collider, motors, inventory (with its panel
	// prefabs) and stats.
	static GameObject MakePlayer()
	{
		Map.Create();
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		CharacterCollider character = player.AddComponent<CharacterCollider>();
		character.height = 1.8f;
		character.radius = 0.3f;
		player.AddComponent<CharacterMotor>();
		player.AddComponent<CharacterMotorSwimming>();
		Inventory inventory = player.AddComponent<Inventory>();
		GameObject crafting = new GameObject("_craftingInventory");
		foreach (string name in new[] { "w_pet", "expGP", "level" })
			new GameObject(name).AddComponent<GUITexture>().transform.parent = crafting.transform;
		crafting.transform.Find("level").gameObject.AddComponent<GUIText>();
		crafting.transform.Find("level").gameObject.AddComponent<UpdateText>();
		inventory._craftingInventory = EngineHost.MakePrefab(crafting);
		Fill(inventory);
		player.AddComponent<Stats>();
		return player;
	}

	static GameObject MakeCamera(GameObject player)
	{
		GameObject pivot = new GameObject("pivot");
		pivot.transform.parent = player.transform;
		GameObject cam = new GameObject("Main Camera GP");
		cam.transform.parent = pivot.transform;
		cam.AddComponent<Camera>();
		return cam;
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
			foreach (System.Type t in new[] { typeof(MobGenerator), typeof(FishGenerator), typeof(EnemyGenerator), typeof(VillagerGenerator), typeof(SharkGenerator), typeof(EagleGenerator), typeof(SpiderMotherGenerator), typeof(Trader16Generator), typeof(ScorpionMotherGenerator), typeof(VillagerOGenerator), typeof(Trader18Generator), typeof(AztecGenerator), typeof(ZachodarGen), typeof(XavierGenerator), typeof(BoatGenerator) })
				new GameObject(t.Name).AddComponent(t);
			Mapa mapa = new GameObject("mapa").AddComponent<Mapa>();
			mapa.mapa = new GameObject("mapaTex").AddComponent<GUITexture>();
			mapa.hrac = new GameObject("hrac").AddComponent<GUITexture>();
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

	[Fact]
	public void EatingAndDrinkingStopAtTheCapAndDamageTakesHP()
	{
		GameObject player = null;
		EngineHost.Build(() => player = MakePlayer());
		EngineHost.Step();
		Stats stats = player.GetComponent<Stats>();
		stats.meal = 90;
		stats.water = 10;

		stats.AddMeal(25);
		stats.AddWater(30);
		stats.AddWater(-60);
		stats.HPMinus(30);
		stats.HPMinus(20f, Vector3.zero);

		Assert.Equal(100, stats.GetMeal());
		Assert.Equal(0, stats.GetWater());
		Assert.Equal(Stats.maxHP - 50, stats.GetHP());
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
			new GameObject("sound").AddComponent<Sound>()._clipNames = new string[40];
			new GameObject("sound_as").AddComponent<AudioSource>();
		});
		Object.FindObjectOfType<Sound>()._audio = GameObject.Find("sound_as").GetComponent<AudioSource>();
		EngineHost.Step();

		level.AddExp(140);
		level.AddExp(25);

		Assert.Equal(1, level.level);
		Assert.Equal(15f, level.exp, 3);
	}
}
