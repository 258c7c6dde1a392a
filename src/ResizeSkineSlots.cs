/*
 * Sizes a slot grid panel by screen aspect at Awake, using the same 1.66 threshold as
 * RepositionAxis, then divides the panel evenly into grid cells.
 */
using UnityEngine;

using UnityEngine.UI;

public class ResizeSkineSlots : MonoBehaviour
{
    public GridLayoutGroup glg;
    public RectTransform rt;
    [Header("9 x 16")]
    public int resX1;
    public int resY1;
    [Header("10 x 16")]
    public int resX2;
    public int resY2;
    [Header("Selectors")]
    public int rows;
    public int colums;

	void Awake () {
        float aspectRatio = (float)Options1.instance.screenWidth / (float)Options1.instance.screenHeight;

        
        if (aspectRatio < 1.66f)
            rt.sizeDelta = new Vector2(resX2, resY2);
        else
            rt.sizeDelta = new Vector2(resX1, resY1);

        // Width is divided by rows and height by colums: for example, 600x400 with rows 3 and
        // colums 2 gives 200x200 cells.
        glg.cellSize = new Vector2(rt.sizeDelta.x / rows, rt.sizeDelta.y / colums);
	}
}
