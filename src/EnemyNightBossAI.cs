/*
 * Runs a boss enemy that wanders, attacks nearby players or the pet, swims or walks, jumps onto
 * boats, and on death drops loot and removes itself. Awake caches the player, second-player and
 * pet objects and several singletons. Each frame Update picks the nearer target by squared
 * distance, drives whichever motor fits (water or land), runs the wander/stand timer, starts
 * queued attacks and deals contact damage. Both Hit overloads and KillOnHit share a death path
 * that sets kaput, plays effects, turns on the ragdoll and starts ReSpawn. Target selection and
 * the AI timers are skipped in multiplayer mode 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyNightBossAI : MonoBehaviour, IDamegable, IBotable
{
    public float HP;
    public int damage;
    /// <summary>
    /// Loot table; ReSpawn drops one random entry.
    /// </summary>
    public Block[] item;
    /// <summary>
    /// Prefab instantiated as the loot drop.
    /// </summary>
    public GameObject _smallCube;
    public GameObject objWithAnim;
    public GameObject[] objWithMat;
    /// <summary>
    /// Clip names played on objWithAnim's Animation component.
    /// </summary>
    public string runAnim = "run";
    public string attack1Anim = "attack1";
    public string attack2Anim = "attack2";
    /// <summary>
    /// Entries index Sound.clip, and one is picked at random per ambient sound; sfxAttack and
    /// sfxDie use -1 for no sound.
    /// </summary>
    public int[] sfx;
    public int[] sfxHit;
    public int sfxAttack = -1;
    public int sfxDie = -1;

    private CharacterMotor movementMotor;
    private CharacterMotorSwimming swimmingMotor;
    public bool dohraca = false;
    /// <summary>
    /// time is seconds left in the current wander or stand phase, angle is degrees turned per
    /// frame, and jump is seconds of boost left, which also multiplies forward speed.
    /// </summary>
    private float time = 0.0f, angle = 0.0f, jump = 0.0f;
    /// <summary>
    /// Set on death; Update returns early and the death logic runs only once.
    /// </summary>
    public bool kaput = false;
    public int id;
    private float sfxTimer;
    /// <summary>
    /// Slot 0 is the main player, slot 1 the second player and slot 2 the pet; pId indexes this
    /// array.
    /// </summary>
    public GameObject[] player;
    /// <summary>
    /// typ is both the movement mode and the speed factor: 0 stands, 1 wanders and 2 is set by the
    /// hit handlers.
    /// </summary>
    public int typ = 1, pId;
    /// <summary>
    /// Squared distance to the chosen target, so the thresholds 10 and 100 in Update mean about 3.2
    /// and 10 units.
    /// </summary>
    public float distance;
    private Stats[] stats;
    private PetAI pet;
    public bool stojim = false;
    /// <summary>
    /// Pending attack request: 1 or 2 starts that attack once no attack animation is playing, then
    /// resets to 0.
    /// </summary>
    public int attack = 0;
    private float attackTimer = 0;
    public RagdollControl ragdollControl;
    public Animation materialAnimation;
    public GameObject soundSourceParent;

    private bool mpl;
    private Animation objAnim;
    private AttackCube attackCube;
    private Statistika statistika;
    private Level lvl;
    private Inventory inv;
    private SteamStatsAndAchievements steam;

    private void Awake()
    {
        sfxTimer = Random.Range(1f, 3f);
        // In multiplayer the first player is named Player1; the pet is found by tag and may be
        // null.
        player = new GameObject[3] {
            GameObject.Find(GameManager.mpl ? "Player1" : "Player"),
            GameObject.Find("Player2"),
            GameObject.FindGameObjectWithTag("mojaOpica")
        };
        movementMotor = (CharacterMotor)GetComponent(typeof(CharacterMotor));
        swimmingMotor = (CharacterMotorSwimming)GetComponent(typeof(CharacterMotorSwimming));
        dohraca = false;
        // Only Stats objects that exist at Awake are collected; they receive kill updates in mode
        // 2.
        stats = FindObjectsOfType<Stats>();
        pet = FindObjectOfType(typeof(PetAI)) as PetAI;
        stojim = false;
        attack = 0;
        attackTimer = 0f;
        objAnim = objWithAnim.GetComponent<Animation>();
        attackCube = AttackCube.instance;
        statistika = Statistika.instance;
        lvl = Level.instance;
        inv = Inventory.instance;
        // Default collider for the boat probes; SetBoat and UnsetBoat swap it.
        colliderForBoats = GetComponent<Collider>();
        steam = SteamStatsAndAchievements.FindObjectOfType<SteamStatsAndAchievements>();
    }

    void Update()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput)
            return;
        mpl = GameManager.mpl;
        var playerDistance = float.MaxValue;
        // In multiplayer mode 2 this block is skipped, so playerDistance stays float.MaxValue,
        // which slows the ambient sound timer to its lowest rate, and distance and pId keep their
        // last values.
        if (!mpl || GameManager.mpmode != 2) {
            if (player[0]) {
                playerDistance = Vector3.SqrMagnitude (player [0].transform.position - transform.position);
                // In coop the second candidate is player 2; in singleplayer it is the pet unless
                // petId is 1 or 4, and otherwise it is MaxValue so player 0 wins.
                var secondaryPlayer = GameManager.mpl ?
                                      //Coop
                    Vector3.SqrMagnitude (player [1].transform.position - transform.position) :
                                      //Singleplayer
                    player [2] != null && Inventory.petId != 1 && Inventory.petId != 4 ? 
                    Vector3.SqrMagnitude (player [2].transform.position - transform.position) : 
                    float.MaxValue;
                distance = Mathf.Min (playerDistance, secondaryPlayer);
                // Ties go to the secondary target: slot 1 in coop, slot 2 otherwise.
                pId = playerDistance < secondaryPlayer ? 0 : mpl ? 1 : 2;
            } else if (!stojim)
                typ = 1;

            // OPICKA
            if (Inventory.mojaOpica != null) {
                // Keeps slot 2 pointing at the current pet, so a pet spawned or removed after
                // Awake is still tracked.
                player [2] = Inventory.mojaOpica;
            } else if (player [2] != null) {
                player [2] = null;
            }
        }
        // Only one motor is enabled at a time, so each branch sets both.
        if (swimmingMotor.IsInWater()) {
            swimmingMotor.inputEmersion=true;
      
            swimmingMotor.enabled = true;
            movementMotor.enabled = false;
            // inputEmersion defaults to rising and is cleared when a non-wandering boss is near a
            // target below it. Example: distance 50 (about 7 units) with the target 1 unit lower
            // passes the second check, so the boss sinks.
            if (typ != 1 && distance < 10) {
                if (player [pId].transform.position.y + 2 < transform.position.y) {
                    swimmingMotor.inputEmersion = false;
                }
            }
            if (typ != 1 && distance < 100) {
                if (player [pId].transform.position.y < transform.position.y) {
                    swimmingMotor.inputEmersion = false;
                }
            }
            // typ 0 gives zero speed; typ 2 with jump 1.5 gives 0.5*2*2.5 = 2.5.
            Vector3 tmp = new Vector3 (0, 0, 0.5f * typ * (jump + 1));
            if (!objAnim.IsPlaying (runAnim) && !objAnim.IsPlaying (attack1Anim) && !objAnim.IsPlaying (attack2Anim))
                objAnim.Play (runAnim);
            
            // Keeps the swimming boss two units inside the square map on x and z.
            if (transform.position.x > Map.size - 2)
                transform.position = new Vector3 (Map.size - 2, transform.position.y, transform.position.z);
            if (transform.position.x < 2)
                transform.position = new Vector3 (2, transform.position.y, transform.position.z);
            if (transform.position.z > Map.size - 2)
                transform.position = new Vector3 (transform.position.x, transform.position.y, Map.size - 2);
            if (transform.position.z < 2)
                transform.position = new Vector3 (transform.position.x, transform.position.y, 2);
            swimmingMotor.inputMoveDirection = transform.TransformDirection (tmp);

        } else {
            swimmingMotor.enabled = false;
            movementMotor.enabled = true;

            // On land the jump boost is much stronger: typ 2 with jump 1.5 gives 0.5*2*(27+1) =
            // 28, against 1 with no jump.
            Vector3 tmp = new Vector3 (0, 0, 0.5f * typ * (jump * 18 + 1));
            movementMotor.inputMoveDirection = transform.TransformDirection (tmp);

            // === Boat ===
            if (isOnBoat)
            {

                // Jumps onto a boat deck ahead; jump 0.2 marks the jump as in progress so the
                // probe does not fire again right away.
                if (typ > 0 && CaneJumpInsideBoat(1))
                {
                    jump = 0.2f;
                    movementMotor.inputJump = true;
                    movementMotor.holdingInputJump = true;
                }
                //influences the boat
                if (Time.frameCount % 15 == 0)
                {
                    // Every 15th frame the IDamegable on the root object takes 50 damage with
                    // force 500 and radius 0.
                    var boat = transform.root.GetComponent< IDamegable > ();
                    if (boat != null)
                    {
                        boat.Hit(50f, transform.position, 0, 500f, 0f);
                    }
                }
            }
        }
        if (typ > 0) {
            var forward = transform.TransformDirection (Vector3.forward);
        
            // Casts 1.5 units forward from just above the feet against map blocks; any hit presses
            // jump to climb the obstacle.
            Ray r = new Ray (transform.position + Vector3.up * 0.3f, forward);
            if (MapRayIntersection.Raycast (Map.instance, r, 1.5f))
                movementMotor.inputJump = true;
                    
        }
        if (!mpl || GameManager.mpmode != 2) {
            // When the timer runs out, a coin flip either stops the boss for 3 to 6 seconds or
            // picks a new turn of up to one degree per frame for 0.5 to 1.5 seconds.
            if (typ == 1) {
                if (time <= 0) {
                    if (Random.value > 0.5f) {
                        time = Random.Range (3.0f, 6.0f);
                        typ = 0;
                        stojim = true;
                    } else {
                        time = Random.Range (0.5f, 1.5f);
                        angle = Random.Range (-1f, 1f);
                    }
                } else {
                    time -= Time.deltaTime;
                    transform.Rotate (Vector3.up, angle);
                }
            } else if (typ == 0 && stojim) {
                // While standing the boss keeps turning at the previous angle; when the timer ends
                // it goes back to wandering.
                if (time <= 0) {
                    typ = 1;
                    stojim = false;
                    time = Random.Range (0.5f, 1.5f);
                    angle = Random.Range (-1f, 1f);
                } else {
                    time -= Time.deltaTime;
                    transform.Rotate (Vector3.up, angle);
                }
            }
            // The request stays pending until both attack animations have finished, so one attack
            // never cuts off another; the jump value boosts the lunge speed.
            if (attack == 1) {
                if (!objAnim.IsPlaying (attack1Anim) && !objAnim.IsPlaying (attack2Anim)) {
                    objAnim.Play (attack1Anim);
                    movementMotor.inputJump = true;
                    movementMotor.holdingInputJump = true;
                    if(sfxAttack != -1) Sound.Play (Sound.clip [sfxAttack], soundSourceParent);
                    jump = 1.5f;
                    attack = 0;
                }
            } else if (attack == 2) {
                if (!objAnim.IsPlaying (attack2Anim) && !objAnim.IsPlaying (attack1Anim)) {
                    objAnim.Play (attack2Anim);
                    movementMotor.inputJump = true;
                    movementMotor.holdingInputJump = true;
                    jump = 0.5f;
                    attack = 0;
                }
            }


            // attackTimer counts up to 0.3 seconds and then resets, so contact damage lands about
            // every 0.3 s plus one frame.
            if (dohraca && typ != 0) {
                if (attackTimer < 0.3) {
                    attackTimer += Time.deltaTime;
                } else {
                    attackTimer = 0f;
                    // A pet target (slot 2 not tagged Player) takes damage/10 in integer division;
                    // for example damage 25 gives 2.
                    if (player [pId] && pId == 2 && player [pId].transform.tag != "Player") {

                        ((PetAI)FindObjectOfType(typeof(PetAI))).Hit(Inventory.petId, player[pId], (float)(damage / 10), transform.position, 0);

                    } else if (player [pId] && player [pId].transform.tag == "Player") {
						// With petUpgrade 1 the pet strikes back at this boss whenever the player
						// is hit.
						if (Inventory.petUpgrade == 1) {
							pet.Attack (gameObject, false);
						}
                        player [pId].GetComponent<Stats>().HPMinus((float)damage, transform.position);
                    }

                }
            }
        }
        if (typ != 0)
            if (!objAnim.IsPlaying (runAnim) && !objAnim.IsPlaying (attack1Anim) && !objAnim.IsPlaying (attack2Anim))
                objAnim.Play (runAnim);
        // jump counts down, and when it crosses zero while jump is held, the input is released.
        if (jump > 0) {
            jump -= Time.deltaTime;
            if (jump <= 0) {
                if (movementMotor.inputJump) {
                    jump = 0;
                    movementMotor.inputJump = false;
                    movementMotor.holdingInputJump = false;
                }
            }
        }

        if (sfx.Length > 0) {
            if (sfxTimer > 0) {
                // Because playerDistance is squared, the rate falls from 1.01 at 1 unit to 0.01 at
                // 20 units or more. Example: squared distance 200.5 gives a factor of 0.51, which
                // stretches a 2-second timer to about 3.9 s.
                sfxTimer -= Time.deltaTime * (1.01f - Mathf.InverseLerp(1f, 400f, playerDistance));
            } else {
                sfxTimer = Random.Range (1f, 3f);
                Sound.Play (Sound.clip [sfx [Random.Range (0, sfx.Length)]], soundSourceParent);
            }
        }
    }

    /// <summary>
    /// Only checks on every 15th frame and only when not already jumping. A thin box is placed just
    /// ahead of the collider, 0.5 above its bottom; the result is true when that box touches the
    /// masked layer and a box 1.5 units higher is clear, meaning a low step the boss can jump onto.
    /// </summary>
    private bool CaneJumpInsideBoat(int direction)
    {
        if (jump > 0 || Time.frameCount % 15 != 0)
            return false;
        var charSize = movementMotor.character.radius;
        // direction 1 probes forward, and the offset clears the controller radius by 0.25.
        Vector3 point1 = colliderForBoats.bounds.center + transform.rotation * Vector3.forward * (float)direction * (charSize + 0.25f);
        point1 = new Vector3(point1.x, point1.y - colliderForBoats.bounds.extents.y + 0.5f, point1.z); 
        Vector3 size = new Vector3(charSize / 2f, 0.25f, 0.25f);
        return 
            Physics.CheckBox(point1, size, transform.rotation, 536870912) && // boat, not trigger
            !Physics.CheckBox(point1 + transform.up * 1.5f, size, transform.rotation, 536870912, QueryTriggerInteraction.Ignore); // must not be on boat
    }

    [HideInInspector]
    public bool isOnBoat = false;
    /// <summary>
    /// Required by IBotable; does nothing here.
    /// </summary>
    public void UpdateBoat(params object[] parameters)
    {
    }
    Collider colliderForBoats;
    /// <summary>
    /// While on a boat the probes use the CharacterController's collider; UnsetBoat restores the
    /// object's own collider.
    /// </summary>
    public void SetBoat()
    {
        isOnBoat = true;
        colliderForBoats = movementMotor.character.transform.GetComponent<Collider>();
    }


    public void UnsetBoat()
    {
        isOnBoat = false;
        colliderForBoats = GetComponent<Collider>();
    }

    //IBotable
    public Transform myTransform { get { return transform; } }
    public GameObject myGameobject { get { return gameObject; } }
    /// <summary>
    /// This boss never boards boats by itself and counts as neither player nor pet.
    /// </summary>
    public bool CaneGoOnBoat { get { return false; } }
    public bool IsPlayer { get { return false; } }
    public bool IsPet { get { return false; } }
    public bool AIDriveMode { get { return false; } }
    /// <summary>
    /// Subtracts damage, forces a jump and sets typ 2. Every hit also clears the global attack zone
    /// flag and destroys the attack cube. The death path runs only while kaput is false, so later
    /// hits give no more rewards and start no second respawn, though HP keeps falling.
    /// </summary>
    public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP -= damage;
        movementMotor.inputJump = true;
        typ = 2;
        if (EnemyGenerator.attackZone)
        {
            EnemyGenerator.attackZone = false;
            if (attackCube)
            {
                Destroy(attackCube.gameObject);
            }
        }

        if (HP <= 0 && !kaput)
        {
            // Rewards apply only when a player caused the hit: a killing blow of exactly 1 damage
            // sets the last-hit achievement flag, then kill stats and 350 experience follow, and
            // in mode 2 each cached Stats gets UpdateKills(player).
            if (player > 0)
            {
                if (damage == 1f)
                {
                    SteamStatsAndAchievements.bossLastHit = true;
                    steam.OnChangeSomething();
                }
                statistika.OnKill("enemyBoss");
                lvl.AddExp(350);
                if (GameManager.mpl && GameManager.mpmode == 2)
                {
                    foreach (Stats stat in stats)
                        stat.UpdateKills(player);
                }
            }

            print(transform.name + " kaput");
            if (sfxDie != -1) Sound.Play (Sound.clip [sfxDie], soundSourceParent);
            kaput = true;
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

            if (radius > 0)
            {
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
            }
            else
            {
                // Pushes the ragdoll away from the source along the ground with a lift of 1.
                // Example: boss at (5,_,5) and source at (2,_,1) give (0.6,0.8), so the force is
                // (0.6,1,0.8)*force.
                var e = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 explosionForce = new Vector3(e.x, 1, e.y);
                ragdollControl.TurnOnWithForce(explosionForce * force);
            }

            // Damage of exactly 200 skips the loot drop.
            if (damage == 200)
            {//if killed by 'NeEjBlok'
                StartCoroutine(ReSpawn(false));
            }
            else
            {
                StartCoroutine(ReSpawn(true));
            }
        }
        else
        {//hit
            // Hit sounds play only for hits caused by a player.
            if (sfxHit.Length > 0 && player > 0) Sound.Play (Sound.clip [sfxHit [Random.Range (0, sfxHit.Length)]], soundSourceParent);
            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
        }
    }

    /// <summary>
    /// Kills at once with no experience or kill stats and leaves typ unchanged; the death effects
    /// match Hit.
    /// </summary>
    public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP = 0;
        movementMotor.inputJump = true;
        if (!kaput)
        {
            print(transform.name + " kaput");
            if (sfxDie != -1) Sound.Play (Sound.clip [sfxDie], soundSourceParent);
            kaput = true;
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

            if (radius > 0)
            {
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
            }
            else
            {
                var e = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 explosionForce = new Vector3(e.x, 1, e.y);
                ragdollControl.TurnOnWithForce(explosionForce * force);
            }

            if (damage == 200)
            {//if killed by 'NeEjBlok'
                StartCoroutine(ReSpawn(false));
            }
            else
            {
                StartCoroutine(ReSpawn(true));
            }
        }
    }

    /// <summary>
    /// Overload without a hit position: same rewards and death path, but the ragdoll turns on with
    /// no force.
    /// </summary>
    public void Hit(float damage, int player) {
        HP -= damage;
        movementMotor.inputJump = true;
        typ = 2;
        if (EnemyGenerator.attackZone) {
            EnemyGenerator.attackZone = false;
            if (attackCube) {
                Destroy (attackCube.gameObject);
            }
        }

        if (HP <= 0 && !kaput) {
            if (player > 0) {
                if(damage == 1f) {
                    SteamStatsAndAchievements.bossLastHit = true;
                    steam.OnChangeSomething();
                }
                statistika.OnKill("enemyBoss");
                lvl.AddExp (350);
                if (GameManager.mpl && GameManager.mpmode == 2) {
                    foreach (Stats stat in stats)
                        stat.UpdateKills (player);
                }
            }

            print (transform.name + " kaput");
            if(sfxDie != -1) Sound.Play (Sound.clip [sfxDie], soundSourceParent);
            kaput = true;
            if (materialAnimation) {
                materialAnimation.Play ("HitMobMaterialAnimationBody");
            }
            ragdollControl.TurnOn ();

            if (damage == 200) {//if killed by 'NeEjBlok'
                StartCoroutine (ReSpawn (false));
            } else {
                StartCoroutine (ReSpawn (true));
            }
        } else {//hit
            if (sfxHit.Length > 0 && player > 0) Sound.Play (Sound.clip [sfxHit [Random.Range (0, sfxHit.Length)]], soundSourceParent);
            if (materialAnimation)
                materialAnimation.Play ("HitMobMaterialAnimationBody");
        }
    }

    /// <summary>
    /// Releases the jump input pressed by the hit handlers.
    /// </summary>
    void EndOfHit() {
        movementMotor.inputJump = false;
    }

    /// <summary>
    /// In survival, drops one random item. Then clears the generator's boss flag, waits frame by
    /// frame until the ragdoll allows removal, and destroys the object.
    /// </summary>
    IEnumerator ReSpawn(bool itemOn) {
        if (GameManager.survival) {
            if(item.Length > 0 && itemOn) {
                int vyber = Random.Range (0, item.Length);
                // The item spawns at the floored block position offset by 0.25, 0.5 or 0.75 on x
                // and z, since integer Random.Range excludes 4.
                var smallCubeInstance = (GameObject)Instantiate (_smallCube, 
                        (Vector3)Vector3i.Floor (transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion (0, 0, 0, 0));
                SmallCubeCollision smallScript = smallCubeInstance.GetComponent<SmallCubeCollision> (); 
                smallScript.block = item [vyber];
                // Break-only blocks get 80 to 100 percent of their HP; other blocks drop as a
                // single item.
                if (item [vyber].ibaBuranie) {
                    smallScript.hp = item [vyber].hp * Random.Range (0.8f, 1f);
                } else smallScript.count = 1;
                // In singleplayer, a pet that is not id 1 and has no upgrade is sent after the
                // drop.
                if (!GameManager.mpl && Inventory.opica != null && Inventory.petId != 1 && Inventory.petUpgrade == 0) {
                    inv.PetZaBananom(Inventory.petId, smallCubeInstance);
                }
            }
        }
        // Cleared before the ragdoll wait, so the generator sees no boss while this one is still
        // on the ground.
        FindObjectOfType<EnemyGenerator>().bossExist = false;
        do
            yield return 0;
        while (!ragdollControl.CaneDestroy());
        if (materialAnimation)
        {
            materialAnimation.Play("DisapearMobMaterialAnimationBody");
            // Delays destruction by the disappear clip's length so the clip can finish.
            Destroy (gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
        }
        else
        {
            Destroy (gameObject);
        }
        
    }

    public bool Kaput {
        get {
            return this.kaput;
        }
        set {
            kaput = value;
        }
    }

    /// <summary>
    /// Always false; assignments are ignored.
    /// </summary>
    public bool Pasca { get { return false; } set { } }
}
