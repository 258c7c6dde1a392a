/*
 * Copies the player's rotation onto this object every frame. While that rotation equals the
 * quaternion (0,1,0,0), a half turn about Y, the recenter button is disabled; otherwise it is
 * enabled.
 */
using UnityEngine;

using UnityEngine.UI;

public class RotateByPlayer : MonoBehaviour
{
    public Transform playerTransform;
    public Button recenterButton;

    private void Update()
    {
        transform.rotation = playerTransform.rotation;
        if(transform.rotation == new Quaternion(0f,1f,0f,0f))
        {
            // Checking the current state first means ButtonControlExtension is called only on
            // transitions, not every frame.
            if (recenterButton.IsInteractable())
            {
                recenterButton.interactable = false;
                recenterButton.GetComponent<ButtonControlExtension>().SetDisabled();
            }
        }
        else
        {
            if (!recenterButton.IsInteractable())
            {
                recenterButton.interactable = true;
                recenterButton.GetComponent<ButtonControlExtension>().SetCurrent();
            }
        }
    }
}
