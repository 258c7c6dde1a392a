/*
 * Drives a flying creature that picks a target, steers and dives toward it, reacts to hits and
 * replaces itself after death. Awake caches scene objects and creates a goal object at a fixed
 * point (hniezdo). Each Update then picks a target from id, typ and the DayNight time, steers with
 * yaw turns and map raycasts, and drives CharacterMotorFlying through inputEmersion and
 * inputMoveDirection. The Hit overloads and KillOnHit lower HP, set kaput and turn on the ragdoll,
 * and ReSpawn drops items, asks EagleGenerator for a replacement and then destroys this object.
 * With id 1 the creature instead flies to a perch found by FindTree, sits there as typ 1, and
 * leaves again after 15 seconds.
 */
using UnityEngine;
using System.Collections;

public class EagleAI : MonoBehaviour, IDamegable
{
    /// <summary>
    /// Blocks a death may drop in survival mode; ReSpawn picks one entry and spawns 1 to 5 cubes of
    /// it.
    /// </summary>
    public Block[] item;
    public GameObject _smallCube;
    public GameObject objWithAnim;
    public GameObject[] objWithMat;
    public int[] sfx;
    public float HP = 50;
    public int id = 0;
    /// <summary>
    /// Slot index passed back to EagleGenerator.Spawn on respawn and written out by
    /// EagleGenerator.GetEagles.
    /// </summary>
    public int pos;
    public CharacterMotorFlying flyingMotor;
    private GameObject[] player;
    private int pId = 0;
    /// <summary>
    /// Signed yaw step in degrees per frame. Its sign flips when a turn moves the heading away from
    /// the target, and a blocked upper ray turns by -2 times it.
    /// </summary>
    private int smer = 4;
    private float time;
    public bool kaput = false;
    private float sfxTimer;
    /// <summary>
    /// Steering gate. A blocked upper ray resets it to 0 and a blocked lower ray sets it to 1; it
    /// then rises by 10 per second up to about 2.5. Steering toward the target runs only above 2,
    /// so it resumes about 0.2 s after the upper ray clears, or 0.1 s after the lower ray clears.
    /// </summary>
    private float cas;
    private RaycastHit hit;
    /// <summary>
    /// Fallback target. It is used at night and when no mob or player is chosen, and ReSpawn
    /// destroys it.
    /// </summary>
    private GameObject hniezdo;
    private bool Fall = false;
    private DayNight DenNoc;
    private PetAI pet;
    public bool follow = false;
    private GameObject parrotGO;
    /// <summary>
    /// Seconds spent perched as typ 1. Past 15 the creature flies again; Hit sets it to 15, so a
    /// hit makes a perched bird leave on the next frame.
    /// </summary>
    private float casTree = 0;

    public string runAnim = "run";
    public string hitAnim = "hit";
    public int sfxHit = -1;
    public int sfxDie = -1;
    /// <summary>
    /// Mode: 0 when far from player 0 (no movement, renderers hidden), 2 when flying at a target, 1
    /// while the id 1 creature is perched. It also scales forward speed, as shown where direction
    /// is built.
    /// </summary>
    public int typ = -1;
    public RagdollControl ragdollControl;
    public Animation materialAnimation;
    public GameObject soundSourceParent;
    private Animation objAnim;
    private SkinnedMeshRenderer[] objMat;
    private GameObject target;
    private GameObject eagleSound;
    Statistika statistika;
    /// <summary>
    /// Countdown until a non-id-1 creature picks a target again. It is set to 120 to 239 s after a
    /// search, or to 20 to 39 s when only hniezdo was assigned.
    /// </summary>
    private float timer;

