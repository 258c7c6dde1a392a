/*
 * Damages what a mother enemy's attack trigger touches. A Player takes the full damage through
 * Stats.HPMinus, and with petUpgrade 1 the pet is also told to attack this object. The pet (tag
 * mojaOpica) takes a tenth through PetAI.Hit. Scorpion-named hitboxes also start attack clips on
 * the parent ScorpionMotherAI's animated object.
 */
using UnityEngine;

public class MotherAttack : MonoBehaviour
{

    public int damage = 60;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.transform.tag == "Player")
        {
            coll.gameObject.GetComponent<Stats>().HPMinus((float)damage, base.transform.position);
            if (Inventory.petUpgrade == 1)
            {
                PetAI.instance.Attack(gameObject, false);
            }
            if (transform.name.Contains("Scorpion"))
            {
                // Both Play calls start their clips, and a third is started only when both return
                // true. Random.Range with int bounds excludes 3, so that clip is attack1 or
                // attack2.
                if (transform.parent.GetComponent<ScorpionMotherAI>().objWithAnim.GetComponent<Animation>().Play("attack1")
                    && transform.parent.GetComponent<ScorpionMotherAI>().objWithAnim.GetComponent<Animation>().Play("attack2"))
                    transform.parent.GetComponent<ScorpionMotherAI>().objWithAnim.GetComponent<Animation>().Play("attack" + Random.Range(1, 3));
            }
        }
        else if (coll.gameObject.tag == "mojaOpica")
        {
            // damage / 10 is integer division before the float cast, so 60 gives 6 and 65 would
            // also give 6.
            FindObjectOfType<PetAI>().Hit(Inventory.petId, coll.gameObject, (float)(damage / 10), base.transform.position, 0);
            if (transform.name.Contains("Scorpion"))
            {
                if (transform.parent.GetComponent<ScorpionMotherAI>().objWithAnim.GetComponent<Animation>().Play("attack1")
                    && transform.parent.GetComponent<ScorpionMotherAI>().objWithAnim.GetComponent<Animation>().Play("attack2"))
                    transform.parent.GetComponent<ScorpionMotherAI>().objWithAnim.GetComponent<Animation>().Play("attack" + Random.Range(1, 3));
            }
        }
    }
}
