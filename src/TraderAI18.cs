/*
 * Runs a non-hostile trader that tracks the nearest player or pet, plays idle voice clips and
 * takes damage through IDamegable. Once provoked, or when the static `utok` flag is set or
 * multiplayer mode is 2, it disables itself and hands control to EnemyShooterAI16, swapping the
 * head rotation components and showing `luk`. Because `utok` is static, provoking one trader makes
 * other running instances switch in their own Update. Death, from either Hit overload or
 * KillOnHit, starts ReSpawn, which may drop an item and then destroys the object once the ragdoll
 * allows it.
 */
using UnityEngine;
using System.Collections;

public class TraderAI18 : MonoBehaviour, IDamegable {

    public float HP;
    public int damage;
    public Block[] item;
    public int sfxAttack = -1, sfxDie = -1;
    public string runAnim = "run";
    public int[] sfx, sfxHit;
    public GameObject _smallCube, soundSourceParent;
    public Animation materialAnimation;
    public GameObject[] objWithMat;
    public GameObject objWithAnim;
    private Animation objAnim;
    private float time;
    private float angle;
    private float jump;
    public bool kaput;
    /// <summary>
    /// Last sampled cell. Zero means not yet sampled, so a trader whose cell really is zero
    /// resamples at every check.
    /// </summary>
    private Vector3i defPos = Vector3i.zero;
    internal int id;
    float sfxTimer;
    /// <summary>
    /// Squared distance to the nearest tracked target, not the plain distance.
    /// </summary>
    public float distance;
    GameObject[] player;
    /// <summary>
    /// Index into `player` of the nearest target: 0 for the main player, 1 for the second player, 2
    /// for the pet.
    /// </summary>
    public int pId;
    /// <summary>
    /// Shared by every instance. While it is true, Update switches each still-running trader to the
    /// shooter.
    /// </summary>
    static bool utok;
    /// <summary>
    /// Setting true through this property also calls GameState.Sleep(0). The Hit methods assign the
    /// field directly and skip that call.
    /// </summary>
    public static bool Utok{
        get{return utok;}
        set{
            utok = value;
            if(utok) FindObjectOfType<GameState>().Sleep(0);
        }
    }

    public GameObject hlava, luk;
    Stats[] stats;
    PetAI pet;
    public RagdollControl ragdollControl;
    bool mpl;

    HintManager hint_manager;
    Statistika statistika;
    Level lvl;
    Inventory inv;

    public bool pasca;
    public Vector3 pascaPos;

	void Awake () {
        pasca = false;
        sfxTimer = Random.Range(7f, 10f);
        // Traders created while `utok` is already set, or in multiplayer mode 2, start straight in
        // shooter mode. The id-based placement below only runs otherwise.
        if (utok || GameManager.mpl && GameManager.mpmode == 2) {
            enabled = false;
            GetComponent<EnemyShooterAI16>().enabled = true;
            hlava.GetComponent<OtacanieTrader18>().enabled = false;
            hlava.GetComponent<Otacanie2016>().enabled = true;
            luk.SetActive(true);
        }
        else if (id == 2) transform.position = new Vector3(149.5f, 22, 125.5f);
        else if (id == 4) transform.position = new Vector3(136.5f, 23, 75.5f);
        // Slots are 0 for the main player (named Player1 in multiplayer), 1 for Player2, and 2 for
        // the object tagged mojaOpica.
        player = new GameObject[3];
        player[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
        player[1] = GameObject.Find("Player2");
        player[2] = GameObject.FindGameObjectWithTag("mojaOpica");
        stats = UnityEngine.Object.FindObjectsOfType<Stats>();
        pet = PetAI.instance;
        hint_manager = HintManager.instance;
        statistika = Statistika.instance;
        lvl = Level.instance;
        inv = Inventory.instance;
        if (objWithAnim)
            objAnim = objWithAnim.GetComponent<Animation>();
    }

    void Start() {
        if (objWithAnim)
            objAnim.Play(runAnim);
    }

	void Update () {
        // Dead traders stop here, so none of the distance, trap or voice logic runs after death.
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput)
            return;
        if (utok) {
            // Damage 0 with player 1 makes the provoke condition in Hit true without touching HP,
            // so this trader disables itself this frame.
            Hit(0, player: 1);
        }
        // Every 60 frames the cell is sampled. When the `^` test between the stored and current
        // cell holds and the target is within squared distance 2 (about 1.41 units), the trader
        // takes a 1-point hit from player 1, which can provoke it.
        if (Time.frameCount % 60 == 0) {
            if (defPos == Vector3i.zero) {
                defPos = Vector3i.V3ToV3i(transform.position);
            } else if (defPos ^ Vector3i.V3ToV3i(transform.position)) {
                // stojím
                if (distance < 2)
                    Hit(1, 1);
                defPos = Vector3i.V3ToV3i(transform.position);
            }
        }

        mpl = GameManager.mpl;
        float dist1 = (player[0].transform.position - transform.position).sqrMagnitude;
        // The second candidate is Player2 in multiplayer, otherwise the pet unless petId is 1 or
        // 4. Returning float.MaxValue makes the main player win.
        float dist2 = mpl
            ? (player[1].transform.position - transform.position).sqrMagnitude
            : player[2] != null && Inventory.petId != 1 && Inventory.petId != 4
                ? (player[2].transform.position - transform.position).sqrMagnitude
                : float.MaxValue;
        distance = Mathf.Min(dist1, dist2);
        // Ties go to the second candidate. In single player with no eligible pet, dist2 is
        // MaxValue, so pId stays 0.
        pId = dist1 < dist2 ? 0 : mpl ? 1 : 2;

        // Hit with player -1 overwrites pascaPos with the current position, so the trap position
        // is saved and restored around it. The trap releases once the trader is more than about
        // 1.22 units (squared 1.5) from it.
        if(pasca && Time.frameCount % 30 == 0){
            Vector3 trapPos = pascaPos;
            Hit(1,-1);
            pascaPos = trapPos;
            if((transform.position-pascaPos).sqrMagnitude > 1.5f) pasca = false;
        }
        if(Inventory.mojaOpica != null)player[2] = Inventory.mojaOpica;
        else if(player[2] != null) player[2] = null;

        if (sfx.Length > 0) { //ak mam wertajko hlas a nie som mrtvy
            if (sfxTimer > 0) {
                // Countdown speed falls with squared distance to the main player. The factor is
                // 1.01 at 1 or less, 0.51 at 200.5, and 0.01 from 400 (20 units) on.
                sfxTimer -= Time.deltaTime * (1.01f - Mathf.InverseLerp(1, 400, dist1));
            } else {
                sfxTimer = UnityEngine.Random.Range(7f, 10f);
                Sound.Play(Sound.clip[sfx[UnityEngine.Random.Range(0, sfx.Length)]], soundSourceParent, 15);
            }
        }
	}

