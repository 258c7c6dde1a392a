using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A uGUI text in the chosen language: it shows GetName.GetText(textName).
/// </summary>
public class TextLanguage : MonoBehaviour
{
	public string textName;

	void Start()
	{
		UpdateName(textName);
	}

	public void UpdateName(string newName)
	{
		textName = newName;
		GetComponent<Text>().text = GetName.GetText(newName);
	}
}
