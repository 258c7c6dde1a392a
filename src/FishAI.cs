/*
 * Moves a fish through the water and handles its death. Update moves it forward each frame and
 * drifts pitch (stupanie) and yaw (otacanie) on random timers. Every 15 frames it also turns the
 * fish back at map edges or bounces it off colliders in front. Hit and HitChytena subtract HP and
 * make a pufferfish (id 6) inflate. On death they tilt the fish belly-up and start ReSpawn, which
 * may drop an item, asks FishGenerator for a new fish and destroys this one. While plavak is set
 * by Chytena, random steering stops.
 */
using System.Collections;
using UnityEngine;

public class FishAI : MonoBehaviour
{
	public float speed = 0.05f;

	public float HP;

	public int damage;

	public Block[] item;

	public GameObject _smallCube;

	public GameObject[] objWithMat;

	public GameObject objWithAnim;

	public bool jelly;

	public int id;

	public int pos;

	public int typ;

	/// <summary>
	/// The timers start negative so the first Update picks new values at once.
	/// </summary>
	private float tstupanie=-1f;

	private float totacanie=-1f;

	private GameObject player;

	private int pId;

	private float stupanie;

	private float otacanie;

	private float aotacanie;

	/// <summary>
	/// Obstacle checks run on frames where frameCount % 15 equals this value, so only values 0..14
	/// ever match.
	/// </summary>
	public int magicNumber;

	private float cas;

	private Vector3 velocity;

	public bool kaput;

	private bool plavak;

	public bool tahaMa;

	public Builder builder;

	public int[] sfxHit;

	public bool puffer;

	public float pufferTime;

	public Animation materialAnimation;

	private Animation objAnim;

	private BoxCollider box;

	private Statistika statistika;

	private Inventory inv;

	private FishGenerator fishGen;

	private void Awake()
	{
		box = GetComponent<BoxCollider>();
		statistika = FindObjectOfType<Statistika>();
		inv = FindObjectOfType<Inventory>();
		fishGen = FindObjectOfType<FishGenerator>();
	}

	private void Start()
	{
		puffer = false;
		player = GameObject.Find("Player");
		stupanie = UnityEngine.Random.Range(0f, 20f);
		otacanie = UnityEngine.Random.value * 360f;
		base.transform.eulerAngles = new Vector3(stupanie, otacanie, 0f);
		tahaMa = false;
		if (base.gameObject.name == "Pufferfish" || base.gameObject.name == "Jellyfish")
		{
			objAnim = objWithAnim.GetComponent<Animation>();
		}
	}

