using System.Collections.Generic;
using System.Linq;
using Tenkoku.Core;
using UnityEngine;
using Xunit;

// The animals, sea creatures and bosses as their generators join them: the island's spawn, the save
// string that GameState writes and the next start reads, a hit that takes HP, the kill counted by
// Statistika (and Steam's achievements) and the drop. These stay on their own scene: they compare
// where the creatures stand across a reload (HostGameTest.Reload plays frames in which they walk
// and fall) or need ground, sea or a boss that the host's island does not have when its
// generators spawn.
public class MobJobsTests : GameTest
{
	GameObject player;
	Statistika stat;
	Block meat, bone;

	public MobJobsTests()
	{
		GameManager.survival = true;
		GameManager.slot = "3";
		Island(11);
		// The mobs stand idle as while a map loads; their generators work on.
		GameInitializer.generatingMap = true;
		Inventory.petUpgrade = -1;
		SmallCubeCollision.idgroup = new List<int>();
		Sound.sound_on = false;
	}

	// GameManager.islandPos of an island id in the sector table.
	static void Island(int id)
	{
		for (int x = 0; x < GameManager.sector.GetLength(0); x++)
			for (int y = 0; y < GameManager.sector.GetLength(1); y++)
				if (GameManager.sector[x, y] == id) { GameManager.islandPos = new Vector2i(x, y); return; }
	}

	// The game scene's part that the creatures find: the player with its inventory, the camera the
	// HP bars face, the hints, statistics, level and Steam, the game state and the map.
	void World(System.Action more, System.Action ground = null)
	{
		Inventory inv = null;
		Inventory.instances.Clear(); // a new start after Reload
		EngineHost.Build(() =>
		{
			Map.Create();
			MakeBlockSet(new FluidBlock { name = "Water" }, meat = new CubeBlock { name = "Meat", itemName = "Meat", icon = new Texture2D(2, 2) },
				bone = new CubeBlock { name = "Bone", itemName = "Bone", icon = new Texture2D(2, 2) }, new CubeBlock { name = "Concrete", createCollider = true },
				new CubeBlock { name = "Stone Arrow", itemName = "Stone Arrow", sip = true, damage = 6, icon = new Texture2D(2, 2) });
			player = new GameObject("Player");
			player.tag = "Player";
			player.transform.position = new Vector3(150, 22, 150);
			Body(player, 1.8f);
			player.GetComponent<CharacterMotorSwimming>().enabled = true;
			Builder builder = player.AddComponent<Builder>();
			builder.enabled = false;
			Fill(builder);
			builder.lampas.SetActive(false);
			inv = player.AddComponent<Inventory>();
			// The inventory's panels: the crafting screen's labels, and a slot's icon with its count and wear bar.
			inv._craftingInventory = CraftingPrefab();
			inv._item = ItemPrefab();
			inv._selectedItemName = Prefab("selectedItemName", typeof(GUIText), typeof(UpdateText));
			inv._page = Prefab("page", typeof(GUIText));
			Fill(inv);
			inv.rod.AddComponent<Rod>();
			foreach (GameObject tool in new[] { inv.hatchet, inv.pickaxe, inv.sword })
				tool.AddComponent<MeshRenderer>();
			inv.backpackTextures = new Texture2D[3];
			inv.craftingScreen = new GameObject("craftingScreen").AddComponent<CraftingScreen>();
			player.AddComponent<Stats>();
			new GameObject("Main Camera GP").AddComponent<Camera>();
			GameObject world = new GameObject("world");
			Options1 options = Fill(world.AddComponent<Options1>());
			options.daffaultSettings.graphicPresets = options.actualSettings.graphicPresets = new SettingsSave.GraphicPreset[2];
			options.postProcessingProfile = new UnityEngine.PostProcessing.PostProcessingProfile();
			world.AddComponent<TenkokuModule>();
			Fill(world.AddComponent<DayNight>());
			world.AddComponent<HintManager>();
			AddMapa(world);
			world.AddComponent(typeof(Statistika).Assembly.GetType("SteamStatsAndAchievements"));
			world.AddComponent<Animation>();
			Sound sound = world.AddComponent<Sound>();
			sound._audio = new GameObject("audio").AddComponent<AudioSource>();
			sound._clipNames = new string[300];
			stat = world.AddComponent<Statistika>();
			stat.level = world.AddComponent<Level>();
			Fill(new GameObject("GameState").AddComponent<GameState>());
			arrowPrefab = Prefab("Arrow", typeof(Rigidbody), typeof(BoxCollider), typeof(ConstantForce), typeof(ArrowPlayerAttack));
			more();
		});
		ground?.Invoke();
		EngineHost.Step();
		inv.AddItemToInventory("0#Stone Arrow#20#0");
	}

	// A creature's prefab: its AI on the body with the motors (off until the AI runs), the head
	// "Hlava", the animated model, and what it drops.
	GameObject Creature<T>(string name, string tag, float hp, params System.Type[] more) where T : Component
	{
		GameObject go = new GameObject(name, more);
		go.tag = tag;
		Body(go, 1f);
		go.GetComponent<CharacterMotor>().enabled = false;
		go.AddComponent<Rigidbody>();
		if (!go.GetComponent<Collider>()) go.AddComponent<CapsuleCollider>();
		Child(go, "Hlava", typeof(Animation));
		GameObject model = Child(go, "model", typeof(Animation));
		T ai = go.AddComponent<T>();
		Scenes.Set(ai, "HP", hp);
		Scenes.Set(ai, "objWithAnim", model);
		System.Reflection.FieldInfo item = typeof(T).GetField("item");
		if (item != null)
		{
			item.SetValue(ai, item.FieldType.IsArray ? (object)new[] { meat, bone } : meat);
			Scenes.Set(ai, "_smallCube", SmallCube());
		}
		return EngineHost.MakePrefab(go);
	}

	// A boss: a creature with a body collider that arrows hit and its HP bar (EnemyBar over one
	// single-player panel whose green strip is 2 wide).
	GameObject Boss<T>(string name, string tag, float hp, params System.Type[] more) where T : Component
	{
		GameObject boss = Creature<T>(name, tag, hp, more);
		EnemyBar enemyBar = Child(boss, "EnemyBar", typeof(EnemyBar)).GetComponent<EnemyBar>();
		enemyBar.sp = Child(enemyBar.gameObject, "sp", typeof(EnemyBar2));
		EnemyBar2 panel = enemyBar.sp.GetComponent<EnemyBar2>();
		panel.bar = Child(enemyBar.sp, "green", typeof(MeshRenderer));
		panel.bar.transform.localScale = new Vector3(2, 1, 1);
		return boss;
	}

