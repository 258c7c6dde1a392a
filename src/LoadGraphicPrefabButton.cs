using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buttons to load graphic presets.
/// </summary>
public class LoadGraphicPrefabButton : MonoBehaviour
{
    /// <summary>
    /// The prefab index.
    /// </summary>
    public int prefabIndex;
    /// <summary>
    /// Reference to the SettingsMenuLoadSave script.
    /// </summary>
    public SettingsMenuLoadSave settingsMenuLoadSave;

    /// <summary>
    /// OnEnable event method of MonoBehaviour. It is called when theobject becomes enable.
    /// </summary>
    void OnEnable()
    {
        Button but = GetComponent<Button>();

        // Brings the visual state in line with the button's interactable state whenever the panel
        // is reopened.
        if (but.IsInteractable())
        {
            GetComponent<ButtonControlExtension>().SetNormal();
        }
        else
        {
            GetComponent<ButtonControlExtension>().SetDisabled();
        }
    }

    /// <summary>
    /// Update is called once per frame. It checks if the actual preset is selected to disable the button or enable it.
    /// </summary>
    void Update()
    {
        Check();
    }

    /// <summary>
    /// Button event for enabling each presets asociated to each one of these buttons.
    /// </summary>
    public void OnClick()
    {
        settingsMenuLoadSave.LoadGraphicPrefab(prefabIndex);
    }

    /// <summary>
    /// Checks if the actual preset is selected to disable the button or enable it.
    /// </summary>
    public void Check()
    {
        Button but = GetComponent<Button>();

        // The button is disabled when its index has no preset or its preset is already the active
        // one. If the Button is missing, the inner IsInteractable call throws.
        if ((!but) || (prefabIndex >= Options1.instance.daffaultSettings.graphicPresets.Length) || Options1.instance.daffaultSettings.graphicPresets[prefabIndex].Equals(Options1.instance.actualSettings.graphicPresets[0])) //on error, the button will be disable.
        {
            // Only acts on a change, so SetDisabled isn't called again every frame.
            if (but.IsInteractable())
            {
                but.interactable = false;
                GetComponent<ButtonControlExtension>().SetDisabled();
            }
        }
        else if (!but.IsInteractable())
        {

            but.interactable = true;
            GetComponent<ButtonControlExtension>().SetNormal();
        }
    }
}
