/*
 * Keeps one persistent menu music source. The first instance clones the template as music_gp and
 * keeps it across scene loads, and every instance sets its volume from Options1 at once and on
 * each UpdateMusicEvent.
 */
using UnityEngine;

public class musicMenu : MonoBehaviour {
    public AudioSource audio;
    public static AudioSource asgp;

    void Awake()
    {
        Options1.UpdateMusicEvent += UpdateMusic;

        if (asgp == null)
        {
            asgp = (AudioSource)Instantiate(audio);
            asgp.transform.name = "music_gp";
            DontDestroyOnLoad(asgp);
        }
        UpdateMusic();
    }

    void OnDestroy()
    {
        Options1.UpdateMusicEvent -= UpdateMusic;
    }

    public void UpdateMusic()
    {
        asgp.volume = Options1.instance.mute ? 0 : Options1.instance.MusicSound;
    }
}
