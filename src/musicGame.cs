/*
 * Chooses and plays in-game music on its own AudioSource in place of the menu music. On the first
 * frame after map generation, it destroys music_gp, creates gamemusic_gp, starts a track from the
 * saved time and, in survival, reads stored per-island markers. Later frames pick a track from the
 * island, the DayNight time, rain and several AI flags, and restart playback only on a mismatch or
 * when it has stopped. actsng records the playing index, and the volume follows Options1 through
 * UpdateMusicEvent.
 */
using UnityEngine;

public class musicGame : MonoBehaviour
{
    /// <summary>
    /// actsng is the clip index of the current track. It is -1 before any track plays, which counts
    /// as below 1 in the generic rule.
    /// </summary>
    private int actsng = -1;
    private bool ft = true;
    private bool villagers, villagers16, villagers18, villagers24, villagers44, villagers47, villagers48, villagers49;
    private int islandID;
    public AudioSource audio;
    public static AudioSource asgp;
    /// <summary>
    /// Needs at least 22 clips, because index 21 is played.
    /// </summary>
    public AudioClip[] clip;
    public static bool vidiMa;
    private DayNight dayNight;
    private float musicVolumeMult = 1;

    void Awake()
    {
        dayNight = FindObjectOfType<DayNight>();
        vidiMa = false;
        // The handler is removed again in OnDestroy, so the event never calls a destroyed
        // instance.
        Options1.UpdateMusicEvent += UpdateMusic;
    }

