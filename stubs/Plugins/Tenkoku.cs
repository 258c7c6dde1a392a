// Stand-in for the Tenkoku sky asset (Tenkoku.Core.TenkokuModule, Tenkoku.Effects.TenkokuLightningFX): keeps the sky, fog and weather values that the game sets (no rendering) and runs the clock.
using UnityEngine;

namespace Tenkoku.Core
{
	public class TenkokuModule : MonoBehaviour
	{
		public int currentDay, currentHour, currentMinute, currentSecond;
		/// <summary>Game seconds per real second.</summary>
		public float timeCompression;
		public float fogAtmosphere, fogDistance;
		public float weather_OvercastAmt, weather_RainAmt, weather_WindDir, weather_lightning;
		public float weather_cloudAltoStratusAmt, weather_cloudCirrusAmt, weather_cloudCumulusAmt, weather_cloudSpeed;
		public float cloudQuality, cloudDetail;
		public bool useSunRays, useTemporalAliasing;

		float pending;

		// The clock advances by timeCompression and carries (or borrows) seconds into minutes, hours and days,
		// also after the game adds to or subtracts from a field.
		void Update()
		{
			pending += Time.deltaTime * timeCompression;
			int add = (int)pending;
			pending -= add;
			long t = ((long)currentHour * 60 + currentMinute) * 60 + currentSecond + add;
			long days = t >= 0 ? t / 86400 : (t - 86399) / 86400;
			t -= days * 86400;
			currentDay += (int)days;
			currentHour = (int)(t / 3600);
			currentMinute = (int)(t / 60 % 60);
			currentSecond = (int)(t % 60);
		}
	}
}

namespace Tenkoku.Effects
{
	/// <summary>The lightning effect; plain.</summary>
	public class TenkokuLightningFX : MonoBehaviour
	{
		public void StopLightining() { }
	}
}
