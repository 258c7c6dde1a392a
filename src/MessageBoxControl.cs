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
            // Clip 30 matches MenuControl.clickSound; change them together.
            Sound.Play(Sound.clip[30]);
            uiBackButton.onClick.Invoke();
        }
    }
}
