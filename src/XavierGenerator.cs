/*
 * On island 43 in survival mode, places the single Xavier enemy at a saved position or at a
 * default spot, then disables itself. GetXaviers saves the living Xavier's position as "x#y#z", or
 * "vyhubeny" when it is dead or absent.
 */
using UnityEngine;

public class XavierGenerator : MonoBehaviour
{
	public GameObject enemy;
	string loadEnemiesStr = string.Empty;
	
	void Start () 
	{
	if(GameManager.GetIslandID() != 43) 
	     {
		  enabled = false;
		  return;
		  }
		 
	
	// The T-suffixed key for the slot wins over the plain one.
	if(GameManager.survival) loadEnemiesStr = Prefs.GetString ("XavierSlotT" + GameManager.slot, Prefs.GetString("XavierSlot" + GameManager.slot, string.Empty));
		
		
	}
	
	void Update () 
	{
	if (GameState.IsPause || !GameState.IsPlaying) return;
		
		if(!GameManager.survival) 
		{
			enabled = false;
			return;
		}
		
	if(loadEnemiesStr == "vyhubeny") 
	  {
	  enabled = false;
	  return;
	  }
	
	
	if(loadEnemiesStr.Length > 0) 
	   {
		// Expects three '#'-separated floats, such as "153#3#126"; float.Parse uses the current
		// culture, which matches the string concatenation in GetXaviers only when both run under
		// the same culture.
		string[] raw = loadEnemiesStr.Split('#');
		
		float x = float.Parse(raw[0]);
		float y = float.Parse(raw[1]);
		float z = float.Parse(raw[2]);
			
		GameObject nep = Instantiate (enemy, new Vector3 (x,y,z), new Quaternion(0,0,0,0));
		nep.transform.name = enemy.transform.name;
			
			
		loadEnemiesStr = string.Empty;
		enabled = false;
	  }
	  else 
	  {
	  GameObject nep = Instantiate (enemy, new Vector3(153, 3, 126), new Quaternion(0,0,0,0));
	  nep.transform.name = enemy.transform.name;
	  enabled = false;
	  }
	}
	
	public string GetXaviers() 
	{
		string raw = string.Empty;
		
		
		int islandID = GameManager.GetIslandID();
	if(islandID != 43) return raw;
	
		GameObject xavier = null;
        xavier = GameObject.FindGameObjectWithTag ("xavier");

		if (xavier && !xavier.GetComponent<XavierAI>().kaput) 
		{
			raw = raw + xavier.transform.position.x + "#" + xavier.transform.position.y + "#" + xavier.transform.position.z;
		}
		else raw = "vyhubeny";
	
	return raw;
	}
}
