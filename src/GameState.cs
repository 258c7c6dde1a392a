/*
 * Runs one scene's game-state controller. It pauses and resumes the game, shows a second modal
 * menu, tears down the voxel map, saves the current island, and drives sleeping. Pause state lives
 * in the static flags PAUSE and PAUSE2. The IsPause setter keeps PAUSE, Time.timeScale and the
 * cursor lock in step, and Pause/Resume add the menu and HUD changes on top. Save first exports
 * map chunks to .sf files under persistentDataPath, then writes many Prefs keys, then runs the
 * platform save and a leaderboard upload. SaveSector uses it for island crossings, followed by
 * ClearAll and a scene load. Sleep sets a countdown that Update decrements, and it changes the sky
 * module's time compression.
 */
using System;
using System.Globalization;
using Sony.NP;
using UnityEngine;

/// <summary>
/// Static fields below keep their values across scene loads, which is why Start resets several of
/// them.
/// </summary>
public class GameState : MonoBehaviour
{
	/// <summary>
	/// Plain pause flag. Writing it through IsPause keeps time scale and cursor consistent; only
	/// Start writes it directly.
	/// </summary>
	public static bool PAUSE = false;

	/// <summary>
	/// True while menu2 is shown. Pause, Resume and the key handling in Update all do nothing while
	/// it holds. Only Start and HideMenu2 clear it.
	/// </summary>
	public static bool PAUSE2;

	public GameObject pleasewait;

	public GameObject pw;

	public GameObject menu;

	public GameObject menu2;

	public SwitchMenu switchMenu;

	public GameObject btnRain;

	public GameObject sipka;

	public GUITexture sleepTexture;

	public GUIText sleepText;

	private GameObject sleepSound;

	public GameObject connectionLost;

	public GameObject trader;

	public GameObject blackPW;

	public static bool showSave;

	public static bool showControls;

	public static bool showControls2;

	public static bool showControls3;

	public static bool showOptions;

	public static bool showOptions2;

	public static bool showOptions3;

	public static bool showGuide;

	public static bool savnute = false;

	private bool availability;

	private bool scale;

	public static bool loadscreenon;

	/// <summary>
	/// Index 0 is "Player" in single player or "Player1" in split-screen; index 1 is "Player2".
	/// Update reads index 1 only when GameManager.mpl is set.
	/// </summary>
	private GameObject[] player;

	/// <summary>
	/// -1 means no player has paused. In split-screen Pause puts the menu on layer 9 - pausedPlId,
	/// so id 1 gives layer 8. Resume sets it back to -1.
	/// </summary>
	public static int pausedPlId;

	/// <summary>
	/// Written per creative slot by Save under the key "flatTerrain" + slot.
	/// </summary>
	public static int flatTerrain;

	private GameObject go;

	private Camera cam;

	public NP_Ranking SaveRank;

	public GameObject gamepadDisconectBox;

	private static GameState _instance;

	public static bool sleep;

	/// <summary>
	/// Real seconds of sleep left. Sleep sets it to time / 40, Update subtracts Time.deltaTime, and
	/// sleep ends once it drops below zero.
	/// </summary>
	private float sleepTimer;

	/// <summary>
	/// Position passed to the most recent two-argument Sleep call; TestSleepPos compares against
	/// it.
	/// </summary>
	private Vector3i sleepPos = Vector3i.zero;

	/// <summary>
	/// Looked up lazily with FindObjectOfType on first use, or again after the cached object is
	/// destroyed; it is null if no GameState exists in the scene.
	/// </summary>
	public static GameState instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameState>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Pausing sets time scale 0 and shows and unlocks the cursor. Unpausing sets time scale 1 and
	/// hides and locks it. The setter does not look at PAUSE2.
	/// </summary>
	public static bool IsPause
	{
		get
		{
			return PAUSE;
		}
		set
		{
			if (value)
			{
				PAUSE = true;
				Time.timeScale = 0f;
				SetCursor(true);
			}
			else
			{
				PAUSE = false;
				Time.timeScale = 1f;
				SetCursor(false);
			}
		}
	}

	public static bool IsPlaying
	{
		get
		{
			return !IsPause;
		}
		set
		{
			IsPause = !value;
		}
	}

	/// <summary>
	/// Assigning IsPlaying after clearing the flags still runs the setter, restoring time scale 1
	/// and a locked cursor even if the previous scene left the game frozen.
	/// </summary>
	private void Start()
	{
		sleep = false;
		pausedPlId = -1;
		PAUSE = (PAUSE2 = false);
		IsPlaying = true;
		loadscreenon = false;
		menu.SetActive(false);
		menu2.SetActive(false);
		player = new GameObject[2];
		// The player object is named differently in split-screen, so the lookup follows
		// GameManager.mpl.
		player[0] = GameObject.Find((!GameManager.mpl) ? "Player" : "Player1");
		player[1] = GameObject.Find("Player2");
		// Only creative mode creates this extra camera. It is disabled and hidden from the
		// hierarchy, and its settings are applied through GetComponent on the new object.
		if (!GameManager.survival)
		{
			go = new GameObject("ScreenShotCamera");
			go.hideFlags = HideFlags.HideAndDontSave;
			cam = go.gameObject.AddComponent<Camera>();
			go.GetComponent<Camera>().enabled = false;
			go.GetComponent<Camera>().farClipPlane = 115f;
			go.GetComponent<Camera>().nearClipPlane = 0.01f;
			go.GetComponent<Camera>().depth = -1f;
			go.GetComponent<Camera>().backgroundColor = Color.black;
		}
	}

