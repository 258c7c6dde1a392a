/*
 * Spawns the island-16 trader, two builders and two shooters once per scene in survival mode,
 * either at fixed default positions or at positions read from a saved string, and writes the
 * surviving units back into that string format. Start reads the saved string, and the first
 * unpaused, playing Update disables the component and decides what to spawn. GetTraders produces
 * comma-joined "id#x#y#z" entries, optionally followed by "@" and a day number, or the "vyhubeny"
 * marker when no live unit is found. The static TraderAI16.Utok flag is set while loading and read
 * while saving, so it carries through a save and load cycle.
 */
using UnityEngine;
using System.Text;
using System.Globalization;

public class Trader16Generator : MonoBehaviour {

	/// <summary>
	/// Prefabs that get cloned, each clone tagged with a type id: 1 for trader, 2 for builder, 3
	/// for shooter.
	/// </summary>
	public GameObject trader;
	public GameObject builder;
	public GameObject shooter;

	/// <summary>
	/// Raw saved string; it is trimmed to the part before '@' or cleared as loading proceeds.
	/// </summary>
	string loadTradersStr = string.Empty;

	void Start () {
		TraderAI16.Utok = false;
		// Tries the "Trader15sSlotT" key for the current slot first, then "Trader15sSlot", and
		// falls back to an empty string.
		loadTradersStr = Prefs.GetString("Trader15sSlotT" + GameManager.slot, Prefs.GetString("Trader15sSlot" + GameManager.slot, ""));
	}