    void Update()
    {
        if (GameInitializer.generatingMap) return;

        if (ft)
        {
            ft = false;
            // The persistent menu music object is removed by name before this scene's source is
            // created.
            Destroy(GameObject.Find("music_gp"));
            asgp = (AudioSource)Instantiate(audio);
            asgp.transform.name = "gamemusic_gp";
            // The saved time is two numbers separated by '#', stored per mode and slot, and m is
            // second × 60 + first. The default "20#8" gives 8 × 60 + 20 = 500, which lies inside
            // the 360–1110 window and selects track 0.
            string[] ar = Prefs.GetString("Time" + (GameManager.survival ? "Survival" : "Creative") + "SlotT" + GameManager.slot, "20#8").Split('#');
            float m = int.Parse(ar[1]) * 60 + int.Parse(ar[0]);

            islandID = GameManager.GetIslandID();
            if (Sound.music_on) Play(m);

            if (GameManager.survival)
            {
                // Each flag is true when the stored value equals the marker string. The value is
                // read from the key ending in SlotT, with the key ending in Slot as the fallback.
                // A set flag turns off that island's special pair of tracks.
                if (islandID == 8)
                    villagers = Prefs.GetString("VillagerSlotT" + GameManager.slot, Prefs.GetString("VillagerSlot" + GameManager.slot, string.Empty)) == "vyhubeny";
                else if (islandID == 16)
                    villagers16 = Prefs.GetString("Trader15sSlotT" + GameManager.slot, Prefs.GetString("Trader15sSlot" + GameManager.slot, string.Empty)) == "vyhubeny";
                else if (islandID == 18)
                    villagers18 = Prefs.GetString("Trader18sSlotT" + GameManager.slot, Prefs.GetString("Trader18sSlot" + GameManager.slot, string.Empty)) == "vyhubeny";
                else if (islandID == 24)
                    villagers24 = Prefs.GetString("Villager24sSlotT" + GameManager.slot, Prefs.GetString("Villager24sSlot" + GameManager.slot, string.Empty)) == "vyhubeny";
                else if (islandID == 44 || islandID == 45)
                    villagers44 = Prefs.GetString("AztecSlotT" + GameManager.slot, Prefs.GetString("AztecSlotT" + GameManager.slot, string.Empty)) == "vyhubeny";
                else if (islandID == 47)
                    villagers47 = Prefs.GetString("AztecSlotT" + GameManager.slot, Prefs.GetString("AztecSlotT" + GameManager.slot, string.Empty)) == "vyhubeny";
                else if (islandID == 48)
                    villagers48 = Prefs.GetString("MobsSlotT" + GameManager.slot, Prefs.GetString("MobsSlot" + GameManager.slot, string.Empty)) == "vyhubeny";
                else if (islandID == 49)
                    villagers49 = Prefs.GetString("Trader18sSlotT" + GameManager.slot, Prefs.GetString("Trader18sSlot" + GameManager.slot, string.Empty)) == "vyhubeny";
            }
        }
        else
        {
            if (Sound.music_on)
            {
                float f = dayNight.GetTime(); //cas

                if (GameManager.survival)
                {
                    if (islandID == 8 && !villagers)
                    {
                        // && binds tighter than ||. The track switches to 4 when the flag is set
                        // and 4 is not playing, to 3 when the flag is clear and 3 is not playing,
                        // or restarts whenever playback has stopped. For example, actsng 3 with
                        // the flag turning true switches to 4.
                        if (actsng != 4 && VillagerAI.Utok || actsng != 3 && !VillagerAI.Utok || !asgp.isPlaying)
                        {
                            if (VillagerAI.Utok) Play(4);
                            else Play(3);
                        }
                    }
                    else if (islandID == 16 && !villagers16)
                    {
                        // Islands 16, 18, 24, 44/45 and 47 repeat this pattern with their own
                        // track pairs and flags.
                        if (actsng != 8 && TraderAI16.Utok || actsng != 7 && !TraderAI16.Utok || !asgp.isPlaying)
                        {
                            if (TraderAI16.Utok) Play(8);
                            else Play(7);
                        }
                    }
                    else if (islandID == 18 && !villagers18)
                    {
                        if (actsng != 10 && TraderAI18.Utok || actsng != 9 && !TraderAI18.Utok || !asgp.isPlaying)
                        {
                            if (TraderAI18.Utok) Play(10);
                            else Play(9);
                        }
                    }
                    else if (islandID == 24 && !villagers24)
                    {
                        if (actsng != 12 && VillagerOAI.utok || actsng != 11 && !VillagerOAI.utok || !asgp.isPlaying)
                        {
                            if (VillagerOAI.utok) Play(12);
                            else Play(11);
                        }
                    }
                    else if ((islandID == 44 || islandID == 45) && !villagers44)
                    {
                        if (actsng != 14 && AztecAI.Utok || actsng != 13 && !AztecAI.Utok || !asgp.isPlaying)
                        {
                            if (AztecAI.Utok) Play(14);
                            else Play(13);
                        }
                    }
                    else if (islandID == 47 && !villagers47)
                    {
                        if (actsng != 16 && AztecAI.Utok2 || actsng != 15 && !AztecAI.Utok2 || !asgp.isPlaying)
                        {
                            if (AztecAI.Utok2) Play(16);
                            else Play(15);
                        }
                    }
                    else if (islandID == 48 && !villagers48)
                    {
                        // Island 48 reaches this branch only while its flag is clear. Once the
                        // flag is set, it falls through to the rain branch.
                        if (!asgp.isPlaying || actsng != 21) Play(21);
                    }
                    else if (f > 360f && f < 1110f && (islandID == 20 || islandID == 24 || islandID == 25 || islandID == 43))
                    {
                        if (!asgp.isPlaying || actsng != 6) Play(6);
                    }
                    else if (islandID == 0 || islandID == 48 || islandID == 50)
                    {
                        // Rain selects 20 and dry weather the island's own track. Playback
                        // restarts only on a mismatch or when it has stopped.
                        if (!asgp.isPlaying || !WeatherStructure.isRaining && actsng != 17 || (WeatherStructure.isRaining && actsng != 20))
                            Play(WeatherStructure.isRaining ? 20 : 17);
                    }
                    else if (islandID == 51)
                    {
                        if (!asgp.isPlaying || !WeatherStructure.isRaining && actsng != 18 || (WeatherStructure.isRaining && actsng != 20))
                            Play(WeatherStructure.isRaining ? 20 : 18);
                    }
                    else if (islandID == 52)
                    {
                        if (!asgp.isPlaying || !WeatherStructure.isRaining && actsng != 19 || (WeatherStructure.isRaining && actsng != 20))
                            Play(WeatherStructure.isRaining ? 20 : 19);
                    }
                    else if (!asgp.isPlaying || ((actsng != 5 && vidiMa || actsng < 1) && (f < 360f || f > 1110f) || actsng != 0 && (f > 360f && f < 1110f)))
                        Play(f);
                }
                else if (!asgp.isPlaying || (actsng != 0 && (f > 360f && f < 1110f)))
                    Play(f);
            }
        }
    }

    /// <summary>
    /// Track 2 plays at half the music volume, and every other id plays at full volume.
    /// </summary>
    void Play(int id)
    {
        actsng = id;
        if (id != 2) 
            musicVolumeMult = 1;
        else
            musicVolumeMult = 0.5f;
        asgp.clip = clip[actsng];
        asgp.Play();
        UpdateMusic();
    }

    /// <summary>
    /// Inside the window this picks 0, otherwise 5 when vidiMa is set, otherwise Random.Range(1,
    /// 3), whose exclusive top gives 1 or 2. musicVolumeMult keeps whatever the last Play(int) set,
    /// starting at 1.
    /// </summary>
    void Play(float time)
    {
        if (time > 360f && time < 1110f)
            actsng = 0;
        else if (vidiMa)
            actsng = 5;
        else
            actsng = Random.Range(1, 3);

        asgp.clip = clip[actsng];
        asgp.Play();
        UpdateMusic();
    }

    public void SetBossMusic(bool on)
    {
    }

    public void UpdateMusic()
    {
        // Mute gives 0. Otherwise the music level is scaled by the track multiplier, so 0.8 × 0.5
        // = 0.4 for track 2.
        asgp.volume = Options1.instance.mute ? 0 : musicVolumeMult * Options1.instance.MusicSound;
    }

    void OnDestroy()
    {
        Options1.UpdateMusicEvent -= UpdateMusic;
    }
}
