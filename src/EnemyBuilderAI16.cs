/*
 * Drives a block-world enemy each frame. It picks the nearer of the main player and either the
 * second player or the pet, moves with a land or swimming motor, jumps one-block steps, and tears
 * out blocks in timed stages to tunnel forward or drop toward its target. It melee-attacks while
 * dohraca is set. Its mode lives in typ (0 stands still, 1 wanders, 2 moves and digs), and
 * island-specific static alarm flags on other AI classes switch each untrapped instance to 2. The
 * three hit entry points lower HP, raise those alarms, handle the trap state and, once only, start
 * the ragdoll and ReSpawn, which drops loot and destroys the object.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Update and the hit methods use the references cached in Awake directly, so the scene must supply
/// a Builder, PetAI, HintManager, the singletons and an Animation on objWithAnim.
/// </summary>
public class EnemyBuilderAI16 : MonoBehaviour, IDamegable, IBotable
{
    /// <summary>
    /// Lowered by both Hit overloads and set to 0 by KillOnHit; death processing starts the first
    /// time it is at or below zero while kaput is false.
    /// </summary>
    public float HP;
    /// <summary>
    /// Applied in full to a player's Stats on each attack, and as damage / 10 with integer division
    /// to the pet, so 25 deals 2.
    /// </summary>
    public int damage;
    /// <summary>
    /// Drop candidates for ReSpawn; one is picked uniformly when a drop happens, and an empty array
    /// means no drop.
    /// </summary>
    public Block[] item;
    /// <summary>
    /// Prefab instantiated for a drop; it must carry SmallCubeCollision.
    /// </summary>
    public GameObject _smallCube;
    public GameObject objWithAnim;
    public GameObject[] objWithMat;
    /// <summary>
    /// Indices into Sound.clip for the calm ambient sound; sfxAngry replaces it while the static
    /// utok is set.
    /// </summary>
    public int[] sfx;
    /// <summary>
    /// Indices into Sound.clip played on a non-lethal hit from a positive player number.
    /// </summary>
    public int[] sfxHit;
    /// <summary>
    /// Out values of MapRayIntersection.Raycast; the upper-ray branch clears the cell above
    /// zmazblock.
    /// </summary>
    private Vector3i zmazblock;
    private CharacterMotor movementMotor;
    private CharacterMotorSwimming swimmingMotor;
    private Vector3i prevPos;
    /// <summary>
    /// Forward speed is 0.3 * typ on land and 0.5 * typ in water, so 0 stands still; 1 also turns
    /// randomly, and 2 unlocks the tunnelling and dig-down stages.
    /// </summary>
    internal int typ;
    private DataBlock prazdny;
    /// <summary>
    /// Wander timer in seconds and per-frame turn in degrees, used only while typ is 1.
    /// </summary>
    private float time;
    private float angle;
    /// <summary>
    /// Stage timers for tunnelling forward (cas) and digging down (cas2); both grow only on even
    /// frames, and each stage fires inside a window 0.05 wide.
    /// </summary>
    private float cas;
    public float cas2;
    /// <summary>
    /// Seconds left before inputJump is released; set to 1, 1.5 or 2 depending on the kind of jump.
    /// </summary>
    private float jump;
    private DataBlock voda;
    /// <summary>
    /// Set once when death processing starts; Update then returns immediately and the hit methods
    /// skip a second death.
    /// </summary>
    public bool kaput;
    public int id;
    private float sfxTimer;
    /// <summary>
    /// Shared by all instances and cleared by every Awake; selects sfxAngry for the ambient sound.
    /// </summary>
    public static bool utok;
    /// <summary>
    /// Only cleared in this class; while true and typ is not 0, the enemy attacks its current
    /// target whenever the attack animation is not playing.
    /// </summary>
    public bool dohraca;
    /// <summary>
    /// Slot 0 is the main player, 1 the second player in multiplayer, 2 the object tagged
    /// mojaOpica, which Update refreshes from Inventory.mojaOpica.
    /// </summary>
    GameObject[] player;
    /// <summary>
    /// Index into player of the nearer target, recomputed each frame.
    /// </summary>
    public int pId;
    /// <summary>
    /// Squared distance to the nearer target, so the limits 2 and 225 used below mean about 1.41
    /// and 15 units.
    /// </summary>
    public float distance;
    /// <summary>
    /// Sideways offset of -1, 0 or 1, added to the local x of the forward probe cells so a
    /// diagonally facing enemy digs one cell to the side.
    /// </summary>
    int odchylka;
    /// <summary>
    /// Static gate shared by all instances: set by whichever instance attempts a stage on an even
    /// frame and cleared on the next odd frame, so at most one stage fires per even frame and the
    /// others retry.
    /// </summary>
    public static bool kopem;
    /// <summary>
    /// Prefab spawned when tunnelling clears a wood block; it must have a LeafCutter among its
    /// children.
    /// </summary>
    public GameObject leafCutter;
    Builder buil;
    public string runAnim = "run";
    public string hitAnim = "hit";
    public string attackAnim = "attack";
    /// <summary>
    /// Indices into Sound.clip for the ambient sound while utok is set.
    /// </summary>
    int[] sfxAngry = new int[] {
        105,
        106,
        107,
        108,
        259
    };
    int[] sfxAttack = new int[] {
        4,
        273
    };
    /// <summary>
    /// Island ID read once in Awake; 24, 18 and 42 choose which other class's static alarm flag is
    /// read and written.
    /// </summary>
    int island;
    PetAI pet;
    public int sfxDie = -1;
    /// <summary>
    /// Must be assigned: death calls one of its TurnOn methods, and ReSpawn polls CaneDestroy.
    /// </summary>
    public RagdollControl ragdollControl;
    public Animation materialAnimation;
    public GameObject soundSourceParent;
    /// <summary>
    /// Toggled by SetBoat and UnsetBoat; it skips water movement and holding the jump, and on death
    /// triggers detaching from the boat.
    /// </summary>
    public bool isOnBoat;
    HintManager hint_manager;
    Animation objAnim;
    Statistika statistika;
    Level lvl;
    Inventory inv;
    /// <summary>
    /// Frame countdown set to 30 by JumpOnBoat; while positive, the water branch is skipped so the
    /// land motor can finish the jump.
    /// </summary>
    int autojumpwater;
    /// <summary>
    /// Set by a Hit with player -1, which also forces typ 0, records pascaPos and makes the
    /// rigidbody very heavy.
    /// </summary>
    public bool pasca;
    public Vector3 pascaPos;

    /// <summary>
    /// Cell sampled every 60 frames while typ is 0; Vector3i.zero means no sample yet.
    /// </summary>
    Vector3i defPos = Vector3i.zero;

    /// <summary>
    /// The static utok is cleared here, so spawning any instance resets the shared angry state for
    /// all of them.
    /// </summary>
    void Awake()
    {
        pasca = false;
        // The first ambient sound comes after 7 to 10 seconds of timer time.
        sfxTimer = Random.Range(7f, 10f);
        utok = false;
        buil = FindObjectOfType<Builder>();
        player = new GameObject[3];
        // Single player uses the object named Player; multiplayer uses Player1 and Player2.
        player[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
        player[1] = GameObject.Find("Player2");
        player[2] = GameObject.FindGameObjectWithTag("mojaOpica");
        dohraca = false;
        // prazdny is a default DataBlock written into dug-out cells; voda holds the Water block so
        // digging can skip it.
        prazdny = new DataBlock();
        voda = new DataBlock(BlockSet.instance.FindBlock("Water"));
        movementMotor = GetComponent<CharacterMotor>();
        swimmingMotor = GetComponent<CharacterMotorSwimming>();
        pet = FindObjectOfType<PetAI>();
        island = GameManager.GetIslandID();
        hint_manager = FindObjectOfType<HintManager>();
        objAnim = objWithAnim.GetComponent<Animation>();
        statistika = Statistika.instance;
        lvl = Level.instance;
        inv = Inventory.instance;
        // An enemy outside the 0 to Map.size square in x or z is killed at once with
        // EnemyGenerator.deadHP; player 0 means no alarm and no kill credit.
        if (transform.position.x > Map.size || transform.position.x < 0 || transform.position.z > Map.size || transform.position.z < 0)
        {
            // Hit runs inside Awake here, after island, hint_manager, objAnim, statistika and lvl
            // are assigned above.
            Hit(EnemyGenerator.deadHP, 0);
        }
    }

    /// <summary>
    /// Runs in this order: idle check, target choice, alarm check, water or land movement, digging
    /// on even frames, trap ticks, wandering, attack, jump release and ambient sound.
    /// </summary>
    void Update()
    {
        // Nothing runs while the map is generating, the game is paused or not playing, or after
        // death.
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput) return;
        if (autojumpwater > 0) autojumpwater--;
        if (typ == 0)
        {
            // Every 60th frame, a typ-0 enemy that has moved to another cell while a target is
            // within squared distance 2 takes 1 damage credited to player 1; the new cell then
            // becomes the reference.
            if (Time.frameCount % 60 == 0)
            {
                if (defPos == Vector3i.zero)
                    defPos = Vector3i.V3ToV3i(transform.position);
                else if (defPos != Vector3i.V3ToV3i(transform.position))
                {
                    if (distance < 2)
                        Hit(1, 1);
                    defPos = Vector3i.V3ToV3i(transform.position);
                }
            }
        }
        else
        {
            // Leaving typ 0 clears the sample so a later typ 0 starts with a fresh one.
            if (defPos != Vector3i.zero)
                defPos = Vector3i.zero;
        }
        // The second distance is to the other player in multiplayer, otherwise to the pet when it
        // exists and petId is neither 1 nor 4, else float.MaxValue so the main player wins.
        // Example: 9 against 16 gives distance 9 and pId 0; a tie picks slot 1 or 2.
        float skuaredDistance = Vector3.SqrMagnitude(player[0].transform.position - transform.position);
        float skuaredDistance2 = GameManager.mpl ? Vector3.SqrMagnitude(player[1].transform.position - transform.position) : player[2] != null && Inventory.mojaOpica && Inventory.petId != 1 && Inventory.petId != 4 ? Vector3.SqrMagnitude(player[2].transform.position - transform.position) : float.MaxValue;
        distance = Mathf.Min(skuaredDistance, skuaredDistance2);
        pId = skuaredDistance < skuaredDistance2 ? 0 : GameManager.mpl ? 1 : 2;

        // Slot 2 is refreshed after the distances are taken, so a new pet only counts from the
        // next frame.
        if (Inventory.mojaOpica != null)
        {
            player[2] = Inventory.mojaOpica;
        }
        else if (player[2] != null)
        {
            player[2] = null;
        }
        // A trapped enemy ignores alarms; otherwise the alarm flag of the class chosen by island
        // sets typ to 2 and the shared utok, and islands 18 and 42 also show hint 31 at that
        // point.
        if (!pasca)
        {
            if (island == 24)
            {
                if (typ != 2 && VillagerOAI.utok)
                {
                    utok = true;
                    typ = 2;
                }
            }
            else if (island == 18 || island == 42)
            {
                if (typ != 2 && TraderAI18.Utok)
                {
                    hint_manager.ShowHint(31);
                    utok = true;
                    typ = 2;
                }
            }
            else if (typ != 2 && TraderAI16.Utok)
            {
                utok = true;
                typ = 2;
            }
        }
        Vector3 dir;
        // Water movement runs unless on a boat or during the 30-frame grace after a boat jump;
        // motors are swapped only when swimmingMotor is off, so the swap happens once per entry.
        if (swimmingMotor.IsInWater() && !isOnBoat && autojumpwater <= 0)
        {
            if (!swimmingMotor.enabled)
            {
                swimmingMotor.inputEmersion = true;
                swimmingMotor.enabled = true;
                movementMotor.enabled = false;
            }
            // Forward speed 0.5 * typ gives 0, 0.5 or 1.
            dir = new Vector3(0, 0, 0.5f * typ);
            if (typ != 0 && !objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim) && !objAnim.IsPlaying(attackAnim))
                objAnim.Play(runAnim);
            // JumpOnBoat is tried only every 15th frame. When it does not jump and the collider
            // top is below 20.7, a box from the transform's height up to y 21 on layer 29 is
            // tested, and any overlap reverses motion and requests emersion. Example: at y 19 the
            // box is centred at 20 with half height 1.
            if (Time.frameCount % 15 != 0 || !JumpOnBoat(transform.TransformDirection(dir)))
            {
                Collider col = GetComponent<Collider>();
                if (col && col.bounds.center.y + col.bounds.size.y / 2 < 20.7f)
                {
                    if (Physics.CheckBox(transform.position + Vector3.up * (21 - transform.position.y) / 2f, new Vector3(col.bounds.size.x / 2f, (21 - transform.position.y) / 2f, col.bounds.size.z / 2f), transform.rotation, 1 << 29))
                    {
                        dir *= -1;
                        swimmingMotor.inputEmersion = true;
                    }
                }
            }
            // Within 2 units of a map border, dir.z is flipped whenever the motion, given the yaw,
            // would head outward. Example: near x = Map.size, yaw 45 and dir.z 1 point toward +x,
            // so dir.z becomes -1 and the enemy backs away.
            if (transform.position.x > Map.size - 2)
            {
                if (dir.z < 0)
                {
                    if (transform.eulerAngles.y > 180)
                    {
                        dir.z *= -1;
                    }
                }
                if (dir.z > 0)
                {
                    if (transform.eulerAngles.y < 180)
                    {
                        dir.z *= -1;
                    }
                }
            }
            if (transform.position.x < 2)
            {
                if (dir.z < 0)
                {
                    if (transform.eulerAngles.y < 180)
                    {
                        dir.z *= -1;
                    }
                }
                if (dir.z > 0)
                {
                    if (transform.eulerAngles.y > 180)
                    {
                        dir.z *= -1;
                    }
                }
            }
            // The z borders use the same rule with yaw measured from +z: 90 to 270 faces -z, below
            // 90 or above 270 faces +z.
            if (transform.position.z > Map.size - 2)
            {
                if (dir.z < 0)
                {
                    if (transform.eulerAngles.y > 90 && dir.z < 0)
                    {
                        if (transform.eulerAngles.y < 270)
                        {
                            dir.z *= -1;
                        }
                    }
                }
                if (dir.z > 0 && transform.eulerAngles.y < 90 || (dir.z > 0 && transform.eulerAngles.y > 270))
                {
                    dir.z *= -1;
                }
            }
            if (transform.position.z < 2)
            {
                if (dir.z < 0 && transform.eulerAngles.y > 270 || (dir.z < 0 && transform.eulerAngles.y < 90))
                {
                    dir.z *= -1;
                }
                if (dir.z > 0)
                {
                    if (transform.eulerAngles.y < 270)
                    {
                        if (dir.z > 0 && transform.eulerAngles.y > 90)
                        {
                            dir.z *= -1;
                        }
                    }
                }
            }

            swimmingMotor.inputMoveDirection = transform.TransformDirection(dir);
        }
        else /*Zemné postavy*/
        {
            // Leaving water hands control back to the land motor.
            if (swimmingMotor.enabled)
            {
                swimmingMotor.enabled = false;
                movementMotor.enabled = true;
            }
            // Land speed is 0.3 * typ, so typ 0 stands still.
            dir = new Vector3(0, 0, 0.3f * typ);
            movementMotor.inputMoveDirection = transform.TransformDirection(dir);

            if (typ > 0)
            {
                // Step-up check every 15th frame when no jump is running: a thin box just ahead of
                // the collider, half a unit up, must find an obstacle on layer 29, and a second
                // box 1.5 higher must be free. The jump lasts 1.5 s below y 20.5 and 1 s above it.
                if (jump <= 0 && Time.frameCount % 15 == 0)
                {
                    Transform _t = movementMotor.character.transform;
                    Vector3 center = _t.position + transform.localRotation * Vector3.forward * (0.1f + _t.GetComponent<Collider>().bounds.size.z / 2) + _t.up * 0.5f;
                    if (Physics.CheckBox(center, new Vector3(0.25f, 0.25f, 0.1f), transform.localRotation, 1 << 29, QueryTriggerInteraction.Ignore))
                    {
                        if (!Physics.CheckBox(center + _t.up * 1.5f, new Vector3(0.25f, 0.25f, 0.1f), transform.localRotation, 1 << 29, QueryTriggerInteraction.Ignore))
                        {
                            if (transform.position.y < 20.5f)
                                jump = 1.5f;
                            else jump = 1f;
                            // On a boat only inputJump is pressed, without holding.
                            if (!isOnBoat)
                                movementMotor.holdingInputJump = true;
                            movementMotor.inputJump = true;
                        }
                    }
                }
            }
        }
        // Digging runs only on even frames for a moving enemy, so the timers advance by deltaTime
        // about every other frame; on odd frames the else branch releases kopem.
        if (typ > 0 && Time.frameCount % 2 == 0)
        {
            // Dig-down mode needs an existing target more than 0.5 below, typ 2, and squared
            // distance under 225, that is within 15 units.
            if (player[pId] && transform.position.y > player[pId].transform.position.y + 0.5f && typ == 2 && distance < 225)
            {
                cas2 += Time.deltaTime;
                cas = 0;
                Map myMap = Map.instance;
                // Probe cells: pos is ahead at own height, pos1 ahead one lower, pos2 directly
                // below, pos3 ahead one higher; all but pos2 are shifted sideways by odchylka.
                Vector3i pos = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(odchylka, 0, 1)));
                Vector3i pos1 = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(odchylka, -1, 1)));
                Vector3i pos2 = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(0, -1, 0)));
                Vector3i pos3 = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(odchylka, 1, 1)));
                // Stage 1, in the 0.5 to 0.55 window, clears pos. If kopem is taken, the timer is
                // pulled back by deltaTime so the stage is retried on the next even frame; after
                // an attempt, +0.05 moves it past the window. Example: 0.52 becomes 0.57, so the
                // stage does not repeat.
                if (cas2 > 0.5f && cas2 < 0.55f)
                {
                    if (kopem)
                        cas2 -= Time.deltaTime;
                    else
                    {
                        kopem = true;
                        DataBlock d = myMap.GetBlock(pos);
                        Block b = d.block;
                        // Only non-water blocks with minDamageNaVypadnutie at most 6 are cleared.
                        // Some kinds also clear one more cell: IDs 224 and 450 the cell below,
                        // doors and stone lamps the cell above, IDs 425 and 493 the cell along
                        // their direction, beds and coffee tables the cell opposite it.
                        if (b && b != voda.block && b.minDamageNaVypadnutie <= 6)
                        {
                            objAnim.Play(attackAnim);
                            if (b.blockID == 224 || b.blockID == 450)
                                MapBuilder.SetBlockAndRebuild(myMap, pos - Vector3i.up, prazdny);
                            else if (b.IsDoor() || b.IsStoneLamp())
                                MapBuilder.SetBlockAndRebuild(myMap, pos + Vector3i.up, prazdny);
                            else if (b.blockID == 425 || b.blockID == 493)
                                MapBuilder.SetBlockAndRebuild(myMap, pos + ToVector(d.direction), prazdny);
                            else if (b.IsBed() || b.IsCoffeeTable())
                                MapBuilder.SetBlockAndRebuild(myMap, pos - ToVector(d.direction), prazdny);
                            MapBuilder.SetBlockAndRebuild(myMap, pos, prazdny);
                            // Builder.CheckForAddingWater runs as a coroutine for each cleared
                            // cell.
                            StartCoroutine(buil.CheckForAddingWater(true, pos, myMap));
                        }
                        cas2 += 0.05f;
                    }
                }
                // Stage 2, in the 1 to 1.05 window, clears pos1, the cell ahead one level down, by
                // the same rules.
                if (cas2 > 1 && cas2 < 1.05f)
                {
                    if (kopem)
                        cas2 -= Time.deltaTime;
                    else
                    {
                        kopem = true;
                        DataBlock d = myMap.GetBlock(pos1);
                        Block b = d.block;
                        if (b && b != voda.block && b.minDamageNaVypadnutie <= 6)
                        {
                            objAnim.Play(attackAnim);
                            if (b.blockID == 224 || b.blockID == 450)
                                MapBuilder.SetBlockAndRebuild(myMap, pos1 - Vector3i.up, prazdny);
                            else if (b.IsDoor() || b.IsStoneLamp())
                                MapBuilder.SetBlockAndRebuild(myMap, pos1 + Vector3i.up, prazdny);
                            else if (b.blockID == 425 || b.blockID == 493)
                                MapBuilder.SetBlockAndRebuild(myMap, pos1 + ToVector(d.direction), prazdny);
                            else if (b.IsBed() || b.IsCoffeeTable())
                                MapBuilder.SetBlockAndRebuild(myMap, pos1 - ToVector(d.direction), prazdny);
                            MapBuilder.SetBlockAndRebuild(myMap, pos1, prazdny);
                            StartCoroutine(buil.CheckForAddingWater(true, pos1, myMap));
                        }
                        cas2 += 0.05f;
                    }
                }
                // Stage 3, from 1.5 on, clears pos2 below, or pos3 ahead and up when pos2 cannot
                // be cleared, then resets cas2 to 0 whether or not anything was removed.
                if (cas2 > 1.5f)
                {
                    if (kopem)
                        cas2 -= Time.deltaTime;
                    else
                    {
                        kopem = true;
                        DataBlock d1 = myMap.GetBlock(pos2);
                        Block b = d1.block;
                        DataBlock d2 = myMap.GetBlock(pos3);
                        Block b1 = d2.block;
                        if (b && b != voda.block && b.minDamageNaVypadnutie <= 6)
                        {
                            objAnim.Play(attackAnim);
                            if (b.blockID == 224 || b.blockID == 450)
                                MapBuilder.SetBlockAndRebuild(myMap, pos2 - Vector3i.up, prazdny);
                            else if (b.IsDoor() || b.IsStoneLamp())
                                MapBuilder.SetBlockAndRebuild(myMap, pos2 + Vector3i.up, prazdny);
                            else if (b.blockID == 425 || b.blockID == 493)
                                MapBuilder.SetBlockAndRebuild(myMap, pos2 + ToVector(d1.direction), prazdny);
                            else if (b.IsBed() || b.IsCoffeeTable())
                                MapBuilder.SetBlockAndRebuild(myMap, pos2 - ToVector(d1.direction), prazdny);
                            MapBuilder.SetBlockAndRebuild(myMap, pos2, prazdny);
                            StartCoroutine(buil.CheckForAddingWater(true, pos2, myMap));
                        }   
                        else if (b1 && b1 != voda.block && b1.minDamageNaVypadnutie <= 6)
                        {
                            objAnim.Play(attackAnim);
                            if (b1.blockID == 224 || b1.blockID == 450)
                                MapBuilder.SetBlockAndRebuild(myMap, pos3 - Vector3i.up, prazdny);
                            else if (b1.IsDoor() || b1.IsStoneLamp())
                                MapBuilder.SetBlockAndRebuild(myMap, pos3 + Vector3i.up, prazdny);
                            else if (b1.blockID == 425 || b1.blockID == 493)
                                MapBuilder.SetBlockAndRebuild(myMap, pos3 + ToVector(d2.direction), prazdny);
                            else if (b1.IsBed() || b1.IsCoffeeTable())
                                MapBuilder.SetBlockAndRebuild(myMap, pos3 - ToVector(d2.direction), prazdny);
                            MapBuilder.SetBlockAndRebuild(myMap, pos3, prazdny);
                            StartCoroutine(buil.CheckForAddingWater(true, pos3, myMap));
                        }
                        cas2 = 0;
                    }
                }
            }
            else
            {
                // Otherwise two forward rays of length 1, half a unit below and above the
                // transform, look for a wall.
                Vector3 vpred = transform.TransformDirection(Vector3.forward);
                Ray pred = new Ray(transform.position - Vector3.up * 0.5f, vpred);
                Ray pred2 = new Ray(transform.position + Vector3.up * 0.5f, vpred);
                Map myMap = Map.instance;
                Vector3i pos, pos1, pos2, pos3;
                // A hit by the low ray advances cas and resets cas2.
                if (MapRayIntersection.Raycast(myMap, pred, 1f, out zmazblock, out prevPos))
                {
                    cas += Time.deltaTime;
                    cas2 = 0;
                    // Tunnel cells: ahead at own height (pos), one up (pos1), two up (pos2), and
                    // two above the enemy itself (pos3).
                    pos = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(odchylka, 0, 1)));
                    pos1 = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(odchylka, 1, 1)));
                    pos2 = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(odchylka, 2, 1)));
                    pos3 = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(0, 2, 0)));
                    // If any cell above, ahead or overhead is occupied and typ is 2, the staged
                    // tunnel runs: pos1 at 0.5, pos at 1, pos2 at 1.5 and pos3 after 2, each with
                    // the same window and kopem retry as the dig-down stages.
                    if ((myMap.GetBlock(pos1).block || myMap.GetBlock(pos2).block || myMap.GetBlock(pos3).block) && typ == 2)
                    {
                        if (cas > 0.5f && cas < 0.55f)
                        {
                            if (kopem)
                                cas -= Time.deltaTime;
                            else
                            {
                                kopem = true;
                                DataBlock d = myMap.GetBlock(pos1);
                                Block b = d.block;
                                if (b && b != voda.block && b.minDamageNaVypadnutie <= 6)
                                {
                                    objAnim.Play(attackAnim);
                                    if (b.blockID == 224 || b.blockID == 450)
                                        MapBuilder.SetBlockAndRebuild(myMap, pos1 - Vector3i.up, prazdny);
                                    else if (b.IsDoor() || b.IsStoneLamp())
                                        MapBuilder.SetBlockAndRebuild(myMap, pos1 + Vector3i.up, prazdny);
                                    else if (b.blockID == 425 || b.blockID == 493)
                                        MapBuilder.SetBlockAndRebuild(myMap, pos1 + ToVector(d.direction), prazdny);
                                    else if (b.IsBed() || b.IsCoffeeTable())
                                        MapBuilder.SetBlockAndRebuild(myMap, pos1 - ToVector(d.direction), prazdny);
                                    MapBuilder.SetBlockAndRebuild(myMap, pos1, prazdny);
                                    StartCoroutine(buil.CheckForAddingWater(true, pos1, myMap));
                                    // A wood block whose name lacks Limeberry spawns a leafCutter,
                                    // given the cleared cell and the block name up to its first
                                    // space.
                                    if (b.IsWood() && !b.name.Contains("Limeberry"))
                                    {
                                        GameObject gg = Instantiate(leafCutter);
                                        gg.GetComponentInChildren<LeafCutter>().pos = pos1;
                                        gg.GetComponentInChildren<LeafCutter>().tree = b.name.Substring(0, b.name.IndexOf(' '));
                                    }
                                }

                                cas += 0.05f;
                            }
                        }
                        if (cas > 1 && cas < 1.05f)
                        {
                            if (kopem)
                                cas -= Time.deltaTime;
                            else
                            {
                                kopem = true;
                                DataBlock d = myMap.GetBlock(pos);
                                Block b = d.block;
                                // This stage only clears while the swimming motor is active.
                                if (swimmingMotor.enabled && b && b != voda.block && b.minDamageNaVypadnutie <= 6)
                                {
                                    objAnim.Play(attackAnim);
                                    if (b.blockID == 224 || b.blockID == 450)
                                        MapBuilder.SetBlockAndRebuild(myMap, pos - Vector3i.up, prazdny);
                                    else if (b.IsDoor() || b.IsStoneLamp())
                                        MapBuilder.SetBlockAndRebuild(myMap, pos + Vector3i.up, prazdny);
                                    else if (b.blockID == 425 || b.blockID == 493)
                                        MapBuilder.SetBlockAndRebuild(myMap, pos + ToVector(d.direction), prazdny);
                                    else if (b.IsBed() || b.IsCoffeeTable())
                                        MapBuilder.SetBlockAndRebuild(myMap, pos - ToVector(d.direction), prazdny);
                                    MapBuilder.SetBlockAndRebuild(myMap, pos, prazdny);
                                    StartCoroutine(buil.CheckForAddingWater(true, pos, myMap));
                                    if (b.IsWood() && !b.name.Contains("Limeberry"))
                                    {
                                        GameObject gg = Instantiate(leafCutter);
                                        gg.GetComponentInChildren<LeafCutter>().pos = pos;
                                        gg.GetComponentInChildren<LeafCutter>().tree = b.name.Substring(0, b.name.IndexOf(' '));
                                    }
                                }

                                cas += 0.05f;
                            }
                        }
                        if (cas > 1.5f && cas < 1.55f)
                        {
                            if (kopem)
                                cas -= Time.deltaTime;
                            else
                            {
                                kopem = true;
                                DataBlock d = myMap.GetBlock(pos2);
                                Block b = d.block;
                                if (b && b != voda.block && b.minDamageNaVypadnutie <= 6)
                                {
                                    objAnim.Play(attackAnim);
                                    if (b.blockID == 224 || b.blockID == 450)
                                        MapBuilder.SetBlockAndRebuild(myMap, pos2 - Vector3i.up, prazdny);
                                    else if (b.IsDoor() || b.IsStoneLamp())
                                        MapBuilder.SetBlockAndRebuild(myMap, pos2 + Vector3i.up, prazdny);
                                    else if (b.blockID == 425 || b.blockID == 493)
                                        MapBuilder.SetBlockAndRebuild(myMap, pos2 + ToVector(d.direction), prazdny);
                                    else if (b.IsBed() || b.IsCoffeeTable())
                                        MapBuilder.SetBlockAndRebuild(myMap, pos2 - ToVector(d.direction), prazdny);
                                    MapBuilder.SetBlockAndRebuild(myMap, pos2, prazdny);  
                                    StartCoroutine(buil.CheckForAddingWater(true, pos2, myMap));
                                    if (b.IsWood() && !b.name.Contains("Limeberry"))
                                    {
                                        GameObject gg = Instantiate(leafCutter);
                                        gg.GetComponentInChildren<LeafCutter>().pos = pos2;
                                        gg.GetComponentInChildren<LeafCutter>().tree = b.name.Substring(0, b.name.IndexOf(' '));
                                    }
                                }
                                cas += 0.05f;
                            }
                        }
                        // The final stage clears pos3 and resets cas whether or not a block was
                        // removed.
                        if (cas > 2)
                        {
                            if (kopem)
                                cas -= Time.deltaTime;
                            else
                            {
                                kopem = true;
                                DataBlock d = myMap.GetBlock(pos3);
                                Block b = d.block;
                                if (b && b != voda.block && b.minDamageNaVypadnutie <= 6)
                                {
                                    objAnim.Play(attackAnim);
                                    if (b.blockID == 224 || b.blockID == 450)
                                        MapBuilder.SetBlockAndRebuild(myMap, pos3 - Vector3i.up, prazdny);
                                    else if (b.IsDoor() || b.IsStoneLamp())
                                        MapBuilder.SetBlockAndRebuild(myMap, pos3 + Vector3i.up, prazdny);
                                    else if (b.blockID == 425 || b.blockID == 493)
                                        MapBuilder.SetBlockAndRebuild(myMap, pos3 + ToVector(d.direction), prazdny);
                                    else if (b.IsBed() || b.IsCoffeeTable())
                                        MapBuilder.SetBlockAndRebuild(myMap, pos3 - ToVector(d.direction), prazdny);
                                    MapBuilder.SetBlockAndRebuild(myMap, pos3, prazdny);
                                    StartCoroutine(buil.CheckForAddingWater(true, pos3, myMap));
                                    if (b.IsWood() && !b.name.Contains("Limeberry"))
                                    {
                                        GameObject gg = Instantiate(leafCutter);
                                        gg.GetComponentInChildren<LeafCutter>().pos = pos3;
                                        gg.GetComponentInChildren<LeafCutter>().tree = b.name.Substring(0, b.name.IndexOf(' '));
                                    }
                                }
                                cas = 0;
                            }
                        }
                    }
                    else
                    {
                        // With nothing above, the enemy jumps the wall instead. odchylka toggles:
                        // from 0 it becomes ±1 at random only at a diagonal yaw (30–60, 120–150,
                        // 210–240, 300–330), and any nonzero value returns to 0. Example: yaw 45
                        // and odchylka 0 give 1 or -1.
                        if (odchylka == 0)
                        {
                            if (((transform.eulerAngles.y > 30 && transform.eulerAngles.y < 60) || (transform.eulerAngles.y > 120 && transform.eulerAngles.y < 150) || (transform.eulerAngles.y > 210 && transform.eulerAngles.y < 240) || (transform.eulerAngles.y > 300 && transform.eulerAngles.y < 330)))
                                odchylka = Random.Range(0, 2) == 0 ? 1 : -1;
                            else odchylka = 0;
                        }
                        else odchylka = 0;
                        // A jump of 2 keeps inputJump pressed for two seconds.
                        movementMotor.inputJump = true;
                        jump = 2;
                    }
                }
                else if (MapRayIntersection.Raycast(myMap, pred2, 1f, out zmazblock, out prevPos))
                {
                    // Only the upper ray hit: the block above the hit cell is cleared at once,
                    // without a timer or kopem, if its minDamageNaVypadnutie is at most 1 and its
                    // name lacks Spawn Block. The extra-cell offsets match the staged digging but
                    // are taken relative to that cell.
                    DataBlock d = myMap.GetBlock(zmazblock + Vector3i.up);
                    Block b = d.block;
                    if (b && b.minDamageNaVypadnutie <= 1 && !b.name.Contains("Spawn Block"))
                    {
                        objAnim.Play(attackAnim);
                        if (b.blockID == 224 || b.blockID == 450)
                            MapBuilder.SetBlockAndRebuild(myMap, zmazblock, prazdny);
                        else if (b.IsDoor() || b.IsStoneLamp())
                            MapBuilder.SetBlockAndRebuild(myMap, zmazblock + Vector3i.up * 2, prazdny);
                        else if (b.blockID == 425 || b.blockID == 493)
                            MapBuilder.SetBlockAndRebuild(myMap, zmazblock + Vector3i.up + ToVector(d.direction), prazdny);
                        else if (b.IsBed() || b.IsCoffeeTable())
                            MapBuilder.SetBlockAndRebuild(myMap, zmazblock + Vector3i.up - ToVector(d.direction), prazdny);
                        MapBuilder.SetBlockAndRebuild(myMap, zmazblock + Vector3i.up, prazdny);
                        StartCoroutine(buil.CheckForAddingWater(true, zmazblock + Vector3i.up, myMap));
                    }
                }
            }
            // The run animation restarts whenever run, hit and attack are all idle.
            if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim) && !objAnim.IsPlaying(attackAnim))
                objAnim.Play(runAnim);
        }
        else if (Time.frameCount % 2 == 1 && kopem) 
            kopem = false;
        // Every 30 frames a trapped typ-0 enemy takes 1 damage; -1 counts as non-zero for the
        // alarms but earns no kill credit.
        if (typ == 0 && pasca && Time.frameCount % 30 == 0)
        {
            // -1 marks trap damage. It re-enters the trap branch of Hit, so pascaPos is kept and
            // restored around the tick.
            Vector3 trapSpot = pascaPos;
            Hit(1, -1);
            pascaPos = trapSpot;
            // The squared limit 1.5 means about 1.22 units; once pushed that far from pascaPos,
            // the enemy leaves the trap with typ 2.
            if (Vector3.SqrMagnitude(transform.position - pascaPos) > 1.5f)
            {
                pasca = false;
                typ = 2;
            }
        }
        // While wandering, a new turn rate between -2 and 2 degrees is chosen every 0.5 to 1.5 s
        // and applied each frame.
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
        // The attack animation's length spaces out the hits, since a new one starts only when it
        // is not playing.
        if (dohraca && typ != 0)
        {
            if (!objAnim.IsPlaying(attackAnim))
            {
                
                Sound.Play(Sound.clip[sfxAttack[Random.Range(0, 2)]], soundSourceParent, 15);
                objAnim.Play(attackAnim);
                
                // A target in slot 2 not tagged Player is treated as the pet: it takes damage / 10
                // through PetAI.Hit and the pet attacks back. Otherwise the player loses the full
                // damage and, with petUpgrade 1, the pet joins in.
                if (player[pId] && pId == 2 && player[2].transform.tag != "Player")
                {
                    FindObjectOfType<PetAI>().Hit(Inventory.petId, player[pId], damage / 10, transform.position, 0);
                    pet.Attack(gameObject, true);
                }
                else if (player[pId])
                {
                    if (Inventory.petUpgrade == 1)
                    {
                        pet.Attack(gameObject, false);
                    }
                    player[pId].GetComponent<Stats>().HPMinus(damage, transform.position);
                }
            }

        }
        // jump counts down and releases inputJump when it expires.
        if (jump > 0)
        {
            jump -= Time.deltaTime;
            if (jump <= 0 && movementMotor.inputJump)
                movementMotor.inputJump = false;
        }
        // The ambient timer runs faster when the main player is near, at rate 1.01 minus
        // InverseLerp(1, 400, squared distance): 1.01 within 1 unit, 0.51 at squared distance
        // 200.5, 0.01 at 20 units or more. On expiry it plays a random clip from sfxAngry or sfx
        // and restarts at 7 to 10 s.
        if (utok ? sfxAngry.Length > 0 : sfx.Length > 0)
        {
            if (sfxTimer > 0)
                sfxTimer -= Time.deltaTime * (1.01f - Mathf.InverseLerp(1, 400, skuaredDistance));
            else
            {
                sfxTimer = Random.Range(7f, 10f);
                Sound.Play(Sound.clip[utok ? sfxAngry[Random.Range(0, sfxAngry.Length)] : sfx[Random.Range(0, sfx.Length)]], soundSourceParent, 15);
            }

        }
    }

    /// <summary>
    /// UpdateBoat does nothing; boarding state is only the isOnBoat flag set by SetBoat and
    /// UnsetBoat.
    /// </summary>
    public void UpdateBoat(params object[] parameters) { }

    public void SetBoat()
    {
        isOnBoat = true;
    }

    public void UnsetBoat()
    {
        isOnBoat = false;
    }

    /// <summary>
    /// Identity members report a non-player, non-pet that may board boats and is not in AI drive
    /// mode.
    /// </summary>
    public Transform myTransform => transform;

    public GameObject myGameobject => gameObject;

    public bool CaneGoOnBoat => true;

    public bool IsPlayer => false;

    public bool IsPet => false;

    public bool AIDriveMode => false;

    /// <summary>
    /// Damage from a source at enemy: lowers HP, presses jump for a short hop that EndOfHit
    /// releases after 0.15 s, and raises the island's alarm for any player value other than 0.
    /// </summary>
    public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP -= damage;
        movementMotor.inputJump = true;
        if (island == 24) /*Akcia s dedinom*/
        {
            if (!VillagerOAI.utok && player != 0)
                VillagerOAI.utok = true;
        }
        else if (island == 18 || island == 42) /*MotorovyTraderAI*/
        {
            if (!TraderAI18.Utok && player != 0)
            {
                // On islands 18 and 42 the alarm waits while ShowHint(38) returns true, unless
                // this hit is lethal; once raised, hint 31 is shown.
                if (HP <= 0 || !hint_manager.ShowHint(38))
                {
                    TraderAI18.Utok = true;
                    hint_manager.ShowHint(31);
                }
            }
        }
        else if (!TraderAI16.Utok && player != 0)
        {
            // Other islands follow the same rule with hint 33 and no follow-up hint.
            if (HP <= 0 || !hint_manager.ShowHint(33))
                TraderAI16.Utok = true;
        }
        objAnim.Play(hitAnim);
        // player -1 is trap damage: the enemy stops, remembers where it was caught, and gets mass
        // 100000 so physics barely moves it.
        if (player == -1)
        {
            pasca = true;
            typ = 0;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000;
        }

        // Death runs once, guarded by kaput; only player numbers above 0 count as a kill and give
        // 45 experience.
        if (HP <= 0 && kaput == false)
        {
            if (player > 0) /*zabil hráč*/
            {
                statistika.OnKill("villager");
                lvl.AddExp(45);
            }
            print(transform.name + " kaput");
            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            kaput = true;
            //play animation of destroy
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }


            // An enemy on a boat is reported to BoatColliderManager and unparented before the
            // ragdoll takes over.
            if (isOnBoat)
            {
                BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
            }

            StartCoroutine(EndOfHit(0.15f));
            // A positive radius uses an explosion. Otherwise the push is the horizontal direction
            // from enemy to this, plus 1 upward. Example: this at x 5, enemy at x 2, same z:
            // direction (1, 0) gives force * (1, 1, 0).
            if (radius > 0)
            {
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
            }
            else
            {
                Vector2 pos2 = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 sila = new Vector3(pos2.x, 1, pos2.y);
                ragdollControl.TurnOnWithForce(sila * force);
            }
            StartCoroutine(ReSpawn());
        }
        else
        {
            // This path also runs for hits after kaput is set; hit sounds play only for positive
            // player numbers.
            if (sfxHit.Length > 0 && player > 0)
                Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

            StartCoroutine(EndOfHit(0.15f));
        }
    }

    /// <summary>
    /// Forces death without alarms, trap handling or kill credit; the death path matches Hit and
    /// likewise runs only once.
    /// </summary>
    public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP = 0;
        movementMotor.inputJump = true;
        objAnim.Play(hitAnim);

        if (kaput == false)
        {
            print(transform.name + " kaput");
            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            kaput = true;
            //play animation of destroy
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }


            if (isOnBoat)
            {
                BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
            }

            StartCoroutine(EndOfHit(0.15f));
            if (radius > 0)
            {
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
            }
            else
            {
                Vector2 pos2 = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 sila = new Vector3(pos2.x, 1, pos2.y);
                ragdollControl.TurnOnWithForce(sila * force);
            }
            StartCoroutine(ReSpawn());
        }
    }

    /// <summary>
    /// Same flow as the force overload, but death calls ragdollControl.TurnOn with no push. Here it
    /// is called from Awake with player 0, from the typ-0 cell check with player 1, and from trap
    /// ticks with -1.
    /// </summary>
    public void Hit(float damage, int player)
    {
        HP -= damage;
        movementMotor.inputJump = true;
        if (island == 24) /*Akcia s dedinom*/
        {
            if (!VillagerOAI.utok && player != 0)
                VillagerOAI.utok = true;
        }
        else if (island == 18 || island == 42) /*MotorovyTraderAI*/
        {
            if (!TraderAI18.Utok && player != 0)
            {
                if (HP <= 0 || !hint_manager.ShowHint(38))
                {
                    TraderAI18.Utok = true;
                    hint_manager.ShowHint(31);
                }
            }
        }
        else if (!TraderAI16.Utok && player != 0)
        {
            if (HP <= 0 || !hint_manager.ShowHint(33))
                TraderAI16.Utok = true;
        }
        objAnim.Play(hitAnim);
        if (player == -1)
        {
            pasca = true;
            typ = 0;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000;
        }
        if (HP <= 0 && kaput == false)
        {
            if (player > 0) /*zabil hráč*/
            {
                statistika.OnKill("villager");
                lvl.AddExp(45);
            }
            print(transform.name + " kaput");
            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            kaput = true;
            //play animation of destroy
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }


            if (isOnBoat)
            {
                BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
            }

            StartCoroutine(EndOfHit(0.15f));
            ragdollControl.TurnOn();
            StartCoroutine(ReSpawn());
        }
        else
        {
            if (sfxHit.Length > 0 && player > 0)
                Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

            StartCoroutine(EndOfHit(0.15f));
        }
    }

    /// <summary>
    /// Only above y 19.2: casts 1 unit horizontally along the move direction at y 20.5 against the
    /// boat layer mask. A hit on layer 29 starts a 1.5 s jump out of the water and sets
    /// autojumpwater to 30 frames so the water branch does not cancel it; returns whether it
    /// jumped.
    /// </summary>
    bool JumpOnBoat(Vector3 moveDirection)
    {
        if (transform.position.y > 19.2f)
        {
            Ray ray = new Ray(new Vector3(transform.position.x, 20.5f, transform.position.z), new Vector3(moveDirection.x, 0, moveDirection.z).normalized);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1f, CharacterInputController.instance.boatLayerMask))
            {
                if (hit.transform.gameObject.layer == 29)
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
    /// After time seconds it releases inputJump, including any jump that movement pressed in the
    /// meantime.
    /// </summary>
    private IEnumerator EndOfHit(float time)
    {
        yield return new WaitForSeconds(time);
        movementMotor.inputJump = false;
    }

    /// <summary>
    /// Drops loot, then destroys the enemy once the ragdoll allows it.
    /// </summary>
    private IEnumerator ReSpawn()
    {
        // In survival with items, a drop happens half the time (Random.Range(0, 2) is 0 or 1). It
        // spawns at the cell floor, plus 0.25, 0.5 or 0.75 in x and z and 0.25 up.
        if (GameManager.survival && Random.Range(0, 2) == 0 && item.Length > 0)
        {
            int i = Random.Range(0, item.Length);
            GameObject _cube = Instantiate(_smallCube, (Vector3)Vector3i.Floor(transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0));
            SmallCubeCollision _cCol = _cube.GetComponent<SmallCubeCollision>();
            _cCol.block = item[i];
            // ibaBuranie items get hp of 0.25 to 0.75 times the block's hp; others a count of 1 to
            // 4, since the int upper bound is exclusive.
            if (item[i].ibaBuranie)
                _cCol.hp = item[i].hp * (float)Random.Range(0.25f, 0.75f);
            else _cCol.count = Random.Range(1, 5);
            // In single player, with Inventory.opica set, petId not 1 and petUpgrade 0, the drop
            // is handed to inv.PetZaBananom with the current petId.
            if (!GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
                inv.PetZaBananom(Inventory.petId, _cube);
        }
        // Waits frame by frame until the ragdoll reports CaneDestroy.
        do
        {
            yield return 0;
        } while (!ragdollControl.CaneDestroy());
        // With a material animation, the object is destroyed after the disappear clip's length;
        // otherwise it is destroyed at once.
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
    /// Setting it true makes Update return early and blocks death processing in the hit methods.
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

    /// <summary>
    /// Setting it alone changes neither typ nor pascaPos; the trap tick in Update also needs typ 0
    /// and uses whatever pascaPos holds.
    /// </summary>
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

    /// <summary>
    /// Maps the four horizontal BlockDirection values to unit cells; any other value gives zero, so
    /// the extra clear then hits the block's own cell.
    /// </summary>
    static Vector3i ToVector(BlockDirection dir)
    {
        if (dir == BlockDirection.LEFT)
            return Vector3i.left;
        if (dir == BlockDirection.RIGHT)
            return Vector3i.right;
        if (dir == BlockDirection.BACKWARD)
            return Vector3i.back;
        if (dir == BlockDirection.FORWARD)
            return Vector3i.forward;
        return Vector3i.zero;
    }
}
