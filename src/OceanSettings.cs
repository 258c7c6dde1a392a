/*
 * At hour 0 of the Tenkoku clock, picks one new wind direction from 0 to 359 and moves Ceto's
 * ocean windDir toward it by one unit per second. Leaving hour 0 re-arms the pick for the next
 * time the clock reaches hour 0.
 */
using UnityEngine;
using Tenkoku.Core;

public class OceanSettings : MonoBehaviour
{
	public static TenkokuModule tenkokuModule;

	private int newDir;
	private bool changedWind;
	private int seed = 1;

	private void Start()
	{
		tenkokuModule = FindObjectOfType(typeof(TenkokuModule)) as TenkokuModule;
	}

	private void Update()
	{
		if (tenkokuModule.currentHour == 0)
		{
			if (!changedWind)
			{
				// Each pick reseeds with the previous result, so the sequence of directions
				// repeats from the same starting seed.
				Random.seed = seed;
				newDir = Random.Range(0, 360);
				changedWind = true;
				seed = newDir;
			}

			if ((int)Ceto.Ocean.Instance.windDir < newDir)
			{
				Ceto.Ocean.Instance.windDir += Time.deltaTime;
			}else
			{
				if ((int)Ceto.Ocean.Instance.windDir > newDir)
				{
					Ceto.Ocean.Instance.windDir -= Time.deltaTime;
				}else
				{
					Ceto.Ocean.Instance.windDir = Ceto.Ocean.Instance.windDir;
				}
			}
		}else
		{
			if (changedWind)
			{
				changedWind = false;
			}
		}
	}
}
