/*
 * Keeps this object at its parent's origin and damages whatever it collides with, picking the kind
 * of target by tag.
 */
using System;
using UnityEngine;


public class KrakenAttack : MonoBehaviour
{
    public int damage;

    private void Update()
    {
        // Resetting every frame undoes any push from physics, so the collider stays at the
        // parent's origin.
        if (transform.localPosition != Vector3.zero)
        {
            transform.localPosition = Vector3.zero;
        }
    }

    private void OnCollisionEnter(Collision coll)
    {
        if (coll.transform.tag == "Player")
        {
            coll.gameObject.GetComponent<Stats>().HPMinus((float)damage, coll.transform.position);
        }
        else if (coll.transform.tag == "boat")
        {
            IDamegable _IDamegable = coll.gameObject.GetComponent<IDamegable>();
            if (_IDamegable != null)
            {
                // Boats take a fixed 500, whatever damage is set to.
                _IDamegable.Hit(500, 0);
            }
        }
        else if (coll.transform.tag == "eagle")
        {
            coll.gameObject.GetComponent<EagleAI>().Hit((float)damage, 0);
        }
        else if (coll.gameObject.tag == "mojaOpica")
        {
            // damage / 10 is integer division done before the cast, so a damage of 25 gives 2.
            UnityEngine.Object.FindObjectOfType<PetAI>().Hit(Inventory.petId, coll.gameObject, (float)(damage / 10), transform.position, 0);
        }
    }
}
