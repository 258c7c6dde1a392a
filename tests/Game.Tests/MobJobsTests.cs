using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Steamworks;
using Tenkoku.Core;
using UnityEngine;
using Xunit;

// The animals, sea creatures and bosses as their generators join them: the island's spawn, the save
// string that GameState writes and the next start reads, a hit that takes HP, the kill counted by
// Statistika (and Steam's achievements) and the drop; the night spawn and the player's arrow.
public class MobJobsTests : GameTest
{
	GameObject player;
	Statistika stat;
	Block meat, bone;

	public MobJobsTests()
	{
		GameManager.survival = true;
		GameManager.mpl = false;
		GameManager.slot = "3";
		Island(11);
		// The mobs stand idle as while a map loads; their generators work on.
		GameInitializer.generatingMap = true;
		GameState.PAUSE = GameState.PAUSE2 = GameState.sleep = false;
		Time.timeScale = 1f;
		Inventory.instances.Clear();
		Inventory.Opica = null;
		Inventory.petUpgrade = -1;
		SmallCubeCollision.idgroup = new List<int>();
		Sound.clip = new AudioClip[300];
		Sound.sound_on = false;
	}

	public override void Dispose()
	{
		Sound.sound_on = true;
		GameInitializer.generatingMap = false;
		AztecAI.Utok = AztecAI.Utok2 = false;
		base.Dispose();
	}

	// GameManager.islandPos of an island id in the sector table.
	static void Island(int id)
	{
		for (int x = 0; x < GameManager.sector.GetLength(0); x++)
			for (int y = 0; y < GameManager.sector.GetLength(1); y++)
				if (GameManager.sector[x, y] == id) { GameManager.islandPos = new Vector2i(x, y); return; }
	}

