/*
 * Spawns the shooters and builders for survival mode, either by restoring a saved comma-separated
 * list of ids or, on island 24, by placing a fixed set of five. Start reads the saved list once.
 * Update acts on the first live frame and then disables itself. GetTraders produces the same
 * format in reverse: it gathers the ids of living objects tagged villagerO, builder16 and
 * shooter16, or returns "vyhubeny" when none remain, which Update takes to mean spawn nothing.
 */
using UnityEngine;

public class VillagerOGenerator : MonoBehaviour 
{
	public GameObject basic;
	public GameObject builder;
	public GameObject shooter;
	string loadTradersStr = string.Empty;
	// Use this for initialization
	void Start () 
	{
	    // The inner GetString is only the fallback, so the T-suffixed key wins when both exist;
	    // both keys end with the save slot.
	    loadTradersStr = Prefs.GetString ("Villager24sSlotT" + GameManager.slot, Prefs.GetString("Villager24sSlot" + GameManager.slot, string.Empty));
	}
	
	// Update is called once per frame
	void Update () 
	{
	if (GameState.IsPause || !GameState.IsPlaying) return;
	
		if(!GameManager.survival) 
		{
			enabled = false;
			return;
		}
	
	// Disabled up front, so every path below runs on a single frame.
	enabled = false;
	
	

		
			print ("Start spawning...");
			
			// This is the marker GetTraders writes when nothing survived, so nothing is respawned.
			if (loadTradersStr == "vyhubeny") return;
			
			
		if(loadTradersStr.Length > 0) 
		{ 
			
			// Each entry must parse as an int or int.Parse throws; for example "1,3,5" spawns
			// shooters with ids 1 and 5 and a builder with id 3.
			string[] raw = loadTradersStr.Split(',');
			for (int i = 0; i < raw.Length; i++) 
			{
				int id = int.Parse (raw[i]);
				Spawn(id);
			}
			loadTradersStr = string.Empty;
		}
		else
		{
		// With no saved list, the static VillagerOAI.utok is cleared, and the default layout is
		// placed only when the island id is 24.
		VillagerOAI.utok = false;
		int islandID = GameManager.GetIslandID();
	if(islandID == 24)	
	{		
			enabled = false;
			// These five spawns match Spawn ids 1 to 5 one for one, so any position or id changed
			// here must also be changed in Spawn.
			GameObject shoot = Instantiate (shooter, new Vector3 (83f, 28f, 219f), Quaternion.Euler (0.0f, 180f, 0.0f));
			shoot.GetComponent<EnemyShooterAI16>().id = 1;
			shoot.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + shoot.transform.position);
 
			GameObject shoota = Instantiate (shooter, new Vector3 (77f, 30f, 154f), Quaternion.Euler (0.0f, 180f, 0.0f));
			shoota.GetComponent<EnemyShooterAI16>().id = 2;
			shoota.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + shoota.transform.position);
			
			
			GameObject bas1 = Instantiate (builder, new Vector3 (66, 22, 197), Quaternion.Euler (0, 180, 0));
			bas1.GetComponent<EnemyBuilderAI16>().id = 3;
			bas1.name = builder.transform.name;
			print ("Spawn:   " + builder.transform.name + "    " + bas1.transform.position);
			
			
			GameObject bas2 = Instantiate (builder, new Vector3 (68, 22, 197), Quaternion.Euler (0, 180, 0));
			bas2.GetComponent<EnemyBuilderAI16>().id = 4;
			bas2.name = builder.transform.name;
			print ("Spawn:   " + builder.transform.name + "    " + bas2.transform.position);
			
			GameObject bas3 = Instantiate (shooter, new Vector3 (71, 22, 197), Quaternion.Euler (0, 180, 0));
			bas3.GetComponent<EnemyShooterAI16>().id = 5;
			bas3.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + bas3.transform.position);
			
			
		}
	}
	
    
	}
	
	/// <summary>
	/// Maps a saved id to its fixed prefab, position and facing: ids 1, 2 and 5 use the shooter
	/// prefab, ids 3 and 4 use the builder, and any other id spawns nothing.
	/// </summary>
	public void Spawn (int id)
	{
		if(id == 1)	
			{
			GameObject shoot = Instantiate (shooter, new Vector3 (83f, 28f, 219f), Quaternion.Euler (0.0f, 180.0f, 0.0f));
			shoot.GetComponent<EnemyShooterAI16>().id = 1;
			shoot.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + shoot.transform.position);
			}
			
			else if(id == 2) 
			{
			GameObject shoota = Instantiate (shooter, new Vector3 (77f, 30f, 154f), Quaternion.Euler (0.0f, 180.0f, 0.0f));
			shoota.GetComponent<EnemyShooterAI16>().id = 2;
			shoota.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + shoota.transform.position);
			}
			
			else if (id == 3)
			{
			GameObject bas1 = Instantiate (builder, new Vector3 (66, 22, 197), Quaternion.Euler (0, 180, 0));
			bas1.GetComponent<EnemyBuilderAI16>().id = 3;
			bas1.name = builder.transform.name;
			print ("Spawn:   " + builder.transform.name + "    " + bas1.transform.position);
			}
			
			else if (id == 4)
			{
			GameObject bas2 = Instantiate (builder, new Vector3 (68, 22, 197), Quaternion.Euler (0, 180, 0));
			bas2.GetComponent<EnemyBuilderAI16>().id = 4;
			bas2.name = builder.transform.name;
			print ("Spawn:   " + builder.transform.name + "    " + bas2.transform.position);
			}
			
			else if (id == 5)
			{
			GameObject bas3 = Instantiate (shooter, new Vector3 (71, 22, 197), Quaternion.Euler (0, 180, 0));
			bas3.GetComponent<EnemyShooterAI16>().id = 5;
			bas3.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + bas3.transform.position);
			}
	}
	
	
	public string GetTraders () 
	{
		string raw = string.Empty;
		
		int islandID = GameManager.GetIslandID();
	// On islands 16, 18 and 42 an empty string is returned, and Update later treats that as no
	// saved list.
	if(islandID == 16 || islandID == 18 || islandID == 42) return raw;
	
		 
		GameObject[] trader = null;
        trader = GameObject.FindGameObjectsWithTag ("villagerO");
		
		GameObject[] builder = null;
        builder = GameObject.FindGameObjectsWithTag ("builder16");
		
		GameObject[] shooter = null;
        shooter = GameObject.FindGameObjectsWithTag ("shooter16");
		
		
		for (int i = 0; i < trader.Length; i++) 
		{
			// The truthiness check skips destroyed objects; every tagged object must carry the
			// matching AI component, because GetComponent is dereferenced directly.
			if (trader[i] && !trader[i].GetComponent<VillagerOAI>().kaput) 
			{
				if (raw.Length > 0) raw += ",";
				raw += trader[i].GetComponent<VillagerOAI>().id.ToString();
			}
		}
		
		for (int i = 0; i < builder.Length; i++) 
		{
			if (builder[i] && !builder[i].GetComponent<EnemyBuilderAI16>().kaput) 
			{
				if (raw.Length > 0) raw += ",";
				raw += builder[i].GetComponent<EnemyBuilderAI16>().id.ToString();
			}
		}
		
		for (int i = 0; i < shooter.Length; i++) 
		{
			if (shooter[i] && !shooter[i].GetComponent<EnemyShooterAI16>().kaput) 
			{
				if (raw.Length > 0) raw += ",";
				raw += shooter[i].GetComponent<EnemyShooterAI16>().id.ToString();
			}
		}
		
		
		// An empty result becomes "vyhubeny", so a fully cleared island can be told apart from one
		// that was never saved.
		if (raw == string.Empty) raw = "vyhubeny";
		return raw;
	}
}
