using UnityEngine;
using Xunit;

// The inventory jobs on the host's "Game" scene: the inventory key and the pointer on the 854x480
// slot layout (Inventory.Update), the crafting grids, the furnace, chests and the trader, with the
// block catalogue's items by the ids the recipes name. A table, furnace or chest is opened with the
// use key at the crosshair (Builder).
public class InventoryJobsTests : HostGameTest
{
	readonly KeyCode use = new SettingsSave().destroyAttack;
	static readonly Vector3i at = new Vector3i(92, 21, 237);

	// The block at the crosshair, two blocks east of the player (set there unless null), opened with the use key.
	void Open(string block)
	{
		if (block != null) MapBuilder.SetBlockAndRebuild(map, at, new DataBlock(B(block)));
		Aim(new Vector3(90.5f, 21f, 237.5f), (Vector3)at + Vector3.one / 2f);
		Press(new SettingsSave().createUseAutoAim);
	}

	// The use key on a creature at the crosshair: the ray from the head hits its collider.
	void UseOn(GameObject target)
	{
		Physics.rayHit = ray => new RaycastHit { collider = target.GetComponent<Collider>(), distance = 2f };
		Open(null);
		Physics.rayHit = null;
	}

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

	// Recipe (1, 15, 23, -1, 40, -1): Silver Pickaxe (23) above Golden Sword (40) makes a Torch (15).
	[Fact]
	public void HandCraftingTakesTheRecipeFromTheGridAndUsesItsItems()
	{
		LoadGame("0#Silver Pickaxe#3#0,1#Golden Sword#2#0");
		Assert.Equal("Silver Pickaxex3", Slot(0));

		Press(KeyCode.I);
		Assert.True(inv.crafting);
		// The selected hotbar item goes one at a time into the clicked cell: the pickaxe above the
		// sword in the left column makes a torch.
		Click(HandGrid(0, 0));
		Click(Hotbar(1));
		Click(HandGrid(0, 1));
		Assert.Equal(("Silver Pickaxex1", "Golden Swordx1", "Torchx1"), (Slot(40), Slot(42), Slot(44)));
		// A click on an empty hotbar slot takes the result.
		Click(Hotbar(5));

		Assert.Equal(("Torchx1", "-", "-", "-"), (Slot(5), Slot(40), Slot(42), Slot(44)));
		Assert.Equal(("Silver Pickaxex2", "Golden Swordx1"), (Slot(0), Slot(1)));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void TheTableMatchesAShiftedPatternAndADraggedResultUsesEveryBatch()
	{
		LoadGame("0#Silver Pickaxe#4#0,1#Golden Sword#3#0,2#Stone Block#1#0");
		Open("Crafting Table");
		Assert.Equal(1, inv.GetCraftingType());
		// The pattern of the hand grid, one column right and one row down, and whole stacks.
		Drag(Hotbar(0), Table(2, 1), true);
		Drag(Hotbar(1), Table(2, 2), true);
		Assert.Equal(("Silver Pickaxex4", "Golden Swordx3", "Torchx3"), (Slot(55), Slot(58), Slot(59)));
		Drag(TableResult, Hotbar(5), true);
		Assert.Equal(("Torchx3", "Silver Pickaxex1", "-", "-"), (Slot(5), Slot(55), Slot(58), Slot(59)));
		// Taking from the table wears the table block at the crosshair.
		Assert.Equal(14, map.GetBlock(at).data);

		// An item that makes nothing clears the result; closing gives the grid back.
		Drag(Hotbar(2), Table(0, 0), true);
		Assert.Equal("-", Slot(59));
		inv.OpenCrafting(-1);
		Assert.False(inv.crafting);
		Assert.Equal(("Stone Blockx1", "Silver Pickaxex1", "-", "-"), (Slot(0), Slot(1), Slot(50), Slot(55)));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void DraggingMergesUpToAHundredSwapsOtherItemsAndMovesSingleItems()
	{
		LoadGame("0#Sand Block#60#0,1#Sand Block#50#0,2#Iron Axe#5#0");
		Press(KeyCode.I);
		Drag(Hotbar(0), Hotbar(1), true);
		Assert.Equal(("Sand Blockx60", "Sand Blockx50"), (Slot(0), Slot(1)));
		Drag(Hotbar(0), Hotbar(1), false);
		Drag(Hotbar(2), Hotbar(1), true);
		Drag(Hotbar(0), Hotbar(3), false);
		Assert.Equal(("Sand Blockx58", "Iron Axex5", "Sand Blockx51", "Sand Blockx1"), (Slot(0), Slot(1), Slot(2), Slot(3)));
		Assert.Empty(EngineHost.errors);
	}

	SmallCubeCollision[] Dropped => Object.FindObjectsOfType<SmallCubeCollision>();

	[Fact]
	public void TheDropKeyDropsOneItemOrTheWholeStackWhenHeld()
	{
		LoadGame("0#Sand Block#5#0");
		KeyCode drop = new SettingsSave().dropItemFlyOnOf;
		Press(drop);
		Assert.Equal("Sand Blockx4", Slot(0));
		Assert.Equal((B("Sand Block"), 1), (Dropped[0].block, Dropped[0].count));

		Press(drop, 30);
		Assert.Equal("-", Slot(0));
		Assert.Equal(new[] { 1, 4 }, System.Array.ConvertAll(Dropped, c => c.count));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void PickingUpFillsTheFirstStackAndLeavesWhatDoesNotFitOnTheGround()
	{
		LoadGame("0#Sand Block#95#0,1#Iron Axe#1#0");
		SmallCubeCollision cube = Object.Instantiate(inv._smallCube, player.transform.position, Quaternion.identity).GetComponent<SmallCubeCollision>();
		cube.block = B("Sand Block");
		cube.count = 10;
		EngineHost.Step();
		// The physics engine's trigger message; the item flies to the player for 0.1 s.
		cube.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
		EngineHost.Step(10);
		Assert.Equal(("Sand Blockx100", 5), (Slot(0), cube.count));
		cube.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
		EngineHost.Step(10);
		Assert.Equal("Sand Blockx5", Slot(2));
		Assert.True(cube == null);
		Assert.Empty(EngineHost.errors);
	}

	// The furnace opened with the use key smelts the ore dragged into it with the fuel (Furnace.cs:
	// Light Green Sand Block (179) with a Golden Sword (40) gives Light Orange Sand Block (180)),
	// two batches (the fuel is one a batch), four seconds each at level 0, and gives the result
	// only then.
	[Fact]
	public void TheFurnaceSmeltsForTheFuelsTimeAndOnlyThenGivesTheResult()
	{
		LoadGame("0#Light Green Sand Block#3#0,1#Golden Sword#2#200");
		Open("Furnace");
		Assert.Equal(2, inv.GetCraftingType());
		Drag(Hotbar(0), FurnaceIn, true);
		Drag(Hotbar(1), Fuel, true);
		Assert.Equal("Light Orange Sand Blockx2", Slot(63));
		Drag(FurnaceOut, Hotbar(5), true);
		Assert.Equal("-", Slot(5));
		EngineHost.Step(400);
		Drag(FurnaceOut, Hotbar(5), true);
		Assert.Equal(("Light Orange Sand Blockx2", "Light Green Sand Blockx1", "-", "-"), (Slot(5), Slot(60), Slot(62), Slot(63)));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void AChestKeepsWhatIsPutInAcrossASaveAndALoad()
	{
		LoadGame("0#Explosive Arrow#7#0,1#Med Kit#1#0");
		Open("Chest");
		Drag(Hotbar(0), ChestRow(2), true);
		inv.OpenCrafting(-1);
		Object.FindObjectOfType<GameState>().Save(GameManager.slot, string.Empty);

		// A new session loads the slot, and the chest's block with it.
		Reload();
		// The weather's start (DayNight.StartWeather, 0.1 s on) pauses a game that shows the cursor.
		EngineHost.Step(10);
		Chest chest = GameObject.Find("chest92,21,237").GetComponent<Chest>();
		Assert.Equal((B("Explosive Arrow"), 7), (chest.items[2].block, chest.items[2].count));
		Open(null);
		Drag(ChestRow(2), Hotbar(3), true);
		inv.OpenCrafting(-1);
		Assert.Equal(("Med Kitx1", "Explosive Arrowx7"), (Slot(1), Slot(3)));
		Assert.Null(chest.items[2].block);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void BuyingFromATraderTakesThePriceInPearlsAndGivesTheChangeBack()
	{
		// Day 1's saved stock of the first trader: offer 4 of Trader.vzory, 12 eggs for 3 pearls.
		Prefs.SetString("Trader0", "4,-1,-1,-1,-1,-1,-1,-1");
		Prefs.SetInt("TraderDay0", 1);
		LoadGame("0#Pearl#2#0,1#Sand Block#5#0,2#Pearl#3#0");
		GameObject trader = Object.Instantiate(Object.FindObjectOfType<VillagerGenerator>().villager[4], (Vector3)at + new Vector3(0.5f, 0f, 0.5f), Quaternion.identity);
		UseOn(trader);
		Assert.True(inv.trader.activeSelf);
		Assert.Equal("Eggx12", Slot(74));
		// Only pearls pay, and the offer stays locked until they cover the price.
		Drag(Hotbar(1), Payment(0), true);
		Drag(Hotbar(0), Payment(0), true);
		Drag(Offer(0), Hotbar(0), true);
		Assert.Equal(("Eggx12", "Pearlx2", "-", "Sand Blockx5"), (Slot(74), Slot(82), Slot(0), Slot(1)));
		Drag(Hotbar(2), Payment(0), true);
		Drag(Offer(0), Hotbar(0), true);
		Assert.Equal(("Eggx12", "Pearlx2", "-"), (Slot(0), Slot(82), Slot(74)));
		inv.OpenCrafting(-1);
		Assert.False(inv.crafting);
		Assert.Equal(("Pearlx2", "-"), (Slot(2), Slot(82)));
		Assert.Equal(1, Statistika.instance.itemsBought);
		// What was bought is not offered again that day.
		UseOn(trader);
		Assert.Equal("-", Slot(74));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void ClosingTheGridWithNoRoomLeftDropsWhatIsInItAtThePlayer()
	{
		LoadGame("0#Silver Pickaxe#2#0,1#Golden Sword#2#0,2#Concrete#1#0,3#Engine#1#0,4#HiddenBlock01#1#0,5#HiddenBlock02#1#0,6#Chest#1#0,7#Stone Block#1#0,8#Dirt Block#1#0,9#Grass Block#1#0");
		Press(KeyCode.I);
		Drag(Hotbar(0), HandGrid(0, 0), true);
		Drag(Hotbar(1), HandGrid(0, 1), false);
		Drag(HandResult, Hotbar(0), true);
		Assert.Equal(("Torchx1", "Golden Swordx1", "Silver Pickaxex1"), (Slot(0), Slot(1), Slot(40)));
		Press(KeyCode.I);
		Assert.Equal("-", Slot(40));
		Assert.Equal((B("Silver Pickaxe"), 1), (Dropped[0].block, Dropped[0].count));
		Assert.Empty(EngineHost.errors);
	}

	// The catalogue's bag is the Big Backpack (bag_int 2).
	[Fact]
	public void AWornBagOpensTheNextRowToPickUps()
	{
		LoadGame("0#Sand Block#1#0,1#Water#1#0,2#Concrete#1#0,3#Engine#1#0,4#HiddenBlock01#1#0,5#HiddenBlock02#1#0,6#Chest#1#0,7#Stone Block#1#0,8#Dirt Block#1#0,9#Big Backpack#1#0");
		Assert.False(inv.AddItemToInventoryTest("-1#Explosive Arrow#1#0"));
		Press(KeyCode.I);
		Drag(Hotbar(9), BagSlot, true);
		Press(KeyCode.I);
		Assert.Equal((2, "Big Backpackx1"), (inv.GetBags(), Slot(46)));
		Assert.Equal((0, 0, 0), (inv.AddItemToInventory("-1#Explosive Arrow#1#0"), inv.AddItemToInventory("-1#Med Kit#1#0"), inv.AddItemToInventory("-1#Sand Block#4#0")));
		Assert.Equal(("Sand Blockx5", "Explosive Arrowx1", "Med Kitx1"), (Slot(0), Slot(9), Slot(10)));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void UsingTakesFromTheSelectedStackFirstAndAWornOutToolIsRemoved()
	{
		Prefs.SetInt("LastSelectedItemSlot6", 3);
		LoadGame("0#Coconut#2#0,1#Iron Axe#1#1,3#Coconut#1#0");
		// What Builder does after the selected food is eaten, and on each hit with a tool.
		inv.RemoveItem(B("Coconut"), false);
		Assert.Equal(("Coconutx2", "-"), (Slot(0), Slot(3)));
		inv.SetSelectedItem(1);
		Assert.True(inv.SetBar(0.6f));
		Assert.Equal(0.4f, inv.GetHPOnSelectedItem(), 2);
		Assert.False(inv.SetBar(0.6f));
		Assert.Equal("-", Slot(1));
		Assert.Empty(EngineHost.errors);
	}

	// The compass (1, 213): a row of one metal, then 55, the stick (23) in the centre, 55, then a
	// row of 111, for each metal.
	[Fact]
	public void TheCompassTakesTheStickInTheCentreForEveryMetal()
	{
		foreach (int metal in new[] { 149, 150, 151, 153, 154, 155 })
		{
			VzItem compass = new Crafting().Craft(new CrItems(new[,] { { metal, 55, 111 }, { metal, 23, 111 }, { metal, 55, 111 } },
				new[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } }));
			Assert.Equal(213, compass?.newID);
		}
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
// blocks.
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

	// On a system that writes decimals with a comma a saved wear with a point loads, and the
	// inventory saves back in the same format.
	[Fact]
	public void ASavedInventoryKeepsItsDecimalPointOnACommaDecimalSystem()
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("sk-SK");
		try
		{
			LoadGame("0#Lantern#1#72,1#Wooden Bow#1#25.5");
			EngineHost.Step(20);
			string[] records = inv.GetInventory(true).TrimEnd(',').Split(',');
			Assert.Equal(2, records.Length);
			Assert.Equal(25.5f, float.Parse(records[1].Split('#')[3], System.Globalization.CultureInfo.InvariantCulture), 3);
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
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
}
