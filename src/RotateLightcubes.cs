/*
 * Turns this object 0.4 degrees about Z each frame while playing and unpaused.
 */
using UnityEngine;

public class RotateLightcubes : MonoBehaviour
{
    void Update()
    {
        if (!GameState.IsPause && GameState.IsPlaying)
        {
            transform.Rotate(new Vector3(0, 0, 0.4f));
        }
    }
}