	private void Update()
	{
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput)
		{
			return;
		}
		// A fish below y 1, or above 20.75 while tahaMa is false, is killed with player 0, which
		// records no kill statistic.
		if (base.transform.position.y < 1f || (base.transform.position.y > 20.75f && !tahaMa))
		{
			Hit(EnemyGenerator.deadHP, 0);
		}
		// 12544 is 112 squared. A fish more than 112 units from the player on the horizontal plane
		// does not move.
		if ((base.transform.position.x - player.transform.position.x) * (base.transform.position.x - player.transform.position.x) + (base.transform.position.z - player.transform.position.z) * (base.transform.position.z - player.transform.position.z) < 12544f)
		{
			typ = 0;
		}
		else
		{
			typ = -1;
		}
		if (typ <= -1)
		{
			return;
		}
		// objAnim is set in Start only for objects named Pufferfish or Jellyfish.
		if (jelly && !objAnim.IsPlaying ("run"))
		{
			objAnim.Play("run");
		}
		base.transform.position += base.transform.forward * speed;
		if (puffer)
		{
			// pufferTime counts down in seconds. When it runs out, id 6 shrinks its collider back
			// by one unit and plays close.
			if (pufferTime > 0f)
			{
				pufferTime -= Time.deltaTime;
			}
			else
			{
				puffer = false;
				if (id == 6)
				{
					box.size -= Vector3.one;
					objAnim.Play("close");
				}
			}
		}
		if (!plavak)
		{
			if (tstupanie < 0f)
			{
				tstupanie = UnityEngine.Random.Range(5f, 10f);
				if (!puffer)
				{
					stupanie += UnityEngine.Random.Range(-5f, 5f);
				}
				else
				{
					stupanie += UnityEngine.Random.Range(0f, 5f);
				}
				// Keeps pitch near ±20. Above 20 it resets into 15..20, and below −20 into
				// −20..−15.
				if (stupanie > 20f)
				{
					stupanie = 20f + UnityEngine.Random.Range(0f, -5f);
				}
				else if (stupanie < -20f)
				{
					stupanie = -20f + UnityEngine.Random.Range(0f, 5f);
				}
			}
			else
			{
				tstupanie -= Time.deltaTime;
			}
			if (totacanie < 0f)
			{
				totacanie = UnityEngine.Random.Range(5f, 10f);
				// The yaw changes by aotacanie degrees every frame, not every second, for 5–10 s.
				aotacanie = UnityEngine.Random.Range(-1f, 1f);
			}
			else
			{
				totacanie -= Time.deltaTime;
				otacanie += aotacanie;
			}
		}
		if (Time.frameCount % 15 == magicNumber)
		{
			Vector3 position = base.transform.position + base.transform.forward * 0.75f;
			// Tests a point 0.75 units ahead. Outside the map the fish turns 180° and flips its
			// pitch 1.5 times larger, so 10 becomes −15.
			if (position.x < 0f || position.x > (float)Map.size || position.z < 0f || position.z > (float)Map.size)
			{
				if (plavak)
				{
					SetAngle();
					plavak = false;
				}
				otacanie += 180f;
				stupanie *= -1.5f;
			}
			else
			{
				RaycastHit hitInfo;
				// Casts a box of half-size 0.2 up to 0.75 units ahead on mask 4194320. On a hit,
				// forward is reflected about the surface normal, and SetAngle copies the new
				// rotation into stupanie and otacanie so the assignment below keeps it.
				if (Physics.BoxCast(base.transform.position, Vector3.one * 0.2f, base.transform.forward, out hitInfo, base.transform.rotation, 0.75f, 4194320))
				{
					Vector3 normal = hitInfo.normal;
					Vector3 dir = Vector3.Reflect(base.transform.forward, normal);
					base.transform.LookAt(base.transform.position + dir);
					SetAngle();
				}
			}
		}
		// Rotation is rebuilt from stupanie and otacanie each frame, with roll always 0.
		base.transform.eulerAngles = new Vector3(stupanie, otacanie, 0f);
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (jelly && collision.transform.root.tag == "Player")
		{
			collision.transform.GetComponentInParent<Stats>().HPMinus(10f, base.transform.position);
		}
	}

	/// <summary>
	/// Works like Hit but records a fishChytena kill and logs the death.
	/// </summary>
	public void HitChytena(float damage, int player)
	{
		HP -= damage;
		if ((bool)materialAnimation)
		{
			materialAnimation.Play("HitMobMaterialAnimationBody");
		}
		if (id == 6 && !puffer)
		{
			if (base.transform.GetChild(0).gameObject.activeSelf && objAnim != null)
			{
				objAnim.Play("hit");
			}
			// The integer Random.Range excludes its maximum, so this gives 5 to 9 seconds.
			pufferTime = UnityEngine.Random.Range(5, 10);
			box.size += Vector3.one;
			puffer = true;
		}
		else if (id == 6 && puffer)
		{
			// Each hit on an inflated pufferfish makes it four times faster.
			speed *= 4f;
		}
		if (HP <= 0f && !kaput)
		{
			if (player > 0)
			{
				statistika.OnKill("fishChytena");
			}
			// Damage of exactly 100 also plays the death sound and is passed to ReSpawn.
			if (player > 0 || damage == 100f)
			{
				Sound.Play(Sound.clip[UnityEngine.Random.Range(196, 198)], Sound.LISTENER.TV);
			}
			print(base.transform.name + " kaput");
			kaput = true;
			// Rolls the fish 90° to one side or the other at random before it disappears.
			iTween.RotateTo(base.gameObject, iTween.Hash("z", -90f + (float)UnityEngine.Random.Range(0, 2) * 180f, "time", 0.75f, "delay", 0.1f));
			iTween.MoveAdd(base.gameObject, iTween.Hash("y", 0.5f, "time", 0.1f));
			StartCoroutine(ReSpawn(damage == 100f));
		}
		else if (sfxHit.Length > 0 && !kaput && player > 0)
		{
			Sound.Play(Sound.clip[sfxHit[UnityEngine.Random.Range(0, sfxHit.Length)]], base.transform.position + Vector3.up);
		}
	}

	/// <summary>
	/// player 0 marks a death not caused by a player, so no statistic and no hit sound.
	/// </summary>
	public void Hit(float damage, int player = 1)
	{
		HP -= damage;
		if ((bool)materialAnimation)
		{
			materialAnimation.Play("HitMobMaterialAnimationBody");
		}
		if (id == 6 && !puffer)
		{
			if (base.transform.GetChild(0).gameObject.activeSelf && objAnim != null)
			{
				objAnim.Play("hit");
			}
			pufferTime = UnityEngine.Random.Range(5, 10);
			box.size += Vector3.one;
			puffer = true;
		}
		else if (id == 6 && puffer)
		{
			speed *= 4f;
		}
		if (HP <= 0f && !kaput)
		{
			if (player > 0)
			{
				statistika.OnKill("fish");
			}
			if (player > 0 || damage == 100f)
			{
				Sound.Play(Sound.clip[UnityEngine.Random.Range(196, 198)], Sound.LISTENER.TV);
			}
			kaput = true;
			iTween.RotateTo(base.gameObject, iTween.Hash("z", -90f + (float)UnityEngine.Random.Range(0, 2) * 180f, "time", 0.75f, "delay", 0.1f));
			iTween.MoveAdd(base.gameObject, iTween.Hash("y", 0.5f, "time", 0.1f));
			StartCoroutine(ReSpawn(damage == 100f));
		}
		else if (sfxHit.Length > 0 && !kaput && player > 0)
		{
			Sound.Play(Sound.clip[sfxHit[UnityEngine.Random.Range(0, sfxHit.Length)]], base.transform.position + Vector3.up);
		}
	}

	public void Chytena(Vector3 plavakpos)
	{
		plavak = true;
		// Points the fish at a spot one unit below plavakpos, then copies that rotation into the
		// steering angles.
		base.transform.rotation = Quaternion.LookRotation(plavakpos + Vector3.down - base.transform.position);
		SetAngle();
	}

	public void Chytena(bool on)
	{
		plavak = on;
		if (!on)
		{
			SetAngle();
		}
	}

	private void SetAngle()
	{
		// eulerAngles.x runs from 0 to 360. It is mapped to −180..180 so that, for example, 350
		// becomes −10 and fits the pitch limits.
		stupanie = ((base.transform.eulerAngles.x > 180f) ? (base.transform.eulerAngles.x - 360f) : base.transform.eulerAngles.x);
		otacanie = base.transform.eulerAngles.y;
	}

	private IEnumerator ReSpawn(bool chytena)
	{
		if ((bool)materialAnimation)
		{
			materialAnimation.Play("DisapearMobMaterialAnimationBody");
			yield return new WaitForSeconds(materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
		}
		else
		{
			yield return new WaitForSeconds(0.75f);
		}
		if (GameManager.survival && item.Length > 0)
		{
			int num = Random.Range(0, item.Length);
			// The drop goes inside the floored cell, at x and z offsets of 0.25, 0.5 or 0.75.
			GameObject gameObject = Object.Instantiate(_smallCube, (Vector3)Vector3i.Floor(base.transform.position) + new Vector3(0.25f * (float)Random.Range(1, 4), 0.25f, 0.25f * (float)Random.Range(1, 4)), new Quaternion(0f, 0f, 0f, 0f));
			gameObject.GetComponent<SmallCubeCollision>().block = item[num];
			if (!GameManager.mpl && (bool)Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
			{
				inv.PetZaBananom(Inventory.petId, gameObject);
			}
		}
		if (id != 10)
		{
			// The next spawn slot is pos+2 wrapped into 0..3, so 0→2, 1→3, 2→0 and 3→1. Fish with
			// id 10 are not replaced.
			if (pos + 2 > 3)
			{
				pos -= 4;
			}
			fishGen.Spawn(id, pos + 2);
		}
		Object.Destroy(base.gameObject);
	}

	private void OnDestroy()
	{
		// A fish with tahaMa set clears the builder's fish reference before it goes.
		if (tahaMa && (bool)builder)
		{
			builder.SpravRybu(null);
		}
	}
}