	static float Bar(GameObject boss) => boss.GetComponentInChildren<EnemyBar2>().bar.transform.localScale.x;

	// The drop: a pickup that shows its block.
	static GameObject SmallCube()
	{
		GameObject cube = Prefab("smallCube", typeof(SmallCubeCollision), typeof(MeshRenderer), typeof(TextMesh));
		cube.GetComponent<SmallCubeCollision>().rend = cube.GetComponent<MeshRenderer>();
		cube.GetComponent<SmallCubeCollision>().textMesh = cube.GetComponent<TextMesh>();
		return cube;
	}

	static string[] Drops() => Object.FindObjectsOfType<SmallCubeCollision>().Select(c => c.block.name).ToArray();

	// The game's save of the island under the key GameState writes, then a new start of the game.
	static void Reload(string key, string save, System.Action world)
	{
		Prefs.SetString(key + GameManager.slot, save);
		PlayerPrefs.Save();
		EngineHost.Reset();
		world();
	}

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
			mobs.mob[11] = Creature<MobAIOld>("Crab", "mob", 10);
			mobs.mob[12] = Creature<MobAIOld>("BigCrab", "mob", 10);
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

		Reload("MobsSlot", mobs.GetMobs(), AnimalWorld);

		Assert.Equal(before, Animals());
		NoErrors();
	}

	// The player's arrow as Builder lets it go from the bow after a full draw (0.5 s): off the arm,
	// its damage the arrow's in the inventory times the draw.
	GameObject arrowPrefab;

	// mode: the split-screen mode the arrow is let go in (-1 none).
	GameObject Shoot(GameObject target, int mode = -1)
	{
		Assert.Equal(7, player.GetComponent<Inventory>().FindArrow(false));
		return LetGo(player.GetComponent<Builder>(), arrowPrefab, target, mode);
	}

	// The arrow prefab let go by the builder's player; mode: the split-screen mode (-1 none).
	internal static GameObject LetGo(Builder builder, GameObject arrowPrefab, GameObject target, int mode)
	{
		Scenes.Set(builder, "casTahaj2", 0.5f);
		GameObject arrow = Object.Instantiate(arrowPrefab, builder.transform.position + Vector3.up, Quaternion.identity);
		arrow.GetComponent<ArrowPlayerAttack>().inv = builder.GetComponent<Inventory>();
		arrow.GetComponent<ArrowPlayerAttack>().build = builder;
		GameManager.mpl = mode >= 0;
		GameManager.mpmode = mode;
		EngineHost.Step();
		GameManager.mpl = false;
		// Its trigger touching the creature's collider, as the physics engine reports it.
		arrow.SendMessage("OnTriggerStay", target.GetComponent<Collider>());
		return arrow;
	}

	// ---- The queens: SpiderMotherGenerator and SpiderMotherAI, ScorpionMotherGenerator and ScorpionMotherAI ----

	// The queen's island, her generator with her prefab, and its save string.
	System.Func<string> Queen(string tag)
	{
		SpiderMotherGenerator spiders = null;
		ScorpionMotherGenerator scorpions = null;
		Island(tag == "SpiderMother" ? 6 : 28);
		World(() =>
		{
			GameObject queen = tag == "SpiderMother" ? Boss<SpiderMotherAI>("Spider Mother", tag, 12) : Boss<ScorpionMotherAI>("Scorpion Mother", tag, 12);
			if (tag == "SpiderMother")
				(spiders = new GameObject("SpiderMotherGenerator").AddComponent<SpiderMotherGenerator>()).pavuk = queen;
			else
			{
				queen.GetComponent<ScorpionMotherAI>().hitCollider = queen.transform;
				(scorpions = new GameObject("ScorpionMotherGenerator").AddComponent<ScorpionMotherGenerator>()).scorpion = queen;
			}
		});
		return () => spiders ? spiders.GetSpiderMothers() : scorpions.GetScorpionMothers();
	}

	[Theory]
	[InlineData("SpiderMother", "Spiders", 23, "ACH_KILL_SPIDER_QUEEN")]
	[InlineData("ScorpionMother", "Scorpions", 30, "ACH_KILL_SCORPION_QUEEN")]
	public void AQueenSpawnsInHerPlaceShowsHerHPAndHerKillIsCountedForGood(string tag, string key, int page, string achievement)
	{
		System.Func<string> save = Queen(tag);
		GameObject queen = GameObject.FindWithTag(tag);
		Assert.InRange(queen.transform.position.x, 131, 143);
		Assert.InRange(queen.transform.position.z, 131, 143);
		// Saved where she stands, she comes back there (on the ground under her).
		queen.transform.position = new Vector3(140.5f, 40, 133.5f);
		Reload(key + "Slot", save(), () => save = Queen(tag));
		queen = GameObject.FindWithTag(tag);
		Assert.Equal(new Vector3(140.5f, 27, 133.5f), queen.transform.position);

		Shoot(queen);
		Assert.Equal(6f, queen.GetComponent<IDamegable>() is SpiderMotherAI s ? s.HP : queen.GetComponent<ScorpionMotherAI>().HP);
		Assert.Equal(1f, Bar(queen), 3); // half of her HP: half the strip
		Shoot(queen);
		Assert.True(queen.GetComponent<IDamegable>().Kaput);
		Assert.Equal(1, tag == "SpiderMother" ? stat.spiderMotherKills : stat.scorpionMotherKills);
		Assert.True(player.GetComponent<Inventory>().craftingScreen.IsPageUnlocked(page));
		Assert.True(Achieved(achievement));
		// The spider leaves 6 random drops, the scorpion one of the first item and 1 or 2 of each other.
		Assert.InRange(Drops().Length, tag == "SpiderMother" ? 6 : 2, tag == "SpiderMother" ? 6 : 3);
		EngineHost.Step(5);
		Assert.True(queen == null);

		// With her dead the island is saved without her, and she does not come back.
		Reload(key + "Slot", save(), () => Queen(tag));
		Assert.Null(GameObject.FindWithTag(tag));
		NoErrors();
	}

	// ---- XavierGenerator and XavierAI ----

	XavierGenerator xaviers;

	void XavierWorld() => World(() =>
	{
		xaviers = new GameObject("XavierGenerator").AddComponent<XavierGenerator>();
		xaviers.enemy = Creature<XavierAI>("Xavier", "xavier", 20);
	}, () => Ground(140, 100, 160, 130));

	[Fact]
	public void XavierWaitsOnHisIslandAndAHitSendsHimOffFoundForGood()
	{
		Island(43);
		XavierWorld();
		GameObject xavier = GameObject.FindWithTag("xavier");
		Assert.Equal(new Vector3(153, 3, 126), xavier.transform.position);
		xavier.transform.position = new Vector3(150, 21, 120);
		Reload("XavierSlot", xaviers.GetXaviers(), XavierWorld);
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
		Assert.Single(Drops(), d => d == "Meat");
		Assert.Equal("vyhubeny", xaviers.GetXaviers());
		NoErrors();
	}

	// ---- EagleGenerator and EagleAI ----

	EagleGenerator eagles;

	void EagleWorld() => World(() =>
	{
		eagles = new GameObject("EagleGenerator").AddComponent<EagleGenerator>();
		eagles.mob = new[] { Creature<EagleAI>("Eagle", "eagle", 12, typeof(CharacterMotorFlying)),
			Creature<EagleAI>("Parrot", "eagle", 12, typeof(CharacterMotorFlying)) };
		foreach (GameObject bird in eagles.mob)
			bird.GetComponent<EagleAI>().objWithMat = new[] { Child(bird, "body", typeof(SkinnedMeshRenderer)) };
	});

	static List<string> Birds() => Object.FindObjectsOfType<EagleAI>().Where(e => !e.kaput)
		.Select(e => e.name + "@" + e.transform.position).OrderBy(b => b).ToList();

	[Fact]
	public void TheIslandsEaglesCircleFarOffComeBackFromTheSaveAndAKillIsCountedAndReplaced()
	{
		Island(7);
		EagleWorld();
		List<string> before = Birds();
		Assert.Equal(3, before.Count);
		// 80 to 120 from the player each way, 30 above the ground.
		foreach (EagleAI e in Object.FindObjectsOfType<EagleAI>())
		{
			Assert.InRange(Mathf.Abs(e.transform.position.x - 150), 80, 120);
			Assert.Equal(30, e.transform.position.y);
		}
		Reload("EaglesSlot", eagles.GetEagles(), EagleWorld);
		Assert.Equal(before, Birds());

		GameObject eagle = Object.FindObjectOfType<EagleAI>().gameObject;
		Shoot(eagle);
		Shoot(eagle);
		Assert.True(eagle.GetComponent<EagleAI>().kaput);
		Assert.Equal(1, stat.eagleKills);
		Assert.Equal(1, stat.eagleBowKills);
		EngineHost.Step(60);
		Assert.True(eagle == null);
		Assert.Equal(3, Birds().Count);
		NoErrors();
	}

	// An eagle that hunts a mob dives at it within 20 of it, however far off the player is.
	[Fact]
	public void AnEagleDivesAtTheMobItHuntsWhileThePlayerIsFar()
	{
		Island(10);
		EagleWorld();
		GameObject mob = null;
		EagleAI eagle = null;
		EngineHost.Build(() =>
		{
			mob = Object.Instantiate(Creature<MobAIOld>("pig", "mob", 10), new Vector3(210, 21, 150), Quaternion.identity);
			eagle = Object.Instantiate(eagles.mob[0], new Vector3(210, 30, 150), Quaternion.identity).GetComponent<EagleAI>();
		});
		GameInitializer.generatingMap = false;
		DayNight.Cas = 720f; // noon: the eagles hunt
		EngineHost.Step(2);
		Assert.Equal(mob, Get(eagle, "target"));
		Assert.False(eagle.flyingMotor.inputEmersion);
		NoErrors();
	}

	// ---- SharkGenerator and SharkAI ----

	// Solid ground at height 20 (the creatures stand at 21).
	static void Ground(int x0, int z0, int x1, int z1)
	{
		for (int x = x0; x < x1; x++)
			for (int z = z0; z < z1; z++)
				Map.instance.SetBlock(new Vector3i(x, 20, z), BlockSet.instance.FindBlock("Concrete"));
	}

	// A patch of sea 3 wide and 7 deep, with its surface at 20, around each corner spot.
	static void Sea(params int[] corners)
	{
		Block water = BlockSet.instance.FindBlock("Water");
		foreach (int cx in corners)
			foreach (int cz in corners)
				for (int x = cx - 1; x <= cx + 1; x++)
					for (int z = cz - 1; z <= cz + 1; z++)
						for (int y = 14; y <= 20; y++)
							Map.instance.SetBlock(new Vector3i(x, y, z), water);
	}

	// The spot of a corner slot: 0 and 3 on the low z side, 0 and 1 on the low x side (sharks); the
	// fish's 1 and 2 are the other way round.
	static Vector3 Corner(int slot, int low, int high, bool fish = false) =>
		new Vector3(slot == 0 || slot == (fish ? 2 : 1) ? low : high, 0, slot == 0 || slot == (fish ? 1 : 3) ? low : high);

	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1.5f, expected + " " + actual);

	SharkGenerator sharks;

	void SharkWorld() => World(() =>
	{
		sharks = new GameObject("SharkGenerator").AddComponent<SharkGenerator>();
		sharks.mob = new[] { Creature<SharkAI>("Shark", "shark", 12) };
	}, () => Sea(10, 310));

	static List<string> Sharks() => Object.FindObjectsOfType<SharkAI>().Where(e => !e.kaput)
		.Select(e => e.pos + "@" + e.transform.position).OrderBy(b => b).ToList();

	[Fact]
	public void ASharkSwimsInEachCornerOfTheSeaComesBackFromTheSaveAndAKillSendsANewOne()
	{
		Island(7);
		SharkWorld();
		List<string> before = Sharks();
		// One in each corner, 3 under the surface.
		Assert.Equal(4, before.Count);
		foreach (SharkAI s in Object.FindObjectsOfType<SharkAI>())
			Near(Corner(s.pos, 10, 310) + Vector3.up * 21, s.transform.position);
		Reload("SharksSlot", sharks.GetSharks(), SharkWorld);
		Assert.Equal(before, Sharks());

		SharkAI shark = Object.FindObjectsOfType<SharkAI>().First(s => s.pos == 0);
		Shoot(shark.gameObject);
		Shoot(shark.gameObject);
		Assert.True(shark.kaput);
		Assert.Equal(1, stat.sharkKills);
		EngineHost.Step(40);
		Assert.True(shark == null);
		Assert.Single(Drops());
		// The new one comes in the corner two slots on.
		SharkAI[] second = Object.FindObjectsOfType<SharkAI>().Where(s => s.pos == 2).ToArray();
		Assert.Equal(2, second.Length);
		Assert.All(second, s => Near(Corner(2, 10, 310) + Vector3.up * 21, s.transform.position));
		NoErrors();
	}

	// ---- FishGenerator and FishAI ----

	[Fact]
	public void FishFillTheSeaAndAKilledFishIsCountedAndSwimsInAgainAtAnotherCorner()
	{
		Island(7);
		EnemyGenerator.list = new List<Vector2>();
		FishGenerator fishes = null;
		World(() =>
		{
			fishes = new GameObject("FishGenerator").AddComponent<FishGenerator>();
			fishes.fish = new GameObject[7];
			for (int i = 0; i < fishes.fish.Length; i++)
				fishes.fish[i] = Creature<FishAI>("Fish" + i, "fish", 6, typeof(BoxCollider));
		}, () => Sea(15, 305));
		// This island: 3 of each of the first three kinds and 5 puffers (kind 6), 14 in all, one a
		// water cell on the surface.
		FishAI[] all = Object.FindObjectsOfType<FishAI>();
		Assert.Equal(14, all.Length);
		Assert.All(all, f => Assert.Equal(20f, f.transform.position.y));
		Assert.Equal(all.Length, all.Select(f => f.transform.position).Distinct().Count());

		FishAI fish = all.First(f => f.id == 0);
		int slot = (fish.pos + 2) % 4;
		Shoot(fish.gameObject);
		Assert.True(fish.kaput);
		Assert.Equal(1, stat.fishKills);
		EngineHost.Step(40);
		Assert.True(fish == null);
		Assert.Equal(14, Object.FindObjectsOfType<FishAI>().Length);
		// The new one comes to the corner two slots on, just under the surface.
		FishAI next = Object.FindObjectsOfType<FishAI>().Single(f => f.transform.position.y == 19);
		Assert.Equal(0, next.id);
		Near(Corner(slot, 15, 305, true) + Vector3.up * 19, next.transform.position);
		NoErrors();
	}

	// ---- AztecGenerator with AztecBuilderAI, AztecAI and AztecShooterAI ----

	AztecGenerator aztecs;

	// The small village: builders walking their roads, villagers at the square, archers at their posts.
	void AztecWorld() => World(() =>
	{
		new GameObject("AztecGate").AddComponent<AztecGate>();
		for (int road = 1; road <= 4; road++)
		{
			iTweenPath path = new GameObject("road" + road).AddComponent<iTweenPath>();
			path.pathName = "SmallAztec" + road;
			path.nodes = new List<Vector3> { new Vector3(100, 22, 100 + road), new Vector3(120, 22, 100 + road) };
		}
		aztecs = new GameObject("AztecGenerator").AddComponent<AztecGenerator>();
		GameObject builder = Creature<AztecBuilderAI>("Aztec Builder", "aztecBuilder", 20);
		Child(builder, "hlava", typeof(Otacanie2Aztec));
		GameObject archer = Boss<AztecShooterAI>("Aztec Archer", "aztecArcher", 12);
		archer.GetComponent<AztecShooterAI>().luk = Child(archer, "luk", typeof(Shooting));
		aztecs.villager = new[] { builder, Creature<AztecAI>("Aztec", "aztecVillager", 20), archer };
	});

	static List<string> Aztecs() => new[] { "aztecBuilder", "aztecVillager", "aztecArcher" }.SelectMany(GameObject.FindGameObjectsWithTag)
		.Select(g => g.name + "@" + g.transform.position).OrderBy(a => a).ToList();

	[Fact]
	public void TheVillageSpawnsAtItsPlacesAKilledArcherAngersItAndTheSaveKeepsBoth()
	{
		Island(45);
		AztecWorld();
		List<string> before = Aztecs();
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("aztecBuilder").Length);
		Assert.Equal(8, GameObject.FindGameObjectsWithTag("aztecArcher").Length);
		Assert.InRange(GameObject.FindGameObjectsWithTag("aztecVillager").Length, 3, 5);
		Assert.Contains("Aztec Archer@" + new Vector3(111.5f, 23, 150.5f), before);
		Reload("AztecSlot", aztecs.GetEnemies(), AztecWorld);
		Assert.Equal(before, Aztecs());
		Assert.False(AztecAI.Utok);

		GameObject archer = GameObject.FindGameObjectsWithTag("aztecArcher")[0];
		Shoot(archer);
		Assert.Equal(1f, Bar(archer), 3);
		Shoot(archer);
		Assert.True(archer.GetComponent<AztecShooterAI>().kaput);
		Assert.Equal(1, stat.villagerKills);
		Assert.Equal(55f + 1f, stat.level.exp); // the archer's 55 and the kill's 1
		// The village is up in arms, and stays so in the save.
		Assert.True(AztecAI.Utok);
		EngineHost.Step(5);
		string save = aztecs.GetEnemies();
		Assert.EndsWith("@True", save);
		AztecAI.Utok = false;
		Reload("AztecSlot", save, AztecWorld);
		Assert.Equal(7, GameObject.FindGameObjectsWithTag("aztecArcher").Length);
		Assert.True(AztecAI.Utok);
		NoErrors();
	}

	// ---- Faults in the rules ----


	// The Aztec chief (an archer named "Boss"), once the village is angry, throws the shaman's
	// orb (ShootingBoss) at a player within 20.
	[Fact]
	public void TheAngryAztecChiefThrowsHisOrbAtAPlayerNearHim()
	{
		Island(10); // no village here: only him
		AztecWorld();
		GameObject chief = null;
		EngineHost.Build(() =>
		{
			Ground(140, 140, 170, 160);
			chief = Boss<AztecShooterAI>("Aztec Boss", "aztecArcher", 12, typeof(Animation));
			GameObject luk = Child(chief, "luk", typeof(ShootingBoss));
			luk.GetComponent<ShootingBoss>().gula = Prefab("orb", typeof(Rigidbody));
			chief.GetComponent<AztecShooterAI>().luk = luk;
			chief = Object.Instantiate(chief, player.transform.position + new Vector3(10, 0, 0), Quaternion.identity);
		});
		AztecAI.Utok = true;
		GameInitializer.generatingMap = false;
		EngineHost.Step(300);
		// Held for 0.8 s of aiming (he aims on and off), then let go at 5 toward the player.
		Rigidbody orb = GameObject.Find("orb(Clone)").GetComponent<Rigidbody>();
		Assert.Equal(5f, orb.velocity.magnitude, 3);
		Assert.True(orb.velocity.x < -4.9f);
		NoErrors();
	}
}

