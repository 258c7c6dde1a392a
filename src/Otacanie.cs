/*
 * Drives a mob's facing and behaviour state through its parent MobAIOld: each frame it picks the
 * nearer player, sets parentAI.typ from distance, boat, follow and visibility rules, aims this
 * child transform at the target and attacks in range. In tower-defence multiplayer (mpmode 2) it
 * instead walks an iTween path and damages the tower at the path's end. This transform is pointed
 * with LookAt, and its local yaw then tells how far the parent must turn; OtocMoba and SetAng
 * drive the t state machine that eases the parent's yaw toward that bearing. All distances
 * compared are squared.
 */
using System;
using System.Linq;
using UnityEngine;

public class Otacanie : MonoBehaviour
{
    /// <summary>
    /// Alias for the first target slot.
    /// </summary>
    private GameObject eater
    {
        get
        {
            return target[0];
        }

        set
        {
            target[0] = value;
        }
    }

    /// <summary>
    /// Index into target of the nearer player; stays 0 outside multiplayer.
    /// </summary>
    private int tId = 0;
    public GameObject objWithAnim;
    public GameObject[] target;
    /// <summary>
    /// Widens the forward cone inside which no turn is started; rerolled by SetAng.
    /// </summary>
    float ang;
    private MobAIOld parentAI;
    private Vector3[] path;
    private float pathLength;
    private float percent;
    private Vector3 point;
    private GameObject tdg;
    private Stats[] stats;
    public float distance;
    /// <summary>
    /// Starts at MaxValue so the first frame in attack range strikes at once; after that one hit
    /// lands every 0.5 s.
    /// </summary>
    private float attackTimer = float.MaxValue;
    private GameObject player;
    private float bodyRotation, headRotation;
    /// <summary>
    /// Divides the lerp fraction, so with a value of 2 the parent turns only halfway to the bearing
    /// before t passes 1.
    /// </summary>
    private float randomAngleReduction;
    private Renderer myRenderer;
    public bool idem = false;
    public float idemCas;

    public bool itw;
    /// <summary>
    /// Turn state: 0 to 1 while easing the parent's yaw, 100 when ready to start a turn, 200 while
    /// pavuk or mozes holds turning; any other value makes the next Update call SetAng.
    /// </summary>
    float t = 2.0f;

    void Start()
    {
        ang = UnityEngine.Random.Range(0f, 30f);
        parentAI = transform.parent.GetComponent<MobAIOld>();
        target = new GameObject[2];
        target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
        target[1] = GameObject.Find("Player2");
        player = target[0];

        myRenderer = transform.GetComponentInChildren<Renderer>();

        // Tower-defence mode caches the path, the first point 2% along it and every Stats present
        // at this moment, which the end-of-path step flags.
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
    }

    void Update()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
        {
            return;
        }
        if (parentAI == null)
        {
            return;
        }

        if (parentAI.kaput)
        {
            return;
        }

        // A missing target is found again by name; a dead one is dropped and the frame ends, so
        // the search happens on the next frame.
        if (!target[0])
        {
            target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
            parentAI.swimmingMotor.inputEmersion = true;
        }else
        {
            if (target[0].GetComponent<IDamegable>() != null && target[0].GetComponent<IDamegable>().Kaput)
            {
                target[0] = null;
                return;
            }
        }