    /// <summary>
    /// Provokes the trader when a non-zero player index hits and either HP reached 0, the damage
    /// was 0, or ShowHint(38) returns false. Because of short-circuiting, the hint is only asked
    /// for on a nonlethal, nonzero hit.
    /// </summary>
    public void Hit(float damage, Vector3 enemy, int player, float force, float radius) {
        HP -= damage;
        if (player != 0 && (HP <= 0 || damage == 0 || !hint_manager.ShowHint(38))) {
            utok = true;
            // Fikni sa scriptu
            enabled = false;
            GetComponent<EnemyShooterAI16>().enabled = true;
            hlava.GetComponent<OtacanieTrader18>().enabled = false;
            hlava.GetComponent<Otacanie2016>().enabled = true;
            luk.SetActive(true);

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
            hint_manager.ShowHint(31);
        }
        // Player -1 marks a trap hit: the trader is flagged and made very heavy, and Update then
        // keeps applying trap hits every 30 frames.
        if (player == -1) {
            pasca = true;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000; //Pope nesmie letiet
        }
        if (HP <= 0 && !kaput) {
            if (GameManager.mpl && GameManager.mpmode == 2) FindObjectOfType<TowerDefenceGenerator>().CallCheck();
            // Kill rewards only go to player indices above 0, so trap (-1) and index 0 kills give
            // no statistics, experience or trader drop.
            if (player > 0) {
                statistika.OnKill("villager");
                lvl.AddExp(gameObject.transform.name.Contains("small") ? 25 : 35);
                if (GameManager.mpl && GameManager.mpmode == 2) {
                    foreach (Stats script in stats) {
                        script.UpdateKills(player);
                    }
                }
            }
            if (transform.name.Contains("Trader") && player > 0) {
                // The tag's text after its sixth character is parsed as the drop index, so tag
                // Trader3 gives 3. A non-numeric remainder makes int.Parse throw.
                inv.trader.GetComponent<Trader>().DropniVeci(int.Parse(transform.tag.Substring(6, transform.tag.Length - 6)), transform.position);
            }
            print(transform.name + " kaput");
            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            // Setting kaput here makes later hits skip this block, so death effects and ReSpawn
            // start only once.
            kaput = true;
            transform.GetComponent<EnemyShooterAI16>().Kaput = true;
            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
            if (radius > 0)
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
            else {
                // Pushes away from the attacker on the ground plane and upward. A trader at
                // (3,·,4) relative to the attacker gives v (0.6,0.8) and direction (0.6,1,0.8)
                // times force; coinciding positions give straight up.
                Vector2 v = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 direction = new Vector3(v.x, 1, v.y);
                ragdollControl.TurnOnWithForce(direction * force);
            }
            StartCoroutine(ReSpawn());
        } else {
            if (sfxHit.Length > 0 && player > 0)
               Sound.Play(Sound.clip[sfxHit[UnityEngine.Random.Range(0, sfxHit.Length)]], soundSourceParent);
            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
        }
    }

