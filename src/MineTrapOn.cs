/*
 * Sets off the child MineTrap when the detonate key is pressed. It also does so after a
 * three-second arming delay, when a mob, the player or a layer-26 object enters its trigger.
 */
using UnityEngine;

public class MineTrapOn : MonoBehaviour
{
    public static bool playerGPS;
    private bool playerGP;
    public MineTrap myExplosion;
    public MineTrapAc mineTrapAc;
    private float cas;
    private bool mozes;

    private void Awake()
    {
        // The static value is copied once, so later changes do not reach this mine.
        playerGP = playerGPS;
    }

    private void Update()
    {
        // cas counts up to 3 seconds; after that, detonation on contact is allowed.
        if (cas < 3.0f)
        {
            cas = cas + Time.deltaTime;
        }
        else
        {
            mozes = true;
        }
        if (playerGP)
        {
            if (Options1.instance.DetonateMines_Key() && !GameState.IsPause && GameState.IsPlaying)
            {
                // childCount > 0 checks that the MineTrap child still exists; on blocks a second
                // detonation.
                if (transform.childCount > 0 && !mineTrapAc.on)
                {
                    myExplosion.Play(0.5f);
                }
            }
        }
        else
        {
            if (Options1.instance.DetonateMines_Key() && !GameState.IsPause && GameState.IsPlaying)
            {
                if (transform.childCount > 0 && !mineTrapAc.on)
                {
                    myExplosion.Play(0.5f);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (mozes)
        {
            if (col.transform.tag == "mob" || col.transform.tag == "Player" || col.gameObject.layer == 26)
            {
                if (transform.childCount > 0 && !mineTrapAc.on)
                {
                    myExplosion.Play(0.5f);
                }
            }
        }
    }
}
