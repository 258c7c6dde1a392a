/*
 * Scales a sound's volume by the shared sfx setting, follows changes through a static event and
 * destroys the object once a non-looping clip stops.
 */
using UnityEngine;

public class DestroyIfNotPlaying : MonoBehaviour
{
	private AudioSource audioSorce ;
	private float volume;

	void Start()
	{
		audioSorce = GetComponent<AudioSource>();
		// The inspector volume is kept as the base that each sfx update scales.
		volume = audioSorce.volume;

		Options1.UpdateSfxEvent += UpdateMusic;
		UpdateMusic();
	}

	public void UpdateMusic()
	{
		audioSorce.volume = Options1.instance.mute ? 0 : Options1.instance.SfxSound * volume;
	}
	
	void Update () {
		if(audioSorce.clip!=null && !audioSorce.isPlaying && !audioSorce.loop)
		{
			Destroy(audioSorce);
			Destroy(gameObject);
		}
	}

	void OnDestroy(){
		// Unsubscribing stops the static event from calling into a destroyed component.
		Options1.UpdateSfxEvent -= UpdateMusic;
	}
}
