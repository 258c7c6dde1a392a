/*
 * Doubles the object's scale at start when Builder.hlavaTimer is positive.
 */
using UnityEngine;

public class VelkaHlava : MonoBehaviour {
    public const float HLAVA_SCALE = 2.0f;

    void Start()
    {
        if (Builder.hlavaTimer > 0.0f)
            transform.localScale = transform.localScale * HLAVA_SCALE;
    }
}
