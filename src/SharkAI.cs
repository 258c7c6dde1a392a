/*
 * Steers one swimming enemy each frame toward the nearer player, a nearby mob or a fish, and
 * handles its damage, death, loot drop and replacement. Update forces the swimming motor on and
 * the walking motor off, then picks a target by squared horizontal distance. It turns away from
 * map blocks and boats ahead, otherwise turns step by step toward the target, and sets forward
 * speed through the swimming motor. The three damage methods share one death path: set kaput, tip
 * the body over with iTween and start ReSpawn. ReSpawn drops a random block in survival, asks
 * SharkGenerator for a replacement at another slot and destroys this object.
 */
using System;
using System.Collections;
using UnityEngine;

public class SharkAI : MonoBehaviour, IDamegable
{
	public float HP;

	public Block[] item;

	public GameObject _smallCube;

	public GameObject objWithAnim;

	public GameObject[] objWithMat;

	public int[] sfx;

	/// <summary>
	/// Only the value 2 enables the steering branch in Update. It also scales speed: 2 gives a
	/// forward input of 0.2*6 = 1.2 for id 0 and 0.25*6 = 1.5 otherwise.
	/// </summary>
	internal int typ = 2;

	/// <summary>
	/// Index of this prefab in SharkGenerator.mob, set by the generator after instantiation. Id 1
	/// is not put off by the shark head, and id 2 turns to fish whenever no mob is closer.
	/// </summary>
	public int id;

	/// <summary>
	/// Spawn slot passed to SharkGenerator.Spawn; ReSpawn advances it by two, wrapping within 0 to
	/// 3.
	/// </summary>
	public int pos;

	private CharacterMotor movementMotor;

	private CharacterMotorSwimming swimmingMotor;

	private GameObject[] player;

	private int pId;

	private float time;

	public bool kaput;

	private float sfxTimer;

	/// <summary>
	/// Seconds since the last obstacle turn, capped at about 2.5; steering toward the target
	/// resumes only after 2.
	/// </summary>
	private float cas;

	/// <summary>
	/// Signed turn step in degrees per frame. It flips when a turn moves the heading further from
	/// the target, and obstacle turns use four times its negation.
	/// </summary>
	private int smer = 2;

	private RaycastHit hit;

	public Animation materialAnimation;

	private Animation objAnim;

	public string runAnim = "run";

	public string hitAnim = "hit";

	public int sfxHit = -1;

	public int sfxDie = -1;

	private void Awake()
	{
		sfxTimer = UnityEngine.Random.Range(2f, 5f);
		movementMotor = GetComponent<CharacterMotor>();
		swimmingMotor = GetComponent<CharacterMotorSwimming>();
		player = new GameObject[2];
		// In multiplayer the first player object is named Player1 instead of Player; player[1] is
		// only read when GameManager.mpl is set.
		player[0] = GameObject.Find((!GameManager.mpl) ? "Player" : "Player1");
		player[1] = GameObject.Find("Player2");
		objAnim = objWithAnim.GetComponent<Animation>();
	}

