/*
 * Drives a spider mother mob. Each unpaused frame it measures the horizontal distance to the
 * nearest player and, when one is within 90 units, wanders with random turns and jumps; while on a
 * boat it also hops obstacles and damages the boat. In multiplayer with mpmode 2 it instead walks
 * along its Sledovac child's forward and jumps when a map ray ahead hits. Both Hit overloads and
 * KillOnHit share one death path: it sets kaput, turns on the ragdoll and starts ReSpawn, which
 * drops loot, waits for the ragdoll and destroys the object. SetBoat and UnsetBoat toggle the
 * isOnBoat flag that Update reads.
 */
using UnityEngine;
using System.Collections;

public class SpiderMotherAI : MonoBehaviour, IDamegable, IBotable
{
    public float HP;
    public Block[] item;
    public GameObject _smallCube;
    public GameObject objWithAnim;
    public GameObject[] objWithMat;
    public int[] sfx;
    public int id;
    public bool pos;
    private CharacterMotor movementMotor;
    public CharacterMotorSwimming swimmingMotor;
    public int typ; //-1 - pasivita, 1 - attak
    /// <summary>
    /// time counts down to the next random turn-and-jump; angle is the yaw in degrees applied every
    /// frame until then.
    /// </summary>
    private float time, angle;
    public bool kaput;
    public string runAnim = "run";
    float sfxTimer;
    /// <summary>
    /// Index 0 is the single or first player and index 1 is Player2; index 1 is only read when
    /// GameManager.mpl is set, so it may be null otherwise.
    /// </summary>
    public GameObject[] player;
    /// <summary>
    /// pId indexes the nearest player and distance holds that player's squared horizontal distance,
    /// both refreshed every Update.
    /// </summary>
    public int pId;
    public float distance;
    /// <summary>
    /// sfxHit is a base index into Sound.clip and a hit plays it or the next clip; -1 in sfxHit or
    /// sfxDie turns that sound off.
    /// </summary>
    public int sfxHit = -1;
    public int sfxDie = -1;
    /// <summary>
    /// Seconds left before inputJump is released; it is set every time a jump is requested.
    /// </summary>
    private float jump;
    /// <summary>
    /// Every Stats in the scene, gathered once in Start and credited with kills in mpmode 2.
    /// </summary>
    private Stats[] stats;
    public RagdollControl ragdollControl;
    public Animation materialAnimation;
    public GameObject soundSourceParent;

    /// <summary>
    /// Set by SetBoat and cleared by UnsetBoat; while true, Update tries boat jumps and damages the
    /// boat.
    /// </summary>
    [HideInInspector]
    public bool isOnBoat = false;

    [SerializeField, Tooltip("Collider that collide with boats, because mob layer not collider with boats, that collider copy CharacterCollider")]
    private CapsuleCollider colliderForBoats;

    void Start()
    {
        // The first ambient sound fires after a random 10 to 20 seconds.
        sfxTimer = Random.Range(10f, 20f);
        player = new GameObject[2];
        player[0] = GameObject.Find((GameManager.mpl) ? "Player1" : "Player");
        player[1] = GameObject.Find("Player2");

        movementMotor = GetComponent<CharacterMotor>();
        swimmingMotor = GetComponent<CharacterMotorSwimming>();
        stats = FindObjectsOfType<Stats>();
    }

