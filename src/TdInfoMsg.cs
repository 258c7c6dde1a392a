/*
 * Destroys its own GameObject three seconds after it starts.
 */
using UnityEngine;

public class TdInfoMsg : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, 3);
    }
}
