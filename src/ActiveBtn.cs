/*
 * Dims or restores legacy GUI elements and their children. On, a texture gets a gray tint at half
 * alpha and text gets full alpha; off halves both alphas. All three overloads pass child recursion
 * to the GameObject overload.
 */
using UnityEngine;

public class ActiveBtn : MonoBehaviour {

	public static void Set(GameObject go, bool on)
    {
        if(go)
        {
            if(go.GetComponent<GUITexture>()!= null)
            {
                go.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, on ? 0.5f : 0.25f);
            }
            if (go.GetComponent<GUIText>() != null)
            {
                Color color = go.GetComponent<GUIText>().color;
                // Text keeps its own RGB; only its alpha changes.
                go.GetComponent<GUIText>().color = new Color(color.r, color.g, color.b, on ? 1.0f : 0.5f);
            }

            for (int i = 0; i < go.transform.childCount; i++)
            {
                
                // A child named lockBtn is skipped together with its whole subtree.
                if(go.transform.GetChild(i).name != "lockBtn")
                {
                    Set(go.transform.GetChild(i).gameObject, on);
                }
                
            }
        }
    }
    public static void Set(GUITexture go, bool on)
    {
        if (go)
        {
            go.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, on ? 0.5f : 0.25f);

            for (int i = 0; i < go.transform.childCount; i++)
            {
                // Direct children recurse without the lockBtn check, which applies only from the
                // grandchildren down.
                Set(go.transform.GetChild(i).gameObject, on);
            }
        }
    }
    public static void Set(string goName, bool on)
    {
        // GameObject.Find returns only active objects, so a missing or inactive name makes this
        // call do nothing.
        GameObject go =GameObject.Find(goName);
        if (go)
        {
            if (go.GetComponent<GUITexture>() != null)
            {
                go.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, on ? 0.5f : 0.25f);
            }
            if (go.GetComponent<GUIText>() != null)
            {
                Color color = go.GetComponent<GUIText>().color;
                go.GetComponent<GUIText>().color = new Color(color.r, color.g, color.b, on ? 1.0f : 0.5f);
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                // Here too direct children skip the lockBtn check.
                Set(go.transform.GetChild(i).gameObject, on);
            }
        }
    }
	
}