// The animals, sea creatures and bosses of the host's "Game" scene as its generators join them: the
// island's spawn, the save string that GameState writes and the next start reads, a hit that takes
// HP, the kill counted by Statistika (and Steam's achievements) and the drop; the night spawn, the
// night enemy's bite and the player's arrow.
public class HostMobJobsTests : HostGameTest
{
	Statistika stat;

	// GameManager.islandPos of an island id in the sector table.
	static void Island(int id)
	{
		for (int x = 0; x < GameManager.sector.GetLength(0); x++)
			for (int y = 0; y < GameManager.sector.GetLength(1); y++)
				if (GameManager.sector[x, y] == id) { GameManager.islandPos = new Vector2i(x, y); return; }
	}

	// The slot on island id (a new session of it once loaded, with a generator's save string under
	// key), its creatures standing idle as while a map loads, and 20 gold arrows (damage 6).
	void Start(int island, string key = null, string save = null)
	{
		Island(island);
		if (key != null)
		{
			Prefs.SetString(key + GameManager.slot, save);
			PlayerPrefs.Save();
		}
		if (player == null) LoadGame();
		else Reload();
		GameInitializer.generatingMap = true;
		stat = Object.FindObjectOfType<Statistika>();
		inv.AddItemToInventory("0#Gold Arrow#20#0");
	}

