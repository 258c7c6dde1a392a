using System;
using System.Reflection;
using UnityEngine.SceneManagement;
using Xunit;
using UnityEngine;
using Object = UnityEngine.Object;

// Scene pieces that several tests build as the game's scenes hold them.
public abstract partial class GameTest
{
	// A child object with the given components; it keeps its world place (transform.parent =).
	protected static GameObject Child(GameObject parent, string name, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		go.transform.parent = parent.transform;
		return go;
	}

	protected static GameObject Prefab(string name, params Type[] types) => EngineHost.MakePrefab(new GameObject(name, types));

	// A named object with the component T (host/Scenes.cs: Obj).
	protected static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component =>
		Scenes.Obj(name, parent, null, active).AddComponent<T>();

	// What the scene wires into a component's empty public fields: a blank object (a prefab for the
	// "_" names and the cursor, which the code instantiates), material or component.
	protected static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type t = f.FieldType;
			if (f.GetValue(c) != null) continue;
			if (t == typeof(GameObject)) f.SetValue(c, f.Name.StartsWith("_") || f.Name == "cursor" ? Prefab(f.Name) : new GameObject(f.Name));
			else if (t == typeof(Material)) f.SetValue(c, new Material());
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(c, new GameObject(f.Name).AddComponent(t));
		}
		return c;
	}

	// A walking body: the collider (height, radius 0.3) and the land and water motors (water off).
	protected static void Body(GameObject go, float height)
	{
		CharacterCollider character = go.AddComponent<CharacterCollider>();
		character.height = height;
		character.radius = 0.3f;
		go.AddComponent<CharacterMotor>();
		go.AddComponent<CharacterMotorSwimming>().enabled = false;
	}

	// The scene's block list; the place in it is the block's id, 0 the empty block.
	protected static BlockSet MakeBlockSet(params Block[] blocks)
	{
		BlockSet set = new GameObject("BlockSet").AddComponent<BlockSet>();
		set.AddBlock(new CubeBlock { name = "Empty" });
		foreach (Block b in blocks) set.AddBlock(b);
		return set;
	}

	// The camera "Main Camera GP" on its pivot under the player.
	protected static GameObject MakeCamera(GameObject player, params Type[] more)
	{
		GameObject cam = Child(Child(player, "pivot"), "Main Camera GP", typeof(Camera));
		foreach (Type t in more) cam.AddComponent(t);
		return cam;
	}

	// The map's picture and the player's mark on it.
	protected static Mapa AddMapa(GameObject go)
	{
		Mapa mapa = go.AddComponent<Mapa>();
		mapa.mapa = new GameObject("mapaTex").AddComponent<GUITexture>();
		mapa.hrac = new GameObject("hrac").AddComponent<GUITexture>();
		return mapa;
	}

	// The inventory's slot icon: a texture with the count label (child 0) and the wear bar (child 1, two parts).
	protected static GameObject ItemPrefab()
	{
		GameObject item = new GameObject("item", typeof(GUITexture), typeof(Animation));
		Child(item, "count", typeof(GUIText), typeof(UpdateText));
		GameObject bar = Child(item, "bar", typeof(Bar));
		Child(bar, "back");
		Child(bar, "front");
		return EngineHost.MakePrefab(item);
	}

	// The crafting screen's pet, experience and level labels.
	protected static GameObject CraftingPrefab()
	{
		GameObject crafting = new GameObject("craftingInventory");
		foreach (string n in new[] { "w_pet", "expGP", "level" })
			Child(crafting, n, typeof(GUITexture), typeof(GUIText), typeof(UpdateText));
		return EngineHost.MakePrefab(crafting);
	}

	// The animated limbs of the player's body that CamAnimation moves.
	protected static CamAnimation Limbs(CamAnimation a)
	{
		foreach (string n in new[] { "nohaL", "nohaP", "rukaL", "rukaP", "trup" })
			Scenes.Set(a, n, Child(a.gameObject, n, typeof(Animation)));
		return a;
	}

	// The generators that GameState saves.
	protected static readonly Type[] generators = { typeof(MobGenerator), typeof(FishGenerator), typeof(EnemyGenerator), typeof(VillagerGenerator), typeof(SharkGenerator), typeof(EagleGenerator), typeof(SpiderMotherGenerator), typeof(Trader16Generator), typeof(ScorpionMotherGenerator), typeof(VillagerOGenerator), typeof(Trader18Generator), typeof(AztecGenerator), typeof(ZachodarGen), typeof(XavierGenerator), typeof(BoatGenerator) };

	protected static object Get(object o, string field) =>
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

	protected static Item[] Items(Inventory inv) => (Item[])Get(inv, "items");

	// An inventory slot as "name" + "x" + count, or "-".
	protected static string Slot(Inventory inv, int i) => Items(inv)[i].block ? Items(inv)[i].block.name + "x" + Items(inv)[i].count : "-";

	// An achievement set on the local Steam.
	protected static bool Achieved(string name) => Steamworks.SteamUserStats.GetAchievement(name, out bool done) && done;

	// A pointer click on the active object name (or on the object named name whole, as the file
	// browser's rows, named after their paths), then a frame.
	protected static void Click(string name)
	{
		GameObject go = GameObject.Find(name) ?? Array.Find(Object.FindObjectsOfType<GameObject>(), g => g.name == name);
		Assert.True(go != null, name);
		EngineHost.Click(go);
		EngineHost.Step();
	}

	// A new survival game from the main menu, its intro skipped, played until the player stands.
	protected static GameObject NewSurvivalGame()
	{
		Click("btn_survival");
		Click("btn_new_survival");
		Press(KeyCode.Escape); // skips the intro
		return Play();
	}

	// The pause menu's save, then back to the main menu.
	protected static void SaveToMainMenu()
	{
		Press(KeyCode.Escape);
		Click("btn_save");
		Click("btn_main_menu");
		EngineHost.Step(2);
	}

	// Frames until the game scene has built its map and placed the player.
	protected static GameObject Play()
	{
		for (int i = 0; i < 3000 && (SceneManager.GetActiveScene().name != "Game" || GameInitializer.generatingMap); i++)
			EngineHost.Step();
		Assert.False(GameInitializer.generatingMap);
		EngineHost.Step(10);
		return GameObject.Find("Player");
	}

	// Puts the player's feet at feet, turned toward target, the head (MouseLook's pivot) pitched to it.
	protected static void Aim(GameObject player, Vector3 feet, Vector3 target)
	{
		GameObject hlava = player.GetComponent<Builder>().hlava;
		player.transform.position = feet;
		Vector3 d = target - hlava.transform.position;
		player.transform.rotation = Quaternion.LookRotation(new Vector3(d.x, 0f, d.z));
		hlava.transform.localEulerAngles = new Vector3((float)Math.Atan2(-d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg, 0f, 0f);
	}

	// Holds the attack key until the block at pos is gone (at most frames); gives the frames taken.
	protected static int Dig(Vector3i pos, int frames = 600)
	{
		KeyCode attack = new SettingsSave().destroyAttack;
		Input.SetKey(attack, true);
		int n = 0;
		while (!Map.instance.GetBlock(pos).IsEmpty() && n < frames) { EngineHost.Step(); n++; }
		Input.SetKey(attack, false);
		EngineHost.Step();
		return n;
	}

	// A key held for frames, then let go.
	protected static void Press(KeyCode key, int frames = 1)
	{
		Input.SetKey(key, true);
		EngineHost.Step(frames);
		Input.SetKey(key, false);
		EngineHost.Step();
	}
}

