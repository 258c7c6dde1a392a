/*
 * Runs a hostile mob that, each frame, measures squared distance to the nearest of up to three
 * target objects, moves with either a walking or a swimming motor, and digs map blocks in its way
 * or beneath it on timed steps. The mode value typ drives most of this: 0 stops forward movement,
 * 1 wanders with random turns, 2 charges and digs, and it also scales move speed. Hit, KillOnHit
 * and JumpOnBoat change that state from outside Update. A death turns on the ragdoll and starts
 * ReSpawn, which may drop an item and then destroys the object. The static kopem flag is shared by
 * all instances, so the timed digs of different builders take turns on even frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The read-only properties near the end give fixed answers: it can ride a boat and is neither
/// player nor pet nor in AI drive mode.
/// </summary>
public class EnemyBuilderAI : MonoBehaviour , IDamegable , IBotable {

    /// <summary>
    /// Lowered by the Hit overloads; the first hit that finds it at or below zero starts the death
    /// steps.
    /// </summary>
    public float HP;
    /// <summary>
    /// A player's Stats lose the full value; a pet target gets damage / 10 with integer division,
    /// so 25 becomes 2.
    /// </summary>
    public int damage;
    /// <summary>
    /// Counts down to the next ambient sound; it starts at 5–10 seconds and later resets to 7–10.
    /// </summary>
    float sfxTimer;
    /// <summary>
    /// Filled by MapRayIntersection.Raycast with the hit cell; the upper-ray path clears the cell
    /// one above it.
    /// </summary>
    Vector3i zmazblock;
    /// <summary>
    /// Static, so one builder switching to attack marks all of them, and each Awake clears it
    /// again; Update reads it to keep typ at 2 and to pick the angry sounds.
    /// </summary>
    public static bool utok;
    /// <summary>
    /// When true and typ is not 0, Update starts a melee attack whenever the attack animation is
    /// not already playing; this class only ever sets it false.
    /// </summary>
    public bool dohraca;
    /// <summary>
    /// Slot 0 is the first or only player, slot 1 the object named Player2, slot 2 the object
    /// tagged mojaOpica, later refreshed from Inventory.mojaOpica; any slot may be null.
    /// </summary>
    GameObject[] player;
    /// <summary>
    /// Index into player of the current target, chosen each frame by comparing the two squared
    /// distances.
    /// </summary>
    public int pId = 0;
    /// <summary>
    /// Squared distance, not units: the dig-down check compares it with 15*15.
    /// </summary>
    public float distance = 0;
    CharacterMotor movementMotor;
    CharacterMotorSwimming swimmingMotor;
    Vector3i prevPos;
    /// <summary>
    /// Sideways offset of -1, 0 or 1 in local x, added to the front cells that the digging probes.
    /// </summary>
    int odchylka = 0;
    /// <summary>
    /// Static gate shared by all builders: the first instance to dig on an even frame sets it, the
    /// others skip their dig that frame, and any instance clears it on the next odd frame.
    /// </summary>
    public static bool kopem;
    public GameObject leafCutter;
	/// <summary>
	/// Supplies CheckForAddingWater, started as a coroutine after every cleared cell.
	/// </summary>
	Builder buil;
	PetAI pet;
	/// <summary>
	/// 0 stops forward movement (set by Hit with player -1), 1 wanders, 2 chases and digs; speed is
	/// 0.3 * typ on land and 0.5 * typ in water.
	/// </summary>
	internal int typ = 0;
	/// <summary>
	/// Default DataBlock written into each cell that a dig clears.
	/// </summary>
	DataBlock prazdny = new DataBlock();
    /// <summary>
    /// Seconds left in the current wander turn; angle is the yaw step applied on each frame of that
    /// turn.
    /// </summary>
    float time = 0f;
    float angle;
    /// <summary>
    /// Timer for the forward-digging sequence; cas2 times the downward sequence, and each path
    /// zeroes the other's timer.
    /// </summary>
    float cas = 0;
    public float cas2 = 0;
    /// <summary>
    /// Seconds to keep inputJump set; Update counts it down and clears inputJump at zero, and the
    /// auto-step check only runs while it is not positive.
    /// </summary>
    float jump = 0;
    /// <summary>
    /// Built from the block named "Water" so that digging can skip that block type.
    /// </summary>
    DataBlock voda;
	public RagdollControl ragdollControl;
	public Animation materialAnimation;
    /// <summary>
    /// Drop table for ReSpawn; one entry is picked at random.
    /// </summary>
    public Block[] item;
    public GameObject _smallCube;
    public GameObject objWithAnim;
    public GameObject[] objWithMat;
    public GameObject soundSourceParent;
    /// <summary>
    /// Indices into Sound.clip for idle and pain sounds; an empty array turns that sound off.
    /// </summary>
    public int[] sfx, sfxHit;
    /// <summary>
    /// Fixed indices into Sound.clip, used in place of sfx while utok is set.
    /// </summary>
    private int[] sfxAngry = new int[] { 105 , 106 , 107 , 108 , 259};
    /// <summary>
    /// Holds exactly two entries to match Random.Range(0, 2) in the attack code, which returns 0 or
    /// 1.
    /// </summary>
    private int[] sfxAttack = new int[] { 4, 273 };
    /// <summary>
    /// -1 means no death sound.
    /// </summary>
    public int sfxDie = -1;

    [HideInInspector]
    public string runAnim = "run";
    [HideInInspector]
    public string hitAnim = "hit";
    [HideInInspector]
    public string attackAnim = "attack";
    /// <summary>
    /// Run only starts when none of the run, hit or attack clips is playing on this component, so
    /// hit and attack are never cut short by it.
    /// </summary>
    Animation objAnim;
    Statistika statistika;
    Inventory inv;
    VillagerGenerator villageGen;
    Level lvl;

    /// <summary>
    /// Set once on death; Update returns early, and later hits skip the death steps.
    /// </summary>
    public bool kaput = false;
    public int id;
	public bool isOnBoat = false;
	/// <summary>
	/// Frame countdown set to 30 by JumpOnBoat; while it is positive the swim branch is skipped so
	/// the walking motor carries out the jump.
	/// </summary>
	int autojumpwater = 0;
    /// <summary>
    /// Set by Hit with player -1; together with typ 0, Update then deals 1 damage every 30th frame
    /// until the body moves away.
    /// </summary>
    public bool pasca = false;
    /// <summary>
    /// Position recorded when pasca is set, used as the reference for the move-away check.
    /// </summary>
    public Vector3 pascaPos;
	/// <summary>
	/// Caches singletons and scene objects; slot 0 is looked up by a different name when
	/// GameManager.mpl is set. Update relies on objAnim, both motors and pet being assigned here.
	/// </summary>
	void Awake () {
        pasca = false;
		sfxTimer = Random.Range(5f, 10f);
		utok = false;
		buil = FindObjectOfType<Builder>();
		player = new GameObject[3];
		player [0] = GameObject.Find (GameManager.mpl ?"Player1": "Player");
		player [1] = GameObject.Find ("Player2");
        player[2] = GameObject.FindGameObjectWithTag("mojaOpica");
        dohraca = false;
		prazdny = new DataBlock ();
		voda = new DataBlock (BlockSet.instance.FindBlock ("Water"));
		movementMotor = GetComponent<CharacterMotor>();
		swimmingMotor = GetComponent<CharacterMotorSwimming>();
		pet = FindObjectOfType<PetAI> ();
        objAnim = objWithAnim.GetComponent<Animation>();
        statistika = Statistika.instance;
        lvl = Level.instance;
        inv = Inventory.instance;
        villageGen = VillagerGenerator.instance;
        // A builder spawned outside the map is killed at once, after objAnim is assigned above.
        if (transform.position.x > Map.size || transform.position.x < 0f || transform.position.z > Map.size || transform.position.z < 0f)
            Hit(EnemyGenerator.deadHP, 0);
    }
	
	void Update () {
		// Nothing runs while the map is generating, while paused or not playing, or after death.
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
			return;
		if (kaput)
			return;
        // One tick per frame, so a boat jump keeps swimming off for 30 frames.
        if(autojumpwater > 0)
        {
            autojumpwater -= 1;
        }
        

		float dist1 = Vector3.SqrMagnitude (player [0].transform.position - transform.position);
        // In multiplayer dist2 is the distance to player 2; otherwise it is the distance to slot 2
        // only when that slot is set, Inventory.mojaOpica exists and petId is neither 1 nor 4, and
        // float.MaxValue otherwise. Example: single player, petId 3, dist1 25 and dist2 9 give
        // distance 9 and pId 2; a tie also picks the second target.
        float dist2 = GameManager.mpl ? Vector3.SqrMagnitude(player[1].transform.position - transform.position) : (player[2] != null && Inventory.mojaOpica && (Inventory.petId != 1 && Inventory.petId != 4) ? Vector3.SqrMagnitude(player[2].transform.position - transform.position) : GameManager.mpl ? float.MaxValue : float.MaxValue);
		distance = Mathf.Min (dist1, dist2);
        pId = dist1 < dist2 ? 0 : (GameManager.mpl ? 1 : 2);
        // Slot 2 is refreshed after the distances, so a newly set pet is first measured on the
        // next frame.
        if (Inventory.mojaOpica != null) {
			player [2] = Inventory.mojaOpica;
		} else if(player[2] != null)
        {
            player[2] = null;
        }
		// Unless pasca is set, typ follows VillagerAI.Utok: seeing it sets the shared utok and typ
		// 2, and while utok is false a typ of 2 falls back to 1, so the typ 2 set by Hit lasts
		// only until the next Update.
		if (!pasca) {
			if (typ != 2 && VillagerAI.Utok) {
				utok = true;
				typ = 2;
			} else if (!utok && typ == 2) {
				typ = 1;
			}
		}
            
		Vector3 smer;
		// Swim branch: in water, not on a boat and outside a boat-jump countdown; the motor swap
		// happens only on entry.
		if (swimmingMotor.IsInWater() && !isOnBoat && autojumpwater <= 0) {
            if (!swimmingMotor.enabled)
            {
                swimmingMotor.inputEmersion = true;
                swimmingMotor.enabled = true;
                movementMotor.enabled = false;
            }
            smer = new Vector3(0, 0, 0.5f * typ);
            if (typ != 0 && !objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim) && !objAnim.IsPlaying(attackAnim))
                objAnim.Play(runAnim);
            // Every 15th frame tries JumpOnBoat; when it succeeds, the overhead obstacle check is
            // skipped for that frame.
            if (Time.frameCount % 15 == 0 && JumpOnBoat(transform.TransformDirection(smer)))
            {
                
            }
            else
            {
                Collider col = GetComponent<Collider>();
                if (col)
                {
                    // If the collider's top is below height 20.7, a box from the body up to height
                    // 21 is tested on layer 29; a hit reverses the direction and sets
                    // inputEmersion. Example: y 19 gives a box centred at 20 with half height 1,
                    // spanning 19 to 21.
                    if (col.bounds.center.y + col.bounds.size.y / 2f < 20.7f)
                    {
                        if (Physics.CheckBox(transform.position + Vector3.up * (21f - transform.position.y) / 2f, new Vector3(col.bounds.size.x / 2f, (21f - transform.position.y) / 2f, col.bounds.size.z / 2f), transform.rotation, 1 << 29))
                        {
                            smer *= -1f;
                            swimmingMotor.inputEmersion = true;
                        }
                    }
                }
                
            }

            
            // Within 2 units of a map edge, any move whose world direction points outward is
            // reversed, judged from yaw: forward has +x for yaw below 180 and +z for yaw below 90
            // or above 270. Example: x = Map.size - 1, yaw 90 and smer.z 0.5 move toward +x, so
            // smer.z flips to -0.5.
            if (transform.position.x > Map.size - 2)
            {
                if(smer.z < 0f)
                {
                    if (transform.eulerAngles.y > 180f)
                    {
                        smer.z = -smer.z;
                    }
                }
                if (smer.z > 0f)
                {
                    if (transform.eulerAngles.y < 180f)
                    {
                        smer.z = -smer.z;
                    }
                }
            }
            // Mirror of the check above for the low x edge: a move toward -x is reversed.
            if (transform.position.x < 2)
            {
                if (smer.z < 0f)
                {
                    if (transform.eulerAngles.y < 180f)
                    {
                        smer.z = -smer.z;
                    }
                }
                if (smer.z > 0f)
                {
                    if (transform.eulerAngles.y > 180f)
                    {
                        smer.z = -smer.z;
                    }
                }
            }
            // The z edges use the same rule with the +z half of the yaw circle, below 90 or above
            // 270.
            if(transform.position.z > Map.size - 2)
            {
                if(smer.z < 0f)
                {
                    if(transform.eulerAngles.y > 90f && smer.z < 0f)
                    {
                        if (transform.eulerAngles.y < 270f)
                        {
                            smer.z = -smer.z;
                        }
                    }
                }
                if ((smer.z > 0f && transform.eulerAngles.y < 90f)|| (smer.z > 0f && transform.eulerAngles.y > 270f))
                {
                    smer.z = -smer.z;
                }
            }
            if (transform.position.z < 2)
            {
                if ((smer.z < 0f && transform.eulerAngles.y > 270f) || (smer.z < 0f && transform.eulerAngles.y < 90f))
                {
                    smer.z = -smer.z;
                }
                if(smer.z > 0f)
                {
                    if (transform.eulerAngles.y < 270f && smer.z > 0f)
                    {
                        if (transform.eulerAngles.y > 90f)
                        {
                            smer.z = -smer.z;
                        }
                    }
                }

            }
            // The swimming motor gets the world direction after every flip above.
            swimmingMotor.inputMoveDirection = transform.TransformDirection(smer);
		} else {
			// Land branch; the motors swap back only when leaving water.
			if (swimmingMotor.enabled) {
				swimmingMotor.enabled = false;
				movementMotor.enabled = true;
			}
			smer = new Vector3 (0, 0, 0.3f * typ);
			movementMotor.inputMoveDirection = transform.TransformDirection (smer);
            
            // Auto-step every 15th frame: a thin box just ahead of the collider, half a unit up,
            // must hit layer 29 while the same box 1.5 higher is clear. The jump lasts 1.5 s below
            // height 20.5 and 1 s above; held jump is skipped on boats.
            if(typ > 0 && jump <= 0 && Time.frameCount % 15 == 0)
            {
                Transform movCharTran = movementMotor.character.transform;
                Vector3 origin = movCharTran.position + transform.localRotation * Vector3.forward * (0.1f + movCharTran.GetComponent<Collider>().bounds.size.z / 2f) + movCharTran.up * 0.5f;
                if(Physics.CheckBox(origin, new Vector3(0.25f, 0.25f, 0.1f), transform.localRotation, 1 << 29, QueryTriggerInteraction.Ignore))
                {
                    if (!Physics.CheckBox(origin + movCharTran.up * 1.5f, new Vector3(0.25f, 0.25f, 0.1f), transform.localRotation, 1 << 29, QueryTriggerInteraction.Ignore))
                    {
                        if (transform.position.y < 20.5f)
                        {
                            jump = 1.5f;
                        }
                        else
                        {
                            jump = 1f;
                        }
                        if (!isOnBoat)
                            movementMotor.holdingInputJump = true;
                        movementMotor.inputJump = true;
                        
                    }
                }
            }
            
		}
		// Digging runs only on even frames and only for moving builders; odd frames fall to the
		// kopem reset instead. Timers therefore gain one frame's deltaTime per two frames, so at
		// 60 fps cas2 reaches 0.5 after about 60 frames.
		if (typ > 0 && Time.frameCount % 2 == 0) {
			if (player [pId]) {
				// Dig-down path: when the builder is more than 0.5 above its target, charging, and
				// within 15 units (225 squared), it runs a fixed dig sequence on cas2, then jumps
				// to Ri past the forward rays.
				if (transform.position.y > player [pId].transform.position.y + 0.5f && typ == 2 && distance < 15*15) {
					Map map = Map.instance;
					cas2 += Time.deltaTime;
					cas = 0;
					// Probe cells, floored from the position plus local offsets: in front at foot
					// level, in front one lower, straight below, and in front one higher.
					Vector3i prednohy = Vector3i.Floor (transform.position  + transform.TransformDirection (new Vector3 (odchylka, 0, 1)));
					Vector3i prednaspodku = Vector3i.Floor (transform.position  + transform.TransformDirection (new Vector3 (odchylka, -1, 1)));
					Vector3i spodok = Vector3i.Floor (transform.position + transform.TransformDirection (new Vector3 (0, -1, 0)));
					Vector3i prednahlava = Vector3i.Floor (transform.position  + transform.TransformDirection (new Vector3 (odchylka, 1, 1)));

					// First step, with cas2 in 0.5..0.55, clears the front foot cell; if another
					// builder already dug this frame, cas2 is pushed back to retry the window, and
					// after an attempt it jumps 0.05 to leave it.
					if (cas2 > 0.5f && cas2 < 0.55f) {
						if (kopem)
							cas2 -= Time.deltaTime;
						else {
							kopem = true;
							DataBlock block2 = map.GetBlock (prednohy);
							Block block = block2.block;
							// A block is diggable when present, not water and its
							// minDamageNaVypadnutie is at most 6. Some also clear a neighbour: IDs
							// 224 and 450 the cell below, doors and stone lamps the cell above,
							// IDs 425 and 493 the cell in their facing direction, beds and coffee
							// tables the opposite one.
							if (block && block != voda.block && block.minDamageNaVypadnutie <= 6f) {
								objAnim.Play (attackAnim);
								if (block.blockID == 224 || block.blockID == 450)
									MapBuilder.SetBlockAndRebuild (map, prednohy - Vector3i.up, prazdny);
								else if (block.IsDoor () || block.IsStoneLamp ())
									MapBuilder.SetBlockAndRebuild (map, prednohy + Vector3i.up, prazdny);
								else if (block.blockID == 425 || block.blockID == 493)
									MapBuilder.SetBlockAndRebuild (map, prednohy + ToVector(block2.direction), prazdny);
								else if (block.IsBed () || block.IsCoffeeTable ())
									MapBuilder.SetBlockAndRebuild (map, prednohy - ToVector(block2.direction), prazdny);
								// The main cell is cleared after its neighbour, then the water
								// check starts for that cell.
								MapBuilder.SetBlockAndRebuild (map, prednohy, prazdny);
								StartCoroutine (buil.CheckForAddingWater (true, prednohy, map));
							}
							cas2 += 0.05f;
						}
					}

					// Second step, with cas2 in 1..1.05, clears the cell in front and one lower.
					if (cas2 > 1f && cas2 < 1.05f) {
						if (kopem)
							cas2 -= Time.deltaTime;
						else {
							kopem = true;
							DataBlock block2 = map.GetBlock (prednaspodku);
							Block block = block2.block;
							if (block && block != voda.block && block.minDamageNaVypadnutie <= 6f) {
								objAnim.Play (attackAnim);
								if (block.blockID == 224 || block.blockID == 450)
									MapBuilder.SetBlockAndRebuild (map, prednaspodku - Vector3i.up, prazdny);
								else if (block.IsDoor () || block.IsStoneLamp ())
									MapBuilder.SetBlockAndRebuild (map, prednaspodku + Vector3i.up, prazdny);
								else if (block.blockID == 425 || block.blockID == 493)
									MapBuilder.SetBlockAndRebuild (map, prednaspodku + ToVector(block2.direction), prazdny);
								else if (block.IsBed () || block.IsCoffeeTable ())
									MapBuilder.SetBlockAndRebuild (map, prednaspodku - ToVector(block2.direction), prazdny);
								MapBuilder.SetBlockAndRebuild (map, prednaspodku, prazdny);
								StartCoroutine (buil.CheckForAddingWater (true, prednaspodku, map));
							}
							cas2 += 0.05f;
						}
					}

					// Last step after 1.5 clears the cell below; only if that is not diggable does
					// it try the front cell one higher, and then cas2 restarts from 0.
					if (cas2 > 1.5f) {
						if (kopem)
							cas2 -= Time.deltaTime;
						else {
							kopem = true;
							DataBlock block2 = map.GetBlock (spodok);
							Block block = block2.block;
							DataBlock block3 = map.GetBlock (prednahlava);
							Block block5 = block3.block;
							if (block && block != voda.block && block.minDamageNaVypadnutie <= 6f) {
								objAnim.Play (attackAnim);
								if (block.blockID == 224 || block.blockID == 450)
									MapBuilder.SetBlockAndRebuild (map, spodok - Vector3i.up, prazdny);
								else if (block.IsDoor () || block.IsStoneLamp ())
									MapBuilder.SetBlockAndRebuild (map, spodok + Vector3i.up, prazdny);
								else if (block.blockID == 425 || block.blockID == 493)
									MapBuilder.SetBlockAndRebuild (map, spodok + ToVector(block2.direction), prazdny);
								else if (block.IsBed () || block.IsCoffeeTable ())
									MapBuilder.SetBlockAndRebuild (map, spodok - ToVector(block2.direction), prazdny);
								MapBuilder.SetBlockAndRebuild (map, spodok, prazdny);
								StartCoroutine (buil.CheckForAddingWater (true, spodok, map));
							} else if (block5 && block5 != voda.block && block5.minDamageNaVypadnutie <= 6f) {
								objAnim.Play (attackAnim);
								if (block5.blockID == 224 || block5.blockID == 450)
									MapBuilder.SetBlockAndRebuild (map, prednahlava - Vector3i.up, prazdny);
								else if (block5.IsDoor () || block5.IsStoneLamp ())
									MapBuilder.SetBlockAndRebuild (map, prednahlava + Vector3i.up, prazdny);
								else if (block5.blockID == 425 || block5.blockID == 493)
									MapBuilder.SetBlockAndRebuild (map, prednahlava + ToVector(block3.direction), prazdny);
								else if (block5.IsBed () || block5.IsCoffeeTable ())
									MapBuilder.SetBlockAndRebuild (map, prednahlava - ToVector(block3.direction), prazdny);
								MapBuilder.SetBlockAndRebuild (map, prednahlava, prazdny);
								StartCoroutine (buil.CheckForAddingWater (true, prednahlava, map));
							}
							cas2 = 0f;
						}
					}
                    // Skips the forward rays but still reaches the run-animation fallback at Ri.
                    goto Ri;
				}
			}




			// Two 1-unit rays along the facing, half a unit below and above the position; the
			// upper one is tested only when the lower one hits nothing.
			Vector3 forward = transform.TransformDirection (Vector3.forward);
			Ray ray2 = new Ray (transform.position - Vector3.up * 0.5f, forward);
			Ray ray1 = new Ray (transform.position + Vector3.up *0.5f, forward);
            Map map2 = Map.instance;
            // Lower ray hit: cas runs and cas2 resets. If the front cell one up, the front cell
            // two up or the cell two above holds a block, a charging builder tunnels through them
            // on cas; otherwise it jumps and toggles the sideways offset.
            if (MapRayIntersection.Raycast(map2, ray2, 1f, out zmazblock, out prevPos)) {
				cas += Time.deltaTime;
				cas2 = 0;
				Vector3i iprednoha = Vector3i.Floor (transform.position  + transform.TransformDirection (new Vector3 (odchylka, 0, 1)));
				Vector3i iprednahlava = Vector3i.Floor (transform.position  + transform.TransformDirection (new Vector3 (odchylka, 1, 1)));
				Vector3i itvar = Vector3i.Floor (transform.position  + transform.TransformDirection (new Vector3 (odchylka, 2, 1)));
				Vector3i ihlava = Vector3i.Floor (transform.position  + transform.TransformDirection (new Vector3 (0, 2, 0)));
				if (map2.GetBlock (iprednahlava).block || map2.GetBlock (itvar).block || map2.GetBlock (ihlava).block) {
					if (typ == 2) {
						// First step, with cas in 0.5..0.55, clears the front cell one up.
						if (cas > 0.5f && cas < 0.55f) {
							if (kopem)
								cas2 -= Time.deltaTime;
                            else {
                                kopem = true;
                                DataBlock block2 = map2.GetBlock(iprednahlava);
                                Block block = block2.block;
                                if (block && block != voda.block && block.minDamageNaVypadnutie <= 6f)
                                {
                                    objAnim.Play(attackAnim);
                                    if (block.blockID == 224 || block.blockID == 450)
                                        MapBuilder.SetBlockAndRebuild(map2, iprednahlava - Vector3i.up, prazdny);
                                    else if (block.IsDoor() || block.IsStoneLamp())
                                        MapBuilder.SetBlockAndRebuild(map2, iprednahlava + Vector3i.up, prazdny);
                                    else if (block.blockID == 425 || block.blockID == 493)
                                        MapBuilder.SetBlockAndRebuild(map2, iprednahlava + ToVector(block2.direction), prazdny);
                                    else if (block.IsBed() || block.IsCoffeeTable())
                                        MapBuilder.SetBlockAndRebuild(map2, iprednahlava - ToVector(block2.direction), prazdny);
                                    MapBuilder.SetBlockAndRebuild(map2, iprednahlava, prazdny);
                                    StartCoroutine(buil.CheckForAddingWater(true, iprednahlava, map2));
                                    // Wood whose name lacks "Limeberry" also spawns a leafCutter,
                                    // given the cell and the name up to its first space.
                                    if (block.IsWood() && !block.name.Contains("Limeberry"))
                                    {
                                        GameObject gc = Instantiate(leafCutter);
                                        gc.GetComponentInChildren<LeafCutter>().pos = iprednahlava;
                                        gc.GetComponentInChildren<LeafCutter>().tree = block.name.Substring(0, block.name.IndexOf(' '));
                                    }
                                }
                                    
                                cas += 0.05f;
                            }
                                
							
						}

						// Second step, with cas in 1..1.05, clears the front foot cell, and only
						// while the swimming motor is enabled.
						if (cas > 1f && cas < 1.05f) {
							if (kopem)
								cas2 -= Time.deltaTime;
							else {
                                kopem = true;
                                DataBlock block2 = map2.GetBlock(iprednoha);
                                Block block = block2.block;
                                if (swimmingMotor.enabled && block && block != voda.block && block.minDamageNaVypadnutie <= 6f)
                                {
                                    objAnim.Play(attackAnim);
                                    if (block.blockID == 224 || block.blockID == 450)
                                        MapBuilder.SetBlockAndRebuild(map2, iprednoha - Vector3i.up, prazdny);
                                    else if (block.IsDoor() || block.IsStoneLamp())
                                        MapBuilder.SetBlockAndRebuild(map2, iprednoha + Vector3i.up, prazdny);
                                    else if (block.blockID == 425 || block.blockID == 493)
                                        MapBuilder.SetBlockAndRebuild(map2, iprednoha + ToVector(block2.direction), prazdny);
                                    else if (block.IsBed() || block.IsCoffeeTable())
                                        MapBuilder.SetBlockAndRebuild(map2, iprednoha - ToVector(block2.direction), prazdny);
                                    MapBuilder.SetBlockAndRebuild(map2, iprednoha, prazdny);
                                    StartCoroutine(buil.CheckForAddingWater(true, iprednoha, map2));
                                    if (block.IsWood() && !block.name.Contains("Limeberry"))
                                    {
                                        GameObject gc = Instantiate(leafCutter);
                                        gc.GetComponentInChildren<LeafCutter>().pos = iprednoha;
                                        gc.GetComponentInChildren<LeafCutter>().tree = block.name.Substring(0, block.name.IndexOf(' '));
                                    }
                                }
                                    

                                cas += 0.05f;
                            }
								
						}
						// Third step, with cas in 1.5..1.55, clears the front cell two up.
						if (cas > 1.5f && cas < 1.55f) {
							if (kopem)
								cas2 -= Time.deltaTime;
							else {
                                kopem = true;
                                DataBlock block2 = map2.GetBlock(itvar);
                                Block block = block2.block;
                                if (block && block != voda.block && block.minDamageNaVypadnutie <= 6f)
                                {
                                    objAnim.Play(attackAnim);
                                    if (block.blockID == 224 || block.blockID == 450)
                                        MapBuilder.SetBlockAndRebuild(map2, itvar - Vector3i.up, prazdny);
                                    else if (block.IsDoor() || block.IsStoneLamp())
                                        MapBuilder.SetBlockAndRebuild(map2, itvar + Vector3i.up, prazdny);
                                    else if (block.blockID == 425 || block.blockID == 493)
                                        MapBuilder.SetBlockAndRebuild(map2, itvar + ToVector(block2.direction), prazdny);
                                    else if (block.IsBed() || block.IsCoffeeTable())
                                        MapBuilder.SetBlockAndRebuild(map2, itvar - ToVector(block2.direction), prazdny);
                                    MapBuilder.SetBlockAndRebuild(map2, itvar, prazdny);
                                    StartCoroutine(buil.CheckForAddingWater(true, itvar, map2));
                                    if (block.IsWood() && !block.name.Contains("Limeberry"))
                                    {
                                        GameObject gc = Instantiate(leafCutter);
                                        gc.GetComponentInChildren<LeafCutter>().pos = itvar;
                                        gc.GetComponentInChildren<LeafCutter>().tree = block.name.Substring(0, block.name.IndexOf(' '));
                                    }
                                }
                                    

								cas += 0.05f;
							}

						}
						// Last step after 2 clears the cell two above the builder, then cas
						// restarts at 0.
						if (cas > 2f) {
							if (kopem)
								cas2 -= Time.deltaTime;
							else {
                                kopem = true;
                                DataBlock block2 = map2.GetBlock(ihlava);
                                Block block = block2.block;
                                if (block && block != voda.block && block.minDamageNaVypadnutie <= 6f)
                                {
                                    objAnim.Play(attackAnim);
                                    if (block.blockID == 224 || block.blockID == 450)
                                        MapBuilder.SetBlockAndRebuild(map2, ihlava - Vector3i.up, prazdny);
                                    else if (block.IsDoor() || block.IsStoneLamp())
                                        MapBuilder.SetBlockAndRebuild(map2, ihlava + Vector3i.up, prazdny);
                                    else if (block.blockID == 425 || block.blockID == 493)
                                        MapBuilder.SetBlockAndRebuild(map2, ihlava + ToVector(block2.direction), prazdny);
                                    else if (block.IsBed() || block.IsCoffeeTable())
                                        MapBuilder.SetBlockAndRebuild(map2, ihlava - ToVector(block2.direction), prazdny);
                                    MapBuilder.SetBlockAndRebuild(map2, ihlava, prazdny);
                                    StartCoroutine(buil.CheckForAddingWater(true, ihlava, map2));
                                    if (block.IsWood() && !block.name.Contains("Limeberry"))
                                    {
                                        GameObject gc = Instantiate(leafCutter);
                                        gc.GetComponentInChildren<LeafCutter>().pos = ihlava;
                                        gc.GetComponentInChildren<LeafCutter>().tree = block.name.Substring(0, block.name.IndexOf(' '));
                                    }
                                }
                                    

                                cas = 0;
							}
						}
                        // While tunnelling, the jump and offset toggle below are skipped.
                        goto Rii;
					}
				}
				// From 0 the offset becomes 1 or -1 at random only when yaw lies in one of the
				// diagonal bands 30–60, 120–150, 210–240 or 300–330; a nonzero offset goes back to
				// 0. A 2-second jump is then requested.
				if (odchylka == 0) 
                {
                    if((transform.eulerAngles.y > 30f && transform.eulerAngles.y < 60f) || (transform.eulerAngles.y > 120f && transform.eulerAngles.y < 150f) || (transform.eulerAngles.y > 210f && transform.eulerAngles.y < 240f) || (transform.eulerAngles.y > 300f && transform.eulerAngles.y < 330f))
						odchylka = Random.Range (0, 2) == 0 ? 1 : -1;
					else
						odchylka = 0;
				} else {
					odchylka = 0;
				}
				movementMotor.inputJump = true;
				jump = 2f;
                Rii:;
            }else if (MapRayIntersection.Raycast(map2, ray1, 1f, out zmazblock, out prevPos)) {
				// Upper ray hit: the cell above the hit is cleared if its minDamageNaVypadnutie is
				// at most 1 and its name lacks "Spawn Block", with no timer, no kopem check and
				// for either moving typ. Neighbour offsets start from that upper cell, so IDs 224
				// and 450 clear the hit cell itself and doors the cell two above it.
				DataBlock block2 = map2.GetBlock (zmazblock + Vector3i.up);
				Block block = block2.block;
				if (block && block.minDamageNaVypadnutie <= 1f && !block.name.Contains("Spawn Block")) {
					objAnim.Play (attackAnim);
					if (block.blockID == 224 || block.blockID == 450)
						MapBuilder.SetBlockAndRebuild (map2, zmazblock, prazdny);
					else if (block.IsDoor () || block.IsStoneLamp ())
						MapBuilder.SetBlockAndRebuild (map2, zmazblock + Vector3i.up *2, prazdny);
					else if (block.blockID == 425 || block.blockID == 493)
						MapBuilder.SetBlockAndRebuild (map2, zmazblock + Vector3i.up + ToVector(block2.direction), prazdny);
					else if (block.IsBed () || block.IsCoffeeTable ())
						MapBuilder.SetBlockAndRebuild (map2, zmazblock + Vector3i.up - ToVector(block2.direction), prazdny);
					MapBuilder.SetBlockAndRebuild (map2, zmazblock + Vector3i.up, prazdny);
					StartCoroutine (buil.CheckForAddingWater (true, zmazblock + Vector3i.up, map2));
				}
			}
            Ri:;
            // Fallback to the run animation when none of run, hit or attack is playing.
            if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim) && !objAnim.IsPlaying(attackAnim))
                objAnim.Play(runAnim);
		} else if (Time.frameCount % 2 == 1 && kopem)
			kopem = false;
		// Every 30th frame, a typ 0 builder with pasca takes 1 damage through Hit(1, -1). That
		// call overwrites pascaPos with the current position, so the saved value is put back; once
		// the body is more than about 1.22 units (1.5 squared) away, pasca ends and typ becomes 2.
		if (typ == 0 && pasca && Time.frameCount % 30 == 0) {
            Vector3 trapPos = pascaPos;
            Hit(1, -1);
            pascaPos = trapPos;
            if (Vector3.SqrMagnitude(transform.position - pascaPos) > 1.5f)
            {
                pasca = false;
                typ = 2;
            }
		}


		// A typ 1 builder turns by a random -2 to 2 degrees per frame for 0.5 to 1.5 seconds, then
		// picks new values; the frame that picks does not turn.
		if (typ == 1) {

			if (time <= 0f) {
				time = Random.Range (0.5f, 1.5f);
				angle = Random.Range (-2f, 2f);
			} else {
				time -= Time.deltaTime;
				transform.Rotate (Vector3.up, angle);
			}
		}

		// The attack animation paces melee: a new hit starts only once it has stopped. A slot 2
		// target not tagged Player goes through pet.Hit with damage / 10 and pet.Attack with true;
		// any other target loses the full damage from its Stats, and with petUpgrade 1 the pet
		// joins the attack.
		if (dohraca && typ != 0 && !objAnim.IsPlaying(attackAnim)) {
            Sound.Play(Sound.clip[sfxAttack[Random.Range(0, 2)]], soundSourceParent);
            objAnim.Play(attackAnim);
			if (pId == 2 && player [pId] && player [pId].transform.tag != "Player") {
                pet.Hit(Inventory.petId, player[pId], damage / 10, transform.position, 0);
                pet.Attack(gameObject, true);
			} else if (player[pId]) {
                if(Inventory.petUpgrade == 1)
                    pet.Attack(gameObject, false);
                player[pId].GetComponent<Stats>().HPMinus(damage, transform.position);
            }
		}
        // Ends the jump input once the timer runs out; this is the only place it counts down.
        if (jump > 0)
        {
            jump -= Time.deltaTime;
            if(jump <= 0)
                if (movementMotor.inputJump)
                    movementMotor.inputJump = false;
        }
        // The ambient countdown speeds up near slot 0: its rate is 1.01 minus InverseLerp(1, 400,
        // dist1) on the squared distance, so 1.01 per second at 1 unit and 0.01 at 20 units or
        // more.
        if ((utok ? sfxAngry.Length > 0 : sfx.Length > 0))
        {
            if (sfxTimer > 0f)
                sfxTimer -= Time.deltaTime * (1.01f - Mathf.InverseLerp(1f, 20 * 20, dist1));
            else
            {
                sfxTimer = Random.Range(7f, 10f);
                Sound.Play(Sound.clip[utok ? sfxAngry[Random.Range(0, sfxAngry.Length)] : sfx[Random.Range(0, sfx.Length)]], soundSourceParent, 15);
            }
        }
    }

    public void UpdateBoat(params object[] parameters) { }

    /// <summary>
    /// isOnBoat keeps the swim branch off and suppresses held jump; on death the builder is
    /// detached from the boat while it is set.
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
        get
        {
            return transform;
        }
    }

    public GameObject myGameobject
    {
        get
        {
            return gameObject;
        }
    }

    public bool CaneGoOnBoat
    {
        get
        {
            return true;
        }
    }

    public bool IsPlayer
    {
        get
        {
            return false;
        }
    }

    public bool IsPet
    {
        get
        {
            return false;
        }
    }

    public bool AIDriveMode
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Each call lowers HP, forces typ 2 and a short jump that EndOfHit clears 0.15 s later. While
    /// VillagerAI.Utok is false, a hit with player &gt; 0 also spawns through villageGen and adds
    /// 45 experience. player -1 sets pasca, sets typ 0 and makes the rigidbody very heavy.
    /// </summary>
    public void Hit(float damage, Vector3 enemy, int player, float force, float radius) {
		HP -= damage;
        movementMotor.inputJump = true;
        typ = 2;
        if (!VillagerAI.Utok && player > 0)
        {
            villageGen.Spawn(true);
            lvl.AddExp(45);
        }
		objAnim.Play(hitAnim);
        if (player == -1)
        {
            pasca = true;
            typ = 0;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000;
        }
		// Death runs once, guarded by kaput: a kill is counted only for player > 0, the body
		// leaves any boat, then the ragdoll turns on and ReSpawn starts.
		if (HP <= 0f && !kaput) {
			if (player > 0) {
				statistika.OnKill ("villager");
			}
			print (transform.name + " kaput");
			if (sfxDie != -1)
				Sound.Play (Sound.clip [sfxDie], soundSourceParent);
			kaput = true;
			if (isOnBoat) {
				BoatColliderManager.instance.OnDestroyItem (gameObject, transform.root.gameObject);
				transform.SetParent (null);
			}
            StartCoroutine(EndOfHit(0.15f));
            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
			// radius > 0 applies an explosion-style force around enemy; otherwise the push is the
			// horizontal direction away from enemy plus 1 up, times force. Example: enemy 3 units
			// west gives (1, 0) and dir (1, 1, 0) * force; an enemy at the same x and z leaves
			// only the upward push.
			if (radius > 0f) {
                Debug.Log("Turn On with explossion");
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
                StartCoroutine(ReSpawn());
            } else {
				Vector2 smer = new Vector2 (transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
				Vector3 dir = new Vector3 (smer.x, 1, smer.y);
				ragdollControl.TurnOnWithForce (dir * force);
				StartCoroutine (ReSpawn());
			}
		} else {
			// A surviving hit plays a pain sound only for player > 0.
			if (sfxHit.Length > 0 && player > 0)
				Sound.Play (Sound.clip [sfxHit [Random.Range (0, sfxHit.Length)]], soundSourceParent);
			StartCoroutine (EndOfHit (0.15f));
			if (materialAnimation)
				materialAnimation.Play (("HitMobMaterialAnimationBody"));
		}
	}

	/// <summary>
	/// Kills outright whatever the HP, without the kill count, villager spawn, typ change or pasca
	/// handling; if already dead, it only sets HP, the jump input and the hit animation.
	/// </summary>
	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
	{
        HP = 0;
		movementMotor.inputJump = true;
		objAnim.Play(hitAnim);
		if (!kaput) {
			print(transform.name + " kaput");
			if (sfxDie != -1)
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			kaput = true;
			if (isOnBoat) {
				BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
				transform.SetParent(null);
			}
            StartCoroutine(EndOfHit(0.15f));
            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
            if (radius > 0f)
            {
                Debug.Log("Turn On with explossion");
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
                StartCoroutine(ReSpawn());
            }
            else
            {
                Vector2 smer = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 dir = new Vector3(smer.x, 1, smer.y);
                ragdollControl.TurnOnWithForce(dir * force);
                StartCoroutine(ReSpawn());
            }
        }
	}

	/// <summary>
	/// Same steps as the five-argument Hit, but death uses a plain ragdoll TurnOn with no push;
	/// Awake calls it with EnemyGenerator.deadHP for out-of-map spawns.
	/// </summary>
	public void Hit(float damage, int player) {
		HP -= damage;
        movementMotor.inputJump = true;
        typ = 2;
        if (!VillagerAI.Utok && player > 0)
        {
            villageGen.Spawn(true);
            lvl.AddExp(45);
        }
		objAnim.Play(hitAnim);
        if (player == -1)
        {
            pasca = true;
            typ = 0;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000;
        }
		if (HP <= 0f && !kaput) {
			if (player > 0) {
				statistika.OnKill ("villager");
			}
			print (transform.name + " kaput");
			if (sfxDie != -1)
				Sound.Play (Sound.clip [sfxDie], soundSourceParent);
			kaput = true;
			if (isOnBoat) {
				BoatColliderManager.instance.OnDestroyItem (gameObject, transform.root.gameObject);
				transform.SetParent (null);
			}
            StartCoroutine(EndOfHit(0.15f));
            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
			ragdollControl.TurnOn ();
			StartCoroutine (ReSpawn ());
		} else {
			if (sfxHit.Length > 0 && player > 0)
				Sound.Play (Sound.clip [sfxHit [Random.Range (0, sfxHit.Length)]], soundSourceParent);
			StartCoroutine (EndOfHit (0.15f));
            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
        }
	}

	/// <summary>
	/// Works only above height 19.2: it casts a 1-unit horizontal ray at height 20.5 along the move
	/// direction against the boat mask and accepts only a hit on layer 29. Success starts the
	/// 30-frame autojumpwater window and a 1.5 s held jump, and returns true so the caller skips
	/// its obstacle check.
	/// </summary>
	bool JumpOnBoat(Vector3 moveDirection)
	{
        if (transform.position.y > 19.2f)
        {
            Ray ray = new Ray(new Vector3(transform.position.x,20.5f,transform.position.z), new Vector3(moveDirection.x, 0, moveDirection.z).normalized);
            RaycastHit raycastHit;
            if (Physics.Raycast(ray, out raycastHit, 1f, (int)CharacterInputController.instance.boatLayerMask) && raycastHit.transform.gameObject.layer == 29)
            {
                autojumpwater = 30;
                movementMotor.jumpFromWater = true;
                jump = 1.5f;
                movementMotor.inputJump = true;
                movementMotor.holdingInputJump = true;
                return true;
            }
        }
		return false;
	}

	/// <summary>
	/// Clears the jump input that the hit methods set, after time seconds.
	/// </summary>
	IEnumerator EndOfHit(float time)
	{
		yield return new WaitForSeconds(time);
		movementMotor.inputJump = false;
	}
	/// <summary>
	/// In survival, with a 1 in 2 chance and a non-empty item array, drops one random item as a
	/// small cube at the floored position plus 0.25, 0.5 or 0.75 on x and z. Items flagged
	/// ibaBuranie get 25–75% of their hp, the others a count of 1 to 4. It then waits frame by
	/// frame until the ragdoll allows destruction.
	/// </summary>
	IEnumerator ReSpawn()
	{
		if (GameManager.survival && Random.Range(0, 2) == 0 && item.Length > 0)
		{
			int rand = Random.Range(0, item.Length);

			GameObject cube = Instantiate(_smallCube, Vector3i.Floor(transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0));
			SmallCubeCollision _smallCubeCollision = cube.GetComponent<SmallCubeCollision>();
			_smallCubeCollision.block = item[rand];
			if (item[rand].ibaBuranie)
				_smallCubeCollision.hp = item[rand].hp * Random.Range(0.25f, 0.75f);
			else
				_smallCubeCollision.count = Random.Range(1, 5);
            // In single player, with a pet whose petId is not 1 and petUpgrade 0, the pet is sent
            // after the drop.
            if (!GameManager.mpl && Inventory.opica && (Inventory.petId != 1 && Inventory.petUpgrade == 0))
                inv.PetZaBananom(Inventory.petId, cube);
        }
        do
        {
            yield return 0;
        } while (!ragdollControl.CaneDestroy());
        // With a material animation the object is destroyed after the disappear clip's length,
        // otherwise at once.
        if(materialAnimation)
        {
            materialAnimation.Play("DisapearMobMaterialAnimationBody");
            Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
        }else
            Destroy(gameObject);
    }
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
	/// <summary>
	/// Unit offset for a block's facing; any other direction gives zero, so the neighbour-clearing
	/// branches then clear the main cell itself.
	/// </summary>
	static Vector3i ToVector(BlockDirection dir)
	{
		if (dir == BlockDirection.LEFT)
			return Vector3i.left;
		else if (dir == BlockDirection.RIGHT)
			return Vector3i.right;
		else if (dir == BlockDirection.BACKWARD)
			return Vector3i.back;
		else if (dir == BlockDirection.FORWARD)
			return Vector3i.forward;
		else
			return Vector3i.zero;
	}
}
