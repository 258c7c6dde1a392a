/*
 * Has unused private fields and empty Start and Update, so does nothing.
 */
using UnityEngine;

public class ShowCameraSettings : MonoBehaviour
{
    string actualScene;
    GameObject cam;

    void Start()
    {
    }

    void Update()
    {
    }
}
