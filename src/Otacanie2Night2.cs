/*
 * Controls a night enemy from a child of an EnemyBuilderNight2AI parent. Awake scales the parent's
 * HP, Start caches targets, and Update sets the parent's typ state, the retreat and the body
 * turning. Trigger callbacks maintain targetList, and after CheckTargetsStart, LateUpdate passes
 * one entry per frame to CheckTargets, which follows the highest-priority visible target and sets
 * NightEnemyManager.check when done. Unlike Otacanie2Night1, it has no tower-defence path mode and
 * leaves both colliders as they are at spawn.
 */
using UnityEngine;

public class Otacanie2Night2 : MonoBehaviour
{
    /// <summary>
    /// Slot 0 is the followed target, slot 1 the second player and slot 2 the mojaOpica object;
    /// parentAI.pId selects the slot in Update.
    /// </summary>
    GameObject[] target;
    int tId;
    float ang;
    float cas;
    EnemyBuilderNight2AI parentAI;
    float distance;
    /// <summary>
    /// -1 none, 0 mob, 1 player, 2 trap; only a strictly higher value replaces the current one.
    /// </summary>
    public int followTyp;
    bool mozem;
    /// <summary>
    /// Int Range(1, 15) yields 1 to 14 seconds before the retreat turn.
    /// </summary>
    int nahoda;
    bool mojOstrov;
    System.Collections.Generic.List<GameObject> targetList = null;
    /// <summary>
    /// Next list index for LateUpdate; -1 while idle.
    /// </summary>
    int targetID = -1;
    RedEye redEye = null;
    /// <summary>
    /// Drains only while a player is followed and rearms each time the distance check is restarted.
    /// </summary>
    float followTimer;

	void Awake()
	{
        mojOstrov = GameManager.GetIslandID() == 49;
		parentAI = transform.parent.GetComponent<EnemyBuilderNight2AI> ();

        // Island 49 quintuples HP; elsewhere HP grows by a tenth per day, so 200 after 2 days
        // becomes 200 + 20 * 2 = 240. Both results are clamped to 300.
        if (mojOstrov)
            parentAI.HP *= 5;
        else
            parentAI.HP += (parentAI.HP / 10) * FindObjectOfType<DayNight> ().GetDays ();
        if (parentAI.HP > 300)
            parentAI.HP = 300;

	}
    void Start()
    {
        targetList = new System.Collections.Generic.List<GameObject>();
        NightEnemyManager.goGroup.Add(gameObject);
        redEye = FindObjectOfType<RedEye>();
		ang = UnityEngine.Random.Range (20f, 50f);

		if (FindObjectOfType<DayNight> ().GetTime () > 270 && FindObjectOfType<DayNight> ().GetTime () < 1200) {
			mozem = true;
		} else {
			mozem = false;
		}

        followTyp = -1;

        target = new GameObject[3];
        target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
        target[1] = GameObject.Find("Player2");
        target[2] = GameObject.FindGameObjectWithTag ("mojaOpica");

		nahoda = UnityEngine.Random.Range (1, 15);

        // Covers a player who is already inside the sensor bounds when the enemy spawns.
        if (GetComponent<MeshCollider>().bounds.Contains(target[0].transform.position + Vector3.up))
        {
            targetList.Add(target[0]);
        }
    }

    Quaternion bodyRotation;
    Quaternion headRotation;
    float randomAngleReduction;
    /// <summary>
    /// The initial 2 routes the first Update to the reroll branch, so randomAngleReduction is set
    /// before any division by it.
    /// </summary>
    float t = 2f;

