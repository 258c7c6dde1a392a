/*
 * Plays sound effects by cloning a shared AudioSource template. The first Sound component to start
 * instantiates the inspector's _audio as that template, keeps it across scene loads and loads
 * every named clip into the static clip array. Every Play overload then instantiates a copy of the
 * template, configures it and starts it. The 2D overloads pick a branch by the LISTENER value, and
 * the 3D overloads attach the copy to a target or place it at a position. The static sound_on
 * flag, set elsewhere, gates every final Play, and pitch scales most copies.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
    /// <summary>
    /// ALL is 2, which passes both listener tests in the 2D overloads.
    /// </summary>
    public enum LISTENER
    {
        GP = 0,
        TV = 1,
        ALL = 2,
        // Names the split-screen callers use for the same two listeners.
        GAMEPAD = GP, Main = GP, L = GP, PLAYER = GP, PC = TV, Second = TV, R = TV,
    }
    /// <summary>
    /// _audio is the inspector template, and audio is its static clone that every Play copies.
    /// audio is null until some Sound component has started, so Play must not be called before
    /// then.
    /// </summary>
    public AudioSource _audio;
    public string[] _clipNames;
    public static AudioSource audio;
    public static AudioClip[] clip;
    /// <summary>
    /// Global pitch for new instances. Any Sound component that starts resets it to 1.
    /// </summary>
    public static float pitch;
    public static float pitchtv;
    public static bool sound_on = true;
    public static bool music_on = true;

    void Start()
    {
        // This runs on every Start, so a new scene's Sound component restores normal pitch even
        // though the template is kept.
        pitch = 1;
        pitchtv = 1;
        // Only the first Sound to start builds the template and the clip table. Later components
        // reuse the static copies, and their own _clipNames is ignored.
        if (audio == null)
        {
            audio = Instantiate(_audio);
            audio.transform.name = "sound_as";
            // The template survives scene loads, so the static reference stays valid.
            DontDestroyOnLoad(audio);
            // clip[i] matches _clipNames[i], so the order of the name list decides indexes such as
            // clip[30].
            clip = new AudioClip[_clipNames.Length];
			print("LOAD SFX");
            for (int i = 0; i < _clipNames.Length; i++)
            {
                // For any language other than ANG, the code first tries "sfx/" + language + "_" +
                // name and falls back to "sfx/" + name. For example, the name step tries the
                // language-prefixed asset and then sfx/step. An entry stays null if neither asset
                // exists.
                if (GameManager.language != GameManager.LANGUAGE.ANG)
                {
					clip[i] = Resources.Load("sfx/" + GameManager.language + "_" + _clipNames[i], typeof(AudioClip)) as AudioClip;
					if(clip[i] == null)
						clip[i] = Resources.Load("sfx/" + _clipNames[i], typeof(AudioClip)) as AudioClip;
                }
                else
                    clip[i] = Resources.Load("sfx/" + _clipNames[i], typeof(AudioClip)) as AudioClip;
            }
        }
    }
    /// <summary>
    /// The shorter overloads fill in the defaults (tag Untagged, volume 1, listener GP) and forward
    /// to the four-argument version.
    /// </summary>
    public static GameObject Play(AudioClip audioClip)
    {
        return Play(audioClip, "Untagged", 1, LISTENER.GP);
    }
    public static GameObject Play(AudioClip audioClip, LISTENER listener)
    {
        return Play(audioClip, "Untagged", 1, listener);
    }
    public static GameObject Play(AudioClip audioClip, string tag)
    {
        return Play(audioClip, tag, 1, LISTENER.GP);
    }
    public static GameObject Play(AudioClip audioClip, string tag, LISTENER listener)
    {
        return Play(audioClip, tag, 1, listener);
    }
    public static GameObject Play(AudioClip audioClip, float volume)
    {
        return Play(audioClip, "Untagged", volume, LISTENER.GP);
    }
    public static GameObject Play(AudioClip audioClip, float volume, LISTENER listener)
    {
        return Play(audioClip, "Untagged", volume, listener);
    }
    public static GameObject Play(AudioClip audioClip, string tag, float volume)
    {
        return Play(audioClip, tag, volume, LISTENER.GP);
    }
    /// <summary>
    /// Returns the one created GameObject, or null when sound is off. Any listener other than TV
    /// takes the first branch and returns there, so ALL creates only one sound_gp instance.
    /// spatialBlend 0 makes the copy fully 2D whatever the template holds.
    /// </summary>
    public static GameObject Play(AudioClip audioClip, string tag, float volume, LISTENER listener)
    {
        if (sound_on)
        {
            if (listener != LISTENER.TV)
            {
                AudioSource instance = (AudioSource)Instantiate(audio);
                instance.clip = audioClip;
                instance.transform.name = "sound_gp";
                instance.transform.tag = tag;
                // Pitch is forced to 1 for the tag hintSound or for the clip at index 30. That
                // index needs the clip table to hold at least 31 entries.
                instance.pitch = ((tag == "hintSound") || (audioClip == clip[30])) ? 1 : pitch;
                instance.volume = volume;
                instance.spatialBlend = 0;
                instance.Play();
                return instance.gameObject;
            }
            if (listener != LISTENER.GP)
            {
                AudioSource instance = (AudioSource)Instantiate(audio);
                instance.clip = audioClip;
                instance.transform.name = "sound_tv";
                instance.transform.tag = tag;
                instance.pitch = ((tag == "hintSound") || (audioClip == clip[30])) ? 1 : pitch;
                instance.volume = volume;
                instance.spatialBlend = 0;
                instance.Play();
                return instance.gameObject;
            }
        }
        return null;
    }
    /// <summary>
    /// Forwards with the GP listener. gos receives the created GameObject, or stays null when sound
    /// is off.
    /// </summary>
    public static void Play(AudioClip audioClip, float volume, bool loop, out GameObject gos)
    {
        gos = null;
        Play(audioClip, volume, loop, LISTENER.GP, out gos);
    }
    /// <summary>
    /// Here both branches can run, so ALL creates a sound_gp and a sound_tv instance, and gos ends
    /// up holding the second. No tag is set, and the hintSound pitch exception does not apply.
    /// </summary>
    public static void Play(AudioClip audioClip, float volume, bool loop, LISTENER listener, out GameObject gos)
    {
        gos = null;
        if (sound_on)
        {
            if (listener != LISTENER.TV)
            {
                AudioSource instance = (AudioSource)Instantiate(audio);
                instance.clip = audioClip;
                instance.transform.name = "sound_gp";
                instance.volume = volume;
                instance.loop = loop;
                gos = instance.gameObject;
                instance.pitch = pitch;
                instance.spatialBlend = 0;
                instance.Play();
            }
            if (listener != LISTENER.GP)
            {
                AudioSource instance = (AudioSource)Instantiate(audio);
                instance.clip = audioClip;
                instance.transform.name = "sound_tv";
                instance.volume = volume;
                instance.loop = loop;
                gos = instance.gameObject;
                instance.pitch = pitch;
                instance.spatialBlend = 0;
                instance.Play();
            }
        }
    }


    //3D
    public static GameObject Play(AudioClip audioClip3D ,Vector3 position)
    {
        // In the 3D overloads a null target places the sound at position, and the distance
        // defaults to the template's maxDistance.
        return Play(audioClip3D, null, position, 1, "Untagged", audio.maxDistance);
    }
    public static GameObject Play(AudioClip audioClip3D, Vector3 position, float distance)
    {
        return Play(audioClip3D, null, position, 1, "Untagged", distance);
    }
    public static GameObject Play(AudioClip audioClip3D, float volume, Vector3 position)
    {
        return Play(audioClip3D, null, position, volume, "Untagged", audio.maxDistance);
    }
    public static GameObject Play(AudioClip audioClip3D, GameObject target)
    {
        return Play(audioClip3D, target, Vector3.zero , 1 , "Untagged", audio.maxDistance);
    }
    public static GameObject Play(AudioClip audioClip3D, GameObject target, string tag)
    {
        return Play(audioClip3D, target, Vector3.zero, 1, tag, audio.maxDistance);
    }
    /// <summary>
    /// A volume above 1 is read as a max distance. Volume 30 plays at volume 1 with maxDistance 30,
    /// while 0.5 plays at 0.5 with the template's distance.
    /// </summary>
    public static GameObject Play(AudioClip audioClip3D, GameObject target, float volume)
    {
        if (volume > 1)
            return Play(audioClip3D, target, Vector3.zero, 1, "Untagged", volume);
        return Play(audioClip3D, target, Vector3.zero, volume, "Untagged", audio.maxDistance);
    }
    /// <summary>
    /// With a target, the copy is parented at zero local offset so it follows the target. Otherwise
    /// it is set at the world position. spatialBlend is left as the template has it.
    /// </summary>
    public static GameObject Play(AudioClip audioClip3D, GameObject target, Vector3 position, float volume, string tag, float distance)
    {
        if (sound_on)
        {
            AudioSource instance = (AudioSource)Instantiate(audio);
            instance.transform.name = "sound_gp";
            instance.transform.tag = tag;

            if (target != null)
            {
                instance.transform.parent = target.transform;
                instance.transform.localPosition = Vector3.zero;
                instance.transform.localEulerAngles = Vector3.zero;
            }
            else
                instance.transform.position = position;

            instance.clip = audioClip3D;
            instance.maxDistance = distance;
            instance.volume = volume;
            instance.pitch = pitch;
            instance.Play();
            return instance.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Pitch is the global pitch times pitch2, so 1 × 1.5 gives 1.5. Without a target the copy
    /// keeps the transform Instantiate gave it. Volume and maxDistance come from the template.
    /// </summary>
    public static void Play(AudioClip audioClip3D, GameObject target, string tag, float pitch2, bool loop, out GameObject gos)
    {
        gos = null;
        if (sound_on)
        {
            AudioSource instance = (AudioSource)Instantiate(audio);
            gos = instance.gameObject;
            instance.transform.name = "sound_gp";
            instance.transform.tag = tag;

            if (target != null)
            {
                instance.transform.parent = target.transform;
                instance.transform.localPosition = Vector3.zero;
                instance.transform.localEulerAngles = Vector3.zero;
            }
            instance.clip = audioClip3D;
            instance.pitch = pitch * pitch2;
            instance.loop = loop;
            instance.Play();
        }
    }
}
