/*
 * Drives a hostile humanoid that stands, wanders, backs off, holds distance or attacks depending
 * on its squared distance to the nearest player or pet, and that swims, walks, jumps obstacles,
 * boards boats and shoots through a child bow object. Update picks a target from the player array,
 * reads static attack flags on other AI classes to switch typ to 2, and feeds a local move vector
 * into whichever motor (swimming or walking) is enabled. The Hit overloads and KillOnHit lower HP,
 * may raise those flags, and on death set kaput, start the ragdoll and run ReSpawn, which may drop
 * an item and later destroys the object. Awake must run before Update because it caches the
 * components and singletons everything else uses, and it resets the static utok that all instances
 * share.
 */
using System.Collections;
using Multiplayer;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyShooterAI16 : MonoBehaviour, IDamegable, IBotable
{
    /// <summary>
    /// Lowered by the Hit overloads and forced to 0 by KillOnHit; at or below zero the death path
    /// runs once, guarded by kaput.
    /// </summary>
    public float HP;
    public int damage;
    /// <summary>
    /// Drop candidates for ReSpawn; one is chosen uniformly, half the time, in survival games
    /// outside multiplayer mode 2.
    /// </summary>
    public Block[] item;
    public GameObject _smallCube;
    public GameObject objWithAnim;
    public GameObject[] objWithMat;
    /// <summary>
    /// Indices into Sound.clip for idle sounds; sfxAngry is used instead while the static utok is
    /// true.
    /// </summary>
    public int[] sfx;
    public int[] sfxHit;
    public string runAnim = "run";
    public string hitAnim = "hit";
    public string attackAnim = "attack";
    public int[] sfxAngry = { 105, 106, 107, 108, 259 };
    public int sfxAttack = -1;
    /// <summary>
    /// -1 means no death sound; checked before playing in each death path.
    /// </summary>
    public int sfxDie = -1;

    private Vector3i zmazblock;
    [HideInInspector] public CharacterMotor movementMotor;
    private CharacterMotorSwimming swimmingMotor;
    /// <summary>
    /// defPos equal to Vector3i.zero means nothing is recorded yet for the standing check in
    /// Update.
    /// </summary>
    private Vector3i prevPos, defPos = Vector3i.zero;

    /// <summary>
    /// typ also multiplies forward speed in every move vector, so 0 gives no forward drive and 2
    /// moves twice as fast as 1.
    /// </summary>
    internal int typ; //0=stoji na mieste, 1=vraj, 2=utok  
    private DataBlock prazdny = new DataBlock();
    private float time, angle;
    private float cas = 0;
    /// <summary>
    /// Seconds left on the current jump; Update counts it down and releases both jump inputs when
    /// it reaches zero.
    /// </summary>
    public float jump = 0;
    private DataBlock voda;
    /// <summary>
    /// Once true, Update returns at once and no death handling is repeated.
    /// </summary>
    public bool kaput = false;
    public int id;
    private float sfxTimer;
    /// <summary>
    /// Static, so one instance entering attack makes every instance play angry sounds; each Awake
    /// sets it back to false for all of them.
    /// </summary>
    public static bool utok;
    /// <summary>
    /// Squared distance to the chosen target, so the thresholds below are written as 8 * 8, 12 * 12
    /// and so on.
    /// </summary>
    public float distance;
    /// <summary>
    /// Awake fills slots 0 and 3 with the same object found by name; slot 3 becomes the target on
    /// island 24 while the player swims or is on a boat.
    /// </summary>
    public GameObject[] player; //0=player1, 1=player2, 2=moja opica, 3=vozidlo
    /// <summary>
    /// Index into player of the current target, used for aiming.
    /// </summary>
    public int pId;
    public GameObject luk;
    public int island;
    private Stats[] stats;
    private PetAI pet;
    public RagdollControl ragdollControl;
    public Animation materialAnimation = null;
    public GameObject soundSourceParent;
    /// <summary>
    /// Copied from GameManager at the start of each active frame; multiplayer with mode 2 uses
    /// longer shooting ranges, slower movement and no wandering.
    /// </summary>
    private bool mpl = false;
    private Animation objAnim;
    private Statistika statistika;
    private Level lvl;
    private Inventory inv;
    private int mode;
    private HintManager hint_manager;
    private Shooting shooting;
    private ShootingShaman shootingShaman;
    [HideInInspector] public CharacterMotorSwimming playerSwimming;
    private Rigidbody rigid;
    public bool isOnBoat;
    public BaseCanoe boat = null;
    /// <summary>
    /// Frame counter, not seconds; JumpOnBoat sets it to 30 and while it is above zero the swimming
    /// branch is skipped.
    /// </summary>
    private int autojumpwater;
    /// <summary>
    /// While true and not swimming, forward input is zeroed; only UnsetBoat clears it here.
    /// </summary>
    public bool stopOnBoat;
    private Otacanie2016 otac;
    /// <summary>
    /// Set by a hit with player -1; Update then deals 1 damage every 30 frames until the body has
    /// moved away from pascaPos.
    /// </summary>
    public bool pasca = false;
    public Vector3 pascaPos;

    private void Awake()
    {
        pasca = false;
      

        // The first ambient sound comes after a random 7 to 10 seconds.
        sfxTimer = Random.Range(7f, 10f);
        utok = false;
        player = new GameObject[4];
        player[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
        player[1] = GameObject.Find("Player2");
        player[2] = GameObject.FindGameObjectWithTag("mojaOpica");
        player[3] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");

        prazdny = new DataBlock();
        voda = new DataBlock(BlockSet.instance.FindBlock("Water"));
        movementMotor = GetComponent<CharacterMotor>();
        swimmingMotor = GetComponent<CharacterMotorSwimming>();
        island = GameManager.GetIslandID();
        stats = FindObjectsOfType<Stats>();
        pet = FindObjectOfType<PetAI>();
        objAnim = objWithAnim.GetComponent<Animation>();
        statistika = Statistika.instance;
        lvl = Level.instance;
        inv = Inventory.instance;
        hint_manager = HintManager.instance;
        // luk is expected to carry either Shooting or ShootingShaman; root is only assigned when
        // Shooting exists.
        shooting = luk.GetComponent<Shooting>();
        if(shooting)
            shooting.root = gameObject;
        shootingShaman = luk.GetComponent<ShootingShaman>();
        // Read only on island 24, to retarget to slot 3 while the player is in water.
        playerSwimming = player[0].GetComponent<CharacterMotorSwimming>();
        rigid = transform.GetComponent<Rigidbody>();
        otac = GetComponentInChildren<Otacanie2016>();
    }

    private void Update()
    {
        // Nothing runs while the map is generating, the game is paused or not playing, or after
        // death.
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput) return;

        mpl = GameManager.mpl;
        mode = GameManager.mpmode;

        // Counts frames, so at 60 fps the 30 set by JumpOnBoat lasts about half a second.
        if(autojumpwater > 0) autojumpwater--;

        if (typ == 0)
        {
            // While standing, every 60th frame compares the rounded grid cell with the recorded
            // one; if it changed and the target is within squared distance 2 (about 1.41 units),
            // it takes 1 damage counted as player 1. Example: recorded (10,20,5), now (11,20,5),
            // distance 1.5, so Hit(1, 1) runs and the new cell is recorded.
            if (Time.frameCount % 60 == 0)
            {
                if (defPos == Vector3i.zero)
                    defPos = Vector3i.V3ToV3i(transform.position);
                else if (defPos != Vector3i.V3ToV3i(transform.position))
                {
                    if (distance < 2f)
                        Hit(1, 1);
                    defPos = Vector3i.V3ToV3i(transform.position);
                }
            }
        }
        else
        {
            // Leaving the standing state clears the record, so the next standing period starts
            // from a fresh position.
            if (defPos != Vector3i.zero)
                defPos = Vector3i.zero;
        }

        float dist1 = Vector3.SqrMagnitude(player[0].transform.position - transform.position);
        // In multiplayer the second candidate is Player2; otherwise it is the pet, unless there is
        // none or its petId is 1 or 4, in which case float.MaxValue makes player 0 win.
        float dist2 = mpl ? Vector3.SqrMagnitude(player[1].transform.position - transform.position) :
            player[2] != null && Inventory.mojaOpica && !(Inventory.petId == 1 || Inventory.petId == 4) ? Vector3.SqrMagnitude(player[2].transform.position - transform.position) :
            float.MaxValue;
        distance = Mathf.Min(dist1, dist2);
        // Ties go to the second candidate: with dist1 = dist2 = 25 the target is slot 1 in
        // multiplayer or slot 2 otherwise.
        pId = (dist1 < dist2) ? 0 : (mpl ? 1 : 2);

        if (island == 24)
            if(playerSwimming.IsInWater() || Stats.instance.onBoat)
                pId = 3;

        // The pet slot is refreshed after dist2 has been computed, so a new or removed pet only
        // counts from the next frame.
        if (Inventory.mojaOpica != null)
            player[2] = Inventory.mojaOpica;
        else if (player[2] != null)
            player[2] = null;

        // If the pet was chosen but no longer exists, the rest of the frame, movement included, is
        // skipped.
        if (pId == 2 && player[2] == null) return;

        if (!mpl || mode != 2)
        {
            // While not trapped, attack starts from a static flag on another AI class, chosen by
            // island; on islands 18/42 and the default islands it also needs ShowHint to return
            // false. Only the default branch drops typ 2 back to 1 once utok is cleared.
            if(pasca == false)
            {
                if (island == 24)
                {
                    if(typ != 2 && VillagerOAI.utok)
                    {
                        utok = true;
                        typ = 2;
                    }

                }
                else if (island == 18 || island == 42)
                {
                    if(typ != 2 && TraderAI18.Utok && !hint_manager.ShowHint(38))
                    {
                        utok = true;
                        typ = 2;
                    }
                }
                else
                {
                    if(typ != 2 && (TraderAI16.Utok && !hint_manager.ShowHint(33)))
                    {
                        utok = true;
                        typ = 2;
                    }
                    else if (typ == 2 && !utok)
                        typ = 1;
                }
            }
        }

        Vector3 move;

        // Swims only when in water, not on a boat and no boat jump is pending; otherwise the
        // walking branch below runs.
        if (swimmingMotor.IsInWater() && !isOnBoat && autojumpwater <= 0)
        {
            // Motors are swapped once on entering water, so only one of them drives the body at a
            // time.
            if (!swimmingMotor.enabled)
            {
                swimmingMotor.inputEmersion = true;
                swimmingMotor.enabled = true;
                movementMotor.enabled = false;
            }

            // Within 8 units it backs off at 0.7 (0 while trapped), from 8 to 12 it holds, and
            // beyond 12 it swims forward at 0.8 * typ. Example: distance 100 is 10 units, so the
            // move is zero.
            if (distance < 8 * 8)
                move = new Vector3(0, 0, -0.7f * (pasca?0:1));
            else if (distance < 12 * 12)
                move = new Vector3(0, 0, 0);
            else
                move = new Vector3(0, 0, 0.8f * typ);

            // run is started only when no run, hit or attack clip is playing, so those clips are
            // not cut off.
            if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim) && !objAnim.IsPlaying(attackAnim))
            {
                objAnim.Play(runAnim);
            }
            // len ak je vo vode a nie je na lodi

            if (Time.frameCount % 15 != 0 || !JumpOnBoat(transform.TransformDirection(move)))
            {
                // turn from wall or when ceiling is close
                Collider capsule = GetComponent<Collider>();

                if (capsule)
                {
                    // When the collider top is below 20.7, a box from the current height up to y =
                    // 21 is checked on layer 29. Example: y = 19 gives centre offset 1 and
                    // half-height 1, covering 19 to 21; any overlap reverses the move and requests
                    // emersion.
                    float offset = 21f;
                    if (capsule.bounds.center.y + capsule.bounds.size.y / 2 < 20.7f)
                    {
                        if (Physics.CheckBox(transform.position + Vector3.up * (offset - transform.position.y) / 2, new Vector3(capsule.bounds.size.x / 2f, (offset - transform.position.y) / 2f, capsule.bounds.size.z / 2f), transform.rotation, 1 << 29))
                        {
                            move *= -1;
                            swimmingMotor.inputEmersion = true;
                        }
                    }
                }
            }

            // Within 2 units of any map border, move.z is flipped whenever, judged from the yaw,
            // the forward or backward motion would carry it further toward that border.
            if (transform.position.x > Map.size - 2)
            {
                if (move.z < 0 && transform.eulerAngles.y > 180)
                    move.z = -move.z;
                if (move.z > 0 && transform.eulerAngles.y < 180)
                    move.z = -move.z;
            }

            if (transform.position.x < 2)
            {
                if (move.z < 0 && transform.eulerAngles.y < 180)
                    move.z = -move.z;
                if (move.z > 0 && transform.eulerAngles.y > 180)
                    move.z = -move.z;
            }

            if (transform.position.z > Map.size - 2)
            {
                if (move.z < 0 && transform.eulerAngles.y > 90 && move.z < 0 && transform.eulerAngles.y < 270)
                    move.z = -move.z;
                if (move.z > 0 && transform.eulerAngles.y < 90 || move.z > 0 && transform.eulerAngles.y > 270)
                    move.z = -move.z;
            }

            if (transform.position.z < 2)
            {
                if ((move.z < 0 && transform.eulerAngles.y > 270) || (move.z < 0 && transform.eulerAngles.y < 90))
                    move.z = -move.z;
                if (move.z > 0 && transform.eulerAngles.y < 270 && move.z > 0 && transform.eulerAngles.y > 90)
                    move.z = -move.z;
            }

            // The local move is turned into world space using the current facing.
            swimmingMotor.inputMoveDirection = transform.TransformDirection(move);
        }
        else if(!stopOnBoat)
        {
            // Swaps back to the walking motor once after leaving water.
            if (swimmingMotor.enabled)
            {
                swimmingMotor.enabled = false;
                movementMotor.enabled = true;
            }
            if (!GameManager.mpl || GameManager.mpmode != 2)
            {
                // Standing (typ 0) never backs off or holds; it falls through to the last case,
                // where 0.65 * 0 gives no movement.
                if (distance < 8 * 8 && typ != 0)
                    move = new Vector3(0, 0, -0.7f * (pasca?0:1));  //utek                              
                else if (distance < 12 * 12 && typ != 0)
                    move = new Vector3(0, 0, 0); //vraj                             
                else
                    move = new Vector3(0, 0, 0.65f * typ); //utok                              
                movementMotor.inputMoveDirection = transform.TransformDirection(move);
            }
            else
            {
                // In multiplayer mode 2 movement is slower (0.25 * typ) and follows the facing of
                // the child named Sledovac.
                move = new Vector3(0, 0, 0.25f * typ);
                movementMotor.inputMoveDirection = transform.Find("Sledovac").TransformDirection(move);
            }
            if (typ > 0)
                if (jump <= 0)
                {
                    // The wall jump is tried every 15th frame when not already jumping, skipped
                    // while on a boat that is slot 3 of the Otacanie2016 target.
                    if(!isOnBoat || otac.target[3] != boat.gameObject)
                    {
                        if (Time.frameCount % 15 == 0)
                        {
                            Transform root = movementMotor.character.transform;
                            // The probe sits 0.1 beyond the front of the collider and 0.5 above
                            // the root.
                            Vector3 wallCheckPos = root.position + transform.localRotation * Vector3.forward * (0.1f + root.GetComponent<Collider>().bounds.size.z / 2) + root.up * 0.5f;
                            // Jumps only when something on layer 29 is directly ahead but the
                            // space 1.5 higher is free, meaning the obstacle is low enough to
                            // climb. The jump lasts 1.5 s below y 20.5 and 1 s above it.
                            if (Physics.CheckBox(wallCheckPos, new Vector3(0.4f, 0.4f, 0.4f), transform.localRotation, 1 << 29, QueryTriggerInteraction.Ignore) &&
                                !Physics.CheckBox(wallCheckPos + root.up * 1.5f, new Vector3(0.25f, 0.25f, 0.1f), transform.localRotation, 1 << 29, QueryTriggerInteraction.Ignore))
                            {
                                if (transform.position.y < 20.5f)
                                {
                                    jump = 1.5f;
                                }
                                else
                                {
                                    jump = 1;
                                }

                                if (!isOnBoat)
                                {
                                    // Holding jump is only requested off a boat; on a boat only
                                    // the single jump input is set.
                                    movementMotor.holdingInputJump = true;
                                }

                                movementMotor.inputJump = true;
                            }
                        }
                    }
                }
        }
        else
        {
            // While stopOnBoat is set on land or a boat, forward input is cleared.
            move = Vector3.zero;
            movementMotor.inputMoveDirection = transform.TransformDirection(move);
        }

        if (typ > 0)
        {
            // Random.Range with ints excludes the upper bound, so the modulus is 5 to 9 and these
            // checks come at irregular frames.
            if (Time.frameCount % Random.Range(5, 10) == 0)
            {
                /*Foot*/
                Vector3 dir = transform.TransformDirection(Vector3.forward);
                Ray ray = new Ray(transform.position + Vector3.up * 0.5f, dir);
                Map map = Map.instance;
                // A one-unit voxel ray from 0.5 above the feet; a block in front starts a 2-second
                // jump.
                if (MapRayIntersection.RaycastOrg(map, ray, 1))
                {
                    jump = 2;
                    movementMotor.inputJump = true;
                    movementMotor.holdingInputJump = true;
                }

                if (typ > 1)
                {
                    /*Zamierovac*/
                    if (name == "Villager Shaman" || name == "Villager Shaman(Clone)") //Totem
                    {
                        if (!mpl || mode != 2)
                        {
                            if (distance <= 12 * 12 && !shootingShaman.shoot)
                            {
                                // Aims 1 to 2 units above the target's position.
                                luk.transform.LookAt(player[pId].transform.position + Vector3.up * Random.Range(1f, 2f));
                                shootingShaman.shoot = true;
                            }
                            else if (shootingShaman.shoot)
                                shootingShaman.shoot = false;
                        }
                        else
                        {
                            if (distance <= 30 * 30 && !shootingShaman.shoot)
                            {
                                luk.transform.LookAt(player[pId].transform.position + Vector3.up * Random.Range(1f, 2f));
                                shootingShaman.shoot = true;
                            }
                            else if (shootingShaman.shoot)
                                shootingShaman.shoot = false;
                        }
                    }
                    else
                    {
                        if (!mpl || mode != 2)
                        {
                            if (distance <= 12 * 12 && !shooting.enabled)
                            {
                                /*Zamierovac*/
                                luk.transform.LookAt(player[pId].transform.position + Vector3.up * Random.Range(1f, 2f));
                                shooting.enabled = true;
                                shooting.target = player[pId];

                            }
                            else if (shooting.enabled)
                                shooting.enabled = false;
                        }
                        else
                        {
                            if (distance <= 30 * 30 && !shooting.enabled)
                            {
                                /*Zamierovac*/
                                luk.transform.LookAt(player[pId].transform.position + Vector3.up * Random.Range(1f, 2f));
                                shooting.enabled = true;
                                shooting.target = player[pId];

                            }
                            else if (shooting.enabled)
                                shooting.enabled = false;
                        }
                    }
                }

                if (!stopOnBoat)
                {
                    // Same guard as in water, so the run clip does not replace a hit or attack
                    // clip.
                    if (objWithAnim && objAnim)
                    {
                        if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim) && !objAnim.IsPlaying(attackAnim))
                        {
                            objAnim.Play(runAnim);
                        }
                    }
                }
            }
        }

        // While trapped, every 30th frame deals 1 damage as player -1, which keeps the first
        // recorded pascaPos; once the squared displacement exceeds 1.5 the trap ends and it
        // attacks.
        if (typ == 0 && pasca)
        {
            if(Time.frameCount % 30 == 0)
            {
                Hit(1, -1);
                if(Vector3.SqrMagnitude(transform.position - pascaPos) > 1.5f)
                {
                    pasca = false;
                    typ = 2;
                }
            }
        }

        // Wandering outside multiplayer mode 2: a random 0.5 to 1.5 s period turning by a random
        // -2 to 2 degrees per frame. Example: 1.5 degrees at 60 fps for 1 s is about 90 degrees.
        if (!mpl || mode != 2)  //Survival
            if (typ == 1)
            {
                if (time <= 0)
                {
                    time = Random.Range(0.5f, 1.5f);
                    angle = Random.Range(-2f, 2f);
                }
                else
                {
                    time -= Time.deltaTime;
                    transform.Rotate(Vector3.up, angle);
                }
            }
        if (jump > 0)
        {
            jump -= Time.deltaTime;
            // Only releases the jump when the countdown ends; inputs set elsewhere without a
            // countdown stay as they are.
            if (jump <= 0 && movementMotor.inputJump)
            {
                movementMotor.inputJump = false;
                movementMotor.holdingInputJump = false;
            }
        }

        if (utok ? sfxAngry.Length > 0 : sfx.Length > 0)
        {
            // The timer falls faster as player 0 comes closer: the rate is 1.01 - InverseLerp(1,
            // 400, dist1), so 1.01 within 1 unit, 0.01 beyond 20 units, and 0.51 at dist1 = 200.5.
            if (sfxTimer > 0)
                sfxTimer -= Time.deltaTime * (1.01f - Mathf.InverseLerp(1f, 20f * 20f, dist1));
            else
            {
                sfxTimer = Random.Range(7f, 10f);
                Sound.Play(Sound.clip[utok ? sfxAngry[Random.Range(0, sfxAngry.Length)] : sfx[Random.Range(0, sfx.Length)]], soundSourceParent, 15);
            }
        }
    }

    /// <summary>
    /// Stores the first parameter as the boat, or null when the array or its first element is null.
    /// </summary>
    public void UpdateBoat(params object[] parameters)
    {
        if(parameters != null && parameters[0] != null)
        {
            boat = (BaseCanoe)parameters[0];
        }
        else
        {
            boat = null;
        }
    }

    public void SetBoat()
    {
        isOnBoat = true;
    }

    /// <summary>
    /// Leaving a boat also clears stopOnBoat, which SetBoat does not touch.
    /// </summary>
    public void UnsetBoat()
    {
        isOnBoat = false;
        stopOnBoat = false;
    }

    public Transform myTransform
    {
        get { return transform; }
    }

    public GameObject myGameobject
    {
        get { return gameObject; }
    }

    /// <summary>
    /// Fixed answers: it can board boats, is neither the player nor a pet, and is always AI-driven.
    /// </summary>
    public bool CaneGoOnBoat
    {
        get { return true; }
    }

    public bool IsPlayer
    {
        get { return false; }
    }

    public bool IsPet
    {
        get { return false; }
    }

    public bool AIDriveMode
    {
        get { return true; }
    }

    /// <summary>
    /// player 0 never raises attack flags, -1 means a trap hit, and only values above 0 earn kill
    /// credit and hit sounds. On islands 18/42 and the default islands a killing hit raises the
    /// flag outright, a non-lethal one only when ShowHint returns false; island 24 raises it for
    /// any player other than 0.
    /// </summary>
    public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
    {
		HP -= damage;
		movementMotor.inputJump = true;

        if (!GameManager.mpl || GameManager.mpmode != 2)
        {
            if (island == 24)
            {
                if(!VillagerOAI.utok && player != 0)
                {
                    VillagerOAI.utok = true;
                }
            }
            else if(island == 18 || island == 42)
            {
                if (!TraderAI18.Utok && player != 0)
                {
                   
                    
                    if (HP <= 0)
                    {
                        TraderAI18.Utok = true;
                    }
                    else
                    {
                        if (!hint_manager.ShowHint(38))
                        {
                            TraderAI18.Utok = true;
                        }
                    }
                }
                        
            }
            else 
            {
                if (!TraderAI16.Utok && player != 0)
                {
                    if (HP <= 0)
                    {
                        TraderAI16.Utok = true;
                    }
                    else
                    {
                        if (!hint_manager.ShowHint(33))
                        {
                            TraderAI16.Utok = true;
                        }
                    }
                }
                            
            }

        }        
		objAnim.Play(hitAnim);

        // Unlike the two-argument overload, this one records pascaPos again on every trap hit.
        if (player == -1)
        {
            pasca = true;
            typ = 0;

            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000;
        }

        // kaput makes sure kill credit, sounds and the ragdoll happen only once even if more hits
        // arrive.
        if (HP <= 0 && !kaput)
        {
            // A kill by player above 0 counts a villager kill and adds 55 experience; in
            // multiplayer mode 2 every Stats object is told who scored.
            if (player > 0)
            {
                statistika.OnKill("villager");
                lvl.AddExp(55);
                  
                if (GameManager.mpl && (GameManager.mpmode == 2))
                {
                    foreach (Stats stat in stats)
                        stat.UpdateKills(player);
                }
            }

            print(transform.name + " kaput");
            if(sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);

            kaput = true;

            // A body on a boat is handed to BoatColliderManager and unparented before the ragdoll
            // starts.
            if (isOnBoat)
            {
                BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
            }

            // With a radius the ragdoll gets an explosive force; otherwise it is pushed
            // horizontally away from enemy with a fixed upward part. Example: self at x 5, z 5 and
            // enemy at 2, 1 give (3,4) normalized to (0.6,0.8), so the force is (0.6, 1, 0.8) *
            // force.
            if (radius > 0)
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
            else
            {
                Vector2 knockDir = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 knockDir3 = new Vector3(knockDir.x, 1, knockDir.y);

                ragdollControl.TurnOnWithForce(knockDir3 * force);
            }

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");

            StartCoroutine(ReSpawn());
        }
        else
        {
            // A surviving target gets a hit sound only from player hits, and EndOfHit releases the
            // jump input after 0.15 s.
            if (sfxHit.Length > 0 && player > 0)
                Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
            StartCoroutine(EndOfHit(0.15f));
        }
    }

    /// <summary>
    /// Ignores damage and player: HP goes to 0 with no kill credit, experience or attack flags,
    /// then the same death sequence as Hit runs.
    /// </summary>
    public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP = 0;
        movementMotor.inputJump = true;
        objAnim.Play(hitAnim);

        if (!kaput)
        {
            print(transform.name + " kaput");
            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);

            kaput = true;

            if (isOnBoat)
            {
                BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
            }

            if (radius > 0)
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
            else
            {
                Vector2 knockDir = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 knockDir3 = new Vector3(knockDir.x, 1, knockDir.y);

                ragdollControl.TurnOnWithForce(knockDir3 * force);
            }

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");

            StartCoroutine(ReSpawn());
        }
    }

    /// <summary>
    /// Same rules as the five-argument Hit, but death starts the ragdoll with no force.
    /// </summary>
    public void Hit(float damage, int player)
    {
        HP -= damage;
        movementMotor.inputJump = true;

        if (!GameManager.mpl || GameManager.mpmode != 2)
        {
            if (island == 24)
            {
                if (!VillagerOAI.utok && player != 0)
                {
                    VillagerOAI.utok = true;
                }
            }
            else if (island == 18 || island == 42)
            {
                if (!TraderAI18.Utok && player != 0)
                {
                    if (HP <= 0)
                    {
                        TraderAI18.Utok = true;
                    }
                    else
                    {
                        if (!hint_manager.ShowHint(38))
                        {
                            TraderAI18.Utok = true;
                        }
                    }
                }

            }
            else
            {
                if (!TraderAI16.Utok && player != 0)
                {
                    if (HP <= 0)
                    {
                        TraderAI16.Utok = true;
                    }
                    else
                    {
                        if (!hint_manager.ShowHint(33))
                        {
                            TraderAI16.Utok = true;
                        }
                    }
                }
            }
        }

        objAnim.Play(hitAnim);

        if (player == -1)
        {
            // pascaPos is only recorded on the first trap hit, so the repeated trap damage from
            // Update does not move the anchor.
            if (!pasca)
                pascaPos = transform.position;
            pasca = true;
            typ = 0;

            GetComponent<Rigidbody>().mass = 100000;
        }

        if (HP <= 0 && !kaput)
        {
            if (player > 0)
            {
                statistika.OnKill("villager");
                lvl.AddExp(55);

                if (GameManager.mpl && (GameManager.mpmode == 2))
                {
                    foreach (Stats stat in stats)
                        stat.UpdateKills(player);
                }
            }

            print(transform.name + " kaput");
            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);

            kaput = true;

            if (isOnBoat)
            {
                BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
            }

            ragdollControl.TurnOn();

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");

            StartCoroutine(ReSpawn());
        }
        else
        {
            if (sfxHit.Length > 0 && player > 0)
                Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
            StartCoroutine(EndOfHit(0.15f));

        }
    }

    /// <summary>
    /// Only above y 19.2: casts one unit horizontally at y 20.5 along the flattened move direction
    /// against the boat layer mask. A hit on layer 29 starts a 1.5-second jump from water and
    /// blocks swimming for 30 frames so the walking motor takes over.
    /// </summary>
    private bool JumpOnBoat(Vector3 moveDirection)
    {
        if(transform.position.y > 19.20f)
        {
            Ray ray = new Ray(new Vector3(transform.position.x, 20.5f, transform.position.z), new Vector3(moveDirection.x, 0, moveDirection.z).normalized);
            RaycastHit raycastHit;

            if(Physics.Raycast(ray, out raycastHit, 1, CharacterInputController.instance.boatLayerMask))
            {
                if (raycastHit.transform.gameObject.layer == 29) // ACTOR
                {
                    autojumpwater = 30;

                    movementMotor.jumpFromWater = true;
                    jump = 1.5f;
                    movementMotor.inputJump = true;
                    movementMotor.holdingInputJump = true;

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Releases the jump that a non-lethal hit set.
    /// </summary>
    IEnumerator EndOfHit(float time)
    {
        yield return new WaitForSeconds(time);
		movementMotor.inputJump = false;
    }

    /// <summary>
    /// A drop happens only in survival outside multiplayer mode 2, half the time, and only if item
    /// is not empty. It lands in the floored cell offset by 0.25, 0.5 or 0.75 in x and z and 0.25
    /// up. An item with ibaBuranie gets 25 to 75 percent of its hp; any other gets a count of 1 to
    /// 4. The pet may be sent after it.
    /// </summary>
    IEnumerator ReSpawn()
    {
        if (!GameManager.mpl || GameManager.mpmode != 2)
        {
            if (GameManager.survival)
            {
                /*INSTANTIATE SMALL*/
                if (Random.Range(0, 2) == 0 && item.Length > 0)
                {
                    int i = Random.Range(0, item.Length);
                    Vector3 pos = (Vector3i.Floor(transform.position) + new Vector3(Random.Range(1, 4) * 0.25f, 0.25f, Random.Range(1, 4) * 0.25f));
                    GameObject o = Instantiate(_smallCube, pos, new Quaternion(0, 0, 0, 0));
                    SmallCubeCollision mc = o.GetComponent<SmallCubeCollision>();
                    mc.block = item[i];
                    if (item[i].ibaBuranie)
                        mc.hp = item[i].hp * Random.Range(0.25f, 0.75f);
                    else
                        mc.count = Random.Range(1, 5);

                    if (!GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
                    {
                        inv.PetZaBananom(Inventory.petId, o);
                    }
                }
            }
        }

        // Waits one frame at a time until the ragdoll reports it can be destroyed, then plays the
        // fade clip and destroys the object when the clip ends, or destroys it at once without a
        // material animation.
        do
            yield return null;
        while (!ragdollControl.CaneDestroy());

        if (materialAnimation)
        {
            materialAnimation.Play("DisapearMobMaterialAnimationBody");
            Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
        }
        else
            Destroy(gameObject);
    }

    public bool Kaput
    {
        get
        {
            return kaput;
        }

        // Setting true stops shaman shooting; the death paths write the field directly and so do
        // not reach this.
        set
        {
            kaput = value;
            if(kaput && shootingShaman)
            {
                shootingShaman.StopShooting();
            }
        }
    }

    public bool Pasca
    {
        get
        {
            return pasca;
        }

        // Only sets the flag; typ and pascaPos stay as they are.
        set
        {
            pasca = value;
        }
    }



}
