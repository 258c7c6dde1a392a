/*
 * Describes one weather type as value ranges and turns it into a timed weather instance whose
 * values blend from a start to a target. CreateNew samples from this template into a reused or new
 * instance and sets its period from the current Tenkoku time. On that instance, UpdateCurrentTime
 * followed by SetValues interpolates between each pair's x (start) and y (target) and writes the
 * results into the TenkokuModule, and TestIfTimeExpire reports when the period has ended.
 * isRaining is static and shared by all instances.
 */
using System;
using Tenkoku.Core;
using UnityEngine;

[Serializable]
public class WeatherStructure
{
	public string weatherName;

	/// <summary>
	/// In a template, startPeriod and endPeriod bound a duration in seconds; in an instance from
	/// CreateNew they are absolute start and end times in GetCurrentTime seconds.
	/// </summary>
	public int startPeriod;

	public int endPeriod;

	/// <summary>
	/// In a template each Vector2 is a sampling range x to y; in an instance x is the starting
	/// value and y the target.
	/// </summary>
	public Vector2 cloudsAltoStratusAvg;

	public Vector2 cloudsCirrusAvg;

	public Vector2 cloudsCumulusAvg;

	public Vector2 overcastAmountAvg;

	public Vector2 cloudSpeedAvg;

	public Vector2 rainAmountAvg;

	/// <summary>
	/// Every CreateNew call sets it from the instance it returns, so it follows the most recent
	/// one.
	/// </summary>
	public static bool isRaining = false;

	public Vector2 startFogAvg;

	public Vector2 fogDistanceAvg;

	public Vector2 lightningAmountAvg;

	public bool randomCloudMovementDirection;

	public float cloudDirection;

	public int curTime;

	public void UpdateCurrentTime(TenkokuModule tenkokuModule)
	{
		curTime = GetCurrentTime(tenkokuModule);
	}

	public WeatherStructure CreateNew(WeatherStructure oldWeather, TenkokuModule tenkokuModule)
	{
		// A reused instance carries its previous target into the new start so values continue
		// smoothly, e.g. an old rain pair (0.2, 0.6) with a new sample of 0.1 becomes (0.6, 0.1).
		if (oldWeather != null)
		{
			oldWeather.weatherName = weatherName;
			oldWeather.startPeriod = GetCurrentTime(tenkokuModule);
			// Integer Random.Range excludes its maximum, so a 600 to 1200 range ends the weather
			// 600 to 1199 seconds from now.
			oldWeather.endPeriod = oldWeather.startPeriod + UnityEngine.Random.Range(startPeriod, endPeriod);
			oldWeather.cloudsAltoStratusAvg = new Vector2(oldWeather.cloudsAltoStratusAvg.y, UnityEngine.Random.Range(cloudsAltoStratusAvg.x, cloudsAltoStratusAvg.y));
			oldWeather.cloudsCirrusAvg = new Vector2(oldWeather.cloudsCirrusAvg.y, UnityEngine.Random.Range(cloudsCirrusAvg.x, cloudsCirrusAvg.y));
			oldWeather.cloudsCumulusAvg = new Vector2(oldWeather.cloudsCumulusAvg.y, UnityEngine.Random.Range(cloudsCumulusAvg.x, cloudsCumulusAvg.y));
			oldWeather.overcastAmountAvg = new Vector2(oldWeather.overcastAmountAvg.y, UnityEngine.Random.Range(overcastAmountAvg.x, overcastAmountAvg.y));
			oldWeather.cloudSpeedAvg = new Vector2(oldWeather.cloudSpeedAvg.y, UnityEngine.Random.Range(cloudSpeedAvg.x, cloudSpeedAvg.y));
			oldWeather.rainAmountAvg = new Vector2(oldWeather.rainAmountAvg.y, UnityEngine.Random.Range(rainAmountAvg.x, rainAmountAvg.y));
			oldWeather.startFogAvg = new Vector2(oldWeather.startFogAvg.y, UnityEngine.Random.Range(startFogAvg.x, startFogAvg.y));
			oldWeather.fogDistanceAvg = new Vector2(oldWeather.fogDistanceAvg.y, UnityEngine.Random.Range(fogDistanceAvg.x, fogDistanceAvg.y));
			oldWeather.lightningAmountAvg = new Vector2(oldWeather.lightningAmountAvg.y, UnityEngine.Random.Range(lightningAmountAvg.x, lightningAmountAvg.y));
			oldWeather.randomCloudMovementDirection = randomCloudMovementDirection;
		}
		else
		{
			// With no previous instance there is nothing to blend from, so x and y get the same
			// sample and the values hold steady.
			oldWeather = new WeatherStructure();
			oldWeather.weatherName = weatherName;
			oldWeather.startPeriod = GetCurrentTime(tenkokuModule);
			oldWeather.endPeriod = oldWeather.startPeriod + UnityEngine.Random.Range(startPeriod, endPeriod);
			float value = UnityEngine.Random.Range(cloudsAltoStratusAvg.x, cloudsAltoStratusAvg.y);
			oldWeather.cloudsAltoStratusAvg = new Vector2(value, value);
			value = UnityEngine.Random.Range(cloudsCirrusAvg.x, cloudsCirrusAvg.y);
			oldWeather.cloudsCirrusAvg = new Vector2(value, value);
			value = UnityEngine.Random.Range(cloudsCumulusAvg.x, cloudsCumulusAvg.y);
			oldWeather.cloudsCumulusAvg = new Vector2(value, value);
			value = UnityEngine.Random.Range(overcastAmountAvg.x, overcastAmountAvg.y);
			oldWeather.overcastAmountAvg = new Vector2(value, value);
			value = UnityEngine.Random.Range(cloudSpeedAvg.x, cloudSpeedAvg.y);
			oldWeather.cloudSpeedAvg = new Vector2(value, value);
			value = UnityEngine.Random.Range(rainAmountAvg.x, rainAmountAvg.y);
			oldWeather.rainAmountAvg = new Vector2(value, value);
			value = UnityEngine.Random.Range(startFogAvg.x, startFogAvg.y);
			oldWeather.startFogAvg = new Vector2(value, value);
			value = UnityEngine.Random.Range(fogDistanceAvg.x, fogDistanceAvg.y);
			oldWeather.fogDistanceAvg = new Vector2(value, value);
			value = UnityEngine.Random.Range(lightningAmountAvg.x, lightningAmountAvg.y);
			oldWeather.lightningAmountAvg = new Vector2(value, value);
			oldWeather.randomCloudMovementDirection = randomCloudMovementDirection;
		}
		// Either endpoint above zero counts as rain, so it still counts while rain fades out to
		// zero.
		if (oldWeather.rainAmountAvg.x > 0f || oldWeather.rainAmountAvg.y > 0f)
		{
			isRaining = true;
		}
		else
		{
			isRaining = false;
		}
		// Uses the template's flag; integer Range(0, 359) yields whole degrees 0 to 358, and when
		// the flag is false a reused instance keeps its old cloudDirection.
		if (randomCloudMovementDirection)
		{
			oldWeather.cloudDirection = UnityEngine.Random.Range(0, 359);
		}
		return oldWeather;
	}

