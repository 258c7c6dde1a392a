/*
 * Moves nothing itself but checks each frame for a block along the projectile's path. Explosive
 * block 215 is armed, and any other damageable block is cleared, except in multiplayer mode 2. The
 * child effect is detached and played at the block, and the projectile is destroyed. Touching the
 * player only plays the effect.
 */
using System;
using UnityEngine;

public class GulaAttack : MonoBehaviour
{
    /// <summary>
    /// Empty block written in place of destroyed blocks. Start creates it, so it exists before the
    /// first Update.
    /// </summary>
    DataBlock prazdny;
    Vector3i pos;

    void Start()
    {
        prazdny = new DataBlock();
    }
    
    void Update()
    {
        Vector3 dir = transform.forward;
        // The ray starts 0.875 × the z scale behind the projectile and is as long as the z scale,
        // so it covers the space just behind and at the current position.
        Ray ray = new Ray(transform.position - dir * transform.localScale.z * 0.875f, dir * transform.localScale.z);
        if (Map.instance.RaycastExplosive(ray, transform.localScale.z, out pos))
        {
            DataBlock blok = Map.instance.GetBlock(pos);
            if (blok.block.blockID == 215)
            {
                // The explosive block's object is looked up by a name built from its cell
                // coordinates, and its fuse is armed for 0.2 to 0.4 seconds unless it is already
                // on.
                GameObject tnt = GameObject.Find("Explosive Block#" + pos.x + "#" + pos.y + "#" + pos.z);

                if (tnt && tnt.transform.childCount > 0 && !tnt.GetComponent<ExplosiveBlockAc>().on)
                {
                    tnt.transform.GetChild(0).GetComponent<ExplosiveBlock>().Play(UnityEngine.Random.Range(0.2f, 0.4f));
                }
            }
            else if (blok.block.canBeDamaged)
            {
                if (!GameManager.mpl || GameManager.mpmode != 2)
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance, pos, prazdny);
                }
            }
            // The effect child is detached before destruction so it outlives the projectile.
            transform.GetChild(0).GetComponent<OhnivaGula>().Play(pos);
            transform.GetChild(0).parent = null;
            DestroyImmediate(gameObject);
        }
    }
    void OnTriggerEnter(Collider coll)
    {
        if (coll.transform.tag == "Player")
        {
            ExplosiveArrowAnim();
            Destroy(gameObject);
        }
    }
    void ExplosiveArrowAnim()
    {
        if (transform.childCount > 0)
        {
            transform.GetChild(0).GetComponent<OhnivaGula>().Play(pos);
            transform.GetChild(0).parent = null;
        }
    }
}
