/*
 * A Unity component that drives a villager mob in a block world. Each frame, Update reads typ (0
 * stands still, 1 walks, 2 walks and digs) and switches between the walking and swimming motors.
 * It keeps the mob at least 2 units inside the map edges and tunnels through blocks toward the
 * nearest player or pet, biting and playing sounds as it goes. Damage arrives through the two Hit
 * overloads and KillOnHit; these can raise the island's shared AztecAI alarm flag and close the
 * gate. On death they turn on the ragdoll and start ReSpawn, which may drop loot and destroys the
 * object once the ragdoll allows it. The static kopem flag is shared by all instances and lets
 * only one block-breaking step happen per even frame across the whole scene.
 */
using System;
using UnityEngine;
using System.Collections;

public class AztecBuilderAI : MonoBehaviour, IDamegable, IBotable {
	/// <summary>
	/// Lowered by every Hit overload; the mob dies on the first hit that leaves it at or below
	/// zero.
	/// </summary>
	public float HP;
	/// <summary>
	/// The full value goes to a player's Stats; a pet gets damage / 10 in integer division, so a
	/// damage of 25 deals 2.
	/// </summary>
	public int damage;
    /// <summary>
    /// Loot pool for ReSpawn; when it is empty, no loot is dropped.
    /// </summary>
    public Block[] item;
    public GameObject _smallCube;
	
	public GameObject objWithAnim;
	public GameObject[] objWithMat;
    public string runAnim = "run";
    public string hitAnim = "hit";
    /// <summary>
    /// Run is only started while none of these three clips is playing, so hits and attacks are not
    /// cut off.
    /// </summary>
    public string attackAnim = "attack";

    /// <summary>
    /// Indices into Sound.clip: sfx is the idle sound pool while the alarm flag is down, and sfxHit
    /// plays on damage that comes from a player.
    /// </summary>
    public int[] 	sfx, sfxHit;
	/// <summary>
	/// Sound pool used instead of sfx while this island's alarm flag is raised.
	/// </summary>
	private int[] 	sfxAngry	= new int[]{105, 106, 107, 108, 259};
	/// <summary>
	/// The bite sound index comes from Random.Range(0, 2), so it is only ever one of these two
	/// entries.
	/// </summary>
	private int[]	sfxAttack	= new int[]{4, 273};
	/// <summary>
	/// A value of -1 means no death sound is played.
	/// </summary>
	public int		sfxDie		= -1;

	/// <summary>
	/// Filled as out parameters by MapRayIntersection.Raycast; zmazblock is the cell the ray hit.
	/// </summary>
	private Vector3i zmazblock, prevPos;
	private CharacterMotor movementMotor;
	public CharacterMotorSwimming swimmingMotor;
	/// <summary>
	/// Vector3i.zero means no cell has been recorded yet; used only by the typ 0 check every 60
	/// frames.
	/// </summary>
	private Vector3i defPos = Vector3i.zero;
	/// <summary>
	/// Scales the forward input: 0.3 * typ on land and 0.5 * typ in water. So typ 2 moves twice as
	/// fast as typ 1 (0.6 against 0.3 on land), and typ 0 stands still.
	/// </summary>
	internal int typ;
	/// <summary>
	/// Default DataBlock written into a cell to clear it.
	/// </summary>
	private DataBlock prazdny;
	/// <summary>
	/// cas times the forward digging sequence and cas2 the downward one. Both are seconds
	/// accumulated on even frames only.
	/// </summary>
	private float time, angle, cas;
	public float cas2;
	/// <summary>
	/// Countdown in seconds. While it is positive, the step-up test is skipped; when it reaches
	/// zero, inputJump is released.
	/// </summary>
	private float jump;
	/// <summary>
	/// Water block, which the digging code never breaks.
	/// </summary>
	private DataBlock voda;
	public bool kaput;
	public int id;
	private float sfxTimer;
	/// <summary>
	/// When this is true and typ is not 0, the mob bites again each time the attack clip is not
	/// playing.
	/// </summary>
	public bool dohraca;
	/// <summary>
	/// Slot 0 is the main player, slot 1 the second player in multiplayer, and slot 2 the pet
	/// object.
	/// </summary>
	private GameObject[] player;
	/// <summary>
	/// Index of the nearest target into player and objStat.
	/// </summary>
	public int pId;
	/// <summary>
	/// A squared distance, so thresholds are squares: distance &lt; 2f means closer than about 1.41
	/// units, and 15f*15f means 15 units.
	/// </summary>
	public float distance;
	/// <summary>
	/// Sideways offset of -1, 0 or 1 applied to the cells the mob digs in front of it.
	/// </summary>
	private int odchylka;
	public int typRoad;
	/// <summary>
	/// Static, so it is shared by every instance. It is set by whichever mob breaks a block first
	/// on an even frame and cleared on odd frames.
	/// </summary>
	public static bool kopem;
	public GameObject leafCutter;

	private Builder buil;
	private PetAI pet;
	/// <summary>
	/// Read once here. Island 47 uses AztecAI.Utok2 and hint 47; every other island uses
	/// AztecAI.Utok and hint 46.
	/// </summary>
	private int island;
	public RagdollControl ragdollControl;
	public Animation materialAnimation;
	public GameObject soundSourceParent;

	private HintManager hint_manager;