    /// <summary>
    /// Same death effects as Hit, but without kill statistics, experience, the tower-defence check
    /// or the trader drop.
    /// </summary>
    public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius) {
        HP = 0;
        if (!kaput) {
            print(transform.name + " kaput");
            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            kaput = true;
            transform.GetComponent<EnemyShooterAI16>().Kaput = true;
            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
            if (radius > 0)
                ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
            else {
                Vector2 v = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
                Vector3 direction = new Vector3(v.x, 1, v.y);
                ragdollControl.TurnOnWithForce(direction * force);
            }
            StartCoroutine(ReSpawn());
        }
    }

    /// <summary>
    /// Same logic as the five-argument Hit, except that a death turns the ragdoll on with no
    /// impulse.
    /// </summary>
    public void Hit(float damage, int player) {
        HP -= damage;
        if (player != 0 && (HP <= 0 || damage == 0 || !hint_manager.ShowHint(38))) {
            utok = true;
            // Fikni sa scriptu
            enabled = false;
            GetComponent<EnemyShooterAI16>().enabled = true;
            hlava.GetComponent<OtacanieTrader18>().enabled = false;
            hlava.GetComponent<Otacanie2016>().enabled = true;
            luk.SetActive(true);

            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
            
            hint_manager.ShowHint(31);
        }
        if (player == -1) {
            pasca = true;
            pascaPos = transform.position;
            GetComponent<Rigidbody>().mass = 100000; //Pope nesmie letiet
        }
        if (HP <= 0 && !kaput) {
            if (GameManager.mpl && GameManager.mpmode == 2) FindObjectOfType<TowerDefenceGenerator>().CallCheck();
            if (player > 0) {
                statistika.OnKill("villager");
                lvl.AddExp(gameObject.transform.name.Contains("small") ? 25 : 35);
                if (GameManager.mpl && GameManager.mpmode == 2) {
                    foreach (Stats script in stats) {
                        script.UpdateKills(player);
                    }
                }
            }
            if (transform.name.Contains("Trader") && player > 0) {
                inv.trader.GetComponent<Trader>().DropniVeci(int.Parse(transform.tag.Substring(6, transform.tag.Length - 6)), transform.position);
            }
            print(transform.name + " kaput");
            if (sfxDie != -1)
                Sound.Play(Sound.clip[sfxDie], soundSourceParent);
            kaput = true;
            transform.GetComponent<EnemyShooterAI16>().Kaput = true;
            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
            ragdollControl.TurnOn();
            StartCoroutine(ReSpawn());
        } else {
            if (sfxHit.Length > 0 && player > 0)
               Sound.Play(Sound.clip[sfxHit[UnityEngine.Random.Range(0, sfxHit.Length)]], soundSourceParent);
            if (materialAnimation)
                materialAnimation.Play("HitMobMaterialAnimationBody");
        }
    }

    private void EndOfHit() {

    }

    /// <summary>
    /// In survival, outside multiplayer mode 2, drops a random entry of `item` at the dead trader's
    /// cell, then waits frame by frame until the ragdoll allows removal.
    /// </summary>
    IEnumerator ReSpawn(){
        if(GameManager.survival && (!GameManager.mpl || GameManager.mpmode != 2)){
            int r = UnityEngine.Random.Range(0,item.Length);
            Quaternion rotation =  new Quaternion (0f, 0f, 0f, 0f);
            // X and z offsets are 0.25, 0.5 or 0.75 inside the floored cell, since Range(1,4) on
            // ints excludes 4. Y is raised by 0.25.
            Vector3 position = (Vector3)Vector3i.Floor(transform.position) + new Vector3(0.25f*UnityEngine.Random.Range(1,4),0.25f,0.25f*UnityEngine.Random.Range(1,4));
            GameObject go = (GameObject)Instantiate(_smallCube, position, rotation);
            
                if(item[r].name == "Shark Helmet"){
                    go.GetComponent<SmallCubeCollision>().hp = 100;
            }
            go.GetComponent<SmallCubeCollision>().block = item[r];
            // The pet goes after the drop only in single player, with a pet present whose id is
            // not 1 and that has no upgrade.
            if (!GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
                inv.PetZaBananom(Inventory.petId, go);
        }
        do
            yield return 0;
        while(!ragdollControl.CaneDestroy());
        // With a material animation, the object is destroyed after the fade clip's length; without
        // one, it is destroyed immediately.
        if (materialAnimation) {
            materialAnimation.Play("DisapearMobMaterialAnimationBody");
            Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
        } else
            Destroy(gameObject);
    }

    public bool Kaput {
        get { return kaput; }
        set { kaput = value; }
    }

    public bool Pasca {
        get { return pasca; }
        set { pasca = value; }
    }
}
