/*
 * Plays a menu character's clips, named anim0, anim1 and so on, one after another in random order.
 */
using UnityEngine;


public class AnimovanieVMenu : MonoBehaviour
{
	public Transform headFix;

	public Vector3 headLocalPositionFix;
	public Quaternion headLocalRotationFix;
	private int lastAnim = -1;

	void	OnValidate()
	{
		// OnValidate runs in the editor and stores the head pose that OnEnable restores.
		headLocalPositionFix = headFix.localPosition;
		headLocalRotationFix = headFix.localRotation;
	}

	void	OnEnable()
	{
		headFix.localPosition = headLocalPositionFix;
		headFix.localRotation = headLocalRotationFix;
	}

	void	Start()
	{
		Time.timeScale = 1f;
	}

	void	Update()
	{
		if (!GetComponent<Animation>().isPlaying)
		{
			// A step of 1 to count-1 with wraparound avoids repeating the last clip when there are
			// at least two. For example, with 4 clips, 2 + 3 gives 5, which wraps to 1.
			lastAnim += Random.Range(1, GetComponent<Animation>().GetClipCount());
			if (lastAnim >= GetComponent<Animation>().GetClipCount())
				lastAnim -= GetComponent<Animation>().GetClipCount();
			GetComponent<Animation>().Play("anim" + lastAnim.ToString());
		}
	}
}
