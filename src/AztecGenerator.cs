/*
 * Spawns villager prefabs for three island layouts and, in single-player survival, saves and
 * restores them as one text string. Start sets each type's count range and spawn center from the
 * island id and reads any saved string from Prefs. On its first playing frame, Update either
 * rebuilds villagers from that string or spawns fresh ones from the count ranges, then disables
 * itself. The Spawn(int) overload walks fixed position lists using the counters b and s, while the
 * other overloads place a villager at a given position. GetEnemies writes the live villagers back
 * in the same format that Update parses.
 */
using UnityEngine;
using System;
using System.Globalization;

public class AztecGenerator : MonoBehaviour
{
	/// <summary>
	/// Prefab per type index; the index decides which AI component Spawn configures and which
	/// placement branch it takes.
	/// </summary>
	public GameObject[] 	villager;
	/// <summary>
	/// Spawn center per type, in map x/z; only types reaching the random branch of Spawn(int) use
	/// it.
	/// </summary>
	private Vector2[] 		fpos;
	/// <summary>
	/// Inclusive count range per type; every array here is sized to villager.Length in Start.
	/// </summary>
	private int[]			countMin;
	private int[]			countMax;
	private int[]			radius;
	/// <summary>
	/// Saved layout: entries joined by ',', fields joined by '#', and an optional '@' plus a bool
	/// suffix; "vyhubeny" means nothing is left alive.
	/// </summary>
	private string			loadEnemiesStr = string.Empty;
	/// <summary>
	/// Static, so it is shared by every generator; after a load it blocks Spawn(int) and SpawnAll.
	/// </summary>
	public static bool		canspawn;
	/// <summary>
	/// b and s are round-robin position counters for builders and shooters; island caches the id
	/// read in Start.
	/// </summary>
	private int				b, s, island;
	
	void Start ()
	{
		AztecAI.Utok = AztecAI.Utok2 = false;
		b=s=0;
		fpos = new Vector2[villager.Length];
		radius = new int[villager.Length];
		countMin = new int[villager.Length];
		countMax = new int[villager.Length];
		for(int i=0; i<villager.Length; i++)
		{
			countMin[i] = countMax[i] = 0;
		}
		island = GameManager.GetIslandID();
		// Only ids 44, 45 and 47 set counts; on any other island every range stays 0..0 and
		// nothing spawns. Example: on 44, type 1 gets 3 to 4 villagers around (105,137) within
		// radius 10.
		switch(island)
		{
			case 44:
				countMin[0] = countMax[0] = 6;
				fpos[1] = new Vector2(105,137);
				radius[1] = 10;
				countMin[1] = 3;
				countMax[1] = 4;
				countMin[2] = countMax[2] = 5;
				fpos[3] = new Vector2(105,137);
				radius[3] = 10;
				countMin[3] = 2;
				countMax[3] = 3;
				countMin[4] = countMax[4] = 1;
				fpos[5] = new Vector2(105,137);
				radius[5] = 10;
				countMin[5] = 2;
				countMax[5] = 3;
				countMin[6] = countMax[6] = 1;
				countMin[7] = countMax[7] = 1;
				break;
			case 45:
				countMin[0] = countMax[0] = 4;
				fpos[1] = new Vector2(105,137);
				radius[1] = 10;
				countMin[1] = 3;
				countMax[1] = 5;
				countMin[2] = countMax[2] = 8;
				break;
			// radius[5] is left at 0 here, so Random.Range(0,0) returns 0 and type 5 spawns
			// exactly at (101,148).
			case 47:
				countMin[0] = countMax[0] = 4;
				fpos[1] = new Vector2(101,148);
				radius[1] = 10;
				countMin[1] = 3;
				countMax[1] = 5;
				countMin[2] = countMax[2] = 8;
				countMin[4] = countMax[4] = 1;
				countMin[5] = countMax[5] = 3;
				fpos[5] = new Vector2(101,148);
				break;
		}
		canspawn = true;
		if(GameManager.survival && !GameManager.mpl)
		{
			// Prefers the "AztecSlotT" key, then falls back to "AztecSlot", then to empty, which
			// means a fresh spawn.
			loadEnemiesStr = Prefs.GetString("AztecSlotT"+GameManager.slot, Prefs.GetString("AztecSlot"+GameManager.slot, string.Empty));
		}
		print(loadEnemiesStr+"                  load");
	}
	
