// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): plain components, no rendering. No Bloom here: CameraEffects.cs imports this namespace and CinematicEffects, which has it.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class MotionBlur : MonoBehaviour
	{
		public float blurAmount = 0.5f;
	}

	public class AntialiasingAsPostEffect : MonoBehaviour { }
}