    void Awake()
    {
        // The first ambient call comes 10 to 20 s after spawn.
        sfxTimer = Random.Range(10f, 20f);
        DenNoc = Object.FindObjectOfType<DayNight>();
        hniezdo = new GameObject("hniezdo");
        hniezdo.transform.position = new Vector3(160, 200, 160);
        flyingMotor = GetComponent<CharacterMotorFlying>();
        // Slot 0 holds the local player, found by a name that depends on the multiplayer flag;
        // slot 1 holds the second player and slot 2 the object tagged mojaOpica. Hit maps its
        // 1-based player number onto this array.
        player = new GameObject[3];
        player[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
        player[1] = GameObject.Find("Player2");
        player[2] = GameObject.FindGameObjectWithTag("mojaOpica");
        pet = (PetAI)Object.FindObjectOfType(typeof(PetAI));
        casTree = 0;
        objAnim = objWithAnim.GetComponent<Animation>();
        // objMat[i] holds the renderer of objWithMat[i]. Update toggles them all together and
        // tests only element 0 to read the current state.
        objMat = new SkinnedMeshRenderer[objWithMat.Length];
        for (int i = 0; i < objWithMat.Length; i++)
        {
            objMat[i] = objWithMat[i].GetComponent<SkinnedMeshRenderer>();
        }
        statistika = Statistika.instance;
    }

    // Use this for initialization
    void Start()
    {
        // The id 1 creature gets its own empty goal object, set on the motor as its player and
        // flagged parrot. It starts at the origin, which Update reads as "no perch chosen yet".
        if(id == 1)
        {
            typ = 2;
            parrotGO = new GameObject();
            flyingMotor.player = parrotGO;
            flyingMotor.parrot = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While Fall is set, coming within 2 units of the column's top block starts ReSpawn; for
        // id 1 any position starts it. ReSpawn clears Fall, so this happens once.
        if (Fall)
        {
            if(transform.position.y - 2 < Map.instance.GetMaxY((int)transform.position.x, (int)transform.position.z) || id == 1)
                StartCoroutine(ReSpawn());
        }
        // All AI work stops while the map is generating, while the game is paused or not playing,
        // and after death.
        if (!(GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput))
        {
            // Squared horizontal distance to player 0. The thresholds below are also squared:
            // 10000 is 100 units, and 225 and 195 are 15 and about 14 units.
            float playerDistance = Vector2.SqrMagnitude(new Vector2(player[0].transform.position.x, player[0].transform.position.z) - new Vector2(transform.position.x, transform.position.z));
            pId = 0;

            // Falling below y 1 counts as a lethal hit from player index 0, so the player > 0
            // branches in Hit do not retarget or credit a player.
            if (transform.position.y < 1)
            {
                Hit(EnemyGenerator.deadHP, 0);
            }

            // A perched typ 1 keeps its emersion setting. Other modes start each frame climbing,
            // and the dive checks below may switch climbing off.
            if (typ != 1)
                flyingMotor.inputEmersion = true;
            // Beyond 100 units the renderers are hidden. Non-id-1 creatures also drop to typ 0,
            // which stops movement; the id 1 creature keeps its typ, so it can keep flying while
            // hidden.
            if (playerDistance > 10000)
            {
                if (id == 1)
                {
                    if (objMat[0].enabled)
                    {
                        for (int i = 0; i < objWithMat.Length; i++)
                        {
                            objMat[i].enabled = false;
                        }
                    }
                }
                else
                {
                    if (typ != 0 && objMat[0].enabled)
                    {
                        for (int i = 0; i < objWithMat.Length; i++)
                        {
                            objMat[i].enabled = false;
                        }
                    }
                    typ = 0;
                }
            }
            else 
            {
                // Within 100 units the renderers come back, and non-id-1 creatures are set to typ
                // 2 on every frame.
                if (id == 1)
                {
                    if (!objMat[0].enabled)
                    {
                        for (int i = 0; i < objWithMat.Length; i++)
                        {
                            objMat[i].enabled = true;
                        }
                    }
                }
                else
                {
                    if (typ == 0 && !objMat[0].enabled)
                    {
                        for (int i = 0; i < objWithMat.Length; i++)
                        {
                            objMat[i].enabled = true;
                        }
                    }
                    typ = 2;
                }
            } 
            if (typ == 2) 
            {
                if (id == 1)
                {
                    // The daytime window is GetTime strictly between 300 and 1200. FindTree can
                    // itself return the origin, in which case the search repeats next frame.
                    // playerDistance then becomes the distance to the perch, which the arrival
                    // check further down uses.
                    if (DenNoc.GetTime() < 1200 && DenNoc.GetTime() > 300)
                    {
                        if(parrotGO.transform.position == Vector3.zero)
                        {
                            parrotGO.transform.position = FindTree();
                        }
                        playerDistance = Vector2.SqrMagnitude(new Vector2(parrotGO.transform.position.x, parrotGO.transform.position.z) - new Vector2(transform.position.x, transform.position.z));
                        target = parrotGO;
                    }
                    else
                        target = hniezdo;
                }
                else
                {
                    if(timer > 0)
                    {
                        timer -= Time.deltaTime;
                    }
                    if (DenNoc.GetTime() < 1200 && DenNoc.GetTime() > 300)
                    {
                        // If the target was destroyed while the timer still runs, the creature
                        // falls back to hniezdo. Otherwise a null target or an expired timer
                        // starts a new search.
                        if(target == null && timer > 0)
                        {
                            target = hniezdo;
                            timer = Random.Range(20, 40);
                        }
                        else if (target == null || timer <= 0)
                        {
                            // The search keeps the nearest living mob that is not swimming, but
                            // only if it is closer than player 0, because playerDistance starts as
                            // the player's distance. Example: the player is at 30 units (900) and
                            // a mob at 20 (400), so the mob wins. Every object tagged mob must
                            // carry both IDamegable and CharacterMotorSwimming, or this loop
                            // throws.
                            GameObject[] targets = GameObject.FindGameObjectsWithTag("mob");
                            int temp = -1;
                            for (int i = 0; i < targets.Length; i++)
                            {
                                if (!targets[i].GetComponent<IDamegable>().Kaput && !targets[i].GetComponent<CharacterMotorSwimming>().enabled)
                                {
                                    float tempDistance = Vector2.SqrMagnitude(new Vector2(targets[i].transform.position.x, targets[i].transform.position.z) - new Vector2(transform.position.x, transform.position.z));
                                    // playerDistance is overwritten with the winning mob's
                                    // distance, and the screech check below then uses that value.
                                    if (playerDistance > tempDistance)
                                    {
                                        playerDistance = tempDistance;
                                        temp = i;
                                    }
                                }
                            }
                            if (temp > -1)
                            {
                                target = targets[temp];
                            }
                            else if (!Inventory.instance.dead)
                            {
                                target = player[pId];
                            }
                            else
                                target = hniezdo;  
                            timer = Random.Range(120, 240);
                        }
                    }
                    else
                        target = hniezdo;
                }
                
                Vector3 forward = transform.TransformDirection(Vector3.forward);
                // The bird dives only within 20 units of the target and when above it; it stays 2.5
                // units above a player but only 0.5 above other targets.
                float targetDistance = Vector2.SqrMagnitude(new Vector2(target.transform.position.x, target.transform.position.z) - new Vector2(transform.position.x, transform.position.z));
                if((target.transform.position.y + 2.5f < transform.position.y) && targetDistance < 20 * 20 && target == player[pId])
                {
                    flyingMotor.inputEmersion = false;
                }
                else if ((target.transform.position.y + 0.5f < transform.position.y) && targetDistance < 20 * 20 && target != player[pId])
                {
                    flyingMotor.inputEmersion = false;
                }
                else
                {
                    flyingMotor.inputEmersion = true;
                    // Neither dive applies, so the run animation plays unless a hit animation is
                    // running.
                    if(!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim))
                        objAnim.Play(runAnim);
                }
                // Forward speed scales with typ. Example: typ 2 gives z = 0.25 * 6 = 1.5, and typ
                // 0 gives 0.
                Vector3 direction = new Vector3(0, 0, 0.25f * (typ * 3));
                if (id == 1)
                {
                    // Both rays start one unit behind the creature and point forward. Rays for id
                    // 1 are shorter (4) and closer to the body than the 8-unit rays used for other
                    // creatures.
                    Ray rayLeft = new Ray(transform.position - Vector3.up * 0.3f - transform.forward, forward);
                    Ray rayRight = new Ray(transform.position + Vector3.up * 1.1f - transform.forward, forward);

                    // A blocked lower ray makes the creature climb and sets cas to 1 to pause
                    // steering briefly. At or above the motor's GetAirMaxY height it also sets
                    // docasnaVyska to 15, which goes back to 0 once the ray is clear.
                    if (MapRayIntersection.RaycastEagle(Map.instance, rayLeft, 4f))
                    {
                        if (flyingMotor.GetAirMaxY() <= transform.position.y)
                        {
                            flyingMotor.docasnaVyska = 15;
                        }
                        flyingMotor.inputEmersion = true;
                        if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim))
                            objAnim.Play(runAnim);
                        cas = 1f;
                    }
                    else
                    {
                        flyingMotor.docasnaVyska = 0;
                    }

                    // A blocked upper ray yaws away by -2 * smer degrees and resets cas, so
                    // steering toward the target waits until the way is clear.
                    if (MapRayIntersection.RaycastEagle(Map.instance, rayRight, 4f))
                    {
                        transform.eulerAngles += new Vector3(0f, smer * -2, 0f);
                        cas = 0;
                    }
                    else
                    {
                        if (cas < 2.5f)
                            cas += Time.deltaTime * 10;
                        if (cas > 2)
                        { 
                            Vector2 directionVector = new Vector2(target.transform.position.x, target.transform.position.z) - new Vector2(transform.position.x, transform.position.z);
                            float angle = Vector2.Angle(new Vector2(transform.forward.x, transform.forward.z), directionVector);

                            // More than 15° off the target heading, the creature yaws by smer and,
                            // while its roll is within 30° of level, banks to -30 or 30 depending
                            // on smer's sign. Within 15° it levels back to 0.
                            if (angle > 15)
                            {
                                transform.eulerAngles += new Vector3(0f, smer, 0f);
                                if (transform.eulerAngles.z < 30 || transform.eulerAngles.z > 330)
                                {
                                    if (smer > 0)
                                        iTween.RotateTo(gameObject, iTween.Hash("z", -30, "time", 1f, "delay", 0.1f));
                                    else
                                        iTween.RotateTo(gameObject, iTween.Hash("z", 30, "time", 1f, "delay", 0.1f));
                                }
                            }
                            else
                                iTween.RotateTo(gameObject, iTween.Hash("z", 0, "time", 1f, "delay", 0.1f));
                            // The angle is measured again after the yaw. If it grew, the turn went
                            // the wrong way, so smer flips and the bank resets.
                            directionVector = new Vector2(target.transform.position.x, target.transform.position.z) - new Vector2(transform.position.x, transform.position.z);
                            float angle2 = Vector2.Angle(new Vector2(transform.forward.x, transform.forward.z), directionVector);
                            if (angle2 > angle)
                            {
                                smer *= -1;
                                iTween.RotateTo(gameObject, iTween.Hash("z", 0, "time", 1f, "delay", 0.1f));
                            }
                        }
                    }
                }
                else
                {
                    // Same avoidance and steering as the id 1 branch, but with 8-unit rays, the
                    // lower ray one unit down, the upper ray 1.5 up, and no docasnaVyska handling.
                    Ray rayLeft = new Ray(transform.position - Vector3.up - transform.forward, forward);
                    Ray rayRight = new Ray(transform.position + Vector3.up * 1.5f - transform.forward, forward);

                    if (MapRayIntersection.RaycastEagle(Map.instance, rayLeft, 8f))
                    {
                        flyingMotor.inputEmersion = true;
                        if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim))
                            objAnim.Play(runAnim);
                        cas = 1f;
                    }

                    if (MapRayIntersection.RaycastEagle(Map.instance, rayRight, 8f))
                    {
                        transform.eulerAngles += new Vector3(0f, smer * -2, 0f);
                        cas = 0;
                    }
                    else
                    {
                        if (cas < 2.5f)
                            cas += Time.deltaTime * 10;
                        if (cas > 2)
                        {
                            Vector2 directionVector = new Vector2(target.transform.position.x, target.transform.position.z) - new Vector2(transform.position.x, transform.position.z);
                            float angle = Vector2.Angle(new Vector2(transform.forward.x, transform.forward.z), directionVector);

                            if (angle > 15)
                            {
                                transform.eulerAngles += new Vector3(0f, smer, 0f);
                                if (transform.eulerAngles.z < 30 || transform.eulerAngles.z > 330)
                                {
                                    if (smer > 0)
                                        iTween.RotateTo(gameObject, iTween.Hash("z", -30, "time", 1f, "delay", 0.1f));
                                    else
                                        iTween.RotateTo(gameObject, iTween.Hash("z", 30, "time", 1f, "delay", 0.1f));
                                }
                            }
                            else
                                iTween.RotateTo(gameObject, iTween.Hash("z", 0, "time", 1f, "delay", 0.1f));
                            //rotujem len ak sa vzdialujem
                            directionVector = new Vector2(target.transform.position.x, target.transform.position.z) - new Vector2(transform.position.x, transform.position.z);
                            float angle2 = Vector2.Angle(new Vector2(transform.forward.x, transform.forward.z), directionVector);
                            if (angle2 > angle)
                            {
                                smer *= -1;
                                iTween.RotateTo(gameObject, iTween.Hash("z", 0, "time", 1f, "delay", 0.1f));
                            }
                        }
                    }
                }
                flyingMotor.inputMoveDirection = transform.TransformDirection(direction);
                
