/*
 * Keeps a minute-of-day value in step with the scene's TenkokuModule sky clock and runs
 * time-triggered game rules from it. Start finds the module, and in the Game level restores the
 * saved day, time and weather. StartWeather later decides whether the clock runs. Each UpdateTime
 * call copies hour and minute into the static cas, refreshes the on-screen labels, then calls
 * UpdateWorld, which spawns bosses and mobs and toggles enemy spawning at set minutes. Update lets
 * cheat keys shift the clock directly.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CinematicEffects;
using System.Collections.Generic;
using Tenkoku.Core;
using DG.Tweening;

public class DayNight : MonoBehaviour
{
    public UpdateText dayT;
    public UpdateText hourT;
    public UpdateText minT;
    /// <summary>
    /// Minutes since midnight (hour * 60 + minute), static so every instance and the Cas property
    /// share it.
    /// </summary>
    private static float cas;
	public GameObject trader;
    public GUISkin skin;
	/// <summary>
	/// Arms the 20:00 enemy reset; cleared once the reset runs, re-armed between minutes 270 and
	/// 390.
	/// </summary>
	private bool cigan = true;
	public static TenkokuModule tenkokuModule;
	private bool survival;
	private bool generating;
	private int island;
	private HintManager hint_manager;
	private GameObject mainCam;
	private float[] array = new float[4];

    public static float Cas
    {
        get
        {
            return cas;
        }

        set
        {
            // Writing 390 sets the module to hour 6, minute 30; tenkokuModule must already be
            // assigned by Start or the property access throws.
            cas = value;
            tenkokuModule.currentMinute = (int)(cas % 60);
            tenkokuModule.currentHour = (int)(cas / 60);
        }
    }

	void Start () {
		instance = this;
		tenkokuModule = (TenkokuModule)FindObjectOfType (typeof(TenkokuModule));
		if(Application.loadedLevelName == "Game")
		{
			mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
			bloomInstance = mainCam.GetComponent<Bloom> ();
			// Each saved value is read from the key ending in T first, falling back to the key
			// without T, then to a default (day 1, defaulTime, defaulWeather).
			TenkokuWeatherControl.instance.SetTenkokuDay (Prefs.GetInt ("DaySlotT" + GameManager.slot, Prefs.GetInt ("DaySlot" + GameManager.slot, 1)));
			TenkokuWeatherControl.instance.SetTenkokuTime (Prefs.GetString ("Time" + (GameManager.survival ? "Survival" : "Creative") + "SlotT" + GameManager.slot, Prefs.GetString ("Time" + (GameManager.survival ? "Survival" : "Creative") + "Slot" + GameManager.slot, "50#6")));
			TenkokuWeatherControl.instance.SetTenkokuWeather (Prefs.GetString ("Weather" + (GameManager.survival ? "Survival" : "Creative") + "SlotT" + GameManager.slot, Prefs.GetString ("Weather" + (GameManager.survival ? "Survival" : "Creative") + "Slot" + GameManager.slot, "NormalWeather")));
			hint_manager = FindObjectOfType<HintManager> ();
			tenkokuModule.gameObject.transform.rotation = Quaternion.identity;
			trader.GetComponent<Trader>().Vylosuj();
		}
		// Runs in every level, unlike the block above.
		island = GameManager.GetIslandID();
	}

	private int lastSendMinute = -1;
    private void UpdateWorld()
    {
		// Skips all rules while the map is generating or while the game is paused during play.
		if (GameInitializer.generatingMap || (GameState.IsPause && GameState.IsPlaying))
			return;
		// At 00:00 in survival with GameManager.mpl false, calls Vylosuj on the trader and, on
		// island 6, respawns a missing SpiderMother.
		if (GameManager.survival && !GameManager.mpl && tenkokuModule.currentHour == 0 && tenkokuModule.currentMinute == 0) {
			trader.GetComponent<Trader> ().Vylosuj ();
			if (island == 6 && GameObject.FindGameObjectWithTag ("SpiderMother") == null) {
				FindObjectOfType<SpiderMotherGenerator> ().SpawnRandomPosition ();
				GameObject[] mobi = GameObject.FindGameObjectsWithTag ("mob");
				int pocetMlad = 0;
				foreach (var g in mobi) {
					if (g.name == "Small Spider") {
						pocetMlad++;
					}
				}
				Vector3 pozic = GameObject.FindWithTag ("SpiderMother").transform.position;
				// Tops the Small Spider count up to five: with 2 present, Spawn(3, ...) runs 3
				// times; with five or more, not at all.
				for (int i = 0; i < 5 - pocetMlad; i++) {
					FindObjectOfType<MobGenerator> ().Spawn (3, true, pozic, false);
				}
			}
		}
		if (GameManager.survival)
        {
			// Minutes 360 and 1080 are 06:00 and 18:00. The test compares whole minutes, so
			// repeated calls within that minute pass again; the tag lookup keeps a second mother
			// from spawning.
			if ((int)cas == 360 || (int)cas == 1080)
            {
				if (island == 6 && !GameInitializer.generatingMap && GameObject.FindGameObjectWithTag ("SpiderMother") == null)
                {
					FindObjectOfType<SpiderMotherGenerator> ().SpawnRandomPosition ();
					GameObject[] mobi = GameObject.FindGameObjectsWithTag ("mob");
					int pocetMlad = 0;
					foreach (var g in mobi) {
						if (g.name == "Small Spider") {
							pocetMlad++;
						}
					}
					Vector3 pozic = GameObject.FindWithTag ("SpiderMother").transform.position;
					for (int i = 0; i < 5 - pocetMlad; i++) {
						FindObjectOfType<MobGenerator> ().Spawn (3, true, pozic, false);
					}
				}
			}
		}
		if (GameManager.survival)
        {
			if ((int)cas == 360 || (int)cas == 1080)
            {
				if (island == 28 && !GameInitializer.generatingMap && GameObject.FindGameObjectWithTag ("ScorpionMother") == null) {
					FindObjectOfType<ScorpionMotherGenerator>().Spawn(new Vector3(UnityEngine.Random.Range(130, 170), 0, UnityEngine.Random.Range(125, 125)));
				}
			}
		}
		if (GameManager.survival && (int)cas == 1080 && island == 47 && !GameInitializer.generatingMap)
        {
			// Spawns when no BigCrab exists, or when the one found carries the mojaOpica tag.
			if (GameObject.Find ("BigCrab") == null || (GameObject.Find ("BigCrab") != null && GameObject.Find ("BigCrab").transform.tag == "mojaOpica")) {
				FindObjectOfType<MobGenerator> ().Spawn (12, true);
			}
		}
		// From 04:30 to 20:00, exclusive, enemy spawning is off. Outside that window it is
		// switched on, except on island 49. Hint 7 is shown at 19:00.
		if (cas > 270 && cas < 1200 )
		{
			if((int)cas == 1140)
			{
				hint_manager.ShowHint(7);
			}
			if (EnemyGenerator.canspawn){
				EnemyGenerator.canspawn=false;
			}
		}
		else if (island != 49)
		{
			EnemyGenerator.canspawn=true;
		}
		// At 20:00 this runs once. It deletes both per-sector keys for every cell of the sector
		// grid, zeroes EnemyGenerator.pocet and enables the generator, then clears cigan so later
		// calls in the same minute skip it.
		if ((int)cas == 1200 && cigan && island != 49)
		{
			for (int i = 0; i < GameManager.sector.GetLength(0); i++)
			{
				for (int j = 0; j < GameManager.sector.GetLength(1); j++)
				{
					Prefs.DeleteKey("PocetKanibalov" + i.ToString() + j.ToString());
					Prefs.DeleteKey("PocetKanibalovT" + i.ToString() + j.ToString());
				}
			}
			EnemyGenerator.pocet = 0;
			FindObjectOfType<EnemyGenerator>().enabled = true;
			cigan = false;
		}
		else
			if (cas > 270 && cas < 390 && !cigan)
			{
				cigan = true;
			}
	}

	public void UpdateTime()
	{
			// cas must be refreshed here, before UpdateWorld, because all of its checks read it.
			cas = tenkokuModule.currentHour * 60 + tenkokuModule.currentMinute;

			rainIntesity = tenkokuModule.weather_RainAmt;
			ShowTimeString ();
			UpdateWorld ();

	}

	public static float rainIntesity = 0;
	void ShowTimeString ()
	{
		// D2 pads to two digits, so hour 7 shows as 07.
		string h = string.Format ("{0:D2}", tenkokuModule.currentHour);
		string m = string.Format ("{0:D2}", tenkokuModule.currentMinute);
		if (GameManager.survival && !GameManager.mpl)
			dayT.UpdateName (GetName.GetText ("day") + " " + tenkokuModule.currentDay);
		hourT.UpdateName(h);
		minT.UpdateName(m);
	}

    public float GetTime ()
	{
		// Reads the module directly, so the result can differ from cas until the next UpdateTime.
		return tenkokuModule.currentHour * 60 + tenkokuModule.currentMinute;
	}
	public int GetDays ()
	{
		return tenkokuModule.currentDay;
	}

	public static IEnumerator StartWeather()
	{
		// Survival sets timeCompression to 60 so the clock advances. Creative sets 0, freezing it,
		// and applies time, bloom and fog from the current time once.
		yield return new WaitForSeconds (0.1f);
		Debug.Log ("startujem pocasie teraz ");
		if (GameManager.survival) {
			tenkokuModule.timeCompression = 60;
		} else {
			tenkokuModule.timeCompression = 0;
			TenkokuWeatherControl.instance.UpdateTimeFromTenkoku ();
			TenkokuWeatherControl.instance.UpdateBloomByDayTime ();
			TenkokuWeatherControl.instance.UpdateFogByDayTime ();
		}
		GameObject pleasWait = GameObject.Find ("pleasewait");
		if (pleasWait) {
			pleasWait.SetActive (false);
		}
		GameObject uiCamera = GameObject.Find ("CameraUI");
		if (uiCamera) {
			uiCamera.GetComponent<Camera> ().cullingMask = Options1.instance.GUIOn ? 32 : 0;
		}
		// Pauses when the cursor is visible and not locked.
		if (Cursor.visible && !Screen.lockCursor) {
			GameState.instance.Pause ();
		}
	}


    private float holdPlus;
    private float holdMinus;
	public static DayNight instance;
	public Bloom bloomInstance;
	public const string defaulTime = "50#6";
	public const string defaulWeather = "NormalWeather";
	private void Update()
    {
            // With cheats active, a keypad plus or minus tap released within two seconds shifts
            // the clock by two minutes. Holding longer moves currentSecond by 80 * 60 * deltaTime
            // per frame instead, about 80 game minutes per real second (80 seconds per frame at 60
            // fps). Releasing after a long hold adds nothing, since the hold time is over two.
            if (CheatsButton.cheatsActive)
            {
                // Key down restarts the hold timer, so each press is timed on its own.
                if (Input.GetKeyDown(KeyCode.KeypadPlus))
                    holdPlus = 0;
                if (Input.GetKeyDown(KeyCode.KeypadMinus))
                    holdMinus = 0;
                if (Input.GetKeyUp(KeyCode.KeypadPlus) && holdPlus <= 2)
                    tenkokuModule.currentMinute += 2;
                if (Input.GetKeyUp(KeyCode.KeypadMinus) && holdMinus <= 2)
                    tenkokuModule.currentMinute -= 2;
                if (Input.GetKey(KeyCode.KeypadPlus))
                {
                    if (holdPlus > 2)
                        tenkokuModule.currentSecond += (int)(80 * 60 * Time.deltaTime);
                    else
                        holdPlus += Time.deltaTime;
                }
                if (Input.GetKey(KeyCode.KeypadMinus))
                {
                    if (holdMinus > 2)
                        tenkokuModule.currentSecond -= (int)(80 * 60 * Time.deltaTime);
                    else
                        holdMinus += Time.deltaTime;
                }
            }
        
    }
    }
