/*
 * Swims a squid or sea turtle mob through water. When a player is within 60 horizontal units, it
 * moves forward by speed each frame while its pitch and yaw drift randomly. Every 15th frame it
 * probes 1.5 units ahead to steer away from the map edge and solid blocks. Hit subtracts health
 * and speeds it up; on death it tweens the mob onto its side and starts ReSpawn, which drops one
 * item in survival and asks FishGenerator for a replacement before destroying the object.
 */
using UnityEngine;
using System.Collections;

public class SquidAI : MonoBehaviour
{
    public float HP;
    public int damage;
    public Block[] item;
    public GameObject _smallCube;
    public GameObject objWithAnim;
    public GameObject[] objWithMat;
    public int id;
    public int pos;
	public float speed = 0.05f;
    public int typ; //-1 - pasivita, 0 - pasivnyi bieg
    private GameObject[] player;
    private int pId;

    /// <summary>
    /// Countdowns to the next pitch and yaw change; starting at -1 makes the first active frame
    /// draw new values. stupanie feeds the euler x angle, otacanie the y angle, and aotacanie is
    /// added to otacanie every frame.
    /// </summary>
    private float tstupanie = -1, totacanie = -1;
    private float stupanie, otacanie, aotacanie, cas;
    public bool kaput;
    private Vector3 velocity;

    /// <summary>
    /// The phase within the 15-frame cycle at which this squid probes ahead; values outside 0 to 14
    /// never match.
    /// </summary>
    public int magicNumber;
    public int[] sfxHit;

    public Animation materialAnimation;

    void Start()
    {
        // Starts 5 units above the highest terrain in its column.
        transform.position = new Vector3(transform.position.x, Map.instance.GetMaxTerrainY((int)transform.position.x, (int)transform.position.z) + 5, transform.position.z);

        player = new GameObject[2];
        player[0] = GameObject.Find((GameManager.mpl) ? "Player1" : "Player");
        player[1] = GameObject.Find("Player2");

        stupanie = UnityEngine.Random.Range(-20f, 20f);
        otacanie = UnityEngine.Random.value * 360;
        transform.eulerAngles = new Vector3(stupanie, otacanie, 0);
    }

    void Update()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
            return;

        if (kaput)
        {
            return;
        }

        Vector3 position = transform.position;
        // Leaving the 1 to 21 height band kills it with player 0, so no kill is credited.
        if (transform.position.y < 1 || transform.position.y > 21)
        {
            Hit(EnemyGenerator.deadHP,0);
        }


        // A squared XZ distance under 3600 (60 units) to either player turns swimming on; player 2
        // counts only in multiplayer.
        if ((transform.position.x - player[0].transform.position.x) * (transform.position.x - player[0].transform.position.x) + (transform.position.z - player[0].transform.position.z) * (transform.position.z - player[0].transform.position.z) < 60 * 60 || (GameManager.mpl && (transform.position.x - player[1].transform.position.x) * (transform.position.x - player[1].transform.position.x) + (transform.position.z - player[1].transform.position.z) * (transform.position.z - player[1].transform.position.z) < 60 * 60))
        {
            typ = 0;
        }
        else
        {
            typ = -1;
        }