    void Update()
    {
        // Nothing runs while the map is generating, paused or not playing, and a kaput spider is
        // left to its ragdoll and ReSpawn.
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
            return;

        if (kaput)
            return;



        // Falling below y 1 kills it with EnemyGenerator.deadHP and player 0, so no kill is
        // credited; the rest of this frame still runs.
        if (transform.position.y < 1)
        {
            Hit(EnemyGenerator.deadHP,0);
        }

        // The motor is re-enabled every frame and pushed forward at 0.3 along the spider's own
        // facing, or at 0.4 along Sledovac in mpmode 2.
        movementMotor.enabled = true;
        if ((!GameManager.mpl) || (GameManager.mpmode != 2))
        {
            movementMotor.inputMoveDirection = transform.TransformDirection(new Vector3(0, 0, 0.3f));
        }
        else
        {
            movementMotor.inputMoveDirection = transform.Find("Sledovac").TransformDirection(new Vector3(0, 0, 0.4f));
        }

        // Squared distances use the XZ plane only. Without a second player the second distance is
        // float.MaxValue, so pId stays 0. Example: a player 60 units away gives 3600, below 8100,
        // so typ becomes 1.
        float distance1Temp = Vector2.SqrMagnitude(new Vector2(player[0].transform.position.x, player[0].transform.position.z) - new Vector2(transform.position.x, transform.position.z));
        float distance2Temp = (GameManager.mpl) ? Vector2.SqrMagnitude(new Vector2(player[1].transform.position.x, player[1].transform.position.z) - new Vector2(transform.position.x, transform.position.z)) : float.MaxValue;
        distance = Mathf.Min(distance1Temp, distance2Temp);
        pId = (!GameManager.mpl || distance1Temp < distance2Temp) ? 0 : 1;

        if (!GameManager.mpl || GameManager.mpmode != 2)
        {
            if (distance > 8100)//90 * 90
            {
                if (typ != -1)
                {
                    typ = -1;
                }
            }
            else
            {
                if (typ != 1)
                {
                    typ = 1;
                }
            }

            if (typ == 1)
            {
                // When the timer runs out it draws a new 0.5 to 1.5 s interval, a yaw of up to
                // ±1.5 degrees per frame and a 1.5 s jump; until then it keeps rotating by angle.
                if (time <= 0)
                {
                    time = Random.Range(0.5f, 1.5f);
                    angle = Random.Range(-1.5f, 1.5f);
                    movementMotor.inputJump = true;
                    jump = 1.5f;
                }
                else
                {
                    time -= Time.deltaTime;
                    transform.Rotate(Vector3.up, angle);
                }

                // The run animation is started only if it is not already playing, so it is not
                // restarted every frame.
                if ((!objWithAnim.GetComponent<Animation>().IsPlaying(runAnim)))
                {
                    objWithAnim.GetComponent<Animation>().Play(runAnim);
                }
            }

            if (isOnBoat)
            {
                // Only an attacking spider tries to hop obstacles on a boat, and the 0.2 s jump
                // timer keeps that input short.
                if (typ > 0 && CaneJumpInsideBoat(1))
                {
                    jump = .2f;
                    movementMotor.inputJump = true;
                }
                // damage boat
                if (Time.frameCount % 15 == 0)
                {
                    // Every 15th frame it hits the IDamegable on the root of its hierarchy for 50
                    // damage, with player 0, force 500 and radius 0.
                    var boatDamageTemp = transform.root.GetComponent<IDamegable>();
                    if (boatDamageTemp != null)
                    {
                        boatDamageTemp.Hit(50, transform.position, 0, 500, 0);
                    }
                }
            }
        }
        else
        {
            // Every 5th frame it casts a ray from half a unit up, along Sledovac's forward with
            // the x component dropped; a map hit triggers a 2 s held jump.
            if (Time.frameCount % 5 == 0)
            {
                Vector3 matrixDirectionTemp = new Vector3(0, transform.Find("Sledovac").TransformDirection(Vector3.forward).y, transform.Find("Sledovac").TransformDirection(Vector3.forward).z);
                Ray rayTemp = new Ray(transform.position + Vector3.up * 0.5f, matrixDirectionTemp * 2);
                if (MapRayIntersection.RaycastDodo(Map.instance, rayTemp, 1))
                {
                    jump = 2f;
                    movementMotor.inputJump = true;
                    movementMotor.holdingInputJump = true;
                }
            }
            if ((!objWithAnim.GetComponent<Animation>().IsPlaying(runAnim)))
            {
                objWithAnim.GetComponent<Animation>().Play(runAnim);
            }
        }

        // Each time the 10 to 20 s timer expires, a random entry of sfx is used as an index into
        // Sound.clip.
        if (sfx.Length > 0)
        {
            if (sfxTimer > 0)
            {
                sfxTimer -= Time.deltaTime;
            }
            else
            {
                sfxTimer = Random.Range(10f, 20f);
                Sound.Play(Sound.clip[sfx[Random.Range(0, sfx.Length)]], soundSourceParent);
            }
        }

        // Releases inputJump once the jump timer runs out, so each jump request holds the input
        // for the time set when it was made.
        if (jump > 0)
        {
            jump -= Time.deltaTime;
            if (jump <= 0 && movementMotor.inputJump)
            {
                movementMotor.inputJump = false;
            }
        }
    }


