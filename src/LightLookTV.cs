/*
 * Spins this object 0.6 degrees about Y each frame while playing and unpaused, so its speed
 * follows the frame rate.
 */
using UnityEngine;

public class LightLookTV : MonoBehaviour
{
    void Update()
    {
        if (!GameState.IsPause && GameState.IsPlaying)
        {
            transform.Rotate(0f, 0.6f, 0f);
        }
    }
}
