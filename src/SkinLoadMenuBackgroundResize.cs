/*
 * On enable, scales this object so a 200x200 base matches the referenced rect's size; for example,
 * 400x300 gives a scale of (2, 1.5, 1).
 */
using UnityEngine;

public class SkinLoadMenuBackgroundResize : MonoBehaviour {

    public RectTransform rectTrabsform;

    void OnEnable()
    {
        Vector2 siseDelta = rectTrabsform.sizeDelta;

        transform.localScale = new Vector3(siseDelta.x / 200, siseDelta.y / 200, 1);
    }
}