	private void Update()
	{
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput)
		{
			return;
		}
		// Distances are squared and measured on the XZ plane only, so 1600 means 40 units, 625
		// means 25 and 100 means 10.
		float sqrDistance0 = Vector2.SqrMagnitude(new Vector2(player[0].transform.position.x, player[0].transform.position.z) - new Vector2(base.transform.position.x, base.transform.position.z));
		float sqrDistance1 = (!GameManager.mpl) ? float.MaxValue : Vector2.SqrMagnitude(new Vector2(player[1].transform.position.x, player[1].transform.position.z) - new Vector2(base.transform.position.x, base.transform.position.z));
		float targetSqrDistance = Mathf.Min(sqrDistance0, sqrDistance1);
		// A tie picks player[1] in multiplayer, because index 0 needs a strictly smaller distance.
		pId = ((!GameManager.mpl || sqrDistance0 < sqrDistance1) ? 0 : 1);
		// Falling below y = 1 kills the shark with a player value of 0, so no kill statistic is
		// recorded.
		if (base.transform.position.y < 1f)
		{
			Hit(EnemyGenerator.deadHP, 0);
		}
		swimmingMotor.inputEmersion = true;
		swimmingMotor.enabled = true;
		movementMotor.enabled = false;
		if (typ == 2)
		{
			GameObject target;
			GameObject[] mobs = GameObject.FindGameObjectsWithTag("mob");
			// A player beyond 40 units is replaced by a 120000 threshold (about 346 units), so any
			// mob inside that range wins over the distant player.
			if (targetSqrDistance > 1600f)
			{
				targetSqrDistance = 120000f;
			}
			int nearestMob = -1;
			// Objects whose name contains Sailfish never target mobs.
			if (mobs != null && !base.transform.name.Contains("Sailfish"))
			{
				for (int i = 0; i < mobs.Length; i++)
				{
					float mobSqrDistance = Vector2.SqrMagnitude(new Vector2(mobs[i].transform.position.x, mobs[i].transform.position.z) - new Vector2(base.transform.position.x, base.transform.position.z));
					if (targetSqrDistance > mobSqrDistance)
					{
						targetSqrDistance = mobSqrDistance;
						nearestMob = i;
					}
				}
			}
			if (nearestMob > -1)
			{
				target = mobs[nearestMob];
			}
			else
			{
				target = player[pId];
				// Fish become the target if the player carries the shark head (unless id is 1),
				// rides a boat whose id isn't 1, or this shark has id 2. If no fish is found, the
				// player stays the target.
				if ((target.GetComponent<Stats>().FindSharkHead() && id != 1) || (target.GetComponent<Stats>().onBoat && target.GetComponent<Stats>().boat.id != 1) || id == 2)
				{
					GameObject[] fishes = GameObject.FindGameObjectsWithTag("fish");
					targetSqrDistance = 120000f;
					int nearestFish = -1;
					if (fishes != null)
					{
						// Only every fourth fish is checked, at indices 0, 4, 8 and so on.
						for (int j = 0; j < fishes.Length; j += 4)
						{
							float fishSqrDistance = Vector2.SqrMagnitude(new Vector2(fishes[j].transform.position.x, fishes[j].transform.position.z) - new Vector2(base.transform.position.x, base.transform.position.z));
							if (targetSqrDistance > fishSqrDistance)
							{
								targetSqrDistance = fishSqrDistance;
								nearestFish = j;
							}
						}
					}
					if (nearestFish > -1)
					{
						target = fishes[nearestFish];
					}
				}
			}
			Vector3 forward = base.transform.TransformDirection(Vector3.forward);
			// The shark dives only when the target is more than 2.5 units below it and within 25
			// units horizontally; otherwise the motor keeps rising.
			if (target.transform.position.y + 2.5f < base.transform.position.y && targetSqrDistance < 625f)
			{
				swimmingMotor.inputEmersion = false;
			}
			else
			{
				swimmingMotor.inputEmersion = true;
			}
			Vector3 move;
			if (id == 0)
			{
				move = new Vector3(0f, 0f, 0.2f * (typ * 3));
			}
			else
			{
				move = new Vector3(0f, 0f, 0.25f * (typ * 3));
			}
			Ray ray = default(Ray);
			// Even frames probe 1.5 below the centre and odd frames 1.5 above, so both heights are
			// covered every two frames.
			if (Time.frameCount % 2 == 0)
			{
				ray = new Ray(base.transform.position - Vector3.up * 1.5f, forward);
			}
			else
			{
				ray = new Ray(base.transform.position + Vector3.up * 1.5f, forward);
			}
			Ray forwardRay = new Ray(base.transform.position, forward);
			// A map hit within 8 units on the alternating ray, or within 5 straight ahead, turns
			// the shark by -4*smer degrees and resets cas.
			if (MapRayIntersection.RaycastOrg(Map.instance, ray, 8f) || MapRayIntersection.RaycastDodo(Map.instance, forwardRay, 5f))
			{
				base.transform.eulerAngles += new Vector3(0f, smer * -4, 0f);
				cas = 0f;
			}
			else
			{
				bool rayHit = false;
				if (Physics.Raycast(forwardRay, out hit, 5f))
				{
					rayHit = true;
				}
				if (rayHit && hit.transform.tag == "boat")
				{
					base.transform.eulerAngles += new Vector3(0f, smer * -4, 0f);
					cas = 0f;
				}
				else
				{
					if (cas < 2.5f)
					{
						cas += Time.deltaTime;
					}
					// Once cas passes 2, the shark yaws by smer each frame. If the new heading is
					// further from the target than the old one, smer flips so the next frame turns
					// the other way.
					if (cas > 2f)
					{
						Vector2 from = new Vector2(target.transform.position.x, target.transform.position.z) - new Vector2(base.transform.position.x, base.transform.position.z);
						float angle = Vector2.Angle(new Vector2(base.transform.forward.x, base.transform.forward.z), from);
						if (angle > 0f)
						{
							base.transform.eulerAngles += new Vector3(0f, smer, 0f);
						}
						Vector2 to = new Vector2(target.transform.position.x, target.transform.position.z) - new Vector2(base.transform.position.x, base.transform.position.z);
						if (Vector2.Angle(new Vector2(base.transform.forward.x, base.transform.forward.z), to) > angle)
						{
							smer *= -1;
						}
					}
				}
			}
			swimmingMotor.inputMoveDirection = base.transform.TransformDirection(move);
			// Within 10 units the run animation starts unless run or hit is already playing. For a
			// player at or below height 20, clip 18 plays once, tagged jawssound, so a second copy
			// isn't started.
			if (targetSqrDistance < 100f)
			{
				if (target.tag == "Player")
				{
					if (player[pId].transform.position.y <= 20f && GameObject.FindGameObjectsWithTag("jawssound").Length == 0)
					{
						if (!GameManager.mpl)
						{
							Sound.Play(Sound.clip[18], "jawssound");
						}
						else
						{
							// In multiplayer the sound goes to the left listener for player 0 and
							// to the right listener for player 1.
							Sound.Play(Sound.clip[18], "jawssound", (pId != 0) ? Sound.LISTENER.R : Sound.LISTENER.L);
						}
					}
				}
				if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim))
				{
					objAnim.Play(runAnim);
				}
			}
			// Ambient sounds play at random intervals of 2 to 5 seconds, each time picking a
			// random entry of sfx.
			if (sfx.Length > 0)
			{
				if (sfxTimer > 0f)
				{
					sfxTimer -= Time.deltaTime;
				}
				else
				{
					sfxTimer = UnityEngine.Random.Range(2f, 5f);
					Sound.Play(Sound.clip[sfx[UnityEngine.Random.Range(0, sfx.Length)]], base.gameObject);
				}
			}
		}
		else
		{
			swimmingMotor.inputMoveDirection = base.transform.TransformDirection(0f, 0f, 0f);
		}
	}

	/// <summary>
	/// Subtracts damage and plays the hit animation; kaput guards the death path so it runs once. A
	/// player value of 0 skips the kill statistic and the hit sound, but not the death sound.
	/// </summary>
	public void Hit(float damage, int player = 1)
	{
		HP -= damage;
		objAnim.Play(hitAnim);
		if (HP <= 0f && !kaput)
		{
			if (player > 0)
			{
				UnityEngine.Object.FindObjectOfType<Statistika>().OnKill("shark");
			}
			UnityEngine.Debug.Log(base.transform.name + " kaput");
			if (sfxDie != -1)
			{
				Sound.Play(Sound.clip[sfxDie], base.gameObject);
			}
			kaput = true;
			iTween.RotateTo(base.gameObject, iTween.Hash("z", -90f, "time", 0.75f));
			if ((bool)materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
			StartCoroutine(ReSpawn());
		}
		else
		{
			if (sfxHit != -1 && player > 0)
			{
				Sound.Play(Sound.clip[sfxHit], base.gameObject);
			}
			if ((bool)materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
		}
	}

	/// <summary>
	/// Behaves like Hit(float, int); enemy, force and radius are not read.
	/// </summary>
	public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		HP -= damage;
		objAnim.Play(hitAnim);
		if (HP <= 0f && !kaput)
		{
			if (player > 0)
			{
				UnityEngine.Object.FindObjectOfType<Statistika>().OnKill("shark");
			}
			UnityEngine.Debug.Log(base.transform.name + " kaput");
			if (sfxDie != -1)
			{
				Sound.Play(Sound.clip[sfxDie], base.gameObject);
			}
			kaput = true;
			iTween.RotateTo(base.gameObject, iTween.Hash("z", -90f, "time", 0.75f));
			if ((bool)materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
			StartCoroutine(ReSpawn());
		}
		else
		{
			if (sfxHit != -1 && player > 0)
			{
				Sound.Play(Sound.clip[sfxHit], base.gameObject);
			}
			if ((bool)materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
		}
	}

	/// <summary>
	/// Kills regardless of damage and records no kill statistic.
	/// </summary>
	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		HP = 0f;
		objAnim.Play(hitAnim);
		if (!kaput)
		{
			UnityEngine.Debug.Log(base.transform.name + " kaput");
			if (sfxDie != -1)
			{
				Sound.Play(Sound.clip[sfxDie], base.gameObject);
			}
			kaput = true;
			iTween.RotateTo(base.gameObject, iTween.Hash("z", -90f, "time", 0.75f));
			if ((bool)materialAnimation)
			{
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
			StartCoroutine(ReSpawn());
		}
	}

	private IEnumerator ReSpawn()
	{
		// Waits for the 0.75 s tip-over rotation before dropping loot and spawning the
		// replacement.
		yield return new WaitForSeconds(0.75f);
		if (GameManager.survival && item.Length > 0)
		{
			int itemIndex = UnityEngine.Random.Range(0, item.Length);
			// The drop lands at the floored position, offset by 0.25, 0.5 or 0.75 on x and z and
			// by 0.25 upward.
			GameObject drop = UnityEngine.Object.Instantiate(_smallCube, (Vector3)Vector3i.Floor(base.transform.position) + new Vector3(0.25f * UnityEngine.Random.Range(1, 4), 0.25f, 0.25f * UnityEngine.Random.Range(1, 4)), new Quaternion(0f, 0f, 0f, 0f)) as GameObject;
			drop.GetComponent<SmallCubeCollision>().block = item[itemIndex];
			if (!GameManager.mpl && (bool)Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
			{
				UnityEngine.Object.FindObjectOfType<Inventory>().PetZaBananom(Inventory.petId, drop);
			}
		}
		// Advances the slot by two with wrap-around: 0 goes to 2, 1 to 3, 2 to 0 and 3 to 1,
		// because pos + 2 > 3 subtracts 4 first.
		if (pos + 2 > 3)
		{
			pos -= 4;
		}
		UnityEngine.Object.FindObjectOfType<SharkGenerator>().Spawn(id, pos + 2);
		if ((bool)materialAnimation)
		{
			materialAnimation.Play("DisapearMobMaterialAnimationBody");
			// With a material animation, destruction waits the length of the disappear clip so it
			// can play out.
			UnityEngine.Object.Destroy(base.gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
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

	/// <summary>
	/// Always reports false and ignores assignments.
	/// </summary>
	public bool Pasca
	{
		get
		{
			return false;
		}
		set
		{
		}
	}
}
