/*
 * Runs tower defence waves for islands 70 to 74 in multiplayer mode 2. Start reads each island's
 * wave strings from TextData into per-wave lists of enemy indices through ListAdd, and into
 * per-wave spawn intervals. Update alternates between a countdown that announces the next wave and
 * a spawn phase that drains the current wave's list at random spawn points through Spawn. End
 * saves the run's statistics for TDStatistics, and CallCheck declares a win once the last wave is
 * done and the listed tags are gone.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TowerDefenceGenerator : MonoBehaviour {

	public GameObject[] enemies;
	private Vector2[] pos;
	/// <summary>
	/// One list per wave, holding each enemy index once per enemy to spawn; Update removes entries
	/// as they spawn.
	/// </summary>
	public List<List<int>> list;
	private List<int> tempList;
	private int oldListId;
	private bool wave;
	private int waveId;
	private int pocetWave;
	/// <summary>
	/// cas counts up between waves; cas2 holds the last whole second shown, so the countdown text
	/// updates once per second.
	/// </summary>
	private float cas;
	private float cas2;
	private float casSpawn;
	/// <summary>
	/// Seconds between spawns for each wave.
	/// </summary>
	private float[] casWave;
	public static int towerHP;
	bool zvuk;
	private Stats[] stats;
	bool posledny;
	float totalTime;
	public GameObject ohlasovac;
	bool prehraj1;
	bool prehraj2;

	void Start(){
		GetComponentInChildren<UpdateText>().UpdateName(string.Empty);
		// Outside multiplayer mode 2 the generator stays off.
		if(!GameManager.mpl || GameManager.mpmode != 2){
			enabled = false;
			return;
		}
		prehraj1 = false;
		prehraj2 = false;
		totalTime = 0f;
		posledny = false;
		oldListId = -1;
		tempList = new List<int>();
		wave=false;
		waveId = -1;
		// Starting at 30 makes the first countdown, which runs to 50, last 20 seconds.
		cas=30f;
		casSpawn=0;
		towerHP = 100;
		zvuk = true;
		GetComponentInChildren<UpdateText>().UpdateName(string.Empty);
		switch(GameManager.GetIslandID()){
		// Each wave string reads "total#count0#count1...", where count x is how many of enemy
		// index x appear; the first and last strings are skipped, so pocetWave is Length minus 2.
		case 70:
			pos = new Vector2[2];
			list = new List<List<int>>();
			pos[0] = new Vector2(157f,184f);
			pos[1] = new Vector2(178f,152f);
			if(TextData.waveIsland70==null)
				return;
			pocetWave = TextData.waveIsland70.Length - 2;
			casWave = new float[pocetWave];
			for(int i=1; i<TextData.waveIsland70.Length-1; i++){
				string temp;
				int pc=0;
				temp = TextData.waveIsland70[i];
				string[] tempText = temp.Split("#"[0]);
				for(int x=1; x<tempText.Length; x++){
					pc+=int.Parse(tempText[x]);
					ListAdd(i-1,int.Parse(tempText[x]), x-1, false);
				}
				// Integer division: "60#5#7" gives 60/12 = 5 seconds per spawn, and "50#5#7"
				// truncates to 4.
				casWave[i-1] = int.Parse(tempText[0])/pc;
				// Commits the counts gathered for this wave into list, so it must follow that
				// wave's counts.
				ListAdd(i-1,0,0,true);
			}
			break;

		case 71:
			pos = new Vector2[2];
			list = new List<List<int>>();
			pos[0] = new Vector2(160f,206f);
			pos[1] = new Vector2(160f,206f);
			if(TextData.waveIsland71==null)
				return;
			pocetWave = TextData.waveIsland71.Length - 2;
			casWave = new float[pocetWave];
			for(int i=1; i<TextData.waveIsland71.Length-1; i++){
				string temp;
				int pc=0;
				temp = TextData.waveIsland71[i];
				string[] tempText = temp.Split("#"[0]);
				for(int x=1; x<tempText.Length; x++){
					pc+=int.Parse(tempText[x]);
					ListAdd(i-1,int.Parse(tempText[x]), x-1, false);
				}
				casWave[i-1] = int.Parse(tempText[0])/pc;
				ListAdd(i-1,0,0,true);
			}
			break;
		case 72:
			pos = new Vector2[1];
			list = new List<List<int>>();
			pos[0] = new Vector2(168f,147f);
			if(TextData.waveIsland72==null)
				return;
			pocetWave = TextData.waveIsland72.Length - 2;
			casWave = new float[pocetWave];
			// Same mapping as above, with i starting at 0 and the string read from i+1.
			for(int i=0; i<TextData.waveIsland72.Length-2; i++){
				string temp;
				int pc=0;
				temp = TextData.waveIsland72[i+1];
				string[] tempText = temp.Split("#"[0]);
				for(int x=1; x<tempText.Length; x++){
					pc+=int.Parse(tempText[x]);
					ListAdd(i,int.Parse(tempText[x]), x-1, false);
				}
				casWave[i] = int.Parse(tempText[0])/pc;
				ListAdd(i,0,0,true);
			}
			break;
		case 73:
			pos = new Vector2[6];
			list = new List<List<int>>();
			pos[0] = new Vector2(108f,160f);
			pos[1] = new Vector2(118f,196f);
			pos[2] = new Vector2(108f,160);
			pos[3] = new Vector2(212f,160f);
			pos[4] = new Vector2(202f,124f);
			pos[5] = new Vector2(212f,160f);
			if(TextData.waveIsland73==null)
				return;
			pocetWave = TextData.waveIsland73.Length - 2;
			casWave = new float[pocetWave];
			for(int i=0; i<TextData.waveIsland73.Length-2; i++){
				string temp;
				int pc=0;
				temp = TextData.waveIsland73[i+1];
				string[] tempText = temp.Split("#"[0]);
				for(int x=1; x<tempText.Length; x++){
					pc+=int.Parse(tempText[x]);
					ListAdd(i,int.Parse(tempText[x]), x-1, false);
				}
				casWave[i] = int.Parse(tempText[0])/pc;
				ListAdd(i,0,0,true);
			}
			break;
		case 74:
			pos = new Vector2[4];
			list = new List<List<int>>();
			pos[0] = new Vector2(160f,104.5f);
			pos[1] = new Vector2(160f,104.5f);
			pos[2] = new Vector2(140f,110f);
			pos[3] = new Vector2(182f,110f);
			if(TextData.waveIsland74==null)
				return;
			pocetWave = TextData.waveIsland74.Length - 2;
			casWave = new float[pocetWave];
			for(int i=0; i<TextData.waveIsland74.Length-2; i++){
				string temp;
				int pc=0;
				temp = TextData.waveIsland74[i+1];
				string[] tempText = temp.Split("#"[0]);
				for(int x=1; x<tempText.Length; x++){
					pc+=int.Parse(tempText[x]);
					ListAdd(i,int.Parse(tempText[x]), x-1, false);
				}
				casWave[i] = int.Parse(tempText[0])/pc;
				ListAdd(i,0,0,true);
			}
			break;
		default:
			enabled = false;
			break;
		}
	}

	void Update(){
		// Nothing advances while the map generates, or while the game is paused or not playing.
		if(GameInitializer.generatingMap || !GameManager.mpl)
			return;
		if(GameState.IsPause || !GameState.IsPlaying){
			return;
		}
		// Play time stops accumulating once the tower has no HP left.
		if(towerHP>0){
			totalTime+=Time.deltaTime;
		}
		if(!wave){
			// Between waves cas runs up to 50, or 60 once waveId passes 20. In the last five
			// seconds a countdown shows, e.g. cas 45.2 with limit 50 gives "5 !".
			if(cas<(waveId>20 ? 60 : 50) && !posledny){
				cas+=Time.deltaTime;
				if(cas>(waveId>20 ? 55 : 45) && (int)cas!=cas2){
					if(zvuk){
						GameObject temp = (GameObject)Instantiate(ohlasovac);
						// waveId still holds the previous wave here, so waveId+2 is the upcoming
						// wave's number; multiples of 10 get the boss announcement.
						if((waveId+2)%10==0){
							temp.GetComponent<UpdateText>().UpdateName(GetName.GetText("bossWave"));
							Sound.Play(Sound.clip[142], 1f);
						}else{
							temp.GetComponent<UpdateText>().UpdateName(GetName.GetText("incoming")+" "+(waveId+2));
							FindObjectOfType<musicGame>().SetBossMusic(false);
							Sound.Play(Sound.clip[143],"incoming", 1f);
							if(GameManager.language == 0){
								prehraj1 = true;
							}
						}
						zvuk = false;
					}
					GetComponentInChildren<UpdateText>().UpdateName((int)((waveId>20 ? 60 : 50)-cas+1)+" !");
					cas2 = (int)cas;
				}
			}else if(cas>0f){
				wave=true;
				// waveId never passes the last wave index; boss music switches on for wave numbers
				// 10, 20 and so on.
				if(waveId < pocetWave-1){
					waveId++;
					if((waveId+1)%10 == 0)
						FindObjectOfType<musicGame>().SetBossMusic(true);
					GetComponentInChildren<UpdateText>().UpdateName("wave"," : "+(waveId+1), true);
				}
				zvuk = true;
				cas=0;
			}
		}
		if(wave){
			// Each interval spawns one random remaining enemy at a random spawn point and removes
			// it, so every entry spawns once. An empty list ends the wave and restarts the
			// countdown.
			if(casSpawn<casWave[waveId]){
				casSpawn+=Time.deltaTime;
			}
			else{
				int randomEnemy;
				int randomPos;
				randomPos = UnityEngine.Random.Range(0, pos.Length);
				if(list.Count>0 && list[waveId].Count>0){
					randomEnemy = UnityEngine.Random.Range(0, list[waveId].Count);
					int x = list[waveId][randomEnemy];
					Spawn(x, randomPos);
					list[waveId].RemoveAt(randomEnemy);
					casSpawn=0;
				}else{
					wave=false;
					// Ending the final wave sets posledny, which CheckBoss needs for a win.
					if(waveId==pocetWave-1)
						posledny=true;
				}
			}
		}
		// Waits until no object tagged "incoming" remains, then plays a clip picked from the
		// upcoming wave number n = waveId+2. Below 21 it is clip 143+n, so wave 5 uses 148.
		// Otherwise clip 161+n/10 plays first and prehraj2 queues clip 143+n%10, so wave 23 plays
		// 163 then 146.
		if(prehraj1){
			if(!GameObject.FindGameObjectWithTag("incoming")){
				if(waveId+2<21){
					Sound.Play(Sound.clip[waveId+145], "waveSound", 1f);
				}else{
					Sound.Play(Sound.clip[163+(waveId+2)/10-2], "waveSound", 1f);
					prehraj2 = true;
				}
				prehraj1 = false;
			}
		}
		if(prehraj2){
			if(!GameObject.FindGameObjectWithTag("waveSound")){
				Sound.Play(Sound.clip[145+(waveId+2)%10-2], 1f);
				prehraj2 = false;
			}
		}
	}
	
	/// <summary>
	/// Every enemy spawns 2 units above GetHigherEmptyY at the chosen point and gets a MojaCesta
	/// named from island and point, e.g. "Cesta732" for island 73, point 2. Ids 7, 11, 13, 14 and
	/// 15 also carry a child "Sledovac" tagged "hlava".
	/// </summary>
	public void Spawn(int id, int posId){
		if(id==7 || id==11 || id==13 || id==14 || id==15){
			GameObject carrier2 = new GameObject("Sledovac");
			carrier2.transform.tag="hlava";
			carrier2.transform.position = new Vector3(pos[posId].x,Map.instance.GetHigherEmptyY((int)pos[posId].x, 0, (int)pos[posId].y)+2f,pos[posId].y);
			
			GameObject temp = (GameObject)Instantiate(enemies[id],new Vector3(pos[posId].x,Map.instance.GetHigherEmptyY((int)pos[posId].x, 0, (int)pos[posId].y)+2f,pos[posId].y),Quaternion.identity);
			temp.transform.name = enemies[id].transform.name;
			carrier2.transform.parent = temp.transform;
			temp.AddComponent<MojaCesta>().cesta = "Cesta"+GameManager.GetIslandID()+posId;
			carrier2.AddComponent<Sledovac>();
		}else{
			GameObject temp = (GameObject)Instantiate(enemies[id],new Vector3(pos[posId].x,Map.instance.GetHigherEmptyY((int)pos[posId].x, 0, (int)pos[posId].y)+2f,pos[posId].y),Quaternion.identity);
			temp.transform.name = enemies[id].transform.name;
			temp.AddComponent<MojaCesta>().cesta = "Cesta"+GameManager.GetIslandID()+posId;
		}
		
	}

	/// <summary>
	/// Builds a wave in tempList: a new listId clears it, pocet copies of id are appended, and
	/// zapis stores a copy in list. Waves must be committed in order so that list index matches
	/// wave index; "60#2#1" yields [0, 0, 1].
	/// </summary>
	public void ListAdd(int listId, int pocet, int id, bool zapis){
		if(oldListId!=listId){
			tempList.Clear();
			oldListId = listId;
		}
		if(zapis){
			list.Add(new List<int>(tempList));
		}
		for(int x=0; x<pocet; x++){
			tempList.Add(id);
		}
	}

	/// <summary>
	/// Sums both GetKills counts over all Stats and raises the stored best wave when waveId beats
	/// it, adding the record text. It then saves the '#'-joined string that TDStatistics parses.
	/// </summary>
	public void End(){
		int zabite=0;
		int zabite2=0;
		string rekord = "";
		stats = FindObjectsOfType(typeof(Stats)) as Stats[];
		foreach(Stats a in stats){
			zabite+=a.GetKills(true);
		}
		foreach(Stats a in stats){
			zabite2+=a.GetKills(false);
		}
		if(Prefs.GetInt("TDWave"+GameManager.GetIslandID(), 0)<waveId){
			Prefs.SetInt("TDWave"+GameManager.GetIslandID(), waveId);
			rekord = GetName.GetText("record");
		}
		Prefs.SetString("TowerDefence"+GameManager.GetIslandID(), Skin.gp+"#"+zabite+"#"+Skin.tv+"#"+zabite2+"#"+totalTime+"#"+waveId+"#"+rekord);

	}

	public void CallCheck(){
		// Each call starts its own delayed check.
		StartCoroutine(CheckBoss());
	}
	
	/// <summary>
	/// After one second, declares a win only if the last wave has ended, towerHP is positive and no
	/// trader0, trader3 or SpiderMother objects remain. waveId then becomes 50, which End stores if
	/// it runs afterwards.
	/// </summary>
	IEnumerator CheckBoss(){
		yield return new WaitForSeconds(1f);
		if(posledny && GameObject.FindGameObjectsWithTag("trader0").Length==0 && GameObject.FindGameObjectsWithTag("trader3").Length==0 && GameObject.FindGameObjectsWithTag("SpiderMother").Length==0 && TowerDefenceGenerator.towerHP>0){
			GetComponentInChildren<UpdateText>().UpdateName("youwin", true);
			waveId = 50;
			stats = FindObjectsOfType(typeof(Stats)) as Stats[];
			foreach(Stats a in stats){
				a.YouWinTowerDefence();
			}
		}
	}
}
