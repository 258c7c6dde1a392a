/*
 * Each frame, when the menu back input fires and a back button is assigned, plays the shared click
 * sound and then invokes that button's click event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MenuControl : MonoBehaviour
{
    public const float initCursorMoveTimeDef = 0.3f;
    public const float cursorMoveTimeDef = 0.15f;

    public Button uiBackButton;

    public const int clickSound = 30;
    public const int moveSound = 30;

    public bool returnByOptionsButton = false;

    private void Update()
    {
        if (Options1.instance.MenuBack_KeyDown() && (bool)uiBackButton)
        {
            Sound.Play(Sound.clip[clickSound]);
            uiBackButton.onClick.Invoke();
        }
    }
}