    const float TRACKING_INTERVAL = 0.25f;
    void Update()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying) return;
        if (parentAI.kaput)
        {
            return;
        }

        float playerDistance = parentAI.distance;

        // A set pasca flag pins typ at 0 and ends Update early until the distance falls below 1.5.
        if (parentAI.pasca)
        {
            if (playerDistance < 1.5f)
                parentAI.pasca = false;

            parentAI.typ = 0;
            return;
        }

        // On island 49, typ follows attackZone only: 0 inside, 2 outside.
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
            // Once typ is 2, this block keeps it. Otherwise the enemy takes typ 0 within 36 units
            // or while the parent stands, unless sleep is active, and 1 beyond that.
            if (parentAI.typ != 2 && (playerDistance < 36f || parentAI.stojim) && !GameState.sleep)
            {
                parentAI.typ = 0;
            }
            else if (parentAI.typ != 2)
                parentAI.typ = 1;

            if (parentAI.typ != 1)
            {
                // Fills the mojaOpica slot on demand when the parent's pId points at it.
                if (parentAI.pId == 2 && target[2] == null)
                    target[2] = Inventory.mojaOpica;

                // Tracks the target only until cas reaches nahoda.
                if ((bool)target[parentAI.pId] && parentAI.typ == 2 && cas < nahoda)
                    transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);

                if (parentAI.typ == 2 && playerDistance < 2.25f)
                    parentAI.dohraca = true;
                else
                    parentAI.dohraca = false;
            }
        }

        // Off island 49, the retreat and self-destruction start once the generator stops spawning.
        if (!EnemyGenerator.canspawn && !mojOstrov)
        {
            if (cas > nahoda)
            {
                // Looks toward 2 * position - (150, y, 150), which points horizontally away from
                // that spot.
                transform.LookAt(transform.position - (new Vector3(150, transform.position.y, 150) - transform.position));
                parentAI.typ = 2;
            }

            cas += Time.deltaTime;

			// With nahoda 8, the turn starts after 8 s and the self-hit for 200 follows once cas
			// passes 23 s.
			if ((distance > 2500 && mozem) || cas > 15 + nahoda) {
				parentAI.Hit (200, 0);
			}
		}

        // t == 100 means waiting, 0 to 1 means turning over 0.25 s, and any other value rerolls
        // ang and randomAngleReduction.
        if (t <= 1.0f)
        {
            t += Time.deltaTime / TRACKING_INTERVAL;
            transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t / (randomAngleReduction));

        }
        else if (t == 100f)
        {
            float angle = transform.localEulerAngles.y;
            if (angle < 0)
                angle += 360;
            // With ang 45, a local yaw between 15 and 345 starts a turn of the parent.
            if (angle > 60 - ang && angle < 300 + ang)
            {
                t = 0.0f;
                bodyRotation = transform.parent.rotation;
                // Only the world yaw is copied, so the parent never tilts.
                headRotation = Quaternion.Euler(0, (transform.rotation).eulerAngles.y, 0);
            }    
        }
        else
        {
            ang = UnityEngine.Random.Range(20f, 50f);
            randomAngleReduction = UnityEngine.Random.Range(1f, 2f);
            t = 100f;
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (parentAI.typ != 1 && distance < 10 && transform.parent.GetComponent<CharacterMotorSwimming>().IsInWater() && col.transform.tag == "boat")
        {
            col.gameObject.GetComponent<Boat>().HP -= 3;
        }
    }
    void LateUpdate()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying) return;
        // Processes one entry per frame. A removal inside CheckTargets decrements targetID so that
        // the increment lands back on the shifted entry.
        if (targetID > -1)
        {
            if (targetList.Count > 0 && targetID < targetList.Count)
            {
                CheckTargets(targetList[targetID], true);
            }

            targetID++;

            if (targetID >= targetList.Count)
            {
                targetID = -1;
                NightEnemyManager.check = true;
            }
        }

        if (followTyp == 1 && followTimer > 0)
        {
            followTimer -= Time.deltaTime;            
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        // Living mobs and players plus any trap are added once each.
        if ((coll.transform.tag == "mob" && !coll.GetComponent<IDamegable>().Kaput) ||
            (coll.transform.tag == "Player" && !coll.GetComponent<Inventory>().dead) ||
            coll.transform.tag == "enemyTrap")
        {
            if (!targetList.Contains(coll.gameObject))
            {
                targetList.Add(coll.gameObject);
            }
        }
    }

    void OnTriggerExit(Collider coll)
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
		// Without candidates or with a disabled mesh collider, the manager is released
		// immediately.
		if (targetList.Count > 0 && GetComponent<MeshCollider>().enabled)
        {
			targetID = 0;
		}
        else
        {
            NightEnemyManager.check = true;
        }
    }

    void CheckTargets(GameObject _target, bool local)
    {
        if (_target != null)
        {
            int type = -1;
            // A mob counts only while followTyp is below 1, and a player while it is below 2; a
            // trap always gets type 2.
            if (_target.transform.tag == "mob" && followTyp < 1)
            {
                if (_target.GetComponent<IDamegable>().Kaput)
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
                    type = 0;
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
                    type = 1;

                    if (!GameManager.mpl)
                    {
                        redEye.ShowIcon();
                    }
                }
            }
            else if (_target.transform.tag == "enemyTrap")
            {
                type = 2;
            }
            
            // A scan result must be both higher in priority and visible; SetTarget bypasses the
            // visibility test.
            if (followTyp < type)
            {
                if (!local || IsTargetVisible(_target.transform.position))
                {
                    if (local)
                        StartCoroutine(NightEnemyManager.CheckDistance(gameObject, _target));

                    target[0] = _target;
                    parentAI.player[0] = target[0];
                    parentAI.typ = 2;
                    followTyp = type;
                    if (type == 1)
                    {
                        followTimer = UnityEngine.Random.Range(5f, 10f);
                        if (!GameManager.mpl)
                        {
                            redEye.PlayAnim(transform.root.GetInstanceID());
                            GameState.instance.Sleep(0);
                        }

                        Sound.Play(Sound.clip[105], transform.position + Vector3.up);
                    }
                    else if (type == 2)
                    {
                        // A trap lock disables the sensor, so CheckTargetsStart stops scanning
                        // afterwards.
                        GetComponent<MeshCollider>().enabled = false;
                    }
                }
            }
            else if (type == 1 && local && followTimer < 0)
            {
                StartCoroutine(NightEnemyManager.CheckDistance(gameObject, _target));
                followTimer = UnityEngine.Random.Range(5f, 10f);
            }            
        }
        else
        {
            // A null entry clears this enemy's RedEye.enemyCount1 entry when a player was
            // followed, then drops the entry from the list.
            if (followTyp == 1)
            {
                RedEye.enemyCount1.Remove(transform.root.GetInstanceID());
            }
            followTyp = -1;
            if (local)
            {
                targetList.RemoveAt(targetID);
                targetID--;
            }
        }
    }
  

    /// <summary>
    /// Non-scan entry: local false skips visibility, the coroutine and list edits.
    /// </summary>
    void SetTarget(GameObject _target)
    {
        CheckTargets(_target, false);
    }

    /// <summary>
    /// Tests two heights, 0.6 and 1.6 above the target's pivot, with each ray cut 0.3 short; one
    /// clear ray is enough to count as visible.
    /// </summary>
    bool IsTargetVisible(Vector3 pos)
    {
        Vector3 point1 = transform.position;
        for (int i = 0; i < 2; i++)
        {
            Vector3 point2 = pos + new Vector3(0, 0.6f + i, 0);
            Ray ray = new Ray(point1, (point2 - point1).normalized);
            float distanceLimit = Vector3.Distance(point1, point2) - 0.3f;
            
            if (!MapRayIntersection.RaycastEnemy(Map.instance, ray, distanceLimit))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Signals the manager if destruction interrupts a running scan.
    /// </summary>
    void OnDestroy()
    {
        targetList.Clear();
        if (targetID > -1)
            NightEnemyManager.check = true;
    }
}
