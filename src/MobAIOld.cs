/*
 * Runs one animal or monster. Each frame, Update chooses between the swimming and walking motors
 * and turns typ into a forward input scaled by speedMultiplied. It also starts jumps over blocks
 * and onto or inside boats, wanders, lays eggs and plays idle sounds. The two Hit overloads and
 * KillOnHit subtract HP, push the body and set typ. Once HP reaches zero they record kill
 * statistics, switch on the ragdoll and start ReSpawn, which drops items, asks MobGenerator for a
 * replacement and destroys the object once the ragdoll allows it. Follow and UnFollow switch the
 * follow flag and the pet state held in static fields of Inventory and PetAI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The interface getters below report a non-player that is never in AI drive mode, and a pet only
/// while this very object is Inventory.opica.
/// </summary>
public class MobAIOld : MonoBehaviour, IDamegable, IBotable
{
    /// <summary>
    /// Current health, lowered by every Hit. Awake copies the inspector value into maxHP, so the
    /// starting health is set here.
    /// </summary>
    public float HP;
    public int damage;
    public string runAnim = "run";
    public string hitAnim = "hit";
    /// <summary>
    /// Started while typ is above 1. Its default equals runAnim, so unless it is changed in the
    /// inspector, the attack loop plays the run clip.
    /// </summary>
    public string attackAnim = "run";

    /// <summary>
    /// Blocks handed to spawned small cubes. Eggs use item[0] by day and item[1] after time 720.
    /// ReSpawn drops a random entry below the last one, and explosion deaths drop the last entry.
    /// </summary>
    public Block[] item;
    public GameObject _smallCube;
    public GameObject objWithAnim;
    public GameObject[] objWithMat;
    /// <summary>
    /// Indices into Sound.clip for the idle sounds Update plays every 10 to 20 seconds. An empty
    /// array turns them off.
    /// </summary>
    public int[] sfx;
    /// <summary>
    /// -1 means no death sound. Any other value indexes Sound.clip, as sfxAttack does for
    /// AttackSound.
    /// </summary>
    public int sfxDie = -1;
    public int sfxAttack = -1;
    public int[] sfxHit;
    public int id;
    /// <summary>
    /// Negated and passed to MobGenerator whenever a replacement is requested.
    /// </summary>
    public bool pos;
    /// <summary>
    /// Divisor of the knockback in the five-argument Hit, not the Rigidbody mass: the push is force
    /// / (5 * mass).
    /// </summary>
    public float mass = 100f;

    public CharacterMotor movementMotor;
    public CharacterMotorSwimming swimmingMotor;
    /// <summary>
    /// Movement state read all through Update. On land the forward input is typ times a per-id
    /// speed, so 0 stands still. -1 skips setting the walking input. Hit sets 2 on non-pets and
    /// FollowMe reports 2.
    /// </summary>
    public int typ;
    /// <summary>
    /// Countdown for the current wander turn or standing pause.
    /// </summary>
    private float time;
    private float angle;
    /// <summary>
    /// Seconds left before Update releases movementMotor.inputJump. While above zero it also blocks
    /// both boat-jump checks.
    /// </summary>
    private float jump;
    public bool kaput;
    private float sfxTimer;
    public bool mozes;
    public bool pancier;
    public bool follow;
    public Otacanie otac;
    /// <summary>
    /// Frame phase for the obstacle raycast that runs once every 30 frames. Only values 0 to 29 can
    /// ever match frameCount % 30, and different values spread the mobs over different frames.
    /// </summary>
    public int magicNumber;

    /// <summary>
    /// Every Stats object in the scene, found once in Awake. Each one is credited with
    /// tower-defence kills.
    /// </summary>
    private Stats[] stats;

    public Vector3 InDaPancier;
    public bool IAmChicken;
	/// <summary>
	/// Seconds until the next egg, counted down in Update and refilled by EggTimer.
	/// </summary>
	private float eggTime;

	#region OPTIMALIZACIE POHYBU
	private GameObject player;
	/// <summary>
	/// Copy of the starting HP, used as the cap when Follow heals.
	/// </summary>
	public float maxHP;
	public bool pasca;
	/// <summary>
	/// Position recorded by every Hit called with player -1. Update ends the pasca state once the
	/// mob is more than about 1.22 units away (sqrMagnitude 1.5).
	/// </summary>
	public Vector3 pascaPos;
	public bool stojim;
	public bool smer;
	/// <summary>
	/// Child object named Hlava. Its local rotation is zeroed for id 0 before the ragdoll starts,
	/// and SetChildAng calls its Otacanie.
	/// </summary>
	private GameObject hlava; 
	#endregion

	/// <summary>
	/// Island id read once in Awake. It gates the island-specific kill reactions and which islands
	/// get replacements in ReSpawn.
	/// </summary>
	private int island;

	public RagdollControl ragdollControl;
    public Animation materialAnimation;

    public GameObject soundSourceParent;
    private Statistika statistika;
    private SmallCubeCollision collision;
    private Animation anim;
    private Inventory inv;
    private HintManager hint_manager;
    #region PET BOAT POSITION
    /// <summary>
    /// Changed only through SetBoat and UnsetBoat. It switches Update to the inside-boat jump
    /// check, and on death it makes the mob detach from the boat's root.
    /// </summary>
    [HideInInspector]
    public bool isOnBoat;
    [HideInInspector]
	public bool playerIsOnBoat;
	/// <summary>
	/// Written by UpdateBoat and cleared by UpdateBoat or UnFollow.
	/// </summary>
	[HideInInspector]
	public Transform boatPosition;
    #endregion

    #region COLLISIONS
    [SerializeField][Tooltip("Collider that collide with boats, because mob layer not collider with boats, that collider copy CharacterCollider")]
    private CapsuleCollider colliderForBoats;
    #endregion

    #region SWIM SETTINGS & SPEED OF PET
    /// <summary>
    /// Seconds until holdingInputJump is released: 1 for jumps out of water and low jumps onto a
    /// boat, 0.2 otherwise.
    /// </summary>
    private float autojumphold;
    /// <summary>
    /// Set to 1 when the mob switches to swimming. Both boat-jump checks refuse while it is above
    /// zero, giving a one-second pause after entering water.
    /// </summary>
    private float autojumpwater;
    /// <summary>
    /// Scales every forward input. Follow raises it to 2 on first adoption and UnFollow resets it
    /// to 1.
    /// </summary>
    [SerializeField]
    private float speedMultiplied = 1f;
    #endregion


    /// <summary>
    /// Attack target after hit
    /// </summary>
    public float agroTimer;
    /// <summary>
    /// Is npc to spawn in creative mode so increase spawn count
    /// </summary>
    public bool spawner;

    /// <summary>
    /// Setting in inspector if moster can or can't go on boat
    /// </summary>
    [SerializeField]
    private bool caneGoOnBoat = true;
    #region GETTERS
    public Transform myTransform
    {
        get { return transform; }
    }
    public GameObject myGameobject
    {
        get { return gameObject; }
    }
    public bool CaneGoOnBoat
    {
        get { return caneGoOnBoat; }
    }
    public bool IsPlayer
    {
        get { return false; }
    }
    public bool IsPet
    {
        // True only while this object is the one stored in the static Inventory.opica.
        get { return gameObject == Inventory.opica; }
    }
    public bool AIDriveMode
    {
        get { return false; }
    }
    #endregion

    void Awake()
    {
        // The island is fixed at creation. A mob moved between islands keeps the id it had at
        // Awake.
        island = GameManager.GetIslandID();

        // maxHP is taken from the inspector HP before anything can lower it.
        maxHP = HP;
		pancier = stojim = pasca = mozes = smer = false;
		// A random first delay of 10 to 20 seconds, so mobs spawned in the same frame don't start
		// their idle sounds together.
		sfxTimer = Random.Range(10f, 20f);
        typ = 0;
        // The prefab needs a child named Hlava. Find returns null without one, and reading
        // gameObject from it throws.
        hlava = transform.Find("Hlava").gameObject;
        movementMotor = GetComponent<CharacterMotor>();
        swimmingMotor = GetComponent<CharacterMotorSwimming>();
        otac = GetComponentInChildren<Otacanie>();
        // Cached once: Stats objects created later are not credited.
        stats = FindObjectsOfType<Stats>();
        player = GameObject.FindGameObjectWithTag("Player");
        statistika = FindObjectOfType<Statistika>();
        anim = objWithAnim.GetComponent<Animation>();
        inv = FindObjectOfType<Inventory>();
        hint_manager = FindObjectOfType<HintManager>();
    }

    void Start()
    {
        // Schedules the first egg. For non-chickens, multiplayer or non-survival games EggTimer
        // leaves eggTime at its default 0.
        EggTimer();
    }

    void Update()
    {
        // Nothing moves, ages or plays while the map is generating, the game is paused or not
        // playing, or the mob is dead.
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput)
            return;


        //vajicka
        if (IAmChicken)
        {
            // Eggs exist only in single-player survival. The timer also stops counting in other
            // modes.
            if (!GameManager.mpl && GameManager.survival)
            {
                if (eggTime > 0)
                    eggTime -= Time.deltaTime;
                else
                {
                    // The egg lands at a quarter-block offset inside the floored cell. For a
                    // position of (10.7, 20.2, 5.1), x is 10.25, 10.5 or 10.75, y is 20.25, and z
                    // is 5.25, 5.5 or 5.75.
                    GameObject x = Instantiate(_smallCube, Vector3i.Floor(transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0)) as GameObject;
                    collision = x.GetComponent<SmallCubeCollision>();
                    collision.kurkaSpawn = true;
                    // A DayNight time above 720 picks item[1], anything else item[0].
                    if (FindObjectOfType<DayNight>().GetTime() > 12f * 60f)
                        collision.block = item[1];
                    else
                        collision.block = item[0];

                    // Only a following mob's eggs get mozesMove set on their SmallCubeCollision.
                    if (follow) { collision.mozesMove = true; }

                    // The next egg is scheduled only after this one spawns, so at most one egg per
                    // countdown.
                    EggTimer();
                }
            }
        }

        Vector3 tempMove = Vector3.zero;

        // Falling below height 0 deals EnemyGenerator.deadHP with player 0, so the death gives no
        // kill statistics.
        if (transform.position.y < 0f)
            Hit((float)EnemyGenerator.deadHP, 0);

        // Swimming applies only off a boat and after any held jump has run out, so a jump out of
        // the water is not overwritten by swim input.
        if (swimmingMotor.IsInWater() && !isOnBoat && autojumphold <= 0f)
        {
            //ak je zvierata v čase kedy nie je som na lodi tak prepnem na swimming motor
            if (!swimmingMotor.enabled && transform.parent == null)
            {
                // A non-pet whose first target is on a layer other than 27 starts with
                // inputEmersion on.
                if (!follow && otac.target[0] && otac.target[0].gameObject.layer != 27)
                    swimmingMotor.inputEmersion = true;

                swimmingMotor.enabled = true;
                movementMotor.enabled = false;
                // Blocks boat jumps for the next second of swimming.
                autojumpwater = 1f;
            }

            // A pet is held inside the map: with Map.size 64, x and z stay within 2 to 62. A
            // non-pet that drifts outside 1 to Map.size-1 is killed instead, again without credit.
            if (follow)
            {
                if (transform.position.x > Map.size - 2)
                    transform.position = new Vector3(Map.size - 2, transform.position.y, transform.position.z);

                if (transform.position.x < 2)
                    transform.position = new Vector3(2, transform.position.y, transform.position.z);

                if (transform.position.z > Map.size - 2)
                    transform.position = new Vector3(transform.position.x, transform.position.y, Map.size - 2);

                if (transform.position.z < 2)
                    transform.position = new Vector3(transform.position.x, transform.position.y, 2);
            }
            else if (transform.position.x > Map.size - 1 || transform.position.x < 1 || transform.position.z > Map.size - 1 || transform.position.z < 1)
                Hit((float)EnemyGenerator.deadHP, 0);

            // In water only id 9 scales by typ. Every other mob swims forward at 0.5 even when typ
            // is 0.
            if (id == 9)
                tempMove = new Vector3(0, 0f, 0.5f * typ) * speedMultiplied;
            else
                tempMove = new Vector3(0, 0f, 0.5f) * speedMultiplied;


            //pancier chobotnica pláva
            if (id == 8 && !pancier && !anim.IsPlaying(runAnim) && !anim.IsPlaying(hitAnim))
            {
                // The id 8 mob keeps its run clip going while swimming, unless pancier is set or
                // the hit clip is playing.
                anim.Play(runAnim);
            }

            if (smer)
            {
                // smer reverses the swim and speeds it up: 0.5 becomes -0.75.
                tempMove *= -1.5f;
            }

            if (tempMove.z != 0f)
            {
                // The sign of the input picks whether to probe ahead or behind. If no boat is
                // reachable, GetUnderBoatDirection multiplies the input by 1, 0 or -1.
                if (CaneJumpOnBoat(tempMove.z > 0 ? 1 : -1, true))
                {
                    autojumphold = 1f;
                    jump = 0.2f;
                    movementMotor.inputJump = true;
                    movementMotor.holdingInputJump = true;
                    // jumpFromWater together with a held jump lasting one second lets the walking
                    // motor lift the mob out of the water onto the boat.
                    movementMotor.jumpFromWater = true;
                }
                else
                    tempMove *= GetUnderBoatDirection();
            }

            // tempMove is local (forward is +z), so it is turned into world space before it
            // reaches the motor.
            swimmingMotor.inputMoveDirection = transform.TransformDirection(tempMove);
        }
        else
        {
            //ak je zviera v čase kedy nie je som na lodi tak prepnem na pesí motor
            if (!movementMotor.enabled && transform.parent == null)
            {
                // Back on land or on a boat, the walking motor takes over, again only when
                // unparented.
                swimmingMotor.enabled = false;
                movementMotor.enabled = true;
            }

            // id 3 or 9 walks at 0.35 per unit of typ, others at 0.25. For id 4 as a pet with typ
            // 2, that is 0.25 * 2 * 2 = 1.
            if (id == 3 || id == 9)
                tempMove = new Vector3(0, 0f, 0.35f * typ) * speedMultiplied;
            else
                tempMove = new Vector3(0, 0f, 0.25f * typ) * speedMultiplied;

            if (smer)
            {
                tempMove *= -1f;
            }
            
            if (tempMove.z != 0)
            {
                // Boat jumps are skipped only when the mob is parented and its first target shares
                // its root, that is, both ride the same boat.
                if (!transform.parent || !otac.target[0] || otac.target[0].transform.root != transform.root)
                {
                    if (isOnBoat)
                    {
                        // No new jump starts while the previous one is still held.
                        if (!movementMotor.holdingInputJump)
                        {
                            if (CaneJumpInsideBoat(tempMove.z > 0 ? 1 : -1))
                            {
                                // A climbable obstacle inside the boat starts a short jump when
                                // grounded. In the air the input is reversed so the mob backs away
                                // instead.
                                if (movementMotor.IsGrounded())
                                {
                                    jump = 0.2f;
                                    movementMotor.inputJump = true;
                                    autojumphold = 0.2f;
                                    movementMotor.holdingInputJump = true;
                                }
                                else
                                {
                                    tempMove *= -1;
                                }
                            }

                        }
                    }
                    else if (CaneJumpOnBoat(tempMove.z > 0 ? 1 : -1, false))
                    {
                        jump = 0.2f;
                        movementMotor.inputJump = true;
                        // Below height 20.5 the jump onto a boat is held for a full second, higher
                        // up only for 0.2 s.
                        if (transform.position.y < 20.5f)
                        {
                            autojumphold = 1f;
                            movementMotor.holdingInputJump = true;
                        }
                        else
                        {
                            autojumphold = 0.2f;
                            movementMotor.holdingInputJump = true;
                        }
                    }
                }
            }

            if (typ != -1)
            {
                
                // Forward input is written only for typ other than -1; typ -1 leaves the motor's
                // previous input in place.
                movementMotor.inputMoveDirection = transform.TransformDirection(tempMove);
            }
		}

		#region jump & pavuk
		if (typ > 0)
        {
            // The raycasts run on one frame in 30, picked per mob by magicNumber.
            if (Time.frameCount % 30 == magicNumber)
            {
                Vector3 forward = transform.forward;
                // The ray starts 0.2 above the feet and points forward, matching the red gizmo
                // line.
                Ray ray = new Ray(transform.position + transform.up * 0.2f, forward);
                if (id == 2 || id == 12)
                {
                    // ids 2 and 12 jump when a map block lies within 1.5 ahead. Below height 20.5
                    // they also hold the jump.
                    if (MapRayIntersection.Raycast(Map.instance, ray, 1.5f))
                    {
                        movementMotor.inputJump = true;
                        if (transform.position.y < 20.5f)
                        {
                            movementMotor.holdingInputJump = true;
                            jump = 1.5f;
                        }
                        else
                            jump = 1f;
                    }
                }
                else if (id == 3)
                {
                    // id 3 jumps over blocks found by Raycast. Only when RaycastOrg alone hits
                    // does it start turning to climb.
                    if (MapRayIntersection.Raycast(Map.instance, ray, 1.5f))
                    {
                        movementMotor.inputJump = true;
                        if (transform.position.y < 20.5f)
                            jump = 2f;
                        else
                            jump = 2.5f;
                    }
                    else if (MapRayIntersection.RaycastOrg(Map.instance, ray, 1.5f))
                    {
                        if (iTween.Count(gameObject) == 0 && mozes == false)
                        {
                            // Turns to 270 on x in 0.75 s after a 0.1 s delay. The oncomplete
                            // callback calls OtocenyTrue by its string name, so renaming that
                            // method silently breaks the climb.
                            iTween.RotateTo(gameObject, iTween.Hash(
                                                                        "x", 270f,
                                                                        "time", 0.75f,
                                                                        "delay", .1f,
                                                                        "oncomplete", "OtocenyTrue",
                                                                        "oncompletetarget", gameObject));
                        }
                        // A second forward hit while mozes is already set undoes the climb:
                        // upright rotation and pavuk off.
                        if (mozes)
                        {
                            transform.rotation = Quaternion.Euler(new Vector3(0, transform.eulerAngles.y, 0));
                            mozes = false;
                            movementMotor.pavuk = false;
                        }
                    }
                }
                else
                {
                    bool a;
                    // The range is 1.5 for id 9 and 0.5 for others. When the out flag a is set and
                    // typ is not 2 the mob stops (typ 0); otherwise it jumps.
                    if (MapRayIntersection.RaycastPig(Map.instance, ray, id == 9 ? 1.5f : 0.5f, out a))
                    {
                            if (a && typ != 2)
                            {
                                typ = 0;
                            }
                            else
                            {
                                movementMotor.inputJump = true;
                                if (transform.position.y < 20.5f)
                                    jump = 1.5f;
                                else
                                    jump = 1f;
                            }
                    }
                }
            }
            if (mozes && id == 3)
            {
                // Each frame while climbing, id 3 probes 1.5 along its own down axis. Pavuk stays
                // on while RaycastOrg finds something there, and the mob rights itself once
                // nothing is found.
                Vector3 forward = -transform.up;
                Ray ray = new Ray(transform.position + transform.up * 0.2f, forward);
                if (MapRayIntersection.RaycastOrg(Map.instance, ray, 1.5f))
                {
                    if (!movementMotor.pavuk)
                    {
                        movementMotor.pavuk = true;
                    }
                }
                else if (mozes)
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, transform.eulerAngles.y, 0));
                    mozes = false;
                    movementMotor.pavuk = false;
                }
            }
        }
        else
        {
            // A climbing id 3 that stops moving (typ 0 or below) is set upright at once.
            if (id == 3 && mozes)
            {
                movementMotor.pavuk = false;
                transform.rotation = Quaternion.Euler(new Vector3(0, transform.eulerAngles.y, 0));
                mozes = false;
            }
        }
		#endregion

		// The pasca state applies damage on one frame in 30 and only while typ is 0.
		if (typ == 0 && pasca)
        {
			if (Time.frameCount % 30 == 0)
            {	
				// Hit with player -1 overwrites pascaPos with the current position, so the
				// original point is saved and restored around the call.
				Vector3 trapPos = pascaPos;
				Hit(1f, -1);
				pascaPos = trapPos;
				// Escaping the pasca state needs more than about 1.22 units of distance and sets
				// typ 2, which makes the mob move again.
				if ((transform.position - pascaPos).sqrMagnitude > 1.5f)
                {
					pasca = false;
					typ = 2;
				}
            }
        }

        // ids 9 and 11 alternate between walking turns and standing pauses instead of the plain
        // wander used by others.
        if (id == 9 || id == 11)
        {
            if (typ == 1 || (id == 11 && typ == 2))
            {
                if (time <= 0)
                {
					// id 11 stops with about 20% chance and only while typ is not 2; id 9 stops
					// with about 80% chance. A stop lasts 1 to 3 s for id 11 and 3 to 6 s for id
					// 9.
					if (id == 11 ? Random.value > 0.8f && typ != 2 : Random.value > 0.2f)
                    {
                        time = id == 11 ? Random.Range(1f, 3f) : Random.Range(3f, 6f);
                        typ = 0;
                        stojim = true;
                    }
                    else
                    {
                        // Otherwise a new turn lasts 0.5 to 1.5 s, rotating by angle degrees every
                        // frame.
                        time = Random.Range(0.5f, 1.5f);
						if(typ == 11)
							angle = Random.value > 0.5f ? Random.Range(1f, 2f) : Random.Range(-1f, -2f);
						else
							angle = Random.Range(-1f, 1f);
                    }
                }

                else
                {
                    time -= Time.deltaTime;
                    transform.Rotate(Vector3.up, angle);
                }
            }
            else if (typ == 0 && stojim && !pasca)
            {
                // While standing, each timeout either plays hitAnim and waits another 3 to 5 s
                // (about 70%) or resumes walking with typ 1.
                if (time <= 0)
                {
                    if (Random.value > 0.3f)
                    {
                        time = Random.Range(3f, 5f);

                        anim.Play(hitAnim);
                    }
                    else
                    {
                        typ = 1;
                        stojim = false;
                        time = Random.Range(0.5f, 1.5f);
                    }
                }

                else
                    time -= Time.deltaTime;
            }
        }
        else
        {
        //chodenie do stran
        if (!follow && typ == 1)
            {
                // Non-pets wandering with typ 1 pick a new turn rate between -1 and 1 degrees per
                // frame every 0.5 to 1.5 s.
                if (time <= 0)
                {
                    time = Random.Range(0.5f, 1.5f);
                    angle = Random.Range(-1f, 1f);
                }
                else
                {
                    time -= Time.deltaTime;
                    transform.Rotate(Vector3.up, angle);
                }
            }

            //uplavanie pod hladinu
            if (swimmingMotor.enabled)
            {
                // While a target on layer 27 is being followed with inputEmersion on, it is turned
                // off within 5 units of horizontal distance. In every other case inputEmersion is
                // set true.
                if (swimmingMotor.inputEmersion && otac.target[0] && otac.target[0].gameObject.layer == 27)
                {
                    float dist = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(otac.target[0].transform.position.x, otac.target[0].transform.position.z));

                    //pokiaľ som vo vode tak pozerám či je môj target ešte vo vode ak nie je tak sa chcem vynorit
                    if (dist < 5f)
                        swimmingMotor.inputEmersion = false;
                }
                //potopím sa
                else
                    swimmingMotor.inputEmersion = true;

            }
        }

		// Run loops for typ 1, for ids 11 and 12 at any positive typ, and for id 9 at typ 2 unless
		// attacking. Other typ above 1 loops attackAnim. pancier blocks both, and a clip starts
		// only when the others checked aren't playing.
		if (!pancier && ((typ == 1) || (((id == 11) || (id == 12)) && (typ > 0)) || ((id == 9) && (typ == 2) && !anim.IsPlaying(attackAnim))))
		{
			if (!anim.IsPlaying(runAnim) && !anim.IsPlaying(hitAnim))
			{
				anim.Play(runAnim);
            }
        }
		else if (!pancier && typ > 1)
        {
			if (!anim.IsPlaying(runAnim) && !anim.IsPlaying(hitAnim) && !anim.IsPlaying(attackAnim))
			{
				anim.Play(attackAnim);
			}
        }

		// jump and autojumphold release the inputs they guard once they reach zero; no other code
		// clears them apart from EndOfHit.
		if (jump > 0)
        {
            jump -= Time.deltaTime;
            if (jump <= 0 && movementMotor.inputJump)
                movementMotor.inputJump = false;
        }
        if (autojumphold > 0)
        {
            autojumphold -= Time.deltaTime;
            if (autojumphold <= 0 && movementMotor.holdingInputJump)
                movementMotor.holdingInputJump = false;
        }
        // Only counted down; the boat-jump checks read it.
        if (autojumpwater > 0)
        {
            autojumpwater -= Time.deltaTime;
        }

        //ak má zvíťa Sfx tak ich prehradzuje
        if (sfx.Length > 0)
        {
            if (sfxTimer > 0) sfxTimer -= Time.deltaTime;
            else
            {
                if (transform.name.Contains("Spider"))
                    sfxTimer = Random.Range(10f, 20f);
                else
                    sfxTimer = Random.Range(10f, 20f);

                // int Random.Range excludes its upper bound, so every sfx index from 0 to Length-1
                // can be chosen.
                Sound.Play(Sound.clip[sfx[Random.Range(0, sfx.Length)]], soundSourceParent);
            }
        }
    }

    /// <summary>
    /// With prechod true only the follow flag, emersion, boat refresh, target and typ change.
    /// Loyalty time, healing and first-adoption setup are skipped.
    /// </summary>
    public void Follow(bool prechod, bool fullOddanost)
    {
        if (!follow)
        {
            follow = true;
        }
        // The boat the mob stands on, if any, is told to refresh its pet.
        swimmingMotor.inputEmersion = true;
        OnBoatChangePet();
        // The target is replaced only if the target array has at least one slot.
        if (otac.target.Length > 0)
            otac.target[0] = GameObject.Find("Player");

        if (typ == 2)
        {
            // An aggressive mob (typ 2) calms to typ 1 when adopted.
            typ = 1;
        }
        if (!prechod)
        {
            // Loyalty time rises by 1250 up to a cap of 2500: 1000 becomes 2250, while 1300 or
            // fullOddanost gives 2500.
            if (Inventory.opicaTime + 1250f < 2500f && !fullOddanost)
                Inventory.opicaTime += 1250f;
            else
                Inventory.opicaTime = 2500f;

            // Heals a quarter of maxHP, truncated to an integer, capped at maxHP: HP 3 of maxHP 10
            // becomes 5.
            float bbb = HP + (int)(maxHP / 4);

            if (bbb > maxHP)
                HP = maxHP;
            else
                HP = bbb;
        }

        // First adoption while PetAI.mozesFollow is set: a replacement mob is requested, the pet
        // is upgraded, and opicaTime is overwritten with 1250 or 2500, replacing the value
        // computed above.
        if (PetAI.mozesFollow && !prechod)
        {
            FindObjectOfType<MobGenerator>().TrySpawn(id, !pos);
            Sound.Play(Sound.clip[Random.Range(196, 198)], Sound.LISTENER.TV);
            inv.UpgradePet(0);
            Inventory.opicaTime = fullOddanost ? 2500 : 1250;
            speedMultiplied = 2f;
        }
        GetComponent<CheckDistance>().IamPet(true);
	}
    /// <summary>
    /// Points the mob at kocka and starts it walking with typ 1. follow and the pet state stay
    /// untouched.
    /// </summary>
    public void Follow(GameObject kocka)
    {
        otac.target[0] = kocka;
        typ = 1;
    }
    public void UnFollow()
    {
        follow = false;
        // Frees the pet slot for the next adoption and gives the mob back its mob tag.
        PetAI.mozesFollow = true;
        transform.tag = "mob";
        Inventory.opica = null;
        // Called while follow is already false, so the boat refreshes with the mob no longer a
        // pet.
        OnBoatChangePet();
        inv.UpgradePet(-1);
        Sound.Play(Sound.clip[198], Sound.LISTENER.TV);
        otac.target[0] = null;
        GetComponent<CheckDistance>().IamPet(false);
        playerIsOnBoat = false;
        boatPosition = null;
        speedMultiplied = 1f;
    }
    /// <summary>
    /// Return true if entity can start to jump to boat
    /// </summary>
    /// <param name="direction"> 1 = in front, -1 back</param>
    private bool CaneJumpOnBoat(int direction, bool swiming)
    {
        // Refuses while boats are disabled for this mob, a jump timer runs, on 14 of every 15
        // frames, or while swimming toward a target on layer 27.
        if (!caneGoOnBoat || jump > 0f || autojumpwater > 0f || Time.frameCount % 15 != 0 || (swiming && otac.target[0] && otac.target[0].gameObject.layer == 27))
            return false;
        if (transform.position.y < 21.5f)
        {
            // Only a body spanning height 20 qualifies: with height 1, y from 19 up to 21.5
            // passes.
            if (transform.position.y + movementMotor.character.height > 20f)
            {
                Vector3 extends = new Vector3(movementMotor.character.radius / 2, 0.5f, 0.25f);
                // The probe box sits at height 20.5, 1.5 radii ahead or behind. With radius 0.4 it
                // is 0.6 away and has half extents (0.2, 0.5, 0.25).
                Vector3 center = new Vector3(transform.position.x, 20.5f, transform.position.z) + transform.forward * direction * (movementMotor.character.radius + movementMotor.character.radius / 2);

                // Overlap with layer mask bit 29 means a boat edge is in reach. Triggers are
                // ignored.
                return Physics.CheckBox(center, extends, transform.rotation, 1 << 29, QueryTriggerInteraction.Ignore);
            }
        }
        return false;
    }

    /// <summary>
    /// Return true if entity can start to jump inside boat
    /// </summary>
    /// <param name="direction"> 1 = in front, -1 back</param>
    bool CaneJumpInsideBoat(int direction)
    {

        // Shares the jump, water and one-in-15-frames throttle with CaneJumpOnBoat.
        if (jump > 0f || autojumpwater > 0f || Time.frameCount % 15 != 0)
            return false;

        // The box is radius + 0.25 ahead and 0.5 up: with radius 0.5 that is 0.75 ahead.
        Vector3 center = movementMotor.character.transform.position + transform.rotation * Vector3.forward * direction * (movementMotor.character.radius + 0.25f);
        center = new Vector3(center.x, center.y + 0.5f, center.z);
        Vector3 extends = new Vector3(movementMotor.character.radius/2, 0.25f, 0.25f);


        // True when something on layer 20 blocks the lower box but the box 1.5 higher is free,
        // meaning an obstacle low enough to jump onto.
        return Physics.CheckBox(center, extends, transform.rotation, 1 << 20) &&
            !Physics.CheckBox(center + transform.up * 1.5f, extends, transform.rotation, 1 << 20, QueryTriggerInteraction.Ignore);

	}
    /// <summary>
    /// if entity swim and is under boat he can swim forward to go outside under boats
    /// </summary>
    int GetUnderBoatDirection()
    {
        // A target on layer 27, or a body reaching height 20.5, keeps swimming forward (1).
        if (otac.target[0] && otac.target[0].gameObject.layer == 27)
            return 1;
        else if (transform.position.y + movementMotor.character.height < 20.5f)
        {
            Vector3 center = new Vector3(transform.position.x, 20.5f, transform.position.z);

            // Returns -1 when a layer-29 box at height 20.5 overlaps above the mob, reversing it;
            // otherwise 0, which stops the swim input.
            if (Physics.CheckBox(center, new Vector3(movementMotor.character.radius, 0.5f, movementMotor.character.radius), transform.rotation, 1 << 29, QueryTriggerInteraction.Ignore))
                return -1;
            else
                return 0;
        }
        else
            return 1;
    }
    /// <summary>
    /// A non-null first argument is cast to Transform and stored as the player's boat. A null array
    /// or null first argument clears it.
    /// </summary>
    public void UpdateBoat(params object[] parameters)
    {
        if (parameters != null && parameters[0] != null)
        {
            playerIsOnBoat = true;
            boatPosition = (Transform)parameters[0];
        }

        else
        {
            playerIsOnBoat = false;
            boatPosition = null;
        }

    }
    void OnBoatChangePet()
    {
        if (isOnBoat)
        {
            // The boat is looked up on the root transform, so it is found only while the mob is
            // parented under it.
            BaseBoat _boat = transform.root.GetComponent<BaseBoat>();
            if (_boat)
            {
                _boat.UpdatePet();
            }
        }
    }

    public void SetBoat()
    {
        isOnBoat = true;
    }
    public void UnsetBoat()
    {
        isOnBoat = false;
    }

    /// <summary>
    /// Called by name from the iTween oncomplete set in Update. It marks the climbing turn as
    /// finished.
    /// </summary>
    void OtocenyTrue()
    {
        mozes = true;
    }

    /// <summary>
    /// Draws the forward obstacle ray (red) and the downward climbing ray (green), both from 0.2
    /// above the feet.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position + transform.up * 0.2f, transform.position + transform.up * 0.2f + transform.forward);
        Gizmos.color = Color.green;
        Gizmos.DrawLine(transform.position + transform.up * 0.2f, transform.position + transform.up * 0.2f - transform.up);
    }

    public void AttackSound()
    {
        // Silent once dead or when sfxAttack is -1.
        if (!kaput)
        {
            if (sfxAttack != -1)
                Sound.Play(Sound.clip[sfxAttack], soundSourceParent);
        }

    }

    // Called without a player only by a tower-defence mob that reaches the tower: no kill to count.
    public void Hit(float damage, int player = 0)
    {
        // player above 0 gives credit (kill statistics, hit sound, id 8 pancier); -1 starts the
        // pasca state; 0 does neither.
        Debug.Log("Hit Prve");
        // The first player hit on id 8 plays "in", records InDaPancier and sets pancier. Every
        // later Hit returns before any damage while pancier stays set.
        if (id == 8 && !pancier && player > 0)
        {
            anim.Play("in");
            InDaPancier = transform.position;
            pancier = true;
        }
        else if (id == 8 && pancier)
            return;

        HP -= damage;
        stojim = false;

        // Damage to the current pet makes PetAI attack.
        if(follow && Inventory.petId == id)
        {
            FindObjectOfType<PetAI>().Attack();
        }

        // Starts a short hop that EndOfHit clears 0.15 s later.
        movementMotor.inputJump = true;
        if(id == 9)
        {
            // id 9 alerts every mob-tagged object with id 9 within squared distance 500, about
            // 22.4 units, by setting its typ to 2, itself included when tagged mob.
            GameObject[] obje = null;
            if (id != 5)
                obje = GameObject.FindGameObjectsWithTag("mob");
            float min = 500;
            foreach (GameObject a in obje)
            {
                if ((a.transform.position - transform.position).sqrMagnitude < min)
                {
                    if (a.GetComponent<MobAIOld>().id == 9)
                    {
                        a.GetComponent<MobAIOld>().typ = 2;
                    }

                }
            }
        }
        else if (id != 8)
        {
            // Other mobs, id 8 excepted, play the hit clip and turn aggressive for 15 s unless
            // they are a pet.
            anim.Play(hitAnim);
			if (!follow)
			{
				typ = 2;
                agroTimer = 15f;
			}
		}
        if (player == -1)
        {
            pasca = true;
            typ = 0;
            pascaPos = transform.position;
            // The huge Rigidbody mass keeps physics pushes from moving the mob while the pasca
            // state lasts.
            GetComponent<Rigidbody>().mass = 100000;
        }

        // kaput is checked so a second lethal hit doesn't repeat the death steps.
        if (HP <= 0 && !kaput)
        {
            if (player > 0)
            {
                // Kill statistics are chosen by exact transform.name, except Komodo which only
                // needs to be contained in the name.
                if (transform.name == "pig")
                {
                    statistika.OnKill("pig");

                    // ShowHint runs only when the island and flag checks before it pass, because
                    // && stops at the first false.
                    if (island == 8 && !VillagerAI.Utok && !hint_manager.ShowHint(24))
                    {
						VillagerAI.Utok = true;
						FindObjectOfType<VillagerGenerator>().Spawn(true);
					}
                    else if (island == 47 && !AztecAI.Utok2 && !hint_manager.ShowHint(47))
                    {
						AztecAI.Utok2 = true;
					}
					else if(GameManager.mpl && GameManager.mpmode == GameManager.MPmode.tower_defence)
                    {
                        // Tower-defence credit sits in the same else-if chain, so it is skipped on
                        // the frames an island branch above runs.
                        foreach(Stats s in stats)
                            s.UpdateKills(player);
					}
                }
                else if (transform.name == "chicken_new")
                {
                    statistika.OnKill("chicken");

                    if (island == 8 && !VillagerAI.Utok && !hint_manager.ShowHint(24))
                    {
						VillagerAI.Utok = true;
						FindObjectOfType<VillagerGenerator>().Spawn(true);
					}
                    else if (island == 47 && !AztecAI.Utok2 && !hint_manager.ShowHint(47))
                    {
						AztecAI.Utok2 = true;
					}
					else if (GameManager.mpl && GameManager.mpmode == GameManager.MPmode.tower_defence)
					{
						foreach (Stats s in stats)
							s.UpdateKills(player);
					}
				}
				else if (transform.name == "Boar")
                {
                    statistika.OnKill("boar");

                    if (GameManager.mpl && GameManager.mpmode == GameManager.MPmode.tower_defence)
                    {
                        foreach (Stats s in stats)
                            s.UpdateKills(player);
                    }
                }
				else if (transform.name == "Baby Boar")
                {
                    statistika.OnKill("baby boar");
                }
				else if (transform.name == "Small Spider")
                {
                    statistika.OnKill("spider");

                    if (GameManager.mpl && GameManager.mpmode == GameManager.MPmode.tower_defence)
                    {
                        foreach (Stats s in stats)
                            s.UpdateKills(player);
                    }
                }
				else if (transform.name == "Small Scorpion")
                {
                    statistika.OnKill("scorpion");

                    if (GameManager.mpl && GameManager.mpmode == GameManager.MPmode.tower_defence)
                    {
                        foreach (Stats s in stats)
                            s.UpdateKills(player);
                    }
                }
				else if (transform.name == "Turtle")
                {
                    statistika.OnKill("turtle");

                    if (island == 18 || island == 42)
                    {
						if (!TraderAI18.Utok && !hint_manager.ShowHint(38))
                        {
							TraderAI18.Utok = true;
						}
                    }
                }
				else if (transform.name == "Crab")
                {
                    statistika.OnKill("crab");

                    if (island == 47 && !AztecAI.Utok2 && !hint_manager.ShowHint(47))
                    {
						AztecAI.Utok2 = true;
					}
				}
				else if (transform.name == "BigCrab")
                {
                    statistika.OnKill("ScorpionMother");
                    if (island == 47 && !AztecAI.Utok2 && !hint_manager.ShowHint(47))
                    {
						AztecAI.Utok2 = true;
					}
				}
				else if (transform.name.Contains("Komodo"))
                {
                    statistika.OnKill("komodo");
                }
            }
            print(transform.name + " kaput");
            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            // Set before the remaining steps, so Update and AttackSound stop at once.
            kaput = true;

            if (isOnBoat)
            {
                // Detached from the boat before ragdolling, so the body doesn't move with it.
                BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
            }

            if(GameManager.mpl && GameManager.mpmode == GameManager.MPmode.tower_defence)
            {
                GetComponentInChildren<TowerDefenceAttack>().kaput = true;
            }

            // Clears the hop started above.
            StartCoroutine(EndOfHit(0.15f));


            
            // Only creative mode counts deaths of spawner mobs.
            if (!GameManager.survival)
            {
                if (spawner)
                {
					Inventory.pocetAnimalsCretive++;
					Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
				}
            }

            if (materialAnimation)
            {
                //background blood
                materialAnimation.Play("HitMobMaterialAnimationBody");
			}

			if (follow)
			{
				// A dead pet frees the pet slot.
				PetAI.mozesFollow = true;
				inv.UpgradePet(-1);
			}

			

			// For id 0 the head rotation is reset before the ragdoll takes over.
			if (id == 0)
                hlava.transform.localRotation = Quaternion.identity;

            ragdollControl.TurnOn();

            // Drops, replacement and destruction all continue in ReSpawn.
            StartCoroutine(ReSpawn(false));
        }
        else
        {
            // The hit sound plays only for player hits.
            if (sfxHit.Length > 0 && player > 0 && !kaput)
                Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);

            StartCoroutine(EndOfHit(0.15f));

            if (materialAnimation)
            {
                //background blood
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }
        }
    }

    public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        // Same flow as Hit(float, int) plus knockback away from enemy and ragdoll force on death.
        // A radius above 0 marks an explosion.
        Debug.Log("Hit Druhe");
        if (id == 8 && !pancier && player > 0)
        {
            anim.Play("in");
            InDaPancier = transform.position;
            pancier = true;
        }
        else if (id == 8 && pancier)
            return;

        HP -= damage;
        stojim = false;


        if (id == 9)
        {
            GameObject[] obje = null;
            if (id != 5)
                obje = GameObject.FindGameObjectsWithTag("mob");
            float min = 500;
            foreach (GameObject a in obje)
            {
                if ((a.transform.position - transform.position).sqrMagnitude < min)
                {
                    if (a.GetComponent<MobAIOld>().id == 9)
                    {
                        a.GetComponent<MobAIOld>().typ = 2;
                    }

                }
            }
            // Knockback points away from enemy on the ground plane. Force 1000 on mass 100 gives a
            // push of 2, applied once as 2 * deltaTime through the CharacterController.
            Vector3 temp = Vector3.Normalize(new Vector3(transform.position.x - enemy.x, 0, transform.position.z - enemy.z)) * force / (5 * mass);
            transform.TransformDirection(temp);
            movementMotor.character.Move(temp * Time.deltaTime);
            movementMotor.inputJump = true;
            anim.Play(hitAnim);
        }
        else if (id != 8)
        {
            // No knockback for a parented pet or in tower defence; the hop and hit clip still
            // apply outside the parented pet case.
            if (!IsPet || transform.parent == null)
            {
                if (!GameManager.mpl || GameManager.mpmode != GameManager.MPmode.tower_defence)
                {
                    Vector3 temp;
                    if (follow && Inventory.petId == id)
                    {
                        // The pet's push uses the raw offset, so its size equals the distance to
                        // enemy, not force / (5 * mass).
                        temp = new Vector3(transform.position.x - enemy.x, 0, transform.position.z - enemy.z);
                        FindObjectOfType<PetAI>().Attack();
                    }
                    else
                    {
                        temp = Vector3.Normalize(new Vector3(transform.position.x - enemy.x, 0, transform.position.z - enemy.z)) * force / (5 * mass);
                    }
                    transform.TransformDirection(temp);
                    movementMotor.character.Move(temp * Time.deltaTime);
                }
                movementMotor.inputJump = true;

                Animation anim = this.anim;
                if (anim)
                {
                    anim.Play(hitAnim);
                }
            }
            if (!follow)
            {
                typ = 2;
                agroTimer = 15f;
            }
        }
        if (player == -1)
        {
            pasca = true;
            typ = 0;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000;
        }

        if (HP <= 0 && !kaput)
        {
            if (player > 0)
            {
                if (transform.name == "pig")
                {
                    statistika.OnKill("pig");

                    if (island == 8 && !VillagerAI.Utok && !hint_manager.ShowHint(24))
                    {
						VillagerAI.Utok = true;
						FindObjectOfType<VillagerGenerator>().Spawn(true);
					}
					else if (island == 47 && !AztecAI.Utok2 && !hint_manager.ShowHint(47))
					{
						AztecAI.Utok2 = true;
					}
                    else if (GameManager.mpl && GameManager.mpmode == GameManager.MPmode.tower_defence)
                    {
                        foreach (Stats s in stats)
                            s.UpdateKills(player);
                    }
                }
                else if (transform.name == "chicken_new")
                {
                    statistika.OnKill("chicken");
                    // An exploding-chicken kill counts as both chicken and explodedChick.
                    if (SteamStatsAndAchievements.explosiveChick)
                    {
                        statistika.OnKill("explodedChick");
                    }
                    if (island == 8 && !VillagerAI.Utok && !hint_manager.ShowHint(24))
                    {
						VillagerAI.Utok = true;
						FindObjectOfType<VillagerGenerator>().Spawn(true);
					}
					else if (island == 47 && !AztecAI.Utok2 && !hint_manager.ShowHint(47))
					{
						AztecAI.Utok2 = true;
					}
					else if (GameManager.mpl && GameManager.mpmode == GameManager.MPmode.tower_defence)
					{
						foreach (Stats s in stats)
							s.UpdateKills(player);
					}
				}
				else if (transform.name == "Boar")
                {
                    statistika.OnKill("boar");

                    if (GameManager.mpl && GameManager.mpmode == GameManager.MPmode.tower_defence)
                    {
                        foreach (Stats s in stats)
                            s.UpdateKills(player);
                    }
                }
				else if (transform.name == "Baby Boar")
                {
                    statistika.OnKill("baby boar");
                }
				else if (transform.name == "Small Spider")
                {
                    statistika.OnKill("spider");

                    if (GameManager.mpl && GameManager.mpmode == GameManager.MPmode.tower_defence)
                    {
                        foreach (Stats s in stats)
                            s.UpdateKills(player);
                    }
                }
				else if (transform.name == "Small Scorpion")
                {
                    statistika.OnKill("scorpion");

                    if (GameManager.mpl && GameManager.mpmode == GameManager.MPmode.tower_defence)
                    {
                        foreach (Stats s in stats)
                            s.UpdateKills(player);
                    }
                }
				else if (transform.name == "Turtle")
                {
                    statistika.OnKill("turtle");

                    if (island == 18 || island == 42)
                    {
						if (!TraderAI18.Utok && !hint_manager.ShowHint(38))
                        {
							TraderAI18.Utok = true;
						}
                    }
                }
				else if (transform.name == "Crab")
                {
                    statistika.OnKill("crab");

                    if (island == 47 && !AztecAI.Utok2 && !hint_manager.ShowHint(47))
                    {
						AztecAI.Utok2 = true;
					}
				}
				else if (transform.name == "BigCrab")
                {
                    statistika.OnKill("ScorpionMother");
                    if (island == 47 && !AztecAI.Utok2 && !hint_manager.ShowHint(47))
                    {
						AztecAI.Utok2 = true;
					}
				}
				else if (transform.name.Contains("Komodo"))
                {
                    statistika.OnKill("komodo");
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
            
            if (GameManager.mpl && GameManager.mpmode == GameManager.MPmode.tower_defence)
            {
                GetComponentInChildren<TowerDefenceAttack>().kaput = true;
            }

            StartCoroutine(EndOfHit(0.15f));

            if (materialAnimation)
            {
                //background blood
                materialAnimation.Play("HitMobMaterialAnimationBody");
			}

			if (follow)
			{
				PetAI.mozesFollow = true;
				inv.UpgradePet(-1);
			}

            if (!GameManager.survival)
            {
                if (spawner)
                {
					Inventory.pocetAnimalsCretive++;
					Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
				}
            }
            #region SMRT ZA VYBUCH

            // An explosion death gets an explosive ragdoll force, and ReSpawn(true) drops the last
            // item entry.
            if (radius > 0f)
            {
                Debug.Log("Turn On with explossion");
                if (id == 0)
                    hlava.transform.localRotation = Quaternion.identity;

                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
                StartCoroutine(ReSpawn(true));
			}

			else
            {
                // Other deaths are pushed away from enemy and upward with equal weight: an enemy
                // directly west gives (1, 1, 0) * force.
                Vector2 smerpoint = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 temp2 = new Vector3(smerpoint.x, 1f, smerpoint.y);

                if (id == 0)
                    hlava.transform.localRotation = Quaternion.identity;

                ragdollControl.TurnOnWithForce(temp2 * force);
                StartCoroutine(ReSpawn(false));
            }
			#endregion
		}
		else
        {
			if (sfxHit.Length > 0 && player > 0 && !kaput)
				Sound.Play (Sound.clip [sfxHit [Random.Range (0, sfxHit.Length)]], soundSourceParent);


			StartCoroutine(EndOfHit(0.15f));

		   if (materialAnimation)
            {
                //background blood
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }
        }
    }

    public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        // HP is zeroed unconditionally, with no pancier check, kill statistics or aggression.
        // damage and player are not read.
        HP = 0;

        // Once kaput is set, later calls change only HP.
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

            StartCoroutine(EndOfHit(0.15f));

            if (materialAnimation)
            {
                //background blood
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

			// Unlike Hit, the spawner counter rises here in any game mode, not only outside
			// survival.
			if (spawner)
			{
				Inventory.pocetAnimalsCretive++;
				Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
			}

			if (follow)
			{
				PetAI.mozesFollow = true;
				inv.UpgradePet(-1);
			}

            #region SMRT ZA VYBUCH

            if (radius > 0f)
            {
                Debug.Log("Turn On with explossion");
                if (id == 0)
                    hlava.transform.localRotation = Quaternion.identity;


                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
                StartCoroutine(ReSpawn(true));
            }

			else
			{
				Vector2 smerpoint = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
				Vector3 temp2 = new Vector3(smerpoint.x, 1f, smerpoint.y);

				if (id == 0)
					hlava.transform.localRotation = Quaternion.identity;

				ragdollControl.TurnOnWithForce (temp2 * force);
				StartCoroutine (ReSpawn (false));
			}
			#endregion
		}
	}

	/// <summary>
	/// Releases the jump input Hit pressed, time seconds later; the death path also uses it.
	/// </summary>
	IEnumerator EndOfHit(float time)
	{
		yield return new WaitForSeconds(time);
		movementMotor.inputJump = false;
	}

    /// <summary>
    /// Time 300 gives 360 - 300 plus 0 to 179, so 60 to 239. Time 800 gives 1440 - 800 plus 360 to
    /// 539, so 1000 to 1179. The egg comes the next morning.
    /// </summary>
    public void EggTimer()
    {
		if (IAmChicken && !GameManager.mpl && GameManager.survival)
        {
			float _time = FindObjectOfType<DayNight>().GetTime();
			// A pet chicken at petUpgrade 0 lays every 0 to 179 seconds regardless of the time of
			// day.
			if (follow && Inventory.petId == id && Inventory.petUpgrade == 0)
            {
				eggTime = UnityEngine.Random.Range(0, 180);
			}
            else if(_time < 6f * 60f)
            {
				eggTime = (6f * 60f) - _time + UnityEngine.Random.Range(0, 180);
			}
            else
            {
				eggTime = (24f * 60f) - _time + UnityEngine.Random.Range(6 * 60, 9 * 60);
            }
        }
    }
    /// <summary>
    /// An inactive head is switched on just for the SetAng call and then off again, so its visible
    /// state stays unchanged.
    /// </summary>
    void SetChildAng()
    {
        if (hlava)
        {
			if(hlava.activeSelf && hlava.GetComponent<Otacanie>())
				hlava.GetComponent<Otacanie>().SetAng();
            else if(!hlava.activeSelf)
            {
                hlava.SetActive(true);
                if (hlava.GetComponent<Otacanie>())
                {
                    hlava.GetComponent<Otacanie>().SetAng();
                }
                    
                hlava.SetActive(false);
            }
		}
    }

    /// <summary>
    /// Drops and replacements happen only in survival outside tower defence; creative non-spawner
    /// mobs get a new one there instead. Every path then waits for the ragdoll and destroys the
    /// object.
    /// </summary>
    IEnumerator ReSpawn(bool vybuch)
    {
        if ((!GameManager.mpl || GameManager.mpmode != GameManager.MPmode.tower_defence) && GameManager.survival)
        {
            if (item.Length > 0)
            {
                int i;
                if (vybuch)
                {
                    // With four entries an explosion drops item[3], while other deaths pick 0 to
                    // 2. With a single entry both cases use item[0], since Random.Range(0, 0)
                    // returns 0.
                    i = item.Length - 1;
                }
                else
                {
                    i = Random.Range(0, item.Length - 1);
                }
				
                // 1 to 5 cubes, used only by the id 1 branch.
                int r = Random.Range(1, 6);

                // id 1 dropping entry 1 or 2 spawns r cubes of it; every other case spawns one.
                if ((i == 1 || i == 2) && id == 1)
                {
                    for (int cc = 0; cc < r; cc++)
                    {
                        GameObject gg = Instantiate(_smallCube, Vector3i.Floor(this.transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0)) as GameObject;
                        gg.GetComponent<SmallCubeCollision>().block = item[i];
                        if (GameManager.survival && !GameManager.mpl)
                        {

                            // In single-player survival, a pet whose petId isn't 1 and whose
                            // petUpgrade is 0 is handed each drop through PetZaBananom.
                            if (Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
                            {
                                inv.PetZaBananom(Inventory.petId, gg);
                            }
                        }
                    }
                }
                else
                {
                    GameObject go = Instantiate(_smallCube, Vector3i.Floor(this.transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0)) as GameObject;
                    go.GetComponent<SmallCubeCollision>().block = item[i];

                    if (GameManager.survival && !GameManager.mpl)
                    {
                        if (Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
                        {
                            inv.PetZaBananom(Inventory.petId, go);
                        }
                    }
                }
            }

            // The replacement is requested a second after death.
            yield return new WaitForSeconds(1f);

            // A mob named Spider respawns at the SpiderMother only while one exists and is not
            // kaput.
            if (name.Contains("Spider"))
            {
                GameObject spider_mother = GameObject.FindWithTag("SpiderMother");
                if (spider_mother != null && !spider_mother.GetComponent<IDamegable>().Kaput)
                {
                    Vector3 spider_mother_position = spider_mother.transform.position;
                    FindObjectOfType<MobGenerator>().Spawn(id, true, spider_mother_position, false);
                }
            }
            else if (island != 8 && island != 18 && island != 42 && island != 47)
            {
                // Islands 8, 18, 42 and 47 get no replacement. Pets and ids 1, 2, 4 and 12 go
                // through TrySpawn, other ids through Spawn.
                if (follow ||
                    id == 1 ||//chicken
                    id == 2 ||//cow
                    id == 4 ||//boar
                    id == 12)//baby boar
                {
                    FindObjectOfType<MobGenerator>().TrySpawn(id, !pos);
                }
                else
                {
                    FindObjectOfType<MobGenerator>().Spawn(id, !pos);
                }

            }
        }
        //SPAWN v CREATIVE
        else if (!GameManager.survival && !spawner)
        {
            // Creative mode replaces mobs not made by a spawner after one second.
            yield return new WaitForSeconds(1f);
            FindObjectOfType<MobGenerator>().SpawnNewInCreative();
        }

        // Waits frame by frame until the ragdoll reports it may be destroyed.
        do
            yield return 0;
        while (!ragdollControl.CaneDestroy());

        if (materialAnimation)
        {
            materialAnimation.Play("DisapearMobMaterialAnimationBody");
            // With a material animation the fade clip plays and the object is destroyed after that
            // clip's length; otherwise it is removed at once.
            Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
        }
        else
            Destroy(gameObject);
        Debug.Log("Destroy " + name);

    }

    public bool FollowMe()
    {
        // True only for a living, aggressive (typ 2) mob that is not a pet.
        return typ == 2 && !follow && !kaput;
    }

    /// <summary>
    /// Interface access to the death flag. Setting it true stops Update without running any death
    /// step.
    /// </summary>
    public bool Kaput
    {
        get { return kaput; }
        set { kaput = value; }
    }
    public bool Pasca
    {
        get { return pasca; }
        set { pasca = value; }
    }
}
