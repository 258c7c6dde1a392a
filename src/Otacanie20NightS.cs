/*
 * Drives a night enemy's target choice and facing. Awake scales HP by island and day count, and
 * Start registers the object in NightEnemyManager.goGroup. The mesh trigger collects live mobs and
 * players into targetList. After CheckTargetsStart, LateUpdate checks that list one entry per
 * frame through CheckTargets, which prefers players over mobs, requires line of sight for local
 * checks, and sets NightEnemyManager.check when the pass ends. Update handles leaving once
 * spawning stops, head aiming, and the same body-turn cycle as the other Otacanie scripts.
 */
using UnityEngine;
using System.Collections.Generic;

public class Otacanie20NightS : MonoBehaviour {
    private GameObject[] target;
    private float ang;
    private float cas;
    private EnemyShooterNightAI parentAI;
    /// <summary>
    /// -1 means no target, 0 following a mob, 1 following a player; CheckTargets only raises it,
    /// apart from resetting to -1 on a dead or missing target.
    /// </summary>
    public int followTyp;
    private bool mozem;
    private int nahoda;
    private bool mojOstrov;
    private List<GameObject> targetList;
    /// <summary>
    /// Index of the next targetList entry to check in LateUpdate; -1 means no pass is running.
    /// </summary>
    private int targetID = -1;
    private RedEye redEye;
    private float followTimer;
    private Quaternion bodyRotation;
    private Quaternion headRotation;
    private float randomAngleReduction;
    private float t = 2f;

    void Awake()
    {
        mojOstrov = GameManager.GetIslandID() == 49;
        parentAI = transform.parent.GetComponent<EnemyShooterNightAI>();

        // Example: HP 100 on day 3 becomes 100 + 10 × 3 = 130; on island 49 it becomes 500, and
        // both results are then capped at 300.
        if (mojOstrov)
            parentAI.HP *= 5;
        else
            parentAI.HP += (parentAI.HP / 10) * FindObjectOfType<DayNight>().GetDays();

        if (parentAI.HP > 300)
            parentAI.HP = 300;
    }

    // Use this for initialization
    void Start()
    {
        targetList = new List<GameObject>();
        NightEnemyManager.goGroup.Add(gameObject);
        redEye = FindObjectOfType<RedEye>();
        ang = Random.Range(20f, 50f);
        // mozem enables the distance-based removal below and is set only when the clock at spawn
        // is between 270 and 1200.
        if (FindObjectOfType<DayNight>().GetTime() > 270 && FindObjectOfType<DayNight>().GetTime() < 1200)
            mozem = true;
        else
            mozem = false;
        followTyp = -1;
        target = new GameObject[3];
        target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
        target[1] = GameObject.Find("Player2");
        target[2] = GameObject.FindGameObjectWithTag("mojaOpica");
        // Integer Random.Range excludes its maximum, so nahoda is 1 to 14 seconds.
        nahoda = Random.Range(1, 15);

        // Seeds the list with a player already inside the collider's bounds at spawn.
        if (GetComponent<MeshCollider>().bounds.Contains(target[0].transform.position + Vector3.up))
            targetList.Add(target[0]);
    }

    // Update is called once per frame
    void Update()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
            return;

        if (parentAI.kaput)
            return;

        float dist = parentAI.distance;

        if (parentAI.pasca)
        {
            if (dist < 1.5f)
                parentAI.pasca = false;
            parentAI.typ = 0;
            return;
        }

        if (mojOstrov)
        {
            if (EnemyGenerator.attackZone)
            {
                parentAI.typ = 0;
            }
            else
            {
                parentAI.typ = 2;
            }
        }

        if (parentAI.pId == 2 && target[2] == null)
            target[2] = Inventory.mojaOpica;

