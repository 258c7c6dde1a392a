using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A settings item with a dropdown; tempValue is the chosen option's index.
/// </summary>
public class SettingsDropdownItem : MonoBehaviour
{
	public Dropdown dropDown;

	private int value;

	public int tempValue
	{
		get { return value; }
		set
		{
			this.value = value;
			dropDown.value = value;
		}
	}

	void Awake()
	{
		value = dropDown.value;
		dropDown.onValueChanged.AddListener(OnValueChanged);
	}

	void OnValueChanged(int index)
	{
		value = index;
	}

	/// <summary>
	/// Replaces the options with the given names; an index then refers to the same entry of the
	/// caller's list.
	/// </summary>
	public void UpdateDropDownData(string[] names)
	{
		dropDown.ClearOptions();
		dropDown.AddOptions(new List<string>(names));
	}

	public void UpdateMenuItem()
	{
		dropDown.RefreshShownValue();
	}
}
