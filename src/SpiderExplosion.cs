/*
 * Once its particle system plays, queues this object's destruction after 3 seconds.
 */
using UnityEngine;

public class SpiderExplosion : MonoBehaviour
{
    void Update()
    {
        if (GetComponent<ParticleSystem>().isPlaying)
        {
            Destroy(gameObject, 3f);
        }
    }
}