	/// <summary>
	/// Caches scene references and then checks the spawn position. The out-of-map Hit must come
	/// last because Hit uses movementMotor, objAnim, hint_manager and aztGate.
	/// </summary>
	void Awake() {
		pasca = false;


		sfxTimer = UnityEngine.Random.Range(5f, 10f);

		island = GameManager.GetIslandID();

		buil = FindObjectOfType<Builder>();
		player = new GameObject[3];
		// The main player is looked up as "Player1" in multiplayer and as "Player" otherwise.
		// objStat[0] below reads its Stats without a null check, so that object must exist.
		player[0] = GameObject.Find(
		GameManager.mpl ? "Player1" : "Player");
		player[1] = GameObject.Find ("Player2");
		player[2] = GameObject.FindGameObjectWithTag("mojaOpica");

		dohraca = false;
		prazdny = new DataBlock();
		// The water block is found by its name in the BlockSet.
		voda = new DataBlock(BlockSet.instance.FindBlock("Water"));
		
		movementMotor = GetComponent<CharacterMotor>();
		swimmingMotor = GetComponent<CharacterMotorSwimming>();

		pet = FindObjectOfType<PetAI>();

		// Assigned here as well as in Start, because Hit can already run inside Awake.
		objAnim = objWithAnim.GetComponent<Animation>();

		hint_manager = HintManager.instance;

		objStat = new Stats[3];
		objStat[0] = player[0].GetComponent<Stats>();
		if (player[1] != null)
			objStat[1] = player[1].GetComponent<Stats>();
		if (player[2] != null)
			objStat[2] = player[2].GetComponent<Stats>();

		aztGate = AztecGate.instance;
		statist = Statistika.instance;
		inv = Inventory.instance;

		// A mob spawned outside 0..Map.size on x or z is given EnemyGenerator.deadHP of damage
		// with player code 0. That skips the alarm and the kill statistic.
		if(transform.position.x > Map.size || transform.position.x < 0f
			|| transform.position.z > Map.size || transform.position.z < 0f) {
			Hit(EnemyGenerator.deadHP, 0);
		}
	}


    Animation objAnim;
	private Stats[] objStat;
	private AztecGate aztGate;
	void Start() {
		// Fetches the same Animation that Awake already cached.
		objAnim = objWithAnim.GetComponent<Animation>();
	}



