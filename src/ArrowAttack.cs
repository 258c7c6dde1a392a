/*
 * Arrow projectile that, once flying fast enough, switches its collider to a trigger and resolves
 * hits in OnTriggerEnter. Explosive arrows damage whatever they hit or else act on the block just
 * ahead, then release the explosion object and destroy themselves. Plain arrows raycast back along
 * their path to find the real contact point and angle, then either stick into the target or bounce
 * off. hitTimer links ReflectArrow and Update, holding the collider solid for a moment after a
 * bounce.
 */
using System;
using UnityEngine;

public class ArrowAttack : AerodynamicBallisticRigidbody
{

	private float scale;
    private Vector3i pos;
    public bool explosive;
    private DataBlock prazdny;
    public ExplosiveArrow explosiveArrow;
    public GameObject explosiveArrowObject;
    public Collider myCollider;
    private float hitTimer;
    private int damage = 25;

    private void Awake()
    {
        explosive = false;
    }

	protected override void Start()
	{
        base.Start();

        prazdny = default(DataBlock);
        scale = 0.5f;

        myCollider = GetComponent<Collider>();

        Sound.Play(Sound.clip[136], gameObject);
    }

    protected override void Update()
    {
        base.Update();

        // After a bounce the collider stays solid until hitTimer runs out, and becomes a trigger
        // again only when speed exceeds 10 (sqrMagnitude 100).
        if (!myCollider.isTrigger)
        {
            if (hitTimer > 0)
            {
                hitTimer -= Time.deltaTime;
            }
            else if (myRigidbody.velocity.sqrMagnitude > 100)
            {
                myCollider.isTrigger = true;
            }
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        if(!coll.isTrigger)
        {
            if (explosiveArrow != null)
            {
                if (!DoDamageToMobPlayer(coll))
                {
                    CheckBlock(transform.position + transform.forward * 0.5f);
                }

                // The explosion object is unparented before the Destroy below so that it is not
                // destroyed along with the arrow.
                if(transform.childCount > 1)
                {
                    explosiveArrow.Play(Vector3i.one);
                    explosiveArrowObject.transform.parent = null;
                }

                Destroy(gameObject);
            }
            else
            {
                Vector3 hitPosition;
                float dotAngle;
                GetHitPosition(coll.transform, out hitPosition, out dotAngle);

                // Colliders on layer 29 take damage, then stick or bounce depending only on the
                // hit angle. Motor boats make the arrow bounce at any angle.
                if (coll.gameObject.layer == 29)
                {
                    IDamegable dam = coll.gameObject.GetComponent<IDamegable>();
                    if (dam != null)
                    {
                        dam.Hit(damage, transform.position, 0, 1500, 0);
                    }

                    // dotAngle is the cosine between the flight direction and the surface normal,
                    // so values under 0.5 mean a glancing hit. A missed raycast leaves it at 0,
                    // which also bounces.
                    if (dotAngle < 0.5f || coll.gameObject.GetComponent<BaseMotorBoat>())
                    {
                        ReflectArrow(hitPosition - transform.forward * 0.5f);
                    }
                    else StickArrow(hitPosition, coll.transform);
                }
                else
                {
                    if (DoDamageToMobPlayer(coll))
                    {
                        Destroy(gameObject);
                    }
                    else
                    {
                        float bHP = GetHitedBlockHP(hitPosition + transform.forward * 0.5f);
                        // Example: a head-on hit (dot 1) on a block with 4 HP gives 1 - 0.5 = 0.5,
                        // so the arrow bounces; with 3 HP it gives 0.5 - 0.5 = 0, so it sticks.
                        // Empty or undamageable cells report 100 HP, which yields at least 0.5, so
                        // the arrow always bounces off them.
                        float force = Mathf.Clamp01((bHP - 2f) / 2f) - Mathf.Clamp(dotAngle / 2f, 0f, 0.5f);
                        if (force >= 0.5f) ReflectArrow(hitPosition - transform.forward * 0.5f);
                        else StickArrow(hitPosition, coll.transform);
                    }
                }
            }
        }        
    }

    private void StickArrow(Vector3 position, Transform t)
    {
        if (!myRigidbody) { return; }

        transform.position = position;
        transform.parent = t;
        myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
        // Only this component is removed, so the frozen arrow stays as a child of the hit
        // transform and moves with it.
        Destroy(this);
    }
    private void ReflectArrow(Vector3 position)
    {
        // Making the collider solid lets physics bounce the arrow. The 0.5 s timer stops Update
        // from restoring the trigger straight away.
        hitTimer = 0.5f;
        transform.position = position;
        myCollider.isTrigger = false;
    }

    /// <summary>
    /// Returns true only when damage was dealt, and callers then destroy the arrow instead of
    /// acting on blocks. Pets are hit only when Inventory.opica is set, and the pet then attacks
    /// this arrow.
    /// </summary>
    bool DoDamageToMobPlayer(Collider coll)
    {
        if (coll.gameObject.layer == MapLOD.playerLayer)
        {
            coll.gameObject.GetComponent<Stats>().HPMinus(damage, transform.position);
            return true;
        }
        else if (coll.gameObject.layer == MapLOD.petLayer)
        {
            if (Inventory.opica)
            {
                IDamegable dam = coll.gameObject.GetComponent<IDamegable>();
                dam.Hit(damage, transform.position, 0, 1500, 0);
                FindObjectOfType<PetAI>().Attack(gameObject, true);
                return true;
            }
        }
        else
        {
            IDamegable m = coll.gameObject.GetComponent<IDamegable>();
            if (m != null)
            {
                m.Hit(damage, transform.position, 0, 1500, 0f);
                return true;
            }
        }
        return false;
    }

    void CheckBlock(Vector3 position)
    {
        // Empty cells and blocks whose name contains "Spawn" are left alone.
        Vector3i pos = Vector3i.V3ToV3i(position);
        DataBlock dataBlock = Map.instance.GetBlock(pos);

        if (dataBlock.block == null || dataBlock.block.name.Contains("Spawn"))
        {
            return;
        }

        if (dataBlock.block.blockID == 215)
        {
            // The scene object is found by a name built from its coordinates, for example
            // "Explosive Block#3#4#5". It is started with a random 0.2–0.4 delay unless it is
            // already on.
            GameObject explosiveBlock = GameObject.Find("Explosive Block#" + pos.x + "#" + pos.y + "#" + pos.z);
            if (explosiveBlock != null && explosiveBlock.transform.childCount > 0)
            {
                if (explosiveBlock.GetComponent<ExplosiveBlockAc>().on == false)
                {
                    explosiveBlock.transform.GetChild(0).GetComponent<ExplosiveBlock>().Play(UnityEngine.Random.Range(0.2f, 0.4f));
                }
            }
        }
        else if (dataBlock.block.blockID == 324)
        {
            GameObject mineBlock = GameObject.Find("Mine Trap Active#" + pos.x + "#" + pos.y + "#" + pos.z);
            if (mineBlock != null && mineBlock.transform.childCount > 0)
            {
                if (mineBlock.GetComponent<MineTrapAc>().on == false)
                {
                    mineBlock.transform.GetChild(0).GetComponent<MineTrap>().Play(UnityEngine.Random.Range(0.2f, 0.4f));
                }
            }
        }
        else
        {

            if (dataBlock.block.canBeDamaged)
            {
                // Damageable blocks are replaced with prazdny, the default DataBlock, except when
                // GameManager.mpl is set and mpmode is 2.
                if (!GameManager.mpl || GameManager.mpmode != 2)
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance, pos, prazdny);
                }
            }
        }
    }

    private float GetHitedBlockHP(Vector3 position)
    {
        DataBlock dBlock = Map.instance.GetBlock(Vector3i.V3ToV3i(position));
        if (dBlock.block == null) { return 100; }
        if (dBlock.block.canBeDamaged)
        {
            float hp = dBlock.block.hp;
            float life = hp / 16f;

            // Damage data 1–15 interpolates toward hp - hp/16. For hp 16 and data 5 that gives
            // Lerp(0, 15, 1/3) = 5; data 0 returns the full hp.
            return dBlock.data > 0 ? Mathf.Lerp(0, hp - life, dBlock.data / 15f) : hp;
        }
        return 100f;
    }

    private void GetHitPosition(Transform t, out Vector3 hitPosition, out float dotAngle)
    {
        hitPosition = transform.position;
        dotAngle = 0;
        RaycastHit hit = new RaycastHit();

        // The ray starts 2.5 behind the arrow and reaches 3, so it covers 0.5 ahead. It masks to
        // the hit collider's layer, excludes the arrow's own layer and ignores triggers. A hit
        // counts only if it lands on t itself.
        if (Physics.Raycast(new Ray(transform.position - transform.forward * 2.5f, transform.forward), out hit, 3,
               (1 << t.gameObject.layer) & ~(1 << gameObject.layer), QueryTriggerInteraction.Ignore))
        {
            if (hit.collider.transform == t)
            {
                hitPosition = hit.point;
                dotAngle = -Vector3.Dot(hit.normal, transform.forward);
            }
        }
    }

}
