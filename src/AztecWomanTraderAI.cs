/*
 * Drives a trader NPC that stays passive until provoked, then hands control to AztecShooterAI. It
 * is provoked by a shared attack flag (AztecAI.Utok, or AztecAI.Utok2 on island 47) or by a player
 * Hit. Then it calls aztecGate.ZatvorBranu, disables itself, enables the shooter and
 * Otacanie20Aztec in place of OtacanieTraderAztec, and shows luk. While passive, Update tracks the
 * squared distance to the nearest player or pet, treats being moved as a hit, drains HP while
 * pasca is set and plays ambient sounds. On death it turns on the ragdoll and runs ReSpawn.
 */
using System.Collections;
using UnityEngine;

public class AztecWomanTraderAI : MonoBehaviour, IDamegable
{
    public float HP;
    public int damage;
    public Block[] item;
    public GameObject _smallCube;
    public GameObject[] objWithMat;
    public int[] sfx;
    public int[] sfxHit;
    public int sfxAttack = -1;
    public int sfxDie = -1;
    float time;
    float angle;
    float jump;
    public bool kaput;
    internal int id;
    float sfxTimer;
    /// <summary>
    /// Squared distance to the nearest tracked player or pet, so every comparison against it is in
    /// squared units.
    /// </summary>
    public float distance;
    /// <summary>
    /// Slot 0 is the main player, slot 1 the second player in multiplayer, and slot 2 the pet; pId
    /// indexes this array.
    /// </summary>
    GameObject[] player;
    public int pId;
    public static bool utok;
    public GameObject hlava;
    public GameObject luk;
    PetAI pet;
    public RagdollControl ragdollControl;
    public Animation materialAnimation;
    public GameObject soundSourceParent;
    AztecGate aztecGate;
    Statistika statist;
    Level lvl;
    Trader inv;
    HintManager hint_manager;
    Inventory inventory;
    AztecShooterAI aztecShooter;
    OtacanieTraderAztec otacanieTrader;
    Otacanie20Aztec otacanie20;
    private int islandID;
    /// <summary>
    /// Last sampled block cell. Vector3i.zero marks it as unset, so the next sample only records
    /// the position.
    /// </summary>
    Vector3i defPos = Vector3i.zero;
    public bool pasca;
    public Vector3 pascaPos;

    void Awake()
    {
        this.pasca = false;
        sfxTimer = UnityEngine.Random.Range(7f, 10f);

        // A trader created after the attack flag is already set starts in shooter mode; only Utok
        // is checked here, not Utok2.
        if (AztecAI.Utok)
        {
            this.enabled = false;
            transform.GetComponent<AztecShooterAI>().enabled = true;
            hlava.GetComponent<OtacanieTraderAztec>().enabled = false;
            hlava.GetComponent<Otacanie20Aztec>().enabled = true;
            luk.SetActive(true);
        }

        player = new GameObject[3];
        player[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
        player[1] = GameObject.Find("Player2");

        player[2] = GameObject.FindGameObjectWithTag("mojaOpica");

        pet = PetAI.instance;
        aztecGate = AztecGate.instance;
        statist = Statistika.instance;
        lvl = Level.instance;
        inv = Inventory.instance.trader.GetComponent<Trader>();
        hint_manager = HintManager.instance;

        inventory = Inventory.instance;

        aztecShooter = GetComponent<AztecShooterAI>();
        otacanieTrader = hlava.GetComponent<OtacanieTraderAztec>();
        otacanie20 = hlava.GetComponent<Otacanie20Aztec>();
    }

    void Start()
    {
        // While not in attack mode, traders with id 4, 6 or 7 are placed at fixed spots; id 4
        // chooses its spot by island.
        if(!AztecAI.Utok) {
            if (id == 4)
            {
                transform.position = GameManager.GetIslandID() == 47 ? new Vector3(52.5f, 25, 78.5f) : new Vector3(154.5f, 22,   69.5f);
            }
            else if (id == 6)
            {
                transform.position = new Vector3(153.5f, 46, 96.5f);
            }
            else if (id == 7)
            {
                transform.position = new Vector3(156.5f, 47, 94.5f);
            }
        }
    }

    void Update()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput)
        {
            return;
        }

        // Every 60 frames the current cell is compared with defPos. If the trader was moved while
        // someone is within a squared distance of 2 (about 1.41 units), that counts as a 1-damage
        // player hit, which can provoke it.
        if (Time.frameCount % 60 == 0)
        {
            if (defPos == Vector3i.zero)
            {
                defPos = Vector3i.V3ToV3i(transform.position);
            }
            else if (defPos != Vector3i.V3ToV3i(transform.position))
            {
                if (distance < 2)
                {
                    Hit(1, 1);
                }

                defPos = Vector3i.V3ToV3i(transform.position);
            }
        }

        islandID = GameManager.GetIslandID();

        // Once the island's attack flag is set and ShowHint returns false, a zero-damage player
        // hit forces the switch to shooter mode, because Hit switches on any damage of 0.
        if ((islandID == 47 && AztecAI.Utok2 && !hint_manager.ShowHint(47))
           || (islandID != 47 && AztecAI.Utok && !hint_manager.ShowHint(46)))
        {
            Hit(0, 1);
        }

