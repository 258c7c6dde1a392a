using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Swims toward the nearest target, turns away from terrain and boats, and on death drops loot and
/// asks SharkGenerator for a replacement.
/// </summary>
public class SharkAI : MonoBehaviour, IDamegable
{
	public float HP;

	public Block[] item;

	public GameObject _smallCube;

	public GameObject objWithAnim;

	public GameObject[] objWithMat;

	public int[] sfx;

	internal int typ = 2;

	public int id;

	public int pos;

	private CharacterMotor movementMotor;

	private CharacterMotorSwimming swimmingMotor;

	private GameObject[] player;

	private int pId;

	private float time;

	public bool kaput;

	private float sfxTimer;

	private float cas;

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
		// Squared horizontal distances; thresholds below are squared too (1600 = 40 units, 625 =
		// 25, 100 = 10).
		float num = Vector2.SqrMagnitude(new Vector2(player[0].transform.position.x, player[0].transform.position.z) - new Vector2(base.transform.position.x, base.transform.position.z));
		// In single player the second player is given max float so player 0 always wins the
		// comparison.
		float num2 = (!GameManager.mpl) ? 3.40282347E+38f : Vector2.SqrMagnitude(new Vector2(player[1].transform.position.x, player[1].transform.position.z) - new Vector2(base.transform.position.x, base.transform.position.z));
		float b = Mathf.Min(num, num2);
		pId = ((!GameManager.mpl || num < num2) ? 0 : 1);
		// Below height 1 the shark is killed outright.
		if (base.transform.position.y < 1f)
		{
			Hit(EnemyGenerator.deadHP, 0);
		}
		swimmingMotor.inputEmersion = true;
		swimmingMotor.enabled = true;
		movementMotor.enabled = false;
		if (typ == 2)
		{
			GameObject gameObject;
			GameObject[] array = null;
			array = GameObject.FindGameObjectsWithTag("mob");
			// A player farther than 40 units is replaced by a large threshold so any mob within
			// about 346 units is preferred.
			if (b > 1600f)
			{
				b = 120000f;
			}
			int num3 = -1;
			// Sailfish never pick mobs, only the player or fish.
			if (array != null && !base.transform.name.Contains("Sailfish"))
			{
				for (int i = 0; i < array.Length; i++)
				{
					float b2 = Vector2.SqrMagnitude(new Vector2(array[i].transform.position.x, array[i].transform.position.z) - new Vector2(base.transform.position.x, base.transform.position.z));
					if (b > b2)
					{
						b = b2;
						num3 = i;
					}
				}
			}
			if (num3 > -1)
			{
				gameObject = array[num3];
			}
			else
			{
				gameObject = player[pId];
				// Falls back to fish when the player carries a shark head, is on a boat whose id
				// isn't 1, or the shark id is 2.
				if ((gameObject.GetComponent<Stats>().FindSharkHead() && id != 1) || (gameObject.GetComponent<Stats>().onBoat && gameObject.GetComponent<Stats>().boat.id != 1) || id == 2)
				{
					GameObject[] array2 = null;
					array2 = GameObject.FindGameObjectsWithTag("fish");
					b = 120000f;
					int num4 = -1;
					if (array2 != null)
					{
						// Only every fourth fish is examined.
						for (int j = 0; j < array2.Length; j += 4)
						{
							float a = Vector2.SqrMagnitude(new Vector2(array2[j].transform.position.x, array2[j].transform.position.z) - new Vector2(base.transform.position.x, base.transform.position.z));
							if (b > a)
							{
								b = a;
								num4 = j;
							}
						}
					}
					if (num4 > -1)
					{
						gameObject = array2[num4];
					}
				}
			}
			Vector3 forward = base.transform.TransformDirection(Vector3.forward);
			// Dives only when the target is over 2.5 below and within 25 units.
			if (gameObject.transform.position.y + 2.5f < base.transform.position.y && b < 625f)
			{
				swimmingMotor.inputEmersion = false;
			}
			else
			{
				swimmingMotor.inputEmersion = true;
			}
			Vector3 vector;
			if (id == 0)
			{
				// Forward speed along local z: typ 2 gives 1.2 for id 0 and 1.5 otherwise.
				vector = new Vector3(0f, 0f, 0.2f * (float)(typ * 3));
			}
			else
			{
				vector = new Vector3(0f, 0f, 0.25f * (float)(typ * 3));
			}
			Ray ray = default(Ray);
			// Alternates the terrain probe between 1.5 below and above the body on even and odd
			// frames.
			if (Time.frameCount % 2 == 0)
			{
				ray = new Ray(base.transform.position - Vector3.up * 1.5f, forward);
			}
			else
			{
				ray = new Ray(base.transform.position + Vector3.up * 1.5f, forward);
			}
			Ray ray2 = new Ray(base.transform.position, forward);
			if (MapRayIntersection.RaycastOrg(Map.instance, ray, 8f) || MapRayIntersection.RaycastDodo(Map.instance, ray2, 5f))
			{
				// Blocked: turns 4 degrees per frame against the current steering side and resets
				// cas so chasing waits at least 2 s after clearing.
				base.transform.eulerAngles += new Vector3(0f, smer * -4, 0f);
				cas = 0f;
			}
			else
			{
				bool flag = false;
				if (Physics.Raycast(ray2, out hit, 5f))
				{
					flag = true;
				}
				if (flag && hit.transform.tag == "boat")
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
					if (cas > 2f)
					{
						// Steps 1 degree toward smer; if the angle to the target grew, the next
						// frame turns the other way.
						Vector2 from = new Vector2(gameObject.transform.position.x, gameObject.transform.position.z) - new Vector2(base.transform.position.x, base.transform.position.z);
						float num5 = Vector2.Angle(new Vector2(base.transform.forward.x, base.transform.forward.z), from);
						if (num5 > 0f)
						{
							base.transform.eulerAngles += new Vector3(0f, smer, 0f);
						}
						Vector2 to = new Vector2(gameObject.transform.position.x, gameObject.transform.position.z) - new Vector2(base.transform.position.x, base.transform.position.z);
						if (Vector2.Angle(new Vector2(base.transform.forward.x, base.transform.forward.z), to) > num5)
						{
							smer *= -1;
						}
					}
				}
			}
			swimmingMotor.inputMoveDirection = base.transform.TransformDirection(vector);
			// Within 10 units the run animation starts and, for a player below height 20, a single
			// shared jaws sound plays.
			if (b < 100f)
			{
				if (gameObject.tag == "Player")
				{
					if (player[pId].transform.position.y <= 20f && GameObject.FindGameObjectsWithTag("jawssound").Length == 0)
					{
						if (!GameManager.mpl)
						{
							Sound.Play(Sound.clip[18], "jawssound");
						}
						else
						{
							Sound.Play(Sound.clip[18], "jawssound", (pId != 0) ? Sound.LISTENER.R : Sound.LISTENER.L);
						}
					}
				}
				if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim))
				{
					objAnim.Play(runAnim);
				}
			}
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
	/// player above 0 counts the kill for statistics and plays the hit sound; kaput guards the
	/// death path so it runs once.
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

	/// <summary>
	/// Waits for the 0.75 s roll-over before dropping loot and spawning a replacement.
	/// </summary>
	private IEnumerator ReSpawn()
	{
		yield return new WaitForSeconds(0.75f);
		if (GameManager.survival && item.Length > 0)
		{
			int num = UnityEngine.Random.Range(0, item.Length);
			// Drop lands at the floored cell plus 0.25, 0.5 or 0.75 on x and z.
			GameObject gameObject = UnityEngine.Object.Instantiate(_smallCube, (Vector3)Vector3i.Floor(base.transform.position) + new Vector3(0.25f * (float)UnityEngine.Random.Range(1, 4), 0.25f, 0.25f * (float)UnityEngine.Random.Range(1, 4)), new Quaternion(0f, 0f, 0f, 0f)) as GameObject;
			gameObject.GetComponent<SmallCubeCollision>().block = item[num];
			if (!GameManager.mpl && (bool)Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
			{
				UnityEngine.Object.FindObjectOfType<Inventory>().PetZaBananom(Inventory.petId, gameObject);
			}
		}
		// Replacement goes two slots on, wrapping: pos 0→2, 1→3, 2→0, 3→1.
		if (pos + 2 > 3)
		{
			pos -= 4;
		}
		UnityEngine.Object.FindObjectOfType<SharkGenerator>().Spawn(id, pos + 2);
		if ((bool)materialAnimation)
		{
			materialAnimation.Play("DisapearMobMaterialAnimationBody");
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
