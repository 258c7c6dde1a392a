using UnityEngine;

/// <summary>
/// Makes the lantern's light flicker by varying its range around the range it started with.
/// </summary>
public class flickering : MonoBehaviour
{
	public float amount = 0.15f;

	private Light lightSource;
	private float range;

	void Awake()
	{
		lightSource = GetComponent<Light>();
		range = lightSource.range;
	}

	void Update()
	{
		lightSource.range = range * (1 + Random.Range(-amount, amount));
	}

	void OnDisable()
	{
		lightSource.range = range;
	}
}