    /// <summary>
    /// Runs only on every 15th frame with no jump pending. It checks a box centred radius + 0.25
    /// ahead in direction and 0.5 up for colliders on layer mask 1048576, and requires the same box
    /// 1.5 higher along transform.up to be free of non-trigger colliders. boxSize is used as half
    /// extents: with radius 0.5 the box is 0.5 across and centred 0.75 ahead.
    /// </summary>
    private bool CaneJumpInsideBoat(int direction)
    {
        if (jump > 0f || Time.frameCount % 15 != 0)
            return false;

        var boxCenter = movementMotor.character.transform.position + this.transform.rotation * Vector3.forward * direction * (movementMotor.character.radius + .25f);
        boxCenter = new Vector3(boxCenter.x, boxCenter.y + .5f, boxCenter.z);
        var boxSize = new Vector3(movementMotor.character.radius / 2f, .25f, .25f);

        return Physics.CheckBox(boxCenter, boxSize, this.transform.rotation, 1048576)
            && !Physics.CheckBox(boxCenter + this.transform.up * 1.5f, boxSize, this.transform.rotation, 1048576, QueryTriggerInteraction.Ignore);

    }


    /// <summary>
    /// Together with the flags below, this reports the object and its transform, and reports false
    /// for boarding, player, pet and AI drive mode.
    /// </summary>
    public Transform myTransform
    {
        get
        {
            return this.transform;
        }
    }

    public GameObject myGameobject
    {
        get
        {
            return this.gameObject;
        }
    }

    public void UpdateBoat(params object[] parameters)
    {
    }

    public void SetBoat()
    {
        isOnBoat = true;
    }

    public void UnsetBoat()
    {
        isOnBoat = false;
    }

    public bool CaneGoOnBoat
    {
        get { return false; }
    }

    public bool IsPlayer
    {
        get { return false; }
    }

    public bool IsPet
    {
        get { return false; }
    }

    public bool AIDriveMode
    {
        get { return false; }
    }