	// A creature's HP (and its bar's full HP) as the test sets it.
	static T Hp<T>(GameObject go, float hp) where T : Component
	{
		T ai = go.GetComponent<T>();
		Scenes.Set(ai, "HP", hp);
		if (ai.GetType().GetField("maxHP") != null) Scenes.Set(ai, "maxHP", hp);
		return ai;
	}

	static string[] Drops() => Object.FindObjectsOfType<SmallCubeCollision>().Select(c => c.block.name).ToArray();

	void NoErrors() => Assert.True(EngineHost.errors.Count == 0, string.Join("\n", EngineHost.errors));

	// The player's arrow as Builder lets it go from the bow after a full draw (0.5 s): off the arm,
	// its damage the arrow's in the inventory times the draw; mode: the split-screen mode the arrow
	// is let go in (-1 none).
	GameObject Shoot(GameObject target, int mode = -1)
	{
		Assert.Equal(4, inv.FindArrow(false));
		return MobJobsTests.LetGo(builder, builder.Arrow[3], target, mode);
	}

	// ---- MobGenerator with MobAIOld, MonkeyAI, GorillaAI and BunnyAI ----

	MobGenerator mobs => Object.FindObjectOfType<MobGenerator>();

	static GameObject[] Pigs() => GameObject.FindGameObjectsWithTag("mob").Where(g => g.name == "pig").ToArray();