        // Once spawning has stopped, away from island 49, the enemy faces directly away from XZ
        // point (150, 150) after nahoda seconds. After 15 + nahoda seconds, or sooner when
        // distance exceeds 2500 with mozem set, it calls parentAI.Hit with EnemyGenerator.deadHP.
        if (!EnemyGenerator.canspawn && !mojOstrov)
        {
            if (cas > nahoda)
            {
                // The y components cancel, so the look direction is horizontal.
                transform.LookAt(transform.position - (new Vector3(150, transform.position.y, 150) - transform.position));
                parentAI.typ = 2;
            }

            cas += Time.deltaTime;

            if ((dist > 2500f && mozem) || cas > (15 + nahoda))
                parentAI.Hit(EnemyGenerator.deadHP, 0);
        }
        else
		{
			if (target[parentAI.pId] && parentAI.typ == 2)
            	transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);
		}

        if (t <= 1f)
        {
            t += Time.deltaTime / 0.75f;

            transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t / randomAngleReduction);
        }
        else if (t == 100f)
        {
            float l = transform.localEulerAngles.y;
            if (l < 0) l += 360;

            if (l > (60f - ang) && l < (300f + ang))
            {
                t = 0;
                bodyRotation = transform.parent.rotation;
                headRotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
            }
        }
        else
        {
            ang = Random.Range(20f, 50f);
            randomAngleReduction = Random.Range(1f, 2f);
            t = 100f;
        }
    }

    void LateUpdate()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
            return;

        if (targetID > -1)
        {
            // CheckTargets may remove the current entry and decrement targetID; the increment then
            // lands on the entry that shifted into its slot, so none is skipped.
            if (targetList.Count > 0 && targetID < targetList.Count)
                CheckTargets(targetList[targetID], true);
            targetID++;
            if (targetID >= targetList.Count)
            {
                targetID = -1;
                NightEnemyManager.check = true;
            }
        }

        // The timer runs only while a player is followed and stops once it reaches zero or below;
        // only a negative value lets the next check of that player restart the distance coroutine.
        if (followTyp == 1 && followTimer > 0)
        {
            followTimer -= Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        // Dead mobs and dead players are not added, and each object appears at most once.
        if ((coll.transform.tag == "mob" && !coll.GetComponent<IDamegable>().Kaput) || (coll.transform.tag == "Player" && !coll.GetComponent<Inventory>().dead))
        {
            if (!targetList.Contains(coll.gameObject))
            {
                targetList.Add(coll.gameObject);
            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.transform.tag == "mob" || coll.transform.tag == "Player")
        {
            if (targetList.Contains(coll.gameObject))
            {
                targetList.Remove(coll.gameObject);
            }
        }
    }

    /// <summary>
    /// If the list is empty or the collider is disabled, completion is signalled at once instead of
    /// starting a pass.
    /// </summary>
    public void CheckTargetsStart()
    {
        if (targetList.Count > 0 && GetComponent<MeshCollider>().enabled)
            targetID = 0;
        else
            NightEnemyManager.check = true;
    }

    void CheckTargets(GameObject _target, bool local)
    {
        if (_target != null)
        {
            int newTyp = -1;
            // Mobs are considered only while no player is followed.
            if (_target.transform.tag == "mob" && followTyp < 1)
            {
                if (_target.GetComponent<IDamegable>().Kaput)
                {
                    followTyp = -1;
                    if (local)
                    {
                        // Removing the dead entry and stepping targetID back keeps the LateUpdate
                        // scan aligned.
                        targetList.RemoveAt(targetID);
                        targetID--;
                    }
                }
                else
                    newTyp = 0;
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
                    newTyp = 1;
                    if (!GameManager.mpl)
                    {
                        redEye.ShowIcon();
                    }
                }
            }
            // Only an upgrade switches target, e.g. from none (-1) to a mob (0) or from a mob to a
            // player (1); local checks also need the target to be visible.
            if (followTyp < newTyp)
            {
                if (!local || IsTargetVisible(_target.transform.position))
                {
                    if (local)
                        StartCoroutine(NightEnemyManager.CheckDistance(gameObject, _target));
                    target[0] = _target;
                    parentAI.player[0] = _target;
                    parentAI.typ = 2;
                    followTyp = newTyp;
                    if (newTyp == 1)
                    {
                        followTimer = Random.Range(5f, 10f);
                        if (!GameManager.mpl)
                        {
                            redEye.PlayAnim(transform.root.GetInstanceID());
                            GameState.instance.Sleep(0.0f);
                        }
                        Sound.Play(Sound.clip[105], transform.position + Vector3.up);
                    }
                }
            }
            else if (newTyp == 1 && local && followTimer < 0f)
            {
                // Still following the same player: once followTimer has gone negative, the
                // distance check restarts and the timer is re-rolled to 5–10 s.
                StartCoroutine(NightEnemyManager.CheckDistance(gameObject, _target));
                followTimer = Random.Range(5f, 10f);
            }
        }
        else
        {
            // A destroyed target is dropped, and the enemy is also removed from RedEye.enemyCount1
            // if it was following a player.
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
    /// Non-local path: no visibility test, no coroutine and no list edits.
    /// </summary>
    void SetTarget(GameObject _target)
    {
        CheckTargets(_target, false);
    }

    bool IsTargetVisible(Vector3 pos)
    {
        // Casts rays toward points 0.6 and 1.6 units above the target, each stopping 0.3 short of
        // its end point; the first unblocked ray makes the target visible.
        for (int i = 0; i < 2; i++)
        {
            Vector3 rayStart = transform.position;
            Vector3 rayEnd = pos + new Vector3(0, 0.6f + i, 0);
            Ray ray = new Ray(rayStart, (rayEnd - rayStart).normalized);
            float dist = (Vector3.Distance(rayStart, rayEnd) - 0.3f);

            if (!MapRayIntersection.RaycastEnemy(Map.instance, ray, dist))
            {
                Debug.Log("Target is Visible");
                return true;
            }
        }

        return false;
    }

    void OnDestroy()
    {
        targetList.Clear();
        // If destroyed mid-pass, it signals completion as a finished pass would.
        if (targetID > -1)
            NightEnemyManager.check = true;
    }
}
