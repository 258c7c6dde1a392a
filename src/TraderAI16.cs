/*
 * Runs a trader variant with its own static attack flag utok, shared by every TraderAI16. While
 * utok is false it stands at a set spot; the first hit from any non-zero player sets utok and
 * hands control to EnemyShooterAI16. Other instances notice the flag in Awake or on their next
 * Update and also turn hostile. Death steps match across the Hit overloads and KillOnHit: set
 * kaput, start the ragdoll, then ReSpawn drops a block and destroys the object.
 */
using System.Collections;
using UnityEngine;

public class TraderAI16 : MonoBehaviour, IDamegable
{
	public float HP;
	public int damage;
    public Block[] item;
    public GameObject _smallCube;
    public GameObject[] objWithMat;
    public int[] sfx, sfxHit;
	public int sfxAttack = -1, sfxDie = -1;
    float time, angle, jump;
	public bool kaput;
	internal int id;
	float sfxTimer;
	public float distance;
    GameObject[] player;
    public int pId;
    /// <summary>
    /// Shared by all instances; Hit writes the field directly, so the property's side effect does
    /// not run there.
    /// </summary>
    static bool utok;
    public GameObject hlava, luk;
	PetAI pet;
	public RagdollControl ragdollControl;
	public Animation materialAnimation;
	public GameObject soundSourceParent;
	bool mpl;
	Vector3i defPos = Vector3i.zero;
	HintManager hint_manager;
	Statistika statistika;
	Level lvl;
	Inventory inv;

	public bool pasca;
	public Vector3 pascaPos;

	/// <summary>
	/// Assigning true through the property also calls Sleep(0) on the first GameState found.
	/// </summary>
	public static bool Utok
	{
		get { return utok; }
		set
		{
			utok = value;
			if (utok)
				FindObjectOfType<GameState>().Sleep(0);
		}
	}

	void Awake()
    {
		pasca = false;
		sfxTimer = Random.Range(7f, 10f);
        // Only the utok flag decides a hostile start here; the multiplayer mode is not checked.
        if (utok)
        {
            enabled = false;
            transform.GetComponent<EnemyShooterAI16>().enabled = true;
            hlava.GetComponent<OtacanieTrader16>().enabled = false;
            hlava.GetComponent<Otacanie2016>().enabled = true;
            luk.SetActive(true);
        }
        else
		    transform.position = new Vector3(168.5f, 24, 146.5f);
        
        player = new GameObject[3];
        player[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
        player[1] = GameObject.Find("Player2");
        player[2] = GameObject.FindGameObjectWithTag("mojaOpica");
        pet = PetAI.instance;
		hint_manager = HintManager.instance;
		statistika = Statistika.instance;
		lvl = Level.instance;
		inv = Inventory.instance;
    }

    void Update()
    {
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput)
		    return;

        // A zero-damage hit as player 1 switches this trader to shooter mode and disables it, so
        // this runs at most once per instance after utok turns true.
        if (utok)
            Hit(0, 1);

		// Every 60 frames, if the ^ test between the recorded and current cell holds and a target
		// is within squared distance 2, the trader takes 1 damage as player 1.
		if (Time.frameCount % 60 == 0)
		{
			if (defPos == Vector3i.zero)
				defPos = Vector3i.V3ToV3i(transform.position);
			else if (defPos ^ Vector3i.V3ToV3i(transform.position))
			{
				if (distance < 2)
					Hit(1f, 1);
				defPos = Vector3i.V3ToV3i(transform.position);
			}
		}

		mpl = GameManager.mpl;
        float d1 = Vector3.SqrMagnitude(player[0].transform.position - transform.position);
        // The second target is player 2 in multiplayer, otherwise the pet unless it is absent or
        // petId is 1 or 4.
        float d2 = mpl ? Vector3.SqrMagnitude(player[1].transform.position - transform.position) : player[2] != null && Inventory.petId != 1 && Inventory.petId != 4 ? Vector3.SqrMagnitude(player[2].transform.position - transform.position) : float.MaxValue;
		distance = Mathf.Min(d1, d2);
		pId = d1 < d2 ? 0 : !mpl ? 2 : 1;

		// pascaPos is saved and restored around Hit, which would move the anchor to the current
		// position; the trap ends beyond squared distance 1.5.
		if (pasca && Time.frameCount % 30 == 0)
		{
			Vector3 trapPos = pascaPos;
			Hit(1, -1);
			pascaPos = trapPos;
			if (Vector3.SqrMagnitude(transform.position - pascaPos) > 1.5f)
				pasca = false;
		}

		if (Inventory.mojaOpica != null)
			player[2] = Inventory.mojaOpica;
		else if (player[2] != null)
			player[2] = null;

		// Ambient sound timer slows with squared distance d1, dropping to a rate of 0.01 at 400
		// and beyond.
		if (sfx.Length > 0)
			if (sfxTimer > 0)
				sfxTimer -= Time.deltaTime * (1.01f - Mathf.InverseLerp(1f, 400f, d1));
			else
			{
				sfxTimer = Random.Range(7f, 10f);
				Sound.Play(Sound.clip[sfx[Random.Range(0, sfx.Length)]], soundSourceParent, 15);
			}
	}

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
	