        float distance1 = Vector3.SqrMagnitude(player[0].transform.position - transform.position);
        // Without multiplayer the second candidate is the pet, used only if it exists and petId is
        // neither 1 nor 4. Otherwise float.MaxValue leaves player 0 as the nearest.
        float distance2 = GameManager.mpl ? Vector3.SqrMagnitude(player[1].transform.position - transform.position) :
                          player[2] != null && Inventory.mojaOpica && Inventory.petId != 1 && Inventory.petId != 4
                          ? Vector3.SqrMagnitude(player[2].transform.position - transform.position) : float.MaxValue;
        distance = Mathf.Min(distance1, distance2);
        // Ties go to the second candidate, since the comparison is strict.
        pId = (distance1 < distance2) ? 0 : (GameManager.mpl ? 1 : 2);

        // While trapped, every 30 frames this deals 1 damage with player -1. The trap ends once
        // the trader is more than sqrt(1.5) ≈ 1.22 units from pascaPos.
        if (pasca && Time.frameCount % 30 == 0)
        {
            Hit(1, -1);

            if (Vector3.SqrMagnitude(transform.position - pascaPos) > 1.5f)
            {
                pasca = false;
            }
        }

        // The pet slot is refreshed after the distances are computed, so they use the previous
        // frame's reference.
        if (Inventory.mojaOpica != null)
        {
            player[2] = Inventory.mojaOpica;
        }
        else if (player[2] != null)
        {
            player[2] = null;
        }

