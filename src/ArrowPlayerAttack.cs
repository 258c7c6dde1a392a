/*
 * Drives one fired arrow. Until it loses its parent it does nothing. After that, each frame it
 * grows scale, turns to face its own motion and casts a ray of that length ahead against the block
 * map. Damage is fixed once, on the first free frame, from inventory arrow damage times
 * build.CasDamage. A map hit passes through some blocks, sets off explosive blocks and mine traps,
 * or, for explosive arrows, clears the hit cell and its linked cells, and then the arrow is
 * removed. Trigger contacts are sorted by tag in OnTriggerStay. StrazcaCekuj and SmallCube set
 * per-island Utok flags.
 */
using UnityEngine;

public class ArrowPlayerAttack : MonoBehaviour
{
    /// <summary>
    /// Read in Start to decide explosive, and again on release for damage, so it must be assigned
    /// before Start runs.
    /// </summary>
    public Inventory inv;
    /// <summary>
    /// Supplies the CasDamage multiplier and holds the StrazcaTrigger child that StrazcaCekuj looks
    /// up on every call.
    /// </summary>
    public Builder build;
    /// <summary>
    /// Default DataBlock written into cells to clear them; created once in Start and reused by
    /// every clearing call.
    /// </summary>
    DataBlock prazdny;
    /// <summary>
    /// Computed once on the first frame after release; every later hit uses this same value.
    /// </summary>
    float damage;
    /// <summary>
    /// Cell filled in by RaycastExplosive; ExplosiveArrowAnim also falls back to it when called
    /// without a position.
    /// </summary>
    Vector3i pos;
    /// <summary>
    /// False until the first unparented Update sets it; OnTriggerStay ignores all contacts while it
    /// is false.
    /// </summary>
    public bool trigger;
    /// <summary>
    /// True when ArrowDamage is exactly 40 at Start; once cleared by changeProperty it never turns
    /// back on.
    /// </summary>
    bool explosive;
    /// <summary>
    /// Position and heading from the previous frame, used to aim the arrow along the way it
    /// actually moved.
    /// </summary>
    Vector3 oldpos;
    Vector3 olddir;
    /// <summary>
    /// Length factor for the map ray, grown toward 4 after release. From 0.5 at 6 per second it
    /// passes 4 after about 0.58 s, and the final step can overshoot slightly past 4.
    /// </summary>
    public float scale=0.5f;
    public GameObject _smallCube;
    HintManager hint_manager;
    VillagerGenerator village_gen;
    
    /// <summary>
    /// Setting this true makes the next Update clear explosive; the flag itself is never reset
    /// here.
    /// </summary>
    public bool changeProperty;

    /// <summary>
    /// Effect that plays on explosion. Its object is unparented before the arrow is destroyed, so
    /// it is not removed together with the arrow.
    /// </summary>
    public ExplosiveArrow explosiveArrow;
    public GameObject explosiveArrowObject;

    /// <summary>
    /// Found once in Start; OnChangeSomething is called on it after each achievement flag below is
    /// set.
    /// </summary>
    SteamStatsAndAchievements steam;

    void Start()
    {
        // Starts kinematic so the physics engine does not move the arrow; nothing in this class
        // turns that off.
        GetComponent<Rigidbody>().isKinematic = true;
        trigger = false;
        prazdny = new DataBlock();
        changeProperty = false;
        // Only the explosive decision is read here; damage is read again at release, so inventory
        // changes in between still count.
        explosive = inv.ArrowDamage() == 40;

        hint_manager = HintManager.instance;
        village_gen = VillagerGenerator.instance;
        steam = FindObjectOfType<SteamStatsAndAchievements>();
    }
    /// <summary>
    /// Ray from scale*0.875 behind the arrow along forward, with a direction of length scale. For
    /// example, scale 4 puts the origin 3.5 units back. It is rebuilt after each raycast, so every
    /// frame tests the segment computed on the frame before.
    /// </summary>
    public Ray ray;

