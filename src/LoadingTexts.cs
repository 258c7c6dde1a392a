using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes the loading taxt for these states and revisions of it on each update along a variable.
/// </summary>
public class LoadingTexts : MonoBehaviour
{
    /// <summary>
    /// Reference of the UI text to be updates.
    /// </summary>
    public Text text;

    /// <summary>
    /// Current text's iterator.
    /// </summary>
    public float textID;

    /// <summary>
    /// Update is called once per frame. It changes the text according to the iterator.
    /// </summary>
    public void Update()
    {
        // Casting truncates, so 1.9 shows one dot; negative values between -1 and 0 give 0, and
        // other negatives or values of 3 and above show three dots.
        switch ((int)textID)
        {
            case 0:
                text.text = "Loading";
                break;
            case 1:
                text.text = "Loading .";
                break;
            case 2:
                text.text = "Loading ..";
                break;
            default:
                text.text = "Loading ...";
                break;
        }
    }
}
