/*
 * Spawns scorpion mother objects once per survival session, either at positions restored from
 * saved preferences or at a random point around a fixed centre, and turns the live mothers back
 * into a string. Start reads the saved string, preferring the key with the T suffix and falling
 * back to the key without it. The first unpaused, playing Update uses that string and disables the
 * component, so spawning runs only once. GetScorpionMothers writes the same comma-and-hash format
 * that Update parses, or the sentinel "vyhubena" when none are alive, which Update treats as
 * spawning nothing.
 */
using System;
using System.Globalization;
using UnityEngine;

public class ScorpionMotherGenerator : MonoBehaviour
{
	public GameObject scorpion;

	private Vector2 pos;

	private float radius;

	private string loadSpidersStr = string.Empty;

	private void Start()
	{
		// pos stays at the zero vector on every island except 28, and Spawn() treats that zero
		// value as a signal to spawn nothing.
		pos = default(Vector2);
		radius = 0f;
		if (GameManager.GetIslandID() == 28)
		{
			pos = new Vector2(137f, 137f);
			radius = 6f;
		}
		loadSpidersStr = Prefs.GetString("ScorpionsSlotT" + GameManager.slot, Prefs.GetString("ScorpionsSlot" + GameManager.slot, string.Empty));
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
		if (loadSpidersStr == "vyhubena")
		{
			return;
		}
		if (loadSpidersStr.Length > 0)
		{
			// Each entry is x#y#z written with invariant culture by GetScorpionMothers, e.g.
			// "137.5#30#140" gives (137.5, 30, 140); Spawn(Vector3) ignores the saved y.
			string[] entries = loadSpidersStr.Split(',');
			for (int i = 0; i < entries.Length; i++)
			{
				string[] parts = entries[i].Split('#');
				float x = float.Parse(parts[0], CultureInfo.InvariantCulture);
				float y = float.Parse(parts[1], CultureInfo.InvariantCulture);
				float z = float.Parse(parts[2], CultureInfo.InvariantCulture);
				Spawn(new Vector3(x, y, z));
			}
			loadSpidersStr = string.Empty;
		}
		else
		{
			// With no saved data, a fresh placement is tried, and it only does anything when Start
			// set a centre.
			Spawn();
		}
	}

	public void Spawn()
	{
		if (pos == default(Vector2))
		{
			return;
		}
		Debug.Log("spawn: " + scorpion.transform.name + " pos");
		// Random offsets within plus or minus radius on x and z, e.g. on island 28 x and z each
		// fall between 131 and 143.
		float x = pos.x + UnityEngine.Random.Range(-radius, radius);
		float z = pos.y + UnityEngine.Random.Range(-radius, radius);
		// Height comes from the map column at the truncated x and z, and the mother ends up two
		// units above the returned value, one added here and one at Instantiate.
		float y = Map.instance.GetHigherEmptyY((int)x, 35, (int)z) + 1f;
		Debug.Log(y + "    MotherY");
		GameObject mother = UnityEngine.Object.Instantiate(scorpion, new Vector3(x, y + 1f, z), new Quaternion(0f, 0f, 0f, 0f)) as GameObject;
		// Copying the prefab name drops the "(Clone)" suffix that Unity appends to instantiated
		// objects.
		mother.transform.name = scorpion.transform.name;
	}

	public void Spawn(Vector3 pos)
	{
		Debug.Log("spawn: " + scorpion.transform.name + " pos");
		// Only x and z of the saved position are kept; y is recomputed from the map and then
		// raised by one unit.
		float y = Map.instance.GetHigherEmptyY((int)pos.x, 26, (int)pos.z) + 1f;
		Debug.Log(y + "    MotherY");
		GameObject mother = UnityEngine.Object.Instantiate(scorpion, new Vector3(pos.x, y, pos.z), new Quaternion(0f, 0f, 0f, 0f)) as GameObject;
		mother.transform.name = scorpion.transform.name;
	}

	public string GetScorpionMothers()
	{
		string result = string.Empty;
		GameObject[] mothers = GameObject.FindGameObjectsWithTag("ScorpionMother");
		for (int i = 0; i < mothers.Length; i++)
		{
			// Mothers whose ScorpionMotherAI reports kaput are skipped, so dead ones are not
			// written out.
			if (!(mothers[i] == null) && !mothers[i].GetComponent<ScorpionMotherAI>().kaput)
			{
				if (result.Length > 0)
				{
					result += ",";
				}
				result = string.Concat(result, mothers[i].transform.position.x.ToString(CultureInfo.InvariantCulture), "#", mothers[i].transform.position.y.ToString(CultureInfo.InvariantCulture), "#", mothers[i].transform.position.z.ToString(CultureInfo.InvariantCulture));
			}
		}
		if (result == string.Empty)
		{
			result = "vyhubena";
		}
		return result;
	}
}
