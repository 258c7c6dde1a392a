using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A uGUI button label in the chosen language: the Text in the button shows GetName.GetBtn(buttonName).
/// </summary>
public class ButonLanguage : MonoBehaviour
{
	public string buttonName;

	void Start()
	{
		UpdateName(buttonName);
	}

	public void UpdateName(string newName)
	{
		buttonName = newName;
		GetComponentInChildren<Text>().text = GetName.GetBtn(newName);
	}
}
