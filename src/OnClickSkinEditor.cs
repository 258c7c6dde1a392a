/*
 * Opens the skin editor with a sound. When the editor closes, it plays the sound again and
 * reactivates the listed objects.
 */
using UnityEngine;

public class OnClickSkinEditor : MonoBehaviour
{
    public GameObject[] enableObjects;

    public void Click()
    {
        Sound.Play(Sound.clip[30]);
        // OnExit is stored by SkinEditorMenu and called from its HideMenu.
        SkinEditorMenu.ShowMenu(OnExit);
    }

    public void OnExit()
    {
        Sound.Play(Sound.clip[30]);
        foreach (GameObject go in enableObjects)
        {
            go.SetActive(true);
        }
    }
}
