/*
 * Drives a night enemy's targeting and facing from a child object whose parent carries
 * EnemyBuilderNight1AI. Awake scales the parent's HP, Start caches targets and sets up either a
 * tower-defence path or a mesh-collider sensor, and Update decides the parent's typ state every
 * frame. Trigger callbacks keep targetList of nearby mobs, players and traps. After
 * CheckTargetsStart, LateUpdate hands one list entry per frame to CheckTargets, which switches to
 * a higher-priority target after a line-of-sight test and raises NightEnemyManager.check when the
 * pass ends. A timer-driven cycle in Update turns the parent body toward this object's yaw.
 */
using UnityEngine;

public class Otacanie2Night1 : MonoBehaviour
{
    /// <summary>
    /// Slot 0 holds the followed target, slot 1 the second player and slot 2 the object tagged
    /// mojaOpica; Update indexes it with parentAI.pId.
    /// </summary>
    GameObject[] target;
    int tId;
    float ang;
    /// <summary>
    /// Seconds counted only while EnemyGenerator.canspawn is false, then compared with nahoda and
    /// 15 + nahoda.
    /// </summary>
    float cas;
    EnemyBuilderNight1AI parentAI;
    float distance;
    /// <summary>
    /// True when the DayNight time at Start lies strictly between 270 and 1200; only then can a
    /// distance above 2500 trigger the self-hit.
    /// </summary>
    bool mozem;
    /// <summary>
    /// Int Range(1, 15) excludes the upper bound, so this is 1 to 14.
    /// </summary>
    int nahoda;
    /// <summary>
    /// Priority of what is followed: -1 nothing, 0 a mob, 1 a player, 2 an enemyTrap; CheckTargets
    /// only moves to a strictly higher value.
    /// </summary>
    public int followTyp;
    Vector3[] path;
    float pathLength;
    float percent;
    Vector3 point;
    GameObject tdg;
    Stats[] stats;
    bool mojOstrov;
    System.Collections.Generic.List<GameObject> targetList = null;
    /// <summary>
    /// Index of the entry LateUpdate checks next; -1 means no scan is running.
    /// </summary>
    int targetID = -1;
    RedEye redEye = null;
    /// <summary>
    /// Counts down only while a player is followed; once below zero, the next scan restarts the
    /// distance check.
    /// </summary>
    float followTimer;

	void Awake()
	{
        mojOstrov = GameManager.GetIslandID() == 49;
		parentAI = transform.parent.GetComponent<EnemyBuilderNight1AI> ();
        // Island 49 multiplies HP by five, while elsewhere each day adds a tenth of the current
        // HP. For example, 100 HP after 3 days becomes 100 + 10 * 3 = 130. Either result is
        // clamped to 300, so 100 HP on island 49 ends at 300.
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

        // In multiplayer mode 2 the enemy follows the iTween path named by the parent's MojaCesta,
        // starting 2% along it. Outside that mode the box collider is swapped for the mesh
        // collider that serves as the target sensor.
        if (GameManager.mpl && GameManager.mpmode == 2)
        {
            path = iTweenPath.GetPath(transform.parent.GetComponent<MojaCesta>().cesta);
            pathLength = iTween.PathLength(path);
            percent = 0.02f;
            point = iTween.PointOnPath(path, 0.02f);
            gameObject.AddComponent<TowerDefenceAttack>();
            tdg = GameObject.Find("TowerDefenceGenerator");
            stats = FindObjectsOfType<Stats>();
        }
        else
        {
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<MeshCollider>().enabled = true;
        }

        // Adds the main player to the list if it already stands inside the sensor's bounds at
        // spawn, tested one unit above its pivot.
        if (GetComponent<MeshCollider>().bounds.Contains(target[0].transform.position + Vector3.up))
        {
            targetList.Add(target[0]);
        }
    }

    Quaternion bodyRotation;
    Quaternion headRotation;
    float randomAngleReduction;
    /// <summary>
    /// Starting at 2 sends the first Update to the branch that rolls randomAngleReduction, so the
    /// Lerp never divides by its initial zero.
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

