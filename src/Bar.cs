using UnityEngine;

/// <summary>
/// A fill bar (power, durability, furnace, HUD stats): the object is scaled along x from 0 at val 0
/// to its own width at val max.
/// </summary>
public class Bar : MonoBehaviour
{
	public float max = 100;
	public float val;

	private Vector3 fullScale;
	private bool init;

	public void SetVal(float v)
	{
		val = Mathf.Clamp(v, 0, max);
		Show();
	}

	/// <summary>Adds v (negative takes away) and returns the new value, kept within 0..max.</summary>
	public float AddVal(float v)
	{
		SetVal(val + v);
		return val;
	}

	private void Show()
	{
		if (!init)
		{
			init = true;
			fullScale = transform.localScale;
		}
		transform.localScale = new Vector3(max > 0 ? fullScale.x * val / max : 0, fullScale.y, fullScale.z);
	}
}