        if (!GameManager.mpl || GameManager.mpmode != 2)
        {

            // In water the distance is measured to a point 1 unit above the player.
            float dMe = parentAI.swimmingMotor.IsInWater() ?
                Vector3.SqrMagnitude(transform.position - (target[0].transform.position + Vector3.up))
                : Vector3.SqrMagnitude(transform.position - target[0].transform.position);

            // While pasca is set the mob stays at typ 0, and pasca clears only once the mob is
            // within about 1.22 units (1.5 squared).
            if (parentAI.pasca)
            {
                if (dMe < 1.5f)
                {
                    parentAI.pasca = false;
                }
                parentAI.typ = 0;
                return;
            }

            // Without multiplayer the second player counts as infinitely far, so tId stays 0.
            float dTeba = parentAI.swimmingMotor.IsInWater() ?
                (GameManager.mpl ? Vector3.SqrMagnitude(transform.position - (target[1].transform.position + Vector3.up)) : float.MaxValue)

                : (GameManager.mpl ? 
                Vector3.SqrMagnitude(transform.position - target[1].transform.position) 
                : float.MaxValue);

            distance = Mathf.Min(dMe, dTeba);
            tId = GameManager.mpl ? (dMe < dTeba) ? 0 : 1 : 0;

            if (parentAI.typ != 2 
                && target[0].gameObject.layer != 27)
            {
                if (parentAI.id != 8)
                {
                    if (parentAI.stojim)
                    {
                        if (parentAI.id == 11)
                        {
                            // For id 11, a local yaw past 180 starts a 90-degree turn, but only
                            // when t is ready at 100.
                            if (transform.localEulerAngles.y > 180 && t == 100)
                            {
                                OtocMoba(90);
                            }
                        }
                    }

                    if (parentAI.stojim)
                    {
                        parentAI.typ = 0;
                    }else
                    {

                        // Boat-following: while the mob or the player is on a boat, the target
                        // switches between the player and the boat position.
                        if (parentAI.CaneGoOnBoat 
                            && (parentAI.playerIsOnBoat || parentAI.isOnBoat) 
                            && parentAI.follow 
                            && target[0].gameObject.layer != 27)
                        {
                            // The mob is on the same boat, within about 0.32 units of the boat
                            // position (0.1 squared), and grounded: it retargets the player and
                            // halts, zeroing velocity only on the change to typ 0.
                            if (parentAI.isOnBoat 
                                && parentAI.boatPosition != null
                                && transform.root == parentAI.boatPosition.root 
                                && Vector2.SqrMagnitude(new Vector2(transform.parent.position.x, transform.parent.position.z) - new Vector2(parentAI.boatPosition.position.x, parentAI.boatPosition.position.z)) < 0.1f
                                && parentAI.movementMotor.IsGrounded())
                            {
                                target[0] = player;
                                if (parentAI.typ != 0)
                                {
                                    parentAI.typ = 0;
                                    parentAI.movementMotor.GetComponent<Rigidbody>().velocity = Vector3.zero;
                                }
                            }else if (parentAI.playerIsOnBoat)
                            {
                                target[0] = parentAI.boatPosition.gameObject;
                                if(distance < 25)
                                {
                                    // Within 5 units of the boat point, a dot product below 0.6
                                    // means the point lies more than about 53 degrees off the
                                    // parent's forward, so the mob stops instead of moving;
                                    // otherwise it gets typ 3.
                                    if (Vector3.Dot(transform.parent.forward, (parentAI.boatPosition.transform.position - transform.parent.position).normalized) < 0.6f)
                                    {
                                        if (parentAI.typ != 0)
                                        {
                                            parentAI.typ = 0;
                                            parentAI.movementMotor.GetComponent<Rigidbody>().velocity = Vector3.zero;
                                        }
                                    }else
                                    {
                                        parentAI.typ = 3;
                                    }
                                }else
                                {
                                    parentAI.typ = 3;
                                }
                            }else
                            {
                                target[0] = player;
                                parentAI.typ = 3;
                            }
                        }else if(!parentAI.playerIsOnBoat && parentAI.follow && target[0] != player)
                        {
                            // A follower still aimed at the boat point is pointed back at the
                            // player once the player is off the boat.
                            target[0] = player;
                            parentAI.typ = 3;
                        }else if (!parentAI.follow && parentAI.typ != 2 && parentAI.swimmingMotor.IsInWater())
                        {
                            // A non-follower in water turns its parent over 0.5 s toward
                            // najvyssiBodOstrova at its own height; idem and itw then run the
                            // delay handled after this block.
                            iTween.LookTo(transform.parent.gameObject, iTween.Hash("looktarget", new Vector3(GeneratePngMap.najvyssiBodOstrova.x, transform.position.y, GeneratePngMap.najvyssiBodOstrova.z), "time", 0.5F, "easytype", "linear"));
                            idem = true;
                            itw = true;
                        }else if (distance < 9 && !parentAI.follow)
                        {
                            parentAI.typ = 0;
                        }else if (distance < 36)
                        {
                            // Between 3 and 6 units only followers change state: typ 0 beside the
                            // player or the boat point, typ 2 against any other target.
                            if (parentAI.follow)
                            {
                                if(Time.frameCount % 15 == 0)
                                {
                                    this.enabled = false;
                                    this.enabled = true;
                                }
                                if(target[0] == player || target[0].tag == "BoatPosition")
                                {
                                    parentAI.typ = 0;
                                }else
                                {
                                    parentAI.typ = 2;
                                }
                            }
                        }else if (distance < 1600 || myRenderer == null || myRenderer.isVisible || parentAI.follow)
                        {
                            // Reached within 40 units, or when visible, without a renderer, or
                            // following; otherwise the mob idles at typ 0.
                            if (transform.parent.name.Contains("Spider") && GameManager.survival)
                            {
                                parentAI.typ = 2;
                            }else if (parentAI.follow)
                            {
                                parentAI.typ = 3;
                            }else
                            {
                                // Beyond 30 units the aim is reset to straight ahead, so the turn
                                // check below sees angle 0 and starts no turn.
                                if (distance > 30 * 30)
                                {
                                    transform.localEulerAngles = Vector3.zero;
                                }
                                parentAI.typ = 1;
                            }
                        }else
                        {
                            parentAI.typ = 0;
                        }
                    }

                    // Worked order: idem and itw are set together, idemCas grows until it passes a
                    // threshold rerolled every frame between 8 and 12 s, idem clears, and on the
                    // next frame itw forces typ 1 once.
                    if (!idem && itw)
                    {
                        parentAI.typ = 1;
                        itw = false;

                    }else if (idem && idemCas < UnityEngine.Random.Range(8,12))
                    {
                        idemCas += Time.deltaTime;
                    }else if (idem)
                    {
                        idem = false;
                        idemCas = 0f;
                    }
                }else
                {
                    // Branch for id 8, driven by parentAI.pancier.
                    if ((distance < (40 * 40) || !myRenderer || myRenderer.isVisible) && !parentAI.pancier)
                    {
                        if (distance < 2.5f * 2.5f && !parentAI.follow)
                        {
                            parentAI.typ = 0;
                        }else if (distance < 36)
                        {
                            parentAI.typ = 0;
                        }else if (distance > 10 * 10)
                        {
                            transform.localEulerAngles = Vector3.zero;
                            parentAI.typ = 1;
                        }
                    }else
                    {
                        // Past 40 units while pancier is set, the out animation plays and pancier
                        // clears; otherwise the parent stays pinned in x and z at InDaPancier
                        // unless that vector is zero.
                        if (parentAI.pancier && distance > 1600)
                        {
                            parentAI.objWithAnim.GetComponent<Animation>().Play("out");
                            parentAI.pancier = false;
                            parentAI.typ = 0;
                        }else if (parentAI.pancier)
                        {
                            if (parentAI.InDaPancier != Vector3.zero)
                            {
                                parentAI.transform.position = new Vector3(parentAI.InDaPancier.x, parentAI.transform.position.y, parentAI.InDaPancier.z);
                            }
                            parentAI.typ = 0;
                        }

                    }
                }
            }else if (parentAI.typ == 2)
            {
                // At typ 2, id 9 stops surfacing while it is in water and the target is more than
                // 1 unit below it.
                if (parentAI.id == 9)
                {
                    if (parentAI.swimmingMotor.IsInWater() && target[0].transform.position.y < transform.position.y - 1)
                    {
                        parentAI.swimmingMotor.inputEmersion = false;
                    }else if (!parentAI.swimmingMotor.inputEmersion)
                    {
                        parentAI.swimmingMotor.inputEmersion = true;
                    }
                }else if (!parentAI.stojim && parentAI.id == 11 && distance < 200)
                {
                    if (transform.localEulerAngles.y > 180 && t == 100)
                    {
                        OtocMoba(90);
                    }
                }
                // agroTimer refills to 15 within about 14 units (200 squared); beyond 30 units it
                // counts down and then drops the chase to typ 1; between those distances it holds.
                if (distance < 200)
                {
                    parentAI.agroTimer = 15;
                }else if (distance > 30 * 30)
                {
                    if(parentAI.agroTimer > 0)
                    {
                        parentAI.agroTimer -= Time.deltaTime;
                    }else
                    {
                        transform.localEulerAngles = Vector3.zero;
                        parentAI.typ = 1;
                    }
                }
            }

            // Aims at the target when following, when attacking, or outside the idem delay within
            // 10 units (40 for spiders).
            if (parentAI.follow 
                || parentAI.typ == 2 
                || (!idem && (distance < 100 || distance < 40 * 40 && transform.parent.name.Contains("Spider"))))
            {

                // After LookAt on this child, its local yaw equals the target's bearing relative
                // to the parent, which the turn check reads.
                transform.LookAt(target[tId].transform.position + Vector3.up * 1.5f);
                // A follower never attacks the player: typ 2 against the player becomes typ 1.
                if (parentAI.follow && parentAI.typ == 2 && target[0] == player)
                {
                    parentAI.typ = 1;
                }

                // id 12 turns its animated model to yaw 180 while attacking within about 2.8
                // units, and to -90 otherwise.
                if(parentAI.id == 12)
                {
                    if (distance < 8 && parentAI.typ == 2)
                    {
                        if (parentAI.objWithAnim.transform.localEulerAngles.y != 180)
                        {
                            parentAI.objWithAnim.transform.localEulerAngles = new Vector3(0, 180, 0);
                        }
                    }else
                    {
                        if (parentAI.objWithAnim.transform.localEulerAngles.y != -90) 
                        {
                            parentAI.objWithAnim.transform.localEulerAngles = new Vector3(0, -90, 0);
                        }
                    }
                }

                if (t == 100 && !parentAI.pancier)
                {

                    float angle = transform.localEulerAngles.y;
                    if(parentAI.id != 11)
                    {
                        
                        if (angle < 0)
                        {
                            angle = angle + 360;
                        }
                        // A turn starts only when the bearing leaves the forward cone; with ang
                        // 20, bearings from 40 to 330 degrees start a turn by that bearing.
                        if (angle > 60 - ang && angle < 310 + ang)
                        {
                            OtocMoba(angle);
                        }
                    }else
                    {
                        // id 11 flips smer when the bearing crosses to the other side, and turns
                        // the parent 15 degrees so that a bearing between 45 and 135 moves away
                        // from 90.
                        if (parentAI.smer && (angle < 90 || angle > 270) || !parentAI.smer && angle > 90 && angle < 270)
                        {
                            parentAI.smer = !parentAI.smer;
                        }
                        if (angle > 45 && angle < 90)
                        {
                            OtocMoba(15);
                        }else if(angle > 90 && angle < 135)
                        {
                            OtocMoba(-15);
                        }
                    }
                }
                // Attack range, in squared units, is 4 for followers, 3 for id 12 and 2 otherwise;
                // attacks happen only in survival and never for id 8.
                if (distance < (parentAI.follow ? 4 : parentAI.id == 12 ? 3 : 2) && parentAI.typ == 2 && parentAI.id != 8 && GameManager.survival)
                {
                    if(attackTimer < 0.5f)
                    {
                        attackTimer += Time.deltaTime;
                    }else
                    {
                        attackTimer = 0;
                        parentAI.AttackSound();
                        if(parentAI.id == 11 || parentAI.id == 12 || parentAI.id == 9)
                        {
                            parentAI.objWithAnim.GetComponent<Animation>().Play("attack");
                            Debug.Log("AttackAnimation");
                        }
                        // Targets with Stats take HPMinus, and the pet joins in when petUpgrade is
                        // 1; other targets go through HitEnemy.Hit, and a failed hit drops
                        // target[0] and returns to typ 1.
                        var targetStatus = target[tId].GetComponent<Stats>();
                        if (targetStatus)
                        {
                            if (Inventory.petUpgrade == 1 && parentAI.id != 8)
                            {
                                PetAI.instance.Attack(gameObject, false);
                            }
                            target[tId].transform.GetComponent<Stats>().HPMinus(parentAI.damage, transform.position);
                        }else if (target[0] && !HitEnemy.Hit(gameObject, target[tId], parentAI.damage))
                        {
                            target[0] = null;
                            parentAI.typ = 1;
                        }
                    }
                }
            }
        }else
        {
            // Tower-defence mode is always typ 2; the next path point is taken once the parent is
            // within about 2.24 units horizontally (5 squared).
            parentAI.typ = 2;

            if (Vector2.SqrMagnitude(new Vector2(point.x, point.z) - new Vector2(transform.parent.position.x, transform.parent.position.z)) < 5f)
            {
                // Each step adds 1/pathLength, about one unit of path; for a 50-unit path that is
                // 0.02 per step, or 50 steps.
                percent += 1.0f / pathLength;
                point = iTween.PointOnPath(path, percent);
            }

            // Past the end the mob is killed with EnemyGenerator.deadHP, the tower loses 2 for ids
            // 0 and 1 and 5 for ids 2, 3 and 7, the Stats cached at Start are flagged, and percent
            // restarts at 0.
            if (percent > 1)
            {
                parentAI.Hit(EnemyGenerator.deadHP);
                if (parentAI.id == 0)
                {
                    TowerDefenceGenerator.towerHP -= 2;
                }else if (parentAI.id == 1)
                {
                    TowerDefenceGenerator.towerHP -= 2;
                }else if (parentAI.id == 2)
                {
                    TowerDefenceGenerator.towerHP -= 5;
                }else if (parentAI.id == 3)
                {
                    TowerDefenceGenerator.towerHP -= 5;
                }else if (parentAI.id == 7)
                {
                    TowerDefenceGenerator.towerHP -= 5;
                }
                foreach(Stats s in stats)
                {
                    s.zmenTower = true;
                }
                percent = 0;
            }
            transform.LookAt(point + Vector3.up * 1.5f);

            if (t == 100 && !parentAI.pancier)
            {

                float angle = transform.localEulerAngles.y;
                if (angle < 0)
                {
                    angle = angle + 360;
                }
                if (angle > 60- ang && angle < 310 + ang)
                {
                    OtocMoba(angle);
                }
            }
        }

