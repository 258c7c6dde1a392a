using Tenkoku.Core;
using UnityEngine;
using Xunit;

// The inventory jobs as the game joins them: the inventory key and the pointer on the 854x480 slot
// layout (Inventory.Update), the crafting grids, the furnace, chests and the trader. Builder's part
// (opening a table, furnace or chest at the crosshair) is taken by calling OpenCrafting as it does.
public class InventoryJobsTests : GameTest
{
	GameObject player;
	Inventory inv;
	BlockSet set;
	Trader trader;
	readonly KeyCode use = new SettingsSave().destroyAttack;

	public InventoryJobsTests()
	{
		GameManager.survival = true;
		GameManager.slot = "5";
		GameManager.islandPos = new Vector2i(3, 4);
		GameInitializer.generatingMap = false;
		Sound.clip = new AudioClip[256];
		Sound.sound_on = false;
		SmallCubeCollision.idgroup = new System.Collections.Generic.List<int>();
	}

	// Blank blocks b0..b419 (the place in the set is the id that the recipes use).
	static BlockSet MakeBlocks()
	{
		BlockSet s = new GameObject("BlockSet").AddComponent<BlockSet>();
		for (int i = 0; i < 420; i++)
		{
			string name = i == 114 ? "Chest" : i == 116 ? "Small Backpack" : i == 300 ? "Pearl" : i == 301 ? "Egg" : "b" + i;
			s.AddBlock(new CubeBlock { name = name, itemName = name, hp = 1, icon = new Texture2D(2, 2), bag = i == 116, ibaBuranie = i == 11 });
		}
		return s;
	}

	// The game scene's player with the inventory panels, and the objects the inventory finds.
	void Build(System.Action more = null)
	{
		EngineHost.Build(() =>
		{
			set = MakeBlocks();
			Map.Create();
			GameObject world = new GameObject("world");
			Options1 options = world.AddComponent<Options1>();
			options.daffaultSettings = new SettingsSave { graphicPresets = new SettingsSave.GraphicPreset[2] };
			options.actualSettings = new SettingsSave { graphicPresets = new SettingsSave.GraphicPreset[1] };
			options.postProcessingProfile = new UnityEngine.PostProcessing.PostProcessingProfile();
			options.tenkokuModule = world.AddComponent<TenkokuModule>();
			options.projectGrid = world.AddComponent<Ceto.ProjectedGrid>();
			options.waveSpectrum = world.AddComponent<Ceto.WaveSpectrum>();
			world.AddComponent<Ceto.Ocean>();
			world.AddComponent<DayNight>();
			world.AddComponent<HintManager>();
			world.AddComponent<TextData>();
			world.AddComponent(typeof(Inventory).Assembly.GetType("SteamStatsAndAchievements"));
			world.AddComponent<Statistika>().level = world.AddComponent<Level>();
			world.AddComponent<Animation>();
			AddMapa(world);

			// The player stands at (20, 10, 20) and looks along +z at the table or furnace block.
			player = new GameObject("Player");
			player.tag = "Player";
			player.transform.position = new Vector3(20.5f, 10f, 20.5f);
			player.AddComponent<BoxCollider>();
			Builder builder = player.AddComponent<Builder>();
			builder.enabled = false;
			builder.hlava = Child(player, "hlava");
			builder.hlava.transform.localPosition = Vector3.up * 0.5f;
			builder.lampas = new GameObject("lampas");
			builder.lampas.SetActive(false);
			builder.powerBar = new GameObject("powerBar");
			GameObject chest = Prefab("chest", typeof(Chest));
			chest.tag = "chest";
			builder.chest = chest;
			player.AddComponent<Dalekohlad>();
			inv = player.AddComponent<Inventory>();
			inv._item = ItemPrefab();
			inv._craftingInventory = CraftingPrefab();
			GameObject furnace = new GameObject("furnace");
			Child(furnace, "fire", typeof(Bar));
			Child(furnace, "done");
			inv._furnace = EngineHost.MakePrefab(furnace);
			inv._selectedItemName = Prefab("selectedItemName", typeof(GUIText), typeof(UpdateText));
			inv._page = Prefab("page", typeof(GUIText));
			inv.backpackTextures = new Texture2D[3];
			inv.craftingScreen = new GameObject("craftingScreen").AddComponent<CraftingScreen>();
			inv.furnaceSmoke = Prefab("smoke", typeof(ParticleEmitter));
			inv.furnaceSmoke.tag = "furnaceSmoke";
			inv._smallCube = Prefab("smallCube", typeof(MeshRenderer), typeof(SmallCubeCollision));
			inv._smallCube.GetComponent<SmallCubeCollision>().rend = inv._smallCube.GetComponent<MeshRenderer>();
			inv._smallCube.GetComponent<MeshRenderer>().sharedMaterial = new Material();
			trader = new GameObject("trader").AddComponent<Trader>();
			trader._arrow = Prefab("arrow");
			trader._count = Prefab("count", typeof(GUIText));
			trader.text = new GameObject("text", typeof(GUIText));
			inv.trader = trader.gameObject;
			Fill(inv);
			inv.rod.AddComponent<Rod>();
			foreach (GameObject tool in new[] { inv.hatchet, inv.pickaxe, inv.sword })
				tool.AddComponent<MeshRenderer>();
			more?.Invoke();
		});
	}

