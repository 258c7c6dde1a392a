// Stand-in for Unity's Cinematic Image Effects (UnityStandardAssets.CinematicEffects): plain components that keep their settings, no rendering. No MotionBlur here (see ImageEffects.cs).
using UnityEngine;

namespace UnityStandardAssets.CinematicEffects
{
	public class Bloom : MonoBehaviour
	{
		public struct Settings
		{
			public float threshold, softKnee, radius, intensity;
			public bool highQuality, antiFlicker;
		}

		public Settings settings;
	}

	public class LensAberrations : MonoBehaviour
	{
		public struct VignetteSettings
		{
			public bool enabled;
			public float intensity, smoothness, roundness;
		}

		public VignetteSettings vignette;
	}
}
