/*
 * Spawns enemies on the current island, restores them from saved data and writes them back into a
 * save string. Start reads the island ID and prefs to set how many enemies may appear, whether
 * this is island 49 (mojOstrov), and whether a saved enemy list must be reloaded. Update then does
 * one of three things: it drains the listSpawn queue one id per frame, replays saved entries one
 * per frame, or runs SpawnMojOstrov once; it disables the component when done. Random spawns go
 * from Spawn to FindDark, which walks toward darkness and calls Spawn again for a fresh point when
 * it fails. GetEnemies writes the comma-joined id#x#y#z entries that the loaders parse back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class EnemyGenerator : MonoBehaviour {
  public static int deadHP = 700;
  /// <summary>
  /// Prefabs indexed by enemy id. Each id used here, 0 to 8, needs an entry, and the id also
  /// decides which AI component receives it.
  /// </summary>
  public GameObject[] enemy;
  /// <summary>
  /// Bounds for the random count of id 0 enemies in SpawnAll. Start sets 5 and 10, or sets both to
  /// 0 to turn spawning off; SpawnAll also tests countmax against 0 as an on/off switch.
  /// </summary>
  int countmin;
  int countmax;
  /// <summary>
  /// Per-axis offset range around the player for a random point. Each of x and z moves 40 to 70
  /// units with a random sign, so points land in a square ring, not on a circle.
  /// </summary>
  float radiusMin;
  float radiusMax;
  /// <summary>
  /// Gate for random spawning that is set outside this class. Start and the end of a saved-list
  /// replay clear it, and Spawn(int) and SpawnAll place nothing random while it is false.
  /// </summary>
  public static bool canspawn;
  /// <summary>
  /// Light level last sampled by FindDark. It is also the step length when FindDark moves away from
  /// a brighter neighbour.
  /// </summary>
  private int svetlo;
  /// <summary>
  /// Steps FindDark has taken for the current enemy; after 6 it gives up and asks Spawn for a new
  /// point.
  /// </summary>
  private int pokusy;
  private DayNight dayNight;
  /// <summary>
  /// Running count of randomly spawned enemies. FindDark raises it and Start may restore it from
  /// prefs; Spawn(int) uses it to cap early days and to pick tougher ids as it grows.
  /// </summary>
  internal static int pocet;
  /// <summary>
  /// True only on island 49, where SpawnMojOstrov places a fixed group and a boss instead of the
  /// day-based waves.
  /// </summary>
  bool mojOstrov;
  /// <summary>
  /// Saved with the island 49 state as the part after '@', as "1" or "0".
  /// </summary>
  public static bool attackZone;
  /// <summary>
  /// Set once the boss (id 7) is placed or reloaded. On island 49 it makes Spawn(int) place enemies
  /// near the boss area, and it lets GetEnemies save dead enemies that are marked respawn.
  /// </summary>
  internal bool bossExist;

  public GameObject attackCube;

  /// <summary>
  /// Candidate spawn points stored as (x, z) pairs. They are shared statically and cleared by each
  /// Start; Spawn(int) picks one and moves it to the end of the list.
  /// </summary>
  public static List<Vector2> list;


  /// <summary>
  /// Runs once per scene. It sets the spawn limits for the island and loads any saved enemy data
  /// that Update then replays.
  /// </summary>
  void Start () {
    list = new List<Vector2> ();
    listSpawn = new Queue<int> ();
    dayNight = FindObjectOfType<DayNight> ();
    // Statics outlive the scene, so they are reset here before the island-specific setup.
    attackZone = bossExist = nacitajList = false;
    pocet = spawnI = 0;
    countmin = 5;
    radiusMin = 40;
    countmax = 10;
    radiusMax = 70;
    mojOstrov = false;
    // On some islands spawning is off unless a saved marker equals "vyhubeny". A set of islands
    // never spawns, and islands 60 to 69 spawn only when DeathMatch.enemies is set.
    switch (GameManager.GetIslandID ()) {
    case 8:
      // Each prefs read tries the key with a trailing T first and falls back to the plain key. The
      // same pattern is used for every saved value in this file.
      if (Prefs.GetString ("VillagerSlotT" + GameManager.slot, Prefs.GetString ("VillagerSlot" + GameManager.slot)) != "vyhubeny") {
        countmin = 0;
        countmax = 0;
      }
      break;
    case 18:
      if (Prefs.GetString ("Trader18sSlotT" + GameManager.slot, Prefs.GetString ("Trader18sSlot" + GameManager.slot)) != "vyhubeny") {
        countmin = 0;
        countmax = 0;
      }
      break;
    case 44:
      if (Prefs.GetString ("AztecSlotT" + GameManager.slot, Prefs.GetString ("AztecSlot" + GameManager.slot)) != "vyhubeny") {
        countmin = 0;
        countmax = 0;
      }
      break;
    case 45:
      if (Prefs.GetString ("AztecSlotT" + GameManager.slot, Prefs.GetString ("AztecSlot" + GameManager.slot)) != "vyhubeny") {
        countmin = 0;
        countmax = 0;
      }
      break;
    case 47:
      if (Prefs.GetString ("AztecSlotT" + GameManager.slot, Prefs.GetString ("AztecSlot" + GameManager.slot)) != "vyhubeny") {
        countmin = 0;
        countmax = 0;
      }
      break;
    case 49:
      if (Prefs.GetString ("EnemiesSlotT" + GameManager.slot, Prefs.GetString ("EnemiesSlot" + GameManager.slot)) != "vyhubeny") {
        countmin = 0;
        countmax = 0;
      }
      // Enemies on island 49 come from SpawnMojOstrov, not from the day-based queue.
      this.mojOstrov = true;
      break;
    case 42:
    case 48:
    case 50:
    case 51:
    case 52:
    case 70:
    case 71:
    case 72:
    case 73:
    case 74:
    case 15:
    case 16:
    case 17:
    case 24:
    case 0:
    case 28:
      countmin = 0;
      countmax = 0;
      break;
    case 60:
    case 61:
    case 62:
    case 63:
    case 64:
    case 65:
    case 66:
    case 67:
    case 68:
    case 69:
      if (!DeathMatch.enemies) {
        countmin = 0;
        countmax = 0;
      }
      break;
    }

    canspawn = false;
    // The saved time is two '#'-separated numbers and defaults to "50#6". orgtime is the second
    // number times 60 plus the first, so the default gives 6*60+50 = 410.
    string[] cas = Prefs.GetString ("Time" + (GameManager.survival ? "Survival" : "Creative") + "SlotT" + GameManager.slot, Prefs.GetString ("Time" + (GameManager.survival ? "Survival" : "Creative") + "Slot" + GameManager.slot, "50#6")).Split (new char[] { '#' });
    float orgtime = int.Parse (cas [1]) * 60 + int.Parse (cas [0]);
    // On island 49 in survival, the saved enemy string is always loaded, but pocet is not
    // restored.
    if (mojOstrov && GameManager.survival) {
      loadEnemiesStr = Prefs.GetString ("EnemiesSlotT" + GameManager.slot, Prefs.GetString ("EnemiesSlot" + GameManager.slot));
    } else if ((orgtime < 270f || orgtime > 1200f)) {
      if (GameManager.survival) {
        loadEnemiesStr = Prefs.GetString ("EnemiesSlotT" + GameManager.slot, Prefs.GetString ("EnemiesSlot" + GameManager.slot));
      }
      pocet = Prefs.GetInt ("PocetKanibalovT" + GameManager.slot, Prefs.GetInt ("PocetKanibalov" + GameManager.slot));
    }
  }

  // Update is called once per frame
  void Update () {
    // Nothing spawns while paused or not playing. The component stays enabled, so the work resumes
    // afterward.
    if (GameState.IsPause || !GameState.IsPlaying) {
      return;
    }

    // Queue mode, started by SpawnAll: one queued id is spawned per frame, and the component turns
    // itself off once the queue is empty.
    if (nacitajList) {
      if (listSpawn.Count > 0) {
        Spawn (listSpawn.Dequeue ());
      } else {
        nacitajList = enabled = false;
      }
    } else {
      // Creative mode never spawns. Disabling here stops further Update calls until something
      // enables the component again.
      if (!GameManager.survival) {
        enabled = false;
        return;
      }

      // Island 49 places its whole group in one call, so the component is turned off right after.
      if (mojOstrov) {
        SpawnMojOstrov ();
        enabled = false;
      } else if (loadEnemiesStr.Length > 0) {
        string[] splitStr = loadEnemiesStr.Split (new char[] {
          ','
        });
        if (spawnI < splitStr.Length) {
          string[] s = splitStr [spawnI].Split (new char[] {
            '#'
          });
          int id = int.Parse (s [0]);
          float x = float.Parse (s [1], CultureInfo.InvariantCulture);
          float y = float.Parse (s [2], CultureInfo.InvariantCulture);
          float z = float.Parse (s [3], CultureInfo.InvariantCulture);
          // An entry is id#x#y#z with an optional fifth field. Only a fifth field equal to 1 makes
          // the enemy chase the player after loading.
          bool follow = (s.Length == 5 && int.Parse (s [4]) == 1);
          Spawn (id, new Vector3 (x, y, z), follow);
          spawnI++;
        } else {
          // After the last entry the string is cleared and canspawn is turned off. Random spawning
          // then waits until canspawn is set again.
          loadEnemiesStr = string.Empty;
          enabled = false;
          canspawn = false;
          spawnI = 0;
        }
      } else if (canspawn) {
        enabled = false;
        SpawnAll ();
      }
    }
  }

  /// <summary>
  /// Fills listSpawn with enemy ids for one wave and switches Update to queue mode; Spawn(int) may
  /// still change or drop each id. Multiplayer queues four id 0 and three id 1, and single player
  /// grows the wave with dayNight.GetDays(). While countmax is 0 nothing is queued, but queue mode
  /// still turns on and ends on the next frame.
  /// </summary>
  public void SpawnAll () {
    if (canspawn) {
      if (GameManager.mpl) {
        if (countmax != 0) {
          for (int i = 0; i < 4; i++) {
            listSpawn.Enqueue (0);
          }
          for (int i = 0; i < 3; i++) {
            listSpawn.Enqueue (1);
          }
        }
        enabled = nacitajList = true;
      } else {
        // Through day 7 the wave size is fixed: one enemy before day 3, two on day 3, three on
        // days 4 and 5, and five on days 6 and 7.
        if (dayNight.GetDays () < 3) {
          if (countmax != 0) {
            listSpawn.Enqueue (0);
          }
          enabled = nacitajList = true;
        } else if (dayNight.GetDays () < 4) {
          if (countmax != 0) {
            for (int i = 0; i < 2; i++) {
              listSpawn.Enqueue (0);
            }
          }
          enabled = nacitajList = true;
        } else if (dayNight.GetDays () < 6) {
          if (countmax != 0) {
            for (int i = 0; i < 3; i++) {
              listSpawn.Enqueue (0);
            }
          }
          enabled = nacitajList = true;
        } else if (dayNight.GetDays () < 8) {
          if (countmax != 0) {
            for (int i = 0; i < 5; i++) {
              listSpawn.Enqueue (0);
            }
          }
          enabled = nacitajList = true;
        } else if (dayNight.GetDays () < 10) {
          // Random.Range is evaluated again at every loop test, so the loop stops the first time i
          // is not below a fresh draw from countmin to countmax. With both at 0 the draw is always
          // 0 and nothing is queued.
          for (int i = 0; i < UnityEngine.Random.Range (countmin, countmax + 1); i++) {
            listSpawn.Enqueue (0);
          }
          if (countmax > 0) {
            // Integer Random.Range excludes its upper bound. On day 8 the bound is drawn from 0 to
            // 3, and on day 9 from 0 to 4, again redrawn on each test.
            for (int i = 0; i < UnityEngine.Random.Range (0, dayNight.GetDays () - 4); i++) {
              listSpawn.Enqueue (1);
            }
          }
          enabled = nacitajList = true;
        } else if (dayNight.GetDays () < 15) {
          for (int i = 0; i < UnityEngine.Random.Range (countmin, countmax + 1); i++) {
            listSpawn.Enqueue (0);
          }
          if (countmax > 0) {
            for (int i = 0; i < 5; i++) {
              listSpawn.Enqueue (1);
            }
            // On days 10 to 14 the extra id 2 bound is drawn from 0 to days - 9, for example 0 to
            // 3 on day 12.
            for (int i = 0; i < UnityEngine.Random.Range (0, dayNight.GetDays () - 8); i++) {
              listSpawn.Enqueue (2);
            }
          }
          enabled = nacitajList = true;
        } else if (dayNight.GetDays () < 18) {
          for (int i = 0; i < UnityEngine.Random.Range (countmin, countmax + 1); i++) {
            listSpawn.Enqueue (0);
          }
          if (countmax > 0) {
            // From day 15 each wave adds one id 8 on top of the fixed groups.
            listSpawn.Enqueue (8);
            for (int i = 0; i < 5; i++) {
              listSpawn.Enqueue (1);
            }
            for (int i = 0; i < 5; i++) {
              listSpawn.Enqueue (2);
            }
            for (int i = 0; i < UnityEngine.Random.Range (0, dayNight.GetDays () - 12); i++) {
              listSpawn.Enqueue (3);
            }
          }
          enabled = nacitajList = true;
        } else if (dayNight.GetDays () < 25) {
          for (int i = 0; i < UnityEngine.Random.Range (countmin, countmax + 1); i++) {
            listSpawn.Enqueue (0);
          }
          if (countmax > 0) {
            listSpawn.Enqueue (8);
            for (int i = 0; i < 5; i++) {
              listSpawn.Enqueue (2);
            }
            for (int i = 0; i < 5; i++) {
              listSpawn.Enqueue (3);
            }
            for (int i = 0; i < UnityEngine.Random.Range (0, dayNight.GetDays () - 19); i++) {
              listSpawn.Enqueue (4);
            }
          }
          enabled = nacitajList = true;
        } else {
          // From day 25 only the id 0 count is random. Ids 5 and 8 are queued once, and ids 2, 3
          // and 4 five times each.
          for (int i = 0; i < UnityEngine.Random.Range (countmin, countmax + 1); i++) {
            listSpawn.Enqueue (0);
          }
          if (countmax > 0) {
            listSpawn.Enqueue (5);
            listSpawn.Enqueue (8);
            for (int i = 0; i < 5; i++) {
              listSpawn.Enqueue (2);
            }
            for (int i = 0; i < 5; i++) {
              listSpawn.Enqueue (3);
            }
            for (int i = 0; i < 5; i++) {
              listSpawn.Enqueue (4);
            }
          }
          enabled = nacitajList = true;
        }
      }
    }
  }

  /// <summary>
  /// Places one enemy for queue mode and for FindDark retries. On island 49 once the boss exists,
  /// it drops the enemy 3 to 10 units from (174, 105) on each axis, at a free height from y 22,
  /// without raising pocet. Otherwise, while canspawn holds, it applies the day and count limits,
  /// may swap id for a tougher one, picks a point and hands it to FindDark.
  /// </summary>
  public void Spawn (int id) {
    if (mojOstrov && bossExist) {
      float x = 174 + (UnityEngine.Random.Range (0, 2) == 0 ? 1 : -1) * UnityEngine.Random.Range (3f, 10f);
      float z = 105 + (UnityEngine.Random.Range (0, 2) == 0 ? 1 : -1) * UnityEngine.Random.Range (3f, 10f);
      GameObject Enemy = (GameObject)Instantiate (enemy [id], new Vector3 (x, Map.instance.GetHigherEmptyY ((int)x, 22, (int)z), z), new Quaternion (0, 0, 0, 0));
      // Ids 0, 1 and 8 get no id assignment in this branch; only the listed AI types receive it.
      if (id == 2 || id == 5) {
        Enemy.GetComponent<EnemyShooterNightAI> ().id = id;
      } else if (id == 3) {
        Enemy.GetComponent<EnemyBuilderNight2AI> ().id = id;
      } else if (id == 4) {
        Enemy.GetComponent<EnemyBuilderNight3AI> ().id = id;
      } else if (id == 6) {
        Enemy.GetComponent<EnemyAI> ().id = id;
      } else if (id == 7) {
        Enemy.GetComponent<EnemyNightBossAI> ().id = id;
      }
      Enemy.transform.name = enemy [id].transform.name;
    } else if (canspawn) {
      // Early days limit id 0. On days 0 to 2 only the first enemy is placed (pocet 0), and on day
      // 3 nothing is placed once pocet exceeds 4.
      if (id == 0) {
        if (dayNight.GetDays () <= 2 && pocet > 0) {
          return;
        } else if (dayNight.GetDays () == 3) {
          if (pocet > 4) {
            return;
          } else {
            id = 0;
          }
        } else if (dayNight.GetDays () == 4) {
          id = 0;
        }
      }

      // Escalation by pocet, tested in order. An id 0 past 10 spawns becomes id 1, and an id 1
      // past 15 becomes id 2. Any other id becomes 2 or 3 at 21 to 39 (20% chance of 8), or 2, 3
      // or 4 above 40 (40% chance of 5). For example, id 0 at pocet 25 becomes 1, because the
      // first test wins.
      if ((id == 0 && pocet > 10)) {
        id = 1;
      } else if ((id == 1 && pocet > 15)) {
        id = 2;
      } else if ((pocet > 20 && pocet < 40)) {
        id = UnityEngine.Random.Range (2, 4);
        if (UnityEngine.Random.value > 0.8f) {
          id = 8;
        }
      } else if ((pocet > 40)) {
        id = UnityEngine.Random.Range (2, 5);
        if (UnityEngine.Random.value > 0.6f) {
          id = 5;
        }
      }
      float x, y, z;
      Vector3 posPlayer = GameObject.FindGameObjectWithTag ("Player").transform.position;
      // With stored points, the first one whose distance from the player fits is used: 10 to 25
      // units while the player sleeps, over 40 otherwise. If none fits, index 0 is used.
      if (list.Count > 0) {
        int hodnota = 0;
        for (int c = 0; c < list.Count; c++) {
          if (c == list.Count - 1) {
            x = posPlayer.x + (UnityEngine.Random.Range (0, 2) == 0 ? 1 : -1) * UnityEngine.Random.Range (radiusMin, radiusMax);
            z = posPlayer.z + (UnityEngine.Random.Range (0, 2) == 0 ? 1 : -1) * UnityEngine.Random.Range (radiusMin, radiusMax);
            y = Map.instance.GetMaxTerrainY ((int)x, (int)z);
          }
          if (GameState.sleep ? (Vector2.Distance (list [c], new Vector2 (posPlayer.x, posPlayer.z)) < 25 && Vector2.Distance (list [c], new Vector2 (posPlayer.x, posPlayer.z)) > 10) : Vector2.Distance (list [c], new Vector2 (posPlayer.x, posPlayer.z)) > 40) {
            hodnota = c;
            // Setting c past the end stops the search at the first match.
            c = list.Count;
          }
        }
        x = list [hodnota].x;
        z = list [hodnota].y;
        y = Map.instance.GetMaxY ((int)x, (int)z);
        // The used point moves to the end of the list, so later spawns try other points first.
        list.Add (list [hodnota]);
        list.RemoveAt (hodnota);
      } else {
        // Without stored points, a random spot around the player is used, with y at the terrain
        // top.
        x = posPlayer.x + (UnityEngine.Random.Range (0, 2) == 0 ? 1 : -1) * UnityEngine.Random.Range (radiusMin, radiusMax);
        z = posPlayer.z + (UnityEngine.Random.Range (0, 2) == 0 ? 1 : -1) * UnityEngine.Random.Range (radiusMin, radiusMax);
        y = Map.instance.GetMaxTerrainY ((int)x, (int)z);
      }

      FindDark ((int)x, (int)y, (int)z, id);
    }
  }

  /// <summary>
  /// Builds the island 49 group. A saved string is either "vyhubeny", meaning nothing to restore,
  /// or entries followed by '@' and the attackZone flag, as GetEnemies writes it. Each entry is
  /// replayed through Spawn(int, Vector3, bool), and an id 7 entry sets bossExist. With no saved
  /// string it creates 20 enemies of ids 2 to 6 plus the boss.
  /// </summary>
  public void SpawnMojOstrov () {
    if (loadEnemiesStr.Length > 0) {
      if (loadEnemiesStr == "vyhubeny") {
        return;
      }
      string[] splitString = loadEnemiesStr.Split (new char[] {
        '@'
      });
      // Any value after '@' other than "0" turns attackZone on.
      if (splitString [1] == "0") {
        attackZone = false;
      } else {
        attackZone = true;
      }

      // The attack cube is placed at the same fixed point both on load and on a fresh start.
      GameObject attackCubeClone = (GameObject)Instantiate (attackCube, new Vector3 (174, 27, 106), Quaternion.identity);

      loadEnemiesStr = splitString [0];
      string[] splitStr = loadEnemiesStr.Split (new char[] {
        ','
      });
      for (int i = 0; i < splitStr.Length; i++) {
        string[] s = splitStr [i].Split (new char[] {
          '#'
        });
        int id = int.Parse (s [0]);
        float x = float.Parse (s [1], CultureInfo.InvariantCulture);
        float y = float.Parse (s [2], CultureInfo.InvariantCulture);
        float z = float.Parse (s [3], CultureInfo.InvariantCulture);
        bool follow = (s.Length == 5 && int.Parse (s [4]) == 1);
        if (id == 7) {
          bossExist = true;
        }
        Spawn (id, new Vector3 (x, y, z), follow);
      }
      loadEnemiesStr = string.Empty;
    } else {
      for (int j = 0; j < 20; j++) {
        float x = 174 + (UnityEngine.Random.Range (0, 2) == 0 ? 1 : -1) * UnityEngine.Random.Range (3f, 10f);
        float z = 105 + (UnityEngine.Random.Range (0, 2) == 0 ? 1 : -1) * UnityEngine.Random.Range (3f, 10f);
        float y = 22;
        // Integer Random.Range excludes the upper bound, so ids run from 2 to 6.
        int idE = UnityEngine.Random.Range (2, 7);
        // Fresh placements all use y 22, while reloaded enemies keep their saved height.
        GameObject Enemy = (GameObject)Instantiate (enemy [idE], new Vector3 (x, y, z), new Quaternion (0, 0, 0, 0));
        if (idE == 2 || idE == 5) {
          Enemy.GetComponent<EnemyShooterNightAI> ().id = idE;
        } else if (idE == 3) {
          Enemy.GetComponent<EnemyBuilderNight2AI> ().id = idE;
        } else if (idE == 4) {
          Enemy.GetComponent<EnemyBuilderNight3AI> ().id = idE;
        } else if (idE == 6) {
          Enemy.GetComponent<EnemyAI> ().id = idE;
        }
        Enemy.transform.name = enemy [idE].transform.name;
      }

      // The boss is placed apart from the group, at (180, 22, 115).
      GameObject EnemyBoss = (GameObject)Instantiate (enemy [7], new Vector3 (180, 22, 115), new Quaternion (0, 0, 0, 0));
      EnemyBoss.GetComponent<EnemyNightBossAI> ().id = 7;
      EnemyBoss.transform.name = enemy [7].transform.name;
      bossExist = true;
      attackZone = true;

      GameObject attackCubeClone = (GameObject)Instantiate (attackCube, new Vector3 (174, 27, 106), Quaternion.identity);
    }
  }

  /// <summary>
  /// Places an enemy exactly at pos, as when restoring a saved list; it neither checks canspawn nor
  /// raises pocet. The id goes to whichever AI component matches it, and follow starts SetTerget.
  /// </summary>
  public void Spawn (int id, Vector3 pos, bool follow) {
    GameObject Enemy = (GameObject)Instantiate (enemy [id], pos, new Quaternion (0, 0, 0, 0));
    if (id == 0 || id == 6 || id == 8) {
      Enemy.GetComponent<EnemyAI> ().id = id;
    } else if (id == 1) {
      Enemy.GetComponent<EnemyBuilderNight1AI> ().id = id;
    } else if (id == 2 || id == 5) {
      Enemy.GetComponent<EnemyShooterNightAI> ().id = id;
    } else if (id == 3) {
      Enemy.GetComponent<EnemyBuilderNight2AI> ().id = id;
    } else if (id == 4) {
      Enemy.GetComponent<EnemyBuilderNight3AI> ().id = id;
    } else if (id == 7) {
      Enemy.GetComponent<EnemyNightBossAI> ().id = id;
    }
    Enemy.transform.name = enemy [id].transform.name;
    if (follow) {
      // StartCoroutine by name passes Enemy as the single argument to SetTerget.
      StartCoroutine ("SetTerget", Enemy);
    }
  }

  /// <summary>
  /// Waits until map generation has finished, then a further random 1 to 3 seconds. It then asks
  /// the child named "hlava" to target the Player; with DontRequireReceiver nothing happens if no
  /// component handles SetTarget.
  /// </summary>
  private IEnumerator SetTerget (GameObject enemko) {
    while (GameInitializer.generatingMap) {
      yield return 0;
    }
    yield return new WaitForSeconds (UnityEngine.Random.Range (1f, 3f));
    enemko.transform.Find ("hlava").SendMessage ("SetTarget", GameObject.FindWithTag ("Player"), SendMessageOptions.DontRequireReceiver);
  }

  /// <summary>
  /// Serializes enemies by tag group into the comma-joined format that Start, Update and
  /// SpawnMojOstrov read back. An enemy is kept if it is not kaput, or if it is kaput and marked
  /// respawn while off island 49 or while the boss exists. Respawning enemies save startPos and the
  /// others save their current position.
  /// </summary>
  public string GetEnemies () {
    string data = string.Empty;

    GameObject[] enemies = null;
    enemies = GameObject.FindGameObjectsWithTag ("enemy");

    GameObject[] enemiesNb1 = null;
    enemiesNb1 = GameObject.FindGameObjectsWithTag ("enemyNightBuilder1");

    GameObject[] enemiesNb2 = null;
    enemiesNb2 = GameObject.FindGameObjectsWithTag ("enemyNightBuilder2");

    GameObject[] enemiesNb3 = null;
    enemiesNb3 = GameObject.FindGameObjectsWithTag ("enemyNightBuilder3");

    GameObject[] enemiesNs = null;
    enemiesNs = GameObject.FindGameObjectsWithTag ("enemyNightShooter");

    GameObject enemyBoss = null;
    enemyBoss = GameObject.FindGameObjectWithTag ("cannibalBoss");

    for (int i = 0; i < enemies.Length; i++) {
      if (enemies [i] != null) {
        // Plain enemies that are kaput also need a day below 3, or day 3 with pocet at most 3,
        // before they are saved.
        if (!enemies [i].GetComponent<EnemyAI> ().kaput || 
                    (enemies [i].GetComponent<EnemyAI> ().kaput && enemies [i].GetComponent<EnemyAI> ().respawn &&
                    (!mojOstrov || bossExist) && (dayNight.GetDays () < 3 || (dayNight.GetDays () == 3 && pocet <= 3)))) {
          if (data.Length > 0) {
            data += ",";
          }
          if (enemies [i].GetComponent<EnemyAI> ().respawn) {
            data += enemies [i].GetComponent<EnemyAI> ().id.ToString () + "#" + enemies [i].GetComponent<EnemyAI> ().startPos.x.ToString (CultureInfo.InvariantCulture) + "#" + enemies [i].GetComponent<EnemyAI> ().startPos.y.ToString (CultureInfo.InvariantCulture) + "#" + enemies [i].GetComponent<EnemyAI> ().startPos.z.ToString (CultureInfo.InvariantCulture) + "#" + enemies [i].transform.GetComponentInChildren<Otacanie1> ().followTyp;
          } else {
            data += enemies [i].GetComponent<EnemyAI> ().id.ToString () + "#" + enemies [i].transform.position.x.ToString (CultureInfo.InvariantCulture) + "#" + enemies [i].transform.position.y.ToString (CultureInfo.InvariantCulture) + "#" + enemies [i].transform.position.z.ToString (CultureInfo.InvariantCulture) + "#" + enemies [i].transform.GetComponentInChildren<Otacanie1> ().followTyp;
          }
        }
      }
    }

    for (int i = 0; i < enemiesNb1.Length; i++) {
      if (enemiesNb1 [i] != null) {
        if (!enemiesNb1 [i].GetComponent<EnemyBuilderNight1AI> ().kaput ||
            (enemiesNb1 [i].GetComponent<EnemyBuilderNight1AI> ().kaput && enemiesNb1 [i].GetComponent<EnemyBuilderNight1AI> ().respawn &&
            (!mojOstrov || bossExist))) {
          if (data.Length > 0) {
            data += ",";
          }
          if (enemiesNb1 [i].GetComponent<EnemyBuilderNight1AI> ().respawn) {
            data += enemiesNb1 [i].GetComponent<EnemyBuilderNight1AI> ().id.ToString () + "#" + enemiesNb1 [i].GetComponent<EnemyBuilderNight1AI> ().startPos.x.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb1 [i].GetComponent<EnemyBuilderNight1AI> ().startPos.y.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb1 [i].GetComponent<EnemyBuilderNight1AI> ().startPos.z.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb1 [i].transform.GetComponentInChildren<Otacanie2Night1> ().followTyp;
          } else {
            data += enemiesNb1 [i].GetComponent<EnemyBuilderNight1AI> ().id.ToString () + "#" + enemiesNb1 [i].transform.position.x.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb1 [i].transform.position.y.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb1 [i].transform.position.z.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb1 [i].transform.GetComponentInChildren<Otacanie2Night1> ().followTyp;
          }
        }
      }
    }

    for (int i = 0; i < enemiesNb2.Length; i++) {
      if (enemiesNb2 [i] != null) {
        if (!enemiesNb2 [i].GetComponent<EnemyBuilderNight2AI> ().kaput ||
             (enemiesNb2 [i].GetComponent<EnemyBuilderNight2AI> ().kaput && enemiesNb2 [i].GetComponent<EnemyBuilderNight2AI> ().respawn &&
            (!mojOstrov || bossExist))) {
          if (data.Length > 0) {
            data += ",";
          }
          if (enemiesNb2 [i].GetComponent<EnemyBuilderNight2AI> ().respawn) {
            data += enemiesNb2 [i].GetComponent<EnemyBuilderNight2AI> ().id.ToString () + "#" + enemiesNb2 [i].GetComponent<EnemyBuilderNight2AI> ().startPos.x.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb2 [i].GetComponent<EnemyBuilderNight2AI> ().startPos.y.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb2 [i].GetComponent<EnemyBuilderNight2AI> ().startPos.z.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb2 [i].transform.GetComponentInChildren<Otacanie2Night2> ().followTyp;
          } else {
            data += enemiesNb2 [i].GetComponent<EnemyBuilderNight2AI> ().id.ToString () + "#" + enemiesNb2 [i].transform.position.x.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb2 [i].transform.position.y.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb2 [i].transform.position.z.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb2 [i].transform.GetComponentInChildren<Otacanie2Night2> ().followTyp;
          }
        }
      }
    }

    for (int i = 0; i < enemiesNb3.Length; i++) {
      if (enemiesNb3 [i] != null) {
        if (!enemiesNb3 [i].GetComponent<EnemyBuilderNight3AI> ().kaput 
            || (enemiesNb3 [i].GetComponent<EnemyBuilderNight3AI> ().kaput && enemiesNb3 [i].GetComponent<EnemyBuilderNight3AI> ().respawn &&
            (!mojOstrov || bossExist))) {
          if (data.Length > 0) {
            data += ",";
          }
          if (enemiesNb3 [i].GetComponent<EnemyBuilderNight3AI> ().respawn) {
            data += enemiesNb3 [i].GetComponent<EnemyBuilderNight3AI> ().id.ToString () + "#" + enemiesNb3 [i].GetComponent<EnemyBuilderNight3AI> ().startPos.x.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb3 [i].GetComponent<EnemyBuilderNight3AI> ().startPos.y.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb3 [i].GetComponent<EnemyBuilderNight3AI> ().startPos.z.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb3 [i].transform.GetComponentInChildren<Otacanie2Night3> ().followTyp;
          } else {
            data += enemiesNb3 [i].GetComponent<EnemyBuilderNight3AI> ().id.ToString () + "#" + enemiesNb3 [i].transform.position.x.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb3 [i].transform.position.y.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb3 [i].transform.position.z.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNb3 [i].transform.GetComponentInChildren<Otacanie2Night3> ().followTyp;
          }
        }
      }
    }

    for (int i = 0; i < enemiesNs.Length; i++) {
      if (enemiesNs [i] != null) {
        if (!enemiesNs [i].GetComponent<EnemyShooterNightAI> ().kaput ||
           (enemiesNs [i].GetComponent<EnemyShooterNightAI> ().kaput && enemiesNs [i].GetComponent<EnemyShooterNightAI> ().respawn &&
            (!mojOstrov || bossExist))) {
          if (data.Length > 0) {
            data += ",";
          }
          if (enemiesNs [i].GetComponent<EnemyShooterNightAI> ().respawn) {
            data += enemiesNs [i].GetComponent<EnemyShooterNightAI> ().id.ToString () + "#" + enemiesNs [i].GetComponent<EnemyShooterNightAI> ().startPos.x.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNs [i].GetComponent<EnemyShooterNightAI> ().startPos.y.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNs [i].GetComponent<EnemyShooterNightAI> ().startPos.z.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNs [i].transform.GetComponentInChildren<Otacanie20NightS> ().followTyp;
          } else {
            data += enemiesNs [i].GetComponent<EnemyShooterNightAI> ().id.ToString () + "#" + enemiesNs [i].transform.position.x.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNs [i].transform.position.y.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNs [i].transform.position.z.ToString (CultureInfo.InvariantCulture) + "#" + enemiesNs [i].transform.GetComponentInChildren<Otacanie20NightS> ().followTyp;
          }
        }
      }
    }

    // The boss is saved only while alive and without a follow field, so its four-part entry loads
    // without follow.
    if (enemyBoss != null) {
      if (!enemyBoss.GetComponent<EnemyNightBossAI> ().kaput) {
        if (data.Length > 0) {
          data += ",";
        }
        data += enemyBoss.GetComponent<EnemyNightBossAI> ().id.ToString () + "#" + enemyBoss.transform.position.x.ToString (CultureInfo.InvariantCulture) + "#" + enemyBoss.transform.position.y.ToString (CultureInfo.InvariantCulture) + "#" + enemyBoss.transform.position.z.ToString (CultureInfo.InvariantCulture);
      }
    }

    // On island 49 an empty result becomes "vyhubeny", which SpawnMojOstrov reads as nothing to
    // restore. Otherwise the flag is appended, so two entries with attackZone on give "a,b@1".
    if (mojOstrov) {
      if (data == string.Empty) {
        data = "vyhubeny";
      } else {
        data += "@" + (attackZone ? "1" : "0");
      }
    }

    return data;
  }

  /// <summary>
  /// Returns the shared spawn count that FindDark raises; Start reads the same count from prefs.
  /// </summary>
  public int GetPocet () {
    return pocet;
  }

  /// <summary>
  /// Saved enemy string loaded in Start. It is cleared once replayed, so a non-empty value means a
  /// replay is still pending.
  /// </summary>
  string loadEnemiesStr = string.Empty;

  /// <summary>
  /// Tries to place enemy id at a dark spot near (x, y, z). With light below 2 inside 20 to 300 on
  /// x and z, it spawns the enemy 2 units above y and raises pocet. Otherwise it steps away from a
  /// brighter neighbour, up to 6 steps, and then falls back to Spawn(id). Spawn and FindDark call
  /// each other until a spot is found or Spawn returns early.
  /// </summary>
  public void FindDark (int x, int y, int z, int id) {
    if (pokusy < 6) {
      svetlo = GlowLightmap.instance.GetLight (new Vector3i (x, y, z));
      if (svetlo < 2) {
        // A dark point outside the bounds is dropped and Spawn is asked for a new point; Spawn
        // also re-applies its id rules to the id already chosen.
        if (x < 300 && x > 20 && z < 300 && z > 20) {
          // pokusy keeps its value after a successful spawn; only the retry paths reset it.
          pocet++;
          GameObject Enemy = (GameObject)Instantiate (enemy [id], new Vector3 (x, y + 2, z), new Quaternion (0, 0, 0, 0));
          if (id == 0 || id == 6 || id == 8) {
            Enemy.GetComponent<EnemyAI> ().id = id;
          } else if (id == 1) {
            Enemy.GetComponent<EnemyBuilderNight1AI> ().id = id;
          } else if (id == 2 || id == 5) {
            Enemy.GetComponent<EnemyShooterNightAI> ().id = id;
          } else if (id == 3) {
            Enemy.GetComponent<EnemyBuilderNight2AI> ().id = id;
          } else if (id == 4) {
            Enemy.GetComponent<EnemyBuilderNight3AI> ().id = id;
          } else if (id == 7) {
            Enemy.GetComponent<EnemyNightBossAI> ().id = id;
          }
          Enemy.transform.name = enemy [id].transform.name;
          // In single player while sleeping, the enemy is turned toward the Player object, and
          // only the yaw is kept so it stands upright.
          if (!GameManager.mpl && GameState.sleep) {
            Enemy.transform.LookAt (GameObject.Find ("Player").transform);
            float tretinoUhol = Enemy.transform.eulerAngles.y;
            Enemy.transform.eulerAngles = new Vector3 (0, tretinoUhol, 0);
          }
        } else {
          pokusy = 0;
          Spawn (id);
        }
      } else {
        // Each neighbour is sampled at its own top block, one unit away on x or z.
        int x1 = GlowLightmap.instance.GetLight (new Vector3i (x + 1, Map.instance.GetMaxY (x + 1, z), z));
        int x2 = GlowLightmap.instance.GetLight (new Vector3i (x - 1, Map.instance.GetMaxY (x - 1, z), z));
        int z1 = GlowLightmap.instance.GetLight (new Vector3i (x, Map.instance.GetMaxY (x, z + 1), z + 1));
        int z2 = GlowLightmap.instance.GetLight (new Vector3i (x, Map.instance.GetMaxY (x, z - 1), z - 1));
        // The step goes away from the brighter side by svetlo units. For example, light 5 at x 100
        // with x + 1 brighter retries at x 95.
        if (x1 > svetlo) {
          int xx = x - svetlo;
          pokusy++;
          FindDark (xx, Map.instance.GetMaxY (xx, z), z, id);
        } else if (x2 > svetlo) {
          int xx = x + svetlo;
          pokusy++;
          FindDark (xx, Map.instance.GetMaxY (xx, z), z, id);
        } else if (z1 > svetlo) {
          int zz = z - svetlo;
          pokusy++;
          FindDark (x, Map.instance.GetMaxY (x, zz), zz, id);
        } else if (z2 > svetlo) {
          int zz = z + svetlo;
          pokusy++;
          FindDark (x, Map.instance.GetMaxY (x, zz), zz, id);
        } else {
          // No neighbour is brighter, so no step leads away from the light: a new point is picked.
          pokusy = 0;
          Spawn (id);
        }
      }
    } else {
      // After 6 steps the walk is abandoned, and Spawn picks a new point with pokusy back at 0.
      pokusy = 0;
      Spawn (id);
    }
  }

  /// <summary>
  /// Index of the next saved entry for Update to replay; it is reset when the replay ends.
  /// </summary>
  private int spawnI;
  /// <summary>
  /// Enemy ids queued by SpawnAll, which Update spawns one per frame.
  /// </summary>
  private Queue<int> listSpawn;
  /// <summary>
  /// True while Update is draining listSpawn; it is cleared together with enabled when the queue is
  /// empty.
  /// </summary>
  private bool nacitajList;
}