    /// <summary>
    /// Runs the per-frame behaviour in a fixed order. It first picks the nearest target, then the
    /// alarm switch and movement on water or land, then the edge clamp, digging, the trap check,
    /// the walking jump, animation, the bite, the jump countdown and the idle sounds.
    /// </summary>
    void Update ()
	{
		// Nothing moves while the map is generating, the game is paused or play has not started.
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
			return;

        // A dead mob is left to the ragdoll and ReSpawn.
        if (kaput)
			return;

		// Frame counter set to 30 by JumpOnBoat. While it is positive, the swimming branch is
		// skipped so the land motor can carry out the jump.
		if(autojumpwater > 0)
			autojumpwater--;

		if(typ == 0) {
			// Every 60 frames: the first check records the current cell in defPos. On later
			// checks, when the ^ test between defPos and the current cell holds and the target is
			// within squared distance 2, the mob takes 1 damage as player 1, which can raise the
			// alarm. defPos is then re-recorded.
			if(Time.frameCount % 60 == 0) {
				if(defPos == Vector3i.zero) {
					defPos = Vector3i.V3ToV3i(transform.position);
				}
				else if(defPos ^ Vector3i.V3ToV3i(transform.position)) {
					if(distance < 2f)
						Hit(1f, 1);
					defPos = Vector3i.V3ToV3i(transform.position);
				}
			}
		} else {
			// Leaving typ 0 clears defPos, so the next still period records a fresh cell.
			if(defPos != Vector3i.zero) {
				defPos = Vector3i.zero;
			}
		}

		float playerDistance = Vector3.SqrMagnitude(player[0].transform.position - transform.position);
		// In multiplayer the other target is the second player. Otherwise it is the pet, but only
		// when it exists and petId is neither 1 nor 4. In every other case it is float.MaxValue,
		// so the main player is always chosen.
		float otherDistance = GameManager.mpl
			? Vector3.SqrMagnitude(player[1].transform.position - transform.position)
			: player[2] != null && Inventory.mojaOpica && Inventory.petId != 1 && Inventory.petId != 4
			  ? Vector3.SqrMagnitude(player[2].transform.position - transform.position)
			  : float.MaxValue;
		distance = Mathf.Min(playerDistance, otherDistance);
		// A tie goes to the other target. For example, a player at squared 9 and a pet at squared
		// 4 in single player give distance 4 and pId 2.
		pId = playerDistance < otherDistance
			? 0 : ( !GameManager.mpl ? 2 : 1 );

		// The pet slot is refreshed after this frame's distances, so a newly assigned pet is first
		// considered on the next frame.
		if(Inventory.mojaOpica != null)
			player[2] = Inventory.mojaOpica;
		else if (player[2] != null)
			player[2] = null;

		// Switches to typ 2 once this island's alarm flag is set, ShowHint returns false and the
		// mob is not trapped.
		if(typ != 2
			&& (island == 47 ? AztecAI.Utok2 : AztecAI.Utok)
			&& !(island == 47 ? hint_manager.ShowHint(47) : hint_manager.ShowHint(46))
			&& pasca == false
		) {
			typ = 2;
		}

        // Swimming branch: used in water while off a boat and with no boat auto-jump countdown
        // running.
        if (swimmingMotor.IsInWater() && !isOnBoat && autojumpwater <= 0) {
            swimmingMotor.enabled = true;
            movementMotor.enabled = false;
            swimmingMotor.inputEmersion = true;

            // If the target is within squared distance 10 and more than 2 units below, emersion is
            // turned off and the walking motor is enabled alongside swimming. Within squared 100,
            // this happens whenever the target is lower at all.
            if(typ != 1 && distance < 10 && player[pId].transform.position.y + 2f < transform.position.y) {
				swimmingMotor.inputEmersion = false;
				movementMotor.enabled = true;
			} 
			else if(typ != 1 && distance < 100) {
				if(player[pId].transform.position.y < transform.position.y) {
					swimmingMotor.inputEmersion = false;
					movementMotor.enabled = true;
				}
			}

			Vector3 moveDirection = new Vector3(0, 0, 0.5f * typ);
			{
				if (typ != 0
				    && !objAnim.IsPlaying(runAnim)
				    && !objAnim.IsPlaying(hitAnim)
				    && !objAnim.IsPlaying(attackAnim))
					objAnim.Play(runAnim);
                
				// Every 15th frame JumpOnBoat is tried first. If it does not jump, a box from the
				// body up to y 21 on layer 29 is tested: for y = 19 its centre is at 20 with a
				// half height of 1, spanning 19 to 21. A block overhead reverses the move and
				// pushes the mob up.
				if(Time.frameCount % 15 != 0 || !JumpOnBoat(transform.TransformDirection(moveDirection))) {
					Collider myCol = GetComponent<Collider>();
					if(myCol) {
						if((myCol.bounds.center.y + myCol.bounds.size.y / 2) < 20.7f) {
							if(Physics.CheckBox(transform.position + Vector3.up * (21f - transform.position.y) / 2, new Vector3(myCol.bounds.size.x / 2f, (21f - transform.position.y) / 2f, myCol.bounds.size.z / 2f), transform.rotation, 1 << 29)) {
								moveDirection *= -1;
								swimmingMotor.inputEmersion = true;//hadzat sa hore
							}
						}
					}
				}

				// Within 2 units of an edge, the z input is flipped when the facing angle would
				// carry the mob outward. For example, at x > Map.size - 2 with yaw 90 and typ 2, z
				// = 1.0 becomes -1.0.
				if(transform.position.x > Map.size - 2) {
					if(moveDirection.z < 0f) {
						if(transform.eulerAngles.y > 180)
							moveDirection.z *= -1;
					}
					if(moveDirection.z > 0f) {
						if(transform.eulerAngles.y < 180)
							moveDirection.z *= -1;
					}
				}
				if(transform.position.x < 2f) {
					if(moveDirection.z < 0f) {
						if(transform.eulerAngles.y < 180)
							moveDirection.z *= -1;
					}
					if(moveDirection.z > 0f) {
						if(transform.eulerAngles.y > 180)
							moveDirection.z *= -1;
					}
				}
				if(transform.position.z > Map.size - 2) {
					if(moveDirection.z < 0f) {
						if(transform.eulerAngles.y > 90 && moveDirection.z < 0f) {
							if(transform.eulerAngles.y < 270)
								moveDirection.z *= -1;
						}
					}
					if((moveDirection.z > 0f && (transform.eulerAngles.y < 90))
					   || (moveDirection.z > 0f && (transform.eulerAngles.y > 270))) {
						moveDirection.z *= -1;
					}
				}
				if(transform.position.z < 2f) {
					if((moveDirection.z < 0f && (transform.eulerAngles.y > 270))
					   || (moveDirection.z < 0f && (transform.eulerAngles.y < 90))) {
						moveDirection.z *= -1;
					}
					if(moveDirection.z > 0f) {
						if(transform.eulerAngles.y < 270 && moveDirection.z > 0f) {
							if(transform.eulerAngles.y > 90)
								moveDirection.z *= -1;
						}
					}
				}

				// The local forward input is turned into world space with the current rotation.
				swimmingMotor.inputMoveDirection = transform.TransformDirection(moveDirection);
			}
        }
		else
		{
			// Land branch: only the walking motor runs.
			swimmingMotor.enabled = false;
			movementMotor.enabled = true;
			Vector3 moveDirection = new Vector3(0, 0, 0.3f * typ);
			movementMotor.inputMoveDirection = transform.TransformDirection(moveDirection);

			// Every 15 frames, when not already jumping, the mob jumps a step if a thin box just
			// in front at half height overlaps layer 29 and the same box 1.5 units higher is
			// clear. The box sits 0.1 past the collider's front face.
			if (typ > 0
			    && jump <= 0f
			    && Time.frameCount % 15 == 0)
			{
				Transform mob = movementMotor.character.transform;
				Vector3 pos = mob.position + (transform.localRotation * Vector3.forward)
						* (.1f + mob.GetComponent<Collider>().bounds.size.z / 2)
						+ (mob.up * 0.5f);
				if (Physics.CheckBox(pos, new Vector3(0.25f, 0.25f, 0.1f)
				                     , transform.localRotation, 1 << 29, QueryTriggerInteraction.Ignore)
				    && !Physics.CheckBox(pos + mob.up * 1.5f, new Vector3(0.25f, 0.25f, 0.1f)
				                         , transform.localRotation, 1 << 29, QueryTriggerInteraction.Ignore))
				{
					// Below y 20.5 the jump input is held for 1.5 s instead of 1 s.
					if(transform.position.y < 20.5f)
						jump = 1.5f;
					else
                        jump = 1;
					// holdingInputJump is left unset while on a boat.
					if(!isOnBoat)
						movementMotor.holdingInputJump = true;
					movementMotor.inputJump = true;
				}
			}
		}



		// The mob is hard-clamped to 2..Map.size-2 on x and z, whatever the motors did this frame.
		if(transform.position.x > Map.size - 2) {
			transform.position = new Vector3(Map.size - 2,
				transform.position.y, transform.position.z);
		}
		if(transform.position.x < 2f) {
			transform.position = new Vector3(2f,
				transform.position.y, transform.position.z);
		}
		if(transform.position.z > Map.size - 2) {
			transform.position = new Vector3(transform.position.x,
				transform.position.y, Map.size - 2);
		}
		if(transform.position.z < 2f) {
			transform.position = new Vector3(transform.position.x,
				transform.position.y, 2f);
		}


		//falovanie kopania

		if (typ > 0 && Time.frameCount % 2 == 0
			&& typ == 2
		) {
			// A target more than 0.5 below and within 15 units makes the mob dig down. Around 0.5
			// s it breaks the front cell at body height; around 1.0 s the front cell one lower;
			// around 1.5 s the cell under its feet, or the front cell one above when that cell
			// cannot be broken. Otherwise the forward sequence runs.
			if(player[pId] && transform.position.y > player[pId].transform.position.y + .5f && distance < 15f*15f) {
				Map map = Map.instance;
				cas2 += Time.deltaTime;

				// Resets the forward sequence so it restarts from zero when this branch is left.
				cas = 0f;
				Vector3i blockPos = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(odchylka, 0, 1f)));
				Vector3i blockPos0 = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(odchylka, -1f, 1f)));

				Vector3i blockPos3 = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(0, -1f, 0)));

				Vector3i blockPos1 = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(odchylka, 1f, 1f)));



				// If another mob already broke a block this frame, cas2 is stepped back so the
				// window is tried again on a later even frame. After a break, cas2 is pushed 0.05
				// past so the same window cannot fire twice.
				if (cas2 > 0.5f && cas2 < 0.55f) {
					if(kopem) cas2 -= Time.deltaTime;
					else {
						kopem = true;
						DataBlock blok = map.GetBlock(blockPos);
						Block zlato = blok.block;
						// A block is breakable if the cell is not empty, is not water and has
						// minDamageNaVypadnutie of 6 or less.
						if(zlato && zlato != voda.block && zlato.minDamageNaVypadnutie <= 6) {
							objAnim.Play(attackAnim);
							// Multi-cell blocks also clear a partner cell. IDs 224 and 450 clear
							// the cell below; doors and stone lamps the cell above; IDs 425 and
							// 493 the cell in the block's direction; beds and coffee tables the
							// cell opposite it. The block's own cell is then cleared, and
							// Builder.CheckForAddingWater runs as a coroutine at that cell.
							if(zlato.blockID == 224
							   || zlato.blockID == 450) {
								MapBuilder.SetBlockAndRebuild(map, blockPos - Vector3i.up, prazdny);
							} else if(zlato.IsDoor() || zlato.IsStoneLamp()) {
								MapBuilder.SetBlockAndRebuild(map, blockPos + Vector3i.up, prazdny);
							} else if(zlato.blockID == 425
							          || zlato.blockID == 493) {
								MapBuilder.SetBlockAndRebuild(map, blockPos + ToVector(blok.direction), prazdny);
							} else if(zlato.IsBed() || zlato.IsCoffeeTable()) {
								MapBuilder.SetBlockAndRebuild(map, blockPos - ToVector(blok.direction), prazdny);
							}
							MapBuilder.SetBlockAndRebuild(map, blockPos, prazdny);
							StartCoroutine(buil.CheckForAddingWater(true, blockPos, map));
						}
						cas2 += 0.05f;
					}
				}

				if (cas2 > 1f && cas2 < 1.05f) {
					if(kopem) cas2 -= Time.deltaTime;
					else {
						kopem = true;
						DataBlock blok = map.GetBlock(blockPos0);
						Block zlato = blok.block;
						if(zlato && zlato != voda.block && zlato.minDamageNaVypadnutie <= 6) {
							objAnim.Play(attackAnim);
							if(zlato.blockID == 224
							   || zlato.blockID == 450) {
								MapBuilder.SetBlockAndRebuild(map, blockPos0 - Vector3i.up, prazdny);
							} else if(zlato.IsDoor() || zlato.IsStoneLamp()) {
								MapBuilder.SetBlockAndRebuild(map, blockPos0 + Vector3i.up, prazdny);
							} else if(zlato.blockID == 425
							          || zlato.blockID == 493) {
								MapBuilder.SetBlockAndRebuild(map, blockPos0 + ToVector(blok.direction), prazdny);
							} else if(zlato.IsBed() || zlato.IsCoffeeTable()) {
								MapBuilder.SetBlockAndRebuild(map, blockPos0 - ToVector(blok.direction), prazdny);
							}
							MapBuilder.SetBlockAndRebuild(map, blockPos0, prazdny);
							StartCoroutine(buil.CheckForAddingWater(true, blockPos0, map));
						}
						cas2 += 0.05f;
					}
				}

				// This last step has no upper bound, so it keeps being tried until a step succeeds
				// in setting kopem. It then resets cas2, whatever it broke.
				if (cas2 > 1.5f) {
					if(kopem) cas2 -= Time.deltaTime;
					else {
						kopem = true;
						DataBlock blok = map.GetBlock(blockPos3);
						Block zlato = blok.block;
						DataBlock blok1 = map.GetBlock(blockPos1);
						Block zlato1 = blok1.block;

						if(zlato && zlato != voda.block && zlato.minDamageNaVypadnutie <= 6) {
							objAnim.Play(attackAnim);
							if(zlato.blockID == 224
							   || zlato.blockID == 450) {
								MapBuilder.SetBlockAndRebuild(map, blockPos3 - Vector3i.up, prazdny);
							} else if(zlato.IsDoor() || zlato.IsStoneLamp()) {
								MapBuilder.SetBlockAndRebuild(map, blockPos3 + Vector3i.up, prazdny);
							} else if(zlato.blockID == 425
							          || zlato.blockID == 493) {
								MapBuilder.SetBlockAndRebuild(map, blockPos3 + ToVector(blok.direction), prazdny);
							} else if(zlato.IsBed() || zlato.IsCoffeeTable()) {
								MapBuilder.SetBlockAndRebuild(map, blockPos3 - ToVector(blok.direction), prazdny);
							}
							MapBuilder.SetBlockAndRebuild(map, blockPos3, prazdny);
							StartCoroutine(buil.CheckForAddingWater(true, blockPos3, map));
						}
						else if(zlato1 && zlato1 != voda.block && zlato1.minDamageNaVypadnutie <= 6) {
							objAnim.Play(attackAnim);
							if(zlato1.blockID == 224
							   || zlato1.blockID == 450) {
								MapBuilder.SetBlockAndRebuild(map, blockPos1 - Vector3i.up, prazdny);
							} else if(zlato1.IsDoor() || zlato1.IsStoneLamp()) {
								MapBuilder.SetBlockAndRebuild(map, blockPos1 + Vector3i.up, prazdny);
							} else if(zlato1.blockID == 425
							          || zlato1.blockID == 493) {
								MapBuilder.SetBlockAndRebuild(map, blockPos1 + ToVector(blok1.direction), prazdny);
							} else if(zlato1.IsBed() || zlato1.IsCoffeeTable()) {
								MapBuilder.SetBlockAndRebuild(map, blockPos1 - ToVector(blok1.direction), prazdny);
							}
							MapBuilder.SetBlockAndRebuild(map, blockPos1, prazdny);
							StartCoroutine(buil.CheckForAddingWater(true, blockPos1, map));
						}
						cas2 = 0;
					}
				}
			} else {
				//vyrovnavanie polohy, aby to mohlo kopat aj mimo
				Vector3 moveDirection = transform.TransformDirection(Vector3.forward);
				// Two forward rays of length 1, at 0.5 below and 0.5 above the pivot, look for a
				// wall in front.
				Ray ray = new Ray(transform.position - Vector3.up * .5f, moveDirection);
				Ray ray2 = new Ray(transform.position + Vector3.up * .5f, moveDirection);
				Map map = Map.instance;
				// A hit at foot level means a wall ahead, and cas times the forward sequence. The
				// cells are the front column at 0, 1 and 2 units up (shifted sideways by odchylka)
				// and the cell 2 units above the mob.
				if (MapRayIntersection.Raycast(map, ray, 1.0f, out zmazblock, out prevPos)) {
					cas += Time.deltaTime;
					cas2 = 0;
					Vector3i blockPos = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(odchylka, 0, 1f)));
					Vector3i blockPos1 = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(odchylka, 1f, 1f)));
					Vector3i blockPos2 = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(odchylka, 2f, 1f)));

					Vector3i blockPos3 = Vector3i.Floor(transform.position + transform.TransformDirection(new Vector3(0, 2f, 0)));

					// If any cell above foot level in front or overhead is filled, the mob digs
					// through over four windows: about 0.5 s front+1, 1.0 s front, 1.5 s front+2
					// and 2.0 s overhead. If all of them are empty, it jumps the single block
					// instead.
					if (map.GetBlock(blockPos1).block
						|| map.GetBlock(blockPos2).block
						|| map.GetBlock(blockPos3).block)
					{
						if (cas > 0.5f && cas < 0.55f)
						{
							if (kopem) cas2 -= Time.deltaTime;
							else {
								kopem = true;
								DataBlock blok = map.GetBlock(blockPos1);
								Block zlato = blok.block;

								if (zlato && zlato != voda.block && zlato.minDamageNaVypadnutie <= 6) {
									objAnim.Play(attackAnim);

									if(zlato.blockID == 224
									   || zlato.blockID == 450) {
										MapBuilder.SetBlockAndRebuild(map, blockPos1 - Vector3i.up, prazdny);
									} else if(zlato.IsDoor() || zlato.IsStoneLamp()) {
										MapBuilder.SetBlockAndRebuild(map, blockPos1 + Vector3i.up, prazdny);
									} else if(zlato.blockID == 425
									          || zlato.blockID == 493) {
										MapBuilder.SetBlockAndRebuild(map, blockPos1 + ToVector(blok.direction), prazdny);
									} else if(zlato.IsBed() || zlato.IsCoffeeTable()) {
										MapBuilder.SetBlockAndRebuild(map, blockPos1 - ToVector(blok.direction), prazdny);
									}
									MapBuilder.SetBlockAndRebuild(map, blockPos1, prazdny);
									StartCoroutine(buil.CheckForAddingWater(true, blockPos1, map));
									
									// Breaking a wood block other than Limeberry spawns a
									// leafCutter for that cell. The tree name is the text before
									// the first space, so a name like "Palm Wood" gives "Palm",
									// and every such name needs a space for Substring to succeed.
									if (zlato.IsWood() && !zlato.name.Contains("Limeberry")) {
										GameObject leaf = Instantiate(leafCutter);
										leaf.GetComponentInChildren<LeafCutter>().pos = blockPos1;
										leaf.GetComponentInChildren<LeafCutter>().tree = zlato.name.Substring(0, zlato.name.IndexOf(' '));
									}
								}
								cas += 0.05f;
							}
						}

						if (cas > 1f && cas < 1.05f)
						{
							if (kopem) cas2 -= Time.deltaTime;
							else {
								kopem = true;
								DataBlock blok = map.GetBlock(blockPos);
								Block zlato = blok.block;
								// The front cell at body height is only broken while the swimming
								// motor is enabled.
								if (swimmingMotor.enabled
									&& zlato && zlato != voda.block && zlato.minDamageNaVypadnutie <= 6) {
									objAnim.Play(attackAnim);

									if(zlato.blockID == 224
									   || zlato.blockID == 450) {
										MapBuilder.SetBlockAndRebuild(map, blockPos - Vector3i.up, prazdny);
									} else if(zlato.IsDoor() || zlato.IsStoneLamp()) {
										MapBuilder.SetBlockAndRebuild(map, blockPos + Vector3i.up, prazdny);
									} else if(zlato.blockID == 425
									          || zlato.blockID == 493) {
										MapBuilder.SetBlockAndRebuild(map, blockPos + ToVector(blok.direction), prazdny);
									} else if(zlato.IsBed() || zlato.IsCoffeeTable()) {
										MapBuilder.SetBlockAndRebuild(map, blockPos - ToVector(blok.direction), prazdny);
									}
									MapBuilder.SetBlockAndRebuild(map, blockPos, prazdny);
									StartCoroutine(buil.CheckForAddingWater(true, blockPos, map));
									
									if (zlato.IsWood() && !zlato.name.Contains("Limeberry")) {
										GameObject leaf = Instantiate(leafCutter);
										leaf.GetComponentInChildren<LeafCutter>().pos = blockPos;
										leaf.GetComponentInChildren<LeafCutter>().tree = zlato.name.Substring(0, zlato.name.IndexOf(' '));
									}
								}
								cas += 0.05f;
							}
						}

						if (cas > 1.5f && cas < 1.55f)
						{
							if (kopem) cas2 -= Time.deltaTime;
							else {
								kopem = true;
								DataBlock blok = map.GetBlock(blockPos2);
								Block zlato = blok.block;
								if (zlato && zlato != voda.block && zlato.minDamageNaVypadnutie <= 6) {
									objAnim.Play(attackAnim);
									if(zlato.blockID == 224
									   || zlato.blockID == 450) {
										MapBuilder.SetBlockAndRebuild(map, blockPos2 - Vector3i.up, prazdny);
									} else if(zlato.IsDoor() || zlato.IsStoneLamp()) {
										MapBuilder.SetBlockAndRebuild(map, blockPos2 + Vector3i.up, prazdny);
									} else if(zlato.blockID == 425
									          || zlato.blockID == 493) {
										MapBuilder.SetBlockAndRebuild(map, blockPos2 + ToVector(blok.direction), prazdny);
									} else if(zlato.IsBed() || zlato.IsCoffeeTable()) {
										MapBuilder.SetBlockAndRebuild(map, blockPos2 - ToVector(blok.direction), prazdny);
									}
									MapBuilder.SetBlockAndRebuild(map, blockPos2, prazdny);
									StartCoroutine(buil.CheckForAddingWater(true, blockPos2, map));
									
									if (zlato.IsWood() && !zlato.name.Contains("Limeberry")) {
										GameObject leaf = Instantiate(leafCutter);
										leaf.GetComponentInChildren<LeafCutter>().pos = blockPos2;
										leaf.GetComponentInChildren<LeafCutter>().tree = zlato.name.Substring(0, zlato.name.IndexOf(' '));
									}
								}
								cas += 0.05f;
							}
						}

						// This final window has no upper bound; it resets cas once a step succeeds
						// in setting kopem.
						if (cas > 2f)
						{
							if (kopem) cas2 -= Time.deltaTime;
							else {
								kopem = true;
								DataBlock blok = map.GetBlock(blockPos3);
								Block zlato = blok.block;
								if (zlato && zlato != voda.block && zlato.minDamageNaVypadnutie <= 6) {
									objAnim.Play(attackAnim);
									if(zlato.blockID == 224
									   || zlato.blockID == 450) {
										MapBuilder.SetBlockAndRebuild(map, blockPos3 - Vector3i.up, prazdny);
									} else if(zlato.IsDoor() || zlato.IsStoneLamp()) {
										MapBuilder.SetBlockAndRebuild(map, blockPos3 + Vector3i.up, prazdny);
									} else if(zlato.blockID == 425
									          || zlato.blockID == 493) {
										MapBuilder.SetBlockAndRebuild(map, blockPos3 + ToVector(blok.direction), prazdny);
									} else if(zlato.IsBed() || zlato.IsCoffeeTable()) {
										MapBuilder.SetBlockAndRebuild(map, blockPos3 - ToVector(blok.direction), prazdny);
									}
									MapBuilder.SetBlockAndRebuild(map, blockPos3, prazdny);
									StartCoroutine(buil.CheckForAddingWater(true, blockPos3, map));
									
									if (zlato.IsWood() && !zlato.name.Contains("Limeberry")) {
										GameObject leaf = Instantiate(leafCutter);
										leaf.GetComponentInChildren<LeafCutter>().pos = blockPos3;
										leaf.GetComponentInChildren<LeafCutter>().tree = zlato.name.Substring(0, zlato.name.IndexOf(' '));
									}
								}
								cas = 0;
							}
						}
					} else {
						//zaviesat sa
						if(odchylka == 0) {
							// When odchylka is 0 and the heading is within 15 degrees of a
							// diagonal, a random side of ±1 is picked, because Random.Range(0, 2)
							// returns 0 or 1. Any nonzero odchylka goes back to 0, so it
							// alternates between straight and shifted digging.
							if((transform.eulerAngles.y > 30 && transform.eulerAngles.y < 60)
							   || (transform.eulerAngles.y > 120 && transform.eulerAngles.y < 150)
							   || (transform.eulerAngles.y > 210 && transform.eulerAngles.y < 240)
							   || (transform.eulerAngles.y > 300 && transform.eulerAngles.y < 330)) {
								odchylka = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;
							} else {
								odchylka = 0;
							}
						} else {
							odchylka = 0;
						}

						// Jump input is held for 2 seconds to climb the single block.
						movementMotor.inputJump = true;
						jump = 2;
					}
				} else if (MapRayIntersection.Raycast(map, ray2, 1.0f, out zmazblock, out prevPos)) {
					// A wall hit only at head height breaks the block one above the hit cell, with
					// a stricter limit of 1 and never a "Spawn Block". The partner offsets are
					// taken relative to that upper cell, so for IDs 224 and 450 the cell below it
					// is zmazblock itself.
					DataBlock blok = map.GetBlock(zmazblock + Vector3i.up);
					Block zlato = blok.block;
					if (zlato && zlato.minDamageNaVypadnutie <= 1 && !zlato.name.Contains("Spawn Block")) {
						objAnim.Play(attackAnim);
						if(zlato.blockID == 224
						   || zlato.blockID == 450) {
							MapBuilder.SetBlockAndRebuild(map, zmazblock, prazdny);
						} else if(zlato.IsDoor() || zlato.IsStoneLamp()) {
							MapBuilder.SetBlockAndRebuild(map, zmazblock + Vector3i.up * 2, prazdny);
						} else if(zlato.blockID == 425
						          || zlato.blockID == 493) {
							MapBuilder.SetBlockAndRebuild(map, zmazblock + Vector3i.up + ToVector(blok.direction), prazdny);
						} else if(zlato.IsBed() || zlato.IsCoffeeTable()) {
							MapBuilder.SetBlockAndRebuild(map, zmazblock + Vector3i.up - ToVector(blok.direction), prazdny);
						}
						MapBuilder.SetBlockAndRebuild(map, zmazblock + Vector3i.up, prazdny);
						StartCoroutine(buil.CheckForAddingWater(true, zmazblock + Vector3i.up, map));
					}
				}
			}
		} else if (Time.frameCount % 2 == 1) {
			// Odd frames release the shared kopem flag, so another break can happen on the next
			// even frame.
			if(kopem) kopem = false;
		}

		if(typ == 0 && pasca) {

			// Every 30 frames a trapped mob takes 1 damage as player -1. That Hit resets pascaPos
			// to the current position, so the original trap point is saved and restored around the
			// call. Once the mob is more than about 1.22 units from it (squared 1.5), it is
			// released and attacks with typ 2.
			if(Time.frameCount % 30 == 0) {
				Vector3 trapPos = pascaPos;
				Hit(1f, -1);
				pascaPos = trapPos;

				if(Vector3.SqrMagnitude(transform.position - pascaPos) > 1.5f) {
					pasca = false;
					typ = 2;
				}
			}
		}

		// Walking mobs test a 0.7-unit ray at 0.3 height every 5 frames and jump for 2 s when a
		// block is in front.
		if(typ == 1 && Time.frameCount % 5 == 0) {
			Vector3 moveDirection = transform.TransformDirection(Vector3.forward);
			Ray ray = new Ray(transform.position + Vector3.up * .3f, moveDirection);
			if(MapRayIntersection.Raycast(Map.instance, ray, .7f)) {
				movementMotor.inputJump = true;
				jump = 2;
			}
		}

		//animacia behu
		if (typ > 0
			&& !objAnim.IsPlaying(runAnim)
			&& !objAnim.IsPlaying(hitAnim)
			&& !objAnim.IsPlaying(attackAnim))
			objAnim.Play(runAnim);

		//zahryzni sa stasa
		if (dohraca && typ != 0 && !objAnim.IsPlaying(attackAnim)) {
			// The bite repeats whenever the attack clip is not playing, so its rate follows the
			// clip length.
			Sound.Play(Sound.clip[sfxAttack[UnityEngine.Random.Range(0, 2)]]
				, soundSourceParent);
			objAnim.Play(attackAnim);

			// A pet target (slot 2, not tagged "Player") takes damage / 10 and is told to fight
			// back. A player loses the full damage, and with petUpgrade 1 the pet joins in.
			if(player[pId] && pId == 2 && player[pId].transform.tag != "Player") { 
				pet.Hit(Inventory.petId, player[pId], damage / 10, transform.position);
				pet.Attack(this.gameObject);
			} else if(player[pId]) {
				if(Inventory.petUpgrade == 1) {
					pet.Attack(this.gameObject, false);
				}
				objStat[pId].HPMinus(damage, transform.position);
			}
			                    
		}

		//skakanie
		if(jump > 0) {
			// Releases the jump input once the countdown set by any jump path reaches zero.
			jump -= Time.deltaTime;
			if(jump <= 0f && movementMotor.inputJump)
				movementMotor.inputJump = false;
		}

		//ruaaaaar
		if(((island == 47 ? AztecAI.Utok2 : AztecAI.Utok) ? sfxAngry.Length : sfx.Length) > 0) {
			if(sfxTimer > 0f) {
				sfxTimer -= Time.deltaTime * (1.01f - Mathf.InverseLerp(1f, 400f, playerDistance));
			} else {
				sfxTimer = UnityEngine.Random.Range(7f, 10f);
				Sound.Play(Sound.clip[(island == 47 ? AztecAI.Utok2:AztecAI.Utok)
					? sfxAngry[UnityEngine.Random.Range(0, sfxAngry.Length)]
					: sfx[UnityEngine.Random.Range(0, sfx.Length)]]
					, soundSourceParent
					, 15f);
			}
		}
	}




	public void UpdateBoat(params object[] parameters) {
	}

	public void SetBoat () {
		// isOnBoat gates the swimming branch, holdingInputJump and detaching from the boat on
		// death.
		isOnBoat = true;
	}

	public void UnsetBoat () {
		isOnBoat = false;
	}

	public Transform myTransform { get { return transform; } }
	public GameObject myGameobject { get { return gameObject; } }
	public bool CaneGoOnBoat { get { return true; } }

	public bool IsPlayer { get { return false; } }

	public bool IsPet { get { return false; } }

	public bool AIDriveMode { get { return false; } }

	public bool isOnBoat;

	/// <summary>
	/// The player code is 0 for world damage (no alarm, kill statistic or hit sound), -1 for a trap
	/// and above 0 for players. Any nonzero code raises this island's alarm and closes the gate
	/// when the hit is lethal or ShowHint returns false. A trap hit then overrides typ back to 0
	/// and makes the body very heavy.
	/// </summary>
	public void Hit(float damage, int player) {
		HP -= damage;
		movementMotor.inputJump = true;
		if(player != 0) {
			if(island == 47 ? (HP <= 0f || !hint_manager.ShowHint(47))
			                : (HP <= 0f || !hint_manager.ShowHint(46))
			) {
				if(island == 47) AztecAI.Utok2 = true; else AztecAI.Utok = true;
				aztGate.ZatvorBranu();
				typ = 2;
			}
		}
		objAnim.Play(hitAnim);
		if(player == -1) {
			pasca = true;
			typ = 0;
			pascaPos = transform.position;
			GetComponent<Rigidbody>().mass = 100000;
		}
		// The kaput guard means a mob that is hit again while dying starts no second ReSpawn.
		if (HP <= 0 && !kaput)
		{
			if(player > 0)
				statist.OnKill("villager");
			print(transform.name + " kaput");
			if(sfxDie != -1)
				Sound.Play(Sound.clip[sfxDie]
					, soundSourceParent);

			kaput = true;

			// A mob riding a boat is reported to BoatColliderManager and unparented before its
			// ragdoll starts.
			if(isOnBoat) {
				BoatColliderManager.instance.OnDestroyItem(gameObject
					, transform.root.gameObject);
				transform.SetParent(null);
			}

			if(materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
			
			ragdollControl.TurnOn();
			StartCoroutine(ReSpawn());
		}
		else
		{
			if(sfxHit.Length > 0 && player > 0) {
                Sound.Play(Sound.clip[sfxHit[UnityEngine.Random.Range(0, sfxHit.Length)]]
					, soundSourceParent);
            }
			// The jump input set at the top is released 0.15 s later, giving a short hop on each
			// non-lethal hit.
			StartCoroutine(EndOfHit(0.15f));
			if(materialAnimation) materialAnimation.Play("HitMobMaterialAnimationBody");
		}
	}

	/// <summary>
	/// Same rules as the other overload, but the death pushes the ragdoll. A positive radius
	/// applies an explosive force centred on enemy. Otherwise the push is the horizontal direction
	/// away from enemy plus 1 upward: a mob 3 units east and 4 units north of enemy gets (0.6, 1,
	/// 0.8) * force.
	/// </summary>
	public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		HP -= damage;
		movementMotor.inputJump = true;
		if(player != 0) {			
			if(island == 47 ? (HP <= 0f || !hint_manager.ShowHint(47))
				: (HP <= 0f || !hint_manager.ShowHint(46))
			) {
				if(island == 47) AztecAI.Utok2 = true; else AztecAI.Utok = true;
				aztGate.ZatvorBranu();
				typ = 2;
			}
        }
		objAnim.Play(hitAnim);
		if(player == -1) {
			pasca = true;
			typ = 0;
			pascaPos = transform.position;
			GetComponent<Rigidbody>().mass = 100000;
		}
		if (HP <= 0 && !kaput)
		{
			if(player > 0)
				statist.OnKill("villager");
			print(transform.name + " kaput");
			if(sfxDie != -1)
				Sound.Play(Sound.clip[sfxDie]
					, soundSourceParent);
			kaput = true;

			if(isOnBoat) {
				BoatColliderManager.instance.OnDestroyItem(gameObject
					, transform.root.gameObject);
				transform.SetParent(null);
			}

			if(materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");

			if(radius > 0) {
				Debug.Log("Turn On with explossion");
				ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
				StartCoroutine(ReSpawn());
			} else {
				Vector2 delta = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
				Vector3 delta2 = new Vector3(delta.x, 1, delta.y);
				ragdollControl.TurnOnWithForce(delta2 * force);
				StartCoroutine(ReSpawn());
			}
		}
		else
		{
			if(sfxHit.Length > 0 && player > 0) {
				Sound.Play(Sound.clip[sfxHit[UnityEngine.Random.Range(0, sfxHit.Length)]]
					, soundSourceParent);
			}
			StartCoroutine(EndOfHit(0.15f));
			if(materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
		}
	}

	/// <summary>
	/// Sets HP to 0 and runs the death path without raising the alarm, changing typ or counting a
	/// kill. The kaput guard still prevents a second ReSpawn.
	/// </summary>
	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius) {
		HP = 0;
		movementMotor.inputJump = true;
		objAnim.Play(hitAnim);

		if (!kaput)
		{
			print(transform.name + " kaput");
			if(sfxDie != -1)
				Sound.Play(Sound.clip[sfxDie]
					, soundSourceParent);
			kaput = true;

			if(isOnBoat) {
				BoatColliderManager.instance.OnDestroyItem(gameObject
					, transform.root.gameObject);
				transform.SetParent(null);
			}

			if(materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");

			if(radius > 0) {
				Debug.Log("Turn On with explossion");
				ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
				StartCoroutine(ReSpawn());
			} else {
				Vector2 delta = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
				Vector3 delta2 = new Vector3(delta.x, 1, delta.y);
				ragdollControl.TurnOnWithForce(delta2 * force);
				StartCoroutine(ReSpawn());
			}
		}
	}

	private int autojumpwater;
	/// <summary>
	/// Only above y 19.2: a horizontal 1-unit ray at y 20.5 along the swim direction is cast
	/// against the boat mask. A hit on layer 29 starts a water jump: 30 frames of land motor, held
	/// jump input for 1.5 s, and a true result so the caller skips its ceiling check.
	/// </summary>
	private bool JumpOnBoat(Vector3 moveDirection) {
		if(transform.position.y > 19.2f) {
			Ray ray = new Ray(new Vector3(transform.position.x, 20.5f, transform.position.z),
					new Vector3(moveDirection.x, 0, moveDirection.z).normalized);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, 1, CharacterInputController.instance.boatLayerMask)) {
				if(hit.transform.gameObject.layer == 29) {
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

	private IEnumerator EndOfHit(float time) {
		yield return new WaitForSeconds(time);
		movementMotor.inputJump = false;
	}

	/// <summary>
	/// In survival, with a 50% chance and a non-empty pool, one random item drops as a small cube
	/// 0.25, 0.5 or 0.75 into the mob's cell on x and z. Loot that can only be broken gets 25 to
	/// 75% of the block's hp; other loot gets a count of 1 to 4.
	/// </summary>
	private IEnumerator ReSpawn() {
		if(GameManager.survival && UnityEngine.Random.Range( 0, 2 ) == 0 && item.Length > 0)
		{
			int i = UnityEngine.Random.Range( 0, item.Length );
			GameObject loot = Instantiate( _smallCube, Vector3i.Floor( transform.position ) + new Vector3( 0.25f * UnityEngine.Random.Range( 1, 4 ), 0.25f, 0.25f * UnityEngine.Random.Range( 1, 4 ) ), new Quaternion( 0f, 0f, 0f, 0f  ) );
			SmallCubeCollision temp = loot.GetComponent<SmallCubeCollision>();
			temp.block = item[ i ];
			if( item[ i ].ibaBuranie )
			{
				temp.hp = temp.block.hp * UnityEngine.Random.Range( 0.25f, 0.75f );
			}
			else
			{
				temp.count = UnityEngine.Random.Range( 1, 5 );
			}

			// In single player, an eligible pet (not petId 1, no upgrade) is sent after the
			// dropped loot.
			if(!GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0) {
				inv.PetZaBananom(Inventory.petId, loot);
			}
		}


		// Waits frame by frame until the ragdoll reports it can be destroyed, then fades the body
		// and destroys it after the fade clip's length.
		do {
			yield return 0;
		} while(!ragdollControl.CaneDestroy());

		if(materialAnimation) {
			materialAnimation.Play("DisapearMobMaterialAnimationBody");
			Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
		}
		else
			Destroy(gameObject);
	}

	public bool 			Kaput{
		set { kaput = value; }
		get { return kaput; }
	}

	public bool 			Pasca{
		set { pasca = value; }
		get { return pasca; }
	}

	public bool pasca;
	public Vector3 pascaPos;
	private Inventory inv;
	private Statistika statist;

	/// <summary>
	/// Unit offset for a block's facing. Any other direction gives zero, so the partner-cell clear
	/// falls on the block's own cell.
	/// </summary>
	private static Vector3i ToVector(BlockDirection dir) {
		if(dir == BlockDirection.LEFT) {
			return Vector3i.left;
		} else if(dir == BlockDirection.RIGHT) {
			return Vector3i.right;
		} else if(dir == BlockDirection.BACKWARD) {
			return Vector3i.back;
		} else if(dir == BlockDirection.FORWARD) {
			return Vector3i.forward;
		}
		return Vector3i.zero;
	}
}