	/// <summary>
	/// Unlike TraderAI, any non-zero player, trap hits included, turns the trader hostile with no
	/// hint gating, and hint 31 is requested on every such hit.
	/// </summary>
	public void Hit(float damage, int player)
	{
		HP -= damage;
		if (player != 0)
		{
			utok = true;
			enabled = false;
			transform.GetComponent<EnemyShooterAI16>().enabled = true;
			hlava.GetComponent<OtacanieTrader16>().enabled = false;
			hlava.GetComponent<Otacanie2016>().enabled = true;
			luk.SetActive(true);
			hint_manager.ShowHint(31);
		}

		if (player == -1)
		{
			pasca = true;
			pascaPos = transform.position;
			GetComponent<Rigidbody>().mass = 100000;
		}

		// No tower-defence check or per-player Stats update is made here; only positive player ids
		// earn kill statistics and experience.
		if (HP <= 0 && !kaput)
		{
			if (player > 0)
			{
				statistika.OnKill("villager");
				lvl.AddExp(gameObject.transform.name.Contains("small") ? 25 : 35);
			}

			// For a tag like "trader3", the text after the first six characters parses to 3.
			if (transform.tag.Contains("trader") && player > 0)
				inv.trader.GetComponent<Trader>().DropniVeci(int.Parse(transform.tag.Substring(6, transform.tag.Length - 6)), transform.position);

			print(transform.name + " kaput");
			if (sfxDie != -1)
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			kaput = true;
			transform.GetComponent<EnemyShooterAI16>().kaput = true;
			if (materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
			ragdollControl.TurnOn();
			StartCoroutine(ReSpawn());
		}
		else
		{
			if (sfxHit.Length > 0 && player > 0)
				Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);
			if (materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
		}
	}

	public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		HP -= damage;
		if (player != 0)
		{
			utok = true;
			enabled = false;
			transform.GetComponent<EnemyShooterAI16>().enabled = true;
			hlava.GetComponent<OtacanieTrader16>().enabled = false;
			hlava.GetComponent<Otacanie2016>().enabled = true;
			luk.SetActive(true);
			hint_manager.ShowHint(31);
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
				statistika.OnKill("villager");
				lvl.AddExp(gameObject.transform.name.Contains("small") ? 25 : 35);
			}

			if (transform.tag.Contains("trader") && player > 0)
				inv.trader.GetComponent<Trader>().DropniVeci(int.Parse(transform.tag.Substring(6, transform.tag.Length - 6)), transform.position);

			print(transform.name + " kaput");
			if (sfxDie != -1)
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			kaput = true;
			transform.GetComponent<EnemyShooterAI16>().kaput = true;
			if (materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
			if (radius > 0)
			{
				Debug.Log("Turn On with explossion");
				ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
			}
			else
			{
				// Horizontal push away from the enemy plus a vertical 1; if the enemy is at the
				// same x and z, the normalized vector is zero and the push is straight up.
				Vector2 vector = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
				Vector3 direction = new Vector3(vector.x, 1, vector.y);
				ragdollControl.TurnOnWithForce(direction * force);
			}
			StartCoroutine(ReSpawn());
		}
		else
		{
			if (sfxHit.Length > 0 && player > 0)
				Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);
			if (materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
		}
	}

	/// <summary>
	/// Skips damage, hostility, credit and drops, going straight to the death steps.
	/// </summary>
	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		HP = 0;

		if (!kaput)
		{
			print(transform.name + " kaput");
			if (sfxDie != -1)
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			kaput = true;
			transform.GetComponent<EnemyShooterAI16>().kaput = true;
			if (materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
			if (radius > 0)
			{
				Debug.Log("Turn On with explossion");
				ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
			}
			else
			{
				Vector2 vector = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
				Vector3 direction = new Vector3(vector.x, 1, vector.y);
				ragdollControl.TurnOnWithForce(direction * force);
			}
			StartCoroutine(ReSpawn());
		}
	}

	void EndOfHit()
	{
	}

	/// <summary>
	/// Drops happen in survival only, with a 1-in-2 chance and a non-empty item list, and there is
	/// no multiplayer mode check here.
	/// </summary>
	IEnumerator ReSpawn()
	{
		if (GameManager.survival && Random.Range(0, 2) == 0 && item.Length > 0)
		{
			GameObject newMiniCube = Instantiate(_smallCube, Vector3i.Floor(transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0));
			newMiniCube.GetComponent<SmallCubeCollision>().block = item[Random.Range(0, item.Length)];

			if (!GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
				inv.PetZaBananom(Inventory.petId, newMiniCube);
		}
		// Waits a frame at a time until the ragdoll allows destruction, then fades out through the
		// disappear clip when one is set.
		do
		{
			yield return 0;
		}
		while (!ragdollControl.CaneDestroy());
		if (materialAnimation)
		{
			materialAnimation.Play("DisapearMobMaterialAnimationBody");
			Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
		}
		else
			Destroy(gameObject);
	}
}
