using UnityEngine;
using Tenkoku.Core;
using Tenkoku.Effects;

/// <summary>
/// The game's glue around the Tenkoku sky: day, time ("minute#hour", e.g. "50#6") and weather
/// by name as the save keeps them, weather that changes by the templates in weathers (the first is
/// the normal one), and bloom and fog that follow the time of day. In the game scene it feeds the
/// clock to DayNight each game minute.
/// </summary>
public class TenkokuWeatherControl : MonoBehaviour
{
	public static TenkokuWeatherControl instance;

	public WeatherStructure[] weathers;
	/// <summary>Chance that a weather that runs out is followed by rain.</summary>
	public float rainChance = 0.25f;
	public TenkokuLightningFX tenkokuLightningFX;

	private WeatherStructure weather;
	private float fogAtmosphere;
	private int lastMinute = -1;

	private TenkokuModule _module;

	private TenkokuModule module
	{
		get { return _module ? _module : (_module = FindObjectOfType<TenkokuModule>()); }
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		if (FindObjectOfType<DayNight>())
			StartCoroutine(DayNight.StartWeather());
	}

	void Update()
	{
		if (!DayNight.instance || GameInitializer.generatingMap || module.currentMinute == lastMinute)
			return;
		lastMinute = module.currentMinute;
		UpdateTimeFromTenkoku();
		if (weather != null)
		{
			weather.UpdateCurrentTime(module);
			if (weather.TestIfTimeExpire())
				weather = Find(Random.value < rainChance ? "RainWeather" : "NormalWeather").CreateNew(weather, module);
		}
		SetValuesWeather();
		UpdateBloomByDayTime();
		UpdateFogByDayTime();
	}

	/// <summary>Brings DayNight's clock (and what runs on it) to the sky's time.</summary>
	public void UpdateTimeFromTenkoku()
	{
		DayNight.Cas = ((module.currentHour * 60 + module.currentMinute) % 1440 + 1440) % 1440;
		if (DayNight.instance)
			DayNight.instance.UpdateTime();
	}

	/// <summary>0 at night, 1 at noon; the day runs from 6:00 to 18:00.</summary>
	private float Daylight()
	{
		return Mathf.Clamp01(Mathf.Sin((DayNight.Cas - 360) / 720 * Mathf.PI));
	}

	public void UpdateBloomByDayTime()
	{
		if (DayNight.instance && DayNight.instance.bloomInstance)
			DayNight.instance.bloomInstance.settings.intensity = Mathf.Lerp(0.6f, 0.2f, Daylight());
	}

	/// <summary>The night thickens the weather's fog by half.</summary>
	public void UpdateFogByDayTime()
	{
		module.fogAtmosphere = fogAtmosphere * Mathf.Lerp(1.5f, 1f, Daylight());
	}

	public int GetTenkokuDay() { return module.currentDay; }
	public void SetTenkokuDay(int day) { module.currentDay = day; }

	public string GetTenkokuTime() { return module.currentMinute + "#" + module.currentHour; }

	public void SetTenkokuTime(string time)
	{
		string[] t = time.Split('#');
		module.currentMinute = int.Parse(t[0]);
		module.currentHour = int.Parse(t[1]);
	}

	public string GetTenkokuWeather() { return weather != null ? weather.weatherName : "NormalWeather"; }

	public void SetTenkokuWeather(string name)
	{
		weather = Find(name).CreateNew(null, module);
		SetValuesWeather();
	}

	public void Tenkoku_SetNormalWeather() { SetTenkokuWeather("NormalWeather"); }
	public void Tenkoku_SetRainWeather() { SetTenkokuWeather("RainWeather"); }

	/// <summary>Puts the current weather, blended to this moment, on the sky.</summary>
	public void SetValuesWeather()
	{
		if (weather == null)
			return;
		weather.UpdateCurrentTime(module);
		weather.SetValues(module, true);
		fogAtmosphere = module.fogAtmosphere;
	}

	private WeatherStructure Find(string name)
	{
		foreach (WeatherStructure w in weathers)
		{
			if (w.weatherName == name)
				return w;
		}
		return weathers[0];
	}
}
