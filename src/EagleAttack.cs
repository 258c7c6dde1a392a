/*
 * Deals contact damage from a trigger on part of the creature. The first Player, mob, mobpart or
 * pet to enter takes damage, and no further hit lands until something leaves the trigger. Once the
 * root's IDamegable reports death, the component disables itself.
 */
using UnityEngine;

public class EagleAttack : MonoBehaviour
{
    private IDamegable dmg;
    public int damage = 21;
    private bool attack = true;

    // Use this for initialization
    void Awake()
    {
        dmg = transform.root.GetComponent<IDamegable>();
    }
    
    void OnTriggerEnter(Collider coll)
    {
        if (dmg.Kaput)
        {
            enabled = false;
            return;
        }
            

        if (attack)
        {
            if (coll.transform.tag == "Player")
            {
                coll.gameObject.GetComponent<Stats>().HPMinus(damage, transform.position);
                attack = false;
            }
            else if (coll.transform.tag == "mob" || coll.transform.tag == "mobpart")
            {
                coll.gameObject.GetComponent<IDamegable>().Hit(damage, 0);
                attack = false;
            }
            else if (coll.transform.tag == "mojaOpica")
            {
                FindObjectOfType<PetAI>().Hit(Inventory.petId, coll.gameObject, damage, 0);
                attack = false;
            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
        // Any collider leaving re-arms the attack, not only the one that was hit.
        if (!attack)
        {
            attack = true;
        }
    }
}
