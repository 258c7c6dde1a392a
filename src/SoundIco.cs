/*
 * Maps a three-state setting onto Sound's flags: 0 turns sound and music off, 1 turns both on, and
 * 2 keeps effects but mutes music.
 */
using UnityEngine;

public class SoundIco : MonoBehaviour
{
    public static int id = 1;

    void Start()
    {
        SetIco(true);
    }

    /// <summary>
    /// With ft true, the stored SoundId is reread with a default of 1. With ft false, the state
    /// advances through the cycle 1, 2, 0, 1.
    /// </summary>
    public static void SetIco(bool ft)
    {
        if (ft)
           id = Prefs.GetInt("SoundId", 1);
        else
        {
            id += 1;
            if (id > 2) id = 0;
        }

        if (id == 0)
        {
            Sound.sound_on = Sound.music_on = false;
        }
        else if (id == 1)
        {
            Sound.sound_on = Sound.music_on = true;
        }
        else
        {
            Sound.sound_on = true;
            Sound.music_on = false;
        }
    }
}
