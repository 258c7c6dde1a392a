/*
 * Drives an enemy that moves toward the nearest target, shoots at it with a bow, and dies, drops
 * loot and removes itself when its health runs out. Awake must run first: it caches the target
 * objects, both motors and the bow's Shooting component that the rest of the code uses without
 * further lookups. Each frame, Update picks a target by squared distance and sets the movement
 * state `typ` from the static `utok` flag or the trap flag. It then steers either the swimming or
 * the walking motor, triggers jumps, toggles shooting and plays ambient sounds. The Hit overloads
 * and KillOnHit lower HP and, on death, set `kaput`, which stops Update, switch on the ragdoll and
 * start ReSpawn.
 */
using com.ootii.Messages;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyShooterAI : MonoBehaviour, IDamegable, IBotable
{
	/// <summary>
	/// Lowered by each Hit; the death path runs once it is at or below zero.
	/// </summary>
	public float HP;
	public int damage;
	/// <summary>
	/// Blocks that ReSpawn may drop on death; an empty array means nothing drops.
	/// </summary>
	public Block[] item;
	public GameObject _smallCube;
	public GameObject objWithAnim;
	public GameObject[] objWithMat;
	public int[] sfx;
	/// <summary>
	/// Indices into Sound.clip for ambient sounds played while `utok` is set; `sfx` is used when it
	/// is not.
	/// </summary>
	public int[] sfxAngry = new int[5]
	{
		105,
		106,
		107,
		108,
		259
	};
	public int[] sfxHit;
	public int sfxAttack = -1;
	/// <summary>
	/// -1 means no death sound is played.
	/// </summary>
	public int sfxDie = -1;
	public string runAnim = "run";
	public string hitAnim = "hit";
	public string attackAnim = "attack";
	private Vector3i zmazblock;
	private CharacterMotor movementMotor;
	private CharacterMotorSwimming swimmingMotor;
	private Vector3i prevPos;
	/// <summary>
	/// Movement state: 0 is held by a trap (no forward speed and no ledge jumps), 1 wanders with
	/// random turns, 2 attacks. Distant forward speed is multiplied by it, so 2 moves twice as fast
	/// as 1.
	/// </summary>
	internal int typ;
	private DataBlock prazdny;
	private float time;
	private float angle;
	private float cas;
	/// <summary>
	/// Seconds left in the current jump. While it is positive no new ledge jump starts; when it
	/// runs out, the jump inputs are released.
	/// </summary>
	public float jump;
	private DataBlock voda;
	/// <summary>
	/// Set once on death; it stops Update and keeps the death path from running twice.
	/// </summary>
	public bool kaput;
	public int id;
	/// <summary>
	/// Squared distance to the chosen target, compared with squared thresholds: 64 is 8 units, 144
	/// is 12 and 900 is 30.
	/// </summary>
	public float distance;
	private float sfxTimer;
	/// <summary>
	/// Static, so it is shared by every enemy of this type. Each Awake sets it true, and Update
	/// maps it to `typ` 2 (true) or 1 (false).
	/// </summary>
	public static bool utok;
	/// <summary>
	/// Slot 0 is the main player, slot 1 the second player in multiplayer, slot 2 the pet.
	/// </summary>
	private GameObject[] player;
	public int pId;
	public GameObject luk;
	private Stats[] stats;
	private PetAI pet;
	public RagdollControl ragdollControl;
	public Animation materialAnimation;
	public GameObject soundSourceParent;
	private bool mpl;
	private Animation objAnim;
	private Statistika statistika;
	private Level lvl;
	private Inventory inv;
	private Shooting shooting;
	private int mode;
	public bool isOnBoat;
	/// <summary>
	/// Frame countdown set to 30 by JumpOnBoat. While it is positive the swimming branch is
	/// skipped, so the jump out of the water can finish.
	/// </summary>
	private int autojumpwater;
	public bool pasca;
	/// <summary>
	/// Position where the trap caught the enemy; escape is measured from here.
	/// </summary>
	public Vector3 pascaPos;

    private void Awake()
    {
		pasca = false;
        sfxTimer = UnityEngine.Random.Range(5f, 10f);
        utok = true;
        player = new GameObject[3];
        // The main player object has a different name in multiplayer.
        player[0] = GameObject.Find((!GameManager.mpl) ? "Player" : "Player1");
        player[1] = GameObject.Find("Player2");
        player[2] = GameObject.FindGameObjectWithTag("mojaOpica");
        prazdny = default(DataBlock);
        voda = new DataBlock(BlockSet.instance.FindBlock("Water"));
        movementMotor = GetComponent<CharacterMotor>();
        swimmingMotor = GetComponent<CharacterMotorSwimming>();
        stats = UnityEngine.Object.FindObjectsOfType<Stats>();
        pet = UnityEngine.Object.FindObjectOfType<PetAI>();
        objAnim = objWithAnim.GetComponent<Animation>();
        statistika = Statistika.instance;
        lvl = Level.instance;
        inv = Inventory.instance;
        shooting = luk.GetComponent<Shooting>();
        // Gives the bow's Shooting component this enemy as its root.
        if ((bool)shooting)
        {
            shooting.root = base.gameObject;
        }
    }

    private void Update()
	{
		// Does nothing while the map is generating, while the game is paused or not playing, or
		// after death.
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput)
		{
			return;
		}
		mpl = GameManager.mpl;
		mode = GameManager.mpmode;
		if (autojumpwater > 0)
		{
			autojumpwater--;
		}
		float firstSqrDistance = Vector3.SqrMagnitude(player[0].transform.position - base.transform.position);
		// The second candidate is player 2 in multiplayer. In single player it is the pet, only
		// when the pet exists and its id is neither 1 nor 4; otherwise it is float.MaxValue, so
		// the main player always wins.
		float secondSqrDistance = (!mpl) ? ((!(player[2] != null) || !Inventory.mojaOpica || (Inventory.petId == 1 || Inventory.petId == 4)) ? float.MaxValue : Vector3.SqrMagnitude(player[2].transform.position - base.transform.position)) : Vector3.SqrMagnitude(player[1].transform.position - base.transform.position);
		distance = Mathf.Min(firstSqrDistance, secondSqrDistance);
		// Ties go to the second candidate. The pet slot is refreshed after this, so a new pet
		// counts from the next frame.
		pId = ((firstSqrDistance < secondSqrDistance) ? 0 : ((!mpl) ? 2 : 1));
		if (Inventory.mojaOpica != null)
		{
			player[2] = Inventory.mojaOpica;
		}
		else if (player[2] != null)
		{
			player[2] = null;
		}
		// The pet may have been chosen and then cleared just above; the frame stops here so a
		// missing pet is never used.
		if (pId == 2 && player[2] == null)
		{
			return;
		}
		Vector3 move;
		// A trapped enemy keeps `typ` 0 instead of following `utok`.
		if (!pasca)
		{
			if (typ != 2 && utok)
			{
				typ = 2;
			}
			else if (typ == 2 && !utok)
			{
				typ = 1;
			}
		}
		if (swimmingMotor.IsInWater() && !isOnBoat && autojumpwater <= 0)
		{
			if (!swimmingMotor.enabled)
			{
				swimmingMotor.inputEmersion = true;
				swimmingMotor.enabled = true;
				movementMotor.enabled = false;
			}
			// Within 8 units it backs off at 0.7, or stands still if trapped. Between 8 and 12
			// units it stands still. Beyond 12 it advances at 0.8 × `typ`, for example 1.6 when
			// attacking.
			if (distance < 64f)
			{
				move = new Vector3(0f, 0f, -0.7f * ((!pasca) ? 1 : 0));
			}
			else if (distance < 144f)
			{
				move = new Vector3(0f, 0f, 0f);
			}
			else
			{
				move = new Vector3(0f, 0f, 0.8f * typ);
			}
			if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim) && !objAnim.IsPlaying(attackAnim))
			{
				objAnim.Play(runAnim);
			}
			// On every 15th frame it first tries to board a boat. Otherwise, or if that fails, it
			// checks for something above it: if the body's top is below 20.7 and a box from its
			// position up to y 21 touches layer 29 (536870912 is the bit 1<<29), it reverses and
			// pushes upward.
			if (Time.frameCount % 15 != 0 || !JumpOnBoat(base.transform.TransformDirection(move)))
			{
				Collider bodyCollider = GetComponent<Collider>();
				if ((bool)bodyCollider && bodyCollider.bounds.center.y + bodyCollider.bounds.size.y / 2f < 20.7f && Physics.CheckBox(base.transform.position + Vector3.up * (21f - base.transform.position.y) / 2f, new Vector3(bodyCollider.bounds.size.x / 2f, (21f - base.transform.position.y) / 2f, bodyCollider.bounds.size.z / 2f), base.transform.rotation, 536870912))
				{
					move *= -1f;
					swimmingMotor.inputEmersion = true;
				}
			}
			// Near each map edge (within 2 units), the forward or backward motion is flipped when
			// the yaw shows it would carry the enemy outward. For example, at the high-x edge, a
			// yaw below 180° points toward +x, so forward motion is reversed.
			if (base.transform.position.x > Map.size - 2)
			{
				if (move.z < 0f && base.transform.eulerAngles.y > 180f)
				{
					move.z = 0f - move.z;
				}
				if (move.z > 0f && base.transform.eulerAngles.y < 180f)
				{
					move.z = 0f - move.z;
				}
			}
			if (base.transform.position.x < 2f)
			{
				if (move.z < 0f && base.transform.eulerAngles.y < 180f)
				{
					move.z = 0f - move.z;
				}
				if (move.z > 0f && base.transform.eulerAngles.y > 180f)
				{
					move.z = 0f - move.z;
				}
			}
			if (base.transform.position.z > Map.size - 2)
			{
				if (move.z < 0f && base.transform.eulerAngles.y > 90f && move.z < 0f && base.transform.eulerAngles.y < 270f)
				{
					move.z = 0f - move.z;
				}
				if ((move.z > 0f && base.transform.eulerAngles.y < 90f) || (move.z > 0f && base.transform.eulerAngles.y > 270f))
				{
					move.z = 0f - move.z;
				}
			}
			if (base.transform.position.z < 2f)
			{
				if ((move.z < 0f && base.transform.eulerAngles.y > 270f) || (move.z < 0f && base.transform.eulerAngles.y < 90f))
				{
					move.z = 0f - move.z;
				}
				if (move.z > 0f && base.transform.eulerAngles.y < 270f && move.z > 0f && base.transform.eulerAngles.y > 90f)
				{
					move.z = 0f - move.z;
				}
			}
			// The move is built in local space and converted to world space for the motor.
			swimmingMotor.inputMoveDirection = base.transform.TransformDirection(move);
		}
		else
		{
			if (swimmingMotor.enabled)
			{
				swimmingMotor.enabled = false;
				movementMotor.enabled = true;
			}
			// Outside multiplayer mode 2 it uses the same distance bands at 0.65 × `typ`. In mode
			// 2 it just follows the forward direction of the child "Sledovac" at 0.25 × `typ`.
			if (!mpl || mode != 2)
			{
				if (distance < 64f)
				{
					move = new Vector3(0f, 0f, -0.7f * ((!pasca) ? 1 : 0));
				}
				else if (distance < 144f)
				{
					move = new Vector3(0f, 0f, 0f);
				}
				else
				{
					move = new Vector3(0f, 0f, 0.65f * typ);
				}
				movementMotor.inputMoveDirection = base.transform.TransformDirection(move);
			}
			else
			{
				movementMotor.inputMoveDirection = base.transform.Find("Sledovac").TransformDirection(new Vector3(0f, 0f, 0.25f * typ));
			}
			// Every 15th frame it checks for a one-block step: something blocks a small box just
			// ahead at waist height, while the same box 1.5 units higher is free. Jump time is 1.5
			// s below y 20.5 and 1 s above. On a boat the jump is tapped without being held.
			if (typ > 0 && jump <= 0f && Time.frameCount % 15 == 0)
			{
				Transform character = movementMotor.character.transform;
				Vector3 center = character.position + base.transform.localRotation * Vector3.forward * (0.1f + character.GetComponent<Collider>().bounds.size.z / 2f) + character.up * 0.5f;
				if (Physics.CheckBox(center, new Vector3(0.25f, 0.25f, 0.1f), base.transform.localRotation, 536870912, QueryTriggerInteraction.Ignore) && !Physics.CheckBox(center + character.up * 1.5f, new Vector3(0.25f, 0.25f, 0.1f), base.transform.localRotation, 536870912, QueryTriggerInteraction.Ignore))
				{
					jump = ((!(base.transform.position.y < 20.5f)) ? 1f : 1.5f);
					if (!isOnBoat)
					{
						movementMotor.holdingInputJump = true;
					}
					movementMotor.inputJump = true;
				}
			}
		}
        // The modulus is re-rolled from 5 to 9 each frame, so this check runs at irregular frames.
        // A 1-unit ray forward at height 0.5 that hits the voxel map starts a held 2-second jump.
        if (typ > 0 && Time.frameCount % UnityEngine.Random.Range(5, 10) == 0)
        {
            Vector3 direction = base.transform.TransformDirection(Vector3.forward);
            Ray ray = new Ray(base.transform.position + Vector3.up * 0.5f, direction);
            if (MapRayIntersection.RaycastOrg(Map.instance, ray, 1f))
            {
                jump = 2f;
                movementMotor.inputJump = true;
                movementMotor.holdingInputJump = true;
            }
            // Only an attacking enemy shoots. The range is 12 units, or 30 in multiplayer mode 2.
            // While the target is in range, each pass alternates: one pass enables Shooting aimed
            // 1–2 units above the target, the next disables it. Out of range, Shooting is turned
            // off.
            if (typ == 2)
            {
                if (!mpl || mode != 2)
                {
                    if (distance <= 144f && !shooting.enabled)
                    {
                        luk.transform.LookAt(player[pId].transform.position + Vector3.up * UnityEngine.Random.Range(1f, 2f));
                        shooting.enabled = true;
                        shooting.target = player[pId];
                    }
                    else if (shooting.enabled)
                    {
                        shooting.enabled = false;
                    }
                }
                else if (distance <= 900f && !shooting.enabled)
                {
                    luk.transform.LookAt(player[pId].transform.position + Vector3.up * UnityEngine.Random.Range(1f, 2f));
                    shooting.enabled = true;
                    shooting.target = player[pId];
                }
                else if (shooting.enabled)
                {
                    shooting.enabled = false;
                }
            }
            if ((bool)objAnim && !objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim) && !objAnim.IsPlaying(attackAnim))
            {
                objAnim.Play(runAnim);
            }
        }
        // Every 30 frames a trapped enemy takes 1 damage with player -1. That Hit resets
        // `pascaPos` to the current position, so the original spot is saved and restored. Once it
        // is more than about 1.22 units (squared 1.5) from that spot, it is freed and attacks.
        if(typ == 0 && pasca && Time.frameCount % 30 == 0)
        {
            Vector3 trapPos = pascaPos;
            this.Hit(1f, -1);
            pascaPos = trapPos;
			if(Vector3.SqrMagnitude( transform.position - pascaPos) > 1.5f)
			{
				pasca = false;
				typ = 2;
			}
        }
		// While wandering, it picks a turn of -2° to 2° per frame and holds it for 0.5–1.5 s.
		if (!mpl || mode != 2)
		{
			if (typ == 1)
			{
				if (time <= 0f)
				{
					time = UnityEngine.Random.Range(0.5f, 1.5f);
					angle = UnityEngine.Random.Range(-2f, 2f);
				}
				else
				{
					time -= Time.deltaTime;
					base.transform.Rotate(Vector3.up, angle);
				}
			}
		}
		// Releases the jump inputs only when the timer crosses zero while a jump is still pressed.
		if (jump > 0f)
		{
			jump -= Time.deltaTime;
			if (jump <= 0f && movementMotor.inputJump)
			{
				movementMotor.inputJump = false;
				movementMotor.holdingInputJump = false;
			}
		}
        if (utok ? (sfxAngry.Length > 0) : (sfx.Length > 0))
        {
            if (sfxTimer > 0f)
            {
                // The timer slows with distance to the main player. At squared distance 1 the
                // factor is 1.01; at 400 (20 units) it is 0.01, so a sound then takes about 100
                // times longer.
                sfxTimer -= Time.deltaTime * (1.01f - Mathf.InverseLerp(1f, 400f, firstSqrDistance));
            }
            else
            {
                sfxTimer = UnityEngine.Random.Range(7f, 10f);
                Sound.Play(Sound.clip[utok ? sfxAngry[UnityEngine.Random.Range(0, sfxAngry.Length)] : sfx[UnityEngine.Random.Range(0, sfx.Length)]], soundSourceParent, 15f);
            }
        }
    }

    public void UpdateBoat(params object[] parameters)
	{
	}

	/// <summary>
	/// The boat flag gates swimming, held jumps and detaching from the boat on death.
	/// </summary>
	public void SetBoat()
	{
		isOnBoat = true;
	}

	public void UnsetBoat()
	{
		isOnBoat = false;
	}

	/// <summary>
	/// Player -1 marks trap damage: the enemy is pinned with `typ` 0 and a huge mass. Kill credit,
	/// experience and multiplayer kill stats are given only when player is above 0.
	/// </summary>
	public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP -= damage;
        movementMotor.inputJump = true;
        typ = 2;
        objAnim.Play(hitAnim);
		if (player == -1)
		{
			pasca = true;
			typ = 0;
			pascaPos = transform.position;
			GetComponent<Rigidbody>().mass = 100000f;
		}
		if (HP <= 0f && !kaput)
		{
			if (player > 0)
			{
				statistika.OnKill("villager");
				lvl.AddExp(55f);
				if (GameManager.mpl && GameManager.mpmode == 2)
				{
					foreach (Stats stat in stats)
					{
						stat.UpdateKills(player);
					}
				}
			}
			print(base.transform.name + " kaput");
			if (sfxDie != -1)
			{
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			}
			kaput = true;
			if (isOnBoat)
			{
				BoatColliderManager.instance.OnDestroyItem(base.gameObject, base.transform.root.gameObject);
				base.transform.SetParent(null);
			}
			if ((bool)materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
			if (radius > 0f)
			{
				ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
			}
			else
			{
				// Pushes horizontally away from the damage source plus 1 upward, scaled by force.
				// For example, with the source at (0,·,0) and the enemy at (3,·,4), away is (0.6,
				// 0.8) and the push is (0.6, 1, 0.8) × force.
				Vector2 away = new Vector2(base.transform.position.x - enemy.x, base.transform.position.z - enemy.z).normalized;
				Vector3 push = new Vector3(away.x, 1f, away.y);
				ragdollControl.TurnOnWithForce(push * force);
			}
			StartCoroutine(ReSpawn());
		}
		else
		{
			if (sfxHit.Length > 0 && player > 0)
			{
				Sound.Play(Sound.clip[sfxHit[UnityEngine.Random.Range(0, sfxHit.Length)]], soundSourceParent);
			}
			if ((bool)materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
		}
	}

	/// <summary>
	/// Kills at once with the same death path as Hit, but gives no kill credit, experience or stats
	/// and sets no trap.
	/// </summary>
	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		HP = 0f;
		movementMotor.inputJump = true;
		objAnim.Play(hitAnim);
		if (!kaput)
		{
			print(base.transform.name + " kaput");
			if (sfxDie != -1)
			{
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			}
			kaput = true;
			if (isOnBoat)
			{
				BoatColliderManager.instance.OnDestroyItem(base.gameObject, base.transform.root.gameObject);
				base.transform.SetParent(null);
			}
			if ((bool)materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
			if (radius > 0f)
			{
				ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
			}
			else
			{
				Vector2 away = new Vector2(base.transform.position.x - enemy.x, base.transform.position.z - enemy.z).normalized;
				Vector3 push = new Vector3(away.x, 1f, away.y);
				ragdollControl.TurnOnWithForce(push * force);
			}
			StartCoroutine(ReSpawn());
		}
	}

	/// <summary>
	/// Same as the other Hit, except death enables a plain ragdoll with no directed force.
	/// </summary>
	public void Hit(float damage, int player)
	{
		HP -= damage;
		movementMotor.inputJump = true;
		typ = 2;
		objAnim.Play(hitAnim);
		if (player == -1)
		{
			pasca = true;
			typ = 0;
			pascaPos = transform.position;
			GetComponent<Rigidbody>().mass = 100000f;
		}
		if (HP <= 0f && !kaput)
		{
			if (player > 0)
			{
				statistika.OnKill("villager");
				lvl.AddExp(55f);
				if (GameManager.mpl && GameManager.mpmode == 2)
				{
					foreach (Stats stat in stats)
					{
						stat.UpdateKills(player);
					}
				}
			}
			print(base.transform.name + " kaput");
			if (sfxDie != -1)
			{
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			}
			kaput = true;
			if (isOnBoat)
			{
				BoatColliderManager.instance.OnDestroyItem(base.gameObject, base.transform.root.gameObject);
				base.transform.SetParent(null);
			}
			if ((bool)materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
			ragdollControl.TurnOn();
			StartCoroutine(ReSpawn());
		}
		else
		{
			if (sfxHit.Length > 0 && player > 0)
			{
				Sound.Play(Sound.clip[sfxHit[UnityEngine.Random.Range(0, sfxHit.Length)]], soundSourceParent);
			}
			if ((bool)materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
		}
	}

	/// <summary>
	/// Only near the water surface (y above 19.2). A 1-unit horizontal ray at y 20.5 along the move
	/// direction must hit a boat-layer object on layer 29. On success it starts a held 1.5 s jump
	/// from the water and blocks swimming for 30 frames.
	/// </summary>
	private bool JumpOnBoat(Vector3 moveDirection)
	{
		if (base.transform.position.y > 19.2f)
		{
			Ray ray = new Ray(new Vector3(base.transform.position.x, 20.5f, base.transform.position.z), new Vector3(moveDirection.x, 0f, moveDirection.z).normalized);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo, 1f, CharacterInputController.instance.boatLayerMask) && hitInfo.transform.gameObject.layer == 29)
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
	/// Releases the jump input after the given number of seconds.
	/// </summary>
	private IEnumerator EndOfHit(float time)
	{
		yield return new WaitForSeconds(time);
		movementMotor.inputJump = false;
	}

	/// <summary>
	/// Does not bring the enemy back. Outside multiplayer mode 2, in survival, there is a 50%
	/// chance to drop a random item when `item` is not empty. It then waits frame by frame until
	/// the ragdoll allows destruction, and finally destroys the object.
	/// </summary>
	private IEnumerator ReSpawn()
	{
		if (!GameManager.mpl || GameManager.mpmode != 2)
		{
			if (GameManager.survival && UnityEngine.Random.Range(0, 2) == 0 && item.Length > 0)
			{
				int itemIndex = UnityEngine.Random.Range(0, item.Length);
				// The drop lands on the floored grid cell with x and z offsets of 0.25, 0.5 or
				// 0.75 and a y offset of 0.25.
				GameObject drop = UnityEngine.Object.Instantiate(_smallCube, Vector3i.Floor(base.transform.position) + new Vector3(0.25f * UnityEngine.Random.Range(1, 4), 0.25f, 0.25f * UnityEngine.Random.Range(1, 4)), default(Quaternion)) as GameObject;
				SmallCubeCollision cube = drop.GetComponent<SmallCubeCollision>();
				cube.block = item[itemIndex];
				if (item[itemIndex].ibaBuranie)
				{
					// Dig-only blocks drop partly worn, at 25–75% of their HP; other blocks drop
					// 1–4 items, since the integer Range upper bound is exclusive.
					cube.hp = item[itemIndex].hp * UnityEngine.Random.Range(0.25f, 0.75f);
				}
				else
				{
					cube.count = UnityEngine.Random.Range(1, 5);
				}
				// In single player, a pet with id other than 1 and upgrade 0 is sent after the
				// drop.
				if (!GameManager.mpl && Inventory.opica != null && Inventory.petId != 1 && Inventory.petUpgrade == 0)
				{
					inv.PetZaBananom(Inventory.petId, drop);
				}
			}
		}
		do
		{
			yield return 0;
		}
		while (!ragdollControl.CaneDestroy());
		if ((bool)materialAnimation)
		{
			materialAnimation.Play("DisapearMobMaterialAnimationBody");
			// Destruction waits for the disappear animation clip to finish.
			UnityEngine.Object.Destroy(base.gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public Transform myTransform
	{
		get
		{
			return base.transform;
		}
	}

	public GameObject myGameobject
	{
		get
		{
			return base.gameObject;
		}
	}

	/// <summary>
	/// Fixed answers: a non-player, non-pet bot that can board boats and never uses AI drive mode.
	/// </summary>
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
	/// Setting this from outside stops Update without running the death path.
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
