/*
 * Places the sea enemies for a survival session. Start sets how many of each prefab in mob the
 * island gets (pocet) and reads the saved string. The first unpaused Update restores the saved
 * sharks, tops each type up to its pocet count and disables itself, so this runs once. Spawn(id,
 * ispos) maps a slot to a fixed spot and hands it to FindWater, which looks for water nearby and
 * moves on to other slots when it fails. GetSharks writes the id#pos#x#y#z list that Update
 * parses.
 */
using System;
using System.Globalization;
using UnityEngine;

public class SharkGenerator : MonoBehaviour
{
	public GameObject[] mob;

	private int ispos;

	private float x;

	private float z;

	private Block voda;

	private int pokusy;

	private int[] pocet;

	private int[] mojeCount;

	private string loadSharkStr = string.Empty;

	private void Start()
	{
		// Both arrays are sized to mob, so any pocet index set in the switch, up to 2, needs at
		// least that many prefabs.
		pocet = new int[mob.Length];
		mojeCount = new int[mob.Length];
		voda = BlockSet.instance.FindBlock("Water");
		loadSharkStr = Prefs.GetString("SharksSlotT" + GameManager.slot, Prefs.GetString("SharksSlot" + GameManager.slot, string.Empty));
		for (int i = 0; i < mob.Length; i++)
		{
			pocet[i] = 0;
			mojeCount[i] = 0;
		}
		// Islands not listed keep a count of zero for every type, so nothing spawns there.
		switch (GameManager.GetIslandID())
		{
		case 0:
		case 6:
		case 7:
		case 14:
		case 17:
			pocet[0] = 4;
			break;
		case 9:
		case 10:
		case 12:
		case 13:
		case 15:
			pocet[0] = 2;
			break;
		case 16:
			pocet[0] = 6;
			break;
		case 23:
		case 26:
		case 29:
		case 30:
		case 31:
		case 32:
		case 34:
		case 39:
		case 40:
		case 41:
			pocet[0] = 3;
			break;
		case 19:
		case 22:
		case 27:
		case 33:
		case 35:
		case 36:
		case 37:
		case 38:
			pocet[0] = 2;
			pocet[1] = 1;
			break;
		case 47:
		case 48:
		case 49:
			pocet[2] = 4;
			break;
		case 50:
		case 51:
			pocet[0] = 4;
			pocet[1] = 4;
			break;
		case 52:
			pocet[0] = 0;
			pocet[1] = 6;
			pocet[2] = 4;
			break;
		case 61:
			// On islands 60 to 69, sharks appear only when DeathMatch.animals is set.
			if (DeathMatch.animals)
			{
				pocet[0] = 6;
			}
			break;
		case 60:
		case 62:
		case 63:
		case 64:
		case 65:
		case 66:
		case 67:
		case 68:
		case 69:
			if (DeathMatch.animals)
			{
				pocet[0] = 4;
			}
			break;
		}
	}

	private void Update()
	{
		if (GameState.IsPause || !GameState.IsPlaying)
		{
			return;
		}
		if (!GameManager.survival)
		{
			base.enabled = false;
			return;
		}
		base.enabled = false;
		Debug.Log("Start spawning...");
		if (loadSharkStr.Length > 0)
		{
			string[] entries = loadSharkStr.Split(',');
			for (int i = 0; i < entries.Length; i++)
			{
				string[] parts = entries[i].Split('#');
				int id = int.Parse(parts[0]);
				int ispos = int.Parse(parts[1]);
				float x = float.Parse(parts[2], CultureInfo.InvariantCulture);
				float y = float.Parse(parts[3], CultureInfo.InvariantCulture);
				float z = float.Parse(parts[4], CultureInfo.InvariantCulture);
				Spawn(id, ispos, new Vector3(x, y, z));
				// Counts restored sharks per type so the top-up below adds only the shortfall. For
				// example, pocet 4 with 3 loaded spawns one more, in slot 0; a surplus spawns
				// nothing.
				mojeCount[id]++;
			}
			for (int j = 0; j < mob.Length; j++)
			{
				for (int k = 0; k < pocet[j] - mojeCount[j]; k++)
				{
					Spawn(j, k);
				}
			}
			loadSharkStr = string.Empty;
		}
		else
		{
			for (int l = 0; l < mob.Length; l++)
			{
				for (int m = 0; m < pocet[l]; m++)
				{
					Spawn(l, m);
				}
			}
		}
	}