	[Fact]
	public void ThePlayersArrowTakesAPigsHPAndItsKillIsCountedDropsMeatAndBringsANewPig()
	{
		Start(11);
		GameObject pig = Pigs()[0];
		MobAIOld ai = Hp<MobAIOld>(pig, 10);

		GameObject arrow = Shoot(pig);
		// A gold arrow (6) at a full draw (times 1) takes 6 of the pig's 10 HP and is used up.
		Assert.Equal(4f, ai.HP);
		Assert.Equal(2, ai.typ); // a hit pig runs off
		EngineHost.Step();
		Assert.True(arrow == null);

		Shoot(pig);
		Assert.True(ai.kaput);
		Assert.Equal(1, stat.pigKills);
		Assert.True(Achieved("ACH_KILL_ONE_ANIMAL"));
		// It drops its pork at once, and a second later another pig comes and the body fades (half a second).
		Assert.Equal(new[] { "Raw Pork" }, Drops());
		EngineHost.Step(80);
		Assert.True(pig == null);
		Assert.Equal(2, Pigs().Count(g => !g.GetComponent<MobAIOld>().kaput));
		NoErrors();
	}

	// ---- Faults in the rules ----

	// The kill is counted by the mob's name: a crab as a crab, the giant crab as a queen, whichever
	// way it is hit.
	[Fact]
	public void TheGiantCrabKilledByAnArrowCountsAsAQueenNotAsACrab()
	{
		Start(11);
		mobs.Spawn(9, true, new Vector3(100.5f, 22, 90.5f), false);
		mobs.Spawn(12, true, new Vector3(110.5f, 22, 90.5f), false);
		foreach (string name in new[] { "Crab", "BigCrab" })
		{
			GameObject crab = GameObject.Find(name);
			Hp<MobAIOld>(crab, 10);
			Shoot(crab);
			Shoot(crab);
			Assert.True(crab.GetComponent<MobAIOld>().kaput);
		}
		Assert.Equal(1, stat.crabKills);
		Assert.Equal(1, stat.scorpionMotherKills);
		Assert.True(inv.craftingScreen.IsPageUnlocked(30));
	}

	// In split screen the arrow's damage is doubled in mode 1 and cut to 0.8 in tower defence.
	[Fact]
	public void InSplitScreenTheArrowsDamageFollowsTheMode()
	{
		Start(11);
		MobAIOld[] pigs = Pigs().Select(g => Hp<MobAIOld>(g, 10)).ToArray();
		Shoot(pigs[0].gameObject, 1);
		Assert.Equal(10f - 12f, pigs[0].HP);
		Shoot(pigs[1].gameObject, MultiplayerModes.tower_defence);
		Assert.Equal(10f - 4.8f, pigs[1].HP, 3);
	}

