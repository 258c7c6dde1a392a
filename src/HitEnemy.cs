/*
 * Routes damage to a target.
 */
using UnityEngine;

public class HitEnemy : MonoBehaviour
{
    /// <summary>
    /// IDamegable targets take the damage with player 1, force 1500 and radius 0 unless already
    /// kaput. Tag villagerO uses VillagerOAI.Hit. It returns false only for an already dead target,
    /// so other targets report true without taking damage.
    /// </summary>
    public static bool Hit(GameObject enemy, GameObject target, float damage)
    {
        IDamegable idamegable = target.GetComponent<IDamegable>();

        if (idamegable != null)			//target implements interface IDamegable
        {
            if (idamegable.Kaput == true)
                return false;
            idamegable.Hit(damage,enemy.transform.position,1,1500,0);
            return true;
        }

        switch (target.transform.tag)
        {
            case "villagerO":
                if (target.GetComponent<VillagerOAI>().kaput) 
                    return false; 
                target.GetComponent<VillagerOAI>().Hit(damage, 1); 
                break;
        }  
        return true;
    }
}