        if (sfx.Length > 0)
        {
            if (sfxTimer > 0)
            {
                // The countdown rate falls with distance: 1.01 at a squared distance of 1 or less,
                // 0.51 at 200.5, and 0.01 from 400 on, so far-away players trigger the sound much
                // less often.
                sfxTimer -= Time.deltaTime * (1f + 0.01f - Mathf.InverseLerp(1f, 400f, distance1));
            }
            else
            {
                sfxTimer = UnityEngine.Random.Range(7f, 10f);
                Sound.Play(Sound.clip[sfx[UnityEngine.Random.Range(0, sfx.Length)]], soundSourceParent, 15);
            }
        }
    }

    /// <summary>
    /// player selects the kind of hit. 0 deals damage only. Positive values are player hits that
    /// may provoke and that earn kill rewards and hit sounds. -1 is a trap hit that also provokes
    /// but gives no rewards.
    /// </summary>
    public void Hit(float damage, int player = 1)
    {
        int islandId = GameManager.GetIslandID();
        HP -= damage;

        if (player != 0)
        {
            if (islandId == 47)
            {
                // A player hit switches to shooter mode when it kills, when it deals no damage, or
                // whenever ShowHint for this island returns false.
                if (HP <= 0 || damage == 0 || !hint_manager.ShowHint(47))
                {
                    AztecAI.Utok2 = true;
                    aztecGate.ZatvorBranu();
                    this.enabled = false;
                    aztecShooter.enabled = true;
                    otacanieTrader.enabled = false;
                    otacanie20.enabled = true;
                    luk.SetActive(true);
                }
            }
            else if (islandId != 47)
            {
                if (HP <= 0 || damage == 0 || !hint_manager.ShowHint(46))
                {
                    AztecAI.Utok = true;
                    aztecGate.ZatvorBranu();
                    this.enabled = false;
                    aztecShooter.enabled = true;
                    otacanieTrader.enabled = false;
                    otacanie20.enabled = true;
                    luk.SetActive(true);
                }
            }
        }

        if (player == -1)
        {
            // A trap hit keeps the first pascaPos while the trader is already trapped, and it sets
            // the mass to 100000 so collisions barely move it.
            if (!pasca)
            {
                pascaPos = transform.position;
            }
            pasca = true;
            GetComponent<Rigidbody>().mass = 100000;
        }

        // kaput makes the death run only once. It also stops Update, and the return skips the hit
        // sound and the second flash.
        if (HP <= 0 && !kaput)
        {
            if (player > 0)
            {
                statist.OnKill("villager");
                lvl.AddExp(55);
                inv.DropniVeci(3, transform.position);
            }

            print(transform.name + " kaput");

            if (sfxDie != -1)
            {
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            }

            kaput = true;
            aztecShooter.Kaput = true;

            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

            ragdollControl.TurnOn();
            StartCoroutine(ReSpawn());

            return;
        }

        if (sfxHit.Length > 0 && player > 0)
        {
            Sound.Play(Sound.clip[sfxHit[UnityEngine.Random.Range(0, sfxHit.Length)]], soundSourceParent);
        }

        if (materialAnimation)
        {
            materialAnimation.Play("HitMobMaterialAnimationBody");
        }
    }

    /// <summary>
    /// Follows the same rules as Hit(float, int), but the death ragdoll is pushed from enemy, and a
    /// trap hit here always resets pascaPos.
    /// </summary>
    public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        int islandId = GameManager.GetIslandID();
        HP -= damage;

        if (player != 0)
        {
            if (islandId == 47)
            {
                if (HP <= 0 || damage == 0 || !hint_manager.ShowHint(47))
                {
                    AztecAI.Utok2 = true;
                    aztecGate.ZatvorBranu();
                    this.enabled = false;
                    aztecShooter.enabled = true;
                    otacanieTrader.enabled = false;
                    otacanie20.enabled = true;
                    luk.SetActive(true);
                }
            }
            else if (islandId != 47)
            {
                if (HP <= 0 || damage == 0 || !hint_manager.ShowHint(46))
                {
                    AztecAI.Utok = true;
                    aztecGate.ZatvorBranu();
                    this.enabled = false;
                    aztecShooter.enabled = true;
                    otacanieTrader.enabled = false;
                    otacanie20.enabled = true;
                    luk.SetActive(true);
                }
            }
        }

        if (player == -1)
        {
            pasca = true;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000;
        }

        if (HP <= 0 && !kaput)
        {
            if (player > 0)
            {
                statist.OnKill("villager");
                lvl.AddExp(55);
                inv.DropniVeci(3, transform.position);
            }

            if (sfxDie != -1)
            {
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            }

            kaput = true;
            aztecShooter.Kaput = true;

            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

            // radius > 0 applies an explosion at enemy. Otherwise the push points horizontally
            // away from enemy with a fixed upward part of 1: an enemy offset by (-3, -4) in x and
            // z gives (0.6, 1, 0.8) * force, and an enemy directly overhead gives a purely upward
            // push.
            if (radius > 0)
            {
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
                StartCoroutine(ReSpawn());
            }
            else
            {
                Vector2 xz = new Vector2(transform.position.x - enemy.x,
                                            transform.position.z - enemy.z).normalized;
                Vector3 normalize = new Vector3(xz.x, 1f, xz.y);

                ragdollControl.TurnOnWithForce(normalize * force);
                StartCoroutine(ReSpawn());
            }

            return;
        }

        if (sfxHit.Length > 0 && player > 0)
        {
            Sound.Play(Sound.clip[sfxHit[UnityEngine.Random.Range(0, sfxHit.Length)]], soundSourceParent);
        }

        if (materialAnimation)
        {
            materialAnimation.Play("HitMobMaterialAnimationBody");
        }
    }

    /// <summary>
    /// Kills outright whatever the damage and player: there is no provocation, reward or hit sound,
    /// only the death effects. If the trader is already kaput, the only effect is that HP becomes
    /// 0.
    /// </summary>
    public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
    {
        HP = 0;

        if (!kaput)
        {
            if (sfxDie != -1)
            {
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            }

            kaput = true;
            aztecShooter.Kaput = true;

            if (materialAnimation)
            {
                materialAnimation.Play("HitMobMaterialAnimationBody");
            }

            if (radius > 0)
            {
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
                StartCoroutine(ReSpawn());
            }
            else
            {
                Vector2 xz = new Vector2(transform.position.x - enemy.x,
                                            transform.position.z - enemy.z).normalized;
                Vector3 normalize = new Vector3(xz.x, 1f, xz.y);

                ragdollControl.TurnOnWithForce(normalize * force);
                StartCoroutine(ReSpawn());
            }
        }
    }

    void EndOfHit()
    {
    }

    IEnumerator ReSpawn()
    {
        // In survival, with a 50% chance and a non-empty item list, drops one random block as a
        // small cube in the trader's cell, at x and z offsets of 0.25, 0.5 or 0.75.
        if (GameManager.survival && UnityEngine.Random.Range(0, 2) == 0 && item.Length > 0)
        {
            var i = UnityEngine.Random.Range(0, item.Length);
            var tmp = Instantiate(_smallCube, (Vector3) Vector3i.Floor(transform.position) + new Vector3(0.25f * UnityEngine.Random.Range(1, 4), 0.25f, 0.25f * UnityEngine.Random.Range(1, 4)), new Quaternion(0, 0, 0, 0));
            SmallCubeCollision coll = tmp.GetComponent<SmallCubeCollision>();
            coll.block = item[i];

            // In single player, a pet that meets these conditions is sent to the dropped cube
            // through PetZaBananom.
            if (!GameManager.mpl && Inventory.opica && Inventory.petId != 1 &&
                Inventory.petUpgrade == 0)
            {
                inventory.PetZaBananom(Inventory.petId, tmp);
            }
        }

        // Waits one frame at a time until the ragdoll reports CaneDestroy. Then it plays the
        // disappear clip and destroys the object when the clip ends, or destroys it at once if
        // there is no materialAnimation.
        do
        {
            yield return 0;
        } while (!ragdollControl.CaneDestroy());

        if (materialAnimation)
        {
            materialAnimation.Play("DisapearMobMaterialAnimationBody");
            Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Kaput and Pasca expose the death and trap flags; setting Kaput runs no death effects.
    /// </summary>
    public bool Kaput
    {
        get { return kaput; }
        set { kaput = value; }
    }

    public bool Pasca
    {
        get { return pasca; }
        set { pasca = value; }
    }
}
