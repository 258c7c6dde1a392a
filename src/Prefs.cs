/*
 * Each member hands its key and value unchanged to the PlayerPrefs call of the same name, so all
 * save reads and writes pass through this one class.
 */
using UnityEngine;

/// <summary>
/// The game's key-value store for save data, kept in PlayerPrefs; SaveWiiU.Save writes it out.
/// </summary>
public static class Prefs
{
	/// <summary>
	/// A missing key gives an empty string; the slot buttons test exactly that to see whether a
	/// save exists.
	/// </summary>
	public static string GetString(string key) { return PlayerPrefs.GetString(key); }
	public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
	public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
	public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static float GetFloat(string key) { return PlayerPrefs.GetFloat(key); }
	public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }
	/// <summary>
	/// Setters only change the stored values; storage gets them when SaveWiiU.Save calls
	/// PlayerPrefs.Save.
	/// </summary>
	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
}
