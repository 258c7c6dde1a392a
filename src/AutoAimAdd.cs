/*
 * Attaches a VelkaHlava component to one target and keeps this object's root in
 * AutoAimController's aim list while it is visible.
 */
using UnityEngine;

public class AutoAimAdd : MonoBehaviour
{
    public GameObject VelkaHlava;

    private void Awake()
    {
        // The first match wins: the VelkaHlava field, else this object if it is tagged hlava, else
        // its parent if that is tagged hlava.
        if (VelkaHlava != null)
        {
            VelkaHlava.AddComponent<VelkaHlava>();
            return;
        }
        if (transform.tag == "hlava")
        {
            this.gameObject.AddComponent<VelkaHlava>();
            return;
        }
        if (transform.parent != null && transform.parent.tag == "hlava")
        {
            transform.parent.gameObject.AddComponent<VelkaHlava>();
        }
    }

    private void OnBecameVisible()
    {
        AutoAimController.AddToAimList(transform.root);
    }

    private void OnBecameInvisible()
    {
        AutoAimController.RemoveFromAimList(transform.root);
    }
}