        // Easing: t grows from 0 past 1 in 0.2 s when a follower attacks within 5 units, and in
        // 0.55 s otherwise.
        if (t <= 1)
        {
            if(parentAI.movementMotor.pavuk || parentAI.mozes)
            {
               t = 200;
            }else
            {
                t += (parentAI.follow && parentAI.typ == 2 && distance < 25f) ? Time.deltaTime * 5f : Time.deltaTime / 0.55f;
                float my = bodyRotation, target = headRotation;
                // Yaws are taken in world space, so when there is a grandparent its yaw is removed
                // before the parent's local angles are written.
                if (transform.parent.parent)
                {
                    var targetParentEuler = transform.parent.parent.eulerAngles.y;
                    my -= targetParentEuler;
                    target -= targetParentEuler;
                }
                // The lerp fraction is t/randomAngleReduction; with a reduction of 1.5 the parent
                // ends two thirds of the way to headRotation.
                transform.parent.localEulerAngles = new Vector3(0f, Mathf.LerpAngle(my, target, (t / randomAngleReduction)), 0f);
            }
                
        }
        else if(t == 200)
        {
            // t is held at 200 until neither pavuk nor mozes is set; then t = 2 makes the next
            // frame call SetAng.
            if (!parentAI.movementMotor.pavuk && !parentAI.mozes)
            {
                t = 2;
            }
        }else if (t != 100f)
        {
            // Any other value, such as just above 1 after a turn or the initial 2, rerolls the
            // turn settings and makes t ready.
            SetAng();
        }
    }

    /// <summary>
    /// Starts the idem delay, after which typ 1 is forced once.
    /// </summary>
    public void Ides()
    {
        idem = true;
        itw = true;
    }

    /// <summary>
    /// Starts a turn of the parent by angle degrees from its current world yaw; Update eases it
    /// while t is at most 1.
    /// </summary>
    private void OtocMoba(float angle)
    {
        t = 0f;
        bodyRotation = transform.parent.eulerAngles.y;
        headRotation = bodyRotation + angle;
    }

    public void SetAng()
    {
        // Tower-defence mode uses a fixed cone of 40; otherwise the cone is 50 to 80.
        if (GameManager.mpl && GameManager.mpmode == 2)
        {
            ang = 40;
        }else
        {
            ang = UnityEngine.Random.Range(50f, 80f);
        }

        randomAngleReduction = UnityEngine.Random.Range(1f, 2f);

        t = 100f;
    }
}