	Block B(int id) => set.GetBlock(id);

	// The pointer (the destroy/attack key) down or up at a point of the 854x480 layout, for a frame.
	void Pointer((int x, int y) p, bool down)
	{
		Input.SetMousePosition(new Vector3(inv.ReturnScreenXEq(p.x), inv.ReturnScreenYEq(p.y), 0f));
		Input.SetKey(use, down);
		EngineHost.Step();
	}

	void Click((int x, int y) p)
	{
		Pointer(p, true);
		Pointer(p, false);
	}

	// A drag from slot a to slot b: the whole stack (held still for the split time) or one item.
	void Drag((int x, int y) a, (int x, int y) b, bool whole)
	{
		Pointer(a, true);
		if (whole)
			EngineHost.Step(20);
		else
			Pointer((a.x + 10, a.y), true);
		Pointer(b, false);
	}

	// Slot centres on the layout.
	static (int, int) Hotbar(int i) => (197 + 51 * i, 28);
	static (int, int) ChestRow(int i) => (197 + 51 * i, 214);
	static (int, int) HandGrid(int col, int row) => (453 + 51 * col, 333 + 47 * row);
	static (int, int) Table(int col, int row) => (326 + 51 * col, 286 + 47 * row);
	static (int, int) Offer(int i) => (248 + 51 * i, 354);
	static (int, int) Payment(int i) => (248 + 51 * i, 284);
	static readonly (int, int) HandResult = (607, 360), BagSlot = (247, 333), TableResult = (531, 332);
	static readonly (int, int) FurnaceIn = (376, 382), Fuel = (402, 284), FurnaceOut = (531, 332);

	string Slot(int i) => Slot(inv, i);