    void Update()
    {
        // Runs before any other step, so an arrow switched by changeProperty behaves as a normal
        // arrow for the rest of its flight.
        if(changeProperty && explosive)
            explosive = false;
        
        // All movement and map logic runs only once the arrow has no parent; while parented,
        // Update does nothing else.
        if(transform.parent == null)
        {
            if(scale < 4)
                scale += Time.deltaTime*6;

            // The first free frame only sets things up and does no raycast; map hits start on the
            // next frame.
            if(!trigger)
            {
                // Caps the lifetime: an arrow that never hits anything is removed 15 s after
                // release.
                Destroy(gameObject, 15f);
                trigger = true;
                // Example: ArrowDamage 10 and CasDamage 1.5 give 15. In multiplayer mode 1 that
                // doubles to 30; in mode 2 it drops to 12. Explosive arrows skip this multiplayer
                // adjustment.
                damage = inv.ArrowDamage() * build.CasDamage();
                if(GameManager.mpl && !explosive)
                {
                    if(GameManager.mpmode == 1) damage *= 2f;
                    else if(GameManager.mpmode == 2) damage *= 0.8f;
                }
                // Records the baseline so the next frame can measure how far the arrow moved.
                oldpos = transform.position;
                olddir = transform.forward;
            }
            else
            {
                // Heading is the movement since last frame. A zero step keeps the previous
                // heading, because LookRotation cannot use a zero vector.
                var alpha = transform.position - oldpos;
                if(alpha == Vector3.zero)
                    alpha = olddir;
                else
                    olddir = alpha;
                transform.rotation = Quaternion.LookRotation(alpha);
                oldpos = transform.position;

                // Read after the rotation above, so the new ray follows the corrected heading.
                var forward = transform.forward;
                
                if(explosive)
                {
                    if(MapRayIntersection.RaycastExplosive(Map.instance, ray, scale, out pos))
                    {
                        DataBlock block = Map.instance.GetBlock(pos);
                        // Block 315 does not stop the arrow: the ray is moved forward and this
                        // frame ends with no effect.
                        if(block.block.blockID == 315)
                        {
                            ray = new Ray(transform.position-forward*scale*0.875f, forward*scale);
                            return;
                        }

                        if(block.block.blockID == 215)
                        {
                            // The scene object is found by a name built from the cell, e.g. cell
                            // (3,5,7) gives "Explosive Block#3#5#7". It is played, with a random
                            // value between 0.2 and 0.4, only if it exists, has a child and its
                            // ExplosiveBlockAc is not already on.
                            GameObject point = GameObject.Find("Explosive Block#" + pos.x + "#" + pos.y + "#" + pos.z);
                            if(point && point.transform.childCount>0 && !point.GetComponent<ExplosiveBlockAc>().on)
                            {
                                point.transform.GetChild(0).GetComponent<ExplosiveBlock>().Play(Random.Range(0.2f,0.4f));
                                StrazcaCekuj();
                            }
                        }
                        else if(block.block.blockID == 323 || block.block.blockID == 324)
                        {
                            // Block 323 is first swapped for 324, then the mine trap object is
                            // looked up the same way; a 324 cell is used as it is.
                            if(block.block.blockID == 323)
                                MapBuilder.SetBlockAndRebuild(Map.instance, pos, new DataBlock(BlockSet.instance.GetBlock(324)));

                            GameObject point = GameObject.Find("Mine Trap Active#" + pos.x + "#" + pos.y + "#" + pos.z);
                            if(point && point.transform.childCount>0 && !point.GetComponent<MineTrapAc>().on)
                            {
                                point.transform.GetChild(0).GetComponent<MineTrap>().Play(Random.Range(0.2f,0.4f));
                                StrazcaCekuj();
                            }
                        }
                        else if(block.block.canBeDamaged)
                        {
                            // Multiplayer mode 2 leaves map blocks intact; every other mode clears
                            // the hit cell.
                            if(!GameManager.mpl || GameManager.mpmode != 2)
                            {
                                MapBuilder.SetBlockAndRebuild(Map.instance, pos, prazdny);
                                // A drop is only considered in survival, for a non-null block that
                                // is not a GameObjectBlock.
                                if(GameManager.survival && block.block && !(block.block is GameObjectBlock))
                                    SmallCube(block.block, pos);
                                
                                Debug.Log("TU SOM");

                                // Clears the linked cell for multi-cell blocks. 224 clears the
                                // cell below, doors the cell above, 425 the neighbour in its
                                // direction, and beds the cell opposite their direction. For
                                // example, a bed facing RIGHT at (5,0,5) also clears (4,0,5).
                                if(block.block.blockID == 224)
                                {
                                    MapBuilder.SetBlockAndRebuild(Map.instance, pos+Vector3i.down, prazdny);
                                }
                                else if(block.block.IsDoor())//DOORS
                                {
                                    Vector3i other = pos+Vector3i.up;
                                    MapBuilder.SetBlockAndRebuild(Map.instance, other, prazdny);
                                }
                                else if(block.block.blockID == 425)
                                {
                                    MapBuilder.SetBlockAndRebuild(Map.instance, pos+ToVector(block.direction), prazdny);
                                }
                                else if(block.block.IsBed())//BEDS
                                {
                                    Vector3i last = pos-ToVector(block.direction);
                                    MapBuilder.SetBlockAndRebuild(Map.instance, last, prazdny);
                                }

                                StrazcaCekuj();
                            }
                        }
                        
                        // Whatever block was hit, the effect plays at the cell. The detached
                        // effect object is centred in that cell, so (3,5,7) becomes (3.5,5.5,7.5),
                        // and then the arrow is removed at once.
                        explosiveArrow.Play(pos);
                        explosiveArrowObject.transform.parent = null;
                        explosiveArrowObject.transform.position = pos + Vector3.one/2f;
                        DestroyImmediate(gameObject);
                    }
                }
                else if(MapRayIntersection.RaycastExplosive(Map.instance, ray, scale, out pos))
                {
                    DataBlock block = Map.instance.GetBlock(pos);
                    // Block 315 and any FluidBlock are flown through instead of stopping the
                    // arrow.
                    if(block.block.blockID == 315 || block.block is FluidBlock)
                    {
                        ray = new Ray(transform.position-forward*scale*0.875f, forward*scale);
                        return;
                    }

                    if(block.block.blockID == 215)
                    {
                        GameObject point = GameObject.Find("Explosive Block#" + pos.x + "#" + pos.y + "#" + pos.z);
                        if(point && point.transform.childCount>0 && !point.GetComponent<ExplosiveBlockAc>().on)
                        {
                            point.transform.GetChild(0).GetComponent<ExplosiveBlock>().Play(Random.Range(0.2f,0.4f));
                            StrazcaCekuj();
                        }
                    }
                    else if(block.block.blockID == 324)
                    {
                        GameObject point = GameObject.Find("Mine Trap Active#" + pos.x + "#" + pos.y + "#" + pos.z);
                        if(point && point.transform.childCount>0 && !point.GetComponent<MineTrapAc>().on)
                        {
                            point.transform.GetChild(0).GetComponent<MineTrap>().Play(Random.Range(0.2f,0.4f));
                            StrazcaCekuj();
                        }
                    }

                    // Any other block just removes the arrow immediately.
                    DestroyImmediate(gameObject);
                }

                // After DestroyImmediate, Unity's null check on this is false, so only an arrow
                // that is still alive rebuilds its ray.
                if(this != null)
                    ray = new Ray(transform.position-forward*scale*0.875f, forward*scale);
            }
        }
    }

