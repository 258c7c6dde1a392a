/*
 * Plays an explosive arrow's blast. Play starts Explosion, which waits 0.1 s, plays a sound and
 * particles, may request a water check and enables the trigger collider. OnTriggerEnter damages
 * overlapping targets by tag, with knockback only while firstFrame is still true. One frame after
 * enabling, the collider shrinks and the object is destroyed a second later. It changes no blocks
 * and applies damage without any survival-mode check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplosiveArrow : MonoBehaviour
{
    /// <summary>
    /// Block used in Awake to build the voda DataBlock.
    /// </summary>
    public Block water;


    private DataBlock voda;

    private static Dictionary<string, int> gu;

    public BoxCollider myCollider;
    private HintManager hint_manager;
    private VillagerGenerator villageGen;
    private AztecGate aztecGate;
    private int islandID;
    /// <summary>
    /// Cleared one frame after the collider is enabled; it chooses between the knockback and plain
    /// Hit overloads.
    /// </summary>
    private bool firstFrame = true;

    private void Awake()
    {
        voda = new DataBlock(water);
        hint_manager = HintManager.instance;
        villageGen = VillagerGenerator.instance;
        aztecGate = AztecGate.instance;
    }

    /// <summary>
    /// pos is the cell used for the water check; passing Vector3i.one skips that check.
    /// </summary>
    public void Play(Vector3i pos)
    {
        StartCoroutine(Explosion(0.1f,pos));
    }

    private IEnumerator Explosion(float activationTime,Vector3i pos)
    {      
        yield return new WaitForSeconds(activationTime);
        // The clip index always works out to 68.
        Sound.Play(Sound.clip[5 + 63], transform.position, 100);
        ParticleSystem ps = GetComponent<ParticleSystem>();
        // Play is called only when the system is not already running, so a running system is not
        // restarted.
        if (!ps.isPlaying)
        {
            ps.Play();
        }
        // At height 20 or lower, Zalievac is asked to check for refilling water at pos.
        if (pos != Vector3i.one && pos.y <= 20)
        {
            StartCoroutine(Zalievac.instance.CheckForAddingWater(true, pos, Map.instance));
        }
        // Enabling the collider lets overlaps report through OnTriggerEnter; one yielded frame
        // later the collider is reduced to one unit.
        myCollider.enabled = true;
        yield return 0;
        firstFrame = false;
        myCollider.size = Vector3.one;
        Destroy(gameObject, 1f);
    }

    private void OnTriggerEnter(Collider coll)
    {
        // Damageable targets take a flat 20 damage whatever their distance. The tag switch only
        // sets attack flags: on island 8, villager-side tags start the villager attack and spawn;
        // on islands 18 or 42, some tags set TraderAI18.Utok; Aztec tags close the gate. Each of
        // these happens only if ShowHint returns false.
        IDamegable damageable = coll.gameObject.GetComponent<IDamegable>();
        islandID = GameManager.GetIslandID();
        if (damageable != null)
        {
            switch (coll.transform.tag)
            {
                case "mob":
                    if (islandID == 8 && !VillagerAI.Utok)
                    {
                        if (!hint_manager.ShowHint(24))
                        {
                            VillagerAI.Utok = true;
                            villageGen.Spawn(true);
                        }
                    }
                    break;
                case "villager":
                    if (islandID == 8 && !VillagerAI.Utok)
                    {
                        if (!hint_manager.ShowHint(24))
                        {
                            VillagerAI.Utok = true;
                            villageGen.Spawn(true);
                        }
                    }
                    break;
                case "trader0":
                    if (islandID == 8 && !VillagerAI.Utok)
                    {
                        if (!hint_manager.ShowHint(24))
                        {
                            VillagerAI.Utok = true;
                            villageGen.Spawn(true);
                        }
                    }
                    break;
                case "builder16":
                    if (islandID == 18 || islandID == 42)
                    {
                        if (!TraderAI18.Utok && !hint_manager.ShowHint(38))
                        {
                            TraderAI18.Utok = true;
                        }
                    }
                    break;
                case "shooter16":
                    if (islandID == 18 || islandID == 42)
                    {
                        if (!TraderAI18.Utok && !hint_manager.ShowHint(38))
                        {
                            TraderAI18.Utok = true;
                        }
                    }
                    break;
                case "trader2":
                case "trader3":
                    if (islandID == 18 && !TraderAI18.Utok && !hint_manager.ShowHint(38))
                    {
                        TraderAI18.Utok = true;
                    }
                    break;
                case "aztecBuilder":
                    if (islandID == 47)
                    {
                        if (!hint_manager.ShowHint(47))
                        {
                            AztecAI.Utok2 = true;
                            aztecGate.ZatvorBranu();
                        }
                    }
                    else if (!hint_manager.ShowHint(46))
                    {
                        AztecAI.Utok = true;
                        aztecGate.ZatvorBranu();
                    }
                    break;
                case "aztecArcher":
                    if (islandID == 47)
                    {
                        if (!hint_manager.ShowHint(47))
                        {
                            AztecAI.Utok2 = true;
                            aztecGate.ZatvorBranu();
                        }
                    }
                    else if (!hint_manager.ShowHint(46))
                    {
                        AztecAI.Utok = true;
                        aztecGate.ZatvorBranu();
                    }
                    break;
                case "aztecShaman":
                case "aztecTrader":
                    if (islandID == 47)
                    {
                        if (!hint_manager.ShowHint(47))
                        {
                            AztecAI.Utok2 = true;
                            aztecGate.ZatvorBranu();
                        }
                    }
                    else if (!hint_manager.ShowHint(46))
                    {
                        AztecAI.Utok = true;
                        aztecGate.ZatvorBranu();
                    }
                    break;
                case "aztecVillager":
                    if (islandID == 47)
                    {
                        if (!hint_manager.ShowHint(47))
                        {
                            AztecAI.Utok2 = true;
                            aztecGate.ZatvorBranu();
                        }
                    }
                    else if (!hint_manager.ShowHint(46))
                    {
                        AztecAI.Utok = true;
                        aztecGate.ZatvorBranu();
                    }
                    break;
            }
            if (firstFrame)
            {
                // The knockback origin is placed 1.5 units behind the arrow along its forward
                // axis.
                damageable.Hit(20f, transform.position - transform.forward * 1.5f, 1, 2000f, 4f);
            }
            else
            {
                damageable.Hit(20f, 1);
            }
        }
        else
        {
            // Targets without IDamegable are matched by tag: the player takes 10 with 5 as the
            // third argument, while the pet and villagerO take 20; any other tag is ignored.
            switch (coll.transform.tag)
            {
                case "Player":
                    coll.gameObject.GetComponent<Stats>().HPMinus(10f, base.transform.position, 5f);
                    break;
                case "mojaOpica":
                    FindObjectOfType<PetAI>().Hit(Inventory.petId, coll.gameObject, 20f, 1);
                    break;
                case "villagerO":
                    coll.gameObject.GetComponent<VillagerOAI>().Hit(20f, 1);
                    break;
            }
        }
    }
}
