/*
 * Drives one monkey mob. Each frame, Update chooses the land or swimming motor and sets a forward
 * move from the typ state. It also runs raycasts spread across frames to jump over obstacles or to
 * turn toward a wall and climb it, attacks the target while dohraca is set, and plays ambient
 * sound. Both Hit overloads and KillOnHit lower HP. On the first lethal hit they set kaput, turn
 * the ragdoll on and start ReSpawn, which drops an item, may ask for a replacement mob and
 * destroys the object once the ragdoll allows it. A hit with player -1 marks a trap, and Update
 * keeps damaging the mob until it leaves that spot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class GorillaAI : MonoBehaviour, IDamegable, IBotable
{
    //HP
    public float HP;
    public int damage;
    public Block[] item;
    public GameObject _smallCube;
    public GameObject objWithAnim;
    public GameObject[] objWithMat;
    public string attackAnim = "attack";
    public string runAnim = "run";
    public int[] sfx;
    public int[] sfxHit;
    public int sfxDie = -1;
    public int id;
    /// <summary>
    /// Passed negated to MobGenerator.Spawn when a replacement is requested in ReSpawn.
    /// </summary>
    public bool pos;
    //movement
    CharacterMotor movementMotor;
    CharacterMotorSwimming swimmingMotor;
    /// <summary>
    /// Movement mode. 0 stands still, 1 wanders at 0.3 on land, 2 runs at 1.3 on land and is set by
    /// every Hit, and -1 leaves the motor input as it was.
    /// </summary>
    public int typ;
    float time;
    float angle;
    /// <summary>
    /// Seconds left before inputJump is released. The obstacle ray sets 2 and the boat step sets
    /// 0.2.
    /// </summary>
    float jump;
    public bool kaput;
    public float mass = 200f;
    float sfxTimer;
    /// <summary>
    /// True while climbing. OtocenyTrue sets it after the snap rotation, and the water abort, the
    /// failed wall ray or a non-leaf block overhead clear it.
    /// </summary>
    public bool mozes;
    GameObject hlava;
    GameObject player;
    public GameObject target;
    /// <summary>
    /// Squared distance to the target, recomputed every frame.
    /// </summary>
    public float distance;
    /// <summary>
    /// While icHet is true, a wall probe hit does not start a snap rotation. timeHet counts it down
    /// and clears it at zero.
    /// </summary>
    public bool icHet;
    public float timeHet;

    /// <summary>
    /// Slot in the 30-frame cycle for this mob. The obstacle ray runs at this slot and the wall
    /// probe at slot + 5, so values of 25 or more never run the probe.
    /// </summary>
    public int magicNumber;
    /// <summary>
    /// Set by a hit with player -1. pascaPos keeps the spot, and moving more than about 1.22 units
    /// from it ends the trap.
    /// </summary>
    public bool pasca;
    public Vector3 pascaPos;

    /// <summary>
    /// While true, every time the attack animation is not playing it restarts and damages the
    /// target once.
    /// </summary>
    public bool dohraca;

    public RagdollControl ragdollControl;

    public Animation materialAnimation;
    public GameObject soundSourceParent;

    Animation animObj;
    Statistika statistika;
    Inventory inv;
    PetAI petAi;

    [HideInInspector]
    public bool isOnBoat = false;
    [SerializeField, Tooltip("Collider that collide with boats, because mob layer not collider with boats, that collider copy CharacterCollider")]
    private CapsuleCollider colliderForBoats;

    /// <summary>
    /// Both Hit overloads reset this to 15.
    /// </summary>
    public float agroTimer;
    /// <summary>
    /// In creative mode, kills of spawner mobs are counted in Inventory, and only non-spawner mobs
    /// request SpawnNewInCreative from ReSpawn.
    /// </summary>
    public bool spawner;

    /// <summary>
    /// Caches components. It needs a child named Hlava and an object tagged Player, because Awake
    /// dereferences the result of both lookups.
    /// </summary>
    void Awake()
    {
        // The first ambient sound comes 10 to 20 seconds after spawning.
        this.sfxTimer = UnityEngine.Random.Range(10f, 20f);
        this.typ = 1;
        this.pasca = this.icHet = this.dohraca = false;
        this.hlava = base.transform.Find("Hlava").gameObject;
        this.player = GameObject.FindGameObjectWithTag("Player").gameObject;
        this.movementMotor = base.GetComponent<CharacterMotor>();
        this.swimmingMotor = base.GetComponent<CharacterMotorSwimming>();
        this.animObj = this.objWithAnim.GetComponent<Animation>();
        this.statistika = FindObjectOfType<Statistika>();
        this.inv = FindObjectOfType<Inventory>();
        this.petAi = FindObjectOfType<PetAI>();
    }

    void Update()
    {
        //-------------------------------------------------------
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || this.kaput)
        {
            return;
        }
        Vector3 moveDirection;
        // Falling below y 0 kills the mob with EnemyGenerator.deadHP. Player 0 means no kill is
        // recorded.
        if (base.transform.position.y < 0f)
        {
            this.Hit(EnemyGenerator.deadHP, 0);
        }
        // A null or destroyed target falls back to the player, so the reads of target below have
        // an object.
        if (!this.target)
        {
            this.target = this.player;
        }
        if (this.timeHet > 0f)
        {
            this.timeHet -= Time.deltaTime;
        }
        else
        {
            this.icHet = false;
        }
        this.distance = (base.transform.position - this.target.transform.position).sqrMagnitude;
        // Swaps motors only on the frame the state changes. Emersion is requested unless the
        // target is named Banana.
        if (this.swimmingMotor.IsInWater())
        {
            if (!this.swimmingMotor.enabled)
            {
                if (this.target && this.target.transform.name != "Banana")
                {
                    this.swimmingMotor.inputEmersion = true;
                }
                this.swimmingMotor.enabled = true;
                this.movementMotor.enabled = false;
            }
            // In water, coming within 1 unit of any map edge kills the mob.
            if (base.transform.position.x > Map.size - 1 || base.transform.position.x < 1f || base.transform.position.z > Map.size - 1 || base.transform.position.z < 1f)
            {
                this.Hit(EnemyGenerator.deadHP, 0);
            }
            // Swim speed scales with typ: 0.5 when wandering and 1.0 after a hit.
            moveDirection = new Vector3(0f, 0f, 0.5f * this.typ);
            if (!this.animObj.IsPlaying(this.runAnim) && !this.animObj.IsPlaying(this.attackAnim))
            {
                this.animObj.Play(this.runAnim);
            }
            this.swimmingMotor.inputMoveDirection = base.transform.TransformDirection(moveDirection);
        }
        else
        {
            if (!this.movementMotor.enabled)
            {
                this.swimmingMotor.enabled = false;
                this.movementMotor.enabled = true;
            }
            // Land speed: zero while climbing or with typ 0, 1.3 for typ 2, and 0.3 × typ
            // otherwise, so 0.3 for typ 1.
            if (this.mozes || this.typ == 0)
            {
                moveDirection = new Vector3(0f, 0f, 0f);
            }
            else
            {
                if (this.typ == 2)
                {
                    moveDirection = new Vector3(0f, 0f, 1.3f);
                }
                else
                {
                    moveDirection = new Vector3(0f, 0f, 0.3f * this.typ);
                }
            }
            // With typ -1 the motor keeps its previous input.
            if (this.typ != -1)
            {
                this.movementMotor.inputMoveDirection = base.transform.TransformDirection(moveDirection);
            }
            // On a boat, a moving mob checks for a step in its direction of travel, using the sign
            // of z.
            if (moveDirection.z != 0.0f && isOnBoat)
            {
                if (CaneJumpInsideBoat(moveDirection.z > 0 ? 1 : -1))
                {
                    this.jump = 0.2f;
                    this.movementMotor.inputJump = true;
                }
            }
        }
        // Raycasts, climbing and attacking happen only while typ is positive.
        if (this.typ > 0)
        {
            // Obstacle check. A block within 1.5 units ahead at 0.2 height holds the jump input
            // for 2 seconds.
            if (Time.frameCount % 30 == this.magicNumber && !this.mozes)
            {
                Vector3 direction = base.transform.TransformDirection(Vector3.forward);
                Ray ray = new Ray(base.transform.position + Vector3.up * 0.2f, direction);
                if (Map.instance.RaycastOrg(ray, 1.5f))
                {
                    this.movementMotor.inputJump = true;
                    this.jump = 2f;
                }
            }
            else if (Time.frameCount % 30 == this.magicNumber + 5)
            {
                // Wall probe, 2 units long. It points up while climbing, to detect a ceiling, and
                // forward otherwise, to find a wall to climb.
                Vector3 probeDirection;
                if (this.mozes)
                {
                    probeDirection = base.transform.TransformDirection(Vector3.up);
                }
                else
                {
                    probeDirection = base.transform.TransformDirection(Vector3.forward);
                }
                Ray probeRay = new Ray(base.transform.position + Vector3.up * 0.2f, probeDirection);
                if (Map.instance.RaycastOrg(probeRay, 2f, out Vector3i hitBlock))
                {
                    if (!this.icHet)
                    {
                        // The outer test is true for any yaw except exactly 45, 135, 225 or 315.
                        // The branches snap to the nearest axis: a yaw of 100 goes to 90. After a
                        // 0.1 s delay the turn takes 0.75 s, then OtocenyTrue starts the climb.
                        if (((base.transform.eulerAngles.y > 315f || base.transform.eulerAngles.y < 45f) | (base.transform.eulerAngles.y > 45f && base.transform.eulerAngles.y < 135f) | (base.transform.eulerAngles.y > 135f && base.transform.eulerAngles.y < 225f) | (base.transform.eulerAngles.y > 225f && base.transform.eulerAngles.y < 315f)))
                        {
                            if (base.transform.eulerAngles.y > 315f || base.transform.eulerAngles.y < 45f)
                            {
                                iTween.RotateTo(base.gameObject, iTween.Hash(new object[]
				{
					"y",
					0f,
					"time",
					0.75f,
					"delay",
					0.1f,
					"oncomplete",
					"OtocenyTrue",
					"oncompletetarget",
					base.gameObject
				}));
                            }
                            else if (base.transform.eulerAngles.y > 45f && base.transform.eulerAngles.y < 135f)
                            {
                                iTween.RotateTo(base.gameObject, iTween.Hash(new object[]
				{
					"y",
					90f,
					"time",
					0.75f,
					"delay",
					0.1f,
					"oncomplete",
					"OtocenyTrue",
					"oncompletetarget",
					base.gameObject
				}));
                            }
                            else if (base.transform.eulerAngles.y > 135f && base.transform.eulerAngles.y < 225f)
                            {
                                iTween.RotateTo(base.gameObject, iTween.Hash(new object[]
				{
					"y",
					180f,
					"time",
					0.75f,
					"delay",
					0.1f,
					"oncomplete",
					"OtocenyTrue",
					"oncompletetarget",
					base.gameObject
				}));
                            }
                            else if (base.transform.eulerAngles.y > 225f && base.transform.eulerAngles.y < 315f)
                            {
                                iTween.RotateTo(base.gameObject, iTween.Hash(new object[]
				{
					"y",
					270f,
					"time",
					0.75f,
					"delay",
					0.1f,
					"oncomplete",
					"OtocenyTrue",
					"oncompletetarget",
					base.gameObject
				}));
                            }
                        }
                    }
                    // While climbing, the upward probe hit a block overhead.
                    if (this.mozes)
                    {
                        if (Map.instance.GetBlock(hitBlock).block.IsLeaf())
                        {
                            // Leaves are passed by placing the mob at the next empty height above
                            // a point 2 units up.
                            base.transform.position = new Vector3(base.transform.position.x, Map.instance.GetHigherEmptyY(Vector3i.Floor(base.transform.position + Vector3.up * 2f)), base.transform.position.z);
                        }
                        else
                        {
                            // Any other block ends the climb. The mob turns 90 to 270 degrees and
                            // blocks snap rotation for 2 seconds.
                            base.transform.localEulerAngles += new Vector3(0f, UnityEngine.Random.Range(90, 270), 0f);
                            this.icHet = true;
                            this.timeHet = 2f;
                            this.movementMotor.pavuk = false;
                            this.mozes = false;
                        }
                    }
                }
            }
            if (this.mozes)
            {
                if (!this.animObj.IsPlaying("climb"))
                {
                    this.animObj.Play("climb");
                }
                Vector3 climbDirection = base.transform.TransformDirection(Vector3.forward);
                Ray climbRay = new Ray(base.transform.position + Vector3.up * 0.2f, climbDirection);
                // Water aborts the climb the same way a solid ceiling does.
                if (this.swimmingMotor.IsInWater())
                {
                    base.transform.localEulerAngles += new Vector3(0f, UnityEngine.Random.Range(90, 270), 0f);
                    this.icHet = true;
                    this.timeHet = 2f;
                    this.movementMotor.pavuk = false;
                    this.mozes = false;
                }
                else if (Map.instance.RaycastOrg(climbRay, 1.5f))
                {
                    if (!this.movementMotor.pavuk)
                    {
                        this.movementMotor.pavuk = true;
                    }
                }
                else
                {
                    this.movementMotor.pavuk = false;
                    this.mozes = false;
                }
            }
            if (this.dohraca && !this.animObj.IsPlaying(this.attackAnim))
            {
                // Damage is dealt once per attack animation start, so the animation length sets
                // the attack rate.
                this.animObj.Play(this.attackAnim);
                if (this.target && this.target.transform.tag != "Player")
                {
                    // Non-player targets take damage / 10 with integer division, so damage 25
                    // gives 2 and damage below 10 gives 0.
                    this.petAi.Hit(Inventory.petId, target, (float)(this.damage / 10), transform.position, 0);
                }
                else
                {
                    if (this.target && this.target.transform.tag == "Player")
                    {
                        // Against the player, the pet joins in only with petUpgrade 1 and a petId
                        // other than 5.
                        if (Inventory.petUpgrade == 1 && Inventory.petId != 5)
                        {
                            this.petAi.Attack();
                        }
                        this.target.GetComponent<Stats>().HPMinus(this.damage, this.transform.position);
                    }
                }
            }
        }
        else if (this.pasca && Time.frameCount % 30 == 0)
        {
            // Hit(1, -1) overwrites pascaPos with the current position, so the original trap spot
            // is saved and restored around the call.
            Vector3 trapPos = this.pascaPos;
            this.Hit(1f, -1);
            this.pascaPos = trapPos;
            // A squared distance of 1.5 is about 1.22 units. Past that, the mob leaves the trap
            // and runs with typ 2.
            if ((base.transform.position - this.pascaPos).sqrMagnitude > 1.5f)
            {
                this.pasca = false;
                this.typ = 2;
            }
        }
        else
        {
            this.movementMotor.pavuk = false;
            this.mozes = false;
        }
        // Steering applies only to a wandering mob that is not climbing.
        if (this.typ == 1 && !this.mozes)
        {
            if (this.target.transform.name != "Banana")
            {
                this.movementMotor.character.height = 1.7f;
                // Random wander: for 0.5 to 1.5 seconds the mob turns by a fixed -1.5 to 1.5
                // degrees per frame, so the turn rate depends on frame rate.
                if (this.time <= 0f)
                {
                    this.time = UnityEngine.Random.Range(0.5f, 1.5f);
                    this.angle = UnityEngine.Random.Range(-1.5f, 1.5f);
                }
                else
                {
                    this.time -= Time.deltaTime;
                    base.transform.Rotate(Vector3.up, this.angle);
                }
            }
            else
            {
                // Horizontal distance to the Banana target. The head stops aiming inside 0.7
                // units, which avoids spinning when directly above it.
                float bananaDistance = Vector2.Distance(new Vector2(base.transform.position.x, base.transform.position.z), new Vector2(this.target.transform.position.x, this.target.transform.position.z));
                if (this.target && bananaDistance > 0.7f)
                {
                    this.hlava.transform.LookAt(this.target.transform);
                }
                // Within 1.5 units of the Banana while swimming, the mob stops surfacing.
                if (this.target && bananaDistance < 1.5f && this.target.transform.name == "Banana" && this.swimmingMotor.enabled)
                {
                    this.swimmingMotor.inputEmersion = false;
                }
                // The body yaw is copied from the head, so the mob walks where the head looks.
                if (this.target == this.player || this.target.transform.name == "Banana")
                {
                    base.transform.eulerAngles = new Vector3(base.transform.eulerAngles.x, this.hlava.transform.eulerAngles.y, base.transform.eulerAngles.z);
                }
                else
                {
                    base.transform.eulerAngles = new Vector3(base.transform.eulerAngles.x, this.hlava.transform.eulerAngles.y, base.transform.eulerAngles.z);
                }
            }
        }
        else
        {
            // Any state other than wandering on the ground uses the lower 1.3 controller height.
            this.movementMotor.character.height = 1.3f;
        }
        //-------------------------------------------------------
        if (!this.mozes && this.typ > 0 && !this.animObj.IsPlaying(this.runAnim) && !this.animObj.IsPlaying(this.attackAnim))
        {
            this.animObj.Play(this.runAnim);
        }
        // Releases the jump input once the hold time runs out.
        if (this.jump > 0f)
        {
            this.jump -= Time.deltaTime;
            if (this.jump <= 0f)
            {
                if (this.movementMotor.inputJump)
                {
                    this.movementMotor.inputJump = false;
                }
            }
        }
        // Ambient sound: every 10 to 20 seconds, sfx[0] is played, and the other entries are not
        // used here.
        if (sfx.Length > 0)
        {
            if (this.sfxTimer > 0f)
            {
                this.sfxTimer -= Time.deltaTime;
            }
            else
            {
                this.sfxTimer = UnityEngine.Random.Range(10f, 20f);
                Sound.Play(Sound.clip[sfx[0]], soundSourceParent);
            }
        }
    }

    /// <summary>
    /// Runs at most every 15th frame and never during a jump. It returns true when a box at step
    /// height, just past the collider in the move direction, overlaps the layer mask while the same
    /// box 1.5 units higher does not, ignoring triggers there.
    /// </summary>
    private bool CaneJumpInsideBoat(int direction)
    {
        if (jump > 0 || Time.frameCount % 15 != 0)
            return false;

        // The start point lies radius + 0.25 in front of the controller, or behind it when
        // direction is -1.
        Vector3 checkStartPosition = movementMotor.character.transform.position + transform.rotation * Vector3.forward * direction * (movementMotor.character.radius + 0.25f);
        checkStartPosition = new Vector3(checkStartPosition.x, checkStartPosition.y + 0.5f, checkStartPosition.z);

        // Half extents: half the radius wide and 0.25 high and deep.
        Vector3 checkBoxSize = new Vector3(movementMotor.character.radius / 2, 0.25f, 0.25f);

        return Physics.CheckBox(checkStartPosition, checkBoxSize, transform.rotation, 1048576) &&
            !Physics.CheckBox(checkStartPosition + transform.up * 1.5f, checkBoxSize, transform.rotation, 1048576, QueryTriggerInteraction.Ignore);
    }

    #region IBotable
    public void UpdateBoat(params object[] parameters)
    {
        // function fo IBotable
    }
    /// <summary>
    /// Enables the step-jump check in Update. UnsetBoat disables it.
    /// </summary>
    public void SetBoat()
    {
        isOnBoat = true;
    }
    public void UnsetBoat()
    {
        isOnBoat = false;
    }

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
        get { return false; }
    }
    public bool IsPlayer
    {
        get { return false; }
    }
    public bool IsPet
    {
        get { return false; }
    }

    public bool AIDriveMode { get { return false; } }
    #endregion

    /// <summary>
    /// Called by name through the iTween oncomplete field of the snap rotation, so renaming it
    /// stops climbing from starting.
    /// </summary>
    void OtocenyTrue()
    {
        this.mozes = true;
    }

    /// <summary>
    /// Damage without knockback. Every call makes the mob jump, switches it to typ 2 and resets
    /// agroTimer, even on lethal hits.
    /// </summary>
    public void Hit(float damage, int player)
    {
        this.HP -= damage;
        this.movementMotor.inputJump = true;
        this.typ = 2;
        agroTimer = 15f;
        // Player -1 marks trap damage. The very large rigidbody mass keeps the mob from being
        // pushed out.
        if (player == -1)
        {
            this.pasca = true;
            this.pascaPos = base.transform.position;
            GetComponent<Rigidbody>().mass = 100000;
        }
        // The kaput check makes only the first lethal hit run the death path. Later hits just
        // lower HP.
        if (this.HP <= 0f && !this.kaput)
        {
            // Only a positive player id counts a kill, so falls and traps are not recorded.
            if (player > 0)
            {
                this.statistika.OnKill("opica");
            }
            print(base.transform.name + " kaput");
            if (sfxDie != -1)
            {
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            }
            this.kaput = true;
            // In creative mode, a kill of a spawner mob is added to the creative animal counter.
            if (!GameManager.survival && spawner)
            {
                //czy opicki sa zabijane w kreatywnym
                Inventory.pocetAnimalsCretive++;
                Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
            }

            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }
            ragdollControl.TurnOn();

            // Ragdoll death without an explosion, so the drop is picked at random.
            base.StartCoroutine(this.ReSpawn(false));
        }
        else
        {
            // Hit sounds play only for hits with a positive player id.
            if (this.sfxHit.Length > 0 && !this.kaput && player > 0)
            {
                Sound.Play(Sound.clip[this.sfxHit[UnityEngine.Random.Range(0, this.sfxHit.Length)]], soundSourceParent);
            }
            // Releases the jump that this hit started after 0.15 seconds.
            base.StartCoroutine(this.EndOfHit(0.15f));
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }
        }
    }

    /// <summary>
    /// Damage with knockback. The enemy position sets the push direction and the ragdoll force on
    /// death.
    /// </summary>
    public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        this.HP -= damage;
        // Horizontal push away from the enemy. For example, force 1500 with mass 200 gives 1500 /
        // 1000 = 1.5, and on land × 0.1 the mob moves 0.15 units. Swimming uses × 0.75.
        Vector3 push = new Vector3(transform.position.x - enemy.x, 0, transform.position.z - enemy.z).normalized * force / (5 * mass);
        push *= (swimmingMotor.enabled ? 0.75f : 0.1f);
        this.movementMotor.character.Move(push);
        this.movementMotor.inputJump = true;
        this.typ = 2;
        agroTimer = 15f;

        if (player == -1)
        {
            this.pasca = true;
            this.pascaPos = base.transform.position;
            GetComponent<Rigidbody>().mass = 100000;
        }


        if (this.HP <= 0f && !this.kaput)
        {
            if (player > 0)
            {
                this.statistika.OnKill("opica");
            }
            print(base.transform.name + " kaput");
            if (sfxDie != -1)
            {
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            }
            this.kaput = true;
            if (!GameManager.survival && spawner)
            {
                Inventory.pocetAnimalsCretive++;
                Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
            }
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

            // A positive radius launches the ragdoll as an explosion, and ReSpawn then drops the
            // last item in the list.
            if (radius > 0f)
            {
                Debug.Log("Turn On with explossion");
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
                StartCoroutine(ReSpawn(true));
            }
            else
            {
                // The ragdoll force is the horizontal unit direction plus 1 up, about 45 degrees
                // upward, so force 1500 gives a vector of length about 2121.
                Vector2 tempNorm = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 dirNorm = new Vector3(tempNorm.x, 1, tempNorm.y);

                ragdollControl.TurnOnWithForce(dirNorm * force);
                StartCoroutine(ReSpawn(false));
            }
         }
        else
        {
            if (this.sfxHit.Length > 0 && !this.kaput && player > 0)
            {
                Sound.Play(Sound.clip[this.sfxHit[UnityEngine.Random.Range(0, this.sfxHit.Length)]], soundSourceParent);
            }
            base.StartCoroutine(this.EndOfHit(0.15f));
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }
        }
    }

    /// <summary>
    /// Kills outright. It sets HP to 0 and applies the same knockback and ragdoll as the other Hit
    /// overload, but records no kill and leaves typ and agroTimer unchanged.
    /// </summary>
    public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP = 0;
        Vector3 push = new Vector3(transform.position.x - enemy.x, 0, transform.position.z - enemy.z).normalized * force / (5 * mass);
        push *= (swimmingMotor.enabled ? 0.75f : 0.1f);
        movementMotor.character.Move(push);
        movementMotor.inputJump = true;

        if (!kaput)
        {
            print(base.transform.name + " kaput");
            if (sfxDie != -1)
            {
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            }
            kaput = true;
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }
            // The counter rises for spawner mobs whatever the game mode.
            if (spawner)
            {
                //czy opicki sa zabijane w kreatywnym
                Inventory.pocetAnimalsCretive++;
                Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
            }

            if (radius > 0f)
            {
                Debug.Log("Turn On with explossion");
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
                StartCoroutine(ReSpawn(true));
            }
            else
            {
                Vector2 tempNorm = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 dirNorm = new Vector3(tempNorm.x, 1, tempNorm.y);

                ragdollControl.TurnOnWithForce(dirNorm * force);
                StartCoroutine(ReSpawn(false));
            }
        }
    }

    /// <summary>
    /// Releases the jump input started by a Hit after the given delay.
    /// </summary>
    private IEnumerator EndOfHit(float time)
    {
        yield return new WaitForSeconds(time);
        this.movementMotor.inputJump = false;
        yield break;
    }

    /// <summary>
    /// Death sequence, run once per mob after kaput is set. In survival it spawns a drop and, after
    /// 1 second, a replacement of the same id while the generator's count for it is not 0. It then
    /// waits for the ragdoll and destroys the object.
    /// </summary>
    IEnumerator ReSpawn(bool vybuch)
    {
        if (GameManager.survival)
        {
            if (this.item.Length > 0)
            {
                int dropIndex;
                if (vybuch)
                {
                    // An explosive death always drops the last item. Otherwise the integer Range
                    // excludes the upper bound, so with 3 items the index is 0 or 1, and with 1
                    // item it is 0.
                    dropIndex = item.Length - 1;
                }
                else
                {
                    dropIndex = UnityEngine.Random.Range(0, this.item.Length - 1);
                }
                // The drop lands in the mob's floored cell, offset by 0.25, 0.5 or 0.75 on x and z
                // and 0.25 up.
                GameObject smallCube = UnityEngine.Object.Instantiate(this._smallCube, (Vector3)Vector3i.Floor(transform.position) + new Vector3(0.25f * UnityEngine.Random.Range(1, 4), 0.25f, 0.25f * UnityEngine.Random.Range(1, 4)), new Quaternion(0f, 0f, 0f, 0f));
                smallCube.GetComponent<SmallCubeCollision>().block = this.item[dropIndex];

                // In single-player survival, the pet may be sent to fetch the drop, depending on
                // the Inventory pet fields.
                if (GameManager.survival && !GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
                {
                    this.inv.PetZaBananom(Inventory.petId, smallCube);
                }
            }

            yield return new WaitForSeconds(1);

            MobGenerator mobGene = GameObject.FindObjectOfType<MobGenerator>();
            if (mobGene.count[id] != 0)
            {
                mobGene.Spawn(id, !pos);
            }
        }
        else
        {
            // In creative mode, only mobs that are not spawners ask for a new mob, after 1 second.
            if (!spawner)
            {
                yield return new WaitForSeconds(1);

                GameObject.FindObjectOfType<MobGenerator>().SpawnNewInCreative();
            }
        }

        // Yields one frame at a time until the ragdoll reports it can be destroyed.
        do
        {
            yield return 0;
        }
        while (!ragdollControl.CaneDestroy());

        //animacia stekania na konci
        if (materialAnimation)
        {
            materialAnimation.Play("DisapearMobMaterialAnimationBody");
            // Destruction is delayed by the length of the disappear clip so it can finish playing.
            UnityEngine.Object.Destroy(base.gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
        }
        else
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }

        Debug.Log("Destroy " + name);
        yield break;
    }

    /// <summary>
    /// Exposes kaput, which HitEnemy reads through IDamegable to skip dead targets.
    /// </summary>
    public bool Kaput
    {
        get
        {
            return kaput;
        }
        set
        {
            kaput = value;
        }
    }

    public bool Pasca
    {
        get
        {
            return pasca;
        }
        set
        {
            pasca = value;
        }
    }
}
