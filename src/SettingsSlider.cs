using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A settings item with a slider and a label showing its whole value. tempValue is what the slider
/// shows, clamped to its range.
/// </summary>
public class SettingsSlider : MonoBehaviour
{
	public Slider slider;
	public Text valueText;

	private float value;

	public float tempValue
	{
		get { return value; }
		set
		{
			slider.value = value;
			this.value = slider.value;
		}
	}

	void Awake()
	{
		value = slider.value;
		slider.onValueChanged.AddListener(OnValueChanged);
	}

	void OnValueChanged(float v)
	{
		value = v;
		UpdateText();
	}

	public void UpdateText()
	{
		if (valueText)
			valueText.text = ((int)value).ToString();
	}

	public void UpdateMenuItem()
	{
		UpdateText();
	}
}
