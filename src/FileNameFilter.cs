/*
 * Cleans an InputField's text into a file name. Characters invalid in file names and every dot are
 * removed, and text longer than 32 characters rolls back to the last accepted value. The submit
 * button is enabled only when a non-space character remains and submitButtonByDefault allows it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FileNameFilter : MonoBehaviour
{
    List<char> invalidCharacters;
    public InputField inputField;
    public Button submitButton;
    string oldText = string.Empty;
    public bool submitButtonByDefault = true;

    void Awake()
    {
        invalidCharacters = new List<char>(Path.GetInvalidFileNameChars());
        // With dots removed, an extension cannot be typed; FileBrowser.CheckExtension appends the
        // dialog's own.
        invalidCharacters.Add('.');
    }

    public void Check()
    {
        string tempInputText = inputField.text;
        string outString = string.Empty;
        int lenghtText = 0;
        for (int i = 0; i < tempInputText.Length; i++)
        {
            if (!invalidCharacters.Contains(tempInputText[i]))
            {
                if (tempInputText[i] != ' ')
                {
                    lenghtText++;
                }
                outString += tempInputText[i];
            }
        }

        if (submitButton)
        {
            // A name of only spaces counts as empty and keeps the button off.
            if (lenghtText <= 0)
            {
                submitButton.interactable = false;
            }
            else
            {
                submitButton.interactable = submitButtonByDefault;
            }
        }
            
        if (outString.Length >32)
        {
            // For example, typing a 33rd character restores the previous 32-character text.
            outString = oldText;
        }
        else
        {
            oldText = outString;
        }
        inputField.text = outString;
    }
}
