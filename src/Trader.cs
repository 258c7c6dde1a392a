/*
 * Runs one merchant per entry of priceName, all sharing one object. Awake builds a fixed catalogue
 * of offers. Each merchant's eight slots are filled from the offers whose priceId equals the
 * merchant index and whose level does not exceed the game level plus one. Open fills the slots: it
 * rerolls them on a new day, or otherwise restores a saved comma list of catalogue indices. Close
 * writes the slots back to that list and stamps the day. Between the two, OdomkniZamkni, IsItem,
 * IsUnLocked and Kupa check and consume slots of the merchant in ID, while Vylosuj, Save and
 * DropniVeci move the saved lists through Prefs or spill them into the world.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trader : MonoBehaviour {
	/// <summary>
	/// Awake overwrites this with the number of entries in priceName, so the initial 10 only holds
	/// until the first trader wakes.
	/// </summary>
	static public int pocetTraderov = 10;

	/// <summary>
	/// Its length sets how many merchants exist; each index is both a merchant and the priceId that
	/// selects its catalogue entries.
	/// </summary>
	static public string[] priceName = new string[] {"Pearl", "Pearl", "Pearl", "Pearl"};

	public GameObject _arrow;
	public GameObject _count;
	public GameObject _smallCube;
	public GameObject text;
	/// <summary>
	/// Eight slot markers, created lazily by Open; an arrow is shown only when its slot can be
	/// afforded.
	/// </summary>
	GameObject[] arrows;
	/// <summary>
	/// Price labels for the eight slots, also created lazily in Open.
	/// </summary>
	GameObject[] counts;

	/// <summary>
	/// Per merchant and slot, the index into vzory of the offer in that slot, or -1 for an empty or
	/// sold slot.
	/// </summary>
	int[,] trItems;
	/// <summary>
	/// Per merchant and slot, the amount left after paying, as set by OdomkniZamkni; -1 means
	/// empty, sold or not checked since the last Open.
	/// </summary>
	int[,] vydavok;

	/// <summary>
	/// Catalogue of every possible offer. Slots and saved lists store positions in this list, so
	/// entries must keep their order or saved lists will point at different offers.
	/// </summary>
	public List<TrItem> vzory;

	public int ID;

	/// <summary>
	/// Saved slot state per merchant: eight comma-separated vzory indices such as
	/// "12,-1,5,-1,-1,-1,-1,-1", or empty when nothing was stored yet.
	/// </summary>
	string[] dataStr;
	/// <summary>
	/// Per merchant, the day number on which its slots were last closed; Open rerolls when the
	/// current day differs.
	/// </summary>
	int[] days;

	public static Statistika stat;

	/// <summary>
	/// Sizes every per-merchant array from priceName, so it must run before any other method here.
	/// It ends by deactivating the object.
	/// </summary>
	void Awake() {

		stat = FindObjectOfType<Statistika>();

		vzory = new List<TrItem>();
		pocetTraderov = priceName.Length;
		
		arrows = new GameObject[8];
		counts = new GameObject[8];
		
		trItems = new int[priceName.Length, 8];
		vydavok = new int[priceName.Length, 8];

		dataStr = new string[priceName.Length];
		days = new int[priceName.Length];

		for(int i = 0; i < priceName.Length; i++) {
			dataStr[i] = string.Empty;
			days[i] = 0;
		}

		// Arguments are minimum level, merchant index, item name, price and an optional count that
		// defaults to 1. Repeated entries are allowed and make that offer more likely to be drawn.
		vzory.Add(new TrItem(1, 0, "Canoe", 24, 2));
		vzory.Add(new TrItem(1, 0, "Canoe", 26, 2));
		vzory.Add(new TrItem(1, 0, "Grains", 1, 6));
		vzory.Add(new TrItem(1, 0, "Colored Local Map", 13));
		vzory.Add(new TrItem(1, 0, "Egg", 3, 12));
		vzory.Add(new TrItem(1, 0, "Canoe", 14));
		vzory.Add(new TrItem(1, 0, "Grains", 1, 6));
		vzory.Add(new TrItem(1, 0, "Wooden Raft", 20, 2));
		vzory.Add(new TrItem(1, 0, "Wooden Raft", 22, 2));
		vzory.Add(new TrItem(1, 0, "Egg", 2, 12));
		vzory.Add(new TrItem(1, 0, "Stick", 1, 11));
		vzory.Add(new TrItem(1, 0, "Wooden Raft", 13));
		vzory.Add(new TrItem(1, 0, "Leather Cap", 2));
		vzory.Add(new TrItem(1, 0, "Leather Tunic", 4));
		vzory.Add(new TrItem(1, 0, "Leather Trousers", 3));
		vzory.Add(new TrItem(1, 0, "Banana Pie", 1, 2));
		vzory.Add(new TrItem(1, 0, "Furnace", 2));
		vzory.Add(new TrItem(1, 0, "Lantern", 3));
		vzory.Add(new TrItem(1, 0, "Compass", 2));
		vzory.Add(new TrItem(1, 0, "Wooden Bow", 3));
		vzory.Add(new TrItem(1, 0, "Shark Fin", 4));
		vzory.Add(new TrItem(1, 0, "Shark Skin", 3, 2));
		vzory.Add(new TrItem(1, 0, "Coconut", 1, 7));
		vzory.Add(new TrItem(1, 0, "Banana", 1, 8));
		vzory.Add(new TrItem(1, 0, "Banana", 1, 8));
		vzory.Add(new TrItem(1, 0, "Stone Arrow", 1, 10));
		vzory.Add(new TrItem(1, 0, "Pork", 1, 2));
		vzory.Add(new TrItem(1, 0, "Chicken Meat", 2, 5));
		vzory.Add(new TrItem(1, 0, "Stick", 2, 25));
		vzory.Add(new TrItem(1, 0, "Stick", 3, 33));
		vzory.Add(new TrItem(1, 0, "Gun Powder", 5, 5));
		vzory.Add(new TrItem(1, 0, "Bed", 5, 1));
		vzory.Add(new TrItem(1, 0, "Bed", 8, 2));
		vzory.Add(new TrItem(1, 0, "Bed", 10, 3));

		vzory.Add(new TrItem(2, 0, "Stick", 1, 16));
		vzory.Add(new TrItem(2, 0, "Binocular", 3));
		
		vzory.Add(new TrItem(5, 0, "Iron Chestplate", 8));
		vzory.Add(new TrItem(5, 0, "Iron Helmet", 4));
		vzory.Add(new TrItem(5, 0, "Iron Leggings", 6));
		vzory.Add(new TrItem(5, 0, "Canoe", 30, 3));
		vzory.Add(new TrItem(5, 0, "Grains", 2, 15));
		vzory.Add(new TrItem(5, 0, "Brick Block", 1, 5));
		vzory.Add(new TrItem(5, 0, "Concrete", 5));

		vzory.Add(new TrItem(6, 0, "Canoe", 12));
		vzory.Add(new TrItem(6, 0, "Wooden Raft", 12));

		vzory.Add(new TrItem(8, 0, "Sausage", 1, 2));
		vzory.Add(new TrItem(10, 0, "Canoe", 11));
		vzory.Add(new TrItem(10, 0, "Wooden Raft", 10));
		vzory.Add(new TrItem(10, 0, "Iron Arrow", 1, 5));
		vzory.Add(new TrItem(10, 0, "Coconut", 1, 6));
		vzory.Add(new TrItem(10, 0, "Big Backpack", 30));
		vzory.Add(new TrItem(10, 0, "Explosive Arrow", 5));
		
		vzory.Add(new TrItem(15, 0, "Explosive Arrow", 9, 3));
		vzory.Add(new TrItem(15, 0, "Explosive Block", 15));
		
		vzory.Add(new TrItem(20, 0, "Explosive Arrow", 20, 10));
		vzory.Add(new TrItem(20, 0, "Explosive Block", 30, 3));

		vzory.Add(new TrItem(1, 1, "Canoe", 26, 2));
		vzory.Add(new TrItem(1, 1, "Canoe", 14));
		vzory.Add(new TrItem(1, 1, "Gun Powder", 2, 3));
		vzory.Add(new TrItem(1, 1, "Wooden Raft", 22, 2));
		vzory.Add(new TrItem(1, 1, "Stick", 1, 11));
		vzory.Add(new TrItem(1, 1, "Wooden Raft", 13));
		vzory.Add(new TrItem(1, 1, "Gun Powder", 2, 3));
		vzory.Add(new TrItem(1, 1, "Furnace", 2));
		vzory.Add(new TrItem(1, 1, "Lantern", 3));
		vzory.Add(new TrItem(1, 1, "Gun Powder", 5, 5));
		vzory.Add(new TrItem(1, 1, "Compass", 2));
		vzory.Add(new TrItem(1, 1, "Wooden Bow", 3));
		vzory.Add(new TrItem(1, 1, "Shark Fin", 4));
		vzory.Add(new TrItem(1, 1, "Gun Powder", 5, 5));
		vzory.Add(new TrItem(1, 1, "Shark Skin", 3, 2));
		vzory.Add(new TrItem(1, 1, "Stone Arrow", 1, 10));
		vzory.Add(new TrItem(1, 1, "Gun Powder", 8, 10));
		vzory.Add(new TrItem(1, 1, "Stick", 2, 25));
		vzory.Add(new TrItem(1, 1, "Gun Powder", 8, 10));
		vzory.Add(new TrItem(1, 1, "Bed", 3, 1));
		vzory.Add(new TrItem(1, 1, "Bed", 5, 2));
		vzory.Add(new TrItem(1, 1, "Bed", 6, 3));

		vzory.Add(new TrItem(2, 1, "Binocular", 2));

		vzory.Add(new TrItem(5, 1, "Canoe", 30, 3));
		vzory.Add(new TrItem(5, 1, "Brick Block", 1, 5));
		vzory.Add(new TrItem(5, 1, "Gun Powder", 12, 15));
		vzory.Add(new TrItem(5, 1, "Brick Block", 2, 12));
		vzory.Add(new TrItem(5, 1, "Gun Powder", 12, 15));
		vzory.Add(new TrItem(5, 1, "Gun Powder", 15, 18));

		vzory.Add(new TrItem(6, 1, "Canoe", 12));
		vzory.Add(new TrItem(6, 1, "Wooden Raft", 12));

		vzory.Add(new TrItem(10, 1, "Canoe", 11));
		vzory.Add(new TrItem(10, 1, "Brick Block", 5, 20));
		vzory.Add(new TrItem(10, 1, "Gun Powder", 20, 20));
		vzory.Add(new TrItem(10, 1, "Wooden Raft", 10));
		vzory.Add(new TrItem(10, 1, "Iron Arrow", 1, 5));
		vzory.Add(new TrItem(10, 1, "Gun Powder", 20, 20));
		vzory.Add(new TrItem(10, 1, "Big Backpack", 30));
		vzory.Add(new TrItem(10, 1, "Explosive Arrow", 5));
		vzory.Add(new TrItem(10, 1, "Gun Powder", 20, 20));
		vzory.Add(new TrItem(10, 1, "Gun Powder", 25, 30));
		
		vzory.Add(new TrItem(15, 1, "Explosive Arrow", 9, 3));
		vzory.Add(new TrItem(15, 1, "Explosive Block", 15));
		
		vzory.Add(new TrItem(20, 1, "Explosive Arrow", 20, 10));
		vzory.Add(new TrItem(20, 1, "Explosive Block", 30, 3));

		vzory.Add(new TrItem(1, 2, "Canoe", 26, 2));
		vzory.Add(new TrItem(1, 2, "Canoe", 24, 2));
		vzory.Add(new TrItem(1, 2, "Canoe", 14));
		vzory.Add(new TrItem(1, 2, "Grains", 1, 5));
		vzory.Add(new TrItem(1, 2, "Grains", 2, 10));
		vzory.Add(new TrItem(1, 2, "Tortoise Shell", 3, 2));
		vzory.Add(new TrItem(1, 2, "Ruby", 1, 2));
		vzory.Add(new TrItem(1, 2, "Ruby", 2, 4));
		vzory.Add(new TrItem(1, 2, "Emerald", 1, 2));
		vzory.Add(new TrItem(1, 2, "Emerald", 2, 4));
		vzory.Add(new TrItem(1, 2, "Banana", 1, 8));
		vzory.Add(new TrItem(1, 2, "Green Sea Grass", 1, 5));
		vzory.Add(new TrItem(1, 2, "Green Sea Grass", 2, 10));
		vzory.Add(new TrItem(1, 2, "Blue Sea Grass", 1, 5));
		vzory.Add(new TrItem(1, 2, "Blue Sea Grass", 2, 10));
		vzory.Add(new TrItem(1, 2, "Red Sea Grass", 1, 5));
		vzory.Add(new TrItem(1, 2, "Red Sea Grass", 2, 10));
		vzory.Add(new TrItem(1, 2, "Meranti Bucket", 3));
		vzory.Add(new TrItem(1, 2, "Banana Pie", 1, 2));
		vzory.Add(new TrItem(1, 2, "Fishing Rod", 4));
		vzory.Add(new TrItem(1, 2, "Bobber", 2));
		vzory.Add(new TrItem(1, 2, "Clownfish", 1, 5));
		vzory.Add(new TrItem(1, 2, "Imperial Angelfish", 1, 5));
		vzory.Add(new TrItem(1, 2, "Spotted Butterfliefish", 1, 5));
		vzory.Add(new TrItem(1, 2, "Charcoal", 5));
		vzory.Add(new TrItem(1, 2, "Bed", 15, 3));

		vzory.Add(new TrItem(2, 2, "Binocular", 3));

		vzory.Add(new TrItem(5, 2, "Iron Sword", 4));
		vzory.Add(new TrItem(5, 2, "Banana", 2, 15));

		vzory.Add(new TrItem(8, 2, "Silver Sword", 10));
		vzory.Add(new TrItem(12, 2, "Golden Sword", 15));

		vzory.Add(new TrItem(15, 2, "Grains", 1, 7));
		vzory.Add(new TrItem(15, 2, "Canoe", 30, 3));
		vzory.Add(new TrItem(15, 2, "Silver Sword", 7));
		vzory.Add(new TrItem(15, 2, "Tortoise Shell", 3, 3));
		vzory.Add(new TrItem(15, 2, "Tortoise Shell", 5, 5));
		vzory.Add(new TrItem(15, 2, "Meranti Bucket", 2));
		vzory.Add(new TrItem(15, 2, "Silver Helmet", 8));
		vzory.Add(new TrItem(15, 2, "Silver Chestplate", 16));
		vzory.Add(new TrItem(15, 2, "Silver Leggings", 12));
		vzory.Add(new TrItem(15, 2, "Fishing Rod", 3));

		vzory.Add(new TrItem(20, 2, "Ruby Block", 7));
		vzory.Add(new TrItem(20, 2, "Green Sea Grass", 2));
		vzory.Add(new TrItem(20, 2, "Blue Sea Grass", 2, 15));
		vzory.Add(new TrItem(20, 2, "Red Sea Grass", 2, 15));

		vzory.Add(new TrItem(25, 2, "Golden Sword", 10));
		vzory.Add(new TrItem(25, 2, "Ruby", 1, 3));
		vzory.Add(new TrItem(25, 2, "Ruby", 2, 5));
		vzory.Add(new TrItem(25, 2, "Emerald", 1, 3));
		vzory.Add(new TrItem(25, 2, "Emerald", 2, 5));
		vzory.Add(new TrItem(25, 2, "Banana", 2, 20));
		vzory.Add(new TrItem(25, 2, "Silver Helmet", 7));
		vzory.Add(new TrItem(25, 2, "Silver Chestplate", 14));
		vzory.Add(new TrItem(25, 2, "Silver Leggings", 11));

		vzory.Add(new TrItem(1, 3, "Chest", 1, 3));
		vzory.Add(new TrItem(1, 3, "Chest", 2, 5));
		vzory.Add(new TrItem(1, 3, "Furnace", 1));
		vzory.Add(new TrItem(1, 3, "Grains", 1, 8));
		vzory.Add(new TrItem(1, 3, "Local Map", 1));
		vzory.Add(new TrItem(1, 3, "World Map", 5));
		vzory.Add(new TrItem(1, 3, "Cashew Bucket", 2));
		vzory.Add(new TrItem(1, 3, "Meranti Bucket", 2));
		vzory.Add(new TrItem(1, 3, "Limeberry Juice", 2, 15));
		vzory.Add(new TrItem(1, 3, "Parrot Feather", 1, 20));
		vzory.Add(new TrItem(1, 3, "Gorilla Meat", 1, 2));
		vzory.Add(new TrItem(1, 3, "Grilled Puffer Fish", 1, 10));
		vzory.Add(new TrItem(1, 3, "Rabbit", 1, 4));
		vzory.Add(new TrItem(1, 3, "Corn", 1, 7));
		vzory.Add(new TrItem(1, 3, "Stick", 1, 45));
		vzory.Add(new TrItem(1, 3, "Canoe", 12));
		vzory.Add(new TrItem(1, 3, "Cashew Chair", 1));
		vzory.Add(new TrItem(1, 3, "Cashew Chair", 2, 2));
		vzory.Add(new TrItem(1, 3, "Mango Cake", 1, 3));
		vzory.Add(new TrItem(1, 3, "Banana Cake", 1, 3));
		vzory.Add(new TrItem(1, 3, "Limeberry Cake", 1, 3));
		vzory.Add(new TrItem(1, 3, "Bed", 10, 2));

		vzory.Add(new TrItem(2, 3, "Binocular", 5));

		vzory.Add(new TrItem(5, 3, "Chest", 1, 4));
		vzory.Add(new TrItem(5, 3, "Furnace", 1, 2));
		vzory.Add(new TrItem(5, 3, "Grains", 1, 10));
		vzory.Add(new TrItem(5, 3, "Ceramic Bucket", 6));
		vzory.Add(new TrItem(5, 3, "Gorilla Leather", 2, 5));
		vzory.Add(new TrItem(5, 3, "Ebony Stick", 1, 20));
		vzory.Add(new TrItem(5, 3, "Parrot Feather", 1, 25));
		vzory.Add(new TrItem(5, 3, "Limeberry Juice", 3, 25));
		vzory.Add(new TrItem(5, 3, "Corn", 2, 16));
		vzory.Add(new TrItem(5, 3, "Canoe", 10));
		vzory.Add(new TrItem(15, 3, "Iron Bar", 1, 3));
		vzory.Add(new TrItem(15, 3, "Iron Pickaxe", 3));
		vzory.Add(new TrItem(15, 3, "Colored Local Map", 10));
		vzory.Add(new TrItem(15, 3, "Iron Sheet", 1));
		vzory.Add(new TrItem(15, 3, "Propeller", 5));

		vzory.Add(new TrItem(20, 3, "Fuel Canister", 5));
		vzory.Add(new TrItem(20, 3, "Silver Bar", 2, 4));
		vzory.Add(new TrItem(20, 3, "Silver Axe", 2));
		vzory.Add(new TrItem(20, 3, "Concrete", 5));
		vzory.Add(new TrItem(20, 3, "Gun Powder", 1, 4));
		vzory.Add(new TrItem(20, 3, "Gold Bar", 2));

		vzory.Add(new TrItem(50, 3, "Engine", 50));
		vzory.Add(new TrItem(50, 3, "Diamond", 10));

	
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Treats count as the buyer's amount. It shows the slot's arrow only if the slot holds an
	/// offer priced at most count, and stores the remainder. For example, price 13 with count 20
	/// stores 7, while with count 10 it stores -3 and hides the arrow. An empty slot stores -1.
	/// </summary>
	public void OdomkniZamkni(int id, int count) {

		arrows[id].SetActive(trItems[ID, id] > -1 && vzory[trItems[ID, id]].price <= count);
		if (trItems[ID, id] > -1)
			vydavok[ID, id] = (count - vzory[trItems[ID, id]].price);
		else
			vydavok[ID, id] = -1;

	}

	/// <summary>
	/// True only for a filled slot whose offer has a positive price.
	/// </summary>
	public bool IsItem(int id) {
		return (trItems[ID, id] > -1 && vzory[trItems[ID, id]].price > 0);
	}

	/// <summary>
	/// Returns the remainder stored by OdomkniZamkni. An unaffordable offer yields a negative value
	/// other than -1, so callers must compare the sign rather than test for -1.
	/// </summary>
	public int IsUnLocked(int id) {
		return vydavok[ID, id];
	}

	/// <summary>
	/// Marks the slot as sold. Because it becomes -1, Close saves it as empty and the offer is not
	/// restored later the same day. The arrow and count objects must already exist, as created by
	/// an earlier Open with losovanie false.
	/// </summary>
	public void Kupa(int id) {
		stat.OnBoughtItem();
		trItems[ID, id] = -1;
		vydavok[ID, id] = -1;

		arrows[id].SetActive(false);
		counts[id].SetActive(false);
	}

	/// <summary>
	/// With losovanie false, the ID argument is replaced by this.ID, and the slot visuals and
	/// inventory entries are produced. With losovanie true, only trItems of the given merchant is
	/// filled, which lets Vylosuj refresh merchants that are not on screen.
	/// </summary>
	public void Open(int ID, bool losovanie) {

		
		if (!losovanie) {
			ID = this.ID;
			text.GetComponent<GUIText>().text = GetName.GetText("tradersell");
		}

		int pocet;

		// A merchant is rerolled when its stored day differs from the current one; days starts at
		// 0 until Close or Vylosuj sets it.
		var newDay = days[ID] != FindObjectOfType<DayNight>().GetDays();

		List<TrItem> tempVzory = new List<TrItem>();
		// Candidates are this merchant's entries with level up to the game level plus one; for
		// example, game level 4 admits entries of level 1 to 5.
		GetTempVzory(tempVzory, 1 + FindObjectOfType<Level>().level, ID);

		if (newDay) {
			// Integer Random.Range excludes its upper bound, so a new day fills 3 to 8 slots. On
			// the same day all eight are read back from dataStr.
			pocet = Random.Range(3, 9);
		} else {
			pocet = 8;
		}

		for (int i = 0; i < 8; i++) {

			if (!losovanie) {
				if (!arrows[i]) {
					arrows[i] = Instantiate(_arrow) as GameObject;
					arrows[i].transform.parent = transform;
					// Slots are laid out left to right with a step of 0.10014 local units, and
					// labels sit below the arrows.
					arrows[i].transform.localPosition = new Vector3(-0.353f + i * 0.10014f, -0.08f, 1.02f);
				}
				if (!counts[i]) {
					counts[i] = Instantiate(_count) as GameObject;
					counts[i].transform.parent = transform;
					counts[i].transform.localPosition = new Vector3(-0.353f + i * 0.10014f, -0.43f, 1.02f);
				}
			}

			if (i < pocet) {

				int iduIndex;

				if (newDay || dataStr[ID] == string.Empty) {
					// Picks a random candidate and turns it back into its catalogue index, because
					// slots and saved lists hold indices into vzory, not positions in tempVzory.
					iduIndex = vzory.IndexOf(tempVzory[Random.Range(0, tempVzory.Count)]);
				} else {
					// Restores slot i from the saved list, which Close writes with eight entries.
					iduIndex = int.Parse(dataStr[ID].Split(',')[i]);
				}

				if (iduIndex > -1) {

					trItems[ID, i] = iduIndex;
					//Get price
					if (!losovanie) {
						counts[i].GetComponent<GUIText>().text = vzory[iduIndex].price.ToString();
						counts[i].SetActive(true);
						// Puts the offered item into inventory slot 74 + i as a
						// "slot#name#count#-1" string, so the eight offer slots map onto inventory
						// slots 74 to 81.
						FindObjectOfType<Inventory>().AddItemToInventory((74 + i).ToString() + "#" + vzory[iduIndex].name + "#" + vzory[iduIndex].count + "#-1");
					}
				} else {
					trItems[ID, i] = -1;
				}
			} else {
				trItems[ID, i] = -1;
			}

			// Affordability is reset, so OdomkniZamkni must run again before IsUnLocked reports
			// anything but -1.
			vydavok[ID, i] = -1;
		}

		tempVzory.Clear();
	}

	/// <summary>
	/// Serialises the merchant's eight slots into dataStr, clears them and stamps the current day.
	/// A later Open on the same day therefore restores exactly these offers, with sold ones as -1.
	/// </summary>
	public void Close(int ID, bool losovanie) {
		if (!losovanie) {
			ID = this.ID;
		}

		//Ulozit

		dataStr[ID] = string.Empty;
		for (int i = 0; i < 8; i++) {
			if (!losovanie) {
				if (counts[i])
					counts[i].SetActive(false);
				if (arrows[i])
					arrows[i].SetActive(false);
			}

			//Ulozenia

			if (i == 0)
				dataStr[ID] = trItems[ID, i].ToString();
			else
				dataStr[ID] += "," + trItems[ID, i].ToString();

			trItems[ID, i] = -1;
			vydavok[ID, i] = -1;
		}
		print ("Trader" + ID + ": " + dataStr[ID]);
		days[ID] = FindObjectOfType<DayNight>().GetDays();
	}

	/// <summary>
	/// Appends to the caller's list without clearing it, so the list should be empty on entry or
	/// duplicates will weight the draw.
	/// </summary>
	public void GetTempVzory(List<TrItem> tempVzory, int level, int ID) {
		for (int i = 0; i < vzory.Count; i++) {
			if (vzory[i].priceId == ID && vzory[i].level <= level)
				tempVzory.Add(vzory[i]);
		}
	}

	/// <summary>
	/// Handles every merchant except the one on screen, or all of them while this object is
	/// inactive. It loads the saved day and list, preferring the T-prefixed keys written by
	/// Save("T") and falling back to the plain keys and then to memory. It then runs a silent Open
	/// and Close, so a merchant with a stale day gets a fresh saved list.
	/// </summary>
	public void Vylosuj() {
		for (int i = 0; i < priceName.Length; i++) {
			if (!gameObject.activeSelf || i != ID) {
				days[i] = Prefs.GetInt("TraderDayT" + i, Prefs.GetInt("TraderDay" + i, days[i]));
				dataStr[i] = Prefs.GetString("TraderT" + i, Prefs.GetString("Trader" + i, dataStr[i]));

				Open(i, true);
				Close(i, true);
			}
		}
	}

	/// <summary>
	/// Spawns each unsold offer of the merchant near pos, count copies apiece, then marks all eight
	/// slots empty. It does nothing if no list was saved for the merchant.
	/// </summary>
	public void DropniVeci(int ID, Vector3 pos) {
		if (dataStr[ID] != string.Empty) {

			for(int i = 0; i < 8; i++) {
				int id = int.Parse(dataStr[ID].Split(',')[i]);

				if (id > -1) {
					for(int j = 0; j < vzory[id].count; j++) {
						DropniVec(pos, id);
					}
				}
			}

			dataStr[ID] = "-1,-1,-1,-1,-1,-1,-1,-1";
		}
	}
	
	private void DropniVec(Vector3 plpos, int id) {
		// Places each item in one of the 3x3 columns around the position, since Random.Range(0, 3)
		// gives offsets of -1, 0 or +1, then sets its height to the empty height the map reports.
		Vector3i pos = new Vector3i((int)plpos.x - 1 + Random.Range(0, 3), (int)plpos.y, (int)plpos.z - 1 + Random.Range(0, 3));
		pos.y = Map.instance.GetHigherEmptyY(pos);
		// Adds 0.25, 0.5 or 0.75 on each axis so items landing in the same cell do not coincide.
		GameObject db = Instantiate(_smallCube, new Vector3(pos.x + 0.25f * Random.Range(1, 4), pos.y + 0.25f * Random.Range(1, 4), pos.z + 0.25f * Random.Range(1, 4)), new Quaternion(0,0,0,0)) as GameObject;

		// The spawned cube takes the hp of the block found by the offer's name. It carries that
		// block's newItem when there is one, otherwise the block itself.
		Block block = BlockSet.instance.FindBlock(vzory[id].name);
		db.GetComponent<SmallCubeCollision>().hp = block.hp;
		
		if (block.newItem)
			db.GetComponent<SmallCubeCollision>().block = block.newItem;
		else
			db.GetComponent<SmallCubeCollision>().block = block;
	}

	/// <summary>
	/// Writes every merchant's list and day under keys built from temp and the index. For example,
	/// temp "T" and merchant 2 give "TraderT2" and "TraderDayT2", which are the keys Vylosuj reads
	/// first.
	/// </summary>
	public void Save(string temp) {
		for (int i = 0; i < priceName.Length; i++) {
			print (i + ": day: " + days[i] + " trader: " + dataStr[i]);
			Prefs.SetString("Trader" + temp + i, dataStr[i]);
			Prefs.SetInt("TraderDay" + temp + i, days[i]);
		}
	}
}

/// <summary>
/// One catalogue offer: it can be drawn once Open's level limit reaches level, it is sold by the
/// merchant whose index equals priceId, and it gives count items for price.
/// </summary>
public class TrItem {

	public int level;

	public int priceId;

	public string name;
	public int price;
	public int count;

	public TrItem(int level, int priceId, string name, int price) {
		this.level = level;
		this.priceId = priceId;
		this.name = name;
		this.price = price;
		count = 1;
	}

	public TrItem(int level, int priceId, string name, int price, int count) {
		this.level = level;
		this.priceId = priceId;
		this.name = name;
		this.price = price;
		this.count = count;
	}
}
