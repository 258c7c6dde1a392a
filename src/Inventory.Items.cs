/*
 * Keeps the slots in the items array in step with what the player sees. Strings of the form
 * "slot#name#count#hp" are parsed into stacks, which can then be removed or drained, and each
 * slot's icon, count label and durability bar are redrawn to match. Adding and removing both go
 * through ShowItemInInventory. It builds or destroys the icon object named itemname plus the slot
 * index, and in survival it switches off the lantern light, compass and binocular when their item
 * is gone. Slots below 40 form the selectable grid, 45, 47 and 49 hold the armor pieces summed by
 * GetArmor, and 48 has its own bar. Durability lives in each icon's Bar child and is copied into
 * Item.hp while it stays above zero.
 */
using System;
using System.Globalization;
using UnityEngine;
using Ionic.Zlib;
using DG.Tweening;

public partial class Inventory : MonoBehaviour
{
	/// <summary>
	/// Records the selected slot as the lantern slot that SetBarLantern drains, and caches its icon
	/// by the itemname-plus-index name that ShowItemInInventory gives icons.
	/// </summary>
	public void AddLanternBar()
	{
		lampas = GameObject.Find(itemname + selectedItem.ToString());
		lampasId = selectedItem;
	}

	public void AddCompass()
	{
		compassId = selectedItem;
	}

	public void AddBinocular()
	{
		binocularId = selectedItem;
		GetComponent<Dalekohlad>().UseBinocular(0);
	}

	public void AddMap()
	{
		mapaId = selectedItem;
		mapaName = items[mapaId].block.name;
	}

	/// <summary>
	/// Parses "slot#name#count#hp", reading hp with the invariant culture so "0.5" is expected. A
	/// negative slot places the item automatically, and a slot of 0 or more writes straight into
	/// that slot. Returns -1 when nothing was stored (zero count, unknown name or no room),
	/// otherwise the count that did not fit, which is 0 when everything went in.
	/// </summary>
	public int AddItemToInventory(string item)
	{
		string[] itemlist = item.Split('#');
		int col = int.Parse (itemlist [0]);
		string name = itemlist [1];
		int count = int.Parse (itemlist [2]);
		float hp = float.Parse (itemlist [3], CultureInfo.InvariantCulture);

		if (count == 0) {
			return -1;
		}

		Block block = BlockSet.instance.FindBlock (name);
		if (block) {
			if (block.bag && col < 40) {
				bagInInv = true;
			}
			// Hints and crafting-page unlocks run only when nacitajDoInventory is empty and the
			// target is the grid or slot 44, 59 or 63. The first block with id 25 or 42 unlocks
			// page 1 or 16.
			if (nacitajDoInventory == string.Empty) {
				if (col < 40 || col == 44 || col == 59 || col == 63) {
					HintsInventory (name);

					if (!craftingScreen.IsPageUnlocked(1) && block.blockID == 25)
						craftingScreen.SetPageUnlocked(1);
					else if (!craftingScreen.IsPageUnlocked(16) && block.blockID == 42)
						craftingScreen.SetPageUnlocked(16);
				}
			}
			if (col < 0) {
				// Only slot -1 plays the pickup sound; other negative slots place silently.
				if (col == -1) {
					Sound.Play(Sound.clip[11], playerGP ? Sound.LISTENER.PLAYER : Sound.LISTENER.TV);
				}

				// The search window depends on the mode: slots 4-6 in multiplayer mode 1 and 3-6
				// in mode 2. Otherwise it runs from 0 up to column, 20, 30 or 40 when bag is -1,
				// 0, 1 or anything else.
				int start = (GameManager.mpl && GameManager.mpmode == 1) ? 4 : (GameManager.mpl && GameManager.mpmode == 2) ? 3 : 0;
				int end;
				if (GameManager.mpl && (GameManager.mpmode == 1 || GameManager.mpmode == 2)) {
					end = 7;
				} else {
					if (bag == -1)
						end = column;
					else if (bag == 0)
						end = 20;
					else if (bag == 1)
						end = 30;
					else
						end = 40;
				}

				// The first pass tops up a stack of the same block that is below 100, and
				// ibaBuranie items, oblecenie, prsten and the lantern never stack. Only the first
				// such stack is used: a stack of 95 plus 10 becomes 100, and 10 - (100 - 95) = 5
				// is returned.
				for (int i = start; i < end; i++) {
					if (items [i].block == block && items [i].count < 100 && !items[i].block.ibaBuranie) {
						if (!items[i].block.ostatne || items[i].block.name != "Lantern")
						if (!items[i].block.oblecenie && !items[i].block.prsten) {
							int old = items [i].count;
							items [i].count += count;
							items [i].count = Mathf.Min (items [i].count, 100);

							ShowItemInInventory (i, true);
							if (selectedItem == i) {
								builder.SetSelectedBlock (items [selectedItem].block);
								SetTool (items [selectedItem].block);
							}

							return count - (items [i].count - old);
						}
					}
				}

				// The second pass puts the whole count into the first empty slot in the window,
				// keeping the parsed hp.
				for (int i = start; i < end; i++) {
					if (items [i].block == null) {
						items [i] = new Item(block, count, hp);
						ShowItemInInventory (i, true);

						if (selectedItem == i) {
							builder.SetSelectedBlock (items [selectedItem].block);
							SetTool (items [selectedItem].block);
							if (items[selectedItem].block && VypinacGUI.vypni) 
								SetSelectedItemName(items[selectedItem].block.itemName);
							else
								SetSelectedItemName(string.Empty);
						}
						return 0;
					}
				}
				return -1;
			} else {
				// An explicit slot is replaced rather than merged when it is empty, holds another
				// block, or holds a bag or oblecenie item. An hp below -0.1 (such as -1) means the
				// block's default hp. Merging here adds count with no cap at 100.
				if (items [col].count == 0 || items [col].block != block || block.bag || block.oblecenie) {
					items [col] = new Item (block, count, hp < -0.1f ? block.hp : hp);
				} else {
					items [col].count += count;
				}
				ShowItemInInventory (col, true);

				if (selectedItem == col) {
					builder.SetSelectedBlock (items [selectedItem].block);
					SetTool (items [selectedItem].block);
				}

				return 0;
			}
		} else {
			print (name + " nenajdeny !!!");
			return -1;
		}
	}

