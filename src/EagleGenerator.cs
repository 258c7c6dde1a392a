/*
 * Spawns the flying creatures once per game in survival mode, either from a saved string or as a
 * per-island count placed at random spots. It also writes live creatures back into that string
 * format. Start sets the counts by island and reads the save for the current slot. The first
 * unpaused Update spawns and then disables the component, and EagleAI.ReSpawn later calls
 * Spawn(id, pos) for replacements.
 */
using UnityEngine;
using System.Globalization;

public class EagleGenerator : MonoBehaviour
{
    /// <summary>
    /// Per-mob count bounds, indexed like mob. Islands missing from the table below keep 0, so they
    /// get no creatures.
    /// </summary>
    private int[] minpocet;
    private int[] maxpocet;
    public GameObject[] mob;
    private int ispos = 0;
    private GameObject player;
    private float x;
    private float z;
    string loadEagleStr = string.Empty;

    void Start()
    {
        minpocet = new int[mob.Length];
        maxpocet = new int[mob.Length];
        for (int i = 0; i < mob.Length; i++)
        {
            minpocet[i] = 0;
            maxpocet[i] = 0;
        }
        // Islands 20, 24, 25 and 43 set counts for mob 1 and the listed others for mob 0. Each
        // entry has min equal to max, so the count is fixed.
        switch (GameManager.GetIslandID())
        {
            case 6: minpocet[0] = 1; maxpocet[0] = 1; break;
            case 7: minpocet[0] = 3; maxpocet[0] = 3; break;
            case 10: minpocet[0] = 2; maxpocet[0] = 2; break;
            case 12: minpocet[0] = 2; maxpocet[0] = 2; break;
            case 19: minpocet[0] = 3; maxpocet[0] = 3; break;
            case 22: minpocet[0] = 5; maxpocet[0] = 5; break;
            case 23: minpocet[0] = 5; maxpocet[0] = 5; break;
            case 31: minpocet[0] = 2; maxpocet[0] = 2; break;
            case 34: minpocet[0] = 1; maxpocet[0] = 1; break;
            case 36: minpocet[0] = 3; maxpocet[0] = 3; break;
            case 37: minpocet[0] = 4; maxpocet[0] = 4; break;
            case 20: minpocet[1] = 8; maxpocet[1] = 8; break;
            case 24: minpocet[1] = 6; maxpocet[1] = 6; break;
            case 25: minpocet[1] = 8; maxpocet[1] = 8; break;
            case 43: minpocet[1] = 7; maxpocet[1] = 7; break;
            case 48: minpocet[0] = 2; maxpocet[0] = 2; break;
        }
        
        // The EaglesSlotT key for the slot wins, then the EaglesSlot key, then the empty string,
        // which means no save.
        loadEagleStr = Prefs.GetString("EaglesSlotT" + GameManager.slot, Prefs.GetString("EaglesSlot" + GameManager.slot, string.Empty));

        player = GameObject.FindWithTag("Player");
    }

    void Update()
    {
        if (GameState.IsPause || !GameState.IsPlaying)
            return;
        if (GameManager.survival)
        {
            // The component disables itself first, so this block runs once; outside survival it
            // disables without spawning.
            enabled = false;
            print("Start spawning...");
            if(loadEagleStr.Length > 0)
            {
                // Entries are comma-separated as id#pos#x#y#z with invariant-culture floats, the
                // format GetEagles writes. Example: "0#1#150.5#60#140" spawns mob 0 with pos 1 at
                // (150.5, 60, 140).
                string[] st = loadEagleStr.Split(',');
                for (int i = 0; i < st.Length; i++)
                {
                    string[] st2 = st[i].Split('#');
                    int t = int.Parse(st2[0]);
                    int isPos = int.Parse(st2[1]);
                    float x = float.Parse(st2[2], CultureInfo.InvariantCulture);
                    float y = float.Parse(st2[3], CultureInfo.InvariantCulture);
                    float z = float.Parse(st2[4], CultureInfo.InvariantCulture);
                    Spawn(t, isPos, new Vector3(x, y, z));
                }
                loadEagleStr = string.Empty;
            }
            else
            {
                for (int i = 0; i < mob.Length; i++)
                {
                    // With min equal to max, Random.Range(n, n + 1) always yields n. The loop
                    // index j becomes the creature's pos slot.
                    for (int j = 0; j < UnityEngine.Random.Range(minpocet[i], maxpocet[i] + 1); j++)
                    {
                        Spawn(i, j);
                    }
                }
            }
        }
        else
        {
            enabled = false;
        }
    }

    /// <summary>
    /// Places a creature near player 0's column through FindEmpty.
    /// </summary>
    public void Spawn(int id, int ispos)
    {
        if(!FindEmpty(new Vector3i((int)player.transform.position.x, 0, (int)player.transform.position.z), id, ispos)){
        }
    }

    /// <summary>
    /// Places the creature at the exact saved position, with no map checks.
    /// </summary>
    public void Spawn(int id, int ispos, Vector3 pos)
    {
        EagleAI ai;
        GameObject spawn = (GameObject)Instantiate(mob[id], pos, new Quaternion(0, 0, 0, 0));
        spawn.transform.name = mob[id].transform.name;
        ai = spawn.GetComponent<EagleAI>();
        ai.id = id;
        ai.pos = ispos;
    }

    /// <summary>
    /// Only living objects tagged eagle are written; dead ones are left out of the save.
    /// </summary>
    public string GetEagles()
    {
        string temp = string.Empty;
        EagleAI[] mob;
        GameObject[] eagles = null;
        eagles = GameObject.FindGameObjectsWithTag("eagle");
        mob = new EagleAI[eagles.Length];
        for (int i = 0; i < eagles.Length; i++)
        {
            if (eagles[i])
            {
                if (!eagles[i].GetComponent<EagleAI>().kaput)
                {
                    mob[i] = eagles[i].GetComponent<EagleAI>();
                    if (temp.Length > 0) temp += ",";
                    temp += mob[i].id.ToString() + "#" + mob[i].pos + "#" + eagles[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "#" + eagles[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "#" + eagles[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
                }
            }
        }
        return temp;
    }

    /// <summary>
    /// An id 1 creature draws x and z in 100..199. Others draw 80..119 units from pos, with an
    /// independent random sign on each axis. The spot 30 above the column top must be an empty
    /// block with x and z in 21..299, or the method recurses with fresh draws. Example: pos (50,
    /// 50) with draws +90 and -100 gives (140, -50), so it draws again.
    /// </summary>
    public bool FindEmpty(Vector3i pos, int id, int ispos)
    {
        EagleAI ai;
        int x = id == 1 ? UnityEngine.Random.Range(100, 200) : pos.x + UnityEngine.Random.Range(80, 120) * (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1);
        int z = id == 1 ? UnityEngine.Random.Range(100, 200) : pos.z + UnityEngine.Random.Range(80, 120) * (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1);
        if (Map.instance.GetBlock(x, Map.instance.GetMaxY(x, z) + 30, z).IsEmpty() && x < 300 && x > 20 && z < 300 && z > 20)
        {
            GameObject spawn = (GameObject)Instantiate(mob[id], new Vector3(x, Map.instance.GetMaxY(x, z) + 30, z), new Quaternion(0, 0, 0, 0));
            spawn.transform.name = mob[id].transform.name;
            ai = spawn.GetComponent<EagleAI>();
            ai.id = id;
            ai.pos = ispos;
        }
        else
        {
            FindEmpty(new Vector3i(pos.x, 0, pos.z), id, ispos);
        }
        return true;
    }
}
