/*
 * Builds the tower defence result panel from the '#'-separated string that End in
 * TowerDefenceGenerator saves, but only when prechod was set. It then fills the five wave record
 * labels. TimeSpanToTimeString formats the saved play time.
 */
using UnityEngine;

public class TDStatistics : MonoBehaviour {

	public GameObject GOText;
	public static bool prechod = false;
	string AllText;
	string text = "";
	public static bool jeRecord = false;

	void Awake(){
		jeRecord = false;
		if(prechod){
			string yyy;
			AllText = Prefs.GetString("TowerDefence"+GameManager.GetIslandID());
			// Fields are two skin and GetKills pairs, total time, last wave index and the record
			// text, which is empty unless a new best was saved.
			string[] lol = AllText.Split("#"[0]);
			// Drops the first digit of the next island ID, so island 72 looks up "towerdefense3".
			yyy = GetName.GetBtn("towerdefense"+(GameManager.GetIslandID()+1).ToString().Substring(1));
			text = yyy;
			text+="\n\n";
			yyy = GetName.GetBtn("skin"+lol[0]);
			text += yyy;
			text+=" :  ";
			text+=lol[1];
			text+="\n";
			yyy = GetName.GetBtn("skin"+lol[2]);
			text += yyy;
			text+=" :  ";
			text+=lol[3];
			text+="\n"+GetName.GetText("totalTime")+" :  ";
			// Seconds are scaled by 10 here and by 100 below, giving milliseconds: 75.3 s becomes
			// 75300 ms and prints "01:15.3".
			text+=TimeSpanToTimeString(10f*float.Parse(lol[4]));
			text+="\n"+GetName.GetText("maxWave")+" :  ";
			text+=lol[5];
			text+="\n\n";
			text+=lol[6];
			if(lol[6]!=string.Empty)
				jeRecord = true;
			GameObject temp = (GameObject)Instantiate(GOText, new Vector3(0.5f,0f,0f), Quaternion.identity);
			temp.transform.GetChild(2).GetComponent<GUIText>().text = text;
		}
		// Cleared so the panel appears only on the load right after prechod is set.
		prechod = false;
		for(int x=0; x<5; x++){
			// Reads keys TDWave70 to TDWave74, the same keys End writes; stored values of 0 or 1
			// leave the label empty.
			if(Prefs.GetInt("TDWave7"+x, 0)>1){
				GameObject.Find("record7"+x).GetComponent<UpdateText>().UpdateName(GetName.GetText("recordText")+Prefs.GetInt("TDWave7"+x));
			}else{
				GameObject.Find("record7"+x).GetComponent<UpdateText>().UpdateName(string.Empty);
			}
		}
	}

	public string TimeSpanToTimeString(double uts)
	{
		System.TimeSpan t = System.TimeSpan.FromMilliseconds(uts*100);
		
		//format each time string separately
		string t_days = t.Days.ToString();
		string t_hours = t.Hours.ToString();
		string t_minutes = t.Minutes.ToString();
		string t_seconds = t.Seconds.ToString();
		string t_deciSeconds = ((int)(t.Milliseconds/100)).ToString();
		
		//pad the time strings with leading zeros (days to 3 characters, the rest to 2)
		if (t_days.Length < 2) {
			t_days = "00" + t_days;
		}else if(t_days.Length < 3){
			t_days = "0" + t_days;
		}
		if (t_hours.Length < 2) {
			t_hours = "0" + t_hours;
		}
		if (t_minutes.Length < 2) {
			t_minutes = "0" + t_minutes;
		}
		if (t_seconds.Length < 2) {
			t_seconds = "0" + t_seconds;
		}
		
		//create and return final time string in format 'ddd.hh:mm:ss.d', leaving out leading zero units
		if(t.Days == 0){
			if(t.Hours == 0){
				if(t.Minutes == 0){
					return t_seconds + "." + t_deciSeconds;
				}else{
					return t_minutes + ":" + t_seconds + "." + t_deciSeconds;
				}
			}else{
				return t_hours + ":" + t_minutes + ":" + t_seconds + "." + t_deciSeconds;
			}
		}else{
			return t_days + "." + t_hours + ":" + t_minutes + ":" + t_seconds + "." + t_deciSeconds;
		}
	}
}
