/*
 * Sets a GUIText's string, optionally looked up through GetName.GetText, and gives it a shadow by
 * cloning its own GameObject as a child. Start applies the inspector text, then duplicates the
 * object, strips behaviour components from the copy, offsets the copy slightly and tints it with
 * shadowColor. UpdateName writes the same text into the object and into its first child.
 */
using UnityEngine;

public class UpdateText : MonoBehaviour
{
    public string text = string.Empty;
    public Color shadowColor = Color.black;
    private GUITexture[] btns;

    void Start()
    {
        if (GameManager.demo)
        {
            // In demo builds the key version becomes demoversion before the lookup.
            if (text == "version")
                text = "demoversion";
        }

        if (GetComponent<GUIText>() != null)
        {
            // The text is set before cloning, so the shadow starts with the looked-up string.
            if (text != string.Empty)
                GetComponent<UpdateText>().UpdateName(text, true);

            GameObject textObj = (GameObject)Instantiate(gameObject);
            // The clone's UpdateText is removed at once so the clone never runs this Start and
            // spawns a shadow of its own.
            DestroyImmediate(textObj.GetComponent<UpdateText>());
            if (textObj.GetComponent<Animation>())
                DestroyImmediate(textObj.GetComponent<Animation>());
            if (textObj.GetComponent<DayNight>())
                DestroyImmediate(textObj.GetComponent<DayNight>());
            if (textObj.GetComponent<HintText>())
                DestroyImmediate(textObj.GetComponent<HintText>());
            if (textObj.GetComponent<Level>())
                DestroyImmediate(textObj.GetComponent<Level>());
            // Instantiate copies the children too. For pleasewait, the first two copied children
            // are removed. GetChild(0) is called twice because the second child shifts into index
            // 0 once the first is gone.
            if (transform.name == "pleasewait")
            {
                DestroyImmediate(textObj.transform.GetChild(0).gameObject);
                DestroyImmediate(textObj.transform.GetChild(0).gameObject);
            }

            textObj.transform.name = transform.name;
            textObj.transform.parent = transform;
            textObj.transform.localPosition = new Vector3(0.015f, -0.015f, -0.025f);
            textObj.transform.localScale = Vector3.one;
            // The shadow uses shadowColor's RGB with the original text's alpha.
            textObj.GetComponent<GUIText>().color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, GetComponent<GUIText>().color.a);
        }
    }
    
    public void UpdateName(string newName)
    {
        UpdateName(newName, string.Empty, false);
    }

    public void UpdateName(int newName)
    {
        UpdateName(newName.ToString(), string.Empty, false);
    }

    public void UpdateName(int newName, bool load)
    {
        UpdateName(newName.ToString(), string.Empty, load);
    }

    public void UpdateName(string newName, bool load)
    {
        UpdateName(newName, string.Empty, load);
    }

    /// <summary>
    /// When load is true, newName is a key for GetName.GetText. suf is appended after the lookup,
    /// so it is never looked up. Child 0 gets the text only if it has a GUIText.
    /// </summary>
    public void UpdateName(string newName, string suf, bool load)
    {
        if (GetComponent<GUIText>() != null)
        {
            if (load)
                newName = GetName.GetText(newName);

            GetComponent<GUIText>().text = newName + suf;
            if (transform.childCount > 0 && transform.GetChild(0).GetComponent<GUIText>() != null)
                transform.GetChild(0).GetComponent<GUIText>().text = newName + suf;
        }
    }
}