    void SmallCube(Block block, Vector3i pos)
    {
        // Random.value is compared to pravdepZiskaniaNovehoItemu, so a value of 0.3 drops for
        // about 30% of cleared blocks.
        if(block.canBeDamaged && Random.value <= block.pravdepZiskaniaNovehoItemu)
        {
            // The integer Random.Range(1,4) returns 1 to 3, so x and z land 0.25, 0.5 or 0.75 into
            // the cell, and y lands 0.25 above its floor.
            GameObject point = Instantiate(_smallCube, pos+new Vector3(0.25f*Random.Range(1,4), 0.25f, 0.25f*Random.Range(1,4)), new Quaternion(0,0,0,0));
            // The pickup carries newItem when the block has one, otherwise the block itself.
            if(block.newItem)
                point.GetComponent<SmallCubeCollision>().block = block.newItem;
            else
                point.GetComponent<SmallCubeCollision>().block = block;

            // Single-player only. Per island ID, the matching Utok flag is set when ShowHint
            // returns false and the flag is still unset; island 8 also calls Spawn(true). Unlike
            // StrazcaCekuj, GetStrazca is not checked here.
            if(!GameManager.mpl)
            {
                int id = GameManager.GetIslandID();

                if(id == 8)
                {
                    if(!FindObjectOfType<HintManager>().ShowHint(24) && !VillagerAI.Utok)
                    {
                        VillagerAI.Utok = true;
                        FindObjectOfType<VillagerGenerator>().Spawn(true);
                    }
                }
                if(id == 16)
                {
                    if(!FindObjectOfType<HintManager>().ShowHint(33) && !TraderAI16.Utok)
                        TraderAI16.Utok = true;
                }
                // Islands 18 and 42 share hint 38 and TraderAI18.Utok; islands 44 and 45 share
                // hint 46 and AztecAI.Utok; island 47 uses AztecAI.Utok2.
                if(id == 18 || id == 42)
                {
                    if(!FindObjectOfType<HintManager>().ShowHint(38) && !TraderAI18.Utok)
                        TraderAI18.Utok = true;
                }
                if(id == 44 || id == 45)
                {
                    if(!FindObjectOfType<HintManager>().ShowHint(46) && !AztecAI.Utok)
                        AztecAI.Utok = true;
                }
                if(id == 47)
                {
                    if(!FindObjectOfType<HintManager>().ShowHint(47) && !AztecAI.Utok2)
                        AztecAI.Utok2 = true; 
                }
            }
        }
    }
    /// <summary>
    /// Called after any block this arrow sets off or clears. It runs the same per-island flag logic
    /// as SmallCube, but only in single-player survival and only when GetStrazca returns true.
    /// </summary>
    void StrazcaCekuj()
    {
        if(GameManager.survival && !GameManager.mpl)
        {
            // Looked up on every call, and dereferenced without a check, so build needs a
            // StrazcaTrigger child.
            StrazcaTrigger trg = build.transform.GetComponentInChildren<StrazcaTrigger>();
            if(trg.GetStrazca())
            {
                int id = GameManager.GetIslandID();

                 // Unlike SmallCube, the islands form an else-if chain, so at most one branch runs
                 // per call.
                 if(id == 8)
                {
                    if(!FindObjectOfType<HintManager>().ShowHint(24))
                    {
                        if(!VillagerAI.Utok)
                        {
                            VillagerAI.Utok = true;
                            FindObjectOfType<VillagerGenerator>().Spawn(true);
                        }
                    }
                }
                else if(id == 16)
                {
                    if(!FindObjectOfType<HintManager>().ShowHint(33))
                    {
                        if(!TraderAI16.Utok)
                        {
                            TraderAI16.Utok = true;
                        }
                    }
                }
                else if(id == 18 || id == 42)
                {
                    if(!FindObjectOfType<HintManager>().ShowHint(38))
                    {
                        if(!TraderAI18.Utok)
                        {
                            TraderAI18.Utok = true;
                        }
                    }
                }
                else if(id == 44 || id == 45)
                {
                    if(!FindObjectOfType<HintManager>().ShowHint(46))
                    {
                        if(!AztecAI.Utok)
                        {
                            AztecAI.Utok = true;
                        }
                    }
                }
                else if(id == 47)
                {
                    if(!FindObjectOfType<HintManager>().ShowHint(47) && !AztecAI.Utok2)
                    {
                        AztecAI.Utok2 = true; 
                    }
                }
            }
        }
    }

