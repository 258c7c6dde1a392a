/*
 * Drives the head of a night enemy whose parent carries EnemyBuilderNight3AI. On spawn it scales
 * the parent's HP; each frame it sets the parent's typ and dohraca and turns the body toward where
 * the head faces. Candidates gather in targetList through trigger events. CheckTargetsStart begins
 * a scan that LateUpdate advances one entry per frame through CheckTargets, and the end of the
 * scan, or a scan that never starts, is signalled by setting NightEnemyManager.check.
 */
using UnityEngine;
using System.Collections.Generic;

public class Otacanie2Night3 : MonoBehaviour
{
	private GameObject[] target;

	/// <summary>
	/// Index of the next targetList entry to scan; -1 means no scan is running.
	/// </summary>
	private int targetID = -1;

	private int tId;

	private float ang;

	private float cas = 0f;

	private EnemyBuilderNight3AI parentAI;

	private float distance = 0f;

	/// <summary>
	/// Rank of the current target: -1 none, 0 mob, 1 Player, 2 enemyTrap; a new target is taken
	/// only if it outranks this.
	/// </summary>
	public int followTyp = -1;

	/// <summary>
	/// Body-turn phase: 0 to 1 while blending, 100 while waiting for the head to turn far enough,
	/// any other value re-rolls the turn parameters.
	/// </summary>
	private float t = 2f;

	private bool mozem;

	private int nahoda;

	private bool mojOstrov;

	private List<GameObject> targetList;

	private RedEye redEye;

	private float followTimer;

	private Quaternion bodyRotation;

	private Quaternion headRotation;

	private float randomAngleReduction;

	private void Awake()
	{
		mojOstrov = GameManager.GetIslandID() == 49;
		parentAI = base.transform.parent.GetComponent<EnemyBuilderNight3AI>();
		if (mojOstrov)
		{
			parentAI.HP *= 5f;
		}
		else
		{
			// Adds a tenth of the HP per day: HP 100 after 5 days becomes 100 + 10 * 5 = 150; both
			// branches are then capped at 300.
			parentAI.HP += parentAI.HP / 10f * FindObjectOfType<DayNight>().GetDays();
		}
		if (parentAI.HP > 300f)
		{
			parentAI.HP = 300f;
		}
	}

	private void Start()
	{
		targetList = new List<GameObject>();
		NightEnemyManager.goGroup.Add(base.gameObject);
		redEye = FindObjectOfType<RedEye>();
		ang = Random.Range(20f, 50f);
		// mozem holds only when the spawn time lies strictly between 270 and 1200; it gates the
		// distance-based hit in Update.
		if (FindObjectOfType<DayNight>().GetTime() > 270f && FindObjectOfType<DayNight>().GetTime() < 1200f)
		{
			mozem = true;
		}
		else
		{
			mozem = false;
		}
		followTyp = -1;
		target = new GameObject[3];
		target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
		target[1] = GameObject.Find("Player2");
		target[2] = GameObject.FindGameObjectWithTag("mojaOpica");
		// Integer Random.Range excludes its upper bound, so nahoda is 1 to 14 seconds.
		nahoda = Random.Range(1, 15);
		// A player already inside the trigger mesh raises no OnTriggerEnter, so it is listed here
		// by hand.
		if (GetComponent<MeshCollider>().bounds.Contains(target[0].transform.position + Vector3.up))
		{
			targetList.Add(target[0]);
		}
	}

