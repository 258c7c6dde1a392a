/*
 * Trigger hit of the scorpion mother: players lose damage HP from this position and, with pet
 * upgrade 1, the pet attacks; layer 29 objects get Kaput set; mojaOpica objects take a tenth of
 * the damage as pet damage.
 */
using UnityEngine;
public class ScorpionMotherDoDamage : MonoBehaviour
{
    public int damage = 60;
    void OnTriggerEnter(Collider coll)
    {
        if (coll.transform.tag == "Player")
        {
            if (Inventory.petUpgrade == 1)
            {
                PetAI.instance.Attack(gameObject, false);
            }
            coll.gameObject.GetComponent<Stats>().HPMinus(damage, transform.position);
        }
        else if (coll.gameObject.layer == 29)
        {
            IDamegable d = (IDamegable)coll.gameObject.GetComponent<IDamegable>();
            if (d != null)
            {
                d.Kaput = true;
            }
        }
        else if (coll.gameObject.tag == "mojaOpica")
        {
            // Integer division, so 60 gives 6.
            FindObjectOfType<PetAI>().Hit(Inventory.petId, coll.gameObject, damage / 10, transform.position, 0);
            return;
        }
    }
}
