/*
 * Sometimes plays a splash sound on spawn, and spawns one emitter each time the object drops back
 * below a height after rising above it.
 */
using UnityEngine;

public class KrakenSplash : MonoBehaviour
{
    bool emit = false;
    public GameObject emiter;

    void Awake()
    {
        if ((UnityEngine.Random.value) < 0.5)
        {
            // The int Range excludes 124, so the clip index is 120 to 123.
            Sound.Play(Sound.clip[UnityEngine.Random.Range(120, 124)], transform.position, 160f);
        }
    }

    void Update()
    {
        // Rising above 21 arms the flag; the first drop below 20.5 spawns one emitter and disarms
        // it.
        if (emit == true)
        {
            if (transform.position.y < 20.5f)
            {
                GameObject go = Instantiate(emiter, new Vector3(transform.position.x, 20.8f, transform.position.z), Quaternion.identity);
                emit = false;
            }
        }
        if (emit == false)
        {
            if (transform.position.y > 21)
            {
                emit = true;
            }
        }
    }
}
