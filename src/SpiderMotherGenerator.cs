/*
 * Places spider mothers once per session in survival. On the first unpaused playing frame it
 * rebuilds them from a saved string of comma-joined x#y#z entries. With nothing saved, it spawns
 * one at random near a fixed point, which is set only on island ostrovM. GetSpiderMothers writes
 * the live ones back in that same format, or "vyhubena" when none remain, and that value stops any
 * later spawning.
 */
using UnityEngine;
using System.Globalization;

public class SpiderMotherGenerator : MonoBehaviour
{
	public GameObject pavuk;
	private Vector2 pos;
	private float radius;
    [SerializeField]
    private Vector3[] spawnPositions;

    private string loadSpidersStr = string.Empty;

	void Start ()
	{
		pos = new Vector2();
		radius = 0;
        int island = GameManager.GetIslandID();
        if ((mapID)island == mapID.ostrovM)
        {
            pos = new Vector2(137, 137);
            radius = 6;
        }
        // Prefers the SpidersSlotT key for the current slot, falls back to SpidersSlot, then to an
        // empty string.
        loadSpidersStr = Prefs.GetString("SpidersSlotT" + GameManager.slot, Prefs.GetString("SpidersSlot" + GameManager.slot, string.Empty));
	}

	void Update ()
	{
        if (GameState.IsPause || !GameState.IsPlaying)
            return;

        if (!GameManager.survival) { enabled = false; return; }

        // The component disables itself on the first qualifying frame, so the spawning below runs
        // once.
        enabled = false;
        print("Start spawning...");
        if (loadSpidersStr == "vyhubena")
            return;

        if (loadSpidersStr.Length > 0)
        {
            string[] spiders = loadSpidersStr.Split(',');
            for (int i = 0; i < spiders.Length; i++)
            {
                string[] textPos = spiders[i].Split('#');
                // Numbers are parsed with the invariant culture to match how GetSpiderMothers
                // formats them; the y read here is ignored because Spawn(Vector3) recomputes the
                // height.
                float x = float.Parse(textPos[0], CultureInfo.InvariantCulture), y = float.Parse(textPos[1], CultureInfo.InvariantCulture), z = float.Parse(textPos[2], CultureInfo.InvariantCulture);
                Spawn(new Vector3(x, y, z));
            }

            loadSpidersStr = string.Empty;
        }
        else
        {
            Spawn();
        }
	}

    public void Spawn()
    {
        // A zero pos means no island set a spawn point, so nothing spawns; on ostrovM, x and z
        // fall between 131 and 143.
        if (pos == new Vector2())
        { return; }

        print("spawn: " + pavuk.transform.name + " pos");
        float x = pos.x + UnityEngine.Random.Range(-radius, radius), y, z = pos.y + UnityEngine.Random.Range(-radius, radius);
        
        // The height comes from the map column at x and z with 26 as the y argument, and the
        // spider is placed two units above the returned value.
        y = Map.instance.GetHigherEmptyY((int)x, 26, (int)z) + 1;

        print(y + "    MotherY");
        GameObject spider = (GameObject)Instantiate(pavuk, new Vector3(x, y + 1, z), new Quaternion(0, 0, 0, 0));
        spider.transform.name = pavuk.transform.name;
    }

    public void Spawn(Vector3 pos)
    {
        print("spawn: " + pavuk.transform.name + " pos");

        float y = Map.instance.GetHigherEmptyY((int)pos.x, 26, (int)pos.z) + 1;

        print(y + "    MotherY");
        GameObject spider = (GameObject)Instantiate(pavuk, new Vector3(pos.x, y, pos.z), new Quaternion(0, 0, 0, 0));
        spider.transform.name = pavuk.transform.name;
    }

    public void SpawnRandomPosition()
    {
        Vector3 pos = spawnPositions[UnityEngine.Random.Range(0,spawnPositions.Length)];
        print("spawn: " + pavuk.transform.name + " pos");

        float  y = Map.instance.GetHigherEmptyY((int)pos.x, 26, (int)pos.z) + 1;

        print(y + "    MotherY");
        GameObject spider = (GameObject)Instantiate(pavuk, new Vector3(pos.x, y, pos.z), new Quaternion(0, 0, 0, 0));
        spider.transform.name = pavuk.transform.name;
    }

    public string GetSpiderMothers()
    {
        string pajky = string.Empty;

        GameObject[] pajuky = null;
        pajuky = GameObject.FindGameObjectsWithTag("SpiderMother");
        for (int i = 0; i < pajuky.Length; i++)
        {
            // Destroyed objects and kaput spiders are skipped, so only living ones are saved.
            if ((pajuky[i]) && (pajuky[i].GetComponent<SpiderMotherAI>().kaput == false))
            {
                if (pajky.Length > 0)
                {
                    pajky += ",";
                }

                pajky += pajuky[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "#" + pajuky[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "#" + pajuky[i].transform.position.z.ToString(CultureInfo.InvariantCulture);

            }
        }
        if (pajky == string.Empty)
        {
            pajky = "vyhubena";
        }
        return pajky;
    }
}