	public void Spawn(int id, int ispos)
	{
		// Slots 0 to 3 are four fixed spots, each shifted by -1, 0 or +1 on x and z. Island 61
		// uses spots between 140 and 170; other islands use the corners (10,10), (10,310),
		// (310,310) and (310,10). Slots 4 to 7 return without spawning, which ends a FindWater
		// retry chain that reaches them.
		if (ispos == 0)
		{
			if (GameManager.GetIslandID() == 61)
			{
				x = 170 + (UnityEngine.Random.Range(0, 3) - 1);
				z = 140 + (UnityEngine.Random.Range(0, 3) - 1);
			}
			else
			{
				x = 10 + (UnityEngine.Random.Range(0, 3) - 1);
				z = 10 + (UnityEngine.Random.Range(0, 3) - 1);
			}
		}
		else
		{
			if (ispos == 4)
			{
				return;
			}
			if (ispos == 1)
			{
				if (GameManager.GetIslandID() == 61)
				{
					x = 140 + (UnityEngine.Random.Range(0, 3) - 1);
					z = 140 + (UnityEngine.Random.Range(0, 3) - 1);
				}
				else
				{
					x = 10 + (UnityEngine.Random.Range(0, 3) - 1);
					z = 310 + (UnityEngine.Random.Range(0, 3) - 1);
				}
			}
			else
			{
				if (ispos == 5)
				{
					return;
				}
				if (ispos == 2)
				{
					if (GameManager.GetIslandID() == 61)
					{
						x = 170 + (UnityEngine.Random.Range(0, 3) - 1);
						z = 170 + (UnityEngine.Random.Range(0, 3) - 1);
					}
					else
					{
						x = 310 + (UnityEngine.Random.Range(0, 3) - 1);
						z = 310 + (UnityEngine.Random.Range(0, 3) - 1);
					}
				}
				else
				{
					if (ispos == 6)
					{
						return;
					}
					if (ispos == 3)
					{
						if (GameManager.GetIslandID() == 61)
						{
							x = 140 + (UnityEngine.Random.Range(0, 3) - 1);
							z = 170 + (UnityEngine.Random.Range(0, 3) - 1);
						}
						else
						{
							x = 310 + (UnityEngine.Random.Range(0, 3) - 1);
							z = 10 + (UnityEngine.Random.Range(0, 3) - 1);
						}
					}
					else if (ispos == 7)
					{
						return;
					}
				}
			}
		}
		float maxY = Map.instance.GetMaxY((int)x, (int)z);
		// The search starts one block above the top of the column.
		float startY = 1f + maxY;
		if (!FindWater(new Vector3i((int)x, (int)startY, (int)z), id, ispos))
		{
			return;
		}
	}

	public void Spawn(int id, int ispos, Vector3 pos)
	{
		Debug.Log("spawn: " + mob[id].transform.name);
		// Saved sharks are placed exactly at their stored position, with no water search.
		GameObject obj = UnityEngine.Object.Instantiate(mob[id], pos, new Quaternion(0f, 0f, 0f, 0f)) as GameObject;
		obj.transform.name = mob[id].transform.name;
		obj.GetComponent<SharkAI>().id = id;
		obj.GetComponent<SharkAI>().pos = ispos;
	}

	public string GetSharks()
	{
		string result = string.Empty;
		GameObject[] sharks = GameObject.FindGameObjectsWithTag("shark");
		if (sharks.Length != GameObject.FindGameObjectsWithTag("shark").Length)
		{
			return result;
		}
		for (int i = 0; i < sharks.Length; i++)
		{
			if (!(sharks[i] == null) && !sharks[i].GetComponent<SharkAI>().kaput)
			{
				if (result.Length > 0)
				{
					result += ",";
				}
				// Each live shark adds an entry such as 0#2#310.5#31#309 for an id-0 shark from
				// slot 2; Update splits these on commas and hashes.
				result = string.Concat(result, sharks[i].GetComponent<SharkAI>().id, "#", sharks[i].GetComponent<SharkAI>().pos, "#", sharks[i].transform.position.x.ToString(CultureInfo.InvariantCulture), "#", sharks[i].transform.position.y.ToString(CultureInfo.InvariantCulture), "#", sharks[i].transform.position.z.ToString(CultureInfo.InvariantCulture));
			}
		}
		return result;
	}

	/// <summary>
	/// Checks the block three below pos, and if it is water instantiates mob[id] there and resets
	/// pokusy. Otherwise it steps 10 blocks in +x, -x, +z or -z, taking the first direction whose
	/// probe is water and stays 13 blocks inside the map. With no water anywhere, it counts a
	/// failure and retries through Spawn at the next slot, or slot 0 after slot 7. After 8 failures
	/// it resets pokusy and returns false.
	/// </summary>
	public bool FindWater(Vector3i pos, int id, int ispos)
	{
		if (pokusy < 8)
		{
			if (Map.instance.GetBlock(pos.x, pos.y - 3, pos.z).block == voda)
			{
				Debug.Log("spawn: " + mob[id].transform.name);
				GameObject shark = UnityEngine.Object.Instantiate(mob[id], (Vector3)pos, new Quaternion(0f, 0f, 0f, 0f)) as GameObject;
				shark.transform.name = mob[id].transform.name;
				shark.GetComponent<SharkAI>().id = id;
				shark.GetComponent<SharkAI>().pos = ispos;
				pokusy = 0;
			}
			else if (Map.instance.GetBlock(pos.x + 10, pos.y - 3, pos.z).block == voda && pos.x + 13 < Map.size)
			{
				FindWater(new Vector3i(pos.x + 10, pos.y, pos.z), id, ispos);
			}
			else if (Map.instance.GetBlock(pos.x - 10, pos.y - 3, pos.z).block == voda && pos.x - 13 > 0)
			{
				FindWater(new Vector3i(pos.x - 10, pos.y, pos.z), id, ispos);
			}
			else if (Map.instance.GetBlock(pos.x, pos.y - 3, pos.z + 10).block == voda && pos.z + 13 < Map.size)
			{
				FindWater(new Vector3i(pos.x, pos.y, pos.z + 10), id, ispos);
			}
			else if (Map.instance.GetBlock(pos.x, pos.y - 3, pos.z - 10).block == voda && pos.z - 13 > 0)
			{
				FindWater(new Vector3i(pos.x, pos.y, pos.z - 10), id, ispos);
			}
			else if (ispos < 7)
			{
				pokusy++;
				Spawn(id, ispos + 1);
			}
			else
			{
				pokusy++;
				Spawn(id, 0);
			}
			return true;
		}
		pokusy = 0;
		return false;
	}
}