// The host's "Game" scene (host/GameScene.cs), loaded as the menu's loader leaves it: the block
// catalogue and the map kept over the scene load. The island is small: a sand shore at height 20
// from x 85 to 100 and z 230 to 245 about the survival start (89, 21, 237), the sea (water up to
// height 20) west of it; slot 6 on island 0, which spawns no animals or night waves.
public abstract class HostGameTest : GameTest
{
	protected GameObject player;
	protected Builder builder;
	protected Inventory inv;
	protected Map map;

	protected HostGameTest()
	{
		GameManager.survival = true;
		GameManager.slot = "6";
		GameManager.islandPos = new Vector2i(3, 4);
		Scenes.Register();
	}

	public override void Dispose()
	{
		Cursor.visible = true;
		base.Dispose();
	}

	protected static Block B(string name) => BlockSet.instance.FindBlock(name);

	// The scene with the inventory that the slot's save gives (and what else the menu's loader
	// sets up), frames until the player stands.
	protected void LoadGame(string items = "")
	{
		Prefs.SetString((GameManager.survival ? "InventorySlot" : "InventoryCreativeSlot") + GameManager.slot, items);
		Load();
	}

	// A new session of the same slot (the game's GameInitializer lets the map go with the scene,
	// the loader makes it anew): the prefs are read back from storage and the island loads again.
	protected void Reload()
	{
		EngineHost.Reset();
		Inventory.instances.Clear();
		Scenes.Register();
		Load();
	}

	void Load()
	{
		SmallCubeCollision.idgroup = new System.Collections.Generic.List<int>();
		MapBuilder.textureOfWater = MapBuilder.CreateWaterTexture();
		BlockSet set = UnityEngine.Object.Instantiate(Blocks.Prefab);
		set.name = "BlockSet";
		UnityEngine.Object.DontDestroyOnLoad(set);
		// The main menu's "Map" object, with its light maps.
		GameObject mapObject = new GameObject("Map", typeof(SunLightmap), typeof(GlowLightmap));
		map = Map.Create();
		for (int x = 75; x <= 100; x++)
			for (int z = 230; z <= 245; z++)
				for (int y = 16; y <= 20; y++)
					map.SetBlock(new Vector3i(x, y, z), new DataBlock(set.FindBlock(x < 85 ? "Water" : "Sand Block")));
		map.gameObject.AddComponent<RuntimeBuilder>().enabled = false;
		UnityEngine.Object.DontDestroyOnLoad(mapObject);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
		for (int i = 0; i < 200 && (GameObject.Find("Player") == null || GameInitializer.generatingMap); i++) EngineHost.Step();
		EngineHost.Step(5);
		player = GameObject.Find("Player");
		builder = player.GetComponent<Builder>();
		inv = player.GetComponent<Inventory>();
		Cursor.visible = false;
	}

	protected void Aim(Vector3 feet, Vector3 target) => Aim(player, feet, target);
}
