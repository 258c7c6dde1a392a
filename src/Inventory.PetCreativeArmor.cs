/*
 * Handles pets, creative-mode counters, armor and pointer snapping for the Inventory component,
 * all acting on the shared items slot array and the on-screen slot objects. Taming adds a pet
 * entry and unlocks a crafting page. The Set* methods write a new count into matching slots and
 * refresh the labels through UpdateCount, which finds each label object by its name. Equipping
 * swaps the selected item into a slot computed from its block, then reapplies textures, visible
 * meshes and the ocean absorption setting. Snap and the ReturnScreen helpers convert between an
 * 854 by 480 layout grid and real screen pixels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class Inventory : MonoBehaviour
{
	/// <summary>
	/// Static, so these values are shared by every Inventory instance rather than held per player.
	/// </summary>
	private static int mapaId = 0;
	private static string mapaName = string.Empty;
	private static int compassId = 0;
	
	#region Opica
	
	/// <summary>
	/// Gives the player a pet entry the first time it runs; once mamPet is true, later calls do
	/// nothing. The id selects the entry name, and opicaTime is appended as the last '#'-separated
	/// field using the invariant culture, so the decimal separator does not change with locale. An
	/// id outside 0, 1, 2, 4, 5 and 12 adds no item but still sets mamPet and still calls
	/// ShowItemInInventory(48).
	/// </summary>
	public void OsvojenieOpice(int id)
	{
		if (!mamPet)
		{
			mamPet = true;
			steam.OnChangeSomething();
			if (id == 1)
				AddItemToInventory("48#Pet Chicken#1#" + opicaTime.ToString(CultureInfo.InvariantCulture));
			else if (id == 2)
				AddItemToInventory("48#Pet Boar#1#" + opicaTime.ToString(CultureInfo.InvariantCulture));
			else if (id == 4)	
                AddItemToInventory("48#Pet Baby Boar#1#" + opicaTime.ToString(CultureInfo.InvariantCulture));
			else if (id == 5)
				AddItemToInventory("48#Monkey#1#" + opicaTime.ToString(CultureInfo.InvariantCulture));
			else if (id == 12)
				AddItemToInventory("48#Pet Crab#1#" + opicaTime.ToString(CultureInfo.InvariantCulture));
			else if (id == 0)
				AddItemToInventory("48#Pet Eagle#1#" + opicaTime.ToString(CultureInfo.InvariantCulture));
			ShowItemInInventory(48, true);
            // The check avoids calling SetPageUnlocked on a page that is already unlocked.
            if (!craftingScreen.IsPageUnlocked(4)) {
			    craftingScreen.SetPageUnlocked(4);
			}

		}
	}
		
	/// <summary>
	/// When pets may follow, this finds the nearest creature whose kind and AI id match, within a
	/// squared distance of 800 from target (about 28.3 units), and sends the PetAI toward it. For
	/// example, one at 20 units gives 400 and qualifies; one at 30 gives 900 and does not.
	/// Otherwise it falls back to the own pet opica, but only when its id matches and it lies
	/// within a squared distance of 1500 (about 38.7 units).
	/// </summary>
	public void PetZaBananom(int id, GameObject target)
	{
		if (PetAI.mozesFollow)
		{
			GameObject[] gos = null;
			// id 0 searches the 'eagle' tag, 5 the 'monkey' tag and every other id the 'mob' tag;
			// the id comparison below reads the AI component that belongs to that tag.
			if (id == 0)
				gos = GameObject.FindGameObjectsWithTag("eagle");
			else if (id != 5)
				gos = GameObject.FindGameObjectsWithTag("mob");	
			else if (id == 5)
				gos = GameObject.FindGameObjectsWithTag("monkey");
			int closest = -1;
			// Holds a squared distance, so the starting bound of 800 is compared with SqrMagnitude
			// without a square root. It shrinks to each accepted candidate, so the loop keeps the
			// closest match.
			float distance = 800;
			for (int i = 0; i < gos.Length; i++)
			{
				float curDistance = Vector3.SqrMagnitude(gos[i].transform.position - target.transform.position);
				if (curDistance < distance)
				{
					if (id == 5 ? gos[i].GetComponent<MonkeyAI>().id == id : (id == 0 ? gos[i].GetComponent<EagleAI>().id == id : gos[i].GetComponent<MobAIOld>().id == id))
					{
						distance = curDistance;
						closest = i;
					}
				}
			}
			// closest stays -1 when nothing with that id lies inside the bound, and then no follow
			// is issued.
			if (closest != -1)
			{	
				FindObjectOfType<PetAI>().Follow(id, gos[closest], target);
			}
		}
		else if (opica && petId == id && Vector3.SqrMagnitude(opica.transform.position - target.transform.position) < 1500)
			FindObjectOfType<PetAI>().Follow(petId, opica, target);
	}
	
	/// <summary>
	/// Sets the pet icon on the w_pet child of the crafting window. Level -1 clears the texture and
	/// leaves petUpgrade unchanged. Levels 0 to 2 choose petTex[level * 6 + k], where k is the
	/// position of petId in the order 1, 2, 4, 5, 12, 0, and record the level. For example, petId 5
	/// at level 2 gives 2 * 6 + 3 = petTex[15]. An unknown petId keeps the old texture but still
	/// stores the level.
	/// </summary>
	public void UpgradePet(int level)
	{
		if (level == -1)
			craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = null;
		else if (level == 0)
		{
			if (petId == 1)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[0];
			else if (petId == 2)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[1];
			else if (petId == 4)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[2];
			else if (petId == 5)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[3];
			else if (petId == 12)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[4];
			else if (petId == 0)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[5];
			petUpgrade = 0;
		}
		else if (level == 1)
		{
			if (petId == 1)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[6];
			else if (petId == 2)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[7];
			else if (petId == 4)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[8];
			else if (petId == 5)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[9];
			else if (petId == 12)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[10];
			else if (petId == 0)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[11];
			petUpgrade = 1;
		}
		else if (level == 2)
		{
			if (petId == 1)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[12];
			else if (petId == 2)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[13];
			else if (petId == 4)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[14];
			else if (petId == 5)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[15];
			else if (petId == 12)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[16];
			else if (petId == 0)
				craftingInventory.transform.Find("w_pet").GetComponent<GUITexture>().texture = petTex[17];
			petUpgrade = 2;
		}
	}
	#endregion
	
	#region Creative zariadenia

	/// <summary>
	/// Stores the new count in pocetTNT and writes it into each occupied slot holding block 215
	/// that this method visits. The labels receive one less than the count, which is pocet after
	/// the decrement. UpdateCount hides a label when that number is 0 or below, so a count of 1
	/// shows no number.
	/// </summary>
	public void SetTNT(int pocet)
	{
		pocetTNT = pocet;
		pocet--;
		// Scans slots 0 to column - 1. On the pass where i equals column, the index moves instead
		// to a page-dependent slot: 26 on page 3, 146 above it and 116 below it. That slot is
		// checked in place of slot column.
		for (int i = 0; i <= column; i++)
		{
			if (i == column)
			{
				if (creativeAktStrana == 3)
					i = 26;
				else if (creativeAktStrana > 3)
					i = 146;
				else if (creativeAktStrana < 3)	
					i = 116;
			}
			if (items[i].count > 0)
			{
				if (items[i].block.blockID == 215)
				{
					items[i].count = pocetTNT;
					UpdateCount(itemname + i, pocet);
				}
			}
		}
		// With the crafting window open on creative page 3, slot 26 is also set, without the count
		// check. The held copy, named tmpobjgp or tmpobjpc depending on playerGP, gets the same
		// label when slot 26 is the selected one.
		if (crafting && creativeAktStrana == 3)
		{
			if (items[26].block.blockID == 215)
			{
				if (selectedItem == 26)
					UpdateCount("tmpobj" + (playerGP ? "gp" : "pc"), pocet);
				items[26].count = pocetTNT;
				UpdateCount(itemname + "26", pocet);
			}
		}		
	}
	
	/// <summary>
	/// Uses the same count scheme as SetTNT for block IDs 390, 137 and 138. Hotbar slots 0 to
	/// column - 1 match any of the three IDs, then three consecutive page slots each expect one ID
	/// in that order.
	/// </summary>
	public void SetBoat(int pocet)
	{
		pocetBoat = pocet;
		pocet--;
		for (int i = 0; i < column; i++)
		{
			if (items[i].count > 0)
			{
				if (items[i].block.blockID == 390 || items[i].block.blockID == 137 || items[i].block.blockID == 138)
				{
					items[i].count = pocetBoat;
					UpdateCount(itemname + i, pocet);
				}
			}
		}
		// Base of the three page slots: column on page 7, 250 above it and 220 below it. For
		// example, on page 5 the slots 220, 221 and 222 are checked for 390, 137 and 138.
		int ix = column;
		if (creativeAktStrana > 7)
			ix = 250;
		else if (creativeAktStrana < 7)	
			ix = 220;
		if (items[ix].count > 0)
		{
			if (items[ix].block.blockID == 390)
			{
				items[ix].count = pocetBoat;
				UpdateCount(itemname + ix, pocet);
			}
		}
		++ix;
		if (items[ix].count > 0)
		{
			if (items[ix].block.blockID == 137)
			{
				items[ix].count = pocetBoat;
				UpdateCount(itemname + ix, pocet);
			}
		}
		++ix;
		if (items[ix].count > 0)
		{
			if (items[ix].block.blockID == 138)
			{
				items[ix].count = pocetBoat;
				UpdateCount(itemname + ix, pocet);
			}
		}
		// On crafting page 7, the slots column, 11 and 12 are set as well, without the count check
		// used above, and the held copy is relabelled when it is the selected slot.
		if (crafting && creativeAktStrana == 7)
		{
			if (items[column].block.blockID == 390)
			{
				if (selectedItem == column)
					UpdateCount("tmpobj" + (playerGP ? "gp" : "pc"), pocet);
				items[column].count = pocetBoat;
				UpdateCount(itemname + "10", pocet);
			}
			if (items[11].block.blockID == 137)
			{
				if (selectedItem == 11)
					UpdateCount("tmpobj" + (playerGP ? "gp" : "pc"), pocet);
				items[11].count = pocetBoat;
				UpdateCount(itemname + "11", pocet);
			}
			if (items[12].block.blockID == 138)
			{
				if (selectedItem == 12)
					UpdateCount("tmpobj" + (playerGP ? "gp" : "pc"), pocet);
				items[12].count = pocetBoat;
				UpdateCount(itemname + "12", pocet);
			}
		}	
	}
	
	/// <summary>
	/// Applies the count to blocks whose ID is between 430 and 440 inclusive, which is 11 IDs. It
	/// covers the hotbar and an 11-slot run that starts at 20 on page 7, at 260 above it and at 230
	/// below it.
	/// </summary>
	public void SetAnimalsInCreative(int pocet)
	{
		pocetAnimalsCretive = pocet;
		pocet--;
		for (int i = 0; i < column; i++)
		{
			if (items[i].count > 0)
			{
				if ((items[i].block.blockID >= 430 && items[i].block.blockID <= 440))
				{
						items[i].count = pocetAnimalsCretive;
						UpdateCount(itemname + i, pocet);
				}
			}
		}
		int ix = 20;
		if (creativeAktStrana > 7)
			ix = 260;
		else if (creativeAktStrana < 7)	
			ix = 230;
		for (int i = 0; i < 11; ++i)
		{
			int slot = ix + i;
			if (items[slot].count > 0)
			{
				if ((items[slot].block.blockID >= 430 && items[slot].block.blockID <= 440))
				{
					items[slot].count = pocetAnimalsCretive;
					UpdateCount(itemname + slot, pocet);
				}
			}
		}
		// On crafting page 7, slots 20 to 30 are overwritten with the count regardless of their
		// block ID or current count.
		if (crafting && creativeAktStrana == 7)
		{
			for (int i = 20; i < 31; i++)
			{
				if (selectedItem == i)
					UpdateCount("tmpobj" + (playerGP ? "gp" : "pc"), pocet);
				items[i].count = pocetAnimalsCretive;
				UpdateCount(itemname + i, pocet);
			}
		}	
	}

	/// <summary>
	/// Matches by a block name ending in 'Spawn Block' instead of by ID. Of the 15 indices, those
	/// below column are hotbar slots and the rest are shifted by the page: +20 on page 1, +80 above
	/// and +50 below. With column 10 on page 1, i = 12 maps to slot 32.
	/// </summary>
	public void SetSpawn(int pocet)
	{
		pocetSpawn = pocet;
		pocet--;
		int id = 0;
		for (int i = 0; i < 15; ++i)
		{
			if (i >= column)
			{
				if (creativeAktStrana == 1)
					id = i + 20;
				else if (creativeAktStrana > 1)
					id = i + 80;
				else if (creativeAktStrana < 1)
					id = i + 50;
			}
			else
				id = i;
			if (items[id].count > 0)
			{
				if (items[id].block.name.EndsWith("Spawn Block"))
				{
					items[id].count = pocetSpawn;
					UpdateCount(itemname + id, pocet);
				}
			}
		}
		// The crafting check sits inside the loop, so slots 30 to 34 are visited only on crafting
		// page 1.
		for (int i = 30; i < 35; i++)
		{
			if (crafting && creativeAktStrana == 1)
			{
				if (items[i].block.name.EndsWith("Spawn Block"))
				{
					if (selectedItem == i)
						UpdateCount("tmpobj" + (playerGP ? "gp" : "pc"), pocet);
					items[i].count = pocetSpawn;
					UpdateCount(itemname + i, pocet);
				}
			}
		}	
	}

	/// <summary>
	/// Works like SetSpawn over 11 indices with offsets 25, 85 and 55, but requires the exact name
	/// 'Spawn Player 1'; on crafting page 1 the extra slot is 35.
	/// </summary>
	public void SetSpawnGP(int pocet)
	{
		pocetSpawnGP = pocet;
		pocet--;
		int id = 0;
		for (int i = 0; i < 11; ++i)
		{
			if (i >= column)
			{
				if (creativeAktStrana == 1)
					id = i + 25;
				else if (creativeAktStrana > 1)
					id = i + 85;
				else if (creativeAktStrana < 1)
					id = i + 55;
			}
			else
				id = i;
			if (items[id].count > 0)
			{
				if (items[id].block.name == "Spawn Player 1")
				{
					items[id].count = pocetSpawnGP;
					UpdateCount(itemname + id, pocet);
				}
			}
		}
		if (crafting && creativeAktStrana == 1)
		{
			if (items[35].block.name == "Spawn Player 1")
			{
				if (selectedItem == 35)
					UpdateCount("tmpobj" + (playerGP ? "gp" : "pc"), pocet);
				items[35].count = pocetSpawnGP;
				UpdateCount(itemname + "35", pocet);
			}
		}
	}
	
	
	/// <summary>
	/// Same as SetSpawnGP, with offsets 26, 86 and 56, the exact name 'Spawn Player 2' and crafting
	/// slot 36.
	/// </summary>
	public void SetSpawnTV(int pocet)
	{
		pocetSpawnTV = pocet;
		pocet--;
		int id = 0;
		for (int i = 0; i < 11; ++i)
		{
			if (i >= column)
			{
				if (creativeAktStrana == 1)
					id = i + 26;
				else if (creativeAktStrana > 1)
					id = i + 86;
				else if (creativeAktStrana < 1)
					id = i + 56;
			}
			else
				id = i;
			if (items[id].count > 0)
			{
				if (items[id].block.name == "Spawn Player 2")
				{
					items[id].count = pocetSpawnTV;
					UpdateCount(itemname + id, pocet);
				}
			}
		}
		if (crafting && creativeAktStrana == 1)
		{
			if (items[36].block.name == "Spawn Player 2")
			{
				if (selectedItem == 36)
					UpdateCount("tmpobj" + (playerGP ? "gp" : "pc"), pocet);
				items[36].count = pocetSpawnTV;
				UpdateCount(itemname + "36", pocet);
			}
		}		
	}
	#endregion
	
	/// <summary>
	/// Finds the slot object by its scene name, and does nothing when none exists. A positive count
	/// is written into the UpdateText found among its children, inactive ones included. The first
	/// child is shown only for a positive count, so the label disappears at 0 or below.
	/// </summary>
	private void UpdateCount(string itemnameid, int count)
	{
		GameObject go = GameObject.Find(itemnameid.ToString());
		if (go)
		{
			if (count > 0)
				go.GetComponentInChildren<UpdateText>(true).UpdateName(count);
			go.transform.GetChild(0).gameObject.SetActive(count > 0);
		}
	}
	
	/// <summary>
	/// Reapplies all worn armor from slots 45, 47 and 49, which drive armorLeg, armorChest and
	/// armorHead. Each filled slot stores its name in SteamStatsAndAchievements.Armor at index 0, 1
	/// or 2, notifies steam, sets the texture and enables the meshes. Empty slots are skipped, so
	/// hidden meshes stay hidden. The underwater absorption scale is 0.1 for the Diving Helmet, 0.2
	/// for the Diving Mask and 0.3 for any other head item or none, with intensity 1.
	/// </summary>
	public void OblecArmor()
	{
		if (items[45].block)
		{
			SteamStatsAndAchievements.Armor[0] = items[45].block.name;
			steam.OnChangeSomething();
			SetTextureOnArmor(armorLegMat, items[45].block.name);
			foreach (GameObject go in armorLeg)
				go.SetActive(true);
		}
		if (items[47].block)
		{
			SteamStatsAndAchievements.Armor[1] = items[47].block.name;
			steam.OnChangeSomething();
			SetTextureOnArmor(armorChestMat, items[47].block.name);
			foreach (GameObject go in armorChest)
				go.SetActive(true);
		}
		if (items[49].block)
		{
			SteamStatsAndAchievements.Armor[2] = items[49].block.name;
			steam.OnChangeSomething();
			armorHead.SetActive(true);
			SetTextureOnHeadArmor(armorHeadMatCutOff, armorHeadMatTransparent, items[49].block.name);
			if (items[49].block.name == "Diving Helmet")
			{
				Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.scale = 0.1f;
                Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.intensity = 1f;
			}
			else if (items[49].block.name == "Diving Mask")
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
		else
		{
			Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.scale = 0.3f;
            Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.intensity = 1f;
		}
	}
	
	/// <summary>
	/// Gives the transparent material texture 11 for the Diving Mask, 12 for the Diving Helmet and
	/// 13 for anything else, skipping this when matTrans is missing. It then sets the cutoff
	/// material through SetTextureOnArmor.
	/// </summary>
	public void SetTextureOnHeadArmor(Material mat, Material matTrans, string name)
	{
		if (name == "Diving Mask")
		{
			if (matTrans)
				matTrans.mainTexture = armorTextures[11];
		}
		else if (name == "Diving Helmet")
		{
			if (matTrans)
				matTrans.mainTexture = armorTextures[12];
		}
		else
		{
			if (matTrans)
				matTrans.mainTexture = armorTextures[13];
		}
		SetTextureOnArmor(mat, name);
	}

	/// <summary>
	/// The two diving items get textures 8 and 9 and switch the divingTex and divingTex2 overlays
	/// only when CameraController.mode is 0. Other names containing 'Helmet' or 'Cap' hide both
	/// overlays. The first material keyword found in the listed order then picks the texture, so
	/// 'Iron Helmet' gets armorTextures[2]. A name with no keyword leaves the texture unchanged.
	/// </summary>
	public void SetTextureOnArmor(Material mat, string name)
	{
		if (name == "Diving Mask")
		{
			mat.mainTexture = armorTextures[8];
			if (GetComponent<CameraController>().mode == 0)
			{
				divingTex2.gameObject.SetActive(false);
				divingTex.gameObject.SetActive(true);
			}
		}
		else if (name == "Diving Helmet")
		{
			mat.mainTexture = armorTextures[9];
			if (GetComponent<CameraController>().mode == 0)
			{
				divingTex.gameObject.SetActive(false);
				divingTex2.gameObject.SetActive(true);
			}
		}
		else
		{
			if (name.Contains("Helmet") || name.Contains("Cap"))
			{
				divingTex.gameObject.SetActive(false);
				divingTex2.gameObject.SetActive(false);
			}
			if (name.Contains("Diamond"))
				mat.mainTexture = armorTextures[0];
			else if (name.Contains("Golden"))
				mat.mainTexture = armorTextures[1];
			else if (name.Contains("Iron"))
				mat.mainTexture = armorTextures[2];
			else if (name.Contains("Leather"))
				mat.mainTexture = armorTextures[3];
			else if (name.Contains("Silver"))
				mat.mainTexture = armorTextures[4];
			else if (name.Contains("Titanium"))
				mat.mainTexture = armorTextures[5];
			else if (name.Contains ("Tortoise"))
				mat.mainTexture = armorTextures[6];
			else if (name.Contains("Shark"))
				mat.mainTexture = armorTextures[7];
			else if (name.Contains("Light") || name == "Diving Mask")
				mat.mainTexture = armorTextures[8];
			else if (name.Contains("Heavy") || name == "Diving Helmet")
				mat.mainTexture = armorTextures[9];
			else if (name.Contains("Gorilla"))
				mat.mainTexture = armorTextures[10];
		}	
	}
	
	/// <summary>
	/// Equips the selected item if its block is wearable. The target slot is oblecenie_typ + 40, so
	/// a type of 9 lands in slot 49. The selected slot receives whatever was in the target, and the
	/// target gets a new Item with count 1 and the same hp; both icons are then redrawn. Visual and
	/// Steam updates run only outside the crafting screen, and only for slots 45, 47 and 49.
	/// </summary>
	public void Armor()
	{
		if (items[selectedItem].block && items[selectedItem].block.oblecenie)
		{
			int armorSlot = items[selectedItem].block.oblecenie_typ + 40;
			Item equipped = new Item(items[selectedItem].block, 1, items[selectedItem].hp);
			items[selectedItem] = items[armorSlot];
			items[armorSlot] = equipped;
			ShowItemInInventory(armorSlot, true);
			ShowItemInInventory(selectedItem, true);
			// The selected-item caption shows the swapped-in block's itemName only when
			// VypinacGUI.vypni is set; otherwise it shows 'empty'.
			if (items[selectedItem].block && VypinacGUI.vypni)
				SetSelectedItemName(items[selectedItem].block.itemName);
			else
				SetSelectedItemName("empty");
			if (!crafting)
			{
				if (armorSlot == 45)
				{
					SteamStatsAndAchievements.Armor[0] = items[armorSlot].block.name;
					steam.OnChangeSomething();
					SetTextureOnArmor(armorLegMat, items[armorSlot].block.name);
					foreach (GameObject go in armorLeg)
						go.SetActive(true);
				}
				else if (armorSlot == 47)
				{
					SteamStatsAndAchievements.Armor[1] = items[armorSlot].block.name;
					steam.OnChangeSomething();
					SetTextureOnArmor(armorChestMat, items[armorSlot].block.name);
					foreach (GameObject go in armorChest)
						go.SetActive(true);
				}
				else if (armorSlot == 49)
				{
					SteamStatsAndAchievements.Armor[2] = items[armorSlot].block.name;
					steam.OnChangeSomething();
					armorHead.SetActive(true);
					SetTextureOnHeadArmor(armorHeadMatCutOff, armorHeadMatTransparent, items[armorSlot].block.name);
				}			
				// Absorption changes only when the head slot was filled, so equipping into 45 or
				// 47 keeps the current ocean setting.
				if (armorSlot == 49 && items[armorSlot].block.name == "Diving Helmet")
				{
					Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.scale = 0.1f;
                     Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.intensity = 1f;
				}
				else if (armorSlot == 49 && items[armorSlot].block.name == "Diving Mask")
				{
					Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.scale = 0.2f;
                     Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.intensity = 1f;
				}
				else if (armorSlot == 49)
				{
					Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.scale = 0.3f;
                     Ceto.Ocean.Instance.UnderWater.belowAbsorptionModifier.intensity = 1f;
				}
			}
		}
	}
	
	public void LanternChar(bool on)
	{
		lanternChar.GetComponent<Renderer>().material = on ? lantoff : lantoff;
		if (!on)
		{
			lanternChar.GetComponentInChildren<ParticleSystem>().Stop();
			lanternChar.GetComponentInChildren<flickering>().enabled = false;
			lanternChar.GetComponentInChildren<Light>().intensity = 0;
		}
		else
		{
			lanternChar.GetComponentInChildren<ParticleSystem>().Play();
			lanternChar.GetComponentInChildren<Light>().intensity = 1;
			lanternChar.GetComponentInChildren<flickering>().enabled = true;
		}
	}
	
	/// <summary>
	/// Returns true when the selected block carries the ibaBuranie or sip flag, or when the
	/// character lantern is active; an empty slot counts only through the lantern.
	/// </summary>
	public bool MamNiecoVRuke()
	{
		Block bl = items[selectedItem].block;
		return (bl && (bl.ibaBuranie || bl.sip)) || lanternChar.activeSelf;
	}
	
	/// <summary>
	/// Destroys each slot's icon object immediately and removes this object's name from the shared
	/// instances table. The Contains check skips the removal when the name was never registered.
	/// </summary>
	public void OnDestroy()
	{
		if (items != null)
		{
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i] != null)
				{
					DestroyImmediate(items[i].icon);
				}
			}
		}
		if (instances != null && instances.Contains(name))
		{
			instances.Remove(name);
		}
	}
	
	private void DrawPadTouches(int playerId)
	{
	}
	/// <summary>
	/// Static, so one table is shared by every Inventory; entries are keyed by GameObject name and
	/// removed in OnDestroy.
	/// </summary>
	public static System.Collections.Hashtable instances = new System.Collections.Hashtable();

	public enum DIR : int {	left, right, up, down };
	
	/// <summary>
	/// Walks 51-unit columns of the 854-wide layout, from 172 + diff * 51 to 172 + diff_2 * 51. For
	/// the column whose screen span contains pozicia.x, it shows selector_2 there and moves kurzor
	/// to that column's centre at row center. The column index plus an offset chosen by id_diff
	/// gives the slot id. For example, on a 1708-pixel screen x = 446 falls in the column at layout
	/// 223 (446 to 548 pixels), so id = 1, and id_diff 2 makes it slot 21. An id_diff without a
	/// case adds nothing.
	/// </summary>
	public void Snap(Vector2 pozicia, int center, int diff, int diff_2, int id_diff)
	{
		int id = 0;
		for (int x = 172 + diff * 51; x <= 172 + diff_2 * 51; x += 51)
		{
			if (pozicia.x >= ReturnScreenXEq(x) && pozicia.x < ReturnScreenXEq(x + 51))
			{
				selector_2.SetActive(true);
				id = (x - 172) / 51;
				switch (id_diff)
				{
					case 0:
						break;
					case 1:
						id += column;
						break;
					case 2:
						id += 20;
						break;
					case 3:
						id += 30;
						break;
					case 40:
						id += 35;
						break;
					case 41:
						id += 37;
						break;
					case 44:
						id += 36;
						break;
					case 45:
						id += 43;
						break;
					case 47:
						id += 45;
						break;
					case 49:
						id += 47;
						break;
					case 50:
						id += 46;
						break;
					case 51:
						id += 49;
						break;
					case 52:
						id += 52;
						break;
					case 59:
						id += 51;
						break;
					case 60:
						id += 55;
						break;
					case 64:
						id += 64;
						break;
					case 74:
						id += 73;
						break;
					case 82:
						id += 81;
						break;
					case 90:	
						id += 78;
						break;
					default:
						break;
				}
				selector_2.transform.position = GetIcoPos(id, 3);
				
				// kurzor sa posuva
				kurzor.transform.position = new Vector3((float)ReturnScreenXEq(x + 25) / Screen.width, (float) ReturnScreenYEq(center) / Screen.height, kurzor.transform.position.z);
				
				// Only the first column containing the point is used.
				break;
			}
		}
	}
	
	/// <summary>
	/// Scales a coordinate from the 854-wide layout to screen pixels, truncating toward zero; on a
	/// 1920-pixel screen, 172 becomes 386.
	/// </summary>
	public int ReturnScreenXEq(int x)
	{
		return (int)((float)(x) / 854 * Screen.width);
	}
	
	/// <summary>
	/// Does the same for the vertical axis with a 480-high layout; on a 1080-pixel screen, 240
	/// becomes 540.
	/// </summary>
	public int ReturnScreenYEq(int y)
	{
		return (int)((float)(y) / 480 * Screen.height);
	}
}
