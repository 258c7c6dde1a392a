/*
 * Starts an attack loop when the player enters this trigger, playing attack1 or attack2 every one
 * to three seconds while the player stays inside.
 */
using System;
using UnityEngine;
using System.Collections;
public class ScorpionMotherView : MonoBehaviour
{
    public Animation ScorpionAnimations;
    [SerializeField]
    bool attack = false;
    [SerializeField]
    bool caneAttack = false;
    void OnTriggerEnter(Collider coll)
    {
        if (coll.transform.tag == "Player")
        {
            // attack prevents a second loop from starting, and caneAttack keeps the running one
            // going.
            if (!attack)
                StartCoroutine(Attack());
            caneAttack = true;
        }
    }
    void OnTriggerExit(Collider coll)
    {
        if (coll.transform.tag == "Player")
        {
            caneAttack = false;
        }
    }
    IEnumerator Attack()
    {
        attack = true;
        do
        {
            if (ScorpionAnimations && !ScorpionAnimations.IsPlaying("attack1") && !ScorpionAnimations.IsPlaying("attack2"))
            {
                // Random.Range(1, 3) on integers excludes 3, giving attack1 or attack2.
                ScorpionAnimations.Play("attack" + UnityEngine.Random.Range(1, 3));
            }
            // caneAttack is checked only after the wait, so one more wait passes after the player
            // leaves.
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, 3.0f));
        } while (caneAttack);
        attack = false;
    }
}