        if (typ > -1)
        {
            transform.position += transform.forward * speed;

            // Every 5 to 10 s the pitch shifts by up to ±5 degrees; past ±20 it is pulled back to
            // a magnitude between 15 and 20.
            if (tstupanie < 0)
            {
                tstupanie = Random.Range(5f, 10f);
                stupanie += Random.Range(-5f, 5f);
                if (stupanie > 20) { stupanie = 20 + Random.Range(0f, -5f); }
                else if (stupanie < -20) { stupanie = -20 + Random.Range(0f, 5f); }

            }
            else
            {
                tstupanie -= Time.deltaTime;

            }

            // The yaw rate is redrawn in -1 to 1 every 5 to 10 s.
            if (totacanie < 0)
            {
                totacanie = Random.Range(5f, 10f);
                aotacanie = Random.Range(-1f, 1f);
            }
            else
            {
                totacanie -= Time.deltaTime; otacanie += aotacanie;
            }

            if (Time.frameCount % 15 == magicNumber)
            {
                // Outside 0 to Map.size on x or z, or facing a solid non-fluid block, it turns 150
                // to 210 degrees, flips and enlarges the pitch, and resets the speed that Hit
                // raised. An empty block ahead sets the pitch to 15 to 30, which in Unity's euler
                // angles tilts the nose down.
                Vector3 v = transform.position + transform.forward * 1.5f;

                if (v.x < 0 || v.x > Map.size || v.z < 0 || v.z > Map.size)
                {
                    otacanie += 150 + Random.Range(0f, 60f);
                    stupanie *= -1.5f;
                    speed = 0.05f;
                }
                else
                {
                    // A fluid block counts as blocked when the squid is above y 19, which keeps it
                    // from swimming higher.
                    DataBlock DB = Map.instance.GetBlock(Vector3i.Floor(v));
                    if (DB.IsEmpty())
                    {
                        stupanie = Random.Range(15f, 30f);
                    }
                    else if (!DB.IsFluid() || (transform.position.y > 19))
                    {
                        otacanie += 150 + Random.Range(0f, 60f);
                        stupanie *= -2f;
                        speed = 0.05f;
                    }
                }
            }

            transform.eulerAngles = new Vector3(stupanie, otacanie, 0);
            if ((transform.GetChild(0).gameObject) && (!objWithAnim.GetComponent<Animation>().IsPlaying("run")))
            {
                objWithAnim.GetComponent<Animation>().Play("run");
            }
        }
    }

    public void Hit(float damage, int player)
    {
        HP -= damage;
        if ((materialAnimation))
        {
                materialAnimation.Play("HitMobMaterialAnimationBody");
        }
        // Each hit triples speed, so two hits raise the default 0.05 to 0.45; the probe in Update
        // resets it to 0.05 when the squid turns away.
        speed *= 3;
        if (HP <= 0 && !kaput)
        {
            if (player > 0)
            {
                if (transform.name == "Squid") { FindObjectOfType<Statistika>().OnKill("squid"); }
                else { FindObjectOfType<Statistika>().OnKill("sea turtle"); }


                // The death sound is clip 196 or 197, since the integer Random.Range excludes its
                // upper bound.
                Sound.Play(Sound.clip[UnityEngine.Random.Range(196, 198)], Sound.LISTENER.TV);
            }

            print(transform.name + " kaput");
            kaput = true;
            // Rolls it onto its side, to -90 or 90 degrees on z, after 0.1 s, while lifting it 0.5
            // units.
            iTween.RotateTo(gameObject, iTween.Hash("z", -90 + UnityEngine.Random.Range(0, 2) * 180, "time", 0.75f, "delay", 0.1f));
            iTween.MoveAdd(gameObject, iTween.Hash("y", 0.5f, "time", 0.1f));
            StartCoroutine(ReSpawn());
        }
        else if ((sfxHit.Length > 0) && (!kaput) && (player > 0))
        {
            Sound.Play(Sound.clip[sfxHit[UnityEngine.Random.Range(0, sfxHit.Length)]], transform.position + Vector3.up);
        }
    }

    void EndOfHit()
    {
    }

    /// <summary>
    /// Waits for the disappear clip, or 0.75 s, before dropping loot, so the drop position is taken
    /// after the death tween.
    /// </summary>
    IEnumerator ReSpawn()
    {
        if ((materialAnimation))
        {
            materialAnimation.Play("DisapearMobMaterialAnimationBody");
            yield return new WaitForSeconds((float)materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
        }
        else
        {
            yield return new WaitForSeconds(0.75f);
        }
        if (GameManager.survival)
        {
            if (item.Length > 0)
            {
                int b = UnityEngine.Random.Range(0, item.Length);
                GameObject kj = (GameObject)Instantiate(_smallCube, (Vector3)Vector3i.Floor(transform.position) + new Vector3(0.25f * UnityEngine.Random.Range(1, 4), 0.25f, 0.25f * UnityEngine.Random.Range(1, 4)), new Quaternion(0, 0, 0, 0));
                kj.GetComponent<SmallCubeCollision>().block = item[b];
                if ((!GameManager.mpl) && (Inventory.opica != null) && (Inventory.petId != 1) && (Inventory.petUpgrade == 0))
                {
                    FindObjectOfType<Inventory>().PetZaBananom(Inventory.petId, kj);
                }
            }
        }
        // Keeps the value passed on at 3 or less: pos 2 becomes -2 and passes 0, while pos 1
        // passes 3.
        if (pos + 2 > 3)
        {
            pos -= 4;
        }
        // A replacement with the same id is requested before this object is destroyed.
        FindObjectOfType<FishGenerator>().Spawn(id, pos + 2);
        Destroy(gameObject);
    }
}
