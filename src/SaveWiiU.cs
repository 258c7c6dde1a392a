using UnityEngine;

/// <summary>
/// The platform save: writes everything set through Prefs to storage in one go. Returns false when
/// the write failed, so a caller can roll back what it marked as saved.
/// </summary>
public static class SaveWiiU
{
	public static bool Save()
	{
		try
		{
			PlayerPrefs.Save();
			return true;
		}
		catch (System.Exception e)
		{
			Debug.LogError("Save failed: " + e.Message);
			return false;
		}
	}
}
