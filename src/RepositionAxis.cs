/*
 * Chooses one of two inspector-set local positions by screen aspect at Awake. Below 1.66, as with
 * 16:10 = 1.6, it uses pos2; otherwise, as with 16:9 ≈ 1.78, it uses pos1.
 */
using UnityEngine;

public class RepositionAxis : MonoBehaviour
{
    [Header("9 x 16")]
    public Vector3 pos1;
    [Header("10 x 16")]
    public Vector3 pos2;

    private void Awake()
    {
        float aspectRatio = (float)Options1.instance.screenWidth / (float)Options1.instance.screenHeight;
        if (aspectRatio < 1.66f)
            transform.localPosition = pos2;
        else
            transform.localPosition = pos1;
    }
}
