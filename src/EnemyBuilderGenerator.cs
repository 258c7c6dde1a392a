/*
 * Saves and restores survival-mode enemies as one comma-separated string of "id#x#y#z" entries.
 * Start loads the string for the current slot. Update waits for a playable moment, spawns each
 * entry through Spawn once, then disables itself. GetEnemies builds the same format from enemies
 * found by four tags, so its output can be parsed back by Update.
 */
using UnityEngine;
using System.Globalization;

public class EnemyBuilderGenerator : MonoBehaviour {
	public GameObject[] enemy;
	public int[] countmin;
	public int[] countmax;
	public float[] radiusMin;
	public float[] radiusMax;
	public static bool canspawn;
	private int svetlo;
	private int pokusy;
	private string loadEnemiesStr=string.Empty;
	// Use this for initialization
	void  Start ()
	{
		canspawn = false;
		if(GameManager.survival){
			// Tries the "EnemiesSlotT" key for the slot first, then "EnemiesSlot", then an empty
			// string.
			loadEnemiesStr=Prefs.GetString("EnemiesSlotT"+GameManager.slot,Prefs.GetString("EnemiesSlot"+GameManager.slot,string.Empty));
		}
	}
	// Update is called once per frame
	void  Update ()
	{
		// Restoring waits until map generation is over and the game is playing and unpaused.
		if(GameInitializer.generatingMap||GameState.IsPause||!GameState.IsPlaying){
			return;
		}
		// Outside survival there is nothing to restore, so the component switches itself off.
		if(!GameManager.survival){
			enabled=false;return;
		}
		// An entry such as "2#10.5#0#-3" spawns enemy[2] at (10.5, 0, -3); invariant culture
		// matches the formatting in GetEnemies, so the decimal point parses in any locale.
		if(loadEnemiesStr.Length>0){
			string[] arr=loadEnemiesStr.Split(',');
			for(int i=0;i<arr.Length;i++){
				string[] val=arr[i].Split('#');
				int index=int.Parse(val[0]);
				float x=float.Parse(val[1],CultureInfo.InvariantCulture);
				float y=float.Parse(val[2],CultureInfo.InvariantCulture);
				float z=float.Parse(val[3],CultureInfo.InvariantCulture);
				Spawn(index,new Vector3(x,y,z));
			}
			// Clearing the string and disabling the component keep the restore from running a
			// second time.
			loadEnemiesStr=string.Empty;
			enabled=false;
			canspawn=false;
		}
	}
	/// <summary>
	/// id indexes the enemy prefab array and must be within its bounds.
	/// </summary>
	public void  Spawn (  int id ,   Vector3 pos  )
	{
		GameObject go= Instantiate (enemy[id], pos, new Quaternion (0, 0, 0, 0)) as GameObject;
		// Copies the prefab name, dropping the "(Clone)" suffix that Instantiate adds.
		go.transform.name=enemy[id].transform.name;
	}

	/// <summary>
	/// Returns an empty string when no entry qualifies; entries come in tag order.
	/// </summary>
	public string GetEnemies(){
		string str=string.Empty;
		GameObject[] enemies1=null;
		enemies1= GameObject.FindGameObjectsWithTag ("enemy");
		GameObject[] enemies3=null;
		enemies3= GameObject.FindGameObjectsWithTag ("enemyNightBuilder1");
		GameObject[] enemies4=null;
		enemies4= GameObject.FindGameObjectsWithTag ("enemyNightBuilder2");
		GameObject[] enemies5=null;
		enemies5= GameObject.FindGameObjectsWithTag ("enemyNightShooter");
		for(int i=0;i<enemies1.Length;i++){
			// Unity's bool conversion skips destroyed objects, and objects with kaput set are not
			// written.
			if(enemies1[i]&&!enemies1[i].GetComponent<EnemyAI>().kaput){
				if(str.Length>0){
					str+=",";
				}
				str+=enemies1[i].GetComponent<EnemyAI>().id.ToString()+"#"+enemies1[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#"+enemies1[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#"+enemies1[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
			}
		}
		for(int i=0;i<enemies3.Length;i++){
			if(enemies3[i]&&!enemies3[i].GetComponent<EnemyBuilderNight1AI>().kaput){
				if(str.Length>0){
					str+=",";
				}
				str+=enemies3[i].GetComponent<EnemyBuilderNight1AI>().id.ToString()+"#"+enemies3[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#"+enemies3[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#"+enemies3[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
			}
		}
		for(int i=0;i<enemies4.Length;i++){
			if(enemies4[i]&&!enemies4[i].GetComponent<EnemyBuilderNight2AI>().kaput){
				if(str.Length>0){
					str+=",";
				}
				str+=enemies4[i].GetComponent<EnemyBuilderNight2AI>().id.ToString()+"#"+enemies4[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#"+enemies4[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#"+enemies4[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
			}
		}
		for(int i=0;i<enemies5.Length;i++){
			if(enemies5[i]&&!enemies5[i].GetComponent<EnemyShooterNightAI>().kaput){
				if(str.Length>0){
					str+=",";
				}
				str+=enemies5[i].GetComponent<EnemyShooterNightAI>().id.ToString()+"#"+enemies5[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#"+enemies5[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#"+enemies5[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
			}
		}
		return str;
	}
}