    /// <summary>
    /// Subtracts damage and runs the death path at most once, guarded by kaput. It notifies
    /// TowerDefenceGenerator in mpmode 2 and credits the kill only when player &gt; 0. It then
    /// plays the death effects, switches on the ragdoll and starts ReSpawn.
    /// </summary>
    public void Hit(float damage, int player)
    {
        HP -= damage;
        if (HP <= 0 && !kaput)
        {
            if (GameManager.mpl && GameManager.mpmode == 2)
            {
                FindObjectOfType<TowerDefenceGenerator>().CallCheck();
            }

            if (player > 0)
            {
                FindObjectOfType<Statistika>().OnKill("SpiderMother");
                if (GameManager.mpl && GameManager.mpmode == 2)
                {
                    foreach (var stat in stats)
                    {
                        stat.UpdateKills(player);
                    }
                }
            }

            print(transform.name + " kaput");
            if (sfxDie != -1) { Sound.Play(Sound.clip[sfxDie], soundSourceParent); }
            kaput = true;
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }
            ragdollControl.TurnOn();
            StartCoroutine(ReSpawn());
        }
        else
        {
            // This branch also runs for hits after death, because kaput guards only the death
            // branch; the clip is sfxHit or sfxHit + 1, since the integer Random.Range excludes 2.
            if (sfxHit != -1 && player > 0)
            {
                Sound.Play(Sound.clip[sfxHit + Random.Range(0, 2)], soundSourceParent);
            }

            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }
        }
    }

    /// <summary>
    /// Follows the same flow as the other Hit, but the ragdoll gets force: an explosion when radius
    /// &gt; 0, otherwise a push.
    /// </summary>
    public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP -= damage;
        if (HP <= 0 && !kaput)
        {
            if (GameManager.mpl && GameManager.mpmode == 2)
            {
                FindObjectOfType<TowerDefenceGenerator>().CallCheck();
            }

            if (player > 0)
            {
                FindObjectOfType<Statistika>().OnKill("SpiderMother");
                if (GameManager.mpl && GameManager.mpmode == 2)
                {
                    foreach (var stat in stats)
                    {
                        stat.UpdateKills(player);
                    }
                }
            }

            print(transform.name + " kaput");
            if (sfxDie != -1) { Sound.Play(Sound.clip[sfxDie], soundSourceParent); }
            kaput = true;
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

            if (radius > 0)
            {
                Debug.Log("Turn On with explossion");
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
            }
            else
            {
                // The push points away from the attacker on the XZ plane, with a fixed upward 1. A
                // spider at (3, _, 4) relative to the enemy gets (0.6, 1, 0.8) * force. An
                // attacker straight above normalizes to zero, which leaves a purely upward push.
                var vector2dTemp = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                var direction = new Vector3(vector2dTemp.x, 1, vector2dTemp.y);
                ragdollControl.TurnOnWithForce(direction * force);
            }

            StartCoroutine(ReSpawn());
        }
        else
        {
            if (sfxHit != -1 && player > 0)
            {
                Sound.Play(Sound.clip[sfxHit + Random.Range(0, 2)], soundSourceParent);
            }

            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }
        }
    }

    /// <summary>
    /// Forces HP to 0 and kills without the TowerDefenceGenerator check or kill statistics; a
    /// spider that is already kaput is left as it is.
    /// </summary>
    public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP = 0;
        if (!kaput)
        {
            print(transform.name + " kaput");
            if (sfxDie != -1) { Sound.Play(Sound.clip[sfxDie], soundSourceParent); }
            kaput = true;
            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

            if (radius > 0)
            {
                Debug.Log("Turn On with explossion");
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
            }
            else
            {
                var vector2dTemp = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                var direction = new Vector3(vector2dTemp.x, 1, vector2dTemp.y);
                ragdollControl.TurnOnWithForce(direction * force);
            }

            StartCoroutine(ReSpawn());
        }
    }

    void EndOfHit()
    {
    }

    /// <summary>
    /// Ends this spider. In survival, outside mpmode 2 multiplayer, it spawns six small cubes
    /// carrying random item blocks. It then waits frame by frame until ragdollControl.CaneDestroy()
    /// returns true and destroys the object, after the disappear clip when materialAnimation
    /// exists.
    /// </summary>
    IEnumerator ReSpawn()
    {
        if (GameManager.survival)
        {
            if (!GameManager.mpl || GameManager.mpmode != 2)
            {
                for (int i = 0; i < 6; i++)
                {
                    if (item.Length > 0)
                    {
                        int b = Random.Range(0, item.Length);
                        // Each drop lands in the floored block cell, 0.25 up and at 0.25, 0.5 or
                        // 0.75 along x and z, since the integer Random.Range yields 1 to 3.
                        GameObject kk = (GameObject)Instantiate(_smallCube, (Vector3)Vector3i.Floor(transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0));
                        kk.GetComponent<SmallCubeCollision>().block = item[b];
                        // In single player, if Inventory.opica is set, petId is not 1 and
                        // petUpgrade is 0, the dropped cube is handed to PetZaBananom.
                        if ((!GameManager.mpl) && (Inventory.opica != null) && (Inventory.petId != 1) && (Inventory.petUpgrade == 0))
                        {
                            FindObjectOfType<Inventory>().PetZaBananom(Inventory.petId, kk);
                        }
                    }
                }
            }
        }
        do
        {
            yield return 0;
        }
        while (!ragdollControl.CaneDestroy());
        if (materialAnimation)
        {
            materialAnimation.Play("DisapearMobMaterialAnimationBody");
            Object.Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
        }
        else
        {
            Object.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Kaput exposes the death flag; Pasca always reads false and ignores writes.
    /// </summary>
    public bool Kaput
    {
        get { return kaput; }
        set { kaput = value; }
    }

    public bool Pasca
    {
        get { return false; }
        set { }
    }
}
