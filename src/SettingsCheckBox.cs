using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A settings item with a check box. tempValue is the value being edited: setting it moves the
/// toggle, and a click on the toggle sets it.
/// </summary>
public class SettingsCheckBox : MonoBehaviour
{
	public Toggle toggle;
	/// <summary>Optional label that shows the value as the "on" / "off" button names.</summary>
	public Text valueText;

	private bool value;

	public bool tempValue
	{
		get { return value; }
		set
		{
			this.value = value;
			toggle.isOn = value;
		}
	}

	void Awake()
	{
		value = toggle.isOn;
		toggle.onValueChanged.AddListener(OnValueChanged);
	}

	void OnValueChanged(bool on)
	{
		value = on;
		UpdateMenuItem();
	}

	public void UpdateMenuItem()
	{
		if (valueText)
			valueText.text = GetName.GetBtn(value ? "on" : "off");
	}
}
