/*
 * Sets the static VillagerOAI.utok flag when a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class CamouflageAttack : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
            if (col.transform.tag == "Player")
            {
                VillagerOAI.utok = true;
            }
    }
}
