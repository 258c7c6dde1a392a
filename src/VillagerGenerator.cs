/*
 * Spawns villager, trader and enemy prefabs and saves the living ones to a text form that it can
 * read back later. Start fills per-prefab spawn centres, radii and counts from the island ID and,
 * in survival, reads the saved enemy string. Update then does one of three things: it drains the
 * listSpawn queue that Spawn(bool) fills, spawning one entry per frame; it rebuilds creatures from
 * the saved string; or it spawns the default villagers. GetEnemies writes the string that Update
 * parses, and the static canspawn flag decides whether Spawn(int) and SpawnAll still do anything.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class VillagerGenerator : MonoBehaviour {
	public GameObject[] villager;
	/// <summary>
	/// Spawn centre for each prefab index; its y component is used as the world z coordinate.
	/// </summary>
	private Vector2[] fpos;
    private int[] countMin;
    private int[] countMax;
    /// <summary>
    /// Half-width of the random spawn square around fpos, or the extra spread beyond 15 units
    /// around the player in Spawn(bool).
    /// </summary>
    private int[] radius;

    /// <summary>
    /// Saved enemy text in the format GetEnemies writes: groups joined by '@', entries by ',', and
    /// fields id#x#y#z. When there is more than one group, the last group is a day number.
    /// </summary>
    private string loadEnemiesStr = string.Empty;

    /// <summary>
    /// Cleared once a saved string has been loaded, so later Spawn(int) and SpawnAll calls do
    /// nothing.
    /// </summary>
    public static bool canspawn;

    /// <summary>
    /// Index offset for the creature types: ids below start+2 get VillagerAI, start+2 gets
    /// TraderAI, start+3 EnemyBuilderAI and start+4 EnemyShooterAI. With 2 that is 0–3, 4, 5 and 6.
    /// </summary>
    public int angryVillagerStart = 2;
    
    
    private bool naspat;
	private int pocetAngry = 1;
    /// <summary>
    /// Cycles 0→1→2→3→0 and picks which of four fixed positions the next id 2 spawn uses.
    /// </summary>
    private int i;
    private int spawnI;
    /// <summary>
    /// Pending spawns stored as (id, x, y, z) in a Vector4's x, y, z and w.
    /// </summary>
    private List<Vector4> listSpawn;
    private bool nacitajList;

    public static VillagerGenerator instance;
	
	private void Awake() {
		instance = this;
	}
	
	void Start() {
        listSpawn = new List<Vector4>();
		
		VillagerAI.Utok = false;
		naspat = false;
		// Every array is sized to the prefab count, so island 8 writing indices 5 and 6 needs at
		// least seven prefabs.
		fpos = new Vector2[villager.Length];
        radius = new int[villager.Length];
        countMin = new int[villager.Length];
        countMax = new int[villager.Length];
        for (int i = 0; i < villager.Length; i++) {
            countMin[i] = 0;
            countMax[i] = 0;
        }

        switch (GameManager.GetIslandID()) {
            //ostrov2
            case 8:
                fpos[0] = new Vector2(168, 216);
                fpos[1] = new Vector2(168, 216);
                radius[0] = radius[1] = 1;
                // Only ids 0, 1, 5 and 6 get values; the others keep centre (0,0), radius 0 and
                // count 0.
                radius[5] = radius[6] = 10;
                countMin[0] = 3;
                countMin[1] = 4;
                countMin[5] = 4;
                countMin[6] = 5;
                countMax[0] = 3;
                countMax[1] = 4;
                countMax[5] = 4;
                countMax[6] = 7;
                break;
        }

        canspawn = true;

		//nasamrtne spawny
        if (GameManager.survival) {
	        loadEnemiesStr = Prefs.GetString("VillagerSlotT" + GameManager.slot, Prefs.GetString("VillagerSlot" + GameManager.slot));
        }

        print(loadEnemiesStr + "                  load");
    }

    private void Update() {
        if (GameState.IsPause || !GameState.IsPlaying) return;

        // The queue is drained before the survival checks, so queued spawns still appear outside
        // survival, and the component turns itself off once the queue is empty.
        if (nacitajList) {
            if (listSpawn.Count > 0) {
                Spawn((int)listSpawn[0].x, new Vector3(listSpawn[0].y, listSpawn[0].z, listSpawn[0].w));
                listSpawn.RemoveAt(0);
            } else {
                nacitajList = enabled = false;
            }
            return;
        }
        
        if (!GameManager.survival) {
            this.enabled = false;
            return;
        }

        // "vyhubeny" is what GetEnemies writes when nothing was alive.
        if (loadEnemiesStr == "vyhubeny") {
            this.enabled = false;
            return;
        }

		//prv si to nacitaj..potom spawni
		if (loadEnemiesStr.Length > 0) {
			//co v jakej dobe ma spawnut
			int nd = 0;
			string[] data = loadEnemiesStr.Split('@');
			if (data.Length > 1) {
				// Example: "0#1#25#3,1#2#25#4@5#10#20#30@7" splits into three groups and gives nd
				// = 7.
				nd = int.Parse(data[data.Length - 1]);
			}

            // A stored day earlier than today is only used for the first group: its creatures
            // respawn at the default spots and the attack is off. Otherwise every group except the
            // day is restored at its saved position and the attack is on. With only one group, nd
            // is 0 and pocetAngry in the else branch would be 0.
            if (nd < FindObjectOfType<DayNight>().GetDays()) {
				naspat = true;
				pocetAngry = 1;
				VillagerAI.Utok = false;
			} else {
				pocetAngry = data.Length-1;
				VillagerAI.Utok = true;
                FindObjectOfType<HintManager>().ShowHint(25);
            }
			
			for(int e=0; e<pocetAngry; e++) {
				for(int v=0; v<data[e].Split(',').Length; v++) {
					// Skips the placeholder GetEnemies writes when no villagers or traders were
					// alive, so that the enemy groups still start at index 1.
					if (data[e] == "ibaAngry") {
						continue;
					}
					string[] data2 = data[e].Split(',')[v].Split('#');
					int id = int.Parse(data2[0]);
					float x = float.Parse(data2[1], CultureInfo.InvariantCulture);
					float y = float.Parse(data2[2], CultureInfo.InvariantCulture);
					float z = float.Parse(data2[3], CultureInfo.InvariantCulture);
			
					if (naspat) {			
						Spawn(id);
					} else {
						Spawn(id, new Vector3(x,y,z));
					}
				}
			}
			
			loadEnemiesStr = string.Empty;
			enabled = false;
			canspawn = false;
		}
		//inak spawni zakladne obycajne opice VillagerAI
		else if (canspawn) {
			VillagerAI.Utok = false;
	        this.enabled = false;
	    
	        for (int id = 0; id < angryVillagerStart; id++) {
	            // Random.Range with ints excludes its upper bound, hence the +1. With island 8's
	            // equal min and max, ids 0 and 1 spawn exactly 3 and 4.
	            for (int i = 0; i < Random.Range(countMin[id],(countMax[id] + 1)); i++) {
	            	Spawn(id);
	            }   
	        }
	    }
    }

    public void SpawnAll() {
        if (!canspawn) return;

        for (int id = 0; id < angryVillagerStart; id++) {
            for (int i = 0; i < Random.Range(countMin[id], (countMax[id] + 1)); i++) {
                Spawn(id);
            }
        }
    }
    
    
    public void Spawn(int id) {
        if (!canspawn) return;
        
        //zvlast spawny pre obchodnika a skaceskaca
        if (id == 2) {
        	if (i == 0) {
        		GameObject g = Instantiate(villager[id], new Vector3(211.5f,26.0f,199.5f), Quaternion.Euler(0f, 90f, 0f)) as GameObject;
    			g.GetComponent<VillagerAI>().id = 2;
    			g.transform.name = villager[id].transform.name;
    			i++;
    		} else if (i == 1) {
    			GameObject g = Instantiate(villager[id], new Vector3(204.5f,31f,154.5f), Quaternion.Euler(0f, 90f, 0f)) as GameObject;
    			g.GetComponent<VillagerAI>().id = 2;
    			g.transform.name = villager[id].transform.name;
    			i++;
    		} else if (i == 2) {
    			GameObject g = Instantiate(villager[id], new Vector3(175.5f,25.0f,219.5f), Quaternion.Euler(0f, 90f, 0f)) as GameObject;
    			g.GetComponent<VillagerAI>().id = 2;
    			g.transform.name = villager[id].transform.name;
    			i++;
    		} else if (i == 3) {
    			GameObject g = Instantiate(villager[id], new Vector3(207.5f,31f,225.5f), Quaternion.Euler(0f, 90f, 0f)) as GameObject;
    			g.GetComponent<VillagerAI>().id = 2;
    			g.transform.name = villager[id].transform.name;
    			i = 0;
    		}
        } else if (id == 3) {
        	GameObject g = Instantiate(villager[id], new Vector3(171.5f,20.0f,182.5f), Quaternion.Euler(0f, 90f, 0f)) as GameObject;
    		g.GetComponent<VillagerAI>().id = 3;
    		g.transform.name = villager[id].transform.name;
        } else if (id == (4)) {
            GameObject g = Instantiate(villager[id], new Vector3(193.5f, 25.0f, 199.5f), Quaternion.Euler(0f, 90f, 0f)) as GameObject;
            g.GetComponent<TraderAI>().id = 4;
            g.transform.name = villager[id].transform.name;
        }
        //normal spawn
        else {
	        // Random.Range(0, radius) excludes the radius itself, so radius 1 always gives offset
	        // 0. For id 0 on island 8 that is exactly (168, 27, 216).
	        float x = fpos[id].x + ((Random.Range(0, 2) == 0?1:-1) * Random.Range(0, radius[id])),
	              z = fpos[id].y + ((Random.Range(0, 2) == 0?1:-1) * Random.Range(0, radius[id]));
			float y = 25f;
	        GameObject g = Instantiate(villager[id], new Vector3(x,y+2f,z), new Quaternion(0f,0f,0f,0f)) as GameObject;
	        
			print("villager spawn   " + g + "   " + id);
	        g.GetComponent<VillagerAI>().id = id;
			g.transform.name = villager[id].transform.name;
		}
	}
	
	//spawnne pocas utoku pri novom dni, respawne zblizka
	public void Spawn(bool utok) {
		// Nothing respawns once the saved state says everyone was wiped out.
		if (Prefs.GetString("VillagerSlotT" + GameManager.slot, Prefs.GetString("VillagerSlot" + GameManager.slot)) == "vyhubeny")
			return;

		if (utok) {
            FindObjectOfType<HintManager>().ShowHint(12);
		}
	
        // Starts past the villager and trader ids. With the default of 2, id 4 has count 0 and
        // spawns nothing, so only ids 5 and 6 appear.
        for (int id = angryVillagerStart + 2; id < villager.Length; id++) {
            for (int i = 0; i < Random.Range(countMin[id],(countMax[id] + 1)); i++) {
				Vector3 mPos = GameObject.FindGameObjectWithTag("Player").transform.position;
		        // Each axis is offset by 15 to radius+14 units in a random direction. With radius
		        // 10 that is 15–24, so creatures appear near the player but never on top of them.
		        float x = mPos.x + ((Random.Range(0, 2) == 0?1:-1) * Random.Range(15, radius[id]+15)),
		              z = mPos.z + ((Random.Range(0, 2) == 0?1:-1) * Random.Range(15, radius[id]+15));
				float y = Map.instance.GetMaxY((int)x, (int)z);

                // Spawns are queued rather than created here; re-enabling the component lets
                // Update create one per frame.
                listSpawn.Add(new Vector4(id, x, y + 2f, z));
                nacitajList = enabled = true;
            }   
        }
		
        // Hitting a trader for zero damage turns the traders hostile.
        if (FindObjectOfType<TraderAI>()) {
            FindObjectOfType<TraderAI>().Hit(0f, 1);
        }
	}
	
	//spawnne podla mena na svojej pozicii
	public void Spawn(int id, Vector3 pos) {
    	
        // Unlike Spawn(int), this overload ignores canspawn, so saved creatures load even after
        // defaults are off.
        GameObject g = Instantiate(villager[id], pos, new Quaternion(0f,0f,0f,0f)) as GameObject;
	    g.transform.name = villager[id].transform.name;

        if (id < (angryVillagerStart + 2)) {
            g.GetComponent<VillagerAI>().id = id;
        } else if (id == (2 + angryVillagerStart)) {
            g.GetComponent<TraderAI>().id = id;
        }
        else if (id == (3 + angryVillagerStart)) {
            g.GetComponent<EnemyBuilderAI>().id = id;
        } else if (id == (4 + angryVillagerStart)) {
            g.GetComponent<EnemyShooterAI>().id = id;
        }
    }
	
	//zisti kde ktory spadol, vrati stringom
	public string GetEnemies() {
		string a = string.Empty;

        // Island 24 saves nothing, and the empty result is not turned into "vyhubeny".
        if (GameManager.GetIslandID() == 24) {
            return a;
        }
	
		// This local array hides the prefab field of the same name within the method.
		GameObject[] villager = null;
		villager = GameObject.FindGameObjectsWithTag("villager");
		
		GameObject[] traders = null;
		traders = GameObject.FindGameObjectsWithTag("trader0");

        for (int i = 0; i < villager.Length; i++) {
            if (villager[i] && !villager[i].GetComponent<VillagerAI>().kaput) {
                if (a.Length > 0) a += ",";
                a += villager[i].GetComponent<VillagerAI>().id + "#" + villager[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "#" + villager[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "#" + villager[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
            }
        }
        
        for (int i = 0; i < traders.Length; i++) {
            if (traders[i] && !traders[i].GetComponent<TraderAI>().kaput) {
                if (a.Length > 0) a += ",";
                a += traders[i].GetComponent<TraderAI>().id + "#" + traders[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "#" + traders[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "#" + traders[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
            }
        }
		
		List<GameObject> vojakM = new List<GameObject>();
		vojakM.AddRange(GameObject.FindGameObjectsWithTag("enemy1"));
        for (int i = 0; i < vojakM.Count; i++) {
            if (!vojakM[i] || vojakM[i].GetComponent<EnemyBuilderAI>().kaput) {
                // Stepping i back after RemoveAt keeps the next element from being skipped.
                vojakM.RemoveAt(i);i--;
            }
        }

        List<GameObject> vojakR = new List<GameObject>();
        vojakR.AddRange(GameObject.FindGameObjectsWithTag("enemy2"));
        for (int i = 0; i < vojakR.Count; i++) {
            if (!vojakR[i] || vojakR[i].GetComponent<EnemyShooterAI>().kaput) {
                vojakR.RemoveAt(i); i--;
            }
        }

        // The output order (villagers and traders, then builders, then shooters, then the day) is
        // the group order Update reads back by index.
        if (vojakM.Count > 0 || vojakR.Count > 0) {
            if (a == string.Empty) {
                a = "ibaAngry";
            }
			if (vojakM.Count > 0) {
				a += "@";
				for (int i = 0; i < vojakM.Count; i++) {
					if (i > 0) a += ",";
					a += vojakM[i].GetComponent<EnemyBuilderAI>().id + "#" + vojakM[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "#" + vojakM[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "#" + vojakM[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
				}
			}
			if (vojakR.Count > 0) {
				a += "@";
				for (int i = 0; i < vojakR.Count; i++) {
					if (i > 0) a += ",";
					a += vojakR[i].GetComponent<EnemyShooterAI>().id + "#" + vojakR[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "#" + vojakR[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "#" + vojakR[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
				}
			}
		}
		
		// The day stamp decides how the next load behaves. Days−1 is always earlier than today, so
		// the calm reset path runs. Days+1 keeps the attack groups at their saved spots when the
		// load happens before that day passes.
		if ((vojakM.Count == 1 && vojakM[0].name.Contains("zachod") && a != string.Empty) ||
			(!VillagerAI.Utok && a != string.Empty)) {
			a += "@" + (FindObjectOfType<DayNight>().GetDays() - 1);
		} else if (a != string.Empty && VillagerAI.Utok) {
			a += "@" + (FindObjectOfType<DayNight>().GetDays() + 1);
		}

        if (a == string.Empty)
        {
            a = "vyhubeny";
        }

		return a;
	}
}