	public bool TestIfTimeExpire()
	{
		// curTime is only set by UpdateCurrentTime, so that must be called first for this to
		// reflect the present.
		return endPeriod <= curTime;
	}

	public int GetCurrentTime(TenkokuModule tenkokuModule)
	{
		// Seconds counted from day 0, e.g. day 2 at 13:30:15 gives 15 + 1800 + 46800 + 172800 =
		// 221415.
		return tenkokuModule.currentSecond + tenkokuModule.currentMinute * 60 + tenkokuModule.currentHour * 3600 + tenkokuModule.currentDay * 86400;
	}

	public void SetValues(TenkokuModule tenkokuModule, bool lerp)
	{
		// With lerp false, t stays 0 and every value is set to its x (start) value.
		float t = 0f;
		float period = (float)endPeriod - (float)startPeriod;
		if (lerp)
		{
			// t is the elapsed fraction of the period, e.g. start 1000, end 1600 and curTime 1150
			// give 0.25; a zero-length period goes straight to the target with t = 1.
			t = ((!(period != 0f)) ? 1f : (((float)curTime - (float)startPeriod) / period));
		}
		tenkokuModule.weather_cloudAltoStratusAmt = LerpMaxMin(cloudsAltoStratusAvg, t);
		tenkokuModule.weather_cloudCirrusAmt = LerpMaxMin(cloudsCirrusAvg, t);
		tenkokuModule.weather_cloudCumulusAmt = LerpMaxMin(cloudsCumulusAvg, t);
		tenkokuModule.weather_OvercastAmt = LerpMaxMin(overcastAmountAvg, t);
		tenkokuModule.weather_cloudSpeed = LerpMaxMin(cloudSpeedAvg, t);
		tenkokuModule.weather_RainAmt = LerpMaxMin(rainAmountAvg, t);
		tenkokuModule.fogAtmosphere = LerpMaxMin(startFogAvg, t);
		tenkokuModule.fogDistance = LerpMaxMin(fogDistanceAvg, t);
		// While GameState.sleep is set, lightning is forced to zero and any running effect is
		// stopped instead of interpolated.
		if (GameState.sleep)
		{
			// The bool cast uses Unity's object test, so a missing or destroyed effect is skipped.
			if ((bool)TenkokuWeatherControl.instance.tenkokuLightningFX)
			{
				TenkokuWeatherControl.instance.tenkokuLightningFX.StopLightining();
			}
			tenkokuModule.weather_lightning = 0f;
		}
		else
		{
			tenkokuModule.weather_lightning = LerpMaxMin(lightningAmountAvg, t);
		}
		// The wind direction is only written for random-direction weather; otherwise the module
		// keeps its current value.
		if (randomCloudMovementDirection)
		{
			tenkokuModule.weather_WindDir = cloudDirection;
		}
	}

	/// <summary>
	/// Returns x at t = 0 and y at t = 1, e.g. (0.2, 0.6) at t = 0.25 gives 0.3.
	/// </summary>
	public float LerpMaxMin(Vector2 val, float t)
	{
		return (val.y - val.x) * t + val.x;
	}
}