	/// <summary>
	/// Dry run of AddItemToInventory's automatic placement using the same string format, changing
	/// nothing. Returns false while crafting or for an unknown name, and reports any slot other
	/// than -1 as fitting.
	/// </summary>
	public bool AddItemToInventoryTest(string item)
	{
		if (crafting)
		{
			return false;
		}

		string[] itemlist = item.Split('#');
		int col = int.Parse(itemlist[0]);
		string name = itemlist[1];
		int count = int.Parse(itemlist[2]);
		float hp = float.Parse(itemlist[3], CultureInfo.InvariantCulture);

		Block block = BlockSet.instance.FindBlock(name);
		if (block)
		{
			if (col == -1)
			{
				int start = (GameManager.mpl && GameManager.mpmode == 1) ? 4 : (GameManager.mpl && GameManager.mpmode == 2) ? 3 : 0;
				int end;
				if (GameManager.mpl && (GameManager.mpmode == 1 || GameManager.mpmode == 2))
				{
					end = 7;
				}
				else
				{
					if (bag == -1)
						end = column;
					else if (bag == 0)
						end = 20;
					else if (bag == 1)
						end = 30;
					else
						end = 40;
				}

				for (int i = start; i < end; i++)
				{
					if (items[i].block == block && items[i].count < 100 && !items[i].block.ibaBuranie)
					{
						if (!items[i].block.ostatne || items[i].block.name != "Lantern")
						if (!items[i].block.oblecenie && !items[i].block.prsten)
						{
							return true;
						}
					}
				}

				for (int i = start; i < end; i++)
				{
					if (items[i].block == null)
					{
						return true;
					}
				}
				// Shows the full-inventory hint before refusing the pickup.
				HintManager.instance.ShowHint(Hints.doluInventory);
				return false;
			}
			else
			{
				return true;
			}
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Rebuilds one chest from a comma-separated record: x,y,z, then item entries
	/// "slot#name#count#hp", then a last field that must be exactly "True" to set moja. For example
	/// "1,2,3,0#Stone#5#1,True" has 5 fields, so count is 4 and the loop reads only field 3.
	/// </summary>
	public void AddChest(string cheststr)
	{
		string[] coords = cheststr.Split(',');
		int x = int.Parse(coords[0]);
		int y = int.Parse(coords[1]);
		int z = int.Parse(coords[2]);

		int count = coords.Length - 1;
		bool part = coords[coords.Length - 1] == "True" ? true : false;

		// Puts a Chest block at the position first if one is not already there, so the spawned
		// chest object has a matching map block.
		if (!Map.instance.GetBlock(x, y, z).block || Map.instance.GetBlock(x, y, z).block.name != "Chest")
		{
			MapBuilder.SetBlockAndRebuild(Map.instance, new Vector3i(x, y, z), new DataBlock(BlockSet.instance.FindBlock("Chest")));
		}

		GameObject chest = (GameObject)Instantiate(builder.chest);
		chest.transform.position = new Vector3(x, y, z);
		// The object name carries the coordinates, for example "chest1,2,3".
		chest.transform.name = "chest" + x + "," + y + "," + z;
		chest.GetComponent<Chest>().moja = part;

		for (int i = 3; i < count; i++)
		{
			string[] item = coords[i].Split('#');
			int w = int.Parse(item[0]);
			string blok = item[1];
			int c = int.Parse(item[2]);
			float h = float.Parse(item[3], CultureInfo.InvariantCulture);

			// Each entry overwrites the chest's items at its own slot index.
			chest.GetComponent<Chest>().items[w] = new Item(BlockSet.instance.FindBlock(blok), c, h);
		}
	}

	/// <summary>
	/// A true isBow clears the selected slot and a false one clears bowPos. The whole stack goes,
	/// and the held tool is hidden.
	/// </summary>
	public void RemoveItem(bool isBow)
	{
		RemoveItem(isBow ? selectedItem : bowPos, true);
		SetTool(null);
	}

	/// <summary>
	/// Removes one of the block, or the whole stack when all is set. It looks in the selected slot
	/// first, then in the first slot holding the block; a null or absent block does nothing. When
	/// the stack empties, the builder selection and tool are cleared even if that slot was not
	/// selected.
	/// </summary>
	public void RemoveItem(Block block, bool all)
	{
		if (block)
		{
			int i = -1;
			if (items[selectedItem].block == block)
			{
				i = selectedItem;
			}
			else
			{
				for (int j = 0; j < items.Length; j++)
				{
					if (items[j].block && items[j].block == block)
					{
						i = j;
						break;
					}
				}
			}
			if (i != -1)
			{
				items[i].count--;
				if (items[i].count == 0 || all)
				{
					builder.SetSelectedBlock(null);
					SetTool(null);
					items[i] = new Item();
					ShowItemInInventory(i, false);

					if (i == selectedItem)
					{
						SetSelectedItemName(string.Empty);
					}
				}
				else
				{
					ShowItemInInventory(i, true);
				}
			}
		}
	}

	/// <summary>
	/// The name resolves only against blocks already carried, ignoring case, so a name that isn't
	/// carried removes nothing.
	/// </summary>
	public void RemoveItem(string name, bool all)
	{
		Block block = FindBlock(name);
		RemoveItem(block, all);
	}

	/// <summary>
	/// Decrements only in survival. Otherwise, with all false, the count stays and the icon is just
	/// redrawn unless the count was already 0. With the default all the slot is always cleared, and
	/// negative ids are ignored.
	/// </summary>
	public void RemoveItem(int id, bool all = true)
	{
		if (id > -1)
		{
			if (items[id].count > 0 && GameManager.survival)
			{
				items[id].count--;
			}
			if (items[id].count == 0 || all)
			{
				// Tool and builder are reset only when the cleared slot is the selected one.
				if (id == selectedItem)
				{
					SetTool(null);
					builder.SetSelectedBlock(null);
				}
				items[id] = new Item();
				ShowItemInInventory(id, false);
			}
			else
			{
				ShowItemInInventory(id, true);
			}
		}
	}

	/// <summary>
	/// Removes count items clamped at zero, so taking 3 from 2 leaves 0 and clears the slot. Unlike
	/// the overload above, it does not depend on survival.
	/// </summary>
	public void RemoveItem(int id, int count)
	{
		if (id > -1)
		{
			items[id].count = Mathf.Max(0, items[id].count - count);
			if (items[id].count == 0)
			{
				if (id == selectedItem)
				{
					SetTool(null);
					builder.SetSelectedBlock(null);
				}
				items[id] = new Item();
				ShowItemInInventory(id, false);
			}
			else
			{
				ShowItemInInventory(id, true);
			}
		}
	}

	/// <summary>
	/// Returns the first carried block whose name matches ignoring case, or null.
	/// </summary>
	private Block FindBlock(string name)
	{
		foreach (Item item in items)
		{
			if (item.block && string.Equals(item.block.name, name, StringComparison.OrdinalIgnoreCase))
			{
				return item.block;
			}
		}
		return null;
	}

	private void ShowItemInInventory(int id, bool addItem)
	{
		ShowItemInInventory(id, addItem, true);
	}

	/// <summary>
	/// When the dragged movItem is a clone (its name ends in "(Clone)"), c is added to the stack at
	/// tmpSelectedItem before slot id is redrawn.
	/// </summary>
	private void ShowItemInInventory(int id, bool addItem, int c)
	{
		if (movItem && movItem.transform.name.EndsWith("(Clone)"))
		{
			items[tmpSelectedItem].count += c;
		}
		ShowItemInInventory(id, addItem, true);
	}

	/// <summary>
	/// Draws slot id when addItem is set and the slot holds a block, otherwise destroys its icon. A
	/// slot at or beyond column is drawn only while crafting, and outside survival slots 40 and up
	/// are ignored entirely. Icons are looked up by itemname plus id, so that name must stay unique
	/// per slot.
	/// </summary>
	private void ShowItemInInventory(int id, bool addItem, bool destroyOldIco)
	{
		if (!GameManager.survival)
			if (id >= 40)
				return;

		if (addItem && items[id].block && (id < column || crafting))
		{
			GameObject icon;
			// Icons are reused in order: first the cached icon if its name still matches, then any
			// scene object with that name, and only then a new instance of _item.
			if (items[id].icon && items[id].icon.transform.name == itemname + id) //je to uz vytvorene
			{
				icon = items[id].icon;
				icon.transform.name = itemname + id;
			}
			else if (GameObject.Find(itemname + id))
			{
				icon = GameObject.Find(itemname + id);
			}
			else
			{
				icon = (GameObject)Instantiate(_item);
				icon.transform.name = itemname + id;
			}
			icon.transform.position = GetIcoPos(id, 2f);

			if (items[id].block.bag && id < 40)
			{
				bagInInv = true;
			}
			// The previous ico[id] is destroyed before a new one is built, so each slot owns one
			// Texture2D. Point filtering and clamping keep the small pixel icon sharp.
			if (destroyOldIco)
			{
				DestroyImmediate(ico[id]);
				icon.GetComponent<GUITexture>().texture = null;
				ico[id] = new Texture2D(items[id].block.GetIcoWidth(), items[id].block.GetIcoHeight(), items[id].block.GetIcoFormat(), false);
				Color[] c = new Color[ico[id].width * ico[id].height];
				items[id].block.GetIcoPixels(out c);
				ico[id].SetPixels(c);
				ico[id].wrapMode = TextureWrapMode.Clamp;
				ico[id].filterMode = FilterMode.Point;
				ico[id].Apply();
				c = null;
				if (ico[id])
					icon.GetComponent<GUITexture>().texture = ico[id];
				if (icon.GetComponent<OnMouseIsOverItem>())
				{
					icon.GetComponent<OnMouseIsOverItem>().name = items[id].block.itemName;
				}
			}
			UpdateText text = icon.GetComponentInChildren<UpdateText>(true);
			// A count of 1 hides the label. Outside survival, blocks with ids 430-440, 215, 390,
			// 137 and 138, plus the spawn blocks, show one less than the stored count.
			if (items[id].count > 1)
			{
				if (!GameManager.survival && (items[id].block.blockID >= 430 && items[id].block.blockID <= 440
					|| items[id].block.blockID == 215 || items[id].block.blockID == 390 || items[id].block.blockID == 137 || items[id].block.blockID == 138
					|| items[id].block.name.EndsWith("Spawn Block") || items[id].block.name.StartsWith("Spawn Player")))
				{
					text.UpdateName(items[id].count - 1);
				}
				else
				{
					text.UpdateName(items[id].count);
				}
				text.gameObject.SetActive(true);
			}
			else
			{
				text.gameObject.SetActive(false);
			}
			if (icon.GetComponent<Bucket>() && !icon.transform.name.EndsWith("Bucket"))
			{
				Destroy(icon.GetComponent<Bucket>());
			}
			// In survival the bar (child 1) shows for ibaBuranie, oblecenie and prsten items and
			// the lantern, but not for Compass or Binocular. Its max is the block's full hp and
			// its val is the item's current hp.
			if (GameManager.survival && (items[id].block.ibaBuranie || items[id].block.oblecenie || items[id].block.prsten ||
				(items[id].block.ostatne && items[id].block.name == "Lantern"))
				&& items[id].block.name != "Compass" && items[id].block.name != "Binocular")
			{
				icon.transform.GetChild(1).GetComponent<Bar>().max = items[id].block.hp;
				icon.transform.GetChild(1).GetComponent<Bar>().val = items[id].hp;
				icon.transform.GetChild(1).GetComponent<Bar>().AddVal(0);
				icon.transform.GetChild(1).gameObject.SetActive(true);
				// voda items get a Bucket component pointed at this slot and this inventory.
				if (items[id].block.voda)
				{
					if (!icon.GetComponent<Bucket>())
					{
						icon.AddComponent<Bucket>();
					}
					icon.GetComponent<Bucket>().id = id;
					icon.GetComponent<Bucket>().inventory = this;
				}
				else if (items[id].block.oblecenie)
				{
					// With slot 49 empty, underwater absorption returns to scale 0.3. The head
					// slot below sets 0.1 for Diving Helmet, 0.2 for Diving Mask and 0.3
					// otherwise.
					if (!items[49].block)
					{
						Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.scale = 0.3f;
						Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.intensity = 1f;
					}
					if (id == 45) //leg
					{
						SetTextureOnArmor(armorLegMat, items[id].block.name);
						foreach (GameObject chest in armorLeg)
						{
							chest.SetActive(true);
						}
					}
					else if (id == 47) //chest
					{
						SetTextureOnArmor(armorChestMat, items[id].block.name);
						foreach (GameObject leg in armorChest)
						{
							leg.SetActive(true);
						}
					}
					else if (id == 49) //head
					{
						armorHead.SetActive(true);
						SetTextureOnHeadArmor(armorHeadMatCutOff, armorHeadMatTransparent, items[id].block.name);
						if (items[id].block.name == "Diving Helmet")
						{
							Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.scale = 0.1f;
							Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.intensity = 1f;
						}
						else if (items[id].block.name == "Diving Mask")
						{
							Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.scale = 0.2f;
							Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.intensity = 1f;
						}
						else
						{
							Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.scale = 0.3f;
							Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.intensity = 1f;
						}
					}
				}
			}
			else
			{
				icon.transform.GetChild(1).gameObject.SetActive(false);
			}
			// Fixed local offsets place the count label (child 0) and, when shown, the bar's two
			// children.
			icon.transform.GetChild(0).localPosition = new Vector3(0.45f, -0.35f, 2.5f);
			if (icon.transform.GetChild(1).gameObject.activeSelf)
			{
				icon.transform.GetChild(1).GetChild(0).localPosition = new Vector3(0f, 0f, 2.5f);
				icon.transform.GetChild(1).GetChild(1).localPosition = new Vector3(0f, 0, 2.6f);
			}

			// Caching the icon lets the next redraw and SetBar/GetBar reach it without a scene
			// search.
			items[id].icon = icon;
		}
		else
		{
			// Removal frees the icon texture and destroys the object. Armor models for 45, 47 and
			// 49 are hidden here only while crafting; SetArmor also hides them when a piece
			// breaks.
			GameObject icon = GameObject.Find(itemname + id);
			if (icon)
			{
				Destroy(ico[id]);
				Destroy(icon.GetComponent<GUITexture>().texture);
				icon.SetActive(false);
				Destroy(icon);
				if (crafting)
				{
					if (id == 45)
					{
						foreach (GameObject leg in armorLeg)
						{
							leg.SetActive(false);
						}
					}
					else if (id == 47)
					{
						foreach (GameObject chest in armorChest)
						{
							chest.SetActive(false);
						}
					}
					else if (id == 49)
					{
						armorHead.SetActive(false);
						divingTex.gameObject.SetActive(false);
						divingTex2.gameObject.SetActive(false);
					}
				}
			}
		}
		// After every redraw in survival, effects that need their item are switched off if it is
		// gone: lantern light and character lantern, compass, and an open binocular view.
		// mapIsInInv is refreshed as well.
		if (GameManager.survival)
		{
			if (builder.IsLampasSvetloOn() && !IsLanternInInv())
			{
				builder.LampasSvetlo(false);
				lanternChar.SetActive(false);
			}
			if (compass.activeSelf && !IsCompassInInv())
			{
				compass.SetActive(false);
			}
			if (binocularId > -1 && !IsBinocularInInv())
			{
				GetComponent<Dalekohlad>().CloseBinocular();
			}
			mapIsInInv = IsMapInInv();
		}
	}

	public Vector3 GetPowerBarPos()
	{
		// The power bar sits just above the selected icon, at depth 2.5 in front of icons at 2.
		return GetIcoPos(selectedItem, 2.5f) + Vector3.up * 0.035f;
	}

	/// <summary>
	/// A true isBow uses the selected slot. Otherwise bowPos is used, and its block is made the
	/// current tool first.
	/// </summary>
	public Vector3 GetPowerBarPos(bool isBow)
	{
		if (!isBow && bowPos > -1)
		{
			SetTool(items[bowPos].block);
		}
		return GetIcoPos(isBow ? selectedItem : bowPos, 2.5f) + Vector3.up * 0.035f;
	}

	/// <summary>
	/// Maps a slot index to a normalized screen position with z as depth; unknown indices return
	/// Vector3.zero.
	/// </summary>
	private Vector3 GetIcoPos(int id, float z)
	{
		int row;
		int col;
		if (id < 40)
		{
			// Row 0 is the bottom hotbar at y 0.06, shifted 0.03 left in multiplayer mode 1, and
			// later rows go down from 0.45 in steps of 0.1. With column 10, slot 13 is row 1, col
			// 3, giving (0.41, 0.45).
			row = id / column;
			col = id % column;
			if (row == 0)
			{
				return new Vector3(0.23f - ((GameManager.mpl && GameManager.mpmode == 1) ?  0.03f : 0f) + col * 0.06f, 0.06f, z);
			}
			else
			{
				return new Vector3(0.23f + col * 0.06f, 0.45f - (row - 1) * 0.1f, z);
			}
		}
		else if (id < 44)
		{
			// Slots 40-43 form a 2x2 block at x 0.53 and 0.59, with y 0.6925 and 0.795.
			row = (id - 40) / 2;
			col = (id - 40) % 2;
			if (row == 0)
			{
				return new Vector3(0.53f + col * 0.06f, 0.6925f + row * 0.1f, z);
			}
			else
			{
				return new Vector3(0.53f + col * 0.06f, 0.695f + row * 0.1f, z);
			}
		}
		else if (id == 44)
		{
			return new Vector3(0.71f, 0.75f, z);
		}
		else if (id == 46)
		{
			return new Vector3(0.29f, 0.6925f, z);
		}
		else if (id == 45 || id == 47 || id == 49)
		{
			// Armor slots share x 0.35. With column 10, slots 45, 47 and 49 map to rows 0, 1 and
			// 2, at y 0.59, 0.6925 and 0.795.
			row = (id - 40 - (column/2)) / 2;
			if (row == 0)
			{
				return new Vector3(0.35f, 0.71f - 0.12f + row * 0.1f, z);
			}
			else if (row == 1)
			{
				return new Vector3(0.35f, 0.5925f + row * 0.1f, z);
			}
			else
			{
				return new Vector3(0.35f, 0.71f - 0.115f + row * 0.1f, z);
			}
		}
		else if (id == 48)
		{
			return new Vector3(0.41f, 0.6925f, z);
		}
		else if (id < 59)
		{
			// Slots 50-58 form a 3x3 grid at x 0.384 + col*0.06, using the same three y values.
			// With column 10, slot 54 is row 1, col 1.
			row = (id - 40 - column) / 3;
			col = (id - 40  - column) % 3;
			if (row == 0)
			{
				return new Vector3(0.384f + col * 0.06f, 0.71f - 0.12f + row * 0.1f, z);
			}
			else if (row == 1)
			{
				return new Vector3(0.384f + col * 0.06f, 0.5925f + row * 0.1f, z);
			}
			else
			{
				return new Vector3(0.384f + col * 0.06f, 0.71f - 0.115f + row * 0.1f, z);
			}
		}
		else if (id == 59 || id == 63)
		{
			return new Vector3(0.622f, 0.6925f, z);
		}
		else if (id == 60)
		{
			return new Vector3(0.443f, 0.795f, z);
		}
		else if (id == 61)
		{
			return new Vector3(0.502f, 0.795f, z);
		}
		else if (id == 62)
		{
			return new Vector3(0.472f, 0.59f, z);
		}
		else if (id >= 64 && id < 74)
		{
			// Slots 64-73, 74-81 and 82-89 are single rows, and the column modulo keeps x within
			// the row.
			col = (id - 64) % column;
			return new Vector3(0.23f + col * 0.06f, 0.45f, z);
		}
		else if (id >= 74 && id < 82)
		{
			col = (id - 74) % column;
			return new Vector3(0.29f + col * 0.06f, 0.7375f, z);
		}
		else if (id >= 82 && id < 90)
		{
			col = (id - 82) % column;
			return new Vector3(0.29f + col * 0.06f, 0.59f, z);
		}
		else if (id == 90)
		{
			return new Vector3(0.95f, 0.71f + 0.039f, z);
		}
		return Vector3.zero;
	}

	public bool SetBar(float val)
	{
		return SetBar(val, selectedItem);
	}

	/// <summary>
	/// Drains the slot's bar by val. At zero or below a non-voda item breaks: id 392 becomes an
	/// Empty Canister in the same slot, id 381 stays, and anything else is removed with the break
	/// sound. The slot is then reselected to refresh tool and builder. voda items never break here
	/// and store even a negative value in hp. Returns false when nothing remains or when there is
	/// no icon.
	/// </summary>
	public bool SetBar(float val, int id)
	{
		GameObject icon = items[id].icon;
		if (icon)
		{
			float barLeft = icon.transform.GetChild(1).GetComponent<Bar>().AddVal(-val);
			if (barLeft <= 0f && !items[id].block.voda)
			{
				if (items[id].block.blockID == 392)
				{
					RemoveItem(id, true);
					AddItemToInventory(id.ToString() + "#Empty Canister#1#1");
				}
				else if (items[id].block.blockID != 381)
				{
					RemoveItem(id, true);
					Sound.Play(Sound.clip[(int)SoundEffect.BAR_BROKE], Sound.LISTENER.TV);
				}
				SetSelectedItem(id);
			}
			else
			{
				items[id].hp = barLeft;
			}
			return barLeft > 0f;
		}
		else
		{
			return false;
		}
	}

	public float GetBar()
	{
		// Reads the live bar value rather than Item.hp, and returns 0 without an icon.
		GameObject icon = items[selectedItem].icon;
		if (icon)
		{
			return icon.transform.GetChild(1).GetComponent<Bar>().val;
		}
		else
		{
			return 0f;
		}
	}

	public void SetHP(int id, float hp)
	{
		items[id].hp = hp;
	}

	/// <summary>
	/// Drains the slot set by AddLanternBar. When it runs out, LampasSvetlo is called, the slot is
	/// cleared and reselected, and lampasId becomes -1, so AddLanternBar must run before the next
	/// call.
	/// </summary>
	public void SetBarLantern(float val)
	{
		GameObject icon = items[lampasId].icon;
		if (icon)
		{
			float barLeft = icon.transform.GetChild(1).GetComponent<Bar>().AddVal(-val);
			if (barLeft <= 0f)
			{
				builder.LampasSvetlo();
				RemoveItem(lampasId, true);
				SetSelectedItem(lampasId);
				lampasId = -1;
			}
			else
			{
				items[lampasId].hp = barLeft;
			}
		}
	}

	/// <summary>
	/// Sets slot 48's bar to an absolute value; nothing is removed at zero.
	/// </summary>
	public void SetBarOpica(float val)
	{
		GameObject icon = items[48].icon;
		if (icon)
		{
			icon.transform.GetChild(1).GetComponent<Bar>().SetVal(val);
		}
	}

	/// <summary>
	/// With luk set and isBow false, the bow slot drains instead of the selected one. Reaching zero
	/// only sets builder.siZlomil for luk: the item stays, and hp keeps its last positive value.
	/// </summary>
	public void SetBar(float val, bool luk, bool isBow)
	{
		int id = (luk && !isBow && bowPos != -1) ? bowPos : selectedItem;
		GameObject icon = items[id].icon;
		if (icon)
		{
			float barLeft = icon.transform.GetChild(1).GetComponent<Bar>().AddVal(-val);
			if (barLeft <= 0f)
			{
				if (luk)
				{
					builder.siZlomil = true;
				}
			}
			else
			{
				items[id].hp = barLeft;
			}
		}
	}

	/// <summary>
	/// A slot's hp is its armor value, and an empty slot gives 0.
	/// </summary>
	public float GetArmor(int id)
	{
		if (items[id].block)
		{
			return items[id].hp;
		}
		else
		{
			return 0f;
		}
	}
	
	public int GetArmorD(int id)
	{
		if (items[id].block)
		{
			return items[id].block.oblecenie_decrease;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Sums slots 45, 47 and 49 (step 2); GetArmorD does the same for oblecenie_decrease.
	/// </summary>
	public float GetArmor()
	{
		float ret = 0f;
		for (int i = 45; i < 50; i += 2)
		{
			if (items[i].block)
			{
				ret += items[i].hp;
			}
		}
		return ret;
	}
	
	public int GetArmorD()
	{
		int ret = 0;
		for (int i = 45; i < 50; i += 2)
		{
			if (items[i].block)
			{
				ret += items[i].block.oblecenie_decrease;
			}
		}
		return ret;
	}

	/// <summary>
	/// Stores the hp. At zero or below the piece is removed and its model hidden; otherwise the bar
	/// is set directly to val.
	/// </summary>
	public void SetArmor(int id, float val)
	{
		items[id].hp = val;
		if (val <= 0f)
		{
			RemoveItem(id, true);
			if (id == 45)
			{
				foreach (GameObject leg in armorLeg)
				{
					leg.SetActive(false);
				}
			}
			else if (id == 47)
			{
				foreach (GameObject chest in armorChest)
				{
					chest.SetActive(false);
				}
			}
			else if (id == 49)
			{
				armorHead.SetActive(false);
				divingTex.gameObject.SetActive(false);
				divingTex2.gameObject.SetActive(false);
			}
		}
		else
		{
			GameObject icon = items[id].icon;
			if (icon)
			{
				icon.transform.GetChild(1).GetComponent<Bar>().SetVal(val);
			}
		}
	}

	/// <summary>
	/// Only slots below 40 can be selected; any other id returns false and changes nothing. While
	/// crafting only the selector and name move, and the builder block, tool and lastSelectedItem
	/// keep their values.
	/// </summary>
	public bool SetSelectedItem(int selectedItem)
	{
		if (selectedItem < 40)
		{
			this.selectedItem = selectedItem;
			selector.transform.position = GetIcoPos(selectedItem, 1.5f);
			if (!crafting)
			{
				lastSelectedItem = selectedItem;
				builder.SetSelectedBlock(items[selectedItem].block);
				SetTool(items[selectedItem].block);
				if (binocularId > -1 && !IsBinocularInInv())
				{
					GetComponent<Dalekohlad>().CloseBinocular();
				}
			}
			if (selector.GetComponent<OnMouseIsOverItem>() && items[selectedItem].block)
			{
				selector.GetComponent<OnMouseIsOverItem>().name = items[selectedItem].block.itemName;
			}
			// The name shows only when VypinacGUI.vypni is set. "empty" blanks the label but still
			// counts as a change for SetSelectedItemName.
			if (items[selectedItem].block && VypinacGUI.vypni)
				SetSelectedItemName(items[selectedItem].block.itemName);
			else
				SetSelectedItemName("empty");
			return true;
		}
		return false;
	}

	public void SetSelectedItemName(string name)
	{
		SetSelectedItemName(name, 0.15f);
	}

	/// <summary>
	/// Does nothing when name equals the last shown sinName. A real name or "empty" is stored and
	/// starts a 3 second timer. The empty string only zeroes the timer without being stored, so
	/// repeated empty calls keep updating the label.
	/// </summary>
	public void SetSelectedItemName(string name, float yPos)
	{
		if (sinName != name)
		{
			if (name != string.Empty)
			{
				sinName = name;
				sinTimer = 3f;
			}
			else
			{
                sinTimer = 0f;
			}
			selectedItemName.transform.position = new Vector3(0.5f, yPos, 0f);
			selectedItemName.GetComponent<UpdateText>().UpdateName(name == "empty" ? string.Empty : name);
		}
	}

	/// <summary>
	/// If the selection moved since the last call, or block is null, an active rod or bow is
	/// stopped first: rod power is reset and the power bar hidden. All tool models are then hidden,
	/// and at most one is shown for an ibaBuranie block. It is picked by name in the order Bow,
	/// Fishing Rod, Axe, Pickaxe or Pigaxe, Sword, using a texture from _toolTextures or else the
	/// block icon.
	/// </summary>
	public void SetTool(Block block)
	{
		if (setToolID != selectedItem || !block)
		{
			if (rod.activeSelf)
			{
				builder.rodpower = 0;
				rod.GetComponent<Rod>().OnDestroy();
				builder.powerBar.SetActive(false);

			}
			else if (bow.activeSelf)
			{
				builder.PoPauzeVystrel();
				builder.powerBar.SetActive(false);
			}
			setToolID = selectedItem;
		}
		bow.SetActive(false);
		rod.SetActive(false);
		hatchet.SetActive(false);
		pickaxe.SetActive(false);
		sword.SetActive(false);
		if (block && block.ibaBuranie)
		{
			lastDefTool = false;
			if (block.name.EndsWith("Bow"))
			{
				bowMat.mainTexture = _toolTextures.ContainsKey(block) ? _toolTextures[block] : block.icon;
				bow.SetActive(true);
			}
			else if (block.name == "Fishing Rod")
			{
				rod.SetActive(true);
			}
			else if (block.name.Contains("Axe"))
			{
				hatchet.GetComponent<Renderer>().material.mainTexture = _toolTextures.ContainsKey(block) ? _toolTextures[block] : block.icon;
				hatchet.SetActive(true);
			}
			else if (block.name.Contains("Pickaxe") || block.name == "Pigaxe")
			{
				pickaxe.GetComponent<Renderer>().material.mainTexture = _toolTextures.ContainsKey(block) ? _toolTextures[block] : block.icon;
				pickaxe.SetActive(true);
			}
			else if (block.name.Contains("Sword"))
			{
				sword.GetComponent<Renderer>().material.mainTexture = _toolTextures.ContainsKey(block) ? _toolTextures[block] : block.icon;
				sword.SetActive(true);
			}
		}
		else if (!lastDefTool)
		{
			// Leaving a tool calls PoPauzeVystrel once, and lastDefTool blocks repeats until a
			// tool is shown again.
			builder.PoPauzeVystrel();
			lastDefTool = true;
		}
		// The character lantern shows while a lantern is held or its light is on.
		lanternChar.SetActive(block && block.ostatne && block.name == "Lantern" || builder.IsLampasSvetloOn());
	}
}