	// What the scene gives a component: blank objects, components, arrays and settings for its empty fields.
	static void Fill(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields())
		{
			System.Type t = f.FieldType;
			if (f.IsStatic || f.GetValue(c) != null) continue;
			if (t == typeof(GameObject)) f.SetValue(c, f.Name.StartsWith("_") ? EngineHost.MakePrefab(new GameObject(f.Name)) : new GameObject(f.Name));
			else if (t == typeof(Material)) f.SetValue(c, new Material());
			else if (t.IsArray) f.SetValue(c, System.Array.CreateInstance(t.GetElementType(), 0));
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(c, new GameObject(f.Name).AddComponent(t));
			else if (t.IsClass && t.IsSerializable && t.GetConstructor(System.Type.EmptyTypes) != null) f.SetValue(c, System.Activator.CreateInstance(t));
		}
	}

	static void Set(object o, string field, object value) => o.GetType().GetField(field).SetValue(o, value);

	// The game scene's part that the creatures find: the player with its inventory, the camera the
	// HP bars face, the hints, statistics, level and Steam, the game state and the map.
	void World(System.Action more)
	{
		Inventory inv = null;
		Inventory.instances.Clear();
		EngineHost.Build(() =>
		{
			Map.Create();
			BlockSet set = new GameObject("BlockSet").AddComponent<BlockSet>();
			set.AddBlock(new CubeBlock { name = "Empty" });
			set.AddBlock(new FluidBlock { name = "Water" });
			set.AddBlock(meat = new CubeBlock { name = "Meat", itemName = "Meat", icon = new Texture2D(2, 2) });
			set.AddBlock(bone = new CubeBlock { name = "Bone", itemName = "Bone", icon = new Texture2D(2, 2) });
			set.AddBlock(new CubeBlock { name = "Concrete", createCollider = true });
			set.AddBlock(new CubeBlock { name = "Stone Arrow", itemName = "Stone Arrow", sip = true, damage = 6, icon = new Texture2D(2, 2) });
			player = new GameObject("Player");
			player.tag = "Player";
			player.transform.position = new Vector3(150, 22, 150);
			CharacterCollider character = player.AddComponent<CharacterCollider>();
			character.height = 1.8f;
			character.radius = 0.3f;
			player.AddComponent<CharacterMotor>();
			player.AddComponent<CharacterMotorSwimming>();
			Builder builder = player.AddComponent<Builder>();
			builder.enabled = false;
			Fill(builder);
			builder.lampas.SetActive(false);
			inv = player.AddComponent<Inventory>();
			GameObject crafting = new GameObject("_craftingInventory");
			foreach (string name in new[] { "w_pet", "expGP", "level" })
				new GameObject(name, typeof(GUITexture), typeof(GUIText), typeof(UpdateText)).transform.parent = crafting.transform;
			inv._craftingInventory = EngineHost.MakePrefab(crafting);
			GameObject item = new GameObject("item", typeof(GUITexture), typeof(Animation));
			new GameObject("count", typeof(GUIText), typeof(UpdateText)).transform.parent = item.transform;
			GameObject bar = new GameObject("bar", typeof(Bar));
			bar.transform.parent = item.transform;
			foreach (string name in new[] { "back", "front" })
				new GameObject(name).transform.parent = bar.transform;
			inv._item = EngineHost.MakePrefab(item);
			inv._selectedItemName = EngineHost.MakePrefab(new GameObject("selectedItemName", typeof(GUIText), typeof(UpdateText)));
			inv._page = EngineHost.MakePrefab(new GameObject("page", typeof(GUIText)));
			Fill(inv);
			inv.rod.AddComponent<Rod>();
			foreach (GameObject tool in new[] { inv.hatchet, inv.pickaxe, inv.sword })
				tool.AddComponent<MeshRenderer>();
			inv.backpackTextures = new Texture2D[3];
			inv.craftingScreen = new GameObject("craftingScreen").AddComponent<CraftingScreen>();
			player.AddComponent<Stats>();
			new GameObject("Main Camera GP").AddComponent<Camera>();
			GameObject world = new GameObject("world");
			Options1 options = world.AddComponent<Options1>();
			Fill(options);
			options.daffaultSettings.graphicPresets = options.actualSettings.graphicPresets = new SettingsSave.GraphicPreset[2];
			options.postProcessingProfile = new UnityEngine.PostProcessing.PostProcessingProfile();
			world.AddComponent<TenkokuModule>();
			Fill(world.AddComponent<DayNight>());
			world.AddComponent<HintManager>();
			Mapa mapa = world.AddComponent<Mapa>();
			mapa.mapa = new GameObject("mapaTex").AddComponent<GUITexture>();
			mapa.hrac = new GameObject("hrac").AddComponent<GUITexture>();
			world.AddComponent(typeof(Statistika).Assembly.GetType("SteamStatsAndAchievements"));
			world.AddComponent<Animation>();
			stat = world.AddComponent<Statistika>();
			stat.level = world.AddComponent<Level>();
			GameState state = new GameObject("GameState").AddComponent<GameState>();
			Fill(state);
			arrowPrefab = EngineHost.MakePrefab(new GameObject("Arrow", typeof(Rigidbody), typeof(BoxCollider), typeof(ConstantForce), typeof(ArrowPlayerAttack)));
			more();
		});
		EngineHost.Step();
		inv.AddItemToInventory("0#Stone Arrow#20#0");
	}

	// A creature's prefab: its AI on the body with the motors (off until the AI runs), the head
	// "Hlava", the animated model, and what it drops.
	GameObject Creature<T>(string name, string tag, float hp, params System.Type[] more) where T : Component
	{
		GameObject go = new GameObject(name, more);
		go.tag = tag;
		CharacterCollider character = go.AddComponent<CharacterCollider>();
		character.height = 1f;
		character.radius = 0.3f;
		go.AddComponent<CharacterMotor>().enabled = false;
		go.AddComponent<CharacterMotorSwimming>().enabled = false;
		go.AddComponent<Rigidbody>();
		new GameObject("Hlava", typeof(Animation)).transform.parent = go.transform;
		GameObject model = new GameObject("model", typeof(Animation));
		model.transform.parent = go.transform;
		T ai = go.AddComponent<T>();
		Set(ai, "HP", hp);
		Set(ai, "objWithAnim", model);
		FieldInfo item = typeof(T).GetField("item");
		if (item != null)
		{
			item.SetValue(ai, item.FieldType.IsArray ? (object)new[] { meat, bone } : meat);
			Set(ai, "_smallCube", SmallCube());
		}
		return EngineHost.MakePrefab(go);
	}

	// A boss: a creature with a body collider that arrows hit and its HP bar (EnemyBar over one
	// single-player panel whose green strip is 2 wide).
	GameObject Boss<T>(string name, string tag, float hp) where T : Component
	{
		GameObject boss = Creature<T>(name, tag, hp, typeof(CapsuleCollider));
		GameObject bar = new GameObject("EnemyBar");
		bar.transform.parent = boss.transform;
		EnemyBar enemyBar = bar.AddComponent<EnemyBar>();
		enemyBar.sp = new GameObject("sp");
		enemyBar.sp.transform.parent = bar.transform;
		EnemyBar2 panel = enemyBar.sp.AddComponent<EnemyBar2>();
		panel.bar = new GameObject("green", typeof(MeshRenderer));
		panel.bar.transform.parent = enemyBar.sp.transform;
		panel.bar.transform.localScale = new Vector3(2, 1, 1);
		return boss;
	}

	static float Bar(GameObject boss) => boss.GetComponentInChildren<EnemyBar2>().bar.transform.localScale.x;

	// The drop: a pickup that shows its block.
	static GameObject SmallCube()
	{
		GameObject cube = new GameObject("smallCube", typeof(SmallCubeCollision), typeof(MeshRenderer), typeof(TextMesh));
		cube.GetComponent<SmallCubeCollision>().rend = cube.GetComponent<MeshRenderer>();
		cube.GetComponent<SmallCubeCollision>().textMesh = cube.GetComponent<TextMesh>();
		return EngineHost.MakePrefab(cube);
	}

	static string[] Drops() => Object.FindObjectsOfType<SmallCubeCollision>().Select(c => c.block.name).ToArray();

	static bool Achieved(string name) => SteamUserStats.GetAchievement(name, out bool done) && done;

	void NoErrors() => Assert.True(EngineHost.errors.Count == 0, string.Join("\n", EngineHost.errors));

	// ---- MobGenerator with MobAIOld, MonkeyAI, GorillaAI and BunnyAI ----

	MobGenerator mobs;

	void AnimalWorld()
	{
		World(() =>
		{
			mobs = new GameObject("MobGenerator").AddComponent<MobGenerator>();
			mobs.mob = new GameObject[15];
			for (int i = 0; i < mobs.mob.Length; i++)
				mobs.mob[i] = Creature<MobAIOld>("mob" + i, "mob", 10);
			mobs.mob[2] = Creature<MobAIOld>("pig", "mob", 10);
			mobs.mob[5] = Creature<MonkeyAI>("Monkey", "monkey", 20);
			mobs.mob[10] = Creature<GorillaAI>("Gorilla", "gorilla", 30);
			mobs.mob[13] = Creature<BunnyAI>("Bunny", "bunny", 15);
		});
	}

	// Each living animal by its AI's id and where it stands, as GetMobs reads them.
	static List<string> Animals() => GameObject.FindObjectsOfType<MonoBehaviour>().OfType<IDamegable>()
		.Where(d => !d.Kaput && (d is MobAIOld || d is MonkeyAI || d is GorillaAI || d is BunnyAI))
		.Select(d => ((MonoBehaviour)d).name + "@" + ((MonoBehaviour)d).transform.position).OrderBy(s => s).ToList();

	[Fact]
	public void TheIslandsAnimalsSpawnAndTheirSaveBringsThemBack()
	{
		AnimalWorld();
		// The start island: 5 of index 1, 2 pigs and 2 of index 4 around their two spots.
		Assert.Equal(9, Animals().Count);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("mob").Count(g => g.name == "pig"));
		// A monkey, a gorilla and a bunny walk in (the save keeps them by their own tags).
		mobs.Spawn(5, true, new Vector3(100.5f, 22, 90.5f), false);
		mobs.Spawn(10, false, new Vector3(120.5f, 23, 60.5f), false);
		mobs.Spawn(13, true, new Vector3(80.5f, 22, 70.5f), false);
		List<string> before = Animals();
		Assert.Equal(12, before.Count);

		Prefs.SetString("MobsSlot" + GameManager.slot, mobs.GetMobs());
		PlayerPrefs.Save();
		EngineHost.Reset();
		AnimalWorld();

		Assert.Equal(before, Animals());
		NoErrors();
	}

	// The player's arrow as Builder lets it go from the bow after a full draw (0.5 s): off the arm,
	// its damage the arrow's in the inventory times the draw.
	GameObject arrowPrefab;

	GameObject Shoot(GameObject target)
	{
		Inventory inv = player.GetComponent<Inventory>();
		Builder builder = player.GetComponent<Builder>();
		Assert.Equal(7, inv.FindArrow(false));
		typeof(Builder).GetField("casTahaj2", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(builder, 0.5f);
		GameObject arrow = Object.Instantiate(arrowPrefab, player.transform.position + Vector3.up, Quaternion.identity);
		arrow.GetComponent<ArrowPlayerAttack>().inv = inv;
		arrow.GetComponent<ArrowPlayerAttack>().build = builder;
		EngineHost.Step();
		// Its trigger touching the creature's collider, as the physics engine reports it.
		arrow.SendMessage("OnTriggerStay", target.GetComponent<Collider>());
		return arrow;
	}

	[Fact]
	public void ThePlayersArrowTakesAPigsHPAndItsKillIsCountedDropsMeatAndBringsANewPig()
	{
		AnimalWorld();
		GameObject pig = GameObject.FindGameObjectsWithTag("mob").First(g => g.name == "pig");
		pig.AddComponent<CapsuleCollider>();
		MobAIOld ai = pig.GetComponent<MobAIOld>();

		GameObject arrow = Shoot(pig);
		// A stone arrow (6) at a full draw (times 1) takes 6 of the pig's 10 HP and is used up.
		Assert.Equal(4f, ai.HP);
		Assert.Equal(2, ai.typ); // a hit pig runs off
		EngineHost.Step();
		Assert.True(arrow == null);

		Shoot(pig);
		Assert.True(ai.kaput);
		Assert.Equal(1, stat.pigKills);
		Assert.True(Achieved("ACH_KILL_ONE_ANIMAL"));
		// It drops meat at once (the last item, bone, is an explosion's), and a second later
		// another pig comes and the body goes.
		Assert.Equal(new[] { "Meat" }, Drops());
		EngineHost.Step(60);
		Assert.True(pig == null);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("mob").Count(g => g.name == "pig" && !g.GetComponent<MobAIOld>().kaput));
		NoErrors();
	}

	// ---- SpiderMotherGenerator and SpiderMotherAI ----

	SpiderMotherGenerator spiders;

	void SpiderWorld() => World(() =>
	{
		spiders = new GameObject("SpiderMotherGenerator").AddComponent<SpiderMotherGenerator>();
		spiders.pavuk = Boss<SpiderMotherAI>("Spider Mother", "SpiderMother", 12);
	});

	[Fact]
	public void TheSpiderMotherSpawnsInHerCaveShowsHerHPAndHerKillIsCountedAndStays()
	{
		Island(6);
		SpiderWorld();
		GameObject mother = GameObject.FindWithTag("SpiderMother");
		Assert.InRange(mother.transform.position.x, 131, 143);
		Assert.InRange(mother.transform.position.z, 131, 143);
		// Saved where she stands, she comes back there (on the ground under her).
		Vector3 at = mother.transform.position = new Vector3(140.5f, 40, 133.5f);
		Prefs.SetString("SpidersSlot" + GameManager.slot, spiders.GetSpiderMothers());
		PlayerPrefs.Save();
		EngineHost.Reset();
		SpiderWorld();
		mother = GameObject.FindWithTag("SpiderMother");
		Assert.Equal(new Vector3(at.x, 27, at.z), mother.transform.position);

		Shoot(mother);
		Assert.Equal(6f, mother.GetComponent<SpiderMotherAI>().HP);
		Assert.Equal(1f, Bar(mother), 3); // half of her HP: half the strip
		Shoot(mother);
		Assert.True(mother.GetComponent<SpiderMotherAI>().kaput);
		Assert.Equal(1, stat.spiderMotherKills);
		Assert.True(player.GetComponent<Inventory>().craftingScreen.IsPageUnlocked(23));
		Assert.True(Achieved("ACH_KILL_SPIDER_QUEEN"));
		Assert.Equal(6, Drops().Length);
		EngineHost.Step(5);
		Assert.True(mother == null);

		// With her dead the island is saved without her, and she does not come back.
		Prefs.SetString("SpidersSlot" + GameManager.slot, spiders.GetSpiderMothers());
		PlayerPrefs.Save();
		EngineHost.Reset();
		SpiderWorld();
		Assert.Null(GameObject.FindWithTag("SpiderMother"));
		NoErrors();
	}

	// ---- ScorpionMotherGenerator and ScorpionMotherAI ----

	ScorpionMotherGenerator scorpions;

	void ScorpionWorld() => World(() =>
	{
		scorpions = new GameObject("ScorpionMotherGenerator").AddComponent<ScorpionMotherGenerator>();
		GameObject mother = Boss<ScorpionMotherAI>("Scorpion Mother", "ScorpionMother", 12);
		mother.GetComponent<ScorpionMotherAI>().hitCollider = mother.transform;
		scorpions.scorpion = mother;
	});

	[Fact]
	public void TheScorpionMotherSpawnsOnHerIslandAndHerKillIsCountedAndStays()
	{
		Island(28);
		ScorpionWorld();
		GameObject mother = GameObject.FindWithTag("ScorpionMother");
		Assert.InRange(mother.transform.position.x, 131, 143);
		Vector3 at = mother.transform.position = new Vector3(150.5f, 40, 128.5f);
		Prefs.SetString("ScorpionsSlot" + GameManager.slot, scorpions.GetScorpionMothers());
		PlayerPrefs.Save();
		EngineHost.Reset();
		ScorpionWorld();
		mother = GameObject.FindWithTag("ScorpionMother");
		Assert.Equal(new Vector3(at.x, 27, at.z), mother.transform.position);

		Shoot(mother);
		Assert.Equal(1f, Bar(mother), 3);
		Shoot(mother);
		Assert.True(mother.GetComponent<ScorpionMotherAI>().kaput);
		Assert.Equal(1, stat.scorpionMotherKills);
		Assert.True(player.GetComponent<Inventory>().craftingScreen.IsPageUnlocked(30));
		Assert.True(Achieved("ACH_KILL_SCORPION_QUEEN"));
		// One of the first item, one or two of each other.
		Assert.Equal(1, Drops().Count(d => d == "Meat"));
		Assert.InRange(Drops().Count(d => d == "Bone"), 1, 2);
		EngineHost.Step(5);
		Assert.Equal("vyhubena", scorpions.GetScorpionMothers());
		NoErrors();
	}

	// ---- The kraken: MobGenerator's id 14 on its island, KrakenAI ----

	void KrakenWorld() => World(() =>
	{
		mobs = new GameObject("MobGenerator").AddComponent<MobGenerator>();
		mobs.mob = new GameObject[15];
		mobs.mob[14] = Creature<KrakenAI>("Kraken", "kraken", 12, typeof(CapsuleCollider));
	});

	[Fact]
	public void TheKrakenRisesOnItsIslandAndItsKillIsCountedAndEmptiesTheIsland()
	{
		Island(48);
		KrakenWorld();
		GameObject kraken = GameObject.FindWithTag("kraken");
		Assert.Equal(new Vector3(159.5f, 15, 160.5f), kraken.transform.position);

		Shoot(kraken);
		Assert.Equal(6f, kraken.GetComponent<KrakenAI>().HP);
		Shoot(kraken);
		Assert.True(kraken.GetComponent<KrakenAI>().kaput);
		Assert.Equal(1, stat.krakenKill);
		Assert.True(Achieved("ACH_KILL_A_KRAKEN"));
		Assert.False(Achieved("ACH_KILL_KRAKEN_HAND")); // killed with the bow
		// Its drop comes up when it has sunk, and the body goes a second later.
		EngineHost.Step(330);
		Assert.Equal(new[] { "Meat" }, Drops());
		EngineHost.Step(55);
		Assert.True(kraken == null);

		Prefs.SetString("MobsSlot" + GameManager.slot, mobs.GetMobs());
		PlayerPrefs.Save();
		EngineHost.Reset();
		KrakenWorld();
		Assert.Null(GameObject.FindWithTag("kraken"));
		NoErrors();
	}

	// ---- XavierGenerator and XavierAI ----

	XavierGenerator xaviers;

	void XavierWorld() => World(() =>
	{
		xaviers = new GameObject("XavierGenerator").AddComponent<XavierGenerator>();
		xaviers.enemy = Creature<XavierAI>("Xavier", "xavier", 20, typeof(CapsuleCollider));
	});

	[Fact]
	public void XavierWaitsOnHisIslandAndAHitSendsHimOffFoundForGood()
	{
		Island(43);
		XavierWorld();
		GameObject xavier = GameObject.FindWithTag("xavier");
		Assert.Equal(new Vector3(153, 3, 126), xavier.transform.position);
		// He stands on the island's ground.
		for (int x = 140; x < 160; x++)
			for (int z = 100; z < 130; z++)
				Map.instance.SetBlock(new Vector3i(x, 20, z), BlockSet.instance.FindBlock("Concrete"));
		xavier.transform.position = new Vector3(150, 21, 120);
		Prefs.SetString("XavierSlot" + GameManager.slot, xaviers.GetXaviers());
		PlayerPrefs.Save();
		EngineHost.Reset();
		XavierWorld();
		for (int x = 140; x < 160; x++)
			for (int z = 100; z < 130; z++)
				Map.instance.SetBlock(new Vector3i(x, 20, z), BlockSet.instance.FindBlock("Concrete"));
		xavier = GameObject.FindWithTag("xavier");
		Assert.Equal(new Vector3(150, 21, 120), xavier.transform.position);

		// One arrow: he leaves his gift and goes within 7 s; the player has found the mage.
		Shoot(xavier);
		Assert.Equal(14f, xavier.GetComponent<XavierAI>().HP);
		GameInitializer.generatingMap = false;
		EngineHost.Step(400);
		Assert.True(xavier == null);
		Assert.True(stat.Xavier);
		Assert.True(Achieved("ACH_FIND_A_MAGE"));
		Assert.Contains("Meat", Drops());
		Assert.Equal("vyhubeny", xaviers.GetXaviers());
		NoErrors();
	}
}