	/// <summary>
	/// The loop bound calls Random.Range again on every check, so when min and max differ the count
	/// is not a single draw; when they are equal the count is exact.
	/// </summary>
	public void SpawnAll()
	{
		if(canspawn)
		{
			for(int i=0; i<villager.Length; i++)
			{
				for(int j=0; j<UnityEngine.Random.Range(countMin[i], countMax[i]+1); j++)
					Spawn(i);
			}
		}
	}
	
	private void Update()
	{
		// Waits until the game is playing and not paused, so loading or spawning happens on the
		// first live frame.
		if(GameState.IsPause || !GameState.IsPlaying) return;
		if(!GameManager.survival)
		{
			enabled = false;
			return;
		}
		// This is what GetEnemies saves when no villager was alive. The component disables itself
		// without spawning anything.
		if(loadEnemiesStr == "vyhubeny")
		{
			enabled = false;
			return;
		}
		if(loadEnemiesStr.Length > 0)
		{
				// The last '@' part is the saved attack flag; island 47 keeps it in Utok2 and the
				// other islands in Utok.
				string[] loadEnemiesStr2 = loadEnemiesStr.Split('@');
				if(loadEnemiesStr2.Length > 1)
				{
					if( island == 47)
						AztecAI.Utok2 = bool.Parse(loadEnemiesStr2[loadEnemiesStr2.Length-1]);
					else
						AztecAI.Utok = bool.Parse(loadEnemiesStr2[loadEnemiesStr2.Length-1]);
				}
				// Each entry is "type#x#y#z", and builders add "#typRoad" plus four more fields.
				// For example, "3#104.5#25#140" goes to Spawn(3, pos).
				string[] loadStr = loadEnemiesStr2[0].Split(new char[]{','});
				for(int i=0; i<loadStr.Length; i++)
				{
					string[] loadStr2 = loadStr[i].Split(new char[]{'#'});
					int typ = int.Parse(loadStr2[0]);
		            // Parsed with InvariantCulture to match Inv, which wrote these numbers.
		            float x = float.Parse(loadStr2[1], CultureInfo.InvariantCulture);
		            float y = float.Parse(loadStr2[2], CultureInfo.InvariantCulture);
		            float z = float.Parse(loadStr2[3], CultureInfo.InvariantCulture);
		            // Entries longer than four fields are treated as builders. The parser reads
		            // fields 4 to 8 in the order typRoad, night, percent, smer, spanok.
		            if(loadStr2.Length > 4)
		            {
			            int typRoad = int.Parse(loadStr2[4]);
			            bool nght = bool.Parse(loadStr2[5]);
			            float perc = float.Parse(loadStr2[6], CultureInfo.InvariantCulture);
			            bool smer = bool.Parse(loadStr2[7]);
			            bool spanok = bool.Parse(loadStr2[8]);
						Spawn(typ, new Vector3(x,y,z), typRoad, nght, perc, smer, spanok);
		            }
		            else
		            {
		                Spawn(typ, new Vector3(x,y,z));
		            }
				}
				// Clearing the string and canspawn stops later SpawnAll or Spawn(int) calls from
				// adding villagers on top of the restored ones.
				loadEnemiesStr = string.Empty;
				enabled = false;
				canspawn = false;
		}
		else if(canspawn)
		{
			AztecAI.Utok = AztecAI.Utok2 = false;
			enabled = false;
			for(int i=0; i<villager.Length; i++)
			{
				for(int j=0; j<UnityEngine.Random.Range(countMin[i], countMax[i]+1); j++)
					Spawn(i);
			}
		}
	}
	/// <summary>
	/// Does nothing once canspawn is false. Types 0, 2, 4, 6 and 7 use hard-coded positions per
	/// island, and any other type is scattered around fpos.
	/// </summary>
	public void Spawn(int id)
	{
		if(!canspawn) return;
		if(id == 0)
		{	
			AztecBuilderAI zk;
			// b steps 0 to 5 and wraps on island 44, steps 0 to 4 on island 47, and steps 0 to 3
			// on other islands. The builder's typRoad is always b+1 at the moment it spawns, and
			// island 45 takes the last position of each ternary.
			if(b == 0)
			{
				GameObject zk2 = Instantiate(villager[id], island == 44 ? new Vector3(50.5f,30,50) : island == 47 ? new Vector3(38.5f,31,159.5f) : new Vector3(121.5f,22,154.5f), Quaternion.Euler(0,90,0)) as GameObject;
				zk = zk2.GetComponent<AztecBuilderAI>();
				zk.id = 0;
				zk.typRoad		= 1;
				zk2.transform.name = villager[id].transform.name;
				b = 1;
			}
			else if(b == 1)
			{
				GameObject zk2 = Instantiate(villager[id], island == 44 ? new Vector3(52,30,46.5f) : island == 47 ? new Vector3(96.5f,31,134.5f) : new Vector3(150,22,158), Quaternion.Euler(0,90,0)) as GameObject;
				zk = zk2.GetComponent<AztecBuilderAI>();
				zk.id = 0;
				zk.typRoad		= 2;
				zk2.transform.name = villager[id].transform.name;
				b = 2;
			}
			else if(b == 2)
			{
				GameObject zk2 = Instantiate(villager[id], island == 44 ? new Vector3(154,23,60.5f) : island == 47 ? new Vector3(78,49,90) : new Vector3(97,36,197), Quaternion.Euler(0,90,0)) as GameObject;
				zk = zk2.GetComponent<AztecBuilderAI>();
				zk.id = 0;
				zk.typRoad		= 3;
				zk2.transform.name = villager[id].transform.name;
				b = 3;
			}
			else if(b == 3)
			{
				GameObject zk2 = Instantiate(villager[id], island == 44 ? new Vector3(66,23,160) : island == 47 ? new Vector3(50,25,50) : new Vector3(205, 25,240), Quaternion.Euler(0,90,0)) as GameObject;
				zk = zk2.GetComponent<AztecBuilderAI>();
				zk.id = 0;
				zk.typRoad		= 4;
				zk2.transform.name = villager[id].transform.name;
				if(island == 44 || island == 47)
					b = 4;
				else
					b = 0;
			}
			else if(b == 4)
			{
				// Only islands 44 and 47 ever reach b == 4, so the second position is island 44's.
				GameObject zk2 = Instantiate(villager[id], island == 47 ? new Vector3(36,25,26) : new Vector3(186,23,147), Quaternion.Euler(0,90,0)) as GameObject;
				zk = zk2.GetComponent<AztecBuilderAI>();
				zk.id = 0;
				zk.typRoad		= 5;
				zk2.transform.name = villager[id].transform.name;
				if(island == 47)
					b = 0;
				else
					b = 5;
			}
			else if(b == 5)
			{
				// Reached only on island 44, hence the single position.
				GameObject zk2 = Instantiate(villager[id], new Vector3(117,23,66), Quaternion.Euler(0,90,0)) as GameObject;
				zk = zk2.GetComponent<AztecBuilderAI>();
				zk.id = 0;
				zk.typRoad		= 6;
				zk2.transform.name = villager[id].transform.name;
				b = 0;
			}
		}
		else if(id == 2)
		{
			// s cycles through 5 positions on island 44 and 8 on other islands. These match the
			// configured shooter counts of 5 and 8, so each slot is filled once.
			if(s == 0)
			{
				GameObject zk = Instantiate(villager[id], island == 44 ? new Vector3(153.5f,46,92.5f) : island == 47 ? new Vector3(15.5f,25,19.5f) : new Vector3(111.5f,23,150.5f), Quaternion.Euler(0,90,0)) as GameObject;
				zk.GetComponent<AztecShooterAI>().id = 2;
				zk.transform.name = villager[id].transform.name;
				s = 1;
			}
			else if(s == 1)
			{
				GameObject zk = Instantiate(villager[id], island == 44 ? new Vector3(148.5f,39,185.5f) : island == 47 ? new Vector3(20.5f,25,14.5f) : new Vector3(132.5f,22,147.5f), Quaternion.Euler(0,90,0)) as GameObject;
				zk.GetComponent<AztecShooterAI>().id = 2;
				zk.transform.name = villager[id].transform.name;
				s = 2;
			}
			else if(s == 2)
			{
				GameObject zk = Instantiate(villager[id], island == 44 ? new Vector3(134,36,100) : island == 47 ? new Vector3(89, 25,22) : new Vector3(173.5f,31,137.5f), Quaternion.Euler(0,90,0)) as GameObject;
				zk.GetComponent<AztecShooterAI>().id = 2;
				zk.transform.name = villager[id].transform.name;
				s = 3;
			}
			else if(s == 3)
			{
				GameObject zk = Instantiate(villager[id], island == 44 ? new Vector3(134,36,89) : island == 47 ? new Vector3(78, 25,22) : new Vector3(155.5f,23,111.5f), Quaternion.Euler(0,90,0)) as GameObject;
				zk.GetComponent<AztecShooterAI>().id = 2;
				zk.transform.name = villager[id].transform.name;
				s = 4;
			}
			else if(s == 4)
			{
				GameObject zk = Instantiate(villager[id], island == 44 ? new Vector3(148.5f,39,170.5f) : island == 47 ? new Vector3(67,25,22) : new Vector3(147.5f,39,217.5f), Quaternion.Euler(0,90,0)) as GameObject;
				zk.GetComponent<AztecShooterAI>().id = 2;
				zk.transform.name = villager[id].transform.name;
				if(island == 44)
					s=0;
				else
					s = 5;
			}
			else if(s == 5)
			{
				GameObject zk = Instantiate(villager[id], island == 47 ? new Vector3(56,25,22) : new Vector3(113.5f,35,203.5f), Quaternion.Euler(0,90,0)) as GameObject;
				zk.GetComponent<AztecShooterAI>().id = 2;
				zk.transform.name = villager[id].transform.name;
				s = 6;
			}
			else if(s == 6)
			{
				GameObject zk = Instantiate(villager[id], island == 47 ? new Vector3(101,25,148) : new Vector3(184.5f,26,198.5f), Quaternion.Euler(0,90,0)) as GameObject;
				zk.GetComponent<AztecShooterAI>().id = 2;
				zk.transform.name = villager[id].transform.name;
				s = 7;
			}
			else if(s == 7)
			{
				GameObject zk = Instantiate(villager[id], island == 47 ? new Vector3(28,25,94) : new Vector3(199.5f,25,242.5f), Quaternion.Euler(0,90,0)) as GameObject;
				zk.GetComponent<AztecShooterAI>().id = 2;
				zk.transform.name = villager[id].transform.name;
				s = 0;
			}
		}
		else	if(id == 4)
		{
			// Types 4, 6 and 7 each have one fixed spot, facing 180 degrees, so spawning more than
			// one stacks them in the same place.
			GameObject zk = Instantiate(villager[id], island == 47 ? new Vector3(52.5f,25,78.5f) : new Vector3(154.5f,22,69.5f), Quaternion.Euler(0,180,0)) as GameObject;
			zk.GetComponent<AztecWomanTraderAI>().id = id;
			zk.transform.name = villager[id].transform.name;
		}
		else	if(id == 6)
		{
			GameObject zk = Instantiate(villager[id], new Vector3(153.5f,46,96.5f), Quaternion.Euler(0,180,0)) as GameObject;
			zk.GetComponent<AztecWomanTraderAI>().id = id;
			zk.transform.name = villager[id].transform.name;
		}
		else	if(id == 7)
		{
			GameObject zk = Instantiate(villager[id], new Vector3(156.5f,47,94.5f), Quaternion.Euler(0,180,0)) as GameObject;
			zk.GetComponent<AztecWomanTraderAI>().id = id;
			zk.transform.name = villager[id].transform.name;
		}
		else
		{
			// Each axis gets a random sign times an integer in [0, radius). Example: with center
			// (105,137) and radius 10, x lands in 96..114 and y lands in 128..146.
			float x = fpos[id].x + (UnityEngine.Random.Range(0,2)==0?1:-1)*UnityEngine.Random.Range(0,radius[id]);
			float y = fpos[id].y + (UnityEngine.Random.Range(0,2)==0?1:-1)*UnityEngine.Random.Range(0,radius[id]);
			
			// The map's second coordinate becomes world z. Height comes from Map.GetHigherEmptyY
			// for that column, starting at 23, and the villager is dropped 2 units above it.
			float z = Map.instance.GetHigherEmptyY((int)x, 23, (int)y);
			GameObject zk = Instantiate(villager[id], new Vector3(x, z+2, y), new Quaternion(0, 0, 0, 0)) as GameObject;
			print("villager spawn   "+zk+"   "+id);
			zk.GetComponent<AztecAI>().id = id;
			zk.transform.name = villager[id].transform.name;
		}
	}
	/// <summary>
	/// Restores a saved non-builder entry at its exact position and ignores canspawn. An id outside
	/// 0 to 7 gets no id assigned to any component.
	/// </summary>
	public void Spawn(int id, Vector3 pos)
	{
		GameObject zk = Instantiate(villager[id], pos, new Quaternion(0, 0, 0, 0)) as GameObject;
		print("villager spawn   "+zk+" "+id);
		zk.transform.name = villager[id].transform.name;
		if(id == 0)
		{
			zk.GetComponent<AztecBuilderAI>().id = id;
		}
		else if(id == 1 || id == 3 || id == 5)
		{
			zk.GetComponent<AztecAI>().id = id;
		}
		else	if(id == 2)
		{
			zk.GetComponent<AztecShooterAI>().id = id;
		}
		else	if(id == 4 || id == 6 || id == 7)
		{
			zk.GetComponent<AztecWomanTraderAI>().id = id;
		}
	}
	/// <summary>
	/// Restores a saved builder with its road data, which Update passes in from fields 4 to 8 of
	/// the entry.
	/// </summary>
	public void Spawn(int id, Vector3 pos, int typRoad, bool night, float percento, bool smer, bool spanok)
	{
		GameObject zk = Instantiate(villager[id], pos, new Quaternion(0, 0, 0, 0)) as GameObject;
		print("villager spawn   "+zk+" "+id);
		zk.transform.name = villager[id].transform.name;
		if(id == 0)
		{
			zk.GetComponent<AztecBuilderAI>().id = id;
		}
		else
		{
			print("Something is wrong !!!!!!!!!!!!");
		}
		zk.GetComponent<AztecBuilderAI>().typRoad = typRoad;
		// The prefab needs a child named "hlava"; otherwise Find returns null and accessing
		// .gameObject throws.
		GameObject Bapline = zk.transform.Find("hlava").gameObject;
		Otacanie2Aztec zk2 = (Otacanie2Aztec)Bapline.GetComponent(typeof(Otacanie2Aztec));
		zk2.nightRoad = night;
		zk2.percent = percento;
		zk2.smer = smer;
		zk2.spanok = spanok;
	}
	