	[Fact]
	public void HandCraftingTakesTheRecipeFromTheGridAndUsesItsItems()
	{
		Prefs.SetString("InventorySlot5", "0#b23#3#0,1#b40#2#0");
		Build();
		EngineHost.Step();
		Assert.Equal("b23x3", Slot(0));

		Press(KeyCode.I);
		Assert.True(inv.crafting);
		// The selected hotbar item goes one at a time into the clicked cell: b23 above b40 in the
		// left column makes b15.
		Click(HandGrid(0, 0));
		Click(Hotbar(1));
		Click(HandGrid(0, 1));
		Assert.Equal(("b23x1", "b40x1", "b15x1"), (Slot(40), Slot(42), Slot(44)));
		// A click on an empty hotbar slot takes the result.
		Click(Hotbar(5));

		Assert.Equal(("b15x1", "-", "-", "-"), (Slot(5), Slot(40), Slot(42), Slot(44)));
		Assert.Equal(("b23x2", "b40x1"), (Slot(0), Slot(1)));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void TheTableMatchesAShiftedPatternAndADraggedResultUsesEveryBatch()
	{
		Prefs.SetString("InventorySlot5", "0#b23#4#0,1#b40#3#0,2#b7#1#0");
		Build();
		Map.instance.SetBlock(new Vector3i(20, 10, 23), B(115));
		EngineHost.Step();
		inv.selectedCraftingTableName = "craftingtable20,10,23";
		inv.OpenCrafting(1);
		// The pattern of the hand grid, one column right and one row down, and whole stacks.
		Drag(Hotbar(0), Table(2, 1), true);
		Drag(Hotbar(1), Table(2, 2), true);
		Assert.Equal(("b23x4", "b40x3", "b15x3"), (Slot(55), Slot(58), Slot(59)));
		Drag(TableResult, Hotbar(5), true);
		Assert.Equal(("b15x3", "b23x1", "-", "-"), (Slot(5), Slot(55), Slot(58), Slot(59)));
		// Taking from the table wears the table block at the crosshair.
		Assert.Equal(14, Map.instance.GetBlock(20, 10, 23).data);

		// An item that makes nothing clears the result; closing gives the grid back.
		Drag(Hotbar(2), Table(0, 0), true);
		Assert.Equal("-", Slot(59));
		inv.OpenCrafting(-1);
		Assert.False(inv.crafting);
		Assert.Equal(("b7x1", "b23x1", "-", "-"), (Slot(0), Slot(1), Slot(50), Slot(55)));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void DraggingMergesUpToAHundredSwapsOtherItemsAndMovesSingleItems()
	{
		Prefs.SetString("InventorySlot5", "0#b10#60#0,1#b10#50#0,2#b11#5#0");
		Build();
		EngineHost.Step();
		Press(KeyCode.I);
		Drag(Hotbar(0), Hotbar(1), true);
		Assert.Equal(("b10x60", "b10x50"), (Slot(0), Slot(1)));
		Drag(Hotbar(0), Hotbar(1), false);
		Drag(Hotbar(2), Hotbar(1), true);
		Drag(Hotbar(0), Hotbar(3), false);
		Assert.Equal(("b10x58", "b11x5", "b10x51", "b10x1"), (Slot(0), Slot(1), Slot(2), Slot(3)));
		Assert.Empty(EngineHost.errors);
	}

	SmallCubeCollision[] Dropped => Object.FindObjectsOfType<SmallCubeCollision>();

	[Fact]
	public void TheDropKeyDropsOneItemOrTheWholeStackWhenHeld()
	{
		Prefs.SetString("InventorySlot5", "0#b10#5#0");
		Build();
		EngineHost.Step();
		KeyCode drop = new SettingsSave().dropItemFlyOnOf;
		Press(drop);
		Assert.Equal("b10x4", Slot(0));
		Assert.Equal((B(10), 1), (Dropped[0].block, Dropped[0].count));

		Press(drop, 30);
		Assert.Equal("-", Slot(0));
		Assert.Equal(new[] { 1, 4 }, System.Array.ConvertAll(Dropped, c => c.count));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void PickingUpFillsTheFirstStackAndLeavesWhatDoesNotFitOnTheGround()
	{
		Prefs.SetString("InventorySlot5", "0#b10#95#0,1#b11#1#0");
		Build();
		EngineHost.Step();
		SmallCubeCollision cube = Object.Instantiate(inv._smallCube, player.transform.position, Quaternion.identity).GetComponent<SmallCubeCollision>();
		cube.block = B(10);
		cube.count = 10;
		EngineHost.Step();
		// The physics engine's trigger message; the item flies to the player for 0.1 s.
		cube.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
		EngineHost.Step(10);
		Assert.Equal(("b10x100", 5), (Slot(0), cube.count));
		cube.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
		EngineHost.Step(10);
		Assert.Equal("b10x5", Slot(2));
		Assert.True(cube == null);
		Assert.Empty(EngineHost.errors);
	}

	// The world furnace at the crosshair, as the loader places it: its FurnanceControl with the
	// three materials, the fire and the coal.
	static void MakeFurnace()
	{
		GameObject furnace = new GameObject("Furnace#20#10#23");
		furnace.transform.position = new Vector3(20.5f, 10f, 23.5f);
		FurnanceControl control = Child(furnace, "control", typeof(MeshRenderer), typeof(FurnanceControl)).GetComponent<FurnanceControl>();
		control.fernanceRenderer = control.GetComponent<MeshRenderer>();
		control.fernanceRenderer.sharedMaterials = new[] { new Material(), new Material(), new Material() };
		control.fireObject = Child(furnace, "fire", typeof(ParticleSystem));
		control.coalObject = Child(furnace, "coal");
	}

	[Fact]
	public void TheFurnaceSmeltsForTheFuelsTimeAndOnlyThenGivesTheResult()
	{
		Prefs.SetString("InventorySlot5", "0#b179#3#0,1#b40#2#0");
		Build(MakeFurnace);
		Map.instance.SetBlock(new Vector3i(20, 10, 23), B(113));
		EngineHost.Step();
		inv.selectedFurnaceName = "furnace20,10,23";
		inv.furnacepos = new Vector3(20.5f, 10.5f, 23.5f);
		inv.OpenCrafting(2);
		Drag(Hotbar(0), FurnaceIn, true);
		Drag(Hotbar(1), Fuel, true);
		// Two batches (the fuel is one a batch), four seconds each at level 0.
		Assert.Equal("b180x2", Slot(63));
		Drag(FurnaceOut, Hotbar(5), true);
		Assert.Equal("-", Slot(5));
		EngineHost.Step(400);
		Drag(FurnaceOut, Hotbar(5), true);
		Assert.Equal(("b180x2", "b179x1", "-", "-"), (Slot(5), Slot(60), Slot(62), Slot(63)));
		Assert.Empty(EngineHost.errors);
	}

	// What GameState.Save asks for besides the player and the inventory.
	GameState SaveParts()
	{
		MakeCamera(player);
		player.AddComponent<CharacterCollider>();
		player.AddComponent<CharacterMotor>();
		player.AddComponent<Stats>();
		GameObject world = new GameObject("saved");
		world.AddComponent<TenkokuWeatherControl>().weathers = new[] { new WeatherStructure { weatherName = "NormalWeather" } };
		world.AddComponent<Zalievac>();
		foreach (System.Type t in generators)
			new GameObject(t.Name).AddComponent(t);
		GameState gameState = new GameObject("GameState").AddComponent<GameState>();
		gameState.menu = new GameObject("menu");
		gameState.menu2 = new GameObject("menu2");
		gameState.pleasewait = new GameObject("pleasewait");
		gameState.trader = trader.gameObject;
		return gameState;
	}

	void OpenChest()
	{
		inv.selectedChestName = "chest20,10,23";
		inv.OpenCrafting(3);
	}

	[Fact]
	public void AChestKeepsWhatIsPutInAcrossASaveAndALoad()
	{
		Prefs.SetString("InventorySlot5", "0#b20#7#0,1#b21#1#0");
		GameState gameState = null;
		Build(() => gameState = SaveParts());
		Map.instance.SetBlock(new Vector3i(20, 10, 23), B(114));
		EngineHost.Step(10);
		OpenChest();
		Drag(Hotbar(0), ChestRow(2), true);
		inv.OpenCrafting(-1);
		gameState.Save(GameManager.slot, string.Empty);

		// A new session loads the slot.
		EngineHost.Reset();
		Inventory.instances.Clear();
		Build();
		Map.instance.SetBlock(new Vector3i(20, 10, 23), B(114));
		EngineHost.Step();
		Chest chest = GameObject.Find("chest20,10,23").GetComponent<Chest>();
		Assert.Equal((B(20), 7), (chest.items[2].block, chest.items[2].count));
		OpenChest();
		Drag(ChestRow(2), Hotbar(3), true);
		inv.OpenCrafting(-1);
		Assert.Equal(("b21x1", "b20x7"), (Slot(1), Slot(3)));
		Assert.Null(chest.items[2].block);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void BuyingFromATraderTakesThePriceInPearlsAndGivesTheChangeBack()
	{
		Prefs.SetString("InventorySlot5", "0#Pearl#2#0,1#b10#5#0,2#Pearl#3#0");
		// Today's saved stock of the first trader: offer 4 of Trader.vzory, 12 eggs for 3 pearls.
		Prefs.SetString("Trader0", "4,-1,-1,-1,-1,-1,-1,-1");
		Build();
		EngineHost.Step();
		trader.Vylosuj();
		trader.ID = 0;
		inv.OpenCrafting(4);
		Assert.Equal("Eggx12", Slot(74));
		// Only pearls pay, and the offer stays locked until they cover the price.
		Drag(Hotbar(1), Payment(0), true);
		Drag(Hotbar(0), Payment(0), true);
		Drag(Offer(0), Hotbar(0), true);
		Assert.Equal(("Eggx12", "Pearlx2", "-", "b10x5"), (Slot(74), Slot(82), Slot(0), Slot(1)));
		Drag(Hotbar(2), Payment(0), true);
		Drag(Offer(0), Hotbar(0), true);
		Assert.Equal(("Eggx12", "Pearlx2", "-"), (Slot(0), Slot(82), Slot(74)));
		inv.OpenCrafting(-1);
		Assert.Equal(("Pearlx2", "-"), (Slot(2), Slot(82)));
		Assert.Equal(1, Statistika.instance.itemsBought);
		// What was bought is not offered again that day.
		inv.OpenCrafting(4);
		Assert.Equal("-", Slot(74));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void ClosingTheGridWithNoRoomLeftDropsWhatIsInItAtThePlayer()
	{
		Prefs.SetString("InventorySlot5", "0#b23#2#0,1#b40#2#0,2#b2#1#0,3#b3#1#0,4#b4#1#0,5#b5#1#0,6#b6#1#0,7#b7#1#0,8#b8#1#0,9#b9#1#0");
		Build();
		EngineHost.Step();
		Press(KeyCode.I);
		Drag(Hotbar(0), HandGrid(0, 0), true);
		Drag(Hotbar(1), HandGrid(0, 1), false);
		Drag(HandResult, Hotbar(0), true);
		Assert.Equal(("b15x1", "b40x1", "b23x1"), (Slot(0), Slot(1), Slot(40)));
		Press(KeyCode.I);
		Assert.Equal("-", Slot(40));
		Assert.Equal((B(23), 1), (Dropped[0].block, Dropped[0].count));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void AWornBagOpensTheNextRowToPickUps()
	{
		Prefs.SetString("InventorySlot5", "0#b10#1#0,1#b1#1#0,2#b2#1#0,3#b3#1#0,4#b4#1#0,5#b5#1#0,6#b6#1#0,7#b7#1#0,8#b8#1#0,9#Small Backpack#1#0");
		Build();
		EngineHost.Step();
		Assert.False(inv.AddItemToInventoryTest("-1#b20#1#0"));
		Press(KeyCode.I);
		Drag(Hotbar(9), BagSlot, true);
		Press(KeyCode.I);
		Assert.Equal((0, "Small Backpackx1"), (inv.GetBags(), Slot(46)));
		Assert.Equal((0, 0, 0), (inv.AddItemToInventory("-1#b20#1#0"), inv.AddItemToInventory("-1#b21#1#0"), inv.AddItemToInventory("-1#b10#4#0")));
		Assert.Equal(("b10x5", "b20x1", "b21x1"), (Slot(0), Slot(9), Slot(10)));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void UsingTakesFromTheSelectedStackFirstAndAWornOutToolIsRemoved()
	{
		Prefs.SetString("InventorySlot5", "0#b25#2#0,1#b11#1#1,3#b25#1#0");
		Prefs.SetInt("LastSelectedItemSlot5", 3);
		Build();
		EngineHost.Step();
		// What Builder does after the selected food is eaten, and on each hit with a tool.
		inv.RemoveItem(B(25), false);
		Assert.Equal(("b25x2", "-"), (Slot(0), Slot(3)));
		inv.SetSelectedItem(1);
		Assert.True(inv.SetBar(0.6f));
		Assert.Equal(0.4f, inv.GetHPOnSelectedItem(), 2);
		Assert.False(inv.SetBar(0.6f));
		Assert.Equal("-", Slot(1));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void FurnaceRecipesTakeTwoInputsAndScaleAPartLoadByTheFuel()
	{
		Furnace furnace = new Furnace();
		VzItem two = furnace.Craft(new CrItems(new[,] { { 307 }, { 307 }, { 40 } }, new[,] { { 1 }, { 1 }, { 1 } }));
		Assert.Equal((308, 2), (two.newID, two.newcount));
		// 3 of the 10 a full load needs: 30 % and 3 fuel; with 2 fuel only 2 of them go in.
		VzItem part = furnace.Craft(new CrItems(new[,] { { 102 }, { 399 }, { 58 } }, new[,] { { 3 }, { 1 }, { 10 } }));
		Assert.Equal((392, 30, 3), (part.newID, part.hp, part.palivocount));
		part = furnace.Craft(new CrItems(new[,] { { 102 }, { 399 }, { 58 } }, new[,] { { 3 }, { 1 }, { 2 } }));
		Assert.Equal((20, 2, 2), (part.hp, part.palivocount, part.itemCount[0, 0]));
	}
}

// The inventory of the host's "Game" scene: the saved slots, the creative screen's buttons and
// blocks, the trade panel.
public class HostInventoryJobsTests : HostGameTest
{
	const string saved = "0#Lantern#1#72,1#Wooden Bow#1#50,2#Stone Arrow#20#0,3#Iron Sword#1#100";

	// The saved lantern, bow, arrows and sword come back once, with their wear; the lantern is
	// not lit until the player lights it; held, the sword shows in the hand.
	[Fact]
	public void ASavedInventoryIsLoadedOnceAndItsToolsShowInTheHand()
	{
		LoadGame(saved);
		EngineHost.Step(20);
		Assert.Equal(saved, inv.GetInventory(true).TrimEnd(','));
		Assert.False(builder.IsLampasSvetloOn());
		inv.SetSelectedItem(3);
		Assert.True(inv.sword.activeSelf);
		Assert.Same(B("Iron Sword").icon, inv.sword.GetComponent<Renderer>().material.mainTexture);
		Assert.Empty(EngineHost.errors);
	}

	// In creative the inventory screen shows the clock and rain buttons: a click on the rain
	// button starts rain, one on the hour plus button sets the clock an hour on; a block dragged
	// from the creative page to the hotbar is placed with the use key.
	[Fact]
	public void CreativeButtonsSetRainAndTimeAndAPickedBlockIsPlaced()
	{
		GameManager.survival = false;
		LoadGame();
		Press(KeyCode.I);
		Assert.True(inv.btnRain.activeSelf);
		int hour = DayNight.tenkokuModule.currentHour;
		Click(inv.btnRain);
		Click(inv.btnHourPlus);
		Assert.True(WeatherStructure.isRaining);
		Assert.Equal(hour + 1, DayNight.tenkokuModule.currentHour);

		Drag(new Vector2(443, 472), new Vector2(443, 63));
		Press(KeyCode.I);
		Assert.Equal("Dirt Blockx1", Slot(inv, 0));
		Aim(new Vector3(90.5f, 21f, 237.5f), new Vector3(92.5f, 20.9f, 237.5f));
		Press(new SettingsSave().createUseAutoAim);
		Assert.Same(B("Dirt Block"), map.GetBlock(new Vector3i(92, 21, 237)).block);
		Assert.Empty(EngineHost.errors);
	}

	static void Click(GameObject button)
	{
		Rect r = button.GetComponent<GUITexture>().GetScreenRect();
		Input.SetMousePosition(new Vector2(r.x + r.width / 2f, r.y + r.height / 2f));
		Press(KeyCode.Mouse0);
	}

	// A drag with the attack key (the mouse's right button) from one screen point to another.
	static void Drag(Vector2 from, Vector2 to)
	{
		KeyCode key = new SettingsSave().destroyAttack;
		Input.SetMousePosition(from);
		Input.SetKey(key, true);
		EngineHost.Step(3);
		Input.SetMousePosition(to);
		EngineHost.Step(3);
		Input.SetKey(key, false);
		EngineHost.Step();
	}

	// The furnace opened with the use key smelts the ore dragged into it with the fuel (the
	// recipe Furnace.cs gives for these ids); once the fuel has burnt the product is taken out.
	[Fact]
	public void TheFurnaceSmeltsTheOreWithItsFuel()
	{
		LoadGame("1#Light Green Sand Block#5#0,2#Golden Sword#1#200");
		Vector3i at = new Vector3i(92, 21, 237);
		MapBuilder.SetBlockAndRebuild(map, at, new DataBlock(B("Furnace")));
		Aim(new Vector3(90.5f, 21f, 237.5f), (Vector3)at + Vector3.one / 2f);
		Press(new SettingsSave().createUseAutoAim);
		Assert.Equal(2, inv.GetCraftingType());

		Drag(new Vector2(558, 63), new Vector2(845, 860));
		Drag(new Vector2(672, 63), new Vector2(904, 639));
		Assert.Equal("Light Orange Sand Blockx1", Slot(inv, 63));
		EngineHost.Step(250);
		Drag(new Vector2(1194, 747), new Vector2(787, 63));
		Assert.Equal(("Light Green Sand Blockx4", "-", "Light Orange Sand Blockx1"), (Slot(inv, 1), Slot(inv, 62), Slot(inv, 3)));
		Assert.Empty(EngineHost.errors);
	}

	// The trader's panel opens with its goods (slots 74 to 81) and closes again.
	[Fact]
	public void TheTradePanelOpensWithItsGoods()
	{
		LoadGame();
		inv.OpenCrafting(4);
		EngineHost.Step();
		Assert.True(inv.trader.activeSelf);
		Assert.Contains(Items(inv)[74..82], i => i.block);
		inv.OpenCrafting(-1);
		EngineHost.Step();
		Assert.False(inv.crafting);
		Assert.Empty(EngineHost.errors);
	}
}