	// An explosive arrow (damage 40) that takes a pig, let go in a pit by the sea below its level,
	// blasts where it hits: the sea comes into the hit cell beside it.
	[Fact]
	public void AnExplosiveArrowInAPigBelowTheSeaLetsTheWaterInAtTheHit()
	{
		Start(11);
		for (int y = 17; y <= 20; y++)
			map.SetBlock(new Vector3i(85, y, 237), new DataBlock());
		player.transform.position = new Vector3(85.5f, 17f, 237.5f);
		inv.AddItemToInventory("5#Explosive Arrow#1#0");
		inv.SetSelectedItem(5);
		Assert.Equal(8, inv.FindArrow(true));
		GameInitializer.generatingMap = false;
		MobJobsTests.LetGo(builder, builder.Arrow[7], Pigs()[0], -1);
		EngineHost.Step(20);
		Assert.True(map.GetBlock(new Vector3i(85, 18, 237)).IsFluid());
		NoErrors();
	}

	// ---- The kraken: MobGenerator's id 14 on its island, KrakenAI ----

	[Fact]
	public void TheKrakenRisesOnItsIslandAndItsKillIsCountedAndEmptiesTheIsland()
	{
		Start(48);
		GameObject kraken = GameObject.FindWithTag("kraken");
		Assert.Equal(new Vector3(159.5f, 15, 160.5f), kraken.transform.position);
		Hp<KrakenAI>(kraken, 12);

		Shoot(kraken);
		Assert.Equal(6f, kraken.GetComponent<KrakenAI>().HP);
		Shoot(kraken);
		Assert.True(kraken.GetComponent<KrakenAI>().kaput);
		Assert.Equal(1, stat.krakenKill);
		Assert.True(Achieved("ACH_KILL_A_KRAKEN"));
		Assert.False(Achieved("ACH_KILL_KRAKEN_HAND")); // killed with the bow
		// Its drop comes up when it has sunk, and the body goes a second later.
		EngineHost.Step(330);
		Assert.Equal(new[] { "Squid Tentacle" }, Drops());
		EngineHost.Step(55);
		Assert.True(kraken == null);

		Start(48, "MobsSlot", mobs.GetMobs());
		Assert.Null(GameObject.FindWithTag("kraken"));
		NoErrors();
	}

	// ---- The bosses' heads: OtacanieScorpMother, OtacanieMother with her MotherAttack, OtacanieXavier ----

	// Each boss, brought by its island's save 6 blocks east of the player, has its head turn its body
	// to him: Xavier turns where he stands, the Scorpion Mother comes and bites him, the Spider Mother
	// comes to him and bites by her attack part's trigger (physics is plain: the test sends it).
	[Fact]
	public void TheQueensAndXavierTurnToThePlayerAndTheQueensBiteHim()
	{
		foreach ((int island, string key, string tag) in new[] { (28, "ScorpionsSlot", "ScorpionMother"), (6, "SpidersSlot", "SpiderMother"), (43, "XavierSlot", "xavier") })
		{
			Start(island, key, "95.5#21#237.5");
			player.transform.position = new Vector3(89.5f, 21f, 237.5f);
			player.GetComponent<AntiHack>().enabled = false;
			Transform boss = GameObject.FindWithTag(tag).transform;
			Stats stats = player.GetComponent<Stats>();
			float hp = stats.HP;
			GameInitializer.generatingMap = false;
			Vector2 to() => new Vector2(player.transform.position.x - boss.position.x, player.transform.position.z - boss.position.z);
			System.Func<bool> done = tag == "xavier" ? () => Vector2.Angle(new Vector2(boss.forward.x, boss.forward.z), to()) < 20f
				: tag == "SpiderMother" ? () => to().magnitude < 2f : () => stats.HP != hp;
			for (int i = 0; i < 250 && !done(); i++) EngineHost.Step();
			Assert.True(done(), tag + " " + to().magnitude);
			if (tag == "SpiderMother") boss.GetComponentInChildren<MotherAttack>().SendMessage("OnTriggerEnter", player.GetComponent<CapsuleCollider>());
			if (tag != "xavier") Assert.Equal(hp - (tag == "SpiderMother" ? 60f : boss.GetComponent<ScorpionMotherAI>().damage), stats.HP);
			Prefs.DeleteKey(key + GameManager.slot); // the slot's save holds this boss on this island only
		}
		NoErrors();
	}

	// ---- AztecGenerator's builders on their roads (Otacanie2Aztec) ----

	// On each Aztec island (44, the small village 45, 47) the builders spawn at their places and walk
	// the roads that their heads look up by their typRoad (on ground laid under them: the host's island
	// has none there).
	[Fact]
	public void OnEachAztecIslandTheBuildersWalkTheirRoads()
	{
		foreach (int island in new[] { 44, 45, 47 })
		{
			Start(island);
			AztecBuilderAI[] builders = Object.FindObjectsOfType<AztecBuilderAI>();
			Vector3[] at = builders.Select(b => b.transform.position).ToArray();
			foreach (Vector3 p in at)
				for (int x = (int)p.x - 1; x < p.x + 10; x++)
					for (int z = (int)p.z - 1; z <= p.z + 1; z++)
						map.SetBlock(new Vector3i(x, (int)p.y - 2, z), new DataBlock(B("Concrete")));
			GameInitializer.generatingMap = false;
			EngineHost.Step(200);
			Assert.Equal(island == 44 ? 6 : 4, builders.Length);
			for (int i = 0; i < builders.Length; i++)
				Assert.True(builders[i].transform.position.x > at[i].x + 4f, island + ": " + at[i] + " " + builders[i].transform.position);
		}
		NoErrors();
	}

	// ---- EagleGenerator and EagleAI ----

	static List<string> Birds() => Object.FindObjectsOfType<EagleAI>().Where(e => !e.kaput)
		.Select(e => e.name + "@" + e.transform.position).OrderBy(b => b).ToList();

	// A dead bird is replaced once: a parrot at once, an eagle that falls dead by the ground too.
	[Fact]
	public void AKilledBirdIsReplacedOnceEvenWhenItDiesByTheGround()
	{
		Start(20);
		Assert.Equal(8, Birds().Count);
		GameObject parrot = Hp<EagleAI>(Object.FindObjectOfType<EagleAI>().gameObject, 12).gameObject;
		Shoot(parrot);
		Shoot(parrot);
		EngineHost.Step(60);
		Assert.Equal(8, Birds().Count);

		Start(7);
		GameObject eagle = Hp<EagleAI>(Object.FindObjectOfType<EagleAI>().gameObject, 12).gameObject;
		eagle.transform.position = new Vector3(100, 1.5f, 100);
		Shoot(eagle);
		Shoot(eagle);
		EngineHost.Step(60);
		Assert.Equal(3, Birds().Count);
		NoErrors();
	}

