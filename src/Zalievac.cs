/*
 * Floods the map with water through spreading coroutines. Positions that should become water are
 * queued in a shared static list, and each new entry starts a coroutine that waits a short random
 * time and then tries its six neighbours. Update turns up to 20 queued positions per frame into
 * water blocks, and positions at height 20 also clear their pixel in the water texture. GetList
 * saves the pending queue as a comma list of "x#y#z", and Start reloads it and restarts spreading
 * from every loaded position. A second, parallel path can first test whether a position touches
 * fluid before filling it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Zalievac : MonoBehaviour {

	public Block water;
	private DataBlock voda;
	/// <summary>
	/// Pending positions, shared by all instances. The list is both the work queue for Update and
	/// the duplicate guard in AddWater, and Start clears it.
	/// </summary>
	public static List<Vector3i> list = new List<Vector3i>();

	public static Zalievac instance;

	string listStr = string.Empty;

	void Start() {
		instance = this;
		list.Clear();

		string slot = string.Empty;

		if (GameManager.mpl && GameManager.mpmode == 1) {
			// In multiplayer mode 1, the slot string loses its first two characters and 4 is
			// subtracted; for example, a remaining "6" gives slot "2".
			slot = (int.Parse(GameManager.slot.Remove(0, 2)) - 4).ToString();
		} else {
			slot = GameManager.slot;
		}

		voda = new DataBlock(water);
		if (!GameManager.mpl && GameManager.survival) {
			// Reads the T-prefixed key first and uses the plain key as a fallback.
			listStr = Prefs.GetString("ZalievacSlotT" + slot, Prefs.GetString("ZalievacSlot" + slot, string.Empty));
		} else {
			listStr = Prefs.GetString("ZalievacCreativeSlot" + slot, string.Empty);
		}

		if (listStr.Length > 0) {
			
			string[] vsetkyBlocky = listStr.Split(',');
			for (int i = 0; i < vsetkyBlocky.Length; i++) {
				string[] pozicia = vsetkyBlocky[i].Split('#');
				int x = int.Parse(pozicia[0]);
				int y = int.Parse(pozicia[1]);
				int z = int.Parse(pozicia[2]);
				
				var iposition = new Vector3i(x, y, z);
				if (!list.Contains(iposition))
					list.Add(iposition);
			}
			
			// Each loaded position spreads again, because the saved string records only the queue,
			// not the running coroutines.
			foreach(Vector3i pozicia in list) {
				StartCoroutine(CheckForAddingWater(pozicia, Map.instance));
			}

			listStr = string.Empty;
		}
	}
	
	void Update () {
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || list.Count == 0)
			return;

		int i = 0;
		bool remove = false;

		Color[] temp = MapBuilder.textureOfWater.GetPixels();

		// Handles at most 20 positions per frame, taken from the front so the oldest queued ones
		// are converted first.
		while (list.Count > 0 && i < 20) {
			DataBlock db = Map.instance.GetBlock(list[0]);
			if (!db.water) {
					MapBuilder.SetBlockAndRebuildWater(Map.instance, list[0], voda, db);
					
				}


				if (list[0].y == 20) {
					// Positions at y 20 make their column's pixel transparent. The texture is
					// addressed as x + z * Map.size.
					temp[list[0].x + list[0].z * Map.size] = new Color(0, 0, 0, 0);
					remove = true;
				}

	

			list.RemoveAt(0);
			i++;
		}

		// Texture changes are uploaded once per frame, and only when a pixel changed.
		if (remove) {
			MapBuilder.textureOfWater.SetPixels(temp);
			MapBuilder.textureOfWater.Apply(true, false);
		}
	}

	/// <summary>
	/// Produces the format that Start parses.
	/// </summary>
	public string GetList() {
		string s = string.Empty;
		foreach (Vector3i pozicia in list) {
			if (s.Length > 0)
				s += ",";
			s += pozicia.x + "#" + pozicia.y + "#" + pozicia.z;
		}
		return s;
	}

	/// <summary>
	/// The random delay of 0.01 to 0.1 seconds spreads the flood over time instead of recursing at
	/// once.
	/// </summary>
	public IEnumerator CheckForAddingWater(Vector3i pos, Map map) {
		yield return new WaitForSeconds(Random.Range(0.01f, 0.1f));


		AddWaterIfPossible(map, pos + Vector3i.up);
		AddWaterIfPossible(map, pos + Vector3i.down);
		AddWaterIfPossible(map, pos + Vector3i.left);
		AddWaterIfPossible(map, pos + Vector3i.right);
		AddWaterIfPossible(map, pos + Vector3i.forward);
		AddWaterIfPossible(map, pos + Vector3i.back);
	}

	private void AddWaterIfPossible(Map map, Vector3i pos) {
		// x and z must lie in 0 to Map.size-1 and y must be at most 20; no lower bound on y is
		// checked.
		if (pos.x < 0 || pos.x > Map.size - 1 || pos.z < 0 || pos.z > Map.size - 1 || pos.y > 20)
			return;

		DataBlock block = map.GetBlock(pos);
		if (block.IsFluid() || block.water)
			return; // duplicate

		// Replaceable cells (empty cells, cross blocks or the listed IDs) are queued to become
		// water. Any other invisible block gets its water flag set and also spreads. IDs 324 and
		// 325 are never flagged, and 216 is flagged without being written back to the map.
		bool changeData = block.IsEmpty() || block.block is CrossBlock || block.BlockID == 15 || block.BlockID == 63 || block.BlockID == 509 || block.BlockID == 423 || block.BlockID == 59;
		bool waterValue = !changeData && block.IsInVisible ();

		if (changeData) {
			AddWater(pos, map);
		}

		if(block.water != waterValue && block.blockID != 324 && block.blockID != 325) {
			block.water = waterValue;
			if (block.blockID != 216)
				map.SetBlock(pos, block);
			
			if(waterValue)
			    AddWater(pos, map);
		}
	}

	private void AddWater(Vector3i pos, Map map) {
		
		
		// Contains is a linear scan, and only positions still in the queue count as duplicates.
		if(!list.Contains(pos)) {
			list.Add(pos);
			
			StartCoroutine(CheckForAddingWater(pos, map));
		}
	}



	/// <summary>
	/// With ft true, it fills pos itself only if pos is at most height 20 and touches fluid on any
	/// side. Cells beyond the map edge count as fluid in survival or when wantWater is set. With ft
	/// false, it spreads to the six neighbours.
	/// </summary>
	public IEnumerator CheckForAddingWater(bool ft, Vector3i pos, Map map) {
		yield return new WaitForSeconds(Random.Range(0.01f, 0.1f));

		if (ft) {
			if (pos.y <= 20) {
				if (IsBlockFluid (map, pos + Vector3i.up) || 
				    IsBlockFluid (map, pos + Vector3i.down) ||
				    IsBlockFluid (map, pos + Vector3i.left) || 
				    IsBlockFluid (map, pos + Vector3i.right) ||
				    IsBlockFluid (map, pos + Vector3i.forward) || 
				    IsBlockFluid (map, pos + Vector3i.back)) {
				
					AddWaterIfPossible2 (map, pos);
				}
			}
		} else {
			AddWaterIfPossible2 (map, pos + Vector3i.up);
			AddWaterIfPossible2 (map, pos + Vector3i.down);
			AddWaterIfPossible2 (map, pos + Vector3i.left);
			AddWaterIfPossible2 (map, pos + Vector3i.right);
			AddWaterIfPossible2 (map, pos + Vector3i.forward);
			AddWaterIfPossible2 (map, pos + Vector3i.back);
		}

	}

	private bool IsBlockFluid(Map map, Vector3i pos) {
		if (pos.y > 20)
			return false;
		if(pos.x < 0 || pos.x > Map.size - 1 || pos.z < 0 || pos.z > Map.size - 1)
			return (GameManager.survival || IslandGenerator.wantWater);
		DataBlock block = map.GetBlock(pos);
		return (block.IsFluid() || block.water);
	}

	/// <summary>
	/// Applies the same rules as AddWaterIfPossible, but queued positions spread through the ft
	/// false coroutine.
	/// </summary>
	private void AddWaterIfPossible2(Map map, Vector3i pos) {
		if (pos.x < 0 || pos.x > Map.size - 1 || pos.z < 0 || pos.z > Map.size - 1 || pos.y > 20)
			return;
		
		DataBlock block = map.GetBlock(pos);
		if (block.IsFluid() || block.water)
			return; // duplicate
		
		bool changeData = block.IsEmpty() || block.block is CrossBlock || block.BlockID == 15 || block.BlockID == 63 || block.BlockID == 509 || block.BlockID == 423 || block.BlockID == 59;
		bool waterValue = !changeData && block.IsInVisible ();
		

		
		if (changeData) {
			AddWater2(pos, map);
		}
		
		if(block.water != waterValue && block.blockID != 324 && block.blockID != 325) {
			block.water = waterValue;
			if (block.blockID != 216)
				map.SetBlock(pos, block);

			if(waterValue)
				AddWater2(pos, map);
		}
	}
	
	private void AddWater2(Vector3i pos, Map map) {
		
		
		if(!list.Contains(pos)) {
			list.Add(pos);
			
			StartCoroutine(CheckForAddingWater(false, pos, map));
		}
	}
}