	void Update () {


		// These returns leave the component enabled, so the check repeats every frame until play
		// starts.
		if( GameState.IsPause == true || GameState.IsPlaying == false ) return;

		if( GameManager.survival == false )
		{
			enabled = false;
			return;
		}

		// Disabling before any spawning makes the rest of Update run at most once, even when a
		// later branch returns early or a parse throws.
		enabled = false;

		print("Start spawning...");

		// This is the marker GetTraders writes when it found no live unit, so loading it spawns
		// nothing.
		if( loadTradersStr == "vyhubeny" ) return;

		if( loadTradersStr.Length > 0 )
		{
			string[] split = loadTradersStr.Split ('@');

			string[] splitt = split[0].Split(',');

			if( split.Length > 1 )
			{
				int day = int.Parse(split[1]);

				// A saved day at or above the current day count keeps the saved positions. For
				// "1#1#2#3@5", GetDays() returning 4 gives 5 >= 4, so Utok becomes true and
				// loading continues below. GetDays() returning 6 takes the default spawn instead.
				if( day >= FindObjectOfType<DayNight>().GetDays() )
				{
					TraderAI16.Utok = true;
					loadTradersStr = split[0];
				}
				else
				{
					TraderAI16.Utok = false;

					int islandId = GameManager.GetIslandID();

					// On any other island nothing is spawned, and the component is already
					// disabled.
					if( islandId != 16 ) return;
					enabled = false;

					// In this branch only id-1 entries are used: each one puts a trader back at
					// the fixed spot. The builders and shooters below always spawn at their
					// defaults.
					for (int i = 0; i < splitt.Length; i++)
					{
						string splittt = splitt[i];
						string[] splitter = splittt.Split('#');
						int id = int.Parse(splitter[0]);

						if(id == 1)
						{
							GameObject newTrader = (GameObject)Instantiate(trader, new Vector3 (168.5f, 24f, 146.5f), Quaternion.Euler(0,180,0));
							newTrader.GetComponent<TraderAI16>().id = 1;
							newTrader.transform.name = trader.transform.name;
							print("Spawn:   " + trader.transform.name + "    " + newTrader.transform.position);
						}
					}

					GameObject newBuilder = (GameObject)Instantiate (builder, new Vector3 (160.5f, 24f, 146.5f), Quaternion.Euler (0, 180, 0));
					newBuilder.GetComponent<EnemyBuilderAI16>().id = 2;
					newBuilder.transform.name = builder.transform.name;
					print("Spawn:   " + builder.transform.name + "    " + newBuilder.transform.position);

					GameObject newBuilderk = (GameObject)Instantiate (builder, new Vector3 (164.5f, 24f, 153.5f), Quaternion.Euler (0, 180, 0));
					newBuilderk.GetComponent<EnemyBuilderAI16>().id = 2;
					newBuilderk.transform.name = builder.transform.name;
					print("Spawn:   " + builder.transform.name + "    " + newBuilderk.transform.position);

					GameObject newShooter = (GameObject) Instantiate (shooter, new Vector3 (168.5f, 28f, 159.5f), Quaternion.Euler (0, 180, 0));
					newShooter.GetComponent<EnemyShooterAI16>().id = 3;
					newShooter.transform.name = shooter.transform.name;
					print("Spawn:   " + shooter.transform.name + "    " + newShooter.transform.position);

					GameObject newShooterr = (GameObject)Instantiate (shooter, new Vector3 (154.5f, 26f, 143.5f), Quaternion.Euler (0, 180, 0));
					newShooterr.GetComponent<EnemyShooterAI16>().id = 3;
					newShooterr.transform.name = shooter.transform.name;
					print("Spawn:   " + shooter.transform.name + "    " + newShooterr.transform.position);

					return;
				}
			}
			else TraderAI16.Utok = false;

			foreach (string splitter in splitt) Debug.Log ("Tu je trader : " + splitter);

		    // Unlike the default paths, this path does not check the island id. Each entry needs
		    // four '#'-separated fields, or the Parse calls throw. The invariant culture matches
		    // the way GetTraders formats the values.
		    for ( int i = 0; i < splitt.Length; i++){

			    string[] splitter = splitt[i].Split('#');

			    int id = int.Parse(splitter[0]);
			    float x = float.Parse(splitter[1], CultureInfo.InvariantCulture);
			    float y = float.Parse(splitter[2], CultureInfo.InvariantCulture);
			    float z = float.Parse(splitter[3], CultureInfo.InvariantCulture);

				Spawn(id, new Vector3(x,y,z));

		    }
		    loadTradersStr = string.Empty;

		    return;
		}
		else TraderAI16.Utok = false;

		// When no string was saved, the default set is spawned, but only on island 16.
		int islandId1 = GameManager.GetIslandID();

		if( islandId1 != 16 ) return;
		enabled = false;

		GameObject newTrader1 = (GameObject)Instantiate(trader, new Vector3 (168.5f, 24f, 146.5f), Quaternion.Euler(0,180,0));
		newTrader1.GetComponent<TraderAI16>().id = 1;
		newTrader1.transform.name = trader.transform.name;
		print("Spawn:   " + trader.transform.name + "    " + newTrader1.transform.position);

		GameObject newBuilder1 = (GameObject)Instantiate (builder, new Vector3 (160.5f, 24f, 146.5f), Quaternion.Euler (0, 180, 0));
		newBuilder1.GetComponent<EnemyBuilderAI16>().id = 2;
		newBuilder1.transform.name = builder.transform.name;
		print("Spawn:   " + builder.transform.name + "    " + newBuilder1.transform.position);

		GameObject newBuilderk1 = (GameObject)Instantiate (builder, new Vector3 (164.5f, 24f, 153.5f), Quaternion.Euler (0, 180, 0));
		newBuilderk1.GetComponent<EnemyBuilderAI16>().id = 2;
		newBuilderk1.transform.name = builder.transform.name;
		print("Spawn:   " + builder.transform.name + "    " + newBuilderk1.transform.position);

		GameObject newShooter1 = (GameObject) Instantiate (shooter, new Vector3 (168.5f, 28f, 159.5f), Quaternion.Euler (0, 180, 0));
		newShooter1.GetComponent<EnemyShooterAI16>().id = 3;
		newShooter1.transform.name = shooter.transform.name;
		print("Spawn:   " + shooter.transform.name + "    " + newShooter1.transform.position);

		GameObject newShooterr1 = (GameObject)Instantiate (shooter, new Vector3 (154.5f, 26f, 143.5f), Quaternion.Euler (0, 180, 0));
		newShooterr1.GetComponent<EnemyShooterAI16>().id = 3;
		newShooterr1.transform.name = shooter.transform.name;
		print("Spawn:   " + shooter.transform.name + "    " + newShooterr1.transform.position);


	}

