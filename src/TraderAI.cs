/*
 * Runs a trader that stays at a set spot until harmed, then disables itself and hands control to
 * EnemyShooterAI, swapping head-rotation components and showing the bow. Update tracks the nearer
 * of player 0 and a second target, applies trap damage and plays ambient sounds. Both Hit
 * overloads and KillOnHit end in the same death steps: set kaput, start the ragdoll and run
 * ReSpawn. The static VillagerAI.Utok flag is shared with other code: a hit that turns this trader
 * hostile sets it and spawns villagers, and Awake reads it so traders created afterwards start
 * hostile.
 */
using System.Collections;
using UnityEngine;

public class TraderAI : MonoBehaviour, IDamegable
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
	public int id;
	float sfxTimer;
    public float distance;
	/// <summary>
	/// Slot 0 is the main player, slot 1 the second multiplayer player, slot 2 the pet-tagged
	/// object, which Update refreshes every frame.
	/// </summary>
	GameObject[] player;
	public int pId;
	public GameObject hlava, luk;
	/// <summary>
	/// Every Stats in the scene at Awake; each one is credited with the kill in multiplayer mode 2.
	/// </summary>
	Stats[] stats;
	PetAI pet;
	public RagdollControl ragdollControl;
	public Animation materialAnimation;
	public GameObject soundSourceParent;
	bool mpl;
	/// <summary>
	/// Zero means no cell has been recorded yet.
	/// </summary>
	Vector3i defPos = Vector3i.zero;
	HintManager hint_manager;
	Statistika statistika;
	Level lvl;
	VillagerGenerator villGen;
	Inventory inv;

	/// <summary>
	/// Trap state: pasca marks the trader as caught, and pascaPos is the spot it was caught at.
	/// </summary>
	public bool pasca;
	public Vector3 pascaPos;

	void Awake()
	{
		stats = FindObjectsOfType<Stats>();
		pet = PetAI.instance;
		pasca = false;
		sfxTimer = Random.Range(7f, 10f);
		// Traders start hostile if an attack is already running or in multiplayer mode 2;
		// otherwise they are placed at the fixed trading spot.
		if (VillagerAI.Utok || (GameManager.mpl && GameManager.mpmode == 2))
		{
			enabled = false;
			transform.GetComponent<EnemyShooterAI>().enabled = true;
			print(transform.GetChild(0).name);
			hlava.GetComponent<OtacanieTrader>().enabled = false;
			hlava.GetComponent<Otacanie20>().enabled = true;
			luk.SetActive(true);
		}
		else
			transform.position = new Vector3(193.5f, 25, 199.5f);

		player = new GameObject[3];
		player[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
		player[1] = GameObject.Find("Player2");
		player[2] = GameObject.FindGameObjectWithTag("mojaOpica");
		villGen = VillagerGenerator.instance;
		hint_manager = HintManager.instance;
		statistika = Statistika.instance;
		lvl = Level.instance;
		inv = Inventory.instance;
	}

	void Update()
	{
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput)
			return;

		// Every 60 frames the recorded cell is checked against the current one; when the ^ test
		// holds and a target is within squared distance 2, the trader takes 1 damage as player 1,
		// which can turn it hostile.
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
		// In multiplayer the second target is player 2; in single player it is the pet, unless it
		// is null or petId is 1 or 4, in which case float.MaxValue keeps it from ever being
		// nearest.
		float d2 = mpl ? Vector3.SqrMagnitude(player[1].transform.position - transform.position) : player[2] != null && Inventory.petId != 1 && Inventory.petId != 4 ? Vector3.SqrMagnitude(player[2].transform.position - transform.position) : float.MaxValue;
		distance = Mathf.Min(d1, d2);
		// Squared distances decide the target: with d1 = 9 and d2 = 4 in single player, pId is 2
		// (the pet); a tie also goes to the second target.
		pId = d1 < d2 ? 0 : !mpl ? 2 : 1;
		// Every 30 frames a caught trader takes 1 damage with player -1.
		if(pasca && Time.frameCount % 30 == 0)
        {
			Vector3 caughtPos = pascaPos;
			Hit(1, -1);
			// Hit with player -1 resets pascaPos to the current position, so it is restored to
			// keep the original catch spot as the anchor.
			pascaPos = caughtPos;
			// The trap lets go once the trader is more than about 1.22 units (squared 1.5) from
			// the catch spot.
			if (Vector3.SqrMagnitude(transform.position - pascaPos) > 1.5f)
				pasca = false;
        }
		// This refresh runs after d2 was computed, so a new or removed pet only counts from the
		// next frame.
		if (Inventory.mojaOpica != null)
			player[2] = Inventory.mojaOpica;
		else if (player[2] != null)
			player[2] = null;

		// The countdown slows with squared distance: at d1 = 200.5 InverseLerp gives 0.5 and the
		// rate is 0.51; at 400 or more it is only 0.01.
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
		get		{ return kaput; }
		set		{ kaput = value; }
	}

	public bool Pasca
	{
		get		{ return pasca; }
		set		{ pasca = value; }
	}

	public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		HP -= damage;
		if (player != 0)
		{
			// With player non-zero, the trader turns hostile on a lethal or zero-damage hit, or
			// when ShowHint(24) returns false; ShowHint is only called when the first two tests
			// fail.
			if (HP <= 0 || damage == 0 || !hint_manager.ShowHint(24))
			{
				enabled = false;
				transform.GetComponent<EnemyShooterAI>().enabled = true;
				hlava.GetComponent<OtacanieTrader>().enabled = false;
				hlava.GetComponent<Otacanie20>().enabled = true;
				luk.SetActive(true);

				// Only the first trader to turn hostile sets the flag and spawns villagers.
				if (!VillagerAI.Utok)
				{
					VillagerAI.Utok = true;
					villGen.Spawn(true);
				}
			}
		}

		// Player -1 marks a trap hit: it catches the trader here and makes its Rigidbody very
		// heavy.
		if (player == -1)
		{
			pasca = true;
			pascaPos = transform.position;
			GetComponent<Rigidbody>().mass = 100000;
		}

		if (HP <= 0 && !kaput)
		{
			if(GameManager.mpl && GameManager.mpmode == 2)
			{
				FindObjectOfType<TowerDefenceGenerator>().CallCheck();
			}

			// Kill statistics, experience (25 for names containing "small", 35 otherwise) and
			// drops go only to positive player ids, not to traps (-1) or 0.
			if (player > 0)
			{
				statistika.OnKill("villager");
				lvl.AddExp(gameObject.transform.name.Contains("small") ? 25 : 35);

				if (GameManager.mpl && GameManager.mpmode == 2)
					foreach (Stats statikk in stats)
						statikk.UpdateKills(player);
			}

			// The number after the six-letter "trader" prefix is parsed from the tag; a tag like
			// "trader3" yields 3.
			if (transform.tag.Contains("trader") && player > 0)
				inv.trader.GetComponent<Trader>().DropniVeci(int.Parse(transform.tag.Substring(6, transform.tag.Length - 6)), transform.position);

			print(transform.name + " kaput");
			if (sfxDie != -1)
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			kaput = true;
			transform.GetComponent<EnemyShooterAI>().kaput = true;
			if (materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
			if (radius > 0)
				ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
			else
			{
				// The push points horizontally away from the attacker with an upward part: trader
				// at (5,5) and enemy at (2,1) in x,z give (0.6,0.8), so direction is (0.6,1,0.8).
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
	/// Kills at once without any kill credit, drops or hostility switch, and without the
	/// tower-defence check.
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
			transform.GetComponent<EnemyShooterAI>().kaput = true;
			if (materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
			if (radius > 0)
				ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
			else
			{
				Vector2 vector = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
				Vector3 direction = new Vector3(vector.x, 1, vector.y);
				ragdollControl.TurnOnWithForce(direction * force);
			}

			StartCoroutine(ReSpawn());
		}
	}

	/// <summary>
	/// Same rules as the overload above, but the ragdoll starts without any directional force.
	/// </summary>
	public void Hit(float damage, int player)
	{
		HP -= damage;
		if (player != 0)
		{
			if (HP <= 0 || damage == 0 || !hint_manager.ShowHint(24))
			{
				enabled = false;
				transform.GetComponent<EnemyShooterAI>().enabled = true;
				hlava.GetComponent<OtacanieTrader>().enabled = false;
				hlava.GetComponent<Otacanie20>().enabled = true;
				luk.SetActive(true);

				if (!VillagerAI.Utok)
				{
					VillagerAI.Utok = true;
					villGen.Spawn(true);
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
			if (GameManager.mpl && GameManager.mpmode == 2)
			{
				FindObjectOfType<TowerDefenceGenerator>().CallCheck();
			}

			if (player > 0)
			{
				statistika.OnKill("villager");
				lvl.AddExp(gameObject.transform.name.Contains("small") ? 25 : 35);

				if (GameManager.mpl && GameManager.mpmode == 2)
					foreach (Stats statikk in stats)
						statikk.UpdateKills(player);
			}

			if (transform.tag.Contains("trader") && player > 0)
				inv.trader.GetComponent<Trader>().DropniVeci(int.Parse(transform.tag.Substring(6, transform.tag.Length - 6)), transform.position);

			print(transform.name + " kaput");
			if (sfxDie != -1)
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			kaput = true;
			transform.GetComponent<EnemyShooterAI>().kaput = true;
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

	void EndOfHit()
	{
	}

	/// <summary>
	/// Outside multiplayer mode 2, survival has a 1-in-2 chance to drop one random block from item.
	/// The object is then removed once the ragdoll reports it may be destroyed.
	/// </summary>
	IEnumerator ReSpawn()
	{
		if (!GameManager.mpl || GameManager.mpmode != 2)
		{
			if (GameManager.survival && Random.Range(0, 2) == 0 && item.Length > 0)
			{
				int index = Random.Range(0, item.Length);
				// Random.Range(1, 4) yields 1 to 3, so the cube lands 0.25, 0.5 or 0.75 into the
				// block cell in x and z, 0.25 above its floor.
				GameObject newMiniCube = Instantiate(_smallCube, Vector3i.Floor(transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0));
				newMiniCube.GetComponent<SmallCubeCollision>().block = item[index];

				if (!GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
					inv.PetZaBananom(Inventory.petId, newMiniCube);
			}
		}

		// Yields once per frame until CaneDestroy returns true; with a material animation,
		// destruction waits for the disappear clip's length.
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