	/// <summary>
	/// On regaining focus while paused, the visible, unlocked cursor is applied again. This is
	/// skipped during map generation or when the player is dead.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		if (focus && !GameInitializer.generatingMap && !Inventory.instance.dead && IsPause)
		{
			SetCursor(true);
		}
	}

	/// <summary>
	/// When the application is suspended during play, the game goes through Pause so the pause menu
	/// is up on return.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus && !GameInitializer.generatingMap && !Inventory.instance.dead && !IsPause)
		{
			Pause();
		}
	}

	/// <summary>
	/// Map generation blocks everything, including the sleep countdown. The countdown runs before
	/// the death and PAUSE2 checks, so sleep still ends in those states.
	/// </summary>
	private void Update()
	{
		if (GameInitializer.generatingMap)
		{
			return;
		}
		if (sleep)
		{
			sleepTimer -= Time.deltaTime;
			if (sleepTimer < 0f)
			{
				// Sleep(0f) acts only when asleep, and here it always is, so this wakes the
				// player.
				Sleep(0f);
			}
		}
		if (player[0].GetComponent<Inventory>().dead || (GameManager.mpl && player[1].GetComponent<Inventory>().dead) || PAUSE2)
		{
			return;
		}
		// vypni is set before Pause because Pause hides the local inventory only when it is true.
		if (Options1.instance.Pause_KeyDown() && !SettingsMenu.settungsIsActive)
		{
			VypinacGUI.vypni = true;
			GameObject.Find("Main Camera GP").GetComponent<GUILayer>().enabled = true;
			Sound.Play(Sound.clip[30]);
			Pause();
		}
		// Survival-only help key: same path as the pause key, but it sets helpButton on the menu's
		// SwitchMenu before pausing.
		if (GameManager.survival && Options1.instance.Help_KeyDown() && !SettingsMenu.settungsIsActive)
		{
			VypinacGUI.vypni = true;
			GameObject.Find("Main Camera GP").GetComponent<GUILayer>().enabled = true;
			Sound.Play(Sound.clip[30]);
			menu.GetComponent<SwitchMenu>().helpButton = true;
			Pause();
		}
	}

	private static void SetCursor()
	{
		SetCursor(!Cursor.visible);
	}

	/// <summary>
	/// Lock follows visibility: a visible cursor is unlocked, a hidden one is locked.
	/// </summary>
	public static void SetCursor(bool visible)
	{
		Cursor.visible = visible;
		Screen.lockCursor = !Cursor.visible;
	}

	/// <summary>
	/// Does nothing if already paused or if menu2 holds the pause. IsPause is set first because the
	/// later SetActive and ShowLocalInventory calls read its new value.
	/// </summary>
	public void Pause()
	{
		if (PAUSE2 || IsPause)
		{
			return;
		}
		IsPause = true;
		GameObject cameraUI = GameObject.Find("CameraUI");
		if ((bool)cameraUI)
		{
			cameraUI.GetComponent<Camera>().cullingMask = 32;
		}
		// Single player uses layer 0. In split-screen, pausedPlId 2 gives layer 7, and the default
		// -1 gives layer 10.
		SetLayer(menu, (!GameManager.mpl) ? 0 : (9 - pausedPlId));
		if (!GameManager.mpl)
		{
			GameObject.Find("Player").GetComponent<Inventory>().OpenCrafting(-1);
		}
		menu.SetActive(IsPause);
		if (!GameManager.mpl)
		{
			if (VypinacGUI.vypni)
			{
				GameObject.Find("Player").GetComponent<Inventory>().ShowLocalInventory(!IsPause);
			}
			ActiveBtn.Set("btn_inventory", !IsPause);
		}
		HintManager.DestroyHints();
		HintManager.DestroyHintsTV();
	}

	/// <summary>
	/// Unless the destroy/attack key is still held, Builder.PoPauzeVystrel runs before unpausing.
	/// The UI camera mask then returns to 32 or to 0 depending on Options1.GUIOn.
	/// </summary>
	public void Resume()
	{
		if (PAUSE2 || !IsPause)
		{
			return;
		}
		if (!Options1.instance.DestroyAttack_Key())
		{
			Builder.instance.PoPauzeVystrel();
		}
		IsPause = false;
		GameObject cameraUI = GameObject.Find("CameraUI");
		if ((bool)cameraUI)
		{
			cameraUI.GetComponent<Camera>().cullingMask = (Options1.instance.GUIOn ? 32 : 0);
		}
		pausedPlId = -1;
		menu.SetActive(IsPause);
		if (!GameManager.mpl)
		{
			if (VypinacGUI.vypni)
			{
				GameObject.Find("Player").GetComponent<Inventory>().ShowLocalInventory(!IsPause);
			}
			ActiveBtn.Set("btn_inventory", !IsPause);
		}
		HintManager.DestroyHints();
		HintManager.DestroyHintsTV();
	}

	/// <summary>
	/// The map is cleared before the scene change. Time scale and both sound pitches are reset, and
	/// the cursor is shown, since a pause may have left them changed.
	/// </summary>
	public void MainMenu()
	{
		ClearAll();
		if (GameManager.demo)
		{
			MenuManager.ClearTmpPrefs();
			DemoTimer.SaveTime();
			SaveWiiU.Save();
		}
		Time.timeScale = 1f;
		Sound.pitch = (Sound.pitchtv = 1f);
		SetCursor(true);
		Application.LoadLevel("Main Menu");
	}

	/// <summary>
	/// Tears the map down in dependency order: map contents and chunks first, then the Map
	/// component, block set, lightmaps, and finally the "Map" object. Lightmap chunk arrays are
	/// emptied before their owners are destroyed.
	/// </summary>
	public void ClearAll()
	{
		MapBuilder.Clear(Map.instance);
		for (int i = 0; i < Map.instance.grid.chunks.Length; i++)
		{
			Map.instance.grid.chunks[i] = null;
		}
		int childCount = Map.instance.gameObject.transform.childCount;
		// DestroyImmediate removes a child at once and shifts the rest down, so index 0 is
		// destroyed childCount times; GetChild(j) would skip every second child.
		for (int j = 0; j < childCount; j++)
		{
			UnityEngine.Object.DestroyImmediate(Map.instance.gameObject.transform.GetChild(0).gameObject);
		}
		UnityEngine.Object.DestroyImmediate(Map.instance);
		Array.Clear(BlockSet.blockArray, 0, BlockSet.blockArray.Length);
		BlockSet.instance.RemoveAll();
		Array.Clear(GlowLightmap.instance.lightmap.chunks, 0, GlowLightmap.instance.lightmap.chunks.Length);
		Array.Clear(SunLightmap.instance.lightmap.chunks, 0, SunLightmap.instance.lightmap.chunks.Length);
		for (int k = 0; k < SunLightmap.instance.lightmap.chunks.Length; k++)
		{
			SunLightmap.instance.lightmap.chunks[k] = null;
		}
		for (int l = 0; l < GlowLightmap.instance.lightmap.chunks.Length; l++)
		{
			GlowLightmap.instance.lightmap.chunks[l] = null;
		}
		UnityEngine.Object.DestroyImmediate(SunLightmap.instance);
		UnityEngine.Object.DestroyImmediate(GlowLightmap.instance);
		UnityEngine.Object.DestroyImmediate(GameObject.Find("Map"));
		print("Clear Island Map !");
		savnute = true;
	}

	/// <summary>
	/// Opens the second menu as a hard pause. PAUSE2 and IsPause are set together so Pause, Resume
	/// and the key handling stay locked out. It assumes a single-player "Player" object and
	/// disables both the inventory and pause buttons.
	/// </summary>
	public void ShowMenu2()
	{
		UnityEngine.Object.FindObjectOfType<Builder>().PoPauzeVystrel();
		Time.timeScale = 0f;
		PAUSE2 = (IsPause = true);
		// The question content on menu2's first grandchild is prepared before the menu becomes
		// visible.
		menu2.transform.GetChild(0).GetChild(0).GetComponent<SetTexQuestion>()
			.Set();
		menu2.SetActive(IsPause);
		GameObject.Find("Player").GetComponent<Inventory>().OpenCrafting(-1);
		if (VypinacGUI.vypni)
		{
			GameObject.Find("Player").GetComponent<Inventory>().ShowLocalInventory(false);
		}
		ActiveBtn.Set("btn_inventory", false);
		ActiveBtn.Set("btn_pause", false);
		HintManager.DestroyHints();
		HintManager.DestroyHintsTV();
	}

	/// <summary>
	/// PAUSE2 is cleared and play resumes through IsPlaying, which also relocks the cursor. The
	/// inventory and pause buttons come back, and SectorLoader.traverse is reset.
	/// </summary>
	public void HideMenu2()
	{
		Time.timeScale = 1f;
		PAUSE2 = false;
		IsPlaying = true;
		menu2.SetActive(false);
		if (VypinacGUI.vypni)
		{
			GameObject.Find("Player").GetComponent<Inventory>().ShowLocalInventory(true);
		}
		ActiveBtn.Set("btn_inventory", true);
		ActiveBtn.Set("btn_pause", true);
		SectorLoader.traverse = false;
	}

	/// <summary>
	/// Moves the player to a neighbouring island in the direction GameManager.dir. It stores the
	/// arrival pose, saves the island being left, then clears the map and loads the sector scene.
	/// ClearAll must follow Save, because Save reads the map and scene objects.
	/// </summary>
	public void SaveSector()
	{
		GameManager.prechod = true;
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		GameManager.prechodRot = playerObject.transform.eulerAngles;
		Vector3 vector = playerObject.transform.position - playerObject.transform.root.position;
		Inventory inventory = UnityEngine.Object.FindObjectOfType<Inventory>();
		// Crafting page 15 is unlocked when leaving in direction "u", provided pages 12 and 14 are
		// already unlocked and 15 is not.
		if (!inventory.craftingScreen.IsPageUnlocked(15) && inventory.craftingScreen.IsPageUnlocked(12) && inventory.craftingScreen.IsPageUnlocked(14) && GameManager.dir == "u")
		{
			inventory.craftingScreen.SetPageUnlocked(15);
		}
		// The arrival point sits 6.5 units inside the opposite edge, keeping height and the other
		// axis. For example, with Map.size 128, leaving via "l" arrives at x = 121.5, and leaving
		// via "r" arrives at x = 6.5.
		if (GameManager.dir == "l")
		{
			GameManager.prechodPos = new Vector3(Map.size - 0.5f - 6f, playerObject.transform.position.y, playerObject.transform.position.z);
		}
		else if (GameManager.dir == "r")
		{
			GameManager.prechodPos = new Vector3(0.5f + 6f, playerObject.transform.position.y, playerObject.transform.position.z);
		}
		else if (GameManager.dir == "d")
		{
			GameManager.prechodPos = new Vector3(playerObject.transform.position.x, playerObject.transform.position.y, Map.size - 0.5f - 6f);
		}
		else if (GameManager.dir == "u")
		{
			GameManager.prechodPos = new Vector3(playerObject.transform.position.x, playerObject.transform.position.y, 0.5f + 6f);
		}
		// The slot name is x followed by y with no separator, so island (2, 3) saves as "23".
		Save(GameManager.islandPos.x.ToString() + GameManager.islandPos.y.ToString(), GameManager.dir);
		ClearAll();
		Time.timeScale = 1f;
		Sound.pitch = (Sound.pitchtv = 1f);
		Application.LoadLevel("Survival Sector");
		SectorLoader.traverse = false;
	}

	/// <summary>
	/// Writes one save. An empty dir saves the current slot; "l", "r", "d" or "u" saves an island
	/// crossing. Island data is keyed by slot, and player data follows the comments inside. In
	/// non-survival mode a separate creative branch writes only per-slot keys with no temporary
	/// prefix.
	/// </summary>
	public void Save(string slot, string dir)
	{
		Console.WriteLine("-------------saveslot " + slot + " GameManagerSlot " + GameManager.slot);
		Console.WriteLine("Application.persistentDataPath: " + Application.persistentDataPath);
		string destSlot = string.Empty;
		int destX = 0;
		int destY = 0;
		string tempPrefix = string.Empty;
		// A non-empty dir means an island crossing. destSlot then names the destination island
		// using the same concatenation, for example x 2, y 3, "r" gives "24". tempPrefix "T" marks
		// every key written in this mode as temporary.
		if (dir != string.Empty)
		{
			// "l" and "r" change y by -1 and +1; "d" and "u" change x by +1 and -1.
			if (dir == "l")
			{
				destX = GameManager.islandPos.x;
				destY = GameManager.islandPos.y - 1;
			}
			else if (dir == "r")
			{
				destX = GameManager.islandPos.x;
				destY = GameManager.islandPos.y + 1;
			}
			else if (dir == "d")
			{
				destX = GameManager.islandPos.x + 1;
				destY = GameManager.islandPos.y;
			}
			else if (dir == "u")
			{
				destX = GameManager.islandPos.x - 1;
				destY = GameManager.islandPos.y;
			}
			destSlot = destX + "" + destY;
			tempPrefix = "T";
		}
		// The file name uses MapSaver.id as it stands after each Export call. The loop also writes
		// the chunk from the final call that returns false. The last id is then stored under the
		// IdSlot key.
		MapSaver.id = -1;
		bool moreChunks = true;
		byte[] chunk = null;
		while (moreChunks)
		{
			moreChunks = MapSaver.Export(out chunk);
			// For example, a survival crossing from slot "23" writes files named
			// playerID_CL_S_T23_<id>.sf.
			System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + GameManager.playerID + "_CL_" + ((!GameManager.survival) ? "C_" : "S_") + tempPrefix + slot + "_" + MapSaver.id + ".sf", chunk);
			chunk = null;
		}
		Prefs.SetInt("Save" + ((!GameManager.survival) ? "Creative" : "Survival") + "IdSlot" + tempPrefix + slot, MapSaver.id);
		// Read before the date is overwritten, preferring the "T" date key and falling back to the
		// plain one, then to empty. It is restored below if the platform save fails.
		string previousDate = Prefs.GetString("Save" + ((!GameManager.survival) ? "Creative" : "Survival") + "DateSlotT" + ((!(destSlot == string.Empty)) ? destSlot : slot), Prefs.GetString("Save" + ((!GameManager.survival) ? "Creative" : "Survival") + "DateSlot" + ((!(destSlot == string.Empty)) ? destSlot : slot), string.Empty));
		Prefs.SetString("Save" + ((!GameManager.survival) ? "Creative" : "Survival") + "DateSlot" + tempPrefix + ((!(destSlot == string.Empty)) ? destSlot : slot), DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
		// Position and view angles are stored only on a normal save. A crossing relies on
		// GameManager.prechodPos, which SaveSector has already set.
		if (destSlot == string.Empty)
		{
			Vector3 position = GameObject.FindGameObjectWithTag("Player").transform.position;
			Prefs.SetFloat("PosX" + ((!GameManager.survival) ? "Creative" : "Survival") + "Slot" + tempPrefix + slot, position.x);
			Prefs.SetFloat("PosY" + ((!GameManager.survival) ? "Creative" : "Survival") + "Slot" + tempPrefix + slot, position.y);
			Prefs.SetFloat("PosZ" + ((!GameManager.survival) ? "Creative" : "Survival") + "Slot" + tempPrefix + slot, position.z);
			Prefs.SetFloat("RotY" + ((!GameManager.survival) ? "Creative" : "Survival") + "Slot" + tempPrefix + slot, GameObject.FindGameObjectWithTag("Player").transform.eulerAngles.y);
			// Pitch is taken from the local rotation of the main camera's parent; yaw comes from
			// the player object.
			Prefs.SetFloat("RotX" + ((!GameManager.survival) ? "Creative" : "Survival") + "Slot" + tempPrefix + slot, GameObject.Find("Main Camera GP").transform.parent.localRotation.eulerAngles.x);
		}
		Prefs.SetString("Time" + ((!GameManager.survival) ? "Creative" : "Survival") + "Slot" + tempPrefix + ((!(destSlot == string.Empty)) ? destSlot : slot), TenkokuWeatherControl.instance.GetTenkokuTime());
		Prefs.SetString("Weather" + ((!GameManager.survival) ? "Creative" : "Survival") + "Slot" + tempPrefix + ((!(destSlot == string.Empty)) ? destSlot : slot), TenkokuWeatherControl.instance.GetTenkokuWeather());
		Debug.Log("cas pre ulozenie " + TenkokuWeatherControl.instance.GetTenkokuTime());
		if (GameManager.survival)
		{
			// Chest data uses the format built by GetChests.
			Prefs.SetString("ChestsSlot" + tempPrefix + slot, GetChests());
			// If the destination's stored day differs from today, its enemy list and count are
			// dropped. The default argument equals today, so a destination with no DaySlot key
			// keeps its keys.
			if (destSlot != string.Empty && Prefs.GetInt("DaySlot" + tempPrefix + destSlot, TenkokuWeatherControl.instance.GetTenkokuDay()) != TenkokuWeatherControl.instance.GetTenkokuDay())
			{
				Prefs.DeleteKey("EnemiesSlot" + tempPrefix + destSlot);
				Prefs.DeleteKey("PocetKanibalov" + tempPrefix + destSlot);
			}
			Prefs.SetInt("DaySlot" + tempPrefix + slot, TenkokuWeatherControl.instance.GetTenkokuDay());
			if (destSlot != string.Empty)
			{
				Prefs.SetInt("DaySlot" + tempPrefix + destSlot, TenkokuWeatherControl.instance.GetTenkokuDay());
			}
			// Keys using destSlot instead of slot belong to the player and travel with them to the
			// destination island. Keys using slot describe the island being left.
			Prefs.SetString("InventorySlot" + tempPrefix + ((!(destSlot == string.Empty)) ? destSlot : slot), UnityEngine.Object.FindObjectOfType<Inventory>().GetInventory(true));
			Prefs.SetInt("BagSlot" + tempPrefix + ((!(destSlot == string.Empty)) ? destSlot : slot), UnityEngine.Object.FindObjectOfType<Inventory>().GetBags());
			Prefs.SetFloat("StatsHPSlot" + tempPrefix + ((!(destSlot == string.Empty)) ? destSlot : slot), UnityEngine.Object.FindObjectOfType<Stats>().GetHP());
			Prefs.SetInt("StatsMealSlot" + tempPrefix + ((!(destSlot == string.Empty)) ? destSlot : slot), UnityEngine.Object.FindObjectOfType<Stats>().GetMeal());
			Prefs.SetInt("StatsWaterSlot" + tempPrefix + ((!(destSlot == string.Empty)) ? destSlot : slot), UnityEngine.Object.FindObjectOfType<Stats>().GetWater());
			Prefs.SetInt("StatsOxySlot" + tempPrefix + ((!(destSlot == string.Empty)) ? destSlot : slot), UnityEngine.Object.FindObjectOfType<Stats>().GetOxy());
			Prefs.SetString("MobsSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<MobGenerator>().GetMobs());
			Prefs.SetInt("Jelly" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<FishGenerator>().GetJelly());
			Prefs.SetString("PetSlot" + tempPrefix + ((!(destSlot == string.Empty)) ? destSlot : slot), UnityEngine.Object.FindObjectOfType<MobGenerator>().GetPet(dir));
			Prefs.SetString("EnemiesSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<EnemyGenerator>().GetEnemies());
			Prefs.SetString("VillagerSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<VillagerGenerator>().GetEnemies());
			Prefs.SetString("SharksSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<SharkGenerator>().GetSharks());
			Prefs.SetString("FishesSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<FishGenerator>().GetFishes());
			Prefs.SetString("EaglesSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<EagleGenerator>().GetEagles());
			Prefs.SetString("SpidersSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<SpiderMotherGenerator>().GetSpiderMothers());
			Prefs.SetInt("PocetKanibalov" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<EnemyGenerator>().GetPocet());
			Prefs.SetString("Trader15sSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<Trader16Generator>().GetTraders());
			Prefs.SetString("ScorpionsSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<ScorpionMotherGenerator>().GetScorpionMothers());
			Prefs.SetString("Villager24sSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<VillagerOGenerator>().GetTraders());
			Prefs.SetString("Trader18sSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<Trader18Generator>().GetTraders());
			Prefs.SetString("AztecSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<AztecGenerator>().GetEnemies());
			Prefs.SetString("Zachod" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<ZachodarGen>().GetZachod());
			Prefs.SetString("XavierSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<XavierGenerator>().GetXaviers());
			Prefs.SetString("BoatsSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<BoatGenerator>().GetBoats());
			// The single boat entry goes with the player, while the boat list stays with the
			// island.
			Prefs.SetString("BoatSlot" + tempPrefix + ((!(destSlot == string.Empty)) ? destSlot : slot), UnityEngine.Object.FindObjectOfType<BoatGenerator>().GetBoat(dir));
			// An empty string is stored when no FloatingChest exists in the scene.
			Prefs.SetString("FloatingChestSlot" + tempPrefix + slot, (!(UnityEngine.Object.FindObjectOfType<FloatingChest>() == null)) ? UnityEngine.Object.FindObjectOfType<FloatingChest>().GetData() : string.Empty);
			Prefs.SetInt("IslandSlotx" + tempPrefix + slot, GameManager.islandPos.x);
			Prefs.SetInt("IslandSloty" + tempPrefix + slot, GameManager.islandPos.y);
			// A crossing also records the destination's coordinates under the destination slot.
			if (destSlot != string.Empty)
			{
				Prefs.SetInt("IslandSlotx" + tempPrefix + destSlot, destX);
				Prefs.SetInt("IslandSloty" + tempPrefix + destSlot, destY);
			}
			else if (!GameManager.mpl)
			{
				// Score and day count are written only on a normal save, not in split-screen. The
				// leaderboard upload below reads them back.
				Prefs.SetInt("Score", UnityEngine.Object.FindObjectOfType<Level>().GetScore());
				Prefs.SetInt("Param", UnityEngine.Object.FindObjectOfType<DayNight>().GetDays());
			}
			trader.GetComponent<Trader>().Save(tempPrefix);
			Prefs.SetString("Hints", UnityEngine.Object.FindObjectOfType<HintManager>().GetHints());
			// Mapa.Save gets true exactly when this is a crossing save.
			UnityEngine.Object.FindObjectOfType<Mapa>().Save(tempPrefix.Length > 0);
			UnityEngine.Object.FindObjectOfType<Statistika>().SaveStatistika();
			UnityEngine.Object.FindObjectOfType<Level>().Save();
			player[0].GetComponent<CharacterMotor>().SaveStartPosition();
			Prefs.SetString("ZalievacSlot" + tempPrefix + slot, UnityEngine.Object.FindObjectOfType<Zalievac>().GetList());
			Prefs.SetInt("LastSelectedItemSlot" + tempPrefix + ((!(destSlot == string.Empty)) ? destSlot : slot), UnityEngine.Object.FindObjectOfType<Inventory>().GetLastSelectedItem());
			UnityEngine.Object.FindObjectOfType<Inventory>().craftingScreen.SaveCraftAray();
		}
		else
		{
			// Creative saves also regenerate the PNG map and store a screenshot, both keyed by
			// slot.
			Prefs.SetInt("flatTerrain" + slot, flatTerrain);
			UnityEngine.Object.FindObjectOfType<GeneratePngMap>().GenerateAndSave(slot);
			ScreenShot(slot);
			Prefs.SetInt("pocetTNT" + slot, Inventory.pocetTNT);
			Prefs.SetInt("pocetBoat" + slot, Inventory.pocetBoat);
			Prefs.SetInt("pocetAnimalsCretive" + slot, Inventory.pocetAnimalsCretive);
			Prefs.SetInt("pocetSpawn" + slot, Inventory.pocetSpawn);
			Prefs.SetInt("pocetSpawnGP" + slot, Inventory.pocetSpawnGP);
			Prefs.SetInt("pocetSpawnTV" + slot, Inventory.pocetSpawnTV);
			Prefs.SetInt("dskeyold" + slot, 1);
			Prefs.SetString("MobsCreativeSlot" + slot, UnityEngine.Object.FindObjectOfType<MobGenerator>().GetMobsCreative());
			Prefs.SetString("ZalievacCreativeSlot" + slot, UnityEngine.Object.FindObjectOfType<Zalievac>().GetList());
			Prefs.SetString("InventoryCreativeSlot" + slot, UnityEngine.Object.FindObjectOfType<Inventory>().GetInventory(false));
			Prefs.SetString("BoatsCreativeSlot" + slot, UnityEngine.Object.FindObjectOfType<BoatGenerator>().GetBoats());
			Prefs.SetString("BoatCreativeSlot" + slot, UnityEngine.Object.FindObjectOfType<BoatGenerator>().GetBoat(dir));
			Prefs.SetInt("isWater" + slot, IslandGenerator.wantWater ? 1 : 0);
			Prefs.SetFloat("levelOfwater" + slot, IslandGenerator.levelOfWater);
		}
		// Only a normal save calls MenuManager.ConvertTempTSlotsToTempSlots.
		if (destSlot == string.Empty)
		{
			MenuManager.ConvertTempTSlotsToTempSlots();
		}
		// The platform save runs only when dir is empty. If it returns false, the date key gets
		// back its value from before this call.
		if (dir == string.Empty && !SaveWiiU.Save())
		{
			Prefs.SetString("Save" + ((!GameManager.survival) ? "Creative" : "Survival") + "DateSlot" + tempPrefix + ((!(destSlot == string.Empty)) ? destSlot : slot), previousDate);
		}
		// Uploads when signed in to PSN and no registration is pending. The comment string is "0"
		// or "1000000" followed by Param, chosen by CheaterTest < 2. For example, CheaterTest 0
		// and Param 12 give "012", while CheaterTest 2 gives "100000012".
		availability = User.IsSignedInPSN;
		if (availability && !Ranking.RegisterScoreIsBusy())
		{
			ErrorHandler(Ranking.RegisterScore(0, Convert.ToUInt64(Prefs.GetInt("Score", 0)), ((Prefs.GetInt("CheaterTest", 0) < 2) ? "0" : "1000000") + Prefs.GetInt("Param", 1)));
			Console.WriteLine("Uz som uploadol.");
		}
		if (tempPrefix == string.Empty)
		{
			// The please-wait object is hidden only on normal saves, not crossings.
			pleasewait.SetActive(false);
		}
	}

	/// <summary>
	/// For a nonzero code, asks Ranking for its last error. If that error is nonzero, it logs the
	/// class, the code and the SCE code as eight hex digits, then returns that error. Otherwise the
	/// input code comes back unchanged.
	/// </summary>
	private ErrorCode ErrorHandler(ErrorCode errorCode = (ErrorCode)3)
	{
		if (errorCode != 0)
		{
			ResultCode resultCode = default(ResultCode);
			Ranking.GetLastError(out resultCode);
			if (resultCode.lastError != 0)
			{
				OnScreenLog.Add("Error: " + resultCode.className + ": " + resultCode.lastError + ", sce error 0x" + resultCode.lastErrorSCE.ToString("X8"));
				return resultCode.lastError;
			}
		}
		return errorCode;
	}

	/// <summary>
	/// Returns chests separated by ";", each as "x,y,z" cast to int, which truncates toward zero
	/// (-3.6 becomes -3). Each filled slot among the first 10 then adds ",index#name#count#hp" with
	/// hp in invariant culture, and the entry ends with "," and moja. With no chests the result is
	/// empty.
	/// </summary>
	public string GetChests()
	{
		string data = string.Empty;
		GameObject[] chests = GameObject.FindGameObjectsWithTag("chest");
		for (int i = 0; i < chests.Length; i++)
		{
			if (data != string.Empty)
			{
				data += ";";
			}
			data = data + (int)chests[i].transform.position.x + "," + (int)chests[i].transform.position.y + "," + (int)chests[i].transform.position.z;
			for (int j = 0; j < 10; j++)
			{
				if ((bool)chests[i].GetComponent<Chest>().items[j].block)
				{
					data = data + "," + j + "#" + chests[i].GetComponent<Chest>().items[j].block.name + "#" + chests[i].GetComponent<Chest>().items[j].count + "#" + chests[i].GetComponent<Chest>().items[j].hp.ToString(CultureInfo.InvariantCulture);
				}
			}
			data = data + "," + chests[i].GetComponent<Chest>().moja;
		}
		return data;
	}

	/// <summary>
	/// Sets the layer depth-first on the object and every descendant.
	/// </summary>
	private void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		int childCount = go.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			SetLayer(go.transform.GetChild(i).gameObject, layer);
		}
	}

	public void ShowBlackPW()
	{
		print("ShowBLackPW");
	}

	/// <summary>
	/// Renders the main camera once into a render texture one third of the screen size (1920x1080
	/// gives 640x360). The pixels are read while that texture is active, and the previous active
	/// texture is restored afterwards. The PNG is then stored as Base64 under "screenshot" + id.
	/// </summary>
	public void ScreenShot(string id)
	{
		int width = Screen.width / 3;
		int height = Screen.height / 3;
		Debug.Log("Screenshot size: " + width + "*" + height);
		Transform cameraTransform = GameObject.Find("Main Camera GP").transform;
		RenderTexture renderTexture = new RenderTexture(width, height, 1, RenderTextureFormat.Default, RenderTextureReadWrite.Default);
		cameraTransform.GetComponent<Camera>().targetTexture = renderTexture;
		RenderTexture active = RenderTexture.active;
		RenderTexture.active = cameraTransform.GetComponent<Camera>().targetTexture;
		cameraTransform.GetComponent<Camera>().Render();
		Texture2D texture2D = new Texture2D(cameraTransform.GetComponent<Camera>().targetTexture.width, cameraTransform.GetComponent<Camera>().targetTexture.height, TextureFormat.RGB24, false);
		texture2D.ReadPixels(new Rect(0f, 0f, cameraTransform.GetComponent<Camera>().targetTexture.width, cameraTransform.GetComponent<Camera>().targetTexture.height), 0, 0);
		RenderTexture.active = active;
		byte[] png = texture2D.EncodeToPNG();
		Debug.Log("Screenshot size: " + png.Length / 1024 + " kB");
		string value = Convert.ToBase64String(png);
		Prefs.SetString("screenshot" + id, value);
		if (GameManager.debug)
		{
			// Debug builds also write the PNG into the project's Resources/Save folder, named by
			// island ID.
			System.IO.File.WriteAllBytes(Application.dataPath + "/Resources/Save/Screenshot_" + GameManager.GetIslandID() + ".png", texture2D.EncodeToPNG());
		}
		UnityEngine.Object.Destroy(texture2D);
		png = null;
		value = null;
		UnityEngine.Object.Destroy(renderTexture);
		RenderTexture.active = null;
		// The camera's target is cleared so it renders to the screen again.
		cameraTransform.GetComponent<Camera>().targetTexture = null;
	}

	/// <summary>
	/// Wakes the player when the reported position equals the one given when sleep began.
	/// </summary>
	public void TestSleepPos(Vector3i pos)
	{
		if (pos == sleepPos)
		{
			Sleep(0f);
		}
	}

	/// <summary>
	/// Ignores time 0 while awake. Otherwise it forwards with position Vector3i.zero.
	/// </summary>
	public void Sleep(float time)
	{
		if (sleep || !(time == 0f))
		{
			Sleep(time, Vector3i.zero);
		}
	}

	/// <summary>
	/// Time 0 wakes the player, and does nothing if already awake. Any other time toggles sleep, so
	/// a nonzero call while asleep also wakes.
	/// </summary>
	public void Sleep(float time, Vector3i pos)
	{
		if (!sleep && time == 0f)
		{
			return;
		}
		if (time == 0f)
		{
			sleep = false;
		}
		else
		{
			sleep = !sleep;
		}
		sleepPos = pos;
		if (sleep)
		{
			// Sleep is refused, with hint 50, if any EnemyNight and then any MobAIOld reports
			// FollowMe.
			EnemyNight[] enemyNights = UnityEngine.Object.FindObjectsOfType<EnemyNight>();
			bool followed = false;
			foreach (EnemyNight enemyNight in enemyNights)
			{
				if (enemyNight.FollowMe())
				{
					followed = true;
					break;
				}
			}
			if (!followed)
			{
				MobAIOld[] mobAIOlds = UnityEngine.Object.FindObjectsOfType<MobAIOld>();
				foreach (MobAIOld mobAIOld in mobAIOlds)
				{
					if (mobAIOld.FollowMe())
					{
						followed = true;
						break;
					}
				}
			}
			if (followed)
			{
				sleep = false;
				UnityEngine.Object.FindObjectOfType<HintManager>().ShowHint(50);
				return;
			}
			// Time is in game minutes. For example, 480 gives 12 real seconds, and from game time
			// 1320 the wake time is (1320 + 480) % 1440 = 360, printed as 6:0.
			sleepTimer = time / 40f;
			float wakeUpTime = (UnityEngine.Object.FindObjectOfType<DayNight>().GetTime() + time) % 1440f;
			print("Zaciatok spanku, dlzka spanku " + sleepTimer + " s, do " + (int)wakeUpTime / 60 + ":" + (int)wakeUpTime % 60);
			GameObject.Find("Main Camera GP").GetComponent<CamMotionBlur>().Set(1f);
			Builder.hlavaTimer = 0f;
			UnityEngine.Object.FindObjectOfType<Builder>().NastavZvukyVelkeHlavy(true);
			sleepTexture.gameObject.SetActive(true);
			sleepText.gameObject.SetActive(true);
			Sound.Play(Sound.clip[251], 1f, true, out sleepSound);
			iTween.Stop(sleepTexture.gameObject);
			iTween.ColorTo(sleepTexture.gameObject, iTween.Hash("a", 0.6f, "time", 1f, "delay", 0.3f));
			iTween.ColorTo(sleepTexture.gameObject, iTween.Hash("r", 0f, "g", 0f, "b", 0f, "time", 1f, "delay", 1.3f));
			foreach (EnemyNight enemyNight in enemyNights)
			{
				// Each night enemy respawns after a random delay from 2 up to at most a quarter of
				// the sleep. A 12 s sleep gives 2 to 3 s; short sleeps cap the range at 2.5 s.
				enemyNight.gameObject.SendMessage("ReSpawnEnemy", UnityEngine.Random.Range(2f, Mathf.Max(2.5f, sleepTimer / 4f)), SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			print("Koniec spanku");
			// Night enemies are removed only when the timer ran out. An early wake, for example
			// through TestSleepPos, keeps them.
			if (sleepTimer <= 0f)
			{
				EnemyNight[] enemyNights = UnityEngine.Object.FindObjectsOfType<EnemyNight>();
				foreach (EnemyNight enemyNight in enemyNights)
				{
					UnityEngine.Object.Destroy(enemyNight.gameObject, UnityEngine.Random.Range(0f, 2f));
				}
			}
			// Looping is turned off so the sound finishes its current play instead of being cut.
			// The overlay fades to grey, then to transparent, and DisableSleepTexture runs when
			// the fade completes.
			sleepSound.GetComponent<AudioSource>().loop = false;
			sleepText.gameObject.SetActive(false);
			iTween.Stop(sleepTexture.gameObject);
			iTween.ColorTo(sleepTexture.gameObject, iTween.Hash("r", 0.5f, "g", 0.5f, "b", 0.5f, "time", 1f));
			iTween.ColorTo(sleepTexture.gameObject, iTween.Hash("a", 0f, "time", 1f, "delay", 1f, "oncomplete", "DisableSleepTexture", "oncompletetarget", base.gameObject));
		}
		// Time compression is 2400 while asleep and 60 when awake, a ratio of 40 that matches the
		// divisor used for sleepTimer.
		DayNight.tenkokuModule.timeCompression = (sleep ? 2400f : 60f);
	}

	/// <summary>
	/// Called by iTween when the wake fade completes. Blur is 0 above 20 HP, otherwise (20 - HP) /
	/// 40, so HP 10 gives 0.25 and HP 0 gives 0.5.
	/// </summary>
	public void DisableSleepTexture()
	{
		sleepTexture.gameObject.SetActive(false);
		float blur = ((!(UnityEngine.Object.FindObjectOfType<Stats>().HP <= 20f)) ? 0f : ((20f - UnityEngine.Object.FindObjectOfType<Stats>().HP) / 40f));
		GameObject.Find("Main Camera GP").GetComponent<CamMotionBlur>().Set(blur);
		UnityEngine.Object.FindObjectOfType<Builder>().NastavZvukyVelkeHlavy(false);
	}
}