	/// <summary>
	/// Clones the prefab that matches the id at pos. Any id other than 1, 2 or 3 spawns nothing.
	/// Saved entries carry no rotation.
	/// </summary>
	public void Spawn(int id, Vector3 pos)
	{
		if (id == 1) 
		{
			GameObject newTrader = (GameObject)Instantiate(trader, pos, new Quaternion(0,0,0,0));
			newTrader.GetComponent<TraderAI16>().id = 1;
			newTrader.transform.name = trader.transform.name;
			print("Spawn:   " + trader.transform.name + "    " + newTrader.transform.position);
		}

		if (id == 2) 
		{
			GameObject newBuilder = (GameObject)Instantiate (builder, pos, new Quaternion(0,0,0,0));
			newBuilder.GetComponent<EnemyBuilderAI16>().id = 2;
			newBuilder.transform.name = builder.transform.name;
			print("Spawn:   " + builder.transform.name + "    " + newBuilder.transform.position);
		}

		if (id == 3) 
		{
			GameObject newShooter = (GameObject) Instantiate (shooter, pos, new Quaternion(0,0,0,0));
			newShooter.GetComponent<EnemyShooterAI16>().id = 3;
			newShooter.transform.name = shooter.transform.name;
			print("Spawn:   " + shooter.transform.name + "    " + newShooter.transform.position);
		}
	}

	/// <summary>
	/// On islands 24, 18 and 42 this returns an empty string without looking for units.
	/// </summary>
	public string GetTraders()
	{
		string traderString = string.Empty;

		if( GameManager.GetIslandID() == 24 || GameManager.GetIslandID() == 18 || GameManager.GetIslandID() == 42 ) return traderString;

		GameObject _trader = null;
		// Only one object tagged trader1 is looked up, so at most one trader entry is written.
		_trader = GameObject.FindGameObjectWithTag("trader1");

		GameObject[] _builders = null;
		_builders = GameObject.FindGameObjectsWithTag("builder16");

		GameObject[] _shooters = null;
		_shooters = GameObject.FindGameObjectsWithTag("shooter16");

		// Units flagged kaput are left out, so they do not come back on load.
		if( _trader && !_trader.GetComponent<TraderAI16>().kaput) traderString = traderString + _trader.GetComponent<TraderAI16>().id + "#" + _trader.transform.position.x.ToString(CultureInfo.InvariantCulture) + "#" + _trader.transform.position.y.ToString(CultureInfo.InvariantCulture) + "#" + _trader.transform.position.z.ToString(CultureInfo.InvariantCulture);

	    for(int i = 0; i < _builders.Length; i++ ){

		    if( _builders[i] && !_builders[i].GetComponent<EnemyBuilderAI16>().kaput)
			{
				// A comma is added only when the string already has content, so the first entry
				// has no leading separator. A trader at (1.5,2,3) and a builder at (4,5,6) give
				// "1#1.5#2#3,2#4#5#6".
				if( traderString.Length > 0 ) traderString = traderString + ",";
				traderString = traderString + _builders[i].GetComponent<EnemyBuilderAI16>().id + "#" + _builders[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "#" + _builders[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "#" + _builders[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
		    }
	    }
	    for(int i = 0; i < _shooters.Length; i++ ){

		    if( _shooters[i] && !_shooters[i].GetComponent<EnemyShooterAI16>().kaput)
			{
				if( traderString.Length > 0 ) traderString = traderString + ",";
				traderString = traderString + _shooters[i].GetComponent<EnemyShooterAI16>().id + "#" + _shooters[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "#" + _shooters[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "#" + _shooters[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
		    }
	    }

		// The stored day is one past the current count. Saving on day 4 appends "@5", and loading
		// then restores positions while GetDays() is 5 or less.
		if( traderString != string.Empty && TraderAI16.Utok ) traderString = traderString + "@" + (FindObjectOfType<DayNight>().GetDays() + 1);
	    // An empty result is stored as the marker, so Update can tell "none left" apart from
	    // "nothing saved".
	    if( traderString == string.Empty ) traderString = "vyhubeny";

	    return traderString;
	}
}
