/*
 * Runs a stationary kraken that spawns at height 15, loops its two attack animations and turns
 * toward the player by 0.2 degrees per frame. Falling below 0 or leaving the map kills it. Hit
 * lowers HP and, on the first lethal hit, sets achievement flags, plays the death animation,
 * raises the body and starts ReSpawn. ReSpawn drops an item in survival after 6.5 seconds and
 * destroys the object 1 second later.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class KrakenAI : MonoBehaviour
{
    //HP

    public float HP;
    public int damage;
    public Block item;
    public GameObject _smallCube;
    public GameObject objWithAnim;
    public int[] sfx;
    public int[] sfxHit;
    public int sfxDie = -1;
    public int id;
    //movement
    CharacterMotor movementMotor;
    public CharacterMotorSwimming swimmingMotor;
    public int typ;
    float time;
    float angle;
    public bool kaput;
    public int magicNumber;

    Transform player;
    Animation objAnim;

    Statistika statistika;

    [SerializeField]
    Animation krakenMaterialAnimations;

    void Awake()
    {
        // Awake sets the height to 15 regardless of where the kraken was placed.
        this.typ = 0;
        this.movementMotor = base.GetComponent<CharacterMotor>();
        this.swimmingMotor = base.GetComponent<CharacterMotorSwimming>();
        this.player = GameObject.FindGameObjectWithTag("Player").transform;
        base.transform.position = new Vector3(base.transform.position.x, 15f, base.transform.position.z);
        this.objAnim = this.objWithAnim.GetComponent<Animation>();
        this.statistika = FindObjectOfType<Statistika>();
    }

    void Update()
    {
        //-------------------------------------------------------
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || this.kaput)
        {
            return;
        }
        if (base.transform.position.y < 0f)
        {
            this.Hit(EnemyGenerator.deadHP, 0, false);
        }
        if (base.transform.position.x > Map.size - 1 || base.transform.position.x < 1f || base.transform.position.z > Map.size - 1 || base.transform.position.z < 1f)
        {
            this.Hit(EnemyGenerator.deadHP, 0, false);
        }
        // When neither attack is playing, it picks attack1 or attack2, since the integer Range
        // gives 1 or 2. Attack1 plays a hit sound and attack2 an ambient sound.
        if (this.objWithAnim.activeSelf && !this.objAnim.IsPlaying("attack1") && !this.objAnim.IsPlaying("attack2") && !this.kaput)
        {
            int num = UnityEngine.Random.Range(1, 3);
            this.objAnim.Play("attack" + num);
            if (num == 1 && this.sfxHit.Length > 0)
            {
                // Sounds are played at the player's position plus 1 up, not at the kraken.
                Sound.Play(Sound.clip[this.sfxHit[UnityEngine.Random.Range(0, this.sfxHit.Length)]], this.player.position + Vector3.up * 1f);
            }
            else if (this.sfx.Length > 0)
            {
                Sound.Play(Sound.clip[this.sfx[UnityEngine.Random.Range(0, this.sfx.Length)]], this.player.position + Vector3.up * 1f);
            }
        }
        Vector2 a;
        a = new Vector2(transform.forward.x, transform.forward.z);
        Vector2 b = new Vector2(player.position.x - transform.position.x, player.position.z - transform.position.z);
        // The sign of the 2D cross product tells which side the player is on. With forward (0, 1)
        // and the player toward (1, 0), the result is 1, so the yaw grows and the kraken turns
        // toward +x.
        bool flag = (-a.x * b.y + a.y * b.x) > 0;
        float t = Vector2.Angle(a, b);
        // It turns only while more than 1 degree off, at a fixed 0.2 degrees per frame.
        if (t > 1f)
        {
            transform.localEulerAngles += new Vector3(0, flag ? 0.2f : -0.2f, 0f);
        }
    }

    /// <summary>
    /// The bow parameter tells whether the killing hit came from a bow. Any other kill sets
    /// KrakenBow false and KrakenIne true.
    /// </summary>
    public void Hit(float damage, int player, bool bow)
    {
        this.HP -= damage;
        // The kaput check makes only the first lethal hit run the death path.
        if (this.HP <= 0f && !this.kaput)
        {
            if (!bow)
            {
                SteamStatsAndAchievements.KrakenBow = false;
                SteamStatsAndAchievements.KrakenIne = true;
            }
            objAnim.Blend("die");
            print(base.transform.name + " kaput");
            if (player > 0)
            {
                this.statistika.OnKill("Kraken");
            }
            if (sfxDie != -1)
            {
                Sound.Play(Sound.clip[sfxDie], this.player.position + Vector3.up * 1f);
            }
            this.kaput = true;
            // Raises the dying kraken by 0.5 over 0.1 seconds.
            iTween.MoveAdd(base.gameObject, iTween.Hash(new object[]
			{
				"y",
				0.5f,
                "time",
                0.1f,
			}));

            base.StartCoroutine(this.ReSpawn());
        }
        else
        {
            // Non-lethal hits from a player play an ambient sound and the hit material animation.
            if (this.sfx.Length > 0 && !this.kaput && player > 0)
            {
                Sound.Play(Sound.clip[this.sfx[UnityEngine.Random.Range(0, this.sfx.Length)]], this.player.position + Vector3.up * 1f);
            }
            if (krakenMaterialAnimations)
            {
                krakenMaterialAnimations.Play("HitKrakenMaterialAnimationBody");
            }
        }
    }

    IEnumerator ReSpawn()
    {
        yield return new WaitForSeconds(6.5f);

        if (GameManager.survival)
        {
            // The drop spawns above the top block of the kraken's column, 1.25 over it, offset by
            // 0.25 to 0.75 on x and z.
            GameObject smallCube = UnityEngine.Object.Instantiate(this._smallCube, new Vector3(transform.position.x + 0.25f * UnityEngine.Random.Range(1, 4), Map.instance.GetMaxY((int)transform.position.x, (int)transform.position.z) + 1.25f, transform.position.z + 0.25f * UnityEngine.Random.Range(1, 4)), new Quaternion(0f, 0f, 0f, 0f));
            smallCube.GetComponent<SmallCubeCollision>().block = this.item;
            if (GameManager.survival && !GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
            {
                (UnityEngine.Object.FindObjectOfType<Inventory>()).PetZaBananom(Inventory.petId, smallCube);
            }
        }

        //animacia stekania na konci
        if (krakenMaterialAnimations)
        {
            krakenMaterialAnimations.Play("DisapearKrakenMaterialAnimationBody");
        }

        // The 1 second delay lets the disappear animation play before removal.
        UnityEngine.Object.Destroy(base.gameObject, 1f);
    }
}
