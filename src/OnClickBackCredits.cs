/*
 * Lets the menu-back key, as well as a click, trigger the back button with a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnClickBackCredits : MonoBehaviour
{
	public Button backButton;
	
	void Update()
	{
		if (Options1.instance.MenuBack_KeyDown())
		{
			Back();
		}
	}

	public void Back()
	{
		Sound.Play(Sound.clip[30]);
		backButton.onClick.Invoke();
	}
}
