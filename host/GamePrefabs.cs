// The prefabs that the game scene's generators instantiate: animals, fish, villagers, night enemies
// and boats, each named and tagged as the code finds it, with its AI and what the AIs look up.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static GameObject smallCube;

	// The dropped item that a broken block or a killed animal leaves: a cube whose mesh shows the
	// item's icon and its count on two labels.
	internal static GameObject SmallCube()
	{
		if (smallCube != null) return smallCube;
		smallCube = Prefab("SmallCube");
		GameObject mesh = Limb("mesh", Obj("cube", smallCube.transform).transform);
		SmallCubeCollision c = Add<SmallCubeCollision>(smallCube, s => s.rend = mesh.AddComponent<MeshRenderer>());
		c.textMesh = Obj("count", mesh.transform).AddComponent<TextMesh>();
		Obj("count", mesh.transform).AddComponent<TextMesh>();
		return smallCube;
	}

	// A creature (20 hit points): its body, motors (off until its AI runs them; a builder's or an
	// archer's AI turns to the land motor only out of the water, so theirs starts on), the head "Hlava"
	// (a night enemy's or Aztec's "hlava", with its sight triggers) with its looking script, the
	// distance check that a pet turns on, the animated model, the AI with its drops, damage and the
	// shared dropped item.
	static GameObject Mob(string name, string tag, Type ai, Type head = null, params string[] drops)
	{
		GameObject go = Prefab(name);
		go.tag = tag;
		Add<CharacterCollider>(go, c => { c.height = 1f; c.radius = 0.4f; });
		Add<CharacterMotor>(go, m => m.enabled = ai.Name.Contains("Shooter") || ai == typeof(EnemyBuilderAI) || ai == typeof(EnemyBuilderAI16));
		Add<CharacterMotorSwimming>(go, m => m.enabled = false);
		go.AddComponent<Rigidbody>();
		go.AddComponent<CapsuleCollider>();
		bool enemy = ai.Name.StartsWith("Enemy") || ai.Name.StartsWith("Aztec");
		GameObject hlava = Limb(enemy ? "hlava" : "Hlava", go.transform);
		if (enemy)
		{
			hlava.AddComponent<BoxCollider>();
			hlava.AddComponent<MeshCollider>();
		}
		if (head != null) built.Add(hlava.AddComponent(head));
		Add<CheckDistance>(go);
		Arm(go.AddComponent(ai), Limb("model", go.transform), drops);
		return go;
	}

	// A creature's AI wired: its animated model, the shared dropped item, motors, drops, hit points
	// and damage.
	static Component Arm(Component c, GameObject model, params string[] drops)
	{
		built.Add(c);
		Wire(c, "objWithAnim", model);
		// An archer's bow in its animated model (one for a trader and its shooter), held a block above
		// its feet, shooting arrows that hit with ArrowAttack.
		if (c.GetType().GetField("luk") != null && !model.transform.Find("luk"))
		{
			GameObject arrow = Prefab("Enemy Arrow");
			arrow.AddComponent<Rigidbody>();
			arrow.AddComponent<BoxCollider>();
			Add<ArrowAttack>(arrow, a => a.mass = 1f);
			Add<Shooting>(Obj("luk", model.transform), b => { b.arrow = arrow; b.transform.localPosition = Vector3.up; });
		}
		Wire(c, "luk", model.transform.Find("luk")?.gameObject);
		Wire(c, "_smallCube", SmallCube());
		Wire(c, "movementMotor", c.GetComponent<CharacterMotor>());
		Wire(c, "swimmingMotor", c.GetComponent<CharacterMotorSwimming>());
		Wire(c, "item", Array.ConvertAll(drops, Blocks.Find));
		if (drops.Length > 0) Wire(c, "item", Blocks.Find(drops[0]));
		Wire(c, "HP", 20f);
		Wire(c, "maxHP", 20f);
		Wire(c, "leafCutter", LeafCutter());
		// A bite takes 5 HP, a boss's (Mother, Boss, Kraken, Xavier) 15.
		int damage = c.name.Contains("Mother") || c.name.Contains("Boss") || c.name == "Kraken" || c.name == "Xavier" ? 15 : 5;
		Wire(c, "damage", damage);
		Wire(c, "damage", (float)damage);
		return c;
	}

	// A trader: its AI and head, and what a hit or a village attack turns on (TraderAI.Hit, Awake),
	// off: the shooter (TraderAI's EnemyShooterAI, the Aztec trader's AztecShooterAI, the others'
	// EnemyShooterAI16) wired as the Shooter's, walking as it does, its head script, and the bow, hidden;
	// a shaman's bow also throws the orb (orb: ShootingShaman, ShootingAztecShaman or ShootingBoss).
	static GameObject Trader(string name, string tag, Type ai, Type head, Type orb = null)
	{
		bool old = ai == typeof(TraderAI), aztec = ai == typeof(AztecWomanTraderAI);
		GameObject go = Mob(name, tag, ai, head), hlava = go.transform.Find(aztec ? "hlava" : "Hlava").gameObject;
		Wire(go.GetComponent(ai), "hlava", hlava);
		((Behaviour)Arm(go.AddComponent(old ? typeof(EnemyShooterAI) : aztec ? typeof(AztecShooterAI) : typeof(EnemyShooterAI16)), go.transform.Find("model").gameObject)).enabled = false;
		Behaviour angry = (Behaviour)hlava.AddComponent(old ? typeof(Otacanie20) : aztec ? typeof(Otacanie20Aztec) : typeof(Otacanie2016));
		built.Add(angry);
		angry.enabled = false;
		go.GetComponent<CharacterMotor>().enabled = true;
		GameObject luk = go.transform.Find("model/luk").gameObject;
		luk.SetActive(false);
		if (orb != null)
		{
			Component bow = luk.AddComponent(orb);
			built.Add(bow);
			Wire(bow, "gula", Gula());
		}
		return go;
	}

	static GameObject gula;

	// A shaman's orb, held then let go by its Rigidbody, its glow going out when old; GulaAttack (a
	// trigger) bursts it on a block or the player into the blast (child 0: OhnivaGula, its collider
	// on at the blast, its sparks and the fire shrinking back).
	static GameObject Gula()
	{
		if (gula != null) return gula;
		gula = EngineHost.MakePrefab(Attack<GulaAttack>(null).gameObject);
		gula.AddComponent<Rigidbody>();
		gula.AddComponent<ParticleEmitter>();
		OhnivaGula blast = Attack<OhnivaGula>(gula.transform);
		blast.water = Blocks.Find("Water");
		blast.GetComponent<BoxCollider>().enabled = false;
		blast.gameObject.AddComponent<ParticleSystem>();
		Obj("fire", blast.transform);
		return gula;
	}

	// An attack part: a child of parent (of none for a prefab) with its collider, a trigger unless it hits by collision.
	static T Attack<T>(Transform parent, bool trigger = true) where T : Component
	{
		GameObject go = Obj(typeof(T).Name, parent);
		go.AddComponent<BoxCollider>().isTrigger = trigger;
		return Add<T>(go);
	}

	static GameObject leafCutter;

	// What a builder enemy leaves where it fells a tree: it cuts the tree's leaves and drops them.
	// The cutter sits on a child: it moves and at the end destroys its parent.
	static GameObject LeafCutter()
	{
		if (leafCutter != null) return leafCutter;
		leafCutter = Prefab("leafCutter");
		Add<LeafCutter>(Obj("cutter", leafCutter.transform), l => l._smallCube = SmallCube());
		return leafCutter;
	}

	static void Wire(Component c, string field, object value)
	{
		FieldInfo f = c.GetType().GetField(field);
		if (f != null && f.FieldType.IsInstanceOfType(value)) f.SetValue(c, value);
	}

	static void Generators(GameObject scripts)
	{
		Add<NightEnemyManager>(scripts);
		Add<RedEye>(Limb("RedEye", null), r => r.gameObject.AddComponent<GUITexture>());
		Type mob = typeof(MobAIOld);
		Add<MobGenerator>(scripts, g => g.mob = new[]
		{
			Mob("chicken_new", "mob", mob, typeof(Otacanie), "Raw Chicken"), Mob("Boar", "mob", mob, typeof(Otacanie), "Raw Pork"),
			Mob("Baby Boar", "mob", mob, typeof(Otacanie), "Raw Pork"), Mob("Small Spider", "mob", mob, typeof(Otacanie), "String"),
			Mob("pig", "mob", mob, typeof(Otacanie), "Raw Pork"), Mob("Monkey", "monkey", typeof(MonkeyAI), typeof(OtacanieMonkey), "Banana"),
			Mob("Turtle", "mob", mob, typeof(Otacanie), "Raw Turtle Meat"), Mob("Small Scorpion", "scorpion", typeof(ScorpionAI), null, "Scorpion Meat"),
			Mob("Parrot", "mob", mob, typeof(Otacanie), "Parrot Feather"), Mob("Crab", "mob", mob, typeof(Otacanie), "Raw Crab"),
			Mob("Gorilla", "gorilla", typeof(GorillaAI), typeof(OtacanieGorilla), "Raw Gorilla Meat"), Mob("Komodo Dragon", "mob", mob, typeof(Otacanie), "Raw Lizard Meat"),
			Mob("BigCrab", "mob", mob, typeof(Otacanie), "Raw Crab"), Mob("Bunny", "bunny", typeof(BunnyAI), typeof(OtacanieBunny), "Rabbit"),
			Mob("Kraken", "kraken", typeof(KrakenAI), null, "Squid Tentacle"),
		});
		// The kraken's tentacle in its animated model, hitting what it collides with as hard as the kraken bites.
		GameObject kraken = scripts.GetComponent<MobGenerator>().mob[14];
		Attack<KrakenAttack>(kraken.transform.Find("model"), false).damage = kraken.GetComponent<KrakenAI>().damage;
		GameObject[] fish = new GameObject[11];
		for (int i = 0; i < fish.Length; i++)
			fish[i] = i == 3 || i == 4 ? Mob("Squid", "squid", typeof(SquidAI), null, "Squid Tentacle")
				: i == 5 ? Mob("Raya", "raya", typeof(RayaAI)) : Mob(i == 6 ? "Pufferfish" : "Fish" + i, "fish", typeof(FishAI), null, "Raw Sailfish");
		GameObject jelly = Mob("Jellyfish", "fish", typeof(FishAI));
		foreach (GameObject f in fish) f.AddComponent<BoxCollider>();
		jelly.AddComponent<BoxCollider>();
		Add<FishGenerator>(scripts, g => { g.fish = fish; g.jellyFish = jelly; });
		Add<SharkGenerator>(scripts, g => g.mob = new[] { Mob("Shark", "shark", typeof(SharkAI), null, "Shark Fin"),
			Mob("Shark", "shark", typeof(SharkAI), null, "Shark Fin"), Mob("Shark", "shark", typeof(SharkAI), null, "Shark Fin") });
		foreach (GameObject shark in scripts.GetComponent<SharkGenerator>().mob) Attack<SharkAttack>(shark.transform);
		GameObject[] birds = { Mob("Eagle", "eagle", typeof(EagleAI), null, "Eagle Feather"), Mob("Parrot", "eagle", typeof(EagleAI), null, "Parrot Feather") };
		foreach (GameObject bird in birds)
		{
			Add<CharacterMotorFlying>(bird);
			Attack<EagleAttack>(bird.transform);
			bird.GetComponent<EagleAI>().objWithMat = new[] { Obj("body", bird.transform).AddComponent<SkinnedMeshRenderer>().gameObject };
		}
		Add<EagleGenerator>(scripts, g => g.mob = birds);
		Add<VillagerGenerator>(scripts, g => g.villager = new[]
		{
			Mob("Villager", "villager", typeof(VillagerAI)), Mob("Villager", "villager", typeof(VillagerAI)),
			Mob("Villager", "villager", typeof(VillagerAI)), Mob("Villager", "villager", typeof(VillagerAI)),
			Trader("Trader", "trader0", typeof(TraderAI), typeof(OtacanieTrader)), Mob("Builder", "enemy1", typeof(EnemyBuilderAI), typeof(Otacanie2)),
			Mob("Shooter", "enemy2", typeof(EnemyShooterAI), typeof(Otacanie20)),
		});
		Add<EnemyGenerator>(scripts, g => g.enemy = new[]
		{
			Mob("Cannibal", "enemy", typeof(EnemyAI), typeof(Otacanie1)), Mob("Night Builder", "enemyNightBuilder1", typeof(EnemyBuilderNight1AI), typeof(Otacanie2Night1)),
			Mob("Night Shooter", "enemyNightShooter", typeof(EnemyShooterNightAI), typeof(Otacanie20NightS)), Mob("Night Builder 2", "enemyNightBuilder2", typeof(EnemyBuilderNight2AI), typeof(Otacanie2Night2)),
			Mob("Night Builder 3", "enemyNightBuilder3", typeof(EnemyBuilderNight3AI), typeof(Otacanie2Night3)), Mob("Night Shooter 2", "enemyNightShooter", typeof(EnemyShooterNightAI), typeof(Otacanie20NightS)),
			Mob("Cannibal 2", "enemy", typeof(EnemyAI), typeof(Otacanie1)), Mob("Cannibal Boss", "cannibalBoss", typeof(EnemyNightBossAI), typeof(OtacanieNightBoss)),
			Mob("Cannibal 3", "enemy", typeof(EnemyAI), typeof(Otacanie1)),
		});
		// The night enemies' state for the manager and the sleep check (the boss has none).
		foreach (GameObject e in scripts.GetComponent<EnemyGenerator>().enemy)
			if (e.name != "Cannibal Boss") Add<EnemyNight>(e);
		// The camp's zone on island 49: its guards wait till the player walks into it or the boss is hit.
		scripts.GetComponent<EnemyGenerator>().attackCube = EngineHost.MakePrefab(Attack<AttackCube>(null).gameObject);
		Add<SpiderMotherGenerator>(scripts, g => Attack<MotherAttack>((g.pavuk = Mob("Spider Mother", "SpiderMother", typeof(SpiderMotherAI), typeof(OtacanieMother))).transform));
		Add<ScorpionMotherGenerator>(scripts, g => g.scorpion = Mob("Scorpion Mother", "ScorpionMother", typeof(ScorpionMotherAI), typeof(OtacanieScorpMother)));
		Add<XavierGenerator>(scripts, g => g.enemy = Mob("Xavier", "xavier", typeof(XavierAI), typeof(OtacanieXavier)));
		GameObject builder16 = Mob("Builder", "builder16", typeof(EnemyBuilderAI16), typeof(Otacanie216)), shooter16 = Mob("Shooter", "shooter16", typeof(EnemyShooterAI16), typeof(Otacanie2016));
		Add<VillagerOGenerator>(scripts, g => { g.basic = Mob("Villager", "villagerO", typeof(VillagerOAI), typeof(OtacanieO)); g.builder = builder16; g.shooter = shooter16; });
		Add<Trader16Generator>(scripts, g => { g.trader = Trader("Trader", "trader1", typeof(TraderAI16), typeof(OtacanieTrader16)); g.builder = builder16; g.shooter = shooter16; });
		Add<Trader18Generator>(scripts, g =>
		{
			g.trader = Trader("Trader", "trader2", typeof(TraderAI18), typeof(OtacanieTrader18)); g.shaman = Trader("Villager Shaman", "trader3", typeof(TraderAI18), typeof(OtacanieTrader18), typeof(ShootingShaman));
			g.builder = builder16; g.shooter = shooter16;
		});
		GameObject aztec = Mob("Aztec", "aztecVillager", typeof(AztecAI), typeof(Otacanie3Aztec)), aztecTrader = Trader("Aztec Trader", "aztecTrader", typeof(AztecWomanTraderAI), typeof(OtacanieTraderAztec));
		Add<AztecGenerator>(scripts, g => g.villager = new[] { Mob("Aztec Builder", "aztecBuilder", typeof(AztecBuilderAI), typeof(Otacanie2Aztec)), aztec,
			Mob("Aztec Archer", "aztecArcher", typeof(AztecShooterAI), typeof(Otacanie20Aztec)), aztec, aztecTrader, aztec,
			Trader("Aztec Shaman", "aztecShaman", typeof(AztecWomanTraderAI), typeof(OtacanieTraderAztec), typeof(ShootingAztecShaman)),
			Trader("Aztec Boss", "aztecShaman", typeof(AztecWomanTraderAI), typeof(OtacanieTraderAztec), typeof(ShootingBoss)) });
		Add<ZachodarGen>(scripts, g => { g.villager = Mob("Villager", "villager", typeof(VillagerAI), typeof(Otacanie3)); g.sledovac = g.villager; g.trader = Trader("Trader", "trader0", typeof(TraderAI), typeof(OtacanieTrader)); });
		BoatColliders();
		Add<BoatGenerator>(scripts, g => g.boat = new[] { Boat("Wooden Raft", typeof(BaseWoodenRaft)), Boat("Canoe", typeof(BaseCanoe)), Boat("Motorboat", typeof(BaseMotorBoat)) });
	}

	// A boat on layer 29: its body, the places of the items, the other drivers and the pet; the
	// motor boat's fan, motor and its triggers at bow and stern.
	static GameObject Boat(string name, Type kind)
	{
		GameObject go = Prefab(name);
		go.tag = "boat";
		go.layer = 29;
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		BaseBoat boat = (BaseBoat)go.AddComponent(kind);
		built.Add(boat);
		boat.items = Obj("items", go.transform);
		boat.otherAIDrivers = Obj("drivers", go.transform);
		boat.pets = new[] { Obj("pet", go.transform) };
		if (boat is BaseMotorBoat motor)
		{
			motor.fanAnimation = Limb("fan", go.transform).GetComponent<Animation>();
			Set(motor, "motorBoatSplash", new[] { new ParticleEmitter(), new ParticleEmitter(), new ParticleEmitter() });
			motor.boatTriggers = Array.ConvertAll(new[] { "bow", "stern" }, n => Add<BoatTrigger>(Obj(n, go.transform), t => t.baseMotorBoat = motor));
		}
		return go;
	}

	// Takes the riders' colliders on board: a collider prefab for each kind of boat.
	static void BoatColliders()
	{
		BoatColliderManager manager = Add<BoatColliderManager>(Obj("BoatColliderManager"));
		Set(manager, "boatFakeColliders", new[] { Prefab("raftCollider"), Prefab("canoeCollider"), Prefab("motorCollider") });
		Set(manager, "boatsParent", Obj("boats").transform);
		Set(manager, "garbageParent", Obj("garbage").transform);
	}
}