	// ---- The night: NightEnemyManager over the night enemies' heads, EnemyNight ----

	[Fact]
	public void ANightEnemyThatSeesThePlayerCallsThoseNearItAndTheyKeepThePlayerAwake()
	{
		Start(0); // no night waves here
		for (int x = 80; x < 160; x++)
			for (int z = 80; z < 160; z++)
				map.SetBlock(new Vector3i(x, 20, z), new DataBlock(B("Concrete")));
		player.transform.position = new Vector3(150, 21, 150);
		DayNight.Cas = 0f; // midnight: the night enemies stay (by day they walk off and die)
		EnemyGenerator gen = Object.FindObjectOfType<EnemyGenerator>();
		// Three cannibals: their AI and EnemyNight on the body, their sight (trigger) on the head "hlava".
		GameObject[] cannibals = new GameObject[3];
		Vector3[] at = { new Vector3(100.5f, 21, 100.5f), new Vector3(106.5f, 21, 106.5f), new Vector3(140.5f, 21, 100.5f) };
		for (int i = 0; i < 3; i++)
		{
			gen.Spawn(0, at[i], false);
			cannibals[i] = Object.FindObjectsOfType<EnemyAI>().First(e => e.transform.position == at[i]).gameObject;
		}
		GameInitializer.generatingMap = false;
		EngineHost.Step();
		Assert.Equal(3, NightEnemyManager.goGroup.Count);

		// The player walks into the first one's sight: the manager has it look, it chases, and in
		// a few seconds the one within 13 joins it; the far one sleeps on.
		cannibals[0].transform.Find("hlava").SendMessage("OnTriggerEnter", player.GetComponent<CapsuleCollider>());
		EngineHost.Step(250);
		bool[] follow = cannibals.Select(t => t.GetComponent<EnemyNight>().FollowMe()).ToArray();
		Assert.Equal(new[] { true, true, false }, follow);
		Assert.Equal(2, cannibals[0].GetComponent<EnemyAI>().typ);

		// Nobody sleeps while hunted.
		GameState.instance.Sleep(60f);
		Assert.False(GameState.sleep);

		// A dead one leaves the manager's round when its body has faded (half a second).
		cannibals[1].GetComponent<IDamegable>().Hit(1000, 1);
		EngineHost.Step(40);
		Assert.Equal(2, NightEnemyManager.goGroup.Count);
		Assert.False(cannibals[1] != null && cannibals[1].GetComponent<EnemyNight>().FollowMe());
		NoErrors();
	}

	// ---- VillagerGenerator's builder and LeafCutter ----

	// The palm's blocks on the map, by name.
	List<Vector3i> Palm(string block) => Enumerable.Range(80, 25).SelectMany(x => Enumerable.Range(225, 25).SelectMany(z =>
		Enumerable.Range(21, 25).Select(y => new Vector3i(x, y, z)))).Where(p => map.GetBlock(p).block == B(block)).ToList();

	// A builder of a village at war (loaded from a save made during the attack, which the player's
	// arrow in a villager, a trigger, starts) chases the player and digs the palm's trunk in its way:
	// the wood brings the leaf cutter, which takes the palm's leaves, then its trunk from the cut up,
	// a block a tick. The player stands on a pillar, as a builder higher than him digs down instead.
	[Fact]
	public void AChasingBuilderFellsThePalmInItsWay()
	{
		Start(0, "VillagerSlot", "ibaAngry@5#89.5#21#231.5@2");
		for (int y = 21; y < 26; y++) map.SetBlock(new Vector3i(89, y, 237), new DataBlock(B("Stone Block")));
		player.transform.position = new Vector3(89.5f, 26f, 237.5f);
		Resources.Load<VoxelTree>("Trees/Coconut Tree").Generate(map, new Vector3i(89, 21, 234));
		Assert.Equal(10, Palm("Coconut Wood").Count);
		GameInitializer.generatingMap = false;
		for (int i = 0; i < 500 && !Object.FindObjectOfType<LeafCutter>(); i++) EngineHost.Step();
		Vector3i cut = Object.FindObjectOfType<LeafCutter>().pos;
		// The builder's part is done; it is taken off before it reaches the player.
		Object.Destroy(GameObject.FindWithTag("enemy1"));
		for (int i = 0; i < 2000 && Object.FindObjectOfType<LeafCutter>(); i++) EngineHost.Step();
		Assert.Empty(Palm("Coconut Leaf"));
		Assert.Equal(Enumerable.Range(21, cut.y - 21).Select(y => new Vector3i(89, y, 234)), Palm("Coconut Wood"));
		NoErrors();
	}

	// A builder saved outside the map dies as it comes back, with no error.
	[Fact]
	public void ABuilderOutsideTheMapDiesAtOnce()
	{
		Start(0, "VillagerSlot", "ibaAngry@5#-3.5#21#231.5@2");
		Assert.True(GameObject.FindWithTag("enemy1").GetComponent<EnemyBuilderAI>().kaput);
		NoErrors();
	}

	// A cannibal that sees the player (its head's sight trigger takes him: physics is plain, so
	// the test sends it) runs to him and bites with the damage of its prefab.
	[Fact]
	public void ACannibalThatSeesThePlayerBitesHim()
	{
		LoadGame();
		player.transform.position = new Vector3(90.5f, 21f, 237.5f);
		GameObject cannibal = Object.Instantiate(Object.FindObjectOfType<EnemyGenerator>().enemy[0], new Vector3(93.5f, 21f, 237.5f), Quaternion.identity);
		EngineHost.Step();
		cannibal.transform.Find("hlava").SendMessage("OnTriggerEnter", player.GetComponent<CapsuleCollider>());
		Stats stats = player.GetComponent<Stats>();
		float hp = stats.HP;
		for (int i = 0; i < 500 && stats.HP == hp; i++) EngineHost.Step();
		Assert.Equal(hp - cannibal.GetComponent<EnemyAI>().damage, stats.HP, 1);
		Assert.Empty(EngineHost.errors);
	}