	private void Update()
	{
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
		{
			return;
		}
		if (parentAI.kaput)
		{
			return;
		}
		float sqrDistance = parentAI.distance;
		if (parentAI.pasca)
		{
			if (sqrDistance < 1.5f)
			{
				parentAI.pasca = false;
			}
			parentAI.typ = 0;
			return;
		}
		if (mojOstrov && EnemyGenerator.attackZone)
		{
			parentAI.typ = 0;
		}
		else if (mojOstrov && !EnemyGenerator.attackZone && parentAI.typ != 2)
		{
			parentAI.typ = 2;
		}
		else
		{
			// Outside island 49, anything not already typ 2 becomes typ 0 below squared distance
			// 36 or while stojim, unless sleeping, and typ 1 otherwise.
			if (parentAI.typ != 2 && (sqrDistance < 36f || parentAI.stojim) && !GameState.sleep)
			{
				parentAI.typ = 0;
			}
			else if (parentAI.typ != 2)
			{
				parentAI.typ = 1;
			}
			if (parentAI.typ != 1)
			{
				if (parentAI.pId == 2 && target[2] == null)
				{
					target[2] = Inventory.mojaOpica;
				}
				// Aiming stops once cas reaches nahoda, so it doesn't undo the turn-away below.
				if ((bool)target[parentAI.pId] && parentAI.typ == 2 && cas < nahoda)
				{
					base.transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);
				}
				if (parentAI.typ == 2 && sqrDistance < 2.25f)
				{
					parentAI.dohraca = true;
				}
				else
				{
					parentAI.dohraca = false;
				}
			}
		}
		// With canspawn off, after nahoda seconds the head faces directly away from (150, y, 150)
		// and typ is forced to 2; after 15 + nahoda seconds, or beyond distance 2500 while mozem,
		// the parent takes a 200 hit.
		if (!EnemyGenerator.canspawn && !mojOstrov)
		{
			if (cas > nahoda)
			{
				base.transform.LookAt(base.transform.position - (new Vector3(150f, base.transform.position.y, 150f) - base.transform.position));
				parentAI.typ = 2;
			}
			cas += Time.deltaTime;
			if ((distance > 2500f && mozem) || cas > 15 + nahoda)
			{
				parentAI.Hit(200f, 0);
			}
		}
		// The factor t / randomAngleReduction only reaches 0.5 to 1 by the time t passes 1; with 2
		// the body turns half way.
		if (t <= 1f)
		{
			t += Time.deltaTime / 0.25f;
			base.transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t / randomAngleReduction);
			return;
		}
		if (t == 100f)
		{
			float yaw = base.transform.localEulerAngles.y;
			if (yaw < 0f)
			{
				yaw += 360f;
			}
			// A blend starts once local yaw lies between 60 - ang and 300 + ang; with ang 30 that
			// is between 30 and 330.
			if (yaw > 60f - ang && yaw < 300f + ang)
			{
				t = 0f;
				bodyRotation = base.transform.parent.rotation;
				headRotation = Quaternion.Euler(0f, base.transform.rotation.eulerAngles.y, 0f);
			}
		}
		else
		{
			ang = Random.Range(20f, 50f);
			randomAngleReduction = Random.Range(1f, 2f);
			t = 100f;
		}
	}

	private void OnCollisionEnter(Collision col)
	{
		if (parentAI.typ != 1 && distance < 100f && base.transform.parent.GetComponent<CharacterMotorSwimming>().IsInWater() && col.transform.tag == "boat")
		{
			col.gameObject.GetComponent<Boat>().HP -= 3f;
		}
	}

	private void LateUpdate()
	{
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
		{
			return;
		}
		// CheckTargets may remove a dead or missing entry and decrement targetID, so the increment
		// below lands on the entry that moved into that slot.
		if (targetID > -1)
		{
			if (targetList.Count > 0 && targetID < targetList.Count)
			{
				CheckTargets(targetList[targetID], local: true);
			}
			targetID++;
			if (targetID >= targetList.Count)
			{
				targetID = -1;
				NightEnemyManager.check = true;
			}
		}
		// followTimer only runs down while a Player is followed; once below zero, the next scan of
		// that Player restarts the distance check.
		if (followTyp == 1 && followTimer > 0f)
		{
			followTimer -= Time.deltaTime;
		}
	}

	private void OnTriggerEnter(Collider coll)
	{
		// Only live mobs and players, or any enemyTrap, are listed, each once; exit removes them
		// whatever their state.
		if ((coll.transform.tag == "mob" && !coll.GetComponent<IDamegable>().Kaput) || (coll.transform.tag == "Player" && !coll.GetComponent<Inventory>().dead) || coll.transform.tag == "enemyTrap")
		{
			if (!targetList.Contains(coll.gameObject))
			{
				targetList.Add(coll.gameObject);
			}
		}
	}

	private void OnTriggerExit(Collider coll)
	{
		if (coll.transform.tag == "mob" || coll.transform.tag == "Player" || coll.transform.tag == "enemyTrap")
		{
			if (targetList.Contains(coll.gameObject))
			{
				targetList.Remove(coll.gameObject);
			}
		}
	}

	public void CheckTargetsStart()
	{
		// An empty list or a disabled MeshCollider, which happens once an enemyTrap is taken, ends
		// the scan at once.
		if (targetList.Count > 0 && GetComponent<MeshCollider>().enabled)
		{
			targetID = 0;
		}
		else
		{
			NightEnemyManager.check = true;
		}
	}

	private void CheckTargets(GameObject _target, bool local)
	{
		if ((bool)_target)
		{
			int rank = -1;
			// Mobs are ranked only while followTyp is below 1 and players only while it is below
			// 2; otherwise rank stays -1 and nothing changes.
			if (_target.transform.tag == "mob" && followTyp < 1)
			{
				if (_target.GetComponent<IDamegable>().Kaput)
				{
					followTyp = -1;
					if (local)
					{
						// Example: [A, B, C] at targetID 1 with B dead gives [A, C] and targetID
						// 0; LateUpdate then moves to 1, which is C.
						targetList.RemoveAt(targetID);
						targetID--;
					}
				}
				else
				{
					rank = 0;
				}
			}
			else if (_target.transform.tag == "Player" && followTyp < 2)
			{
				if (_target.GetComponent<Inventory>().dead)
				{
					followTyp = -1;
					if (local)
					{
						targetList.RemoveAt(targetID);
						targetID--;
					}
				}
				else
				{
					rank = 1;
					if (!GameManager.mpl)
					{
						redEye.ShowIcon();
					}
				}
			}
			else if (_target.transform.tag == "enemyTrap")
			{
				rank = 2;
			}
			if (followTyp < rank)
			{
				// Scanned targets must pass the line-of-sight test; targets passed to SetTarget
				// skip it.
				if (!local || IsTargetVisible(_target.transform.position))
				{
					if (local)
					{
						StartCoroutine(NightEnemyManager.CheckDistance(base.gameObject, _target));
					}
					target[0] = _target;
					parentAI.player[0] = _target;
					parentAI.typ = 2;
					followTyp = rank;
					if (rank == 1)
					{
						followTimer = Random.Range(5f, 10f);
						if (!GameManager.mpl)
						{
							redEye.PlayAnim(base.transform.root.GetInstanceID());
							GameState.instance.Sleep(0f);
						}
						Sound.Play(Sound.clip[105], base.transform.position + Vector3.up);
					}
					else if (rank == 2)
					{
						GetComponent<MeshCollider>().enabled = false;
					}
				}
			}
			else if (rank == 1 && local && followTimer < 0f)
			{
				StartCoroutine(NightEnemyManager.CheckDistance(base.gameObject, _target));
				followTimer = Random.Range(5f, 10f);
			}
		}
		else
		{
			// A destroyed target clears followTyp; if a Player was followed, this root is also
			// dropped from RedEye.enemyCount1.
			if (followTyp == 1)
			{
				RedEye.enemyCount1.Remove(base.transform.root.GetInstanceID());
			}
			followTyp = -1;
			if (local)
			{
				targetList.RemoveAt(targetID);
				targetID--;
			}
		}
	}

	private void SetTarget(GameObject _target)
	{
		// Same ranking as a scan but with local false: no visibility test, no list removal and no
		// distance coroutine.
		CheckTargets(_target, local: false);
	}

	private bool IsTargetVisible(Vector3 pos)
	{
		// Casts toward 0.6 and 1.6 above pos, each ray stopping 0.3 short; the target is visible
		// if either ray reports no hit.
		for (int i = 0; i < 2; i++)
		{
			Vector3 position = base.transform.position;
			Vector3 aimPoint = pos + new Vector3(0f, 0.6f + i, 0f);
			Ray ray = new Ray(position, (aimPoint - position).normalized);
			float maxDistance = Vector3.Distance(position, aimPoint) - 0.3f;
			if (!MapRayIntersection.RaycastEnemy(Map.instance, ray, maxDistance))
			{
				return true;
			}
		}
		return false;
	}

	private void OnDestroy()
	{
		targetList.Clear();
		// A scan still running would never reach its end, so the flag it would have set is set
		// here.
		if (targetID > -1)
		{
			NightEnemyManager.check = true;
		}
	}
}