    void OnTriggerStay(Collider coll)
    {
        // Contacts before the first free frame are ignored, so an unreleased arrow damages
        // nothing.
        if(trigger)
        {
            // Can be null; only the cases that call ds.Hit need the collider's object to carry an
            // IDamegable.
            IDamegable ds = coll.gameObject.GetComponent<IDamegable>();
            string name = coll.gameObject.name;
            int id = GameManager.GetIslandID();
            // A collider named Stit is handled before the tag switch. It calls OtocSa with the
            // arrow, plays the effect with no position, and disables the box collider so no
            // further stays register. The arrow is then removed after 0.1 s.
            if(coll.name == "Stit")
            {
                coll.GetComponent<BossDefender>().OtocSa(gameObject);
                if(explosive)
                    ExplosiveArrowAnim();
                GetComponent<BoxCollider>().enabled = false;
                Destroy(gameObject, 0.1f);
            }
            else
            {
                // Computed for every tag, before the switch, so each case has a contact point for
                // the effect and for Hit.
                Vector3 pos = GetHitPosition(coll.transform);
                // Most cases follow one pattern: play the effect if explosive, apply damage, maybe
                // send the pet, then destroy the arrow. Tags that are not listed leave the arrow
                // flying.
                switch(coll.transform.tag)
                {
                    case "enemy":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        // Hit receives the damage, the contact point and the fixed values 1 and
                        // 1500; the other Hit calls in this switch pass the same values except the
                        // xavier case, which passes damage only.
                        ds.Hit(damage, pos, 1, 1500);
                        // With Inventory.petUpgrade equal to 2, the pet also attacks the target.
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "enemy1":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "enemy2":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "villager":
                        if(explosive)
                        {
                            ExplosiveArrowAnim(pos);
                            // Explosive hits on island 8 start the villager Utok just as
                            // StrazcaCekuj does. The pet joins only once VillagerAI.Utok is set.
                            if(id == 8 && !VillagerAI.Utok && !hint_manager.ShowHint(24))
                            {
                                VillagerAI.Utok = true;
                                village_gen.Spawn(true);
                            }
                        }
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2 && VillagerAI.Utok)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "enemyNightBuilder1":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "enemyNightBuilder2":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "enemyNightBuilder3":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "enemyNightShooter":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "trader0":
                        if(explosive)
                        {
                            ExplosiveArrowAnim(pos);
                            if(id == 8 && !VillagerAI.Utok && !hint_manager.ShowHint(24))
                            {
                                VillagerAI.Utok = true;
                                village_gen.Spawn(true);
                            }
                        }
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2 && VillagerAI.Utok)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "mob":
                        if(explosive)
                        {
                            ExplosiveArrowAnim(pos);
                            if(id == 8 && !VillagerAI.Utok  && !hint_manager.ShowHint(24))
                            {
                                VillagerAI.Utok = true;
                                village_gen.Spawn(true);
                            }
                            // Hitting an object named chicken_new with an explosive arrow sets an
                            // achievement flag.
                            if(name == "chicken_new")
                            {
                                SteamStatsAndAchievements.explosiveChick = true;
                                steam.OnChangeSomething();
                            }
                        }
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {   
                            // The pet skips mobs whose MobAIOld id is 8; objects without MobAIOld
                            // are attacked.
                            if(!coll.GetComponent<MobAIOld>() || coll.GetComponent<MobAIOld>().id != 8)
                                PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    // Mob parts take damage but never draw the pet.
                    case "mobpart":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        Destroy(gameObject);
                        break;
                    case "shark":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        // Sharks, fish, villagerO and aztec women take damage through their own AI
                        // components instead of IDamegable.
                        coll.gameObject.GetComponent<SharkAI>().Hit(damage);
                        Destroy(gameObject);
                        break;
                    case "eagle":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        SteamStatsAndAchievements.EagleBow = true;
                        steam.OnChangeSomething();
                        ds.Hit(damage, pos, 1, 1500);
                        Destroy(gameObject);
                        break;
                    case "SpiderMother":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        Destroy(gameObject);
                        break;
                    case "fish":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        coll.gameObject.GetComponent<FishAI>().Hit(damage);
                        Destroy(gameObject);
                        break;
                    case "trader1":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "trader2":
                    case "trader3":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        // For trader2 and trader3 the pet joins only after TraderAI18.Utok is set.
                        if(Inventory.petUpgrade == 2 && TraderAI18.Utok)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "builder16":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "shooter16":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "monkey":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);  
                        Destroy(gameObject);
                        break;
                    case "scorpion":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        Destroy(gameObject);
                        break;
                    case "ScorpionMother":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        Destroy(gameObject);
                        break;
                    case "villagerO":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        coll.gameObject.GetComponent<VillagerOAI>().Hit(damage);
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "aztecBuilder":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            // On island 47 the pet follows AztecAI.Utok2; on every other island it
                            // follows AztecAI.Utok.
                            if((GameManager.GetIslandID() == 47 ? AztecAI.Utok2 : AztecAI.Utok))
                                PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "aztecArcher":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            if((GameManager.GetIslandID() == 47 ? AztecAI.Utok2 : AztecAI.Utok))
                                PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "aztecShaman":
                    case "aztecTrader":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        coll.gameObject.GetComponent<AztecWomanTraderAI>().Hit(damage);
                        if(Inventory.petUpgrade == 2)
                        {
                            if((GameManager.GetIslandID() == 47 ? AztecAI.Utok2 : AztecAI.Utok))
                                PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "aztecVillager":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            if((GameManager.GetIslandID() == 47 ? AztecAI.Utok2 : AztecAI.Utok))
                                PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "cannibalBoss":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        SteamStatsAndAchievements.BossBow = true;
                        steam.OnChangeSomething();
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "gorilla":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "xavier":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        // This case passes only the damage, with no contact point.
                        ds.Hit(damage);
                        Destroy(gameObject);
                        break;
                    case "bunny":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        ds.Hit(damage, pos, 1, 1500);
                        if(Inventory.petUpgrade == 2)
                        {
                            PetAI.instance.Attack(coll.gameObject, false);
                        }
                        Destroy(gameObject);
                        break;
                    case "kraken":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        // The kraken is hit through KrakenAI with the values 1 and true, and the
                        // kraken achievement flag is set.
                        coll.gameObject.GetComponent<KrakenAI>().Hit(damage, 1, true);
                        SteamStatsAndAchievements.KrakenBow = true;
                        steam.OnChangeSomething();
                        Destroy(gameObject);
                        break;
                    // Stops the arrow and plays the effect without dealing any damage.
                    case "krakenNo":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        Destroy(gameObject);
                        break;
                    case "Player":
                        // Players are hurt only outside multiplayer mode 2, and only once scale
                        // has reached 4, roughly 0.58 s after release. Otherwise the contact is
                        // ignored and the arrow keeps flying.
                        if(((GameManager.mpl && GameManager.mpmode != 2) || (!GameManager.mpl)) && scale >= 4)
                        {
                            if(explosive)
                                ExplosiveArrowAnim(pos);
                            
                            coll.gameObject.GetComponent<Stats>().HPMinus(damage, pos);
                            Destroy(gameObject);
                        }
                        break;
                    case "boat":
                        if(explosive)
                            ExplosiveArrowAnim(pos);
                        
                        ds.Hit(damage, pos, 1, 1500);
                        Destroy(gameObject);
                        break;
                }
            }
            // Runs for every contact after release, even when nothing was damaged.
            // DontRequireReceiver keeps SendMessage from failing when no ShowBar handler exists.
            EnemyBar en = coll.GetComponentInChildren<EnemyBar>();
            if(en)
            {
                en.SendMessage("ShowBar", true, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    Vector3 GetHitPosition(Transform t)
    {
        Vector3 pos = transform.position;
        RaycastHit hit = new RaycastHit();
        // Casts from 2.5 units behind the arrow for 3 units, so up to 0.5 ahead, ignoring trigger
        // colliders. Shifts bind tighter than &, so the mask keeps only the target's layer minus
        // the arrow's own. For example, target layer 8 and arrow layer 9 give 256 & ~512 = 256,
        // while both on layer 8 give 0, so no hit and the arrow's position is used.
        if(Physics.Raycast(new Ray(transform.position - (transform.forward*2.5f), transform.forward), out hit, 3f, 1 << t.gameObject.layer & ~(1 << this.gameObject.layer), QueryTriggerInteraction.Ignore))
        {
            // A point is used only if the ray hits t itself; anything else in between falls back
            // to the arrow's position.
            if(hit.collider.transform == t)
            {
                pos = hit.point;
            }
        }
        return pos;
    }
    /// <summary>
    /// A zero-vector default means no position was given. The effect object is then left where it
    /// is, and the water check runs at the last block cell of the ray.
    /// </summary>
    void ExplosiveArrowAnim(Vector3 poss = new Vector3())
    {
        // Acts only while the arrow has more than one child transform; detaching
        // explosiveArrowObject below lowers that count if it was one of them.
        if(transform.childCount>1)
        {
            // A given position is floored to its cell, e.g. (3.7,5.2,7.9) becomes (3,5,7).
            explosiveArrow.Play(poss != Vector3.zero ? Vector3i.Floor(poss) : pos);
            explosiveArrowObject.transform.parent = null;
            if(poss != Vector3.zero)
                explosiveArrowObject.transform.position = poss; 
        }
    }

    private static Vector3i ToVector(BlockDirection dir)
    {
        // Maps the four horizontal directions to unit cell offsets. Any other direction gives
        // zero, so the linked-cell clearing for 425 and beds hits pos itself again.
        if(dir == BlockDirection.LEFT)
            return Vector3i.left;
        else if(dir == BlockDirection.RIGHT)
            return Vector3i.right;
        else if(dir == BlockDirection.BACKWARD)
            return Vector3i.back;
        else if(dir == BlockDirection.FORWARD)
            return Vector3i.forward;
        else return Vector3i.zero;
    }
}