	/// <summary>
	/// Collects live villagers by tag, skips any whose AI has kaput set, and joins them in the
	/// format Update parses, with builders first.
	/// </summary>
	public string GetEnemies()
	{
		string returnStr = string.Empty;
		GameObject[] theGos = null;
		theGos = GameObject.FindGameObjectsWithTag("aztecBuilder");
		GameObject[] theGos2 = null;
		theGos2 = GameObject.FindGameObjectsWithTag("aztecVillager");
		GameObject[] theGos3 = null;
		theGos3 = GameObject.FindGameObjectsWithTag("aztecArcher");
		GameObject theGos4 = null;
		// FindGameObjectWithTag returns a single object, so at most one trader is saved.
		theGos4 = GameObject.FindGameObjectWithTag("aztecTrader");
		GameObject[] theGos5 = null;
		theGos5 = GameObject.FindGameObjectsWithTag("aztecShaman");
		for(int i=0; i<theGos.Length;i++)
    	{
    		// The Unity bool check also skips objects that have already been destroyed.
    		if(theGos[i] && !theGos[i].GetComponent<AztecBuilderAI>().kaput)
    		{
    			AztecBuilderAI zk = theGos[i].GetComponent<AztecBuilderAI>();
				if(returnStr.Length > 0)
					returnStr += ",";
    			returnStr += zk.id+"#"+Inv(theGos[i].transform.position.x)+"#"+Inv(theGos[i].transform.position.y)+"#"+Inv(theGos[i].transform.position.z);
    			// Adds "#typRoad" followed by GetInfo's text, which Update reads back as the extra
    			// builder fields.
    			returnStr += "#"+zk.typRoad+theGos[i].gameObject.transform.Find("hlava").GetComponent<Otacanie2Aztec>().GetInfo();
    		}
    	}
    	for(int i=0; i<theGos2.Length;i++)
    	{
    		if(theGos2[i] && !theGos2[i].GetComponent<AztecAI>().kaput)
    		{
    			if(returnStr.Length > 0)
					returnStr += ",";
    			returnStr += theGos2[i].GetComponent<AztecAI>().id+"#"+Inv(theGos2[i].transform.position.x)+"#"+Inv(theGos2[i].transform.position.y)+"#"+Inv(theGos2[i].transform.position.z);
    		}
    	}
    	for(int i=0; i<theGos3.Length;i++)
    	{
    		if(theGos3[i] && !theGos3[i].GetComponent<AztecShooterAI>().kaput)
    		{
    			if(returnStr.Length > 0)
					returnStr += ",";
    			returnStr += theGos3[i].GetComponent<AztecShooterAI>().id+"#"+Inv(theGos3[i].transform.position.x)+"#"+Inv(theGos3[i].transform.position.y)+"#"+Inv(theGos3[i].transform.position.z);
    		}
    	}
    	if(theGos4 && !theGos4.GetComponent<AztecWomanTraderAI>().kaput)
    	{
    		if(returnStr.Length > 0)
				returnStr += ",";
   			returnStr += theGos4.GetComponent<AztecWomanTraderAI>().id+"#"+Inv(theGos4.transform.position.x)+"#"+Inv(theGos4.transform.position.y)+"#"+Inv(theGos4.transform.position.z);
    	}
		// Objects tagged as shamans are read through AztecWomanTraderAI, the same component Spawn
		// sets for types 6 and 7.
		for(int i=0; i<theGos5.Length;i++)
    	{
    		if(theGos5[i] && !theGos5[i].GetComponent<AztecWomanTraderAI>().kaput)
    		{
    			if(returnStr.Length > 0)
					returnStr += ",";
    			returnStr += theGos5[i].GetComponent<AztecWomanTraderAI>().id+"#"+Inv(theGos5[i].transform.position.x)+"#"+Inv(theGos5[i].transform.position.y)+"#"+Inv(theGos5[i].transform.position.z);
    		}
    	}
    	// An empty result becomes "vyhubeny" so the next load spawns nothing. Otherwise the
    	// island's attack flag is appended, giving for example "1#104#25#140@False", which
    	// bool.Parse accepts.
    	if(returnStr == string.Empty)
    		returnStr = "vyhubeny";
		else if(island == 47)
			returnStr += "@"+AztecAI.Utok2;
		else
	    	returnStr += "@"+AztecAI.Utok;
		return returnStr;
	}
	
	/// <summary>
	/// Invariant formatting always uses '.' as the decimal mark, so numbers never add a ',' that
	/// would split an entry.
	/// </summary>
	private static string Inv(float v)
	{
		return v.ToString(CultureInfo.InvariantCulture);
	}
}
