// "Game": the island that the menu's loader carried over (Map, BlockSet), the player, the HUD and
// menus that the code finds, the game's managers and the prefabs that its generators instantiate.
using System;
using UnityEngine;
using UnityStandardAssets.CinematicEffects;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	static void Game()
	{
		Common(false);
		smallCube = null;
		// The trade panel: its title, the prices (a label each) and the arrows to the goods.
		GameObject trader = Obj("Trader");
		Add<Trader>(trader, t =>
		{
			t.text = Obj("text", trader.transform);
			t.text.AddComponent<GUIText>();
			t._count = Prefab("count");
			t._count.AddComponent<GUIText>();
			t._arrow = Prefab("arrow");
			t._smallCube = SmallCube();
		});

		// HUD and menus looked up by name.
		Obj("CameraUI").AddComponent<Camera>().cullingMask = 32;
		GameObject pleasewait = Obj("pleasewait", null, null, false);
		Obj("statsObjs"); Obj("puklina2"); Obj("fxCloudSphere");
		Obj("Border").AddComponent<SectorLoader>();
		// The villagers' hut, that they walk home to at night (Otacanie3 places it on island 8).
		Obj("Domorodci Chyza");
		GameObject menu = Obj("PauseMenu", null, null, false), menu2 = Obj("TravelQuestion", null, null, false);
		SwitchMenu pages = Add<SwitchMenu>(menu);
		Add<SetTexQuestion>(Label("Text", Obj("Panel", menu2.transform).transform).gameObject);

		GameObject player = Player("Player", trader);
		Modes(trader);
		Transform pivot = player.transform.Find("Pivot");

		// The game's managers.
		GameObject scripts = Obj("GameScripts");
		Add<GameState>(scripts, g =>
		{
			g.pleasewait = pleasewait; g.menu = menu; g.menu2 = menu2; g.switchMenu = pages; g.trader = trader;
			g.sleepTexture = Obj("sleepTexture", null, null, false).AddComponent<GUITexture>();
			g.sleepText = Obj("sleepText", null, null, false).AddComponent<GUIText>();
		});
		GameState state = scripts.GetComponent<GameState>();
		Button("btn_resume", menu.transform, state.Resume);
		Button("btn_main_menu", menu.transform, state.MainMenu);
		UnityEngine.UI.Button save = Button("btn_save", menu.transform);
		save.onClick.AddListener(Add<OnClickSaveGame>(save.gameObject).OnClick);
		Add<Btn>(Button("btn_yes", menu2.transform, state.SaveSector).gameObject);
		Add<Btn>(Button("btn_no", menu2.transform, state.HideMenu2).gameObject);
		GameObject settings = Settings(menu.transform);
		Button("btn_options", menu.transform, Show(settings, true));
		Add<GameInitializer>(scripts, g => g.camGPPlayer = pivot.gameObject);
		// The level loads (Level.Start) before DayNight.Start rolls the trader's first stock by it.
		Level level = Add<Level>(scripts, l => l.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "levelUp", length = 1f });
		Add<DayNight>(scripts, d => { d.trader = trader; d.dayT = Label("day"); d.hourT = Label("hour"); d.minT = Label("minute"); });
		// The hint labels of the (gamepad) screen and of the TV screen in split-screen, hidden until a hint shows.
		Add<HintManager>(scripts, h => { foreach (UpdateText l in new[] { h.hint = Label("hint"), h.hintTV = Label("hintTV") }) l.gameObject.SetActive(false); });
		// The Aztec village's gate (islands 44, 47), that the villagers close when they turn hostile.
		Add<AztecGate>(scripts);
		Add<AutoAimController>(scripts);
		Add<PetAI>(scripts);
		Add<Statistika>(scripts, s => s.level = level);
		Add<Mapa>(scripts);
		Add<GeneratePngMap>(scripts);
		// The objects of the map's GameObject blocks outside single-player survival, where the loader places them from the same prefabs.
		Add<GameobjectsGenerator>(scripts, g => g.Objecty = Blocks.Musle);
		Add<Zalievac>(scripts, z => z.water = Blocks.Find("Water"));
		Add<musicGame>(scripts, m => m.clip = Blanks<AudioClip>(22));
		Add<VypinacGUI>(scripts);
		built.Add(scripts.AddComponent(game.GetType("SteamStatsAndAchievements")));
		Generators(scripts);
		// The Aztec builders' roads, by their typRoad, from their spawns (AztecGenerator.Spawn): islands 44, 47, 45.
		AztecRoads("Aztec", new Vector3(50.5f, 30f, 50f), new Vector3(52f, 30f, 46.5f), new Vector3(154f, 23f, 60.5f), new Vector3(66f, 23f, 160f), new Vector3(186f, 23f, 147f), new Vector3(117f, 23f, 66f));
		AztecRoads("DownAztec", new Vector3(38.5f, 31f, 159.5f), new Vector3(96.5f, 31f, 134.5f), new Vector3(78f, 49f, 90f), new Vector3(50f, 25f, 50f), new Vector3(36f, 25f, 26f));
		AztecRoads("SmallAztec", new Vector3(121.5f, 22f, 154.5f), new Vector3(150f, 22f, 158f), new Vector3(97f, 36f, 197f), new Vector3(205f, 25f, 240f));
		// The chest that drifts on the sea toward the island; opened (the use key, a hit), it drops its loot.
		GameObject chest = Obj("FloatingChest", null, "mobpart");
		chest.AddComponent<BoxCollider>();
		chest.AddComponent<Rigidbody>();
		chest.AddComponent<ConstantForce>();
		chest.AddComponent<Animation>().clip = new AnimationClip { name = "open", length = 0.5f };
		chest.AddComponent<Ceto.Buoyancy>();
		Add<FloatingChest>(chest, f => f._smallCube = SmallCube());
	}

	// A player: "Main Camera GP" sits on the pivot whose x angle is the look up and down.
	static GameObject Player(string name, GameObject trader)
	{
		GameObject player = Obj(name, null, "Player");
		Transform pivot = Obj("Pivot", player.transform).transform;
		pivot.localPosition = new Vector3(0f, 1.6f, 0f);
		GameObject cam = Obj("Main Camera GP", pivot, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<GUILayer>();
		cam.AddComponent<Bloom>();
		Add<CamMotionBlur>(cam);
		Obj("telo", player.transform); Obj("Rain", player.transform);
		// The trigger that tells when a guard sees the player (Builder asks it on the guarded islands).
		Add<StrazcaTrigger>(Obj("StrazcaTrigger", player.transform));
		Add<CamAnimation>(Limb("Body", player.transform), a =>
		{
			a.nohaL = Limb("nohaL", a.transform); a.nohaP = Limb("nohaP", a.transform);
			a.rukaL = Limb("rukaL", a.transform); a.rukaP = Limb("rukaP", a.transform);
			a.trup = Limb("trup", a.transform);
		});
		Add<CharacterCollider>(player, c => { c.height = 1.8f; c.radius = 0.3f; });
		player.AddComponent<CapsuleCollider>();
		player.AddComponent<Rigidbody>();
		Add<CharacterMotor>(player);
		Add<CharacterMotorSwimming>(player, m => m.enabled = false);
		Add<CharacterMotorFlying>(player, m => { m.enabled = false; m.player = player; });
		Add<CharacterInputController>(player, c =>
		{
			c.ccameragp = cam;
			c.fly = Label("fly").gameObject.AddComponent<Animation>();
		});
		Add<Stats>(player);
		Rod rod = Add<Rod>(Obj("Rod", player.transform, null, false), r => r._plavak = Float());
		GameObject lantern = Obj("lantern", player.transform, null, false);
		lantern.AddComponent<MeshRenderer>();
		Obj("flame", lantern.transform).AddComponent<ParticleSystem>();
		Add<flickering>(Obj("light", lantern.transform), f => f.gameObject.AddComponent<Light>());
		Add<Inventory>(player, i =>
		{
			i.lanternChar = lantern;
			i.backpackTextures = Textures(3);
			i.armorTextures = Textures(14);
			i.petTex = Textures(18);
			i.trader = trader;
			i.rod = rod.gameObject;
			i._smallCube = SmallCube();
			i._item = ItemIcon();
			i._selectedItemName = Label("selectedItemName").gameObject;
			EngineHost.MakePrefab(i._selectedItemName);
			i.petOn = Label("petOn").gameObject.AddComponent<Animation>();
			i._craftingInventory = Prefab("CraftingInventory");
			i._craftingInventory.SetActive(false);
			Obj("w_pet", i._craftingInventory.transform).AddComponent<GUITexture>();
			Obj("expGP", i._craftingInventory.transform).AddComponent<GUITexture>();
			Label("level", i._craftingInventory.transform);
			i.craftingScreen = Add<CraftingScreen>(Obj("CraftingScreen", player.transform));
			i._page = Prefab("page");
			i._page.AddComponent<GUIText>();
			i._furnace = Prefab("furnace");
			Add<Bar>(Obj("fuel", i._furnace.transform));
			Obj("fire", i._furnace.transform);
			i.furnaceSmoke = Prefab("furnaceSmoke");
			i.furnaceSmoke.tag = "furnaceSmoke";
			i.furnaceSmoke.AddComponent<ParticleEmitter>();
			i.bow = Tool("bow", pivot); i.hatchet = Tool("hatchet", pivot); i.pickaxe = Tool("pickaxe", pivot); i.sword = Tool("sword", pivot);
			// The creative clock and weather buttons, shown with the inventory; the rain button's
			// child 0 shows while rain is off.
			i.btnRain = ScreenButton("btnRain", 0.9f, 0.9f); i.btnFog = ScreenButton("btnFog", 0.9f, 0.8f);
			Obj("rainOff", i.btnRain.transform);
			i.btnHourMinus = ScreenButton("btnHourMinus", 0.85f, 0.7f); i.btnHourPlus = ScreenButton("btnHourPlus", 0.95f, 0.7f);
			i.btnMinutesMinus = ScreenButton("btnMinutesMinus", 0.85f, 0.6f); i.btnMinutesPlus = ScreenButton("btnMinutesPlus", 0.95f, 0.6f);
		});
		Add<Builder>(player, b =>
		{
			b.water = Blocks.Find("Water");
			b.hlava = pivot.gameObject;
			b.rod = rod;
			b.trader = trader;
			b.puklinaTex = Textures(Builder.pukTex);
			b.cursor = Prefab("cursor");
			b.cursor.AddComponent<MeshRenderer>();
			b.chest = Prefab("chest", typeof(Chest));
			b.chest.tag = "chest";
			b._smallCube = SmallCube();
			b.puklina = Obj("puklina", null, null, false);
			b.puklina.AddComponent<MeshRenderer>();
			b.sparkss = Sparks("sparkss", b.puklina.transform);
			b.sparkss2 = Sparks("sparkss2", b.puklina.transform);
			b.lampas = Obj("lampas", pivot, null, false);
			b.armLeft = b.transform.Find("Body/rukaL").gameObject;
			b.armRight = b.transform.Find("Body/rukaP").gameObject;
			b.powerBar = Add<Bar>(Obj("powerBar", null, null, false)).gameObject;
			b.Arrow = Array.ConvertAll(new[] { "Diamond", "Silver", "Iron", "Gold", "Titanium", "Bone", "Stone", "Explosive" }, Arrow);
		});
		Add<CameraController>(player, c => c.cam = cam.transform);
		Add<MouseLook>(player, m => m.pivot = pivot);
		Add<Dalekohlad>(player, d => d.cam = cam.GetComponent<Camera>());
		Add<AntiHack>(player, a => a.player = player.GetComponent<Stats>());

		return player;
	}

	// The dust of a dug block: its material's texture takes a 2x2 patch of the block's icon.
	static GameObject Sparks(string name, Transform puklina)
	{
		GameObject go = Obj(name, puklina);
		go.AddComponent<ParticleRenderer>().material.mainTexture = new Texture2D(2, 2) { name = name };
		return go;
	}

	// An arrow as the bow holds it (Inventory.FindArrow gives the kind): the body that flies, its
	// model, tail and the trail that goes out under water (children 0-2), the explosive arrow's blast.
	static GameObject Arrow(string kind)
	{
		GameObject go = Prefab(kind + " Arrow");
		go.AddComponent<Rigidbody>();
		go.AddComponent<ConstantForce>();
		go.AddComponent<BoxCollider>();
		foreach (string part in new[] { "model", "tail", "trail" }) Obj(part, go.transform);
		Add<ArrowPlayerAttack>(go, a =>
		{
			a._smallCube = SmallCube();
			a.explosiveArrowObject = Obj("explosion", go.transform);
			a.explosiveArrow = Add<ExplosiveArrow>(a.explosiveArrowObject, e => { e.water = Blocks.Find("Water"); e.myCollider = e.gameObject.AddComponent<BoxCollider>(); });
			a.explosiveArrowObject.AddComponent<ParticleSystem>();
		});
		return go;
	}

	// The rod's float: thrown by its Rigidbody, its model (child 0) bobs.
	static GameObject Float()
	{
		GameObject go = Prefab("plavak");
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		Limb("model", go.transform);
		Add<Plavak>(go);
		return go;
	}

	// A tool model in the hand, shown while it is held.
	static GameObject Tool(string name, Transform hand)
	{
		GameObject go = Obj(name, hand, null, false);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	// A button of the legacy GUI: its texture covers 4 % of the screen's width and height about
	// (x, y), fractions of the screen; hidden until the code shows it.
	static GameObject ScreenButton(string name, float x, float y)
	{
		GameObject go = Obj(name, null, null, false);
		go.AddComponent<GUITexture>();
		go.transform.position = new Vector3(x, y, 1f);
		go.transform.localScale = new Vector3(0.04f, 0.04f, 1f);
		return go;
	}

	// An Aztec builder's day road, 8 blocks on from his spawn, and his night road back to it, where he sleeps.
	static void AztecRoads(string village, params Vector3[] spawns)
	{
		Transform roads = Obj(village + "Roads").transform;
		for (int i = 0; i < spawns.Length; i++)
		{
			Vector3 s = spawns[i], end = s + new Vector3(8f, 0f, 0f);
			Path(village + (i + 1), roads, s, end);
			Path(village + "Night" + (i + 1), roads, end, s);
		}
	}

	internal static Texture2D[] Textures(int n)
	{
		Texture2D[] a = new Texture2D[n];
		for (int i = 0; i < n; i++) a[i] = new Texture2D(2, 2) { name = "texture" + i };
		return a;
	}

	static T[] Blanks<T>(int n) where T : Object, new()
	{
		T[] a = new T[n];
		for (int i = 0; i < n; i++) a[i] = new T { name = typeof(T).Name + i };
		return a;
	}

	// The clips that the code plays by name, blank, half a second each.
	static readonly string[] clips = ("DisapearKrakenMaterialAnimationBody DisapearMobMaterialAnimationBody HitKrakenMaterialAnimationBody " +
		"HitMobMaterialAnimationBody Plavak Plavak2 anim attack attack1 attack2 climb close close2 craft die down fishing_0 fishing_1 fishing_2 " +
		"fishing_3 hit hlavaDown hlavaUp in jump ladder ladderEnter lantern_down lantern_up open open2 out run run_b run_f shooting_f stay " +
		"swimming swimming1 transformDown transformUp up walk walkLeft walkRight walk_b walk_f").Split(' ');

	// An animated part: its Animation holds every clip the code plays.
	internal static GameObject Limb(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		Animation a = go.AddComponent<Animation>();
		foreach (string c in clips) a.AddClip(new AnimationClip { name = c, length = 0.5f }, c);
		return go;
	}

	static UpdateText Label(string name, Transform parent = null)
	{
		UpdateText t = Add<UpdateText>(Obj(name, parent));
		t.gameObject.AddComponent<GUIText>();
		return t;
	}

	// An inventory icon: the picture, its count (child 0) and its wear bar (child 1: back and front).
	static GameObject ItemIcon()
	{
		GameObject item = Prefab("item");
		item.AddComponent<GUITexture>();
		item.AddComponent<Animation>();
		Label("count", item.transform);
		Bar bar = Add<Bar>(Obj("bar", item.transform, null, false));
		Obj("back", bar.transform); Obj("front", bar.transform);
		return item;
	}
}
