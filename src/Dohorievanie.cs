/*
 * Once the parent loses its own parent, shrinks the child particles and dims the light each frame.
 */
using UnityEngine;

public class Dohorievanie : MonoBehaviour
{
    void Update()
    {
        if (transform.parent.parent == null)
        {
            transform.GetChild(0).GetComponent<ParticleSystem>().startSize -= Time.deltaTime * 0.3f;
            GetComponent<Light>().intensity -= Time.deltaTime * 0.5f;
        }

    }
}
