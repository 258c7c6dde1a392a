using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen where the player picks the interface language; the choice is stored in Prefs under
/// "Language" as the enum's int value.
/// </summary>
public class LanguageSelectControl : MonoBehaviour
{

    /// <summary>
    /// The apply button GameObject.
    /// </summary>
    public GameObject confirm;
    /// <summary>
    /// The buttons GameObjects of all avalible languages.
    /// </summary>
    public GameObject[] languages;

    /// <summary>
    /// Static, so it survives scene reloads but resets when the application restarts.
    /// </summary>
    static bool alredySlected = false;

    /// <summary>
    /// Enables the apply button and set the current language to the selected in the previous game session.
    /// </summary>
    void Start()
    {
        if (alredySlected) //if the confirm button was pressed in this game session, it will automatize the use of this button if the game did not restated
        {
            // Runs the apply button's listeners, which include OnClickConfirm, so the saved
            // language is written again and the screen is skipped.
            confirm.GetComponent<Button>().onClick.Invoke();//presses the appli button
        }

        if (!Prefs.HasKey("Language")) //For the first time the game is run, it will set the language to the device's language
        {
            GameManager.SetLanguage(Application.systemLanguage);
        }
        else //Gets the current language selected in the previus session
        {
            // The stored int is cast back without range checks, so reordering the LANGUAGE enum
            // changes what saved values mean.
            GameManager.language = (GameManager.LANGUAGE)Prefs.GetInt("Language");
        }

        // Select needs the id to match the index in languages, so the buttons array must follow
        // the enum order.
        Select((int)GameManager.language);
    }

    /// <summary>
    /// Records in the current game session that the confirm button was pressed and saves the current language.
    /// </summary>
    public void OnClickConfirm()
    {
        alredySlected = true;

        // Only confirming persists the language; picking a button alone changes it just for this
        // session.
        Prefs.SetInt("Language", (int)GameManager.language);
    }

    /// <summary>
    /// Button event that changes the language.
    /// </summary>
    /// <param name="id">Identifier of the language.</param>
    public void OnClickLangugage(int id)
    {
        Select(id);
    }

    /// <summary>
    /// Changes the language and updates some texts.
    /// </summary>
    /// <param name="id">Identifier of the language.</param>
    private void Select(int id)
    {
        GameManager.language = (GameManager.LANGUAGE)id;

        ButonLanguage button = confirm.GetComponentInChildren<ButonLanguage>();
        button.UpdateName(button.buttonName);

        // Assumes exactly one TextLanguage in the scene; with none this throws.
        TextLanguage textLanguage = (TextLanguage)FindObjectOfType(typeof(TextLanguage));
        textLanguage.UpdateName(textLanguage.textName);

        for (int i = 0; i < languages.Length; i++)
        {
            // The current language's button is made non-interactable so it can't be picked twice;
            // all others are re-enabled.
            if (i == id)
            {
                languages[i].GetComponent<Button>().interactable = false;
                languages[i].GetComponent<ButtonControlExtension>().SetDisabled();
            }
            else
            {
                languages[i].GetComponent<Button>().interactable = true;
                languages[i].GetComponent<ButtonControlExtension>().SetCurrent();
            }
        }
    }

}