                // The screech plays in the ring between about 14 and 15 units. While eagleSound
                // still refers to a live object, no new clip starts.
                if (playerDistance < 225 && playerDistance > 195 && id != 1)
                {
                    if(eagleSound == null)
                        eagleSound = Sound.Play(Sound.clip[57], soundSourceParent);
                    if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim))
                        objAnim.Play(runAnim);
                }
                else if (id == 1 && playerDistance < 3)
                {
                    casTree = 0;
                    typ = 1;
                    iTween.RotateTo(gameObject, iTween.Hash("z", 0, "time", 0.5f, "delay", 0.1f));
                    parrotGO.transform.position = Vector3.zero;
                }
                if (sfx.Length > 0)
                {
                    if (sfxTimer > 0)
                    {
                        sfxTimer -= Time.deltaTime;
                    }
                    else
                    {
                        // The id 1 creature calls every 3 to 6 s and others every 10 to 20 s,
                        // using a random clip from sfx.
                        sfxTimer = id == 1 ? Random.Range(3f, 6f) : Random.Range(10f, 20f);
                        Sound.Play(Sound.clip[sfx[Random.Range(0, sfx.Length)]], soundSourceParent);
                    }
                }
            }
            else
            {
                // Every mode other than typ 2 holds the creature still.
                flyingMotor.inputMoveDirection = transform.TransformDirection(0, 0, 0);
            }
            // While perched the creature plays the hit animation as its idle pose, and after 15 s
            // it returns to flight.
            if (typ == 1 && id == 1)
            {
                if(!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim))
                    objAnim.Play(hitAnim);
                casTree += Time.deltaTime;
                if(casTree > 15)
                {
                    typ = 2;
                    casTree = 0;
                }
            }
        }
    }

    public void Follow(bool prechod)
    {
    }

    public void Follow(GameObject kocka)
    {
    }

    public void UnFollow()
    {
    }

    public void Lodka(Vector3 pos, GameObject lodka) { }

    public void LodkaPrec() { }

    /// <summary>
    /// Tries 10 random columns with x and z in 100..199 and accepts the first whose top block lies
    /// above the terrain top and above 20. If none passes, one more random column is accepted when
    /// its top is at least 21, whatever the terrain. Otherwise it returns Vector3.zero, which
    /// Update treats as no perch and retries next frame.
    /// </summary>
    public Vector3 FindTree()
    {
        for (int i = 0; i < 10; i++)
        {
            Vector2i pos = new Vector2i(Random.Range(100, 200), Random.Range(100, 200));
            int terrY = Map.instance.GetMaxTerrainY(pos.x, pos.y);
            int blockY = Map.instance.GetMaxY(pos.x, pos.y);
            if (blockY > terrY && blockY > 20)
            {
                return new Vector3(pos.x, blockY + 1, pos.y);
            }
        }

        Vector2i posTemp = new Vector2i(Random.Range(100, 200), Random.Range(100, 200));
        int tempY = Map.instance.GetMaxY(posTemp.x, posTemp.y);

        if (tempY < 21)
            return Vector3.zero;
        return new Vector3(posTemp.x, tempY + 1, posTemp.y);
    }

    /// <summary>
    /// player is a 1-based index into the player array, and 0 means a non-player source. A non-id-1
    /// creature switches its target to the hitting player; an id 1 creature is pushed off its
    /// perch. The death branch runs only while kaput is still false, so repeated lethal hits do not
    /// count twice.
    /// </summary>
    public void Hit(float damage, int player)
    {
        HP -= damage;
        objAnim.Play(hitAnim);
        if (id == 1){
            casTree = 15;
        }
        else if(player > 0 && target != this.player[player - 1])
        {
            target = this.player[player - 1];
        }
        if (HP <= 0 && !kaput)
        {
            if (player > 0)
            {
                if (id == 1)
                    statistika.OnKill("papahaj");
                else
                    statistika.OnKill("eagle");
            }
            // The eagleBow stat is credited whenever SteamStatsAndAchievements.EagleBow is set and
            // id is 0, even without a hitting player.
            if (SteamStatsAndAchievements.EagleBow && id == 0)
                statistika.OnKill("eagleBow");
            print(transform.name + " kaput");
            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            kaput = true;
            flyingMotor.inputEmersion = false;
            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
            // The ragdoll takes over before ReSpawn starts. ReSpawn waits for the ragdoll's
            // CaneDestroy before removing the object.
            ragdollControl.TurnOn();
            StartCoroutine(ReSpawn());
        }
        else
        {
            if (sfxHit != -1 && player > 0)
                Sound.Play(Sound.clip[sfxHit], soundSourceParent);
            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
        }
    }


    /// <summary>
    /// Works like the two-argument Hit, but on death the ragdoll is launched: with a positive
    /// radius by an explosive force from enemy, otherwise by a push away from enemy.
    /// </summary>
    public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP -= damage;
        objAnim.Play(hitAnim);
        if (id == 1)
        {
            casTree = 15;
        }
        else if (player > 0 && target != this.player[player - 1])
        {
            target = this.player[player - 1];
        }

        if (HP <= 0 && !kaput)
        {
            if (player > 0)
            {
                if (id == 1)
                    statistika.OnKill("papahaj");
                else
                    statistika.OnKill("eagle");
            }
            if (SteamStatsAndAchievements.EagleBow && id == 0)
                statistika.OnKill("eagleBow");

            print(transform.name + " kaput");
            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            kaput = true;
            flyingMotor.inputEmersion = false;

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");

            if (radius > 0)
            {
                Debug.Log("Turn On with explossion");
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
                StartCoroutine(ReSpawn());
            }
            else
            {
                // The push is the horizontal direction away from enemy plus 1 upward. Example:
                // enemy due west at any height gives forceVector (1, 0) and startForce (1, 1, 0) *
                // force.
                Vector2 forceVector = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 startForce = new Vector3(forceVector.x, 1f, forceVector.y);
                ragdollControl.TurnOnWithForce(startForce * force);
                StartCoroutine(ReSpawn());
            }
        }
        else
        {
            if (sfxHit != -1 && player > 0)
                Sound.Play(Sound.clip[sfxHit], soundSourceParent);

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
        }
    }

    /// <summary>
    /// Forces HP to 0 and runs the same death path as the five-argument Hit, without kill stats or
    /// retargeting. On an already dead creature it only replays the hit animation.
    /// </summary>
    public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP = 0;
        objAnim.Play(hitAnim);
        if (!kaput)
        {
            print(transform.name + " kaput");
            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            kaput = true;
            flyingMotor.inputEmersion = false;

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");

            if (radius > 0)
            {
                Debug.Log("Turn On with explossion");
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
                StartCoroutine(ReSpawn());
            }
            else
            {
                Vector2 forceVector = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 startForce = new Vector3(forceVector.x, 1f, forceVector.y);
                ragdollControl.TurnOnWithForce(startForce * force);
                StartCoroutine(ReSpawn());
            }
        }
    }

    /// <summary>
    /// In survival mode, with a 1 in 2 chance, drops 1 to 5 cubes of one random item at the floored
    /// position, offset by 0.25, 0.5 or 0.75 in x and z. It then waits 1 s and asks EagleGenerator
    /// for a replacement with the same id and pos. When the ragdoll allows, it destroys the helper
    /// objects and itself, after the disappear clip if there is one.
    /// </summary>
    IEnumerator ReSpawn()
    {
        Fall = false;
        if (GameManager.survival && Random.Range(0, 2) == 0 && item.Length > 0)
        {
            int itemIndex = Random.Range(0, item.Length);
            int count = Random.Range(1, 6);
            for (int i = 0; i < count; i++)
            {
                GameObject cube = Instantiate<GameObject>(_smallCube, (Vector3)Vector3i.Floor(transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0));
                cube.GetComponent<SmallCubeCollision>().block = item[itemIndex];
                // Outside multiplayer, when Inventory.opica is set, petId is not 1 and petUpgrade
                // is 0, each cube is handed to PetZaBananom.
                if (!GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
                    FindObjectOfType<Inventory>().PetZaBananom(Inventory.petId, cube);
            }
        }
        yield return new WaitForSeconds(1f);

        // The replacement appears while this body still exists, so both are in the scene until the
        // ragdoll reports CaneDestroy.
        FindObjectOfType<EagleGenerator>().Spawn(id, pos);
        do
        {
            yield return 0;
        }
        while (!ragdollControl.CaneDestroy());

        Destroy(hniezdo);
        if (parrotGO)
            Destroy(parrotGO);
        if (materialAnimation)
        {
            materialAnimation.Play("DisapearMobMaterialAnimationBody");
            Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// IDamegable view of kaput; EagleAttack reads it to stop dealing damage after death.
    /// </summary>
    public bool Kaput
    {
        get { return kaput; }
        set { kaput = value; }
    }

    /// <summary>
    /// Reads false and ignores writes.
    /// </summary>
    public bool Pasca { get { return false; } set { } }

}