	// A Night Shooter chases from the start, and every 7 to 10 s it growls one of its five angry
	// sounds, the last of them clip 259: 20000 frames (400 s) hold about 45 growls.
	[Fact]
	public void AChasingNightShooterGrowlsItsAngrySoundsUpToClip259()
	{
		LoadGame();
		DayNight.Cas = 0f; // midnight: the night enemies stay
		GameObject shooter = Object.Instantiate(Object.FindObjectOfType<EnemyGenerator>().enemy[2], new Vector3(95.5f, 21f, 237.5f), Quaternion.identity);
		System.Func<bool> growled = () => Object.FindObjectsOfType<AudioSource>().Any(a => a.clip != null && a.clip.name == "sfx259");
		for (int i = 0; i < 20000 && EngineHost.errors.Count == 0 && !growled(); i++)
			EngineHost.Step();
		NoErrors();
		Assert.Equal(2, Get(shooter.GetComponent<EnemyShooterNightAI>(), "typ"));
		Assert.True(growled());
	}

	// A Night Shooter of the night's save, following the player, walks to him on land and stops in
	// bow range (12 blocks; nearer than 8 it backs off). Both stand still where they stop: the
	// player, just past a block's edge, is not pushed sideways off the neighbouring block.
	[Fact]
	public void AFollowingNightShooterWalksToThePlayerAndStopsInBowRange()
	{
		Prefs.SetString("TimeSurvivalSlot" + GameManager.slot, "0#0");
		Start(0, "EnemiesSlot", "2#110.5#21#237.5#1");
		for (int x = 85; x < 140; x++)
			for (int z = 200; z < 280; z++)
				map.SetBlock(new Vector3i(x, 20, z), new DataBlock(B("Concrete")));
		Vector3 stand = new Vector3(90.05f, 21f, 237.5f);
		player.transform.position = stand;
		player.GetComponent<AntiHack>().enabled = false;
		DayNight.Cas = 0f; // midnight: the night enemies stay
		GameObject shooter = GameObject.FindWithTag("enemyNightShooter");
		GameInitializer.generatingMap = false;
		EngineHost.Step(400);
		Vector3 stop = shooter.transform.position;
		EngineHost.Step(100);
		NoErrors();
		Assert.Equal(stop, shooter.transform.position);
		Assert.Equal(stand, player.transform.position);
		Assert.InRange(Vector3.Distance(stop, player.transform.position), 8f, 12f);
	}

	// Two blows of the player's attack key on a trader (they rest on a raycast: its hit is stood in
	// for): the first shows a hint, the second turns the village hostile.
	void HitTwice(GameObject trader, System.Func<bool> hostile)
	{
		GameInitializer.generatingMap = false;
		Physics.rayHit = ray => new RaycastHit { collider = trader.GetComponent<Collider>(), distance = 2f };
		Press(new SettingsSave().destroyAttack);
		EngineHost.Step(20);
		Assert.False(hostile());
		Press(new SettingsSave().destroyAttack);
		Physics.rayHit = null;
		Assert.True(hostile());
	}

	// The village's trader, hit twice by the player (his blows rest on a raycast, stood in for), turns
	// archer and starts the village attack; the save made then continues with him armed.
	[Fact]
	public void ATraderHitTwiceTurnsArcherAndStartsTheAttackAndItsSaveContinues()
	{
		Start(8);
		GameObject trader = GameObject.FindWithTag("trader0");
		trader.transform.position = new Vector3(91.5f, 21f, 237.5f);
		HitTwice(trader, () => VillagerAI.Utok);
		Assert.True(trader.GetComponent<EnemyShooterAI>().enabled && trader.GetComponent<TraderAI>().luk.activeSelf);
		for (int i = 0; i < 100 && !GameObject.FindWithTag("enemy2"); i++) EngineHost.Step();
		Assert.NotNull(GameObject.FindWithTag("enemy2"));

		Start(8, "VillagerSlot", Object.FindObjectOfType<VillagerGenerator>().GetEnemies());
		GameInitializer.generatingMap = false;
		EngineHost.Step(5);
		Assert.True(VillagerAI.Utok);
		Assert.All(GameObject.FindGameObjectsWithTag("trader0"), t => Assert.True(t.GetComponent<EnemyShooterAI>().enabled && !t.GetComponent<TraderAI>().enabled));
		NoErrors();
	}

	// On island 44 the Aztec trader, hit twice, turns archer and the village closes its gate with
	// concrete (AztecGate), at its ends at once and column by column inward.
	[Fact]
	public void AnAztecTraderHitTwiceTurnsArcherAndTheVillageClosesItsGate()
	{
		Start(44);
		GameObject trader = GameObject.FindWithTag("aztecTrader");
		trader.transform.position = new Vector3(91.5f, 21f, 237.5f);
		HitTwice(trader, () => AztecAI.Utok);
		Assert.True(trader.GetComponent<AztecShooterAI>().enabled && trader.GetComponent<AztecWomanTraderAI>().luk.activeSelf);
		EngineHost.Step(200);
		Assert.All(new[] { 49, 55, 58, 67 }, z => Assert.Equal(B("Concrete"), map.GetBlock(new Vector3i(51, 25, z)).block));
		// The save keeps the trader (4), the shaman (6) and the boss (7).
		string[] ids = Object.FindObjectOfType<AztecGenerator>().GetEnemies().Split('@')[0].Split(',').Select(r => r.Split('#')[0]).ToArray();
		Assert.All(new[] { "4", "6", "7" }, id => Assert.Contains(id, ids));
		NoErrors();
	}

	// On island 44 the Aztec shaman, hit twice, turns hostile and throws its orb (ShootingAztecShaman's
	// gula) at the player.
	[Fact]
	public void AHostileAztecShamanThrowsItsOrbAtThePlayer()
	{
		Start(44);
		GameObject shaman = GameObject.Find("Aztec Shaman");
		shaman.transform.position = player.transform.position + new Vector3(10f, 0f, 0f);
		HitTwice(shaman, () => AztecAI.Utok);
		EngineHost.Step(120);
		GulaAttack orb = Object.FindObjectOfType<GulaAttack>();
		Assert.Null(orb.transform.parent);
		Assert.Equal(5f, orb.GetComponent<Rigidbody>().velocity.magnitude, 3);
		Assert.True(Vector3.Dot(orb.GetComponent<Rigidbody>().velocity, player.transform.position - orb.transform.position) > 0f);
		NoErrors();
	}
}
