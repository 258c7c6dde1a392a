/*
 * In survival mode on island 8, spawns a villager, four sledovac copies and a trader at fixed
 * points unless the slot's Zachod flag is already "1", then disables itself. GetZachod reports the
 * zachod field, which becomes "1" either from Prefs in Awake or on reaching island 8.
 */
using UnityEngine;

public class ZachodarGen : MonoBehaviour
{
	public GameObject villager;
	public GameObject sledovac;
	public GameObject trader;
	string zachod;
	
	void Awake () 
	{
		// The T-suffixed key wins over the plain one.
		if(GameManager.survival && Prefs.GetString ("ZachodT" + GameManager.slot, Prefs.GetString("Zachod" + GameManager.slot, string.Empty)) == "1") 
	     {
		  zachod = "1";
	     }
	}
	
	void Update () 
	{
		if(GameManager.survival) 
		{
			
			int islandID = GameManager.GetIslandID();
	    	if(islandID == 8) 
	    	{
	
    		zachod = "1";
	  
	   // Prefs is read here instead of the zachod field, which was just set to "1", so the first
	   // visit still spawns.
	   if(GameManager.survival && Prefs.GetString ("ZachodT" + GameManager.slot, Prefs.GetString("Zachod" + GameManager.slot, string.Empty)) != "1") 
	     {
		 GameObject vill2 = Instantiate (villager, new Vector3 (171.5f, 20, 182.5f), Quaternion.Euler(0, 90, 0));
		 vill2.GetComponent<VillagerAI>().id = 3;
		 vill2.transform.name = villager.transform.name;
		 
		 GameObject sled = Instantiate (sledovac, new Vector3 (211.5f, 26, 199.5f), Quaternion.Euler(0, 90, 0));
		 // All four sledovac copies share id 2, so only their positions tell them apart.
		 sled.GetComponent<VillagerAI>().id = 2;
		 sled.transform.name = sledovac.transform.name;
		 
		 GameObject sled1 = Instantiate (sledovac, new Vector3 (204.5f, 31, 154.5f), Quaternion.Euler(0, 90, 0));
		 sled1.GetComponent<VillagerAI>().id = 2;
		 sled1.transform.name = sledovac.transform.name;
		 
		 GameObject sled2 = Instantiate (sledovac, new Vector3 (175.5f, 25, 219.5f), Quaternion.Euler(0, 90, 0));
		 sled2.GetComponent<VillagerAI>().id = 2;
		 sled2.transform.name = sledovac.transform.name;
		 
		 GameObject sled3 = Instantiate (sledovac, new Vector3 (207.5f, 31, 225.5f), Quaternion.Euler(0, 90, 0));
		 sled3.GetComponent<VillagerAI>().id = 2;
		 sled3.transform.name = sledovac.transform.name;
		 
		 GameObject traderer = Instantiate (trader, new Vector3 (193.5f, 25, 199.5f), Quaternion.Euler(0, 90, 0));
		 traderer.GetComponent<TraderAI>().id = 4;
		 traderer.transform.name = trader.transform.name;
		 }
	    	}
	
	enabled = false;
		}
	
	}
	
	public string GetZachod () 
	{
		return zachod;
	}
}
