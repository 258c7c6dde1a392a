// Stand-in for the Unity engine: AudioSource and AudioClip, plain (no sound card: a source "plays" for its clip's length by Time.time).
namespace UnityEngine
{
	/// <summary>A placeholder clip; the host may give it a length.</summary>
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float startTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public float spatialBlend { get; set; }
		public float maxDistance { get; set; } = 500f;

		/// <summary>True after Play while looping or until the clip's length has passed.</summary>
		public bool isPlaying => playing && clip != null && (loop || Time.time <= startTime + clip.length);

		public void Play() { playing = true; startTime = Time.time; }
	}
}
