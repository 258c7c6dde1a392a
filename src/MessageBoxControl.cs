/*
 * Same back-input handling as the menu control: plays the shared click sound and invokes the
 * assigned back button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MessageBoxControl : MonoBehaviour
{
    public Button uiBackButton;

    private void Update()
    {
        if (Options1.instance.MenuBack_KeyDown() && (bool)uiBackButton)
        {
            Sound.Play(Sound.clip[MenuControl.clickSound]);
            uiBackButton.onClick.Invoke();
        }
    }
}
