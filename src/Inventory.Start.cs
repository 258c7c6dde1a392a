/*
 * Runs once when the inventory component starts: it loads per-slot counters from Prefs, resets
 * crafting and container state, hides the inventory windows, and sizes the item and icon arrays
 * for creative or survival play. Creative play always gets a big backpack and a fixed item
 * catalogue appended to any saved creative string. Survival play restores the selected item, bag
 * and inventory string from Prefs, and picks the island's default chest loot. Every Prefs key ends
 * with GameManager.slot, so each save slot keeps its own data. Last, the backpack item is added
 * and slot 48 is checked.
 */
using UnityEngine;

public partial class Inventory : MonoBehaviour {
	/// <summary>
	/// Start must finish before any code reads items, ico, nacitajDoInventory or nacitajChests,
	/// because it creates the arrays and only stores the two strings without parsing them here.
	/// </summary>
	void Start ()
	{
		// Each counter is read from a key with the slot number appended, so slot 2 reads
		// "pocetTNT2". The default applies only when that key is missing. TNT, boat and animal
		// counts are written into the creative catalogue below as item counts.
		pocetTNT = Prefs.GetInt("pocetTNT" + GameManager.slot, 101);
		pocetBoat = Prefs.GetInt("pocetBoat" + GameManager.slot, 11);
		pocetAnimalsCretive = Prefs.GetInt("pocetAnimalsCretive" + GameManager.slot, 21);
		pocetSpawn = Prefs.GetInt("pocetSpawn" + GameManager.slot, 11);
		pocetSpawnGP = Prefs.GetInt("pocetSpawnGP" + GameManager.slot, 11);
		pocetSpawnTV = Prefs.GetInt("pocetSpawnTV" + GameManager.slot, 11);
		// Transform.Find returns null when craftingInventory has no child named "w_pet", and the
		// GetComponent call then throws. That child must also carry a GUITexture, whose texture is
		// cleared here.
		this.craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = null;
		// Fresh Crafting and Furnace objects are created on every Start, so nothing from an
		// earlier crafting or smelting session carries over.
		this.craftingObj = new Crafting();
		this.furnaceObj = new Furnace();
		// binocularId and typ both start at -1. crafting, crafting012 and lastDefTool start off,
		// and the map is marked as not in the inventory.
		this.binocularId = -1;
		this.crafting = false;
		crafting012 = 0;
		this.lastDefTool = false;
		this.typ = -1;
		// The chained assignment gives all three selected-container names the same empty string,
		// so none of the chest, crafting table or furnace names starts out selected.
		this.selectedChestName = (this.selectedCraftingTableName = (this.selectedFurnaceName = string.Empty));
		mapIsInInv = false;
		// Every inventory-related UI object starts inactive. Each field must be assigned in the
		// scene or inspector, or SetActive throws.
		this.localInventory.SetActive(false);
		this.selector.SetActive(false);
		this.selector_2.SetActive(false);
		this.craftingInventory.SetActive(false);
		this.craftingTable.SetActive(false);
		this.furnace.SetActive(false);
		this.kos.SetActive(false);
		this.page.SetActive(false);
		// The page count is lowered by one before sizing the arrays, and only creative play uses
		// it. For example, an inspector value of 4 becomes 3, and the creative arrays get 40 + 30
		// * 3 = 130 slots.
		this.creativePocetStran--;
		// Survival play always gets 40 + 50 = 90 slots. items and ico are built from the same
		// expression, so they always have equal lengths and matching indices.
		this.items = new Item[40 + ((!GameManager.survival) ? (30 * this.creativePocetStran) : 50)];
		this.ico = new Texture2D[40 + ((!GameManager.survival) ? (30 * this.creativePocetStran) : 50)];
		// Each slot gets an empty Item with a null block, count 0 and 0f. Later code can then test
		// items[i].block without checking items[i] itself for null.
		for (int i = 0; i < this.items.Length; i++)
		{
			this.items[i] = new Item(null, 0, 0f);
		}
		// Builder is looked up on the same GameObject, and the result is null if that component is
		// absent.
		this.builder = base.GetComponent<Builder>();
		// Creative play skips every Prefs read for the selected item, bag and chests, so
		// lastSelectedItem and nacitajChests keep whatever values they already held.
		if (!GameManager.survival)
		{
			// A bag value of 2 makes the code below add the Big Backpack, so creative play always
			// gets it.
			this.bag = 2;
			// The saved creative string comes first and the fixed catalogue follows it. Catalogue
			// entries are separated by commas, and each has four '#'-separated fields: a number,
			// the item name, a count and a last number. Most counts are 1. Explosive blocks use
			// pocetTNT (101 by default), the three boats use pocetBoat (11), and every spawner
			// uses pocetAnimalsCretive (21).
			this.nacitajDoInventory = Prefs.GetString("InventoryCreativeSlot" + GameManager.slot, string.Empty) + "10#Dirt Block#1#0,11#Grass Block#1#0,12#Sand Block#1#0,13#Sandstone#1#0,14#Stone Block#1#0,15#Cobblestone#1#0,16#Clay Block#1#0,17#Brick Block#1#0,18#Limestone#1#0,19#Concrete#1#0,20#Gravel#1#0,21#Normal Glass#1#0,22#Normal Glass Block#1#0,23#Shiny Glass#1#0,24#Shiny Glass Block#1#0,25#Bale of Hay#1#0,40#Gold Ore#1#0,41#Diamond Ore#1#0,42#Emerald Ore#1#0,43#Ruby Ore#1#0,44#Sapphire Ore#1#0,45#Coal Ore#1#0,46#Iron Ore#1#0,47#Silver Ore#1#0,48#Titanium Ore#1#0,49#Charcoal Block#1#0,50#Gold Block#1#0,51#Diamond Block#1#0,52#Emerald Block#1#0,53#Ruby Block#1#0,54#Sapphire Block#1#0,55#Coal Block#1#0,70#Acacia Wood#1#0,71#Coconut Wood#1#0,72#Cashew Wood#1#0,73#Ebony Wood#1#0,74#Mango Wood#1#0,75#Meranti Wood#1#0,76#Oak Wood#1#0,77#Limeberry Wood#1#0,78#Banana Plant#1#0,79#Cherry Wood#1#0,80#Acacia Plank#1#0,81#Coconut Plank#1#0,82#Cashew Plank#1#0,83#Ebony Plank#1#0,84#Mango Plank#1#0,85#Meranti Plank#1#0,86#Oak Plank#1#0,90#Acacia Leaf#1#0,91#Coconut Leaf#1#0,92#Cashew Leaf#1#0,93#Ebony Leaf#1#0,94#Mango Leaf#1#0,95#Meranti Leaf#1#0,96#Oak Leaf#1#0,97#Limeberry Leaf#1#0,98#Banana Leaf#1#0,99#Cherry Leaf#1#0,100#Agave#1#0,101#Fern#1#0,102#Small Grass#1#0,103#Dead Bush#1#0,104#Wheat#1#0,105#Blue Seaweed#1#0,106#Green Seaweed#1#0,107#Red Seaweed#1#0,108#Corn Plant#1#0,109#Bonfire#1#0,110#Wooden Fence#1#0,111#Torch#1#0,112#Small Torch#1#0,113#Furnace#1#0,114#Chest#1#0,115#Crafting Table#1#0,116#Explosive Block#" + pocetTNT + "#0,117#Iron Wire Mesh Fence#1#0,118#Wooden Ladder#1#0,119#Fireplace#1#0,120#Oak Door#1#0,121#Cashew Door#1#0,122#Coconut Door#1#0,123#Ebony Door#1#0,124#Mango Door#1#0,125#Meranti Door#1#0,126#Acacia Door#1#0,128#Mushroom Block#1#0,129#Red Mushroom Block#1#0,130#Black Sand Block#1#0,131#Dark Blue Sand Block#1#0,132#Dark Brown Sand Block#1#0,133#Dark Green Sand Block#1#0,134#Dark Orange Sand Block#1#0,135#Dark Purple Sand Block#1#0,136#Dark Red Sand Block#1#0,137#Dark Yellow Sand Block#1#0,138#White Sand Block#1#0,140#Gray Sand Block#1#0,141#Blue Sand Block#1#0,142#Brown Sand Block#1#0,143#Green Sand Block#1#0,144#Orange Sand Block#1#0,145#Purple Sand Block#1#0,146#Red Sand Block#1#0,147#Yellow Sand Block#1#0,150#Light Gray Sand Block#1#0,151#Light Blue Sand Block#1#0,152#Light Brown Sand Block#1#0,153#Light Green Sand Block#1#0,154#Light Orange Sand Block#1#0,155#Light Purple Sand Block#1#0,156#Pink Sand Block#1#0,157#Light Yellow Sand Block#1#0,160#Acacia Chair#1#0,161#Cashew Chair#1#0,162#Coconut Chair#1#0,163#Ebony Chair#1#0,164#Mango Chair#1#0,165#Meranti Chair#1#0,166#Oak Chair#1#0,170#Acacia Table#1#0,171#Cashew Table#1#0,172#Coconut Table#1#0,173#Ebony Table#1#0,174#Mango Table#1#0,175#Meranti Table#1#0,176#Oak Table#1#0,180#Acacia Cupboard#1#0,181#Cashew Cupboard#1#0,182#Coconut Cupboard#1#0,183#Ebony Cupboard#1#0,184#Mango Cupboard#1#0,185#Meranti Cupboard#1#0,186#Oak Cupboard#1#0,190#Stone Stairs#1#0,191#Cobblestone Stairs#1#0,192#Acacia Stairs#1#0,193#Cashew Stairs#1#0,194#Coconut Stairs#1#0,195#Ebony Stairs#1#0,196#Mango Stairs#1#0,197#Meranti Stairs#1#0,198#Oak Stairs#1#0,200#Stone Corner Stairs#1#0,201#Cobblestone Corner Stairs#1#0,202#Acacia Corner Stairs#1#0,203#Cashew Corner Stairs#1#0,204#Coconut Corner Stairs#1#0,205#Ebony Corner Stairs#1#0,206#Mango Corner Stairs#1#0,207#Meranti Corner Stairs#1#0,208#Oak Corner Stairs#1#0,210#Stone Half Stairs#1#0,211#Cobblestone Half Stairs#1#0,212#Acacia Half Stairs#1#0,213#Cashew Half Stairs#1#0,214#Coconut Half Stairs#1#0,215#Ebony Half Stairs#1#0,216#Mango Half Stairs#1#0,217#Meranti Half Stairs#1#0,218#Oak Half Stairs#1#0,220#Motorboat#" + pocetBoat + "#105,221#Wooden Raft#" + pocetBoat + "#100,222#Canoe#" + pocetBoat + "#100,223#Lantern#1#100,224#Binocular#1#100,225#Compass#1#100,230#Chicken Spawner#" + pocetAnimalsCretive + "#0,231#Boar Spawner#" + pocetAnimalsCretive + "#0,232#Baby Boar Spawner#" + pocetAnimalsCretive + "#0,233#Pig Spawner#" + pocetAnimalsCretive + "#0,234#Bunny Spawner#" + pocetAnimalsCretive + "#0,235#Monkey Spawner#" + pocetAnimalsCretive + "#0,236#Gorila Spawner#" + pocetAnimalsCretive + "#0,237#Turtle Spawner#" + pocetAnimalsCretive + "#0,238#Komodo Dragon Spawner#" + pocetAnimalsCretive + "#0,239#Spider Spawner#" + pocetAnimalsCretive + "#0,240#Crab Spawner#" + pocetAnimalsCretive + "#0,250#Acacia Slide Door#1#0,251#Cashew Slide Door#1#0,252#Coconut Slide Door#1#0,253#Ebony Slide Door#1#0,254#Mango Slide Door#1#0,255#Meranti Slide Door#1#0,256#Oak Slide Door#1#0,257#Paper Lantern#1#0,258#Stone Lamp#1#0,259#Mazikiri#1#0,260#Acacia Tansu#1#0,261#Cashew Tansu#1#0,262#Coconut Tansu#1#0,263#Ebony Tansu#1#0,264#Mango Tansu#1#0,265#Meranti Tansu#1#0,266#Oak Tansu#1#0,270#Acacia Coffee Table#1#0,271#Cashew Coffee Table#1#0,272#Coconut Coffee Table#1#0,273#Ebony Coffee Table#1#0,274#Mango Coffee Table#1#0,275#Meranti Coffee Table#1#0,276#Oak Coffee Table#1#0,280#Tatami 1#1#0,281#Tatami 2#1#0,282#Tatami 3#1#0,283#Tatami 4#1#0,284#Tatami 5#1#0,285#Tatami 6#1#0,290#Tatami Wall 1#1#0,291#Tatami Wall 2#1#0,292#Tatami Wall 3#1#0,293#Tatami Wall 4#1#0,294#Tatami Wall 5#1#0,295#Tatami Wall 6#1#0,296#Tatami Wall 7#1#0,297#Tatami Wall 8#1#0,298#Tatami Wall 9#1#0,300#Tatami Wall 10#1#0,301#Tatami Wall 11#1#0,302#Tatami Wall 12#1#0,303#Tatami Wall 13#1#0,304#Tatami Wall 14#1#0,305#Tatami Wall 15#1#0,306#Tatami Wall 16#1#0,307#Tatami Wall 17#1#0,308#Tatami Wall 18#1#0,310#Gray Cushion#1#0,311#Blue Cushion#1#0,312#Brown Cushion#1#0,313#Green Cushion#1#0,314#Orange Cushion#1#0,315#Purple Cushion#1#0,316#Red Cushion#1#0,317#Yellow Cushion#1#0,320#Gray Zaisu#1#0,321#Blue Zaisu#1#0,322#Brown Zaisu#1#0,323#Green Zaisu#1#0,324#Orange Zaisu#1#0,325#Purple Zaisu#1#0,326#Red Zaisu#1#0,327#Yellow Zaisu#1#0";
			// Logs the whole combined creative inventory string to the Unity console.
			Debug.Log(this.nacitajDoInventory);
		}
		else
		{
			// In this branch GameManager.survival is true, so the condition always takes the Prefs
			// path. It reads "LastSelectedItemSlotT" + slot first, then "LastSelectedItemSlot" +
			// slot, and then 0.
			this.lastSelectedItem = ((!GameManager.survival) ? 0 : Prefs.GetInt("LastSelectedItemSlotT" + GameManager.slot, Prefs.GetInt("LastSelectedItemSlot" + GameManager.slot, 0)));
			// When GameManager.mpl is true, the bag is -1 and no backpack is added below.
			// Otherwise the "T" key is tried before the plain key, and -1 is the final default.
			this.bag = ((!GameManager.mpl) ? Prefs.GetInt("BagSlotT" + GameManager.slot, Prefs.GetInt("BagSlot" + GameManager.slot, -1)) : -1);
			// Uses the same pattern as the bag: when GameManager.mpl is true, the inventory string
			// is empty. Otherwise "InventorySlotT" + slot wins over "InventorySlot" + slot, and an
			// empty string is used when neither key exists.
			this.nacitajDoInventory = ((!GameManager.mpl) ? Prefs.GetString("InventorySlotT" + GameManager.slot, Prefs.GetString("InventorySlot" + GameManager.slot, string.Empty)) : string.Empty);
			// Islands without a case below keep this empty string, so they have no default chest
			// contents.
			string defaultChests = string.Empty;
			// Each island case holds one string that may describe several chests. Chests are
			// separated by ';'. Each chest starts with four comma-separated numbers, lists entries
			// in the same four-field '#' form as the inventory string, and ends with "false".
			switch (GameManager.GetIslandID())
			{
			case 6:
				// Here there are two chests: the first holds four Bone Arrow entries, and the
				// second holds a Wooden Bow and two Mango entries.
				defaultChests = "159,39,53,0#Bone Arrow#3#0,2#Bone Arrow#2#0,3#Bone Arrow#4#0,8#Bone Arrow#1#0,false;155,39,53,0#Wooden Bow#1#7,1#Mango#5#0,5#Mango#3#0,false";
				break;
			case 7:
				defaultChests = "111,7,157,0#Bowl#1#0,5#Shark Fin#1#0,6#Stick#10#0,false";
				break;
			case 8:
				defaultChests = "218,21,194,2#Bowl#10#0,4#Banana#40#0,7#Coconut#20#0,false;211,21,196,2#Banana Pie#10#0,3#Flour#50#0,4#Banana#20#0,6#Feather#25#0,false;211,21,194,2#Banana#10#0,4#Silver Bar#2#0,7#Limeberry#50#0,false;211,21,195,2#Rope#10#0,4#Sausage#10#0,7#Egg#30#0,false";
				break;
			case 9:
				defaultChests = "168,20,133,2#Gold Bar#1#0,4#Shark Teeth#2#0,5#Iron Chestplate#1#30,6#Rope#3#1,8#Diamond#1#0,false";
				// The hidden-room object is created only when HintManager.instance.GetHint(23)
				// returns true. HintManager.instance must already exist when Start runs on island
				// 9, or this line throws.
				if (HintManager.instance.GetHint(23))
				{
					// The GameObject constructor given a type array adds a BoxCollider at
					// creation. The object has no renderer or script, so it acts only through its
					// collider and layer.
					GameObject hiddenRoom = new GameObject("HiddenRoom9", new System.Type[]
					{
						typeof(BoxCollider)
					});
					// Layer 21 and the fixed world position are all this code sets on the object.
					// The collider keeps Unity's default size.
					hiddenRoom.layer = 21;
					hiddenRoom.transform.position = new Vector3(164.5f, 17.5f, 142.5f);
				}
				break;
			case 11:
				defaultChests = "151,24,102,2#Silver Axe#1#4,3#Leather Cap#1#25,false";
				if (HintManager.instance.GetHint(27))
				{
					GameObject hiddenRoom = new GameObject("HiddenRoom11", new System.Type[]
					{
						typeof(BoxCollider)
					});
					hiddenRoom.layer = 21;
					hiddenRoom.transform.position = new Vector3(152.5f, 29.5f, 82.5f);
				}
				break;
			case 13:
				defaultChests = "120,26,201,2#Rope#1#0,3#Bowl#1#0,5#Eagle Feather#5#0,false";
				break;
			case 14:
				defaultChests = "111,39,156,2#Rope#5#0,3#Gun Powder#1#0,5#Eagle Feather#5#0,7#Silver Pickaxe#1#3,false";
				if (HintManager.instance.GetHint(28))
				{
					GameObject hiddenRoom = new GameObject("HiddenRoom14", new System.Type[]
					{
						typeof(BoxCollider)
					});
					hiddenRoom.layer = 21;
					hiddenRoom.transform.position = new Vector3(108.5f, 44.5f, 155.5f);
				}
				break;
			case 15:
				defaultChests = "98,26,133,4#Bowl#3#1,5#Bowl#4#1,6#Bowl#1#1,8#Bowl#2#1,false;98,26,134,0#Rope#1#1,1#Mango#1#1,2#Coconut#1#1,false;100,26,131,0#Mango#5#1,4#Limeberry#5#1,6#Stick#5#1,false;100,26,137,2#Stick#3#1,4#Bone Arrowhead#2#1,8#Pearl#2#1,false;101,26,137,0#Cashew#1#1,1#Mango#1#1,2#Mango#1#1,false;102,26,138,0#Pearl#1#1,3#Limeberry#5#1,false;103,26,130,1#Rope#3#1,3#Gun Powder#3#1,8#String#2#1,false;103,26,138,0#String#1#1,1#Coconut#3#1,2#Banana#5#1,false;114,26,127,0#Banana#5#1,5#Grass#5#1,false;114,26,139,3#Green Sea Grass#10#1,5#Bone#4#1,6#Bone#1#1,false;119,26,129,0#Mango#1#1,1#Limeberry#1#1,2#Coconut#1#1,false;124,30,141,0#Grass#5#1,1#Limeberry#5#1,4#Cashew#5#1,false;125,26,127,2#Mango#3#1,5#Bowl#1#1,false;127,26,128,0#Grass#1#1,1#Blue Sea Grass#1#1,2#Blue Color#1#1,false;127,26,139,4#Lantern#1#35,5#Gun Powder#10#1,6#Stick#5#0,false;128,26,128,5#Coconut#3#1,6#Cashew#4#1,7#Limeberry#1#1,8#Cashew#2#1,false;128,30,129,0#Stick#1#1,1#Pearl#1#1,2#Mango#1#1,false;131,26,129,0#Rope#5#1,2#Gun Powder#3#1,5#Mango#5#1,false";
				break;
			case 16:
				defaultChests = "153,17,157,2#String#2#1,3#Mango#1#1,4#Gun Powder#16#1,5#Cashew#1#1,8#Bowl#2#1,false;176,22,145,2#Diamond#1#1,3#Pearl#4#1,5#Lantern#1#60,8#Bowl#20#1,false;167,23,144,2#Pearl#1#1,5#Mushroom#20#1,false;170,23,145,2#Red Mushroom#30#1,3#Pearl#1#1,8#Bowl#20#1,false";
				break;
			case 17:
				defaultChests = "165,11,143,0#Bowl#10#1,3#Bowl#1#1,4#Mango#1#1,7#Gun Powder#8#1,false;164,11,143,5#String#1#1,6#Pearl#1#1,7#Bowl#1#1,false;163,11,143,4#Cashew#20#1,5#Cashew#20#1,7#Gun Powder#8#1,false";
				break;
			case 18:
				defaultChests = "114,22,89,0#Bowl#10#1,3#Bowl#1#1,4#Mango#1#1,7#Coconut#8#1,false;115,22,89,5#Green Sea Grass#1#1,6#Pearl#3#1,7#Bowl#1#1,false;116,23,67,4#Banana#20#1,5#Tortoise Shell#1#1,7#Iron Arrow#18#1,false;121,23,54,2#Meranti Wood#10#1,5#Meranti Bucket#1#10,false;134,23,58,1#Coconut#20#1,4#Banana#10#1,7#Banana#18#1,false;144,23,59,2#Banana#20#1,3#Tortoise Shell#1#1,5#Iron Pickaxe#1#6,false;152,23,67,0#Clownfish#10#1,2#Bobber#1#1,5#Imperial Angelfish#10#1,8#Spotted Butterfliefish#11#1,false;154,23,56,2#Ruby#4#1,3#Ruby#7#1,4#Emerald#3#1,false;155,23,57,0#Sand Block#20#1,1#Yellow Sand Block#3#1,2#Dark Yellow Sand Block#8#1,2#Light Yellow Sand Block#8#1,false;161,24,107,0#Stick#4#1,2#Stick#7#1,3#Meranti Plank#7#1,4#Stick#3#1,7#Meranti Plank#10#1,8#Rope#6#1,false;161,24,108,2#Iron Bar#7#1,5#Silver Bar#9#1,8#Golden Sword#1#4,false;161,24,109,0#Meranti Chair#4#1,1#Meranti Table#1#1,8#Meranti Cupboard#3#1,false;116,29,168,2#Grains#20#1,5#Grains#50#1,6#Grains#40#1,7#Grains#30#1,false;116,29,169,1#Grains#60#1,2#Grains#10#1,3#Grains#40#1,4#Grains#20#1,5#Grains#10#1,false;116,29,170,0#Grains#10#1,1#Grains#15#1,2#Grains#20#1,3#Grains#15#1,4#Grains#10#1,false;116,29,171,5#Grains#5#1,6#Grains#5#1,7#Grains#5#1,8#Grains#5#1,false;116,29,172,0#Grains#10#1,2#Grains#10#1,4#Grains#10#1,6#Grains#10#1,8#Grains#30#1,false";
				break;
			case 20:
				defaultChests = "134,26,88,0#Banana#20#1,1#Banana#10#1,2#Banana#20#1,3#Banana#10#1,4#Banana#20#1,5#Banana#10#1,6#Banana#20#1,7#Banana#10#1,8#Banana#20#1,9#Banana#10#1,false";
				break;
			case 24:
				defaultChests = "62,22,196,0#Shark Teeth#6#0,4#Meranti Leaf#47#0,8#Banana Pie#6#0,false;62,22,197,0#Wooden Bow#1#40,5#Iron Arrow#14#0,5#Iron Arrow#26#0,6#Iron Arrow#7#0,8#Iron Arrow#9#0,false;75,22,196,3#Iron Pickaxe#1#5,4#Pearl#1#0,5#Coconut#5#0,false;75,22,197,2#Iron Bar#13#0,3#Iron Ore#7#0,6#Coal#40#0,7#Gold Bar#5#0,false";
				break;
			case 25:
				defaultChests = "125,27,94,2#Banana#1#0,3#Pearl#5#0,4#Gold Bar#5#0,4#Silver Sword#1#8,false";
				if (HintManager.instance.GetHint(34))
				{
					GameObject hiddenRoom = new GameObject("HiddenRoom25", new System.Type[]
					{
						typeof(BoxCollider)
					});
					hiddenRoom.layer = 21;
					hiddenRoom.transform.position = new Vector3(103f, 37f, 97f);
				}
				break;
			case 26:
				defaultChests = "138,32,158,2#Shark Skin#2#0,5#Stick#29#0,8#Meranti Wood#14#0,false";
				break;
			case 32:
				defaultChests = "125,34,161,0#Iron Bar#4#0,1#Iron Bar#4#0,2#Silver Ore#3#0,3#Silver Ore#6#0,false";
				if (HintManager.instance.GetHint(35))
				{
					GameObject hiddenRoom = new GameObject("HiddenRoom32", new System.Type[]
					{
						typeof(BoxCollider)
					});
					hiddenRoom.layer = 21;
					hiddenRoom.transform.position = new Vector3(131f, 25f, 156f);
				}
				break;
			case 33:
				defaultChests = "137,29,105,2#Coconut#56#0,3#Mango#17#0,4#Feather#44#0,5#Silver Arrowhead#14#0,false;137,29,106,0#Golden Chestplate#1#50,2#Silver Helmet#1#50,5#Leather Trousers#1#40,6#Golden Axe#1#3,false";
				if (HintManager.instance.GetHint(36))
				{
					GameObject hiddenRoom = new GameObject("HiddenRoom33", new System.Type[]
					{
						typeof(BoxCollider)
					});
					hiddenRoom.layer = 21;
					hiddenRoom.transform.position = new Vector3(149f, 28f, 103f);
				}
				break;
			case 35:
				defaultChests = "192,23,194,5#Diamond#2#0,6#Pearl#1#0,false";
				if (HintManager.instance.GetHint(37))
				{
					GameObject hiddenRoom = new GameObject("HiddenRoom35", new System.Type[]
					{
						typeof(BoxCollider)
					});
					hiddenRoom.layer = 21;
					hiddenRoom.transform.position = new Vector3(194f, 36f, 193f);
				}
				break;
			case 39:
				defaultChests = "182,20,195,6#Silver Ore#14#0,7#Rope#3#0,8#Shark Fin#1#0,false";
				if (HintManager.instance.GetHint(39))
				{
					GameObject hiddenRoom = new GameObject("HiddenRoom39", new System.Type[]
					{
						typeof(BoxCollider)
					});
					hiddenRoom.layer = 21;
					hiddenRoom.transform.position = new Vector3(207f, 25f, 188f);
				}
				break;
			case 42:
				defaultChests = "168,21,173,4#Meranti Bucket#1#45,5#Bowl#5#0,6#Meranti Plank#14#0,8#Iron Bar#2#0,false;168,21,175,1#Tortoise Shell#3#0,3#Iron Bow#1#20,5#Sand Block#25#0,6#Banana#30#0,7#Tortoise Helmet#1#50,false";
				break;
			case 44:
				defaultChests = "133,22,63,1#Banana#10#1,2#Banana#5#1,5#Stone Block#10#1,6#Cobblestone#15#1,false;134,22,63,3#Meranti Wood#5#1,5#Rope#10#1,6#Stick#50#1,8#Brown Color#10#1,9#Agave#3#1,false;200,23,65,1#Mango#10#1,3#Bowl#10#1,4#Meranti Bucket#1#35,5#Chest#1#1,false;200,23,66,3#Mango#20#1,4#Limeberry#18#1,5#Banana#22#1,6#Mushroom#10#1,8#Red Mushroom#5#1,9#Corn#1#1,false;64,22,82,1#Dirt Block#5#1,2#Dirt Block#5#1,3#Dirt Block#5#1,5#Dirt Block#5#1,6#Cashew#1#1,8#Cashew#1#1,false;157,46,94,1#Titanium Sword#1#18,3#Diamond#2#1,5#Furnace#1#1,7#Pearl#10#1,9#Propeller#1#1,false;64,22,101,1#Mango#20#1,3#Banana#10#1,5#Mango#2#1,6#Rope#10#1,7#Rope#10#1,false;133,22,120,1#Iron Sword#1#4,2#Iron Sword#1#3,3#Iron Sword#1#5,5#Iron Bar#5#1,6#Charcoal#10#1,7#Meranti Bucket#1#60,8#Furnace#1#1,false;134,22,120,3#Chair#1#1,4#Crafting Table#1#1,5#Cupboard#1#1,6#Meranti Plank#10#1,7#Meranti Door#1#1,8#Coal#10#1,false;57,22,146,3#Pearl#2#1,false;57,22,174,3#Cobblestone Stairs#10#1,4#Cobblestone#2#1,5#Cobblestone#5#1,6#Stone Corner Stairs#5#1,8#Mango#20#1,false;97,22,181,1#Mango#2#1,2#Mango#3#1,4#Mango#5#1,5#Mango#8#1,6#Mango#1#1,7#Mango#10#1,false;115,22,182,2#Bowl#2#1,3#Egg#20#1,5#Grains#5#1,6#Bone Powder#3#1,7#Gun Powder#2#1,8#Limeberry#10#1,9#Bowl#5#1,false;197,22,188,3#Tortoise Body#1#50,5#Lantern#1#30,6#Shiny Glass#10#1,7#Sand Block#20#1,false;68,22,197,3#Grains#10#1,4#Grass#20#1,5#Flour#20#1,6#Bone Powder#20#1,7#White Color#20#1,8#Yellow Color#20#1,false;197,22,202,3#Banana#2#1,4#Eagle Feather#10#1,5#Shark Skin#1#1,6#Scorpion Meat#2#1,7#String#10#1,false;137,22,218,1#Mango#3#1,2#Mango Pie#3#1,3#Mango Cake#2#1,4#Mango#10#1,7#Mango#5#1,false;153,22,218,2#Iron Sheet#2#1,3#Iron Bar#5#1,4#Iron Ore#1#1,5#Coal#10#1,false;182,22,218,3#Eagle Feather#2#1,5#Feather#10#1,7#Corn#2#1,8#Grains#1#1,9#Mango#15#1,false";
				break;
			case 45:
				defaultChests = "155,23,120,2#Stone Block#8#1,3#Cobblestone#5#1,5#Stone Stairs#3#1,6#Dirt Block#10#1,8#Banana#15#1,false;155,23,121,5#Grains#8#1,6#Grass#5#1,7#Corn#2#1,8#Rope#10#1,false;155,23,122,2#Meranti Bucket#1#45,4#Meranti Wood#2#1,5#Meranti Plank#9#1,6#Normal Glass#5#1,7#Cashew#15#1,false;155,23,123,2#Rope#1#1,3#Rope#1#1,5#Rope#3#1,8#Grass#10#1,false;155,23,124,1#Mango#10#1,3#Mango#3#1,4#Mango#11#1,5#Banana#10#1,6#Banana#1#1,false;156,23,131,3#Bone Powder#7#1,4#Feather#12#1,5#Meranti Wood#3#1,6#Bowl#15#1,7#Mango#4#1,false;156,23,137,3#Egg#5#1,4#Mango Pie#3#1,5#Mushroom#8#1,6#Flour#10#1,7#Limeberry Cake#2#1,false;156,23,150,2#Oak Plank#3#1,3#Oak Table#2#1,5#Rope#4#1,6#Rope#7#1,7#Charcoal#8#1,false;157,23,131,2#Lantern#1#30,3#Iron Bar#8#1,5#Coal#3#1,6#Furnace#1#1,8#Limeberry#25#1,false;157,23,147,1#Oak Bucket#1#65,3#Oak Plank#8#1,4#Stick#30#1,5#Oak Cupboard#1#1,7#Cashew#15#1,false;158,23,131,2#Meranti Chair#1#1,3#Oak Chair#1#1,5#Mango Table#1#1,7#Mango Plank#12#1,8#Rope#8#1,false;158,23,137,3#Silver Bar#6#1,4#Silver Helmet#1#40,5#Coal#10#1,6#Torch#1#1,7#Mango#10#1,false;158,23,144,5#Eagle Feather#10#1,6#Coconut#31#1,7#Bowl#14#1,8#Bread Dough#12#1,9#Mango#20#1,false;159,23,131,1#String#2#1,4#Gun Powder#4#1,5#Tortoise Shell#3#1,6#Empty Canister#1#1,8#Cashew#10#1,false";
				break;
			case 47:
				defaultChests = "11,25,106,1#Feather#10#1,3#Egg#10#1,4#Bowl#1#1,6#Stick#14#1,9#Egg#1#1,false;20,25,89,2#Wooden Ladder#1#1,4#Banana#10#1,5#Banana Stam#3#1,6#Limeberry#13#1,8#Bowl#10#1,false;20,25,132,1#Mango#1#1,3#Lantern#1#45,4#Shiny Glass#10#1,6#Cashew#5#1,7#Limeberry#20#1,false;32,25,165,2#Wooden Fence#3#1,3#Charcoal#7#1,5#Pearl#4#1,6#Stick#10#1,8#Meranti Plank#10#1,false;38,25,116,1#Dirt Block#1#1,3#Grass Block#1#1,4#Red Sand Block#10#1,5#Raw Crab#4#1,7#Banana#8#1,false;51,25,81,2#Mango Pie#1#1,4#Grass#10#1,6#Oak Bucket#1#80,7#Meranti Plank#3#1,8#Charcoal#10#1,false;52,25,19,3#Raw Puffer Fish#10#1,4#Spotted Butterfliefish#3#1,5#Clownfish#6#1,6#Imperial Angelfish#3#1,7#Bobber#1#1,false;52,25,81,3#Iron Arrow#12#1,4#Wooden Sword#1#2,5#Bowl#12#1,6#Limeberry#19#1,7#Red Mushroom#6#1,false;53,25,81,2#Rope#14#1,4#Ebony Stick#4#1,5#Compass#1#1,8#Normal Glass#6#1,9#Egg#17#1,false;58,25,37,2#Flour#10#1,5#Grains#1#1,6#Dirt Block#15#1,7#Limeberry#7#1,false;58,25,61,3#Stick#12#1,4#Ebony Stick#1#1,5#Rope#17#1,6#Palm Log#1#1,7#Limeberry#1#1,false;59,25,150,4#Limeberry#14#1,5#Limeberry#9#1,6#Limeberry#2#1,7#Bowl#8#1,8#Pearl#3#1,false;62,25,19,1#Mango Cake Unbaked#1#1,2#Corn#1#1,3#Empty Canister#1#1,4#Iron Sheet#1#1,false;73,25,165,1#Cashew#1#1,2#Cashew#1#1,4#Cashew#1#1,5#Cashew#1#1,7#Cashew#1#1,false;77,25,37,1#Iron Sword#1#3,2#Pork#1#1,3#Squid Tentacle#1#1,5#Meranti Plank#10#1,8#Banana#13#1,false;81,25,19,2#Rope#1#1,3#Leather Cap#1#25,4#Lizard Hide#5#1,5#Raw Crab#3#1,7#Wooden Fence#4#1,false;91,25,129,2#Limeberry#14#1,4#Bowl#1#1,5#Oak Bucket#1#18,6#Oak Bucket#1#68,false;92,25,19,1#Charcoal#1#1,3#Coal#1#1,4#Explosive Block#1#1,5#Raw Oyster#20#1,6#Raw Crab#10#1,false;97,25,71,3#Limeberry#1#1,4#Yellow Color#3#1,5#Brown Sand Block#10#1,6#Mushroom#3#1,8#Coconut#19#1,false;97,25,105,2#Ebony Stick#1#1,3#Pearl#7#1,4#Engine#1#1,6#Limeberry#15#1,7#Rope#17#1,false;105,25,140,2#Egg#18#1,4#Eagle Feather#14#1,5#String#2#1,6#Egg#1#1,8#Banana#8#1,false;125,25,98,2#Bowl#10#1,4#Stick#1#1,5#Gun Powder#8#1,6#Light Green Sand Block#11#1,7#Mango#7#1,false;132,25,134,1#Bone#10#1,2#Bone Powder#6#1,3#Flour#4#1,4#Bowl#1#1,5#Ebony Stick#1#1,false";
				break;
			case 49:
				defaultChests = "169,18,64,1#Lizard Hide#6#1,4#Raw Lizard Meat#1#1,5#Raw Lizard Meat#3#1,6#Bone#16#1,8#Stone Block#11#1,false;170,18,73,5#Pearl#7#1,7#Stick#1#1,8#Bowl#10#1,false;173,20,138,4#Iron Bar#1#1,5#Iron Pickaxe#1#3,6#Gold Bar#1#1,8#Gold Bar#1#1,false;174,18,47,3#Stick#16#1,5#Banana#10#1,6#Pig Leather#13#1,7#Local Map#1#1,false;188,18,56,1#Gun Powder#4#1,2#Gun Powder#2#1,5#Gun Powder#5#1,7#Explosive Block#2#1,false;190,18,66,2#Wooden Bow#1#10,3#Wooden Bow#1#20,4#Iron Arrow#10#1,5#Iron Arrow#15#1,7#Explosive Arrow#10#1,false;194,18,66,3#Coconut#10#1,5#Mango#17#1,6#Cashew#50#1,7#Limeberry#12#1,false;196,18,56,1#Raw Pork#5#1,2#Raw Chicken#10#1,3#Raw Pork#4#1,5#Raw Lizard Meat#8#1,6#Raw Gorilla Meat#5#1,false;202,18,87,2#Wooden Sword#1#3,3#Iron Pickaxe#1#4,5#Iron Bar#10#1,7#Stick#10#1,false;212,18,119,2#Canoe#2#1,5#Limeberry Juice#1#1,false";
				break;
			}
			// The default loot in defaultChests is used only when neither chest key has been saved
			// for this slot. Once chests are saved, the island defaults are never applied again.
			this.nacitajChests = Prefs.GetString("ChestsSlotT" + GameManager.slot, Prefs.GetString("ChestsSlot" + GameManager.slot, defaultChests));
		}
		// Bag values 0, 1 and 2 add the small, normal or big backpack as a one-item string with 46
		// as its first field. The value -1, the default when no bag is saved and the value used
		// when GameManager.mpl is true, adds nothing.
		if (this.bag == 0)
		{
			this.AddItemToInventory(46 + "#Small Backpack#1#0");
		}
		else if (this.bag == 1)
		{
			this.AddItemToInventory(46 + "#Backpack#1#0");
		}
		else if (this.bag == 2)
		{
			this.AddItemToInventory(46 + "#Big Backpack#1#0");
		}
		// DajBagNaChribet is called for every bag value, including -1, after any backpack has been
		// added.
		this.DajBagNaChribet();
		// opicaTime takes the hp of slot 48 when that slot holds a block, and 0 otherwise. The
		// creative array has at least 49 slots only when the decremented page count is 1 or more,
		// or this index throws. With 0 pages the array has exactly 40 slots.
		opicaTime = ((!(this.items[48].block != null)) ? 0f : this.items[48].hp);
		// An item in slot 48 with hp exactly 0 is removed at once. With hp 12.5, opicaTime becomes
		// 12.5 and the item stays. An empty slot gives 0 but is left alone, because the block
		// check fails.
		if (opicaTime == 0f && this.items[48].block != null)
		{
			this.RemoveItem(48, true);
		}
	}
}
