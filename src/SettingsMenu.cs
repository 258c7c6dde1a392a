using UnityEngine;

/// <summary>
/// The settings panel. While it is open, settungsIsActive keeps the game's pause and help keys off.
/// Its buttons apply and save the edited values, reset them to the defaults, or leave and go back to
/// the last applied values.
/// </summary>
public class SettingsMenu : MonoBehaviour
{
	public static bool settungsIsActive;

	public SettingsMenuLoadSave settingsMenuLoadSave;

	void OnEnable()
	{
		settungsIsActive = true;
	}

	void OnDisable()
	{
		settungsIsActive = false;
	}

	void Update()
	{
		if (Options1.instance.MenuBack_KeyDown())
			Back();
	}

	/// <summary>
	/// Copies the controls into Options1, saves them and makes them the new revert point.
	/// </summary>
	public void Apply()
	{
		settingsMenuLoadSave.UpdateSettings();
		Options1.instance.SaveSettings();
		SaveWiiU.Save();
		settingsMenuLoadSave.LoadTempValues();
	}

	/// <summary>
	/// Puts the defaults into Options1 and the controls; Apply saves them, Back drops them.
	/// </summary>
	public void Default()
	{
		settingsMenuLoadSave.LoadDeffaultSettingsInUI();
	}

	/// <summary>
	/// Leaves without applying: Options1 and the controls go back to the last applied values.
	/// </summary>
	public void Back()
	{
		settingsMenuLoadSave.UpdatePreviousSettings();
		settingsMenuLoadSave.LoadSettingsInUI();
		gameObject.SetActive(false);
	}
}
