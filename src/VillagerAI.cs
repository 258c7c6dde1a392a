/*
 * Drives one villager NPC: each playable frame it finds the nearest target, picks the swimming or
 * walking motor, steers with staggered map raycasts, and handles attacks, sounds and death.
 * Behaviour hangs on typ, where 0 stands still, 1 wanders and 2 attacks. Outside a trap, typ
 * follows the static utok flag, which every villager shares, so one villager hit by a player can
 * turn all of them hostile. Turning is split between a per-frame wander rotation and a one-second
 * 180° lerp driven by rt, with mozesaotocit as the lock between them. The Hit overloads and
 * KillOnHit lower HP; on the first lethal hit only they set kaput, start the ragdoll and run
 * ReSpawn, which may drop a block and then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VillagerAI : MonoBehaviour, IDamegable, IBotable {
    public float HP;
    public int damage;
    /// <summary>
    /// Possible drops for ReSpawn; an empty array disables dropping.
    /// </summary>
    public Block[] item;
    public GameObject _smallCube;
    public GameObject objWithAnim;
    public GameObject[] objWithMat;
    public string runAnim = "run", hitAnim = "hit", attackAnim = "attack";

    /// <summary>
    /// Indices into Sound.clip for ambient calls while utok is false; Update picks one at random.
    /// </summary>
    public int[] sfx;
    public int[] sfxHit;
    /// <summary>
    /// Used instead of sfx while utok is set; Update may pick any entry.
    /// </summary>
    private int[] sfxAngry = { 105, 106, 107, 108, 259 };
    /// <summary>
    /// Update picks one of the first two entries with Random.Range(0, 2).
    /// </summary>
    private int[] sfxAttack = { 4, 273 };
    /// <summary>
    /// -1 means no death sound is played.
    /// </summary>
    public int sfxDie = -1;

    private CharacterMotor movementMotor;
    private CharacterMotorSwimming swimmingMotor;
    /// <summary>
    /// Also scales speed: forward input is 0.5*typ when swimming and 0.3*typ on ground, so 0 leaves
    /// the villager standing.
    /// </summary>
    internal int typ; //0-nikam_nejde, 1-random_pohyb, 2-utok
    private float time, angle, jump;
    public bool kaput;
    public int id;
    private float sfxTimer;
    /// <summary>
    /// Static, so shared by every villager; Hit writes this field directly, which skips the Sleep
    /// call in the setter.
    /// </summary>
    private static bool utok;
    /// <summary>
    /// Setting true through the property also calls GameState.Sleep(0f) on the first GameState
    /// found.
    /// </summary>
    public static bool Utok {
        get { return utok; }
        set {
            utok = value;
            if (utok) {
                UnityEngine.Object.FindObjectOfType<GameState>().Sleep(0f);
            }
        }
    }
    /// <summary>
    /// Public and only read here: while true, Update fires an attack each time the attack clip is
    /// not playing.
    /// </summary>
    public bool dohraca;
    /// <summary>
    /// Squared distance to the nearest target, so the test distance &lt; 2f in Update means closer
    /// than about 1.41 units.
    /// </summary>
    public float distance;
    /// <summary>
    /// Slot 0 is the first player, 1 the second player in multiplayer, 2 the pet; only slot 2 is
    /// refreshed after Awake.
    /// </summary>
    private GameObject[] player;
    /// <summary>
    /// Index into player of the nearest target: 0 when player[0] is strictly closer, else 1 in
    /// multiplayer or 2 otherwise.
    /// </summary>
    public int pId;
    private float casposunu;
    /// <summary>
    /// smer picks the sign of fixed steering; mozesaotocit false blocks wander rotation and new
    /// 180° turns.
    /// </summary>
    private bool smer, mozesaotocit=true;
    /// <summary>
    /// Grows while the down-ahead ray hits; in Update it works out to about one per second of
    /// contact.
    /// </summary>
    private float casMimo;
    /// <summary>
    /// otocSa is the target euler angles of a 180° turn and otocSaStart where it began; rt lerps
    /// between them.
    /// </summary>
    private Vector3 otocSa, otocSaStart;
    private PetAI pet;
    public RagdollControl ragdollControl;
    public Animation materialAnimation;
    public GameObject soundSourceParent;

    /// <summary>
    /// Caches scene objects and singletons; player[0] and player[1] are looked up by name only
    /// here.
    /// </summary>
    void Awake() {
        pasca = false;
        // The first ambient sound waits out a 7–10 timer, which Update drains faster near the
        // player.
        sfxTimer = Random.Range(7f, 10f);
        player = new GameObject[3];
        player[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player"); //1-player
		player[1] = GameObject.Find("Player2");
        player[2] = GameObject.FindGameObjectWithTag("mojaOpica"); //2-opica
        dohraca = false;

		movementMotor = GetComponent<CharacterMotor>();
		swimmingMotor = GetComponent<CharacterMotorSwimming>();
        pet = PetAI.instance;
        hint_manager = HintManager.instance;

        villGen = VillagerGenerator.instance;
        statistika = Statistika.instance;
        lvl = Level.instance;
        inv = Inventory.instance;
    }
    
    void Start() {
        // objAnim plays the run, hit and attack clips; Update checks IsPlaying on it so clips are
        // not restarted mid-play.
        objAnim = objWithAnim.GetComponent<Animation>();
    }

    HintManager hint_manager;
    VillagerGenerator villGen;
    Statistika statistika;
    Level lvl;
    Inventory inv;
    bool mpl;
    private Animation objAnim;

    void Update() {
		// Nothing moves or attacks while the map generates, the game is paused or not playing, or
		// the villager is dead; the death sequence runs in coroutines instead.
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput) {
			return;
		}

        // Frames left after JumpOnBoat during which the swimming motor stays off, so the jump can
        // finish.
        if (autojumpwater > 0) {
            autojumpwater--;
        }

        // Every 60 frames a standing villager records its cell in defPos. Later checks compare it
        // with ^; if that test passes and the target is within a squared distance of 2, the
        // villager hits itself with Hit(1f, 1). That call counts as a player hit, so it sets typ 2
        // and utok.
        if (typ == 0) { // zisti ci som sa na mieste 60 frame tak utoc
            if (Time.frameCount % 60 == 0) {
                if (defPos == Vector3i.zero) {
                    defPos = Vector3i.V3ToV3i(transform.position);
                } else {
                    if (defPos ^ Vector3i.V3ToV3i(transform.position)) { //ak som sa nezmenil
                        if (distance < 2f) { //iba ak je vedla mna hrac
                            Hit(1f, 1);
                        }
                        defPos = Vector3i.V3ToV3i(transform.position);
                    }
                }
            }
        } else {
            // Any moving typ clears defPos, so the next stop starts a fresh record; Vector3i.zero
            // serves as the unrecorded value.
            if (defPos != Vector3i.zero) {
                defPos = Vector3i.zero;
            }
        }

		mpl = GameManager.mpl;
        Vector3 moveDirection;
        // Squared distances avoid a square root. distance1 falls back to float.MaxValue when there
        // is no second player and no eligible pet; petId 1 and 4 are never targeted.
        float distance0 = Vector3.SqrMagnitude(player[0].transform.position - transform.position);
        float distance1 = mpl ? Vector3.SqrMagnitude(player[1].transform.position - transform.position) : (player[2] != null && Inventory.mojaOpica && (Inventory.petId != 1 && Inventory.petId != 4) ? Vector3.SqrMagnitude(player[2].transform.position - transform.position) : float.MaxValue);
        distance = Mathf.Min(distance0, distance1);
        // Example: single player with distance0 9 and the pet at 4 gives distance 4 and pId 2;
        // ties go to the pet or the second player.
        pId = distance0 < distance1 ? 0 : (!mpl ? 2 : 1);

        // The pet slot is refreshed after the distances, so a new or removed pet takes effect next
        // frame.
        if (Inventory.mojaOpica != null) {
            player[2] = Inventory.mojaOpica;
        } else if (player[2] != null) {
            player[2] = null;
        }
        // A trapped villager keeps its typ. Otherwise typ follows utok: a standing typ 0 also
        // jumps to 2 when utok is set, and 2 drops back to 1 when it clears.
        if (!pasca) {
            if (typ != 2 && utok) {
                typ = 2;
            } else if (typ == 2 && !utok) {
                typ = 1;
            }
        }

        // Swims only when the motor reports water, the villager is not on a boat and no water jump
        // is running; the two motors are toggled so only one drives.
        if (swimmingMotor.IsInWater() && !isOnBoat && autojumpwater <= 0) {//plavanie

            swimmingMotor.inputEmersion = true;

            swimmingMotor.enabled = true;
            movementMotor.enabled = false;
            // typ 2 swims at 1, typ 1 at 0.5, and typ 0 not at all.
            moveDirection = new Vector3(0f, 0f, 0.5f * typ);

            if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim) && !objAnim.IsPlaying(attackAnim)) {
                objAnim.Play(runAnim);
            }
        
            // Every 15th frame a boat jump is tried first. If it fails, or on other frames, a box
            // from the villager's y up to 21 is checked against layer 29 when the collider top is
            // below 20.7, and an overlap reverses the input. Example: at y 19 the box is centred
            // at 20 with half height 1, spanning 19 to 21.
            if (Time.frameCount % 15 != 0 || !JumpOnBoat(transform.TransformDirection(moveDirection))) {
                Collider col = GetComponent<Collider>();
                if (col) {
                    if (col.bounds.center.y + col.bounds.size.y / 2f < 20.7f) {
                        if (Physics.CheckBox(transform.position + Vector3.up * ((21f - transform.position.y) / 2f), new Vector3(col.bounds.size.x / 2f, (21f - transform.position.y) / 2f, col.bounds.size.z / 2f), transform.rotation, 1 << 29)) {
                            moveDirection *= -1f;
                            swimmingMotor.inputEmersion = true;
                        }
                    }
                }
            }

            // Within 2 units of an edge, forward input is negated when the yaw faces outward, so
            // the villager backs away. Yaw below 180 faces +x, above 180 faces -x, and below 90 or
            // above 270 faces +z. Example: at x > Map.size - 2 with yaw 90, positive z becomes
            // negative.
            if (transform.position.x > Map.size - 2) {
                if (moveDirection.z < 0f) {
                    if (transform.eulerAngles.y > 180f) {
                        moveDirection.z = -moveDirection.z;
                    }
                }
                if (moveDirection.z > 0f) {
                    if (transform.eulerAngles.y < 180f) {
                        moveDirection.z = -moveDirection.z;
                    }
                }
            }
            if (transform.position.x < 2f) {
                if (moveDirection.z < 0f) {
                    if (transform.eulerAngles.y < 180f) {
                        moveDirection.z = -moveDirection.z;
                    }
                }
                if (moveDirection.z > 0f) {
                    if (transform.eulerAngles.y > 180f) {
                        moveDirection.z = -moveDirection.z;
                    }
                }
            }
            if (transform.position.z > Map.size - 2) {
                if (moveDirection.z < 0f) {
                    if (transform.eulerAngles.y > 90f && moveDirection.z < 0f) {
                        if (transform.eulerAngles.y < 270f) {
                            moveDirection.z = -moveDirection.z;
                        }
                    }
                }
                if (moveDirection.z > 0f && transform.eulerAngles.y < 90f || moveDirection.z > 0f && transform.eulerAngles.y > 270f) {
                    moveDirection.z = -moveDirection.z;
                }
            }

            if (transform.position.z < 2f) {
                if (moveDirection.z < 0f && transform.eulerAngles.y > 270f || moveDirection.z < 0f && transform.eulerAngles.y < 90f) {
                    moveDirection.z = -moveDirection.z;
                }
                if (moveDirection.z > 0f) {
                    if (transform.eulerAngles.y < 270f && moveDirection.z > 0f) {
                        if (transform.eulerAngles.y > 90f) {
                            moveDirection.z = -moveDirection.z;
                        }
                    }
                }
            }

            swimmingMotor.inputMoveDirection = transform.TransformDirection(moveDirection);
        } else {

            swimmingMotor.enabled = false;
            movementMotor.enabled = true;


            // Ground speed is 0.6 for typ 2 and 0.3 for typ 1.
            moveDirection = new Vector3(0f, 0f, 0.3f * typ);

            // casposunu counts down a nudge that adds otocSa each frame while no lerped turn runs.
            // Once it is not positive, the else branch restores mozesaotocit, so the lock set when
            // a 180° turn starts lasts only until the next ground frame.
            if (mozesaotocit && casposunu > 0f) {
                casposunu -= Time.deltaTime;
                if (rt >= 1f) {
                    transform.eulerAngles += otocSa;
                }
            } else {
                mozesaotocit = true;
            }


            movementMotor.inputMoveDirection = transform.TransformDirection(moveDirection);
            // Step-up check on every 15th frame while moving and not already jumping. A thin box
            // just ahead of the collider at 0.5 height must hit layer 29, and the same box 1.5
            // higher must be free.
            if (typ > 0) {
                if (jump <= 0f) {
                    if (Time.frameCount % 15 == 0) {
                        Transform tr = movementMotor.character.transform;
                        Vector3 vec = tr.position + transform.localRotation * Vector3.forward * (0.1f + tr.GetComponent<Collider>().bounds.size.z / 2f) + tr.up * 0.5f;
                        if (Physics.CheckBox(vec, new Vector3(0.25f, 0.25f, 0.1f), transform.localRotation, 1 << 29, QueryTriggerInteraction.Ignore)) {
                            if (!Physics.CheckBox(vec + tr.up * 1.5f, new Vector3(0.25f, 0.25f, 0.1f), transform.localRotation, 1 << 29, QueryTriggerInteraction.Ignore)) {
                                // Below y 20.5 the jump input is held for 1.5 s, otherwise for 1
                                // s; the timer near the end of Update clears it.
                                if (transform.position.y < 20.5f) {
                                    jump = 1.5f;
                                } else {
                                    jump = 1f;
                                }

                                if (!isOnBoat) {
                                    movementMotor.holdingInputJump = true;
                                }

                                movementMotor.inputJump = true;
                            }
                        }
                    }
                }
            }
        }

        // rt runs from 0 to 1 over one second, lerping euler angles from otocSaStart to otocSa.
        // Example: start yaw 30 and target 210 give yaw 120 at rt 0.5. At the end otocSa is
        // zeroed, so the nudge branch adds nothing.
        if (rt < 1f) {
            transform.eulerAngles = Vector3.Lerp(otocSaStart, otocSa, rt);
            rt += Time.deltaTime;
            if (rt >= 1f) {
                otocSa = Vector3.zero;
            }
        }

        // Raycasts are staggered over three frames: remainder 0 checks straight ahead, 1 ahead and
        // down, and 2 ahead at head height.
        if (typ > 0) {
            if (Time.frameCount % 3 == 0) {
                Vector3 ray = transform.TransformDirection(Vector3.forward);
                Vector3 down = transform.TransformDirection(Vector3.down);
                Ray pohlad = new Ray(transform.position + Vector3.up * 0.3f, ray);

                bool bol;
                if (MapRayIntersection.RaycastPig(Map.instance, pohlad, 1f, out bol)) {
                    // When the hit reports bol, a wandering villager stops (typ 0); an attacking
                    // one, or any other hit, jumps for 1 s instead.
                    if (bol && typ != 2) {
                        typ = 0;
                    } else {
                        movementMotor.inputJump = true;
                        jump = 1f;
                    }
                }
            } else if (Time.frameCount % 3 == 1) {
                Vector3 ray = transform.TransformDirection(Vector3.forward);
                Vector3 down = transform.TransformDirection(Vector3.down);
                Ray pohlad2 = new Ray(transform.position + Vector3.up * 0.5f, ray + down);

                // While the down-ahead ray hits, casMimo grows by 3*deltaTime on every third
                // frame, about one per second. Under 4, angle is a fixed 3 or -3 chosen by smer,
                // after that random. When the ray misses, casMimo resets and smer flips.
                if (MapRayIntersection.RaycastNaChodnik(Map.instance, pohlad2, 1f)) {
                    casMimo += Time.deltaTime * 3f;
                    if (casMimo < 4f) {
                        if (smer) {
                            angle = -3f;
                        } else {
                            angle = 3f;
                        }
                    } else {
                        angle = Random.Range(-2f, 2f);
                    }
                } else {
                    casMimo = 0f;
                    angle = Random.Range(-2f, 2f);
                    smer = !smer;
                }
            } else {
                // A new 180° turn, left or right at random, starts only when none is running and
                // the head-height ray hits; setting rt to 0 hands it to the lerp above.
                if (rt >= 1f) {
                    Vector3 ray = transform.TransformDirection(Vector3.forward);
                    Ray pohlad2 = new Ray(transform.position + Vector3.up * (0.3f + 1f), ray);
                    if (MapRayIntersection.RaycastOrg(Map.instance, pohlad2, 1f) && mozesaotocit) {
                        mozesaotocit = false;
                        otocSaStart = transform.localEulerAngles;
                        otocSa = otocSaStart + new Vector3(0, (Random.Range(0, 2) == 0 ? -1f : 1f) * 180f, 0f);
                        rt = 0f;
                    }
                }

            }

            // typ 1 rotates by angle every frame, except for one frame each time time runs out and
            // restarts with a random 0.5–1.5 s.
            if (typ == 1) {
                if (time <= 0f) {
                    time = Random.Range(0.5f, 1.5f);
                } else {
                    time -= Time.deltaTime;
                    if (mozesaotocit) {
                        transform.Rotate(Vector3.up, angle);
                    }
                }
            }

            // The run clip restarts only when none of the three clips is playing, so hit and
            // attack are not cut off.
            if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim) && !objAnim.IsPlaying(attackAnim)) {
                objAnim.Play(runAnim);
            }
        } else {
            // Trapped villagers take 1 damage every 30 frames through Hit(1f, -1), which
            // overwrites pascaPos, so the position is saved and restored around the call. Moving
            // more than sqrt(1.5), about 1.22 units, from the trap frees the villager and makes it
            // attack.
            if (pasca) {
                if (Time.frameCount % 30 == 0) {//kazdu pol sekundu
                    Vector3 trapPos = pascaPos;
                    Hit(1f, -1);
                    pascaPos = trapPos;
                    if (Vector3.SqrMagnitude(transform.position - pascaPos) > 1.5f) {
                        pasca = false;
                        typ = 2;
                    }
                }
            }
        }


        // Attacks are paced by the attack clip length. A pet target (pId 2 without the Player tag)
        // takes damage / 10 in integer division, so 25 gives 2, and is told to fight back. A
        // player takes full damage, and with petUpgrade 1 the pet joins in.
        if (dohraca) {
            if (!objAnim.IsPlaying(attackAnim)) {
                Sound.Play(Sound.clip[sfxAttack[Random.Range(0, 2)]], soundSourceParent);
                objAnim.Play(attackAnim);
                if (player[pId] && pId == 2 && player[pId].transform.tag != "Player") {
                    pet.Hit(Inventory.petId, player[pId], damage / 10, transform.position, 0);
                    pet.Attack(this.gameObject, true);
                } else if (player[pId]) {
                    if (Inventory.petUpgrade == 1) {
                        pet.Attack(this.gameObject, false);
                    }
                    player[pId].GetComponent<Stats>().HPMinus(damage, transform.position);
                }
            }
        }

        // Clears the jump input once its timer runs out.
        if (jump > 0f) {
            jump -= Time.deltaTime;
            if (jump <= 0f) {
                if (movementMotor.inputJump) {
                    movementMotor.inputJump = false;
                }
            }
        }

        // The ambient timer drains faster near player[0], at 1.01 minus InverseLerp(1, 400,
        // distance0) over the squared distance. That gives 1.01 within 1 unit, 0.51 at 200.5 and
        // 0.01 from 20 units on. The angry list is used while utok is set.
        if (utok ? sfxAngry.Length > 0 : sfx.Length > 0) {
            if (sfxTimer > 0f) {
                sfxTimer -= Time.deltaTime * (1.01f - Mathf.InverseLerp(1f, 400f, distance0));
            } else {
                sfxTimer = Random.Range(7f, 10f);
                Sound.Play(Sound.clip[utok ? sfxAngry[Random.Range(0, sfxAngry.Length)] : sfx[Random.Range(0,sfx.Length)]], soundSourceParent, 15f);
            }
        }
    }

    public void UpdateBoat(params object[] parameters) { }
    /// <summary>
    /// isOnBoat keeps the villager out of swimming mode, suppresses holdingInputJump on step-ups,
    /// and on death triggers unparenting from the boat.
    /// </summary>
    public bool isOnBoat;
    public void SetBoat() {
        isOnBoat = true;
    }

    public void UnsetBoat() {
        isOnBoat = false;
    }

    public Transform myTransform {
        get {
            return transform;
        }
    }

    public GameObject myGameobject {
        get {
            return gameObject;
        }
    }

    /// <summary>
    /// Constants: the villager may board boats and is never a player, a pet or in AI drive mode.
    /// </summary>
    public bool CaneGoOnBoat {
        get {
            return true;
        }
    }

    public bool IsPlayer {
        get {
            return false;
        }
    }

    public bool IsPet {
        get {
            return false;
        }
    }

    public bool AIDriveMode {
        get {
            return false;
        }
    }

    /// <summary>
    /// Knockback hit. A non-zero player makes the villager hostile unless HP stays above zero and
    /// ShowHint(24) returns true; the first switch to utok also calls villGen.Spawn(true). player
    /// -1 marks a trap: typ 0, the trap position is saved and the mass is raised so pushes barely
    /// move it.
    /// </summary>
    public void Hit(float damage, Vector3 enemy, int player, float force, float radius) {
        HP -= damage;
        movementMotor.inputJump = true; //...odskoc
        if (player != 0) {
            if (HP <= 0f || !hint_manager.ShowHint(24)) {
                typ = 2;
                if (!utok) {
                    villGen.Spawn(true);
                }
                utok = true;
            }
        }
        objAnim.Play(hitAnim);
        if (player == -1) {
            pasca = true;
            typ = 0;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000f;
        }
        // Death runs once, guarded by kaput. Only player > 0 counts a kill and grants 25
        // experience for names containing small, else 35.
        if (HP <= 0f && !kaput) {
            if (player > 0) {
                statistika.OnKill("villager");
                lvl.AddExp(gameObject.transform.name.Contains("small") ? 25f : 35f);
            }
            print(transform.name + " kaput");
            if (sfxDie != -1) {
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            }
            kaput = true;
            if (isOnBoat) {
                BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
            }
            StartCoroutine(EndOfHit(0.15f));

            if (materialAnimation) {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

            // With a radius the ragdoll gets an explosion; otherwise it is pushed away from enemy
            // in the horizontal plane plus 1 up. Example: enemy at x 0, z 0 and villager at x 3, z
            // 4 give (0.6, 1, 0.8) * force.
            if (radius > 0f) {
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
            } else {
                Vector2 forceVector2 = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 forceVector3 = new Vector3(forceVector2.x, 1, forceVector2.y);
                ragdollControl.TurnOnWithForce(forceVector3 * force);
            }
            StartCoroutine(ReSpawn());
        } else {
            // Hit sounds play only for positive player values; EndOfHit ends the hop started
            // above.
            if (sfxHit.Length > 0 && player > 0) {
                Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);
            }
            StartCoroutine(EndOfHit(0.15f));

            if (materialAnimation) {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }
        }
    }

    /// <summary>
    /// Kills at once without touching utok, stats or experience; if the villager is already kaput,
    /// only the hop and the hit clip play.
    /// </summary>
    public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius) { 
        HP = 0; //zabi hned na pade 
        movementMotor.inputJump = true; //...odskoc
        objAnim.Play(hitAnim);
        if (!kaput) {
            print(transform.name + " kaput");
            if (sfxDie != -1) {
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            }
            kaput = true;
            if (isOnBoat) {
                BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
            }
            StartCoroutine(EndOfHit(0.15f));

            if (materialAnimation) {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

            if (radius > 0f) {
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
            } else {
                Vector2 forceVector2 = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 forceVector3 = new Vector3(forceVector2.x, 1, forceVector2.y);
                ragdollControl.TurnOnWithForce(forceVector3 * force);
            }
            StartCoroutine(ReSpawn());
        }
    }

    /// <summary>
    /// Follows the same rules as the knockback overload, but the ragdoll starts without force.
    /// </summary>
    public void Hit(float damage, int player) {
        HP -= damage;
        movementMotor.inputJump = true; //...odskoc
        if (player != 0) {
            if (HP <= 0f || !hint_manager.ShowHint(24)) {
                typ = 2;
                if (!utok) {
                    villGen.Spawn(true);
                }
                utok = true;
            }
        }
        objAnim.Play(hitAnim);
        if (player == -1) {
            pasca = true;
            typ = 0;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000f;
        }
        if (HP <= 0f && !kaput) {
            if (player > 0) {
                statistika.OnKill("villager");
                lvl.AddExp(gameObject.transform.name.Contains("small") ? 25f : 35f);
            }
            print(transform.name + " kaput");
            if (sfxDie != -1) {
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            }
            kaput = true;
            if (isOnBoat) {
                BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
            }
            StartCoroutine(EndOfHit(0.15f));

            if (materialAnimation) {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

            ragdollControl.TurnOn();
            StartCoroutine(ReSpawn());
        } else {
            if (sfxHit.Length > 0 && player > 0) {
                Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);
            }
            StartCoroutine(EndOfHit(0.15f));

            if (materialAnimation) {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }
        }
    }

    /// <summary>
    /// Only above y 19.2, a 1-unit horizontal ray at y 20.5 along the move direction is cast
    /// against the boat mask. A hit on layer 29 starts a 1.5 s jump and blocks swimming for 30
    /// frames. It then returns true so the caller skips the box check.
    /// </summary>
    private bool JumpOnBoat(Vector3 moveDirection) {
        if (transform.position.y > 19.2f) {
            Ray ray = new Ray(new Vector3(transform.position.x, 20.5f, transform.position.z), new Vector3(moveDirection.x, 0, moveDirection.z).normalized);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1, (int)CharacterInputController.instance.boatLayerMask)) {
                if (hit.transform.gameObject.layer == 29) {//voda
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
    /// Releases the jump input set by Hit after the given delay.
    /// </summary>
    private IEnumerator EndOfHit(float time) {
        yield return new WaitForSeconds(time);
        movementMotor.inputJump = false;
    }

    private IEnumerator ReSpawn() {
        // In survival, half of deaths with items drop one random block as a small cube, offset
        // 0.25, 0.5 or 0.75 inside the floored cell on x and z.
        if (GameManager.survival && Random.Range(0, 2) == 0 && item.Length > 0) {
            int _type = Random.Range(0, item.Length);
            GameObject smallCube = Instantiate(_smallCube, (Vector3)Vector3i.Floor(transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion(0f, 0f, 0f, 0f));
            SmallCubeCollision script = smallCube.GetComponent<SmallCubeCollision>();
            script.block = item[_type];

            // ibaBuranie blocks get 25–75% of the block hp; others get a count of 1 to 4, since
            // the int upper bound is exclusive.
            if (item[_type].ibaBuranie) {
                script.hp = item[_type].hp * Random.Range(0.25f, 0.75f);
            } else {
                script.count = Random.Range(1, 5);
            }

            // In single player the pet is sent for the drop when it is present, its petId is not 1
            // and it is not upgraded.
            if (!GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0) {
                inv.PetZaBananom(Inventory.petId, smallCube);
            }
        }

        // Waits a frame at a time until the ragdoll allows destruction; the body then plays the
        // disappear clip and is destroyed when it ends.
        do {
            yield return 0;
        } while (!ragdollControl.CaneDestroy());

        if (materialAnimation) {
            materialAnimation.Play("DisapearMobMaterialAnimationBody");
            Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
        } else {
            Destroy(gameObject);
        }
    }

	public bool Kaput {
        get {
			return kaput;
        }
        set {
            kaput = value;
        }
	}

    /// <summary>
    /// Frames of blocked swimming after a water jump; each Update decrements it once.
    /// </summary>
    private int autojumpwater=0;

    public bool Pasca {
        get {
            return pasca;
        }

        set {
            pasca = value;
        }
    }

    /// <summary>
    /// Set by Hit with player -1; Update then ticks trap damage and frees the villager once it
    /// moves away from pascaPos.
    /// </summary>
    public  bool pasca;
    public  Vector3 pascaPos;

    /// <summary>
    /// Cell recorded while standing; zero means not recorded yet.
    /// </summary>
    private Vector3i defPos = Vector3i.zero;

    /// <summary>
    /// Turn progress; 1 or more means no 180° turn is running.
    /// </summary>
    float rt = 1f;
}
