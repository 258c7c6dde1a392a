/*
 * Runs a night enemy's targeting and turning through its parent EnemyAI. Awake scales HP, and
 * Update sets typ from distance or, in tower-defence multiplayer, walks an iTween path; when
 * spawning has stopped it turns the mob away and kills it on a timer. Triggers on this object fill
 * targetList, and after CheckTargetsStart, LateUpdate checks one listed target per frame through
 * CheckTargets, which keeps the highest followTyp seen and sets NightEnemyManager.check when done.
 * The parent's rotation eases toward this child's aim.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Otacanie1 : MonoBehaviour
{
    GameObject[] target;
    /// <summary>
    /// Index of the next listed target to check; -1 while no scan runs.
    /// </summary>
    private int targetID = -1;
    float ang;
    float cas;
    private EnemyAI parentAI;
    private float distance;
    private bool mozem;
    /// <summary>
    /// Seconds before the mob turns away once spawning stops, from 1 to 14.
    /// </summary>
    private int nahoda;
    float t = 2f;
    /// <summary>
    /// -1 means nothing is followed, 0 a mob, 1 a player and 2 an enemy trap; only a higher value
    /// replaces the current target.
    /// </summary>
    public int followTyp;
    private Vector3[] path;
    private float pathLength;
    private float percent;
    private Vector3 point;
    private GameObject tdg;
    private Stats[] stats;
    private bool mojOstrov;
    private List<GameObject> targetList;
    private RedEye redEye;
    private float followTimer;

    private void Awake()
    {
        // Island 49 multiplies HP by 5; elsewhere HP grows by a tenth per day, so 50 HP after 4
        // days becomes 50 + 5*4 = 70, capped at 300.
        mojOstrov = GameManager.GetIslandID() == 49;

        parentAI = transform.parent.GetComponent<EnemyAI>();
        if (mojOstrov)
        {
            parentAI.HP = parentAI.HP * 5;
        }
        else
        {
            parentAI.HP = parentAI.HP + ((parentAI.HP / 10) * FindObjectOfType<DayNight>().GetDays()); ;
        }
        if (parentAI.HP > 300)
        {
            parentAI.HP = 300;
        }
    }

    void Start()
    {
        targetList = new List<GameObject>();
        NightEnemyManager.goGroup.Add(gameObject);
        redEye = FindObjectOfType<RedEye>();
        ang = UnityEngine.Random.Range(20f, 50f);
        // mozem allows the far-distance kill only when the DayNight time at spawn lies between 270
        // and 1200.
        if (FindObjectOfType<DayNight>().GetTime() > 270 && FindObjectOfType<DayNight>().GetTime() < 1200)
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
        nahoda = UnityEngine.Random.Range(1, 15);

        if (GameManager.mpl && GameManager.mpmode == 2)
        {
            path = iTweenPath.GetPath(transform.parent.GetComponent<MojaCesta>().cesta);
            pathLength = iTween.PathLength(path);
            percent = 0.02f;
            point = iTween.PointOnPath(path, 0.02f);

            gameObject.AddComponent<TowerDefenceAttack>();
            tdg = GameObject.Find("TowerDefenceGenerator");
            stats = FindObjectsOfType<Stats>();
        }else
        {
            // Outside tower-defence mode the MeshCollider replaces the BoxCollider, and its
            // triggers feed targetList.
            if (GetComponent<BoxCollider>())
            {
                GetComponent<BoxCollider>().enabled = false;
            }
            GetComponent<MeshCollider>().enabled = true;
        }
        // A player already inside the collider's bounds at spawn is added to the list directly.
        if (GetComponent<MeshCollider>().bounds.Contains(target[0].transform.position + Vector3.up))
        {
            targetList.Add(target[0]);
        }
    }

    void Update()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
        {
            return;
        }
        if (parentAI.kaput)
        {
            return;
        }

        if (!GameManager.mpl || GameManager.mpmode != 2)
        {
            distance = parentAI.distance;
            // On island 49, typ follows EnemyGenerator.attackZone: 0 while it is set, and 2
            // otherwise.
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
                if (parentAI.typ != 2)
                {
                    // Outside a chase, typ is 0 within 6 units or when stojim is set, and 1
                    // otherwise.
                    if (distance < 36 || parentAI.stojim)
                    {
                        parentAI.typ = 0;
                    }
                    else
                    {
                        parentAI.typ = 1;
                    }
                }
                if (parentAI.typ != 1)
                {
                    // The pet slot is filled lazily from Inventory.mojaOpica when the tag search
                    // found none.
                    if (parentAI.pId == 2 && target[2] == null)
                    {
                        target[2] = Inventory.mojaOpica;
                    }
                    // Chase aiming stops once cas reaches nahoda, so the turn-away below is not
                    // undone.
                    if (target[parentAI.pId] && parentAI.typ == 2 && cas < nahoda)
                    {
                        transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);
                    }
                    if (parentAI.typ == 2)
                    {
                        // dohraca marks contact: within 2 units for id 8 and 1.5 units for others,
                        // only while chasing.
                        if (distance < (parentAI.id == 8 ? 2 * 2 : 1.5f * 1.5f))
                        {
                            parentAI.dohraca = true;
                        }
                        else
                        {
                            parentAI.dohraca = false;
                        }
                    }
                    else
                    {
                        parentAI.dohraca = false;
                    }
                }
            }
        }
        else
        {
            // Tower-defence path walk: the next point is taken within about 2.24 units
            // horizontally, each step adds about one unit of path, and at the end the mob takes
            // Hit(200) and the tower loses 10.
            if (Vector2.SqrMagnitude(new Vector2(point.x, point.z) - new Vector2(transform.parent.position.x, transform.parent.position.z)) < 5f)
            {
                percent += 1.0f / pathLength;
                point = iTween.PointOnPath(path, percent);
            }

            if (percent > 1)
            {
                parentAI.Hit(200);
                TowerDefenceGenerator.towerHP -= 10;
                foreach (Stats s in stats)
                {
                    s.zmenTower = true;
                }
                percent = 0;
            }
            transform.LookAt(point + Vector3.up * 1.5f);
        }

        if (!EnemyGenerator.canspawn)
        {
            if (!GameManager.mpl || GameManager.mpmode != 2)
            {
                if (!mojOstrov)
                {
                    if (cas > nahoda)
                    {
                        // Looks at its own position mirrored away from the point, which faces it
                        // directly away from (150, 150) in x and z.
                        transform.LookAt(transform.position - (new Vector3(150, transform.position.y, 150) - transform.position));
                        parentAI.typ = 2;
                    }
                    cas += Time.deltaTime;
                    // The mob is killed beyond 50 units when mozem is set, or in any case 15 s
                    // after turning away; with nahoda 5 it turns at 5 s and dies after 20 s.
                    if (parentAI.distance > 2500 && mozem || cas > 15 + nahoda)
                    {
                        parentAI.Hit(200);
                    }
                }
            }
        }

        // Eases the parent's rotation over 0.2 s with fraction t/randomAngleReduction, so it stops
        // between halfway and fully turned.
        if (t <= 1)
        {
            t += Time.deltaTime / 0.2f;
            transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t / randomAngleReduction);
        }
        else if (t == 100)
        {
            float angle = transform.localEulerAngles.y;
            if (angle < 0)
            {
                angle = angle + 360;
            }
            // A local bearing outside the forward cone (with ang 30, from 30 to 330 degrees)
            // starts a turn toward this child's world yaw.
            if (angle > 60 - ang && angle < 300 + ang)
            {
                t = 0;
                bodyRotation = transform.parent.rotation;
                headRotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
            }
        }
        else
        {
            // A t just past 1, or the initial 2, lands here: the cone and reduction are rerolled
            // and t becomes ready.
            ang = UnityEngine.Random.Range(20f, 50f);
            randomAngleReduction = UnityEngine.Random.Range(1f, 2f);

            t = 100;
        }
    }

    private Quaternion bodyRotation, headRotation;
    private float randomAngleReduction;

    private void LateUpdate()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
        {
            return;
        }
        // One target is checked per frame; CheckTargets may remove the current entry and decrement
        // targetID, so the increment reaches the entry that slid into its place.
        if (targetID > -1)
        {
            if (targetList.Count > 0 && targetID < targetList.Count)
            {
                CheckTargets(targetList[targetID], true);
            }
            targetID++;
            // Finishing the list ends the scan and sets NightEnemyManager.check.
            if (targetID >= targetList.Count)
            {
                targetID = -1;
                NightEnemyManager.check = true;
            }
        }
        if (followTyp == 1 && followTimer > 0f)
        {
            followTimer -= Time.deltaTime;
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        // && binds tighter than ||, so mobs must be alive, players must not be dead, and traps
        // always count; no duplicates are added.
        if (coll.transform.tag == "mob" && !coll.GetComponent<IDamegable>().Kaput || (coll.transform.tag == "Player" && !coll.GetComponent<Inventory>().dead) || coll.transform.tag == "enemyTrap")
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

    /// <summary>
    /// Starts a scan only when targets are listed and the MeshCollider is enabled; otherwise check
    /// is set at once.
    /// </summary>
    public void CheckTargetsStart()
    {
        if (targetList.Count > 0 && GetComponent<MeshCollider>().enabled)
        {
            targetID = 0;
        }
        else
        {
            NightEnemyManager.check = true;
        }
    }

    /// <summary>
    /// With local true the target comes from targetList at targetID: it needs line of sight, dead
    /// or destroyed entries are removed, and CheckDistance is started.
    /// </summary>
    private void CheckTargets(GameObject _target, bool local)
    {
        if (_target != null)
        {
            int newTyp = -1;
            // Mobs count only while nothing is followed, and players only while no trap is
            // followed; a dead one resets followTyp to -1.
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
                    newTyp = 0;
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
                    newTyp = 1;
                    if (!GameManager.mpl)
                    {
                        redEye.ShowIcon();
                    }
                }
            }
            else if (_target.transform.tag == "enemyTrap")
            {
                newTyp = 2;
            }

            // Only a higher-priority target replaces the current one; it is written to target[0]
            // and parentAI.player[0], and typ becomes 2.
            if (followTyp < newTyp)
            {
                if (!local || IsTargetVisible(_target.transform.position))
                {
                    if (local)
                    {
                        StartCoroutine(NightEnemyManager.CheckDistance(gameObject, _target));
                    }
                    target[0] = _target;
                    parentAI.player[0] = _target;
                    parentAI.typ = 2;
                    followTyp = newTyp;
                    // Spotting a player starts a 5 to 10 s recheck timer, plays the red-eye
                    // animation and calls Sleep(0) in single player, and plays a sound.
                    if (newTyp == 1)
                    {
                        followTimer = UnityEngine.Random.Range(5f, 10f);
                        if (!GameManager.mpl)
                        {
                            redEye.PlayAnim(transform.root.GetInstanceID());
                            GameState.instance.Sleep(0f);
                        }
                        Sound.Play(Sound.clip[105], transform.position + Vector3.up);
                    }
                    else if(newTyp == 2)
                    {
                        // Chasing a trap turns off the MeshCollider, so CheckTargetsStart no
                        // longer scans.
                        GetComponent<MeshCollider>().enabled = false;
                    }
                }
            }
            else if (newTyp == 1 && local)
            {
                // When this player is already followed, CheckDistance starts again and the timer
                // is rerolled once followTimer runs out.
                if (followTimer < 0f)
                {
                    StartCoroutine(NightEnemyManager.CheckDistance(gameObject, _target));
                    followTimer = UnityEngine.Random.Range(5f, 10f);
                }
            }
        }
        else
        {
            // A destroyed target is removed from the list; a player follow also removes this enemy
            // from RedEye.enemyCount1.
            if(followTyp == 1)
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
    /// Non-local check: no line-of-sight test, no list removal and no CheckDistance.
    /// </summary>
    private void SetTarget(GameObject _target)
    {
        CheckTargets(_target, false);
    }

    private bool IsTargetVisible(Vector3 pos)
    {
        // Casts two rays, to 0.6 and 1.6 units above the target, each shortened by 0.3; the target
        // counts as seen if either is unblocked.
        for (int i = 0; i < 2; ++i)
        {
            Vector3 from = transform.position;
            Vector3 to = pos + new Vector3(0, 0.6f + i, 0);
            Ray ray = new Ray(from, (to - from).normalized);
            float distance = Vector3.Distance(from, to) - 0.3f;
            if (!MapRayIntersection.RaycastEnemy(Map.instance, ray, distance))
            {
                return true;
            }
        }
        return false;
    }

    private void OnDestroy()
    {
        targetList.Clear();
        // Ending during a scan still sets check, as finishing the scan would.
        if (targetID > -1)
        {
            NightEnemyManager.check = true;
        }
    }
}
