using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A key binding box: a click makes it wait for the next key, which becomes tempValue. The label
/// shows the bound key.
/// </summary>
public class SettingsKeyBox : MonoBehaviour, IPointerClickHandler
{
	public Text keyText;

	private KeyCode value;
	private bool waiting;
	private int clickFrame;

	public KeyCode tempValue
	{
		get { return value; }
		set
		{
			this.value = value;
			waiting = false;
			if (keyText)
				keyText.text = value.ToString();
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		waiting = true;
		// The mouse button of the click itself is not taken as the new key.
		clickFrame = Time.frameCount;
		if (keyText)
			keyText.text = "?";
	}

	void Update()
	{
		if (!waiting || Time.frameCount <= clickFrame)
			return;
		KeyCode key = Options1.instance.GetPressedKey();
		if (key != KeyCode.None)
			tempValue = key;
	}
}