        if (!GameManager.mpl || GameManager.mpmode != 2)
        {
            distance = parentAI.distance;

            // While pasca is set, the parent is held at typ 0 and the rest of Update is skipped;
            // the flag clears once the distance drops under 1.5.
            if (parentAI.pasca)
            {
                if (distance < 1.5f)
                    parentAI.pasca = false;

                parentAI.typ = 0;
                return;
            }

            // On island 49 the attackZone flag alone decides the state: 0 inside it, 2 outside.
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
                // Elsewhere typ 2 is sticky, because this block never lowers it. Otherwise typ is
                // 0 within 36 units or while the parent stands, unless GameState.sleep is set, and
                // 1 in all other cases.
                if (parentAI.typ != 2 && (distance < 36f || parentAI.stojim) && !GameState.sleep)
                {
                    parentAI.typ = 0;
                }
                else if (parentAI.typ != 2)
                    parentAI.typ = 1;

                if (parentAI.typ != 1)
                {
                    // Slot 2 may be empty at Start, so it is filled from Inventory.mojaOpica when
                    // the parent targets it.
                    if (parentAI.pId == 2 && target[2] == null)
                        target[2] = Inventory.mojaOpica;

                    // Faces the target's chest height only until cas reaches nahoda, after which
                    // the retreat turn takes over.
                    if ((bool)target[parentAI.pId] && parentAI.typ == 2 && cas < nahoda)
                        transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);

                    if (parentAI.typ == 2 && distance < 2.25f)
                        parentAI.dohraca = true;
                    else
                        parentAI.dohraca = false;
                }
            }
        }
        else
        {
            parentAI.typ = 2;
            // Compares on the XZ plane only; a squared distance under 5 means within about 2.24
            // units of the current waypoint.
            if ((new Vector2(point.x, point.z) - new Vector2(transform.parent.position.x, transform.parent.position.z)).sqrMagnitude < 5)
            {
                // Advances about one world unit along the path per step. For pathLength 50 each
                // step adds 0.02, so 50 steps reach the end.
                percent += 1f / pathLength;
                point = iTween.PointOnPath(path, percent);
            }
            // Past the end, the enemy hits its own parent for 200, takes 15 from the tower, flags
            // every cached Stats and restarts the path at 0.
            if (percent > 1)
            {
                // explode
                parentAI.Hit(200, 0);
                TowerDefenceGenerator.towerHP -= 15;
                foreach (Stats item in stats)
                {
                    item.zmenTower = true;
                }
                percent = 0;
            }
            transform.LookAt(point + Vector3.up * 1.5f);
        }

        // Once spawning stops, outside tower-defence mode and off island 49, the enemy turns away
        // and later destroys itself through Hit.
        if (!EnemyGenerator.canspawn && (!GameManager.mpl || GameManager.mpmode != 2) && !mojOstrov)
        {
            if (cas > nahoda)
            {
                // 2 * position - (150, y, 150) lies on the far side of that point at the same
                // height, so the turn away from it is purely horizontal.
                transform.LookAt(transform.position - (new Vector3(150, transform.position.y, 150) - transform.position));
                parentAI.typ = 2;
            }

            cas += Time.deltaTime;

			// With nahoda 5, the enemy turns away after 5 s and hits itself for 200 once cas
			// passes 20 s.
			if ((distance > 2500 && mozem) || cas > 15 + nahoda) {
				parentAI.Hit (200, 0);
			}
		}

        // Body-turn cycle: t == 100 waits, t from 0 to 1 interpolates, and any other value rerolls
        // the parameters and returns to waiting.
        if (t <= 1.0f)
        {
            t += Time.deltaTime / TRACKING_INTERVAL;
            // Dividing by randomAngleReduction (1 to 2) means the parent covers between half and
            // all of the gap to the head's yaw by t = 1.
            transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t / (randomAngleReduction));

        }
        else if (t == 100f)
        {
            float angle = transform.localEulerAngles.y;
            if (angle < 0)
                angle += 360;
            // Starts a turn when the local yaw leaves the forward cone; with ang 30, any angle
            // between 30 and 330 qualifies.
            if (angle > 60 - ang && angle < 300 + ang)
            {
                t = 0.0f;
                bodyRotation = transform.parent.rotation;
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
        // A boat loses 3 HP per contact, but only while the parent swims, typ is not 1 and
        // distance is under 100.
        if (parentAI.typ != 1 && distance < 100 && transform.parent.GetComponent<CharacterMotorSwimming>().IsInWater() && col.transform.tag == "boat")
        {
            col.gameObject.GetComponent<Boat>().HP -= 3;
        }
    }
    void LateUpdate()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying) return;
        // Checks one entry per frame. When CheckTargets removes the current entry it decrements
        // targetID, so the increment below revisits the same index, which now holds the next
        // entry.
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

        if(followTyp == 1 && followTimer > 0)
        {
            followTimer -= Time.deltaTime;            
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        // Dead mobs and dead players are ignored, traps are always added, and duplicates are
        // skipped.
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
		// A scan needs candidates and an enabled sensor collider; without them, the manager is
		// told at once that this enemy is done.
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
            // A mob is considered only while nothing ranked above a mob is followed, and a player
            // only while no trap is; a trap is always evaluated.
            if (_target.transform.tag == "mob" && followTyp < 1)
            {
                // A dead target resets followTyp to -1 and, during a scan, is removed from the
                // list.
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
            
            // Switches only to a higher priority. Scan results must also pass the line-of-sight
            // test, while SetTarget skips it.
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
                        // Locking onto a trap disables the sensor, which makes later calls to
                        // CheckTargetsStart skip scanning.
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
            // A destroyed entry arrives as null: if a player was followed, this enemy's root id
            // leaves RedEye.enemyCount1 before the reset.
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
    /// Calls CheckTargets with local false, so there is no visibility test, no distance coroutine
    /// and no list removal.
    /// </summary>
    void SetTarget(GameObject _target)
    {
        CheckTargets(_target, false);
    }

    /// <summary>
    /// Casts rays from this object toward points 0.6 and 1.6 units above the target's pivot, each
    /// stopping 0.3 short. The target counts as visible as soon as RaycastEnemy returns false for
    /// one of them.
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
    /// If destroyed mid-scan, LateUpdate can no longer finish the pass, so the manager flag is
    /// raised here instead.
    /// </summary>
    void OnDestroy()
    {
        targetList.Clear();
        if (targetID > -1)
            NightEnemyManager.check = true;
    }
}
