/*
 * Fills the map's water with fish prefabs once play begins, either by restoring a saved list or by
 * scattering new ones. Start counts water and non-water columns on layer 20 and, in survival,
 * picks per-type counts from the island ID. Update waits until the game is playing, runs one spawn
 * pass and then disables itself, also recording evenly spaced land cells for other generators.
 * GetFishes writes live fish into the same 'id#pos#x#y#z' list that Update parses back. The
 * two-argument Spawn and FindWater call each other, trying map corners until water is found, and
 * share pokusy as their attempt counter.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;

public class FishGenerator : MonoBehaviour
{
	/// <summary>
	/// Prefabs indexed by fish type id; id 10 is never used as an index and selects jellyFish
	/// instead in both spawn paths.
	/// </summary>
	public GameObject[] fish;
	public GameObject jellyFish;

	private int ispos;
	/// <summary>
	/// Target count per fish type, one entry per prefab. Update uses only their sum and which
	/// entries are nonzero.
	/// </summary>
	public int[] pocet;
	/// <summary>
	/// Set to 1 on island 6 so that one jellyfish may spawn; cleared once it does.
	/// </summary>
	public int pocetJelly;
	private float x;
	private float z;
	private Block voda;
	/// <summary>
	/// Failed-corner counter shared across the Spawn/FindWater recursion; reset to 0 on success or
	/// after eight failures.
	/// </summary>
	private int pokusy;
	/// <summary>
	/// When non-empty, Update restores fish from this list instead of generating new ones.
	/// </summary>
	private string loadFishStr = string.Empty;
	private int pocetVody;
	/// <summary>
	/// Counted down in Update so that every (maxHliny / 30)-th land cell can be picked.
	/// </summary>
	private int pocetHliny;
	private int maxHliny;
	private int maxRybky;
	private int zrobeneRybky;
	private int typRybky;

	/// <summary>
	/// Passed to each spawned AI component and advanced after every spawn.
	/// </summary>
	private int magicNumber;

	private void Awake()
	{
		pocetVody = 0;
		pocetHliny = 0;
	}

	private void Start()
	{
		pocet = new int[fish.Length];
		pocetJelly = 0;

		// Survival splits every layer-20 column into water (FluidBlock) and everything else, empty
		// cells included.
		if (GameManager.survival)
		{
			Map map = Map.instance;
			for (int i = 0; i < Map.size; i++)
			{
				for (int j = 0; j < Map.size; j++)
				{
					DataBlock dataBlock = map.GetBlock(new Vector3i(i, 20, j));
					if (dataBlock.block && dataBlock.block is FluidBlock)
					{
						pocetVody++;
					}
					else
					{
						pocetHliny++;
					}
				}
			}
			// Keeps the full count, because Update decrements pocetHliny.
			maxHliny = pocetHliny;
		}
		else
		{
			Map map = Map.instance;
			for (int i = 0; i < Map.size; i++)
			{
				for (int j = 0; j < Map.size; j++)
				{
					DataBlock dataBlock = map.GetBlock(new Vector3i(i, 20, j));
					// Outside survival only land and empty cells are counted, so pocetVody stays
					// 0.
					if ((dataBlock.block && !(dataBlock.block is FluidBlock)) || dataBlock.IsEmpty())
					{
						pocetHliny++;
					}
				}
			}
			maxHliny = pocetHliny;
		}

		for (int i = 0; i < fish.Length; i++)
		{
			pocet[i] = 0;
		}

		if (GameManager.survival)
		{
			// Unlisted island IDs, such as 1 to 5, leave every count at 0, and Update then skips
			// generation because pocet[0] is 0.
			switch (GameManager.GetIslandID())
			{
				case 15:
				case 16:
				case 17:
				case 0:
					// Fills all but the last four types, then sets index 6 on its own.
					for (int i = 0; i < fish.Length - 4; i++)
					{
						pocet[i] = 20;
					}

					pocet[6] = 10;

					break;

                case 6:
                    for (int i = 0; i < fish.Length - 4; i++)
                    {
                        pocet[i] = 3;
                    }

                    pocet[6] = 5;
					pocetJelly = 1;

					break;

				case 7:
					for (int i = 0; i < fish.Length - 4; i++)
						pocet[i] = 3;
					pocet[6] = 5;

					break;

				case 9:
				case 10:
				case 11:
				case 13:
					for (int i = 0; i < fish.Length - 4; i++)
						pocet[i] = 10;
					pocet[6] = 10;

					break;

				case 8:
				case 12:
				case 14:
				case 18:
				case 19:
				case 20:
				case 22:
				case 23:
				case 24:
				case 25:
				case 26:
				case 27:
				case 28:
				case 29:
				case 30:
				case 31:
				case 32:
				case 33:
				case 34:
				case 35:
				case 36:
				case 37:
				case 38:
				case 39:
				case 40:
				case 41:
				case 42:
				case 43:
				case 44:
				case 45:
				case 46:
				case 47:
				case 48:
				case 49:
					for (int i = 0; i < fish.Length - 4; i++)
						pocet[i] = 5;
					pocet[6] = 10;
					break;

				case 50:
					// Islands 50 and 52 fill all but the last type; island 51 fills all but the
					// last two.
					for (int i = 0; i < fish.Length - 1; i++)
						pocet[i] = 15;
					break;

				case 51:
					for (int i = 0; i < fish.Length - 2; i++)
						pocet[i] = 15;
					break;

				case 52:
					for (int i = 0; i < fish.Length - 1; i++)
						pocet[i] = 10;
					break;
			}
		}

		voda = BlockSet.instance.FindBlock("Water");
		// The slot key with the T suffix wins, the plain key is the fallback, and the result is
		// empty if neither is stored.
		loadFishStr = Prefs.GetString("FishesSlotT" + GameManager.slot, Prefs.GetString("FishesSlot" + GameManager.slot, string.Empty));
	}

	private void Update()
    {
        if (!GameManager.survival)
        {
            // Above zero, picked cells are appended to MobGenerator.list, which keeps its earlier
            // entries; otherwise a fresh list replaces creativePositions.
            if (MobGenerator.creativeOnOff > 0)
            {
                for (int i = 0; i < Map.size; i++)
                {
                    for (int j = 0; j < Map.size; j++)
                    {
                        DataBlock dataBlock = Map.instance.GetBlock(new Vector3i(i, 20, j));
                        // Because && binds tighter than ||, empty blocks pass even after
                        // pocetHliny reaches 0, but the inner pocetHliny > 0 check keeps them out
                        // of the list.
                        if (pocetHliny > 0 && (dataBlock.block && !(dataBlock.block is FluidBlock)) || dataBlock.IsEmpty())
                        {
                            // maxHliny >= 30 keeps the divisor above zero. With maxHliny 300 the
                            // step is 10, so a cell is kept whenever the remaining count is a
                            // multiple of 10, about 30 cells in all.
                            if (maxHliny >= 30 && pocetHliny > 0 && pocetHliny % (maxHliny / 30) == 0)
                            {
                                MobGenerator.list.Add(new Vector2(i, j));
                            }
                            pocetHliny--;
                        }
                    }
                }
                MobGenerator.creativePositions = MobGenerator.list.ToArray();
            }
            else
            {
                List<Vector2> list2 = new List<Vector2>();
                for (int i = 0; i < Map.size; i++)
                {
                    for (int j = 0; j < Map.size; j++)
                    {
                        DataBlock dataBlock = Map.instance.GetBlock(new Vector3i(i, 20, j));
                        if (pocetHliny > 0 && (dataBlock.block && !(dataBlock.block is FluidBlock)) || dataBlock.IsEmpty())
                        {
                            if (maxHliny >= 30 && pocetHliny > 0 && pocetHliny % (maxHliny / 30) == 0)
                            {
                                list2.Add(new Vector2(i, j));
                            }
                            pocetHliny--;
                        }
                    }
                }
                MobGenerator.creativePositions = list2.ToArray();
            }
            // When it is zero, the component stops before any fish spawn.
            if (MobGenerator.creativeOnOff == 0)
            {
                this.enabled = false;
                return;
            }
        }

        // Returning while still enabled retries on the next frame; disabling below makes the rest
        // run only once.
        if (GameState.IsPause || !GameState.IsPlaying)
			return;

		enabled = false;
		print("Start spawning...");

		if (loadFishStr.Length > 0)
		{
			// Entries are comma-separated 'id#pos#x#y#z' as GetFishes writes them; invariant
			// culture makes the decimal point parse the same in any locale.
			string[] f = loadFishStr.Split(new char[] { ',' });
			for (int l = 0; l < f.Length; l++)
			{
				string[] strText2 = f[l].Split(new char[] { '#' });
				int fishInt = int.Parse(strText2[0]);
				int posInt = int.Parse(strText2[1]);
				float f1 = float.Parse(strText2[2], CultureInfo.InvariantCulture);
				float f2 = float.Parse(strText2[3], CultureInfo.InvariantCulture);
				float f3 = float.Parse(strText2[4], CultureInfo.InvariantCulture);
				Spawn(fishInt, posInt, new Vector3(f1, f2, f3));
			}

            loadFishStr = string.Empty;
		}
		else
		{
			if (pocet[0] != 0)
			{
				Map map = Map.instance;
				zrobeneRybky = 0;
				typRybky = 0;

				// maxRybky becomes the sum of all pocet entries.
				for (int f = 0; f < fish.Length; f++)
				{
					if (f == 0)
					{
						maxRybky = pocet[f];
					}
					else
					{
						maxRybky += pocet[f];
					}
				}

				for (int f = 0; f < Map.size; f++)
				{
					for (int y = 0; y < Map.size; y++)
					{
						DataBlock dataBlock = map.GetBlock(new Vector3i(f, 20, y));
						if (dataBlock.block && dataBlock.block is FluidBlock)
						{
							// The integer Random.Range excludes its max, so each water cell passes
							// with chance 1 in pocetVody / (fish.Length * pocet[0]). For example,
							// 4000 water cells and a product of 200 give 1 in 20. A quotient of 0
							// or 1 makes Range return 0, so every cell passes.
							if (UnityEngine.Random.Range(0, pocetVody / (fish.Length * pocet[0])) == 0)
							{
								if ((zrobeneRybky < maxRybky))
								{
									// Fires at most once, exactly halfway through the total, and
									// only when the slot's stored jelly flag is 0.
									if (pocetJelly == 1 && zrobeneRybky == maxRybky / 2 && Prefs.GetInt("JellyT" + GameManager.slot, Prefs.GetInt("Jelly" + GameManager.slot, 0)) == 0)
									{
										// Places the jellyfish at x 150..159, y 12, z 30..34.
										Spawn(10, UnityEngine.Random.Range(0, 4), new Vector3(UnityEngine.Random.Range(150, 160), 12, UnityEngine.Random.Range(30, 35)));
										pocetJelly = 0;
									}

									// Spawns at the centre of the water cell, with a random corner
									// index 0..3 stored as its pos.
									Spawn(typRybky, UnityEngine.Random.Range(0, 4), new Vector3(f + 0.5f, 20, y + 0.5f));

									zrobeneRybky += 1;
									typRybky += 1;
									// Scans upward from typRybky for the next nonzero count;
									// running past the end wraps to 0, which is nonzero in this
									// branch, and setting i beyond fish.Length ends the loop. With
									// only types 0, 1 and 6 set, spawns cycle 0,1,6,0,… so pocet
									// sets the total, not each type's share.
									for (int i = typRybky; i <= fish.Length; i++)
									{
										if (i > fish.Length - 1)
										{
											typRybky = 0;
											i = fish.Length + 1;
										}
										else
										{
											if (pocet[i] != 0)
											{
												typRybky = i;
												i = fish.Length + 1;
											}
										}
									}
								}
							}
						}
						else
						{
							// Land cells use the same spacing rule to feed EnemyGenerator.list,
							// and every land cell still counts down.
							if (maxHliny >= 30 && pocetHliny > 0 && pocetHliny % (maxHliny / 30) == 0)
							{
								EnemyGenerator.list.Add(new Vector2(f, y));
								pocetHliny--;
							}
							else
							{
								pocetHliny--;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks one of four corner areas (15 or 305 on each axis, each jittered by -1, 0 or +1) and
	/// probes one below the column's top. An ispos above 3 means a random corner, while a negative
	/// ispos leaves x and z at their previous values.
	/// </summary>
	public void Spawn(int id, int ispos)
	{
		if (ispos > 3)
			ispos = UnityEngine.Random.Range(0, 4);
		if (ispos == 0)
		{
			x = 15 + (UnityEngine.Random.Range(0, 3) - 1);
			z = 15 + (UnityEngine.Random.Range(0, 3) - 1);
		}
		if (ispos == 1)
		{
			x = 305 + (UnityEngine.Random.Range(0, 3) - 1);
			z = 15 + (UnityEngine.Random.Range(0, 3) - 1);
		}
		if (ispos == 2)
		{
			x = 15 + (UnityEngine.Random.Range(0, 3) - 1);
			z = 305 + (UnityEngine.Random.Range(0, 3) - 1);
		}
		if (ispos == 3)
		{
			x = 305 + (UnityEngine.Random.Range(0, 3) - 1);
			z = 305 + (UnityEngine.Random.Range(0, 3) - 1);
		}
		float y = Map.instance.GetMaxY((int)x, (int)z) - 1;

		if (FindWater(new Vector3i((int)x, (int)y, (int)z), id, ispos) == false)
			return;
	}

	public void Spawn(int id, int ispos, Vector3 pos)
	{
		// Copying the prefab's name drops the "(Clone)" suffix that Unity adds to instantiated
		// objects.
		GameObject o = Instantiate(id == 10 ? jellyFish : fish[id], pos, new Quaternion(0, 0, 0, 0)) as GameObject;
		o.transform.name = id == 10 ? jellyFish.transform.name : fish[id].transform.name;

		// Id 5 carries RayaAI, ids 3 and 4 carry SquidAI, and every other id, the jellyfish
		// included, carries FishAI.
		if (id == 5)
		{
			o.GetComponent<RayaAI>().id = id;
			o.GetComponent<RayaAI>().pos = ispos;
			o.GetComponent<RayaAI>().magicNumber = magicNumber;
		}
		else if (id == 3 || id == 4)
		{
			o.GetComponent<SquidAI>().id = id;
			o.GetComponent<SquidAI>().pos = ispos;
			o.GetComponent<SquidAI>().magicNumber = magicNumber;
		}
		else
		{
			o.GetComponent<FishAI>().id = id;
			o.GetComponent<FishAI>().pos = ispos;
			o.GetComponent<FishAI>().magicNumber = magicNumber;
		}

		// Wraps after 14 here, so values run 0..14, while FindWater wraps after 15.
		if (magicNumber >= 14)
		{
			magicNumber = 0;
		}
		else
		{
			magicNumber += 1;
		}
	}

	/// <summary>
	/// Builds the list in fish, squid, raya order and skips destroyed objects. Fish-tagged objects
	/// are written only when at least one squid or raya exists, and the result is empty when
	/// nothing qualifies.
	/// </summary>
	public string GetFishes()
	{
		string str = string.Empty;


		GameObject[] gameObject = null;
		gameObject = GameObject.FindGameObjectsWithTag("fish");
		GameObject[] squidObject = null;
		squidObject = GameObject.FindGameObjectsWithTag("squid");
		GameObject[] rayaObject = null;
		rayaObject = GameObject.FindGameObjectsWithTag("raya");
		if (squidObject.Length > 0 || rayaObject.Length > 0)
		{
			for (int i = 0; i < gameObject.Length; i++)
			{
				if (gameObject[i])
				{
					if (str.Length > 0)
					{
						str += ",";
					}

					str += gameObject[i].GetComponent<FishAI>().id.ToString() + "#" + gameObject[i].GetComponent<FishAI>().pos + "#"
						+ gameObject[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "#" + gameObject[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "#" + gameObject[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
				}
			}
		}

		for (int i = 0; i < squidObject.Length; i++)
		{
			if (squidObject[i])
			{
				if (str.Length > 0)
				{
					str += ",";
				}

				str += squidObject[i].GetComponent<SquidAI>().id.ToString() + "#" + squidObject[i].GetComponent<SquidAI>().pos + "#"
					+ squidObject[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "#" + squidObject[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "#" + squidObject[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
			}
		}

		for (int i = 0; i < rayaObject.Length; i++)
		{
			if (rayaObject[i])
			{
				if (str.Length > 0)
				{
					str += ",";
				}

				str += rayaObject[i].GetComponent<RayaAI>().id.ToString() + "#" + rayaObject[i].GetComponent<RayaAI>().pos + "#"
					+ rayaObject[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "#" + rayaObject[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "#" + rayaObject[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
			}
		}
		return str;
	}

	/// <summary>
	/// Returns 0 while any fish-tagged object with id 10 is not kaput, otherwise 1; it expects
	/// every fish-tagged object to carry FishAI.
	/// </summary>
	public int GetJelly()
	{
		string str = string.Empty;

		GameObject[] gameObject = null;
		gameObject = GameObject.FindGameObjectsWithTag("fish");
		for (int i = 0; i < gameObject.Length; i++)
		{
			if (gameObject[i] && gameObject[i].GetComponent<FishAI>().id == 10 && !gameObject[i].GetComponent<FishAI>().kaput)
			{
				return 0;
			}
		}
		return 1;
	}

	public bool FindWater(Vector3i pos, int id, int ispos)
	{
		// Attempts stop after eight failed corners. The next call then resets pokusy and returns
		// false without spawning.
		if (pokusy < 8)
		{

			// A spot counts as water when the block four below pos is the water block.
			if (Map.instance.GetBlock(pos.x, pos.y - 4, pos.z).block == voda)
			{
				GameObject o = Instantiate(id == 10 ? jellyFish : fish[id], (Vector3)pos, new Quaternion(0, 0, 0, 0)) as GameObject;
				o.transform.name = id == 10 ? jellyFish.transform.name : fish[id].transform.name;

				if (id == 5)
				{
					o.GetComponent<RayaAI>().id = id;
					o.GetComponent<RayaAI>().pos = ispos;
					o.GetComponent<RayaAI>().magicNumber = magicNumber;
				}
				else if (id == 3 || id == 4)
				{
					o.GetComponent<SquidAI>().id = id;
					o.GetComponent<SquidAI>().pos = ispos;
					o.GetComponent<SquidAI>().magicNumber = magicNumber;
				}
				else
				{
					o.GetComponent<FishAI>().id = id;
					o.GetComponent<FishAI>().pos = ispos;
					o.GetComponent<FishAI>().magicNumber = magicNumber;
				}

				if (magicNumber > 14)
				{
					magicNumber = 0;
				}
				else
				{
					magicNumber += 1;
				}

				pokusy = 0;
			}
			else if (Map.instance.GetBlock(pos.x + 10, pos.y - 4, pos.z).block == voda && pos.x + 13 < Map.size)
			{
				FindWater(new Vector3i(pos.x + 10, pos.y, pos.z), id, ispos);
			}
			else if (Map.instance.GetBlock(pos.x - 10, pos.y - 4, pos.z).block == voda && pos.x - 13 > 0)
			{
				FindWater(new Vector3i(pos.x - 10, pos.y, pos.z), id, ispos);
			}
			else if (Map.instance.GetBlock(pos.x, pos.y - 4, pos.z + 10).block == voda && pos.z + 13 < Map.size)
			{
				FindWater(new Vector3i(pos.x, pos.y, pos.z + 10), id, ispos);
			}
			else if (Map.instance.GetBlock(pos.x, pos.y - 4, pos.z - 10).block == voda && pos.z - 13 > 0)
			{
				FindWater(new Vector3i(pos.x, pos.y, pos.z - 10), id, ispos);
			}
			else
			{
				// Moves on to the next corner, wrapping from 3 to 0, and each move counts as one
				// attempt.
				if (ispos < 3)
				{
					pokusy += 1;
					Spawn(id, ispos + 1);
				}
				else
				{
					pokusy += 1;
					Spawn(id, 0);
				}
			}
			// Returns true whenever it was entered under the limit, even if the nested corner
			// attempts gave up.
			return true;
		}
		pokusy = 0;
		return false;
	}
}
