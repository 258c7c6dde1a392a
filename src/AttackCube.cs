/*
 * Trigger cube, reachable through instance, that clears EnemyGenerator.attackZone and destroys
 * itself on Player contact or when that flag is already off.
 */
using UnityEngine;

public class AttackCube : MonoBehaviour 
{
    public static AttackCube instance;
    void Awake()
    {
        instance = this;    
    }

    void OnTriggerEnter(Collider coll)
    {
        if(coll.transform.tag == "Player" || !EnemyGenerator.attackZone)
        {
            EnemyGenerator.attackZone = false;
            Destroy(gameObject);
        }
    }
}
