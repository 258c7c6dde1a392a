/*
 * Runs one mob each frame. Update swaps between the land CharacterMotor and the swimming motor
 * depending on water, picks a speed from the typ state, steers toward or wanders around a target,
 * and triggers jumps when blocks or boat hulls are ahead. The two Hit overloads and KillOnHit
 * subtract health and set typ to 2; on death they turn on the ragdoll and start ReSpawn, which
 * requests a replacement and destroys this object once the ragdoll allows it. Follow and UnFollow
 * switch pet state through static Inventory and PetAI fields. Awake caches hlava, player and both
 * motors, and Update depends on them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonkeyAI : MonoBehaviour, IDamegable, IBotable
{
	/// <summary>
	/// Current health; Awake copies the inspector value into maxHP, so the starting value is also
	/// the cap that Follow heals up to.
	/// </summary>
	public float HP;
	public int damage;
	public Block[] item;
	public int id;
	public bool pos;
	/// <summary>
	/// Behaviour state read throughout Update. Awake sets 1 and every hit sets 2; Follow and
	/// reaching a leaf top turn 2 back into 1. On land, 0 stands still, 1 walks at 0.4 times
	/// speedMultiplied, 2 runs at an unscaled 1.3, and -1 leaves the last move direction untouched.
	/// </summary>
	public int typ;
	float sfxTimer;
	/// <summary>
	/// time and angle hold the current random wander turn; jump counts down the seconds before
	/// Update releases inputJump.
	/// </summary>
	float time, angle, jump;
	/// <summary>
	/// Once true, Update returns at once and the death branches of the hit methods do not run
	/// again.
	/// </summary>
	public bool kaput;
	/// <summary>
	/// Set by OtocenyTrue when a facing turn finishes; while true the mob stands still, plays climb
	/// and keeps movementMotor.pavuk on.
	/// </summary>
	public bool mozes;
	/// <summary>
	/// On land and not following, stays true for up to 15 seconds of casCakaj after the mob is
	/// lifted onto a leaf top, and movement input is skipped meanwhile.
	/// </summary>
	bool cakaj;
	float casCakaj;
	public bool follow;
	GameObject hlava;
	GameObject player;
	public GameObject target;
	public float distance;
	public bool utekajBlizsie;
	/// <summary>
	/// While icHet is true no new snap turn starts; Update clears it once timeHet runs out, and
	/// timeHet is set to 2 seconds when a climb is abandoned.
	/// </summary>
	public bool icHet;
	public float timeHet;
	[HideInInspector]
	public CharacterMotor movementMotor;
	CharacterMotorSwimming swimmingMotor;
	/// <summary>
	/// Phase inside the 30-frame probe cycle: the frame where frameCount % 30 equals it probes for
	/// a jump, and the frame five later probes for turning or climbing.
	/// </summary>
	public int magicNumber;
	public float maxHP;
	public GameObject _smallCube;
	public GameObject objWithAnim;
	public GameObject[] objWithMat;
	public int[] sfx;
	public int[] sfxHit;
	public bool pasca;
	public Vector3 pascaPos;
	public RagdollControl ragdollControl;
	public Animation materialAnimation;

	public string walkAnim = "walk", runAnim = "run";
	public string transformUp = "transformUp", transformDown = "transformDown";
	public int sfxDie = -1;
	public GameObject soundSourceParent;

	[HideInInspector]
	public bool isOnBoat; // zvire je na lodi
	[HideInInspector]
	public bool playerIsOnBoat; // hrac je na lodi
	[HideInInspector]
	public Transform boatPosition;
	[SerializeField] [Tooltip("Collider that collide with boats, because mob layer not collider with boats, that collider copy CharacterCollider")]
	private CapsuleCollider colliderForBoats;

	/// <summary>
	/// Seconds left to keep holdingInputJump pressed; while positive, the water branch is skipped
	/// so a jump out of water is not overwritten by swim input.
	/// </summary>
	float autojumphold;
	float autojumpwater;

	public bool spawner;

	[SerializeField]
	float speedMultiplied = 1.0f;

	public float mass = 100f;

    #region MonoBehaviour
    void Awake()
	{
		maxHP = HP;
		// The first ambient sound comes 2 to 5 seconds after spawn; later ones come every 10 to 20
		// seconds.
		sfxTimer = UnityEngine.Random.Range(2f,5f);
		typ = 1;
		pasca = false;
		icHet = false;
		hlava = transform.Find("Hlava").gameObject;
		player = GameObject.FindGameObjectWithTag("Player").gameObject;
		hlava.GetComponent<Animation>().Play("hlavaUp");
		movementMotor = GetComponent<CharacterMotor>();
		swimmingMotor = GetComponent<CharacterMotorSwimming>();
	}

	// Update is called once per frame
	void Update()
	{
		// Nothing runs during map generation, pause, outside play, or after death.
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput)
		{
			return;
		}

		if(autojumpwater > 0)
		{
			autojumpwater -= 1;
		}

		Vector3 speed = Vector3.zero;
		// Falling below y 0 kills with EnemyGenerator.deadHP and player 0, so no kill statistic
		// and no hit sound.
		if (transform.position.y < 0)
		{
			Hit(EnemyGenerator.deadHP, 0);
		}

		// A missing target, whether never set, cleared by UnFollow or an attack, or destroyed,
		// falls back to the player.
		if (!target)
		{
			target = player;
			swimmingMotor.inputEmersion = true;
		}

		if (timeHet > 0)
		{
			timeHet -= Time.deltaTime;
		}
		else
		{
			icHet = false;
		}
		// Squared distance; the attack check below compares it with 4.5, which is about 2.12
		// units.
		distance = (transform.position - target.transform.position).sqrMagnitude;
		// The swim branch runs only off a boat and with no pending jump hold; motors are swapped
		// only on the transition into water.
		if (swimmingMotor.IsInWater() && !isOnBoat && autojumphold <= 0)
		{
			if (!swimmingMotor.enabled)
			{
				hlava.GetComponent<Animation>().Play("hlavaUp");
				
				if(!follow && target && target.layer == 27)
				{
					swimmingMotor.inputEmersion = true;
				}
				swimmingMotor.enabled = true;
				movementMotor.enabled = false;
			}

			// A following pet is clamped 2 units inside the map on x and z, while any other mob
			// dies once it crosses the 1-unit margin. With Map.size 64, a pet stays within [2, 62]
			// and a wild mob dies past 63 or below 1.
			if (follow)
			{
				if (transform.position.x > Map.size - 2)
				{
					transform.position = new Vector3(Map.size - 2, transform.position.y, transform.position.z);
				}

				if (transform.position.x < 2)
				{
					transform.position = new Vector3(2, transform.position.y, transform.position.z);
				}

				if (transform.position.z > Map.size - 2)
				{
					transform.position = new Vector3(transform.position.x, transform.position.y, Map.size - 2);
				}

				if (transform.position.z < 2)
				{
					transform.position = new Vector3(transform.position.x, transform.position.y, 2);
				}
			}
			else if (transform.position.x > Map.size - 1 || transform.position.x < 1 || transform.position.z > Map.size - 1 || transform.position.z < 1)
			{
				Hit(EnemyGenerator.deadHP, 0);
			}
			
			// Swim speed is 0.5 for typ 1 and 1.0 for typ 2, times speedMultiplied; typ 0 gives
			// zero, so no boat check happens.
			speed = new Vector3(0, 0, 0.5f * typ) * speedMultiplied;

			if(!objWithAnim.GetComponent<Animation>().IsPlaying(walkAnim) && !objWithAnim.GetComponent<Animation>().IsPlaying(runAnim))
            {
				objWithAnim.GetComponent<Animation>().Play(walkAnim);
			}

			// If a hull is ahead, the mob jumps out of water with a 1-second hold. Otherwise
			// GetUnderBoatDirection multiplies speed by 1, 0 or -1 so the mob does not swim under
			// a hull.
			if (speed.z != 0)
			{
				if(CaneJumpOnBoat(speed.z > 0 ? 1 : -1, true))
				{
					autojumphold = 1;
					jump = 0.2f;
					movementMotor.inputJump = true;
					movementMotor.holdingInputJump = true;
					movementMotor.jumpFromWater = true;
				}
				else
				{
					speed *= GetUnderBoatDirection();
				}
			}
			
			swimmingMotor.inputMoveDirection = transform.TransformDirection(speed);
		}
		else
		{
			// A mob parented to another transform keeps its current motor on land.
			if (!movementMotor.enabled && transform.parent == null)
			{
				hlava.GetComponent<Animation>().Play("hlavaDown");
				swimmingMotor.enabled = false;
				movementMotor.enabled = true;
			}
			if (cakaj && !follow)
			{
				if (casCakaj < 15.0f)
				{
					casCakaj += Time.deltaTime;
				}
				else
				{
					casCakaj = 0;
					cakaj = false;

				}
			}
			else
			{
				// Priority order: climbing or typ 0 stands still, typ 2 or utekajBlizsie runs, and
				// anything else moves by typ.
				if (mozes || typ == 0)
				{
					speed = new Vector3(0, 0, 0);
				}
				else if (typ == 2 || utekajBlizsie)
				{
					speed = new Vector3(0, 0, 1.3f);
				}
				else
				{
					speed = new Vector3(0, 0, 0.4f * typ) * speedMultiplied;
				}

				if (speed.z != 0)
				{
					// Boat jumps are skipped when the mob is parented under the same root as its
					// target.
					if (!transform.parent || target.transform.root != transform.root)
					{
						if (isOnBoat)
						{
							// Inside a boat, a step ahead with headroom triggers a short jump only
							// when grounded; when airborne, the mob backs off by reversing speed.
							if (!movementMotor.holdingInputJump)
							{
								if (CaneJumpInsideBoat(speed.z > 0 ? 1 : -1))
								{
									if (movementMotor.IsGrounded())
									{
										jump = 0.2f;
										movementMotor.inputJump = true;
										autojumphold = 0.2f;
										movementMotor.holdingInputJump = true;
									}
									else
									{
										speed *= -1;
									}
								}
							}
						}
						else if (CaneJumpOnBoat(speed.z > 0 ? 1 : -1, false))
						{
							jump = 0.2f;
							movementMotor.inputJump = true;
							// Below y 20.5 the jump is held for 1 second to clear the hull side;
							// higher up, 0.2 seconds is enough.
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

				if(typ != -1)
                {
					movementMotor.inputMoveDirection = transform.TransformDirection(speed);
				}
			}
		}
		if (typ > 0)
		{
			// Probes run once per 30 frames at this mob's offset. A block within 1.5 units ahead
			// sets jump to 2, so inputJump stays pressed for 2 seconds.
			if (Time.frameCount % 30 == magicNumber && !mozes)
			{
				Vector3 dir = transform.TransformDirection(Vector3.forward);
				Ray ray = new Ray(transform.position + Vector3.up * 0.2f, dir);
				if (MapRayIntersection.RaycastOrg(Map.instance, ray, 1.5f))
				{
					movementMotor.inputJump = true;
					jump = 2;
				}
			}
			else if (Time.frameCount % 30 == magicNumber + 5)
			{
				Vector3 dir;
				dir = new Vector3();
				// While climbing, the probe casts upward to find what is overhead; otherwise it
				// casts forward to find a wall.
				if (mozes)
				{
					dir = transform.TransformDirection(Vector3.up);
				}
				else 
				{
					dir = transform.TransformDirection(Vector3.forward);
				}

				Ray ray = new Ray(transform.position + Vector3.up * 0.2f, dir);
				Vector3i hitPos;
				hitPos = new Vector3i();
				if (MapRayIntersection.RaycastOrg(Map.instance, ray, 1.5f, out hitPos))
				{
					if (!icHet)
					{
						// Snaps facing to the nearest axis over 0.75 seconds, and iTween calls
						// OtocenyTrue by name when done. A yaw of exactly 45, 135, 225 or 315
						// degrees matches no branch, so no turn starts.
						if ((transform.eulerAngles.y > 315 || transform.eulerAngles.y < 45))
						{
							iTween.RotateTo(gameObject, iTween.Hash("y", 0f, "time", 0.75f, "delay", 0.1f, "oncomplete", "OtocenyTrue", "oncompletetarget", gameObject));
						}
						else if (transform.eulerAngles.y > 45 && transform.eulerAngles.y < 135)
						{
							iTween.RotateTo(gameObject, iTween.Hash("y", 90f, "time", 0.75f, "delay", 0.1f, "oncomplete", "OtocenyTrue", "oncompletetarget", gameObject));
						}
						else if (transform.eulerAngles.y > 135 && transform.eulerAngles.y < 225)
						{
							iTween.RotateTo(gameObject, iTween.Hash("y", 180f, "time", 0.75f, "delay", 0.1f, "oncomplete", "OtocenyTrue", "oncompletetarget", gameObject));
						}
						else if (transform.eulerAngles.y > 225 && transform.eulerAngles.y < 315)
						{
							iTween.RotateTo(gameObject, iTween.Hash("y", 270f, "time", 0.75f, "delay", 0.1f, "oncomplete", "OtocenyTrue", "oncompletetarget", gameObject));
						}
					}
					if (mozes)
					{
						// Hitting a leaf overhead lifts the mob to the first empty height above it
						// and calms typ 2 back to 1. Any other block turns the mob 90 to 270
						// degrees, starts the 2-second cooldown and ends the climb.
						if (Map.instance.GetBlock(hitPos).block.IsLeaf())
						{
							transform.position = new Vector3(transform.position.x, Map.instance.GetHigherEmptyY(Vector3i.Floor(transform.position + Vector3.up)), transform.position.z);

							if (!follow)
							{
								cakaj = true;
							}
							if (typ == 2)
							{
								transform.localEulerAngles = Vector3.zero;
								hlava.GetComponent<Animation>().Play("hlavaUp");
								objWithAnim.GetComponent<Animation>().Play("transformUp");
								typ = 1;
							}
						}
						else
						{
							transform.localEulerAngles += new Vector3(0, Random.Range(90, 270), 0);
							icHet = true;
							timeHet = 2;
							movementMotor.pavuk = false;
							mozes = false;
						}
					}
				}
			}

			// Pet attack: it needs typ 2, PetAI.attack, a non-player target within about 2.12
			// units, and no run animation playing, so the run clip also acts as the attack
			// cooldown. A false result from HitEnemy.Hit drops the target and calms the mob.
			if (distance < 4.5f && !objWithAnim.GetComponent<Animation>().IsPlaying("run") && target && typ == 2 && PetAI.attack && target != player)
			{
				objWithAnim.GetComponent<Animation>().Play("run");

				if (!HitEnemy.Hit(gameObject, target, 20))
                {
					target = null;
					typ = 1;
				}
			}
			if (mozes)
			{
				if (!objWithAnim.GetComponent<Animation>().IsPlaying("climb"))
				{
					objWithAnim.GetComponent<Animation>().Play("climb");
				}
				Vector3 dir = transform.TransformDirection(Vector3.forward);
				Ray ray = new Ray(transform.position + Vector3.up * 0.2f, dir);
				// Water ends a climb just like a blocked top; on dry ground the climb lasts while
				// a block is within 1.5 units ahead.
				if (swimmingMotor.IsInWater())
				{
					transform.localEulerAngles += new Vector3(0, Random.Range(90, 270), 0);
					icHet = true;
					timeHet = 2;
					movementMotor.pavuk = false;
					mozes = false;
				}
				else
				{
					if (MapRayIntersection.RaycastOrg(Map.instance, ray, 1.5f))
					{
						if (!movementMotor.pavuk)
						{
							movementMotor.pavuk = true;
						}
					}
					else
					{
						movementMotor.pavuk = false;
						mozes = false;
					}
				}
			}
		}
		else if (pasca && Time.frameCount % 30 == 0)
		{
			Vector3 trapPos = pascaPos;
			Hit(1, -1);
			pascaPos = trapPos;
			if ((transform.position - pascaPos).sqrMagnitude > 1.5f)
			{
				pasca = false;
				typ = 2;
			}
		}
		else
		{
			movementMotor.pavuk = false;
			mozes = false;
		}
		// Steering: a wild mob whose target is not on layer 27 wanders, turning angle degrees
		// (between -1.5 and 1.5) per frame for a random 0.5 to 1.5 seconds. Otherwise the head
		// looks at the target and the body copies the head's yaw.
		if (typ == 1 || typ == 0 || typ == 3 || (typ == 2 && target != player && (!boatPosition || target.tag != "BoatPosition")))
		{
			if (!mozes)
			{
				if (!follow && target && target.layer != 27)
				{
					movementMotor.character.height = 1.5f;
					if (time <= 0)
					{
						time = UnityEngine.Random.Range(0.5f, 1.5f);
						angle = UnityEngine.Random.Range(-1.5f, 1.5f);
					}
					else
					{
						time -= Time.deltaTime;
						transform.Rotate(Vector3.up, angle);
					}
				}
				else
				{
					if (target)
					{
						float dis = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(target.transform.position.x, target.transform.position.z));
						if (!boatPosition || target.tag != "BoatPosition")
						{
							if (dis > 0.7f)
							{
								hlava.transform.LookAt(target.transform);
							}

							// Close to a layer 27 target while swimming, emersion input is
							// released.
							if (dis < 1.5f && target && target.layer == 27 && swimmingMotor.enabled)
							{
								swimmingMotor.inputEmersion = false;
							}
						}
						else
						{
							hlava.transform.LookAt(target.transform);
						}
					}
					transform.eulerAngles = new Vector3(transform.eulerAngles.x, hlava.transform.eulerAngles.y, transform.eulerAngles.z);
				}
			}
			else
			{
				movementMotor.character.height = 1f;
			}
		}
		else
		{
			movementMotor.character.height = 1f;
		}
		if (!mozes && !cakaj && typ == 1 && !utekajBlizsie && !objWithAnim.GetComponent<Animation>().IsPlaying(runAnim) && !objWithAnim.GetComponent<Animation>().IsPlaying(walkAnim))
		{
			objWithAnim.GetComponent<Animation>().Play(walkAnim);
		}
		else if (!mozes && !cakaj)
		{
			if (typ > 1 || utekajBlizsie)
			{
				if (!objWithAnim.GetComponent<Animation>().IsPlaying(runAnim) && !objWithAnim.GetComponent<Animation>().IsPlaying(walkAnim))
				{
					objWithAnim.GetComponent<Animation>().Play(runAnim);
				}
			}
		}

		// The countdowns release the inputs that the jump branches pressed, so each jump lasts
		// jump or autojumphold seconds.
		if(jump > 0)
        {
			jump -= Time.deltaTime;
			if(jump <= 0 && movementMotor.inputJump)
            {
				movementMotor.inputJump = false;
            }
        }

		if(autojumphold > 0)
        {
			autojumphold -= Time.deltaTime;
			if(autojumphold <= 0 && movementMotor.holdingInputJump)
            {
				movementMotor.holdingInputJump = false;
			}
        }

		if(autojumpwater > 0)
        {
			autojumpwater -= Time.deltaTime;
		}

		if (sfx.Length > 0)
		{
			if (sfxTimer > 0)
			{
				sfxTimer -= Time.deltaTime;
			}
			else
			{
				sfxTimer = Random.Range(10f, 20f);
				// Objects tagged mojaOpica play sfx[1] and all others play sfx[0], so a tagged mob
				// needs at least two entries.
				if (transform.tag == "mojaOpica")
				{
					Sound.Play(Sound.clip[sfx[1]], soundSourceParent);
				}
				else
				{
					Sound.Play(Sound.clip[sfx[0]], soundSourceParent);
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// Checked only on every 15th frame and never while a jump timer runs; when swimming toward an
	/// Untagged target it never reports a hull. A box just ahead at y 20.5 is tested only when the
	/// body spans y 20 but is below 21.5. For radius 0.4, the box centre sits 0.6 ahead with half
	/// extents 0.2, 0.5, 0.25.
	/// </summary>
	bool CaneJumpOnBoat(int direction, bool swiming)
	{
		if (jump > 0 || autojumpwater > 0 || Time.frameCount % 15 != 0 || (swiming && target.transform.tag == "Untagged"))
		{
			return false;
		}

		if(transform.position.y < 21.5f) // lod sa nachadza 21
		{
			if(transform.position.y + movementMotor.character.height > 20) // toto berie velkost zvieraca
			{
				Vector3 halfExtents = new Vector3(movementMotor.character.radius / 2f, 0.5f, 0.25f);
				Vector3 position = new Vector3(transform.position.x, 20.5f, transform.position.z) + transform.forward * direction * (movementMotor.character.radius + movementMotor.character.radius / 2f);
				return Physics.CheckBox(position, halfExtents, transform.rotation, 536870912, QueryTriggerInteraction.Ignore);
			}
		}

		return false;
	}

	/// <summary>
	/// Detects a step with headroom: a box at radius plus 0.25 ahead and 0.5 up must overlap the
	/// mask, while the same box 1.5 higher must be clear. Only the upper test ignores triggers.
	/// </summary>
	bool CaneJumpInsideBoat(int direction)
	{
		if(jump > 0 || autojumpwater > 0 || Time.frameCount % 15 != 0)
        {
			return false;
        }

		Vector3 position = movementMotor.character.transform.position + (transform.rotation * Vector3.forward) * direction * (movementMotor.character.radius + 0.25f);
		position = new Vector3(position.x, position.y + 0.5f, position.z);
		Vector3 halfExtents = new Vector3(movementMotor.character.radius / 2, 0.25f, 0.25f);

		return Physics.CheckBox(position, halfExtents, transform.rotation, 1048576) && !Physics.CheckBox(position + transform.up * 1.5f, halfExtents, transform.rotation, 1048576, QueryTriggerInteraction.Ignore);
	}

	/// <summary>
	/// Returns a multiplier for swim speed: 1 toward an Untagged target or once the body top
	/// reaches y 20.5, -1 when a column box at y 20.5 overlaps the mask, and 0 when nothing is
	/// there.
	/// </summary>
	int GetUnderBoatDirection()
    {
		if(target.transform.tag == "Untagged")
		{
			return 1;
		}

		if (transform.position.y + movementMotor.character.height < 20.5f) // lod sa nachadza 21
		{
			Vector3 position = new Vector3(transform.position.x, 20.5f, transform.position.z);
			if (Physics.CheckBox(position, new Vector3(movementMotor.character.radius, 0.5f, movementMotor.character.radius), transform.rotation, 536870912, QueryTriggerInteraction.Ignore))
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
		else
		{
			return 1;
		}
	}

	/// <summary>
	/// A non-null first parameter must be a Transform, or the cast throws.
	/// </summary>
	public void UpdateBoat(params object[] parameters)
	{
		if(parameters != null && parameters[0] != null)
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

	/// <summary>
	/// Tells the boat at the root of the hierarchy to refresh its pet when this mob is aboard.
	/// </summary>
	void OnBoatChangePet()
    {
		// ak sme na lodi treba zmenit pohladenie lode
		if (isOnBoat)
		{
			BaseBoat baseBoat = transform.root.GetComponent<BaseBoat>();
			if (baseBoat)
			{
				baseBoat.UpdatePet();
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

	#region IBotable
	public Transform myTransform { get { return transform; } }
	public GameObject myGameobject { get { return gameObject; } }
	public bool CaneGoOnBoat { get { return true; } }
	public bool IsPlayer { get { return false; } }
	/// <summary>
	/// True only for the object stored as Inventory.opica.
	/// </summary>
	public bool IsPet { get { return gameObject == Inventory.opica; } }
	public bool AIDriveMode { get { return false; } }
    #endregion

    /// <summary>
    /// When prechod is true, feeding, healing and adoption are skipped. Feeding adds 1250 to
    /// opicaTime, capped at 2500, or sets it to 2500 with fullOddanost. Healing adds the integer
    /// part of maxHP/4, so maxHP 10 heals 2 up to the cap.
    /// </summary>
    public void Follow(bool prechod, bool fullOddanost)
	{
		if (!follow)
		{
			follow = true;
		}
		if (cakaj)
		{
			cakaj = false;
		}
		swimmingMotor.inputEmersion = true;
		OnBoatChangePet();
		target = player;
		if (typ == 2)
		{
			typ = 1;
		}
		if (!prechod)
		{
			if (Inventory.opicaTime + 1250f < 2500f && !fullOddanost)
			{
				Inventory.opicaTime += 1250f;
			}
			else
			{
				Inventory.opicaTime = 2500f;
			}
			float newHealth = HP + (int)(maxHP / 4);
			HP = newHealth > maxHP ? maxHP : newHealth;
		}
		// Adoption overwrites the opicaTime set above with 1250 or 2500. Random.Range on ints
		// excludes its upper bound, so only clips 196 and 197 play.
		if (PetAI.mozesFollow && !prechod)
		{
			FindObjectOfType<MobGenerator>().TrySpawn(id, !pos);
			Sound.Play(Sound.clip[Random.Range(196, 198)], Sound.LISTENER.TV);
			Inventory.instance.UpgradePet(0);
			Inventory.opicaTime = fullOddanost ? 2500f : 1250f;
			speedMultiplied = 1.5f;
		}
		GetComponent<CheckDistance>().IamPet(true);
	}

	/// <summary>
	/// Only retargets; follow state and pet bookkeeping stay unchanged.
	/// </summary>
	public void Follow(GameObject kocka)
	{
		target = kocka;
	}

	/// <summary>
	/// Reverses adoption: it clears the static pet slot and boat info, retags the object, and
	/// restores the normal speed.
	/// </summary>
	public void UnFollow()
	{
		follow = false;
		PetAI.mozesFollow = true;
		transform.tag = "monkey";
		Inventory.opica = null;
		OnBoatChangePet();
		Inventory.instance.UpgradePet(-1);
		Sound.Play(Sound.clip[198], Sound.LISTENER.TV);
		target = null;
		GetComponent<CheckDistance>().IamPet(false);
		playerIsOnBoat = false;
		boatPosition = null;
		speedMultiplied = 1f;
	}

	/// <summary>
	/// Called by name as the iTween oncomplete target, so renaming it breaks climbing.
	/// </summary>
	void OtocenyTrue()
	{
		mozes = true;
	}

    #region HitFunctions

    /// <summary>
    /// A player of -1 marks the mob as pasca at its current spot and gives the rigidbody a very
    /// large mass. A positive player counts the kill and plays hit sounds; 0 does neither.
    /// </summary>
    public void Hit(float damage, int player)
    {
        HP -= damage;
		movementMotor.inputJump = true;
        typ = 2;

        if (player == -1)
        {
            pasca = true;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000;
        }

		if (HP <= 0 && !kaput)
		{
            if(player > 0)
            {
                FindObjectOfType<Statistika>().OnKill("opica");
            }
			Debug.Log($"{transform.name} kaput");

			if (sfxDie != -1)
			{
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			}
			kaput = true;

			if (isOnBoat)
            {
				BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
                transform.SetParent(null);
			}

			if (!GameManager.survival && spawner)
			{
				Inventory.pocetAnimalsCretive++;
				Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
			}

			if (materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}

			StartCoroutine(EndOfHit(0.15f));
			// Death detaches the mob from any boat, turns on the ragdoll and hands cleanup to
			// ReSpawn. The pet slot is freed when the mob was following.
			ragdollControl.TurnOn();

			if (follow)
			{
				PetAI.mozesFollow = true;
				FindObjectOfType<Inventory>().UpgradePet(-1);
			}

			StartCoroutine(ReSpawn(false));
		}
        else
        {
			if (sfxHit.Length > 0 && !kaput && player > 0)
			{
				Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);
			}

			StartCoroutine(EndOfHit(0.15f));

			if (materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
        }
    }

    /// <summary>
    /// Knockback pushes horizontally away from enemy by force/(10*mass), halved on land. For
    /// example, force 1000 and mass 100 on land gives 0.5 units. It is skipped for a pet that is
    /// parented.
    /// </summary>
    public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		HP -= damage;
		if(!IsPet || transform.parent == null)
        {
			Vector3 speed = (new Vector3(transform.position.x - enemy.x, 0, transform.position.z - enemy.z)).normalized * (swimmingMotor.enabled ? 1f : 0.5f)  * force / (10 * mass);
			movementMotor.character.Move(speed);
		}

		movementMotor.inputJump = true;
		typ = 2;

        if (player == -1)
        {
            pasca = true;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000;
        }

		if (HP <= 0 && !kaput)
		{
            if(player > 0)
            {
                FindObjectOfType<Statistika>().OnKill("opica");
            }
			Debug.Log($"{transform.name} kaput");

			if (sfxDie != -1)
			{
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			}
			kaput = true;
			if (!GameManager.survival && spawner)
			{
				Inventory.pocetAnimalsCretive++;
				Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
			}

			if (isOnBoat)
			{
				BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
				transform.SetParent(null);
			}

			StartCoroutine(EndOfHit(0.15f));

			if (materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}

			// A positive radius makes the ragdoll burst outward from enemy; otherwise it is flung
			// away from enemy with an upward component of 1 per horizontal unit, scaled by force.
			if (radius > 0)
			{
				Debug.Log("Turn On with explossion");
				ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
				StartCoroutine(ReSpawn(true));
			}
			else
			{
				Vector2 flatEnemy = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
				Vector3 direction = new Vector3(flatEnemy.x, 1, flatEnemy.y);
				ragdollControl.TurnOnWithForce(direction * force);
				StartCoroutine(ReSpawn(false));
			}

			if (follow)
			{
				PetAI.mozesFollow = true;
				FindObjectOfType<Inventory>().UpgradePet(-1);
			}
		}
        else
        {
			if (sfxHit.Length > 0 && !kaput && player > 0)
			{
				Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);
			}

			StartCoroutine(EndOfHit(0.15f));

			if (materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
        }
	}

	#endregion

	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
    {
		// Kills regardless of damage and runs the same death sequence, without a kill statistic.
		HP = 0;
		Vector3 speed = (new Vector3(transform.position.x - enemy.x, 0, transform.position.z - enemy.z)).normalized * (swimmingMotor.enabled ? 1f : 0.5f) * force / (10 * mass);
		movementMotor.character.Move(speed);

		movementMotor.inputJump = true;
		if (!kaput)
		{
			Debug.Log($"{transform.name} kaput");

			if (sfxDie != -1)
			{
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			}
			kaput = true;

			if (isOnBoat)
			{
				BoatColliderManager.instance.OnDestroyItem(gameObject, transform.root.gameObject);
				transform.SetParent(null);
			}

			StartCoroutine(EndOfHit(0.15f));

			if (materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}

			if (spawner)
			{
				Inventory.pocetAnimalsCretive++;
				Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
			}

			if (follow)
			{
				PetAI.mozesFollow = true;
				FindObjectOfType<Inventory>().UpgradePet(-1);
			}

			if (radius > 0)
			{
				Debug.Log("Turn On with explossion");
				ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
				StartCoroutine(ReSpawn(true));
			}
			else
			{
				Vector2 flatEnemy = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
				Vector3 direction = new Vector3(flatEnemy.x, 1, flatEnemy.y);
				ragdollControl.TurnOnWithForce(direction * force);
				StartCoroutine(ReSpawn(false));
			}
		}
	}

	/// <summary>
	/// Releases the jump that a hit pressed after the given delay.
	/// </summary>
	IEnumerator EndOfHit(float time)
    {
		yield return new WaitForSeconds(time);

		movementMotor.inputJump = false;
	}

	/// <summary>
	/// Waits 1 second, asks MobGenerator for a replacement, then polls each frame until the ragdoll
	/// allows destruction. It destroys the object after the fade clip when one exists, and at once
	/// otherwise.
	/// </summary>
	IEnumerator ReSpawn(bool vybuch)
    {
		yield return new WaitForSeconds(1);
		if (GameManager.survival)
		{
			FindObjectOfType<MobGenerator>().TrySpawn(id, !pos);
		}
		else if(!spawner)
        {
			FindObjectOfType<MobGenerator>().SpawnNewInCreative();
		}
		do
		{
			yield return null;
		}
		while (!ragdollControl.CaneDestroy());

		if (materialAnimation)
		{
			materialAnimation.Play("DisapearMobMaterialAnimationBody");
			Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
		}
		else
		{
			Destroy(gameObject);
		}

		Debug.Log("Destroy " + name);
	}

	public bool Kaput { get { return kaput; } set { kaput = value; } }

	public bool Pasca { get{ return pasca; } set { pasca = value; } }
}
