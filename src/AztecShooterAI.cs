/*
 * Drives one hostile humanoid mob. Each frame Update picks the nearest of player one, player two
 * or the pet, and turns the mode value typ and that distance into a forward, backward or zero move
 * along the mob's own facing. That move goes to either the land motor or the swimming motor. typ 0
 * stands still, 1 wanders by turning randomly, and 2 chases and keeps its range while the launcher
 * on luk fires. Hit and KillOnHit lower HP and can raise the island-wide Utok or Utok2 flag, which
 * Update reads to put mobs into typ 2. On death they switch on the ragdoll and start ReSpawn, and
 * once kaput is set Update returns at once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Besides the IBotable members for boats, the two Hit overloads and KillOnHit are the entry points
/// other code uses to damage this mob.
/// </summary>
public class AztecShooterAI : MonoBehaviour, IDamegable, IBotable
{
    public string runAnim = "run";
    public string hitAnim = "hit";
    public string attackAnim = "attack";

    public float HP;
    public int damage;

    public Block[] item;
    public GameObject _smallCube;
    public GameObject objWithAnim;
    public GameObject[] objWithMat;
    public int[] sfx;
    /// <summary>
    /// Used in place of sfx while the island's Utok or Utok2 flag is set; each entry is an index
    /// into Sound.clip.
    /// </summary>
    public int[] sfxAngry = new int[] { 105, 106, 107, 108, 259 };
    public int[] sfxHit;
    public int sfxAttack = -1;
    /// <summary>
    /// A value of -1 skips the death sound in Hit and KillOnHit.
    /// </summary>
    public int sfxDie = -1;

    Vector3i zmazblock;
    CharacterMotor movementMotor;
    CharacterMotorSwimming swimmingMotor;

    /// <summary>
    /// Integer position sampled every 60 frames while typ is 0. Zero means not sampled yet, and it
    /// is reset to zero whenever typ is not 0, so the next idle period starts fresh.
    /// </summary>
    Vector3i defPos = Vector3i.zero;
    Vector3i prevPos;
    /// <summary>
    /// Movement mode: 0 gives a zero move, 1 adds random turning, and 2 is the chasing mode that
    /// also drives shooting. It also scales the forward speed, so typ 2 moves twice as fast as typ
    /// 1 when out of range.
    /// </summary>
    internal int typ;
    /// <summary>
    /// Wander state for typ 1: time is the seconds left in the current turn, and angle is the
    /// degrees added to the yaw on each frame of it.
    /// </summary>
    float time, angle;
    float cas;
    /// <summary>
    /// Seconds left before the jump inputs are released. While it is above zero, the land obstacle
    /// probe does not start a new jump.
    /// </summary>
    public float jump;
    public bool kaput;
    public int id;
    /// <summary>
    /// Squared distance to the nearest target, so thresholds elsewhere are written as squares, such
    /// as 8 * 8.
    /// </summary>
    public float distance;
    float sfxTimer;

    GameObject[] player;
    /// <summary>
    /// Index into player of the nearest target: 0, then 1 in multiplayer or 2 for the pet.
    /// </summary>
    public int pId;
    public GameObject luk;
    int island;
    PetAI pet;
    public RagdollControl ragdollControl;
    public Animation materialAnimation;

    HintManager hint_manager;
    Animation objAnim;
    ShootingAztecShaman shootingAztecShaman;
    ShootingBoss shootingBoss;
    Shooting shooting;
    AztecGate aztecGate;
    Statistika statist;
    Level lvl;
    Inventory inv;

    public bool isOnBoat = false;
    /// <summary>
    /// Frame countdown set by JumpOnBoat. While it is above zero the water branch is skipped, so
    /// the land motor can carry the jump onto the boat.
    /// </summary>
    int autojumpwater = 0;

    public GameObject soundSourceParent;
    public bool pasca = false;
    /// <summary>
    /// Position saved when Hit is called with player -1. Update compares the current position with
    /// it to decide when pasca ends.
    /// </summary>
    public Vector3 pascaPos;

    void Awake()
    {
		pasca = false;
        sfxTimer = Random.Range(5f, 10f);

        island = GameManager.GetIslandID();

        // Slot 0 is the local player, slot 1 is the second player in multiplayer, and slot 2 is
        // the pet object, which Update refreshes from Inventory.mojaOpica.
        player = new GameObject[3];

        player[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
        player[1] = GameObject.Find("Player2");
        player[2] = GameObject.FindGameObjectWithTag("mojaOpica");

        movementMotor = GetComponent<CharacterMotor>();
        swimmingMotor = GetComponent<CharacterMotorSwimming>();

		pet = FindObjectOfType<PetAI>();
        hint_manager = FindObjectOfType<HintManager>();
        shootingAztecShaman = luk.GetComponent<ShootingAztecShaman>();
        shootingBoss = luk.GetComponent<ShootingBoss>();
        shooting = luk.GetComponent<Shooting>();

        // Links the generic launcher back to this mob's object. The Shaman and Boss launchers are
        // not linked this way.
        if (shooting)
            shooting.root = gameObject;

        aztecGate = FindObjectOfType<AztecGate>();
        statist = FindObjectOfType<Statistika>();
        lvl = FindObjectOfType<Level>();
        inv = FindObjectOfType<Inventory>();
    }

    // Use this for initialization
    void Start()
    {
        objAnim = objWithAnim.GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing moves or plays while the map is generating, the game is paused or not playing,
        // or the mob is dead.
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput)
            return;

        if (autojumpwater > 0)
            autojumpwater--;

        if (typ == 0)
        {
            // Every 60 frames while idle, compare the sampled cell with the current one. A
            // difference reported by the ^ operator while a target is within about 1.4 units
            // (squared distance 2) applies one point of damage as a hit from player 1.
            if ((Time.frameCount % 60) == 0)
            {
                if (defPos == Vector3i.zero)
                    defPos = Vector3i.V3ToV3i(transform.position);
                else if (defPos ^ Vector3i.V3ToV3i(transform.position))
                {
                    if (distance < 2f)
                        Hit(1f, 1);
                    defPos = Vector3i.V3ToV3i(transform.position);
                }
            }
        }
        else if (defPos != Vector3i.zero)
        {
            defPos = Vector3i.zero;
        }

        Vector3 target;

        float dis1 = Vector3.SqrMagnitude(player[0].transform.position - transform.position);
        // Without multiplayer, the pet counts only when it exists and its petId is neither 1 nor
        // 4; otherwise float.MaxValue keeps player one as the nearest.
        float dis2 = GameManager.mpl ? Vector3.SqrMagnitude(player[1].transform.position - transform.position) : ((player[2] != null) && (Inventory.mojaOpica != null) && (Inventory.petId != 1) && (Inventory.petId != 4) ? Vector3.SqrMagnitude(player[2].transform.position - transform.position) : float.MaxValue);

        distance = Mathf.Min(dis1, dis2);
        // A tie goes to the second slot. For example, dis1 = dis2 = 25 gives pId 1 in multiplayer
        // and 2 otherwise.
        pId = dis1 < dis2 ? 0 : (GameManager.mpl ? 1 : 2);

        // The pet slot is refreshed only after this frame's distances were measured, so a pet that
        // just vanished can still be chosen. The next check returns early in that case.
        if (Inventory.mojaOpica != null)
            player[2] = Inventory.mojaOpica;
        else if (player[2] != null)
            player[2] = null;

        if ((pId == 2) && (player[2] == null))
            return;

        // Any mob not already in typ 2 switches to it once the island's attack flag is up and the
        // matching hint is not showing. Island 47 uses Utok2 and hint 47, and every other island
        // uses Utok and hint 46. A mob with pasca set stays in its current mode.
        if ((typ != 2) && ((island == 47 && AztecAI.Utok2 && !hint_manager.ShowHint(47)) || (island != 47 && AztecAI.Utok && !hint_manager.ShowHint(46))))
        {
            if (!pasca)
                typ = 2;
        }  

        // Swimming branch. The swimming motor replaces the land motor only while in water, not on
        // a boat, and not inside the countdown after a boat jump.
        if ((swimmingMotor.IsInWater() && !isOnBoat) && (autojumpwater <= 0))
        {
            if (!swimmingMotor.enabled)
            {
                swimmingMotor.inputEmersion = true;
                swimmingMotor.enabled = true;
                movementMotor.enabled = false;
            }

            // Chasing mobs back off inside 8 units (no movement while pasca is set), hold still
            // between 8 and 12, and advance beyond that. For example, at 10 units the squared
            // distance is 100, which is under 144, so the move is zero.
            if ((distance < 8 * 8) && (typ == 2))
                target = new Vector3(0, 0, -0.7f * (pasca ? 0 : 1));
            else if ((distance < 12f * 12f) && (typ == 2))
                target = new Vector3(0, 0, 0);
            else
                target = new Vector3(0, 0, 0.8f * typ);

            if (objAnim)
            {
                if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim) && !objAnim.IsPlaying(attackAnim))
                    objAnim.Play(runAnim);
            }

            // Every 15th frame the mob first tries to jump onto a boat. If that is not tried or
            // fails, and the collider top is below 20.7, a box from the feet up to height 21 is
            // tested against layer 29. A hit there reverses the move and requests emersion.
            if (((Time.frameCount % 15) != 0) || !JumpOnBoat(transform.TransformDirection(target)))
            {
                Collider collider = GetComponent<Collider>();
                if (collider)
                {
                    if ((collider.bounds.center.y + collider.bounds.size.y / 2) < 20.7f)
                    {
                        if (Physics.CheckBox(transform.position + Vector3.up * ((21f - transform.position.y) / 2), new Vector3(collider.bounds.size.x / 2f, (21f - transform.position.y) / 2f, collider.bounds.size.z / 2f), transform.rotation, 1 << 29))
                        {
                            target *= -1;
                            swimmingMotor.inputEmersion = true;
                        }
                    }
                }
            }

            // Near each map edge, a forward or backward move along the facing is negated when it
            // would carry the mob further outward. Yaw 180 splits +x from -x facing, and yaws 90
            // and 270 split +z from -z facing.
            if (transform.position.x > (Map.size - 2))
            {
                if (target.z < 0)
                {
                    if (transform.eulerAngles.y > 180)
                        target.z = -target.z;
                }
                if (target.z > 0)
                {
                    if (transform.eulerAngles.y < 180)
                        target.z = -target.z;
                }
            }
            if (transform.position.x < 2)
            {
                if (target.z < 0)
                {
                    if (transform.eulerAngles.y < 180)
                        target.z = -target.z;
                }
                if (target.z > 0)
                {
                    if (transform.eulerAngles.y > 180)
                        target.z = -target.z;
                }
            }

            if (transform.position.z > (Map.size - 2))
            {
                if (target.z < 0)
                {
                    if (transform.eulerAngles.y > 90 && target.z < 0)
                        if (transform.eulerAngles.y < 270)
                            target.z = -target.z;
                }
                if ((target.z > 0) && (transform.eulerAngles.y < 90) || (target.z > 0) && (transform.eulerAngles.y > 270))
                    target.z = -target.z;
            }

            if (transform.position.z < 2)
            {
                if (target.z < 0 && transform.eulerAngles.y > 270 || target.z < 0 && transform.eulerAngles.y < 90)
                    target.z = -target.z;
                if (target.z > 0)
                {
                    if (transform.eulerAngles.y < 270 && target.z > 0)
                        if (transform.eulerAngles.y > 90)
                            target.z = -target.z;
                }
            }

            swimmingMotor.inputMoveDirection = transform.TransformDirection(target);
        }
        else
        {
            if (swimmingMotor.enabled)
            {
                swimmingMotor.enabled = false;
                movementMotor.enabled = true;
            }

            // Same distance rule as in water, with a lower advance speed of 0.65 per typ.
            if ((distance < 8 * 8) && (typ == 2))
                target = new Vector3(0, 0, -0.7f * (pasca ? 0 : 1));
            else if ((distance < 12f * 12f) && (typ == 2))
                target = new Vector3(0, 0, 0);
            else
                target = new Vector3(0, 0, 0.65f * typ);

            movementMotor.inputMoveDirection = transform.TransformDirection(target);

            // Every 15th frame while moving and no jump is pending, two boxes are tested just in
            // front of the collider. One is at knee height, and the other is 1.5 higher on the
            // same mask, which equals 1 << 29. An obstacle that is blocked low but free above
            // triggers a jump.
            if (typ > 0)
                if (jump <= 0f)
                    if ((Time.frameCount % 15) == 0)
                    {
                        Transform root = movementMotor.character.transform;
                        Vector3 target_ = (root.position + transform.localRotation * Vector3.forward * (0.1f + ((root.GetComponent<Collider>()).bounds.size.z / 2)) + root.up * (0.5f));
                        Vector3 trans = new Vector3(0.25f, 0.25f, 0.1f);

                        if ((Physics.CheckBox(target_, trans, transform.localRotation, 536870912, QueryTriggerInteraction.Ignore)) && (!Physics.CheckBox(target_ + root.up * 1.5f, trans, transform.localRotation, 536870912, QueryTriggerInteraction.Ignore)))
                        {
                            // Below height 20.5 the jump input is held longer: 1.5 seconds instead
                            // of 1.
                            if (transform.position.y < 20.5f)
                                jump = 1.5f;
                                else
                                jump = 1f;
                            // On a boat only the single jump input is set; the held input is left
                            // off.
                            if (!isOnBoat)
                                movementMotor.holdingInputJump = true;
                            movementMotor.inputJump = true;
                        }
                    }
        }

        // Hard clamp that keeps the mob at least 2 units inside every map edge on x and z,
        // whatever the motors did.
        if (transform.position.x > (Map.size - 2))
            transform.position = new Vector3(Map.size - 2, transform.position.y, transform.position.z);

        if (transform.position.x < 2)
            transform.position = new Vector3(2, transform.position.y, transform.position.z);

        if (transform.position.z > (Map.size - 2))
            transform.position = new Vector3(transform.position.x, transform.position.y, Map.size - 2);

        if (transform.position.z < 2)
            transform.position = new Vector3(transform.position.x, transform.position.y, 2);

        // Random.Range(5, 10) returns 5 to 9, so this block runs on frames divisible by a freshly
        // drawn divisor, which is roughly every few frames.
        if ((typ > 0) && (Time.frameCount % Random.Range(5, 10) == 0))
        {
            Vector3 smer = transform.TransformDirection(Vector3.forward);
            Ray ray = new Ray(transform.position + Vector3.up * 0.5f, smer);
            Map map = Map.instance;

            // A map block within 1 unit ahead at 0.5 height triggers a jump, held for 2 seconds
            // when swimming and 1 second on land.
            if (MapRayIntersection.RaycastOrg(map, ray, 1f))
            {
                if (swimmingMotor.enabled)
                {
                    jump = 2f;
                    movementMotor.inputJump = true;
                    movementMotor.holdingInputJump = true;
                }
                else
                {
                    jump = 1f;
                    movementMotor.inputJump = true;
                    movementMotor.holdingInputJump = true;
                }
            }

            // The launcher is chosen by the object name: Shaman and the generic launcher use a
            // 30-unit range, and Boss uses 20. Aim is set 1 to 2 units above the target. A check
            // that finds the launcher already on turns it off, so within range it alternates on
            // and off across checks, and each switch-on re-aims.
            if (typ == 2) {
                if (((Object)transform).name.Contains("Shaman"))
                {
                    if ((distance <= 30 * 30) && (!shootingAztecShaman.shoot))
                    {
                        luk.transform.LookAt(player[pId].transform.position + Vector3.up * Random.Range(1f, 2f));
                        shootingAztecShaman.shoot = true;
                    }
                    else if (shootingAztecShaman.shoot)
                    {
                        shootingAztecShaman.shoot = false;
                    }
                }
                else if (((Object)transform).name.Contains("Boss"))
                {
                    if ((distance <= 20 * 20) && (!shootingBoss.shoot))
                    {
                        luk.transform.LookAt(player[pId].transform.position + Vector3.up * Random.Range(1f, 2f));
                        shootingBoss.shoot = true;
                    }
                    else if (shootingBoss.shoot)
                    {
                        shootingBoss.shoot = false;
                    }
                }
                else if ((distance <= 30 * 30) && (!shooting.enabled))
                {
                    luk.transform.LookAt(player[pId].transform.position + Vector3.up * Random.Range(1f, 2f));
                    shooting.enabled = true;
                    shooting.target = player[pId];
                }
                else if (shooting.enabled)
                    shooting.enabled = false;
            }

            if (objAnim)
            {
                if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim) && !objAnim.IsPlaying(attackAnim))
                    objAnim.Play(runAnim);
            }
        }

        // While pasca is set in typ 0, a damage tick runs every 30 frames. Calling Hit with player
        // -1 overwrites pascaPos, so the saved value is restored afterwards.
        if ((typ == 0) && (pasca) && (Time.frameCount % 30 == 0))
        {
            Vector3 trapPos = pascaPos;
            Hit(1f, -1);
            pascaPos = trapPos;

            // Once the mob is more than about 1.22 units from the saved spot (squared 1.5), pasca
            // ends and it switches to chasing.
            if (Vector3.SqrMagnitude(transform.position - pascaPos) > 1.5f)
            {
                pasca = false;
                typ = 2;
            }
        }

        // Wandering picks a new turn of 0.5 to 1.5 seconds at -2 to 2 degrees per frame whenever
        // the previous turn runs out.
        if (typ == 1)
        {
            if (time <= 0.0f)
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

        if (jump > 0f)
        {
            jump -= Time.deltaTime;

            // The jump inputs are cleared only when the timer crosses zero, so a jump started by
            // the motor keeps its inputs for the full duration.
            if ((jump <= 0f) && (movementMotor.inputJump))
            {
                movementMotor.inputJump = false;
                movementMotor.holdingInputJump = false;
            }
        }

        // The ambient sound list follows the same island flag as the attack switch.
        if ((((island == 47) ? AztecAI.Utok2 : AztecAI.Utok) ? sfxAngry.Length : sfx.Length) > 0)
        {
            // The countdown runs faster near player one: its rate is 1.01 minus the inverse lerp
            // of dis1 between 1 and 400. For example, dis1 = 200.5 gives 0.5, so the timer drains
            // at 0.51 seconds per second, and beyond 20 units it drains at only 0.01.
            if (sfxTimer > 0f)
                sfxTimer -= Time.deltaTime * (1.01f - Mathf.InverseLerp(1f, 20 * 20, dis1));
            else
            {
                sfxTimer = Random.Range(7f, 10f);
                Sound.Play(Sound.clip[((island == 47) ? AztecAI.Utok2 : AztecAI.Utok) ? sfxAngry[Random.Range(0, sfxAngry.Length)] : sfx[Random.Range(0, sfx.Length)]], soundSourceParent, 15f);
            }
        }
    }

    public void UpdateBoat(params object[] parameters)
    {
    }

    public void SetBoat() { isOnBoat = true; }
    public void UnsetBoat() { isOnBoat = false; }
    public Transform myTransform { get { return transform; } }
    public GameObject myGameobject { get { return gameObject; } }
    public bool CaneGoOnBoat { get { return true; } }
    public bool IsPlayer { get { return false; } }
    public bool IsPet { get { return false; } }
    public bool AIDriveMode { get { return false; } }

    /// <summary>
    /// Damage with no hit direction. Here player 0 means no attacker: it skips the attack flag, and
    /// any value above zero credits kills and plays hit sounds. A value of -1 puts the mob into the
    /// pasca state.
    /// </summary>
    public void Hit(float damage, int player)
    {
        HP -= damage;
        movementMotor.inputJump = true;

        // A hit from a nonzero source raises the island's attack flag and calls ZatvorBranu when
        // the hint is not showing, or whenever the hit is fatal.
        if (player != 0)
        {
            if ((island == 47) && ((HP <= 0f) || !hint_manager.ShowHint(47)))
            {
                AztecAI.Utok2 = true;
                aztecGate.ZatvorBranu();
                typ = 2;
                //Azteci sú v útoku!
            }
            else
            if ((island != 47) && ((HP <= 0f) || !hint_manager.ShowHint(46)))
            {
                AztecAI.Utok = true;
                aztecGate.ZatvorBranu();
                typ = 2;
                //Azteci sú v útoku!
            }
        }

        objAnim.Play(hitAnim);

        // This runs after the attack switch, so a -1 hit ends in typ 0 even if typ 2 was set just
        // above. The large mass keeps the mob from being pushed by physics.
        if (player == -1)
        {
            pasca = true;
            typ = 0;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000;
        }

        // Death logic runs once, because kaput is set here. Later hits still lower HP and play the
        // hit animation, but they change nothing else.
        if ((HP <= 0f) && (!kaput))
        {
            if (player > 0)
            {
                statist.OnKill("villager");
                lvl.AddExp(55);
            }

            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);

            // This sets the field directly, so the launcher stop in the Kaput property setter is
            // not run.
            kaput = true;

            // A mob riding a boat is unregistered from the boat and detached before the ragdoll
            // starts.
            if (isOnBoat)
            {
                BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
            } 

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");

            ragdollControl.TurnOn();
            StartCoroutine(ReSpawn());
        }
        else
        {
            if ((sfxHit.Length > 0) && (player > 0))
                Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);

            // A surviving hit clears the jump input after 0.15 seconds.
            StartCoroutine(EndOfHit(0.15f));

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
        }
    }

    /// <summary>
    /// Same as the plain Hit, but the death impulse comes from the attack position, force and
    /// radius.
    /// </summary>
    public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP -= damage;
        movementMotor.inputJump = true;

        if (player != 0)
        {
            if ((island == 47) && ((HP <= 0f) || !hint_manager.ShowHint(47)))
            {
                AztecAI.Utok2 = true;
                aztecGate.ZatvorBranu();
                typ = 2;
                //Azteci sú v útoku!
            }
            else
              if ((island != 47) && ((HP <= 0f) || !hint_manager.ShowHint(46)))
              {
                AztecAI.Utok = true;
                aztecGate.ZatvorBranu();
                typ = 2;
                //Azteci sú v útoku!
              }
        }

        objAnim.Play(hitAnim);

        if (player == -1)
        {
            pasca = true;
            typ = 0;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000;
        }

        if ((HP <= 0f) && (!kaput))
        {
            if (player > 0)
            {
                statist.OnKill("villager");
                lvl.AddExp(55);
            }

            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);

            kaput = true;

            if (isOnBoat)
            {
                BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
            }

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");

            // A positive radius uses an explosion centred on the enemy position. Otherwise the
            // push is the horizontal direction away from the enemy with an upward component of 1.
            // For example, the mob at x 3, z 4 and the enemy at the origin give (0.6, 1, 0.8)
            // times force. When both share x and z, the push is straight up.
            if (radius > 0f)
            {
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
                StartCoroutine(ReSpawn());
            }
            else
            {
                Vector2 rand = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 forceVector = new Vector3(rand.x, 1.0f, rand.y);
                ragdollControl.TurnOnWithForce(forceVector * force);
                StartCoroutine(ReSpawn());
            }
        }
        else
        {
            if ((sfxHit.Length > 0) && (player > 0))
                Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);

            StartCoroutine(EndOfHit(0.15f));

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
        }
    }

    /// <summary>
    /// Instant death with the same ragdoll push as Hit. It never raises the attack flag, credits a
    /// kill or experience, or plays a hit sound.
    /// </summary>
    public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP = 0f;
        movementMotor.inputJump = true;

        objAnim.Play(hitAnim);

        if (!kaput)
        {
            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);

            kaput = true;

            if (isOnBoat)
            {
                BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
            }

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");

            if (radius > 0f)
            {
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
                StartCoroutine(ReSpawn());
            }
            else
            {
                Vector2 rand = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 forceVector = new Vector3(rand.x, 1.0f, rand.y);
                ragdollControl.TurnOnWithForce(forceVector * force);
                StartCoroutine(ReSpawn());
            }
        }
    }

    /// <summary>
    /// Returns true and starts a held 1.5-second jump when a boat-layer object on layer 29 lies
    /// within 1 unit horizontally along the move, probed at height 20.5. This is only tried when
    /// the mob is above height 19.2.
    /// </summary>
    bool JumpOnBoat(Vector3 moveDirection)
    {
        if (transform.position.y > 19.2f)
        {
            Ray ray = new Ray(new Vector3(transform.position.x, 20.5f, transform.position.z), new Vector3(moveDirection.x, 0, moveDirection.z).normalized);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 1f, (int)CharacterInputController.instance.boatLayerMask))
            {
                if (hit.transform.gameObject.layer == 29)
                {
                    // 30 frames of land motor control so the jump can complete out of the water.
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
    /// Cancels the jump request that every hit sets.
    /// </summary>
    IEnumerator EndOfHit(float time)
    {
        yield return new WaitForSeconds(time);
        movementMotor.inputJump = false;
    }

    /// <summary>
    /// In survival mode, drops one random item from item first. It then waits frame by frame until
    /// the ragdoll reports it can be destroyed, and destroys the object after the disappear
    /// animation if there is one.
    /// </summary>
    IEnumerator ReSpawn()
    {
        if (GameManager.survival)
        {
            if (item.Length > 0)
            {
                int rand = Random.Range(0, item.Length);
                // Spawns inside the mob's floored cell, offset by 0.25, 0.5 or 0.75 on x and z and
                // 0.25 up.
                GameObject _sc = Instantiate(_smallCube, (Vector3)Vector3i.Floor(transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0)) as GameObject;
                SmallCubeCollision cubeCol = _sc.GetComponent<SmallCubeCollision>();
                cubeCol.block = item[rand];
                // Blocks flagged ibaBuranie drop with 25 to 75 percent of their hp. Others drop a
                // count of 1 to 4.
                if (item[rand].ibaBuranie)
                    cubeCol.hp = item[rand].hp * Random.Range(0.25f, 0.75f);
                else
                    cubeCol.count = Random.Range(1, 5);

                // In single player with a pet whose petId is not 1 and that has no upgrade, the
                // pet is sent after the drop.
                if ((!GameManager.mpl) && (Inventory.opica) && (Inventory.petId != 1) && (Inventory.petUpgrade == 0))
                    inv.PetZaBananom(Inventory.petId, _sc);
            }
        }

        do
        {
            yield return 0;
        }
        while (!ragdollControl.CaneDestroy());

        if (materialAnimation)
        {
            materialAnimation.Play("DisapearMobMaterialAnimationBody");
            // Destruction waits for the full length of the disappear clip so the animation can
            // finish.
            Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
        }
        else
            Destroy(gameObject);
    }

    /// <summary>
    /// Setting this to true also stops the Shaman or Boss launcher, chosen by object name. The
    /// generic launcher is not stopped here.
    /// </summary>
    public bool Kaput
    {
        get { return kaput; }
        set
        {
            kaput = value;

            if (kaput)
            {
                if (((Object)transform).name.Contains("Shaman"))
                    shootingAztecShaman.StopShooting();
                else if (((Object)transform).name.Contains("Boss"))
                    shootingBoss.StopShooting();
            }
        }
    }

    public bool Pasca
    {
        get { return pasca; }
        set { pasca = value; }
    }
}
