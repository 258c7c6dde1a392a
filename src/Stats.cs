using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's vital stats: HP, meal, water and oxygen (all 0..100), kills in tower defence and
/// the boat the player sits on. Loaded from the slot's "Stats...Slot" keys (the T key first, as
/// every slot key), saved by GameState. The player is the IBotable that boats carry.
/// </summary>
public class Stats : MonoBehaviour, IBotable
{
	public const float maxHP = 100;

	/// <summary>The local player (Player, or Player1 in split screen).</summary>
	public static Stats instance;

	/// <summary>Respawn points of the split-screen players, from the "Spawn Player" blocks.</summary>
	public static List<Vector3i> playerGPPos = new List<Vector3i>();
	public static List<Vector3i> playerTVPos = new List<Vector3i>();

	public float HP = maxHP;
	public int meal = 100;
	public int water = 100;
	public int oxy = 100;

	/// <summary>Set by CharacterInputController while the player is below the water line.</summary>
	public bool voVode;
	public bool onBoat;
	public Boat boat;
	public bool showBoatStatOnInterface;
	/// <summary>Where the player was placed; the single-player respawn point.</summary>
	public Vector3 lastPos;
	/// <summary>Set when the tower-defence tower HP changes, so the HUD refreshes it.</summary>
	public bool zmenTower;

	// HUD bars, wired in the scene; any may be missing.
	public Bar hpBar, mealBar, waterBar, oxyBar, boatBar, towerBar;

	// Seconds for one point of meal and water to go, and oxygen under water.
	public float mealTime = 18f, waterTime = 12f, oxyTime = 0.3f;

	private Inventory inventory;
	private CharacterMotorSwimming swimmingMotor;
	private bool playerGP;
	private int kills;
	private float hunger, thirst, breath, hurt, heal, deadTimer;
	private bool towerEnd;

	/// <summary>The mouth is covered by a diving helmet or mask.</summary>
	public bool nemozesJest
	{
		get { return inventory.GetArmor(49) > 0 && SteamStatsAndAchievements.Armor[2] != null && SteamStatsAndAchievements.Armor[2].StartsWith("Diving"); }
	}

	void Awake()
	{
		inventory = GetComponent<Inventory>();
		swimmingMotor = GetComponent<CharacterMotorSwimming>();
		playerGP = name == "Player" || name == "Player1";
		if (name == (GameManager.mpl ? "Player1" : "Player"))
			instance = this;
	}

	void Start()
	{
		// Split-screen games start full; a survival game carries the saved values.
		if (GameManager.survival && !GameManager.mpl)
		{
			string slot = GameManager.slot;
			HP = Prefs.GetFloat("StatsHPSlotT" + slot, Prefs.GetFloat("StatsHPSlot" + slot, maxHP));
			meal = Prefs.GetInt("StatsMealSlotT" + slot, Prefs.GetInt("StatsMealSlot" + slot, 100));
			water = Prefs.GetInt("StatsWaterSlotT" + slot, Prefs.GetInt("StatsWaterSlot" + slot, 100));
			oxy = Prefs.GetInt("StatsOxySlotT" + slot, Prefs.GetInt("StatsOxySlot" + slot, 100));
		}
		UpdateBars();
	}

	void Update()
	{
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
			return;
		if (inventory.dead)
		{
			deadTimer -= Time.deltaTime;
			if (deadTimer <= 0)
				Respawn();
			return;
		}
		if (zmenTower)
		{
			zmenTower = false;
			if (towerBar)
				towerBar.SetVal(TowerDefenceGenerator.towerHP);
			if (TowerDefenceGenerator.towerHP <= 0)
				EndTowerDefence();
		}
		if (!GameManager.survival)
			return;

		hunger += Time.deltaTime;
		thirst += Time.deltaTime;
		if (hunger >= mealTime) { hunger -= mealTime; AddMeal(-1); }
		if (thirst >= waterTime) { thirst -= waterTime; AddWater(-1); }
		// The breath runs out only with the head under water.
		if (swimmingMotor && swimmingMotor.IAmUnderWater)
		{
			breath += Time.deltaTime;
			if (breath >= oxyTime) { breath -= oxyTime; AddOxy(-1); }
		}
		else if (oxy < 100)
		{
			AddOxy(100);
		}
		// Hunger, thirst or no air takes 1 HP a second; fed and watered, HP comes back by 1 every 2 s.
		if (meal == 0 || water == 0 || oxy == 0)
		{
			heal = 0;
			hurt += Time.deltaTime;
			if (hurt >= 1) { hurt -= 1; HPMinus(1); }
		}
		else if (HP < maxHP && meal >= 50 && water >= 50)
		{
			hurt = 0;
			heal += Time.deltaTime;
			if (heal >= 2) { heal -= 2; HP = Mathf.Min(maxHP, HP + 1); UpdateBars(); }
		}
		if (boatBar && boatBar.gameObject.activeSelf != (onBoat && showBoatStatOnInterface))
			boatBar.gameObject.SetActive(onBoat && showBoatStatOnInterface);
	}

	public float GetHP() { return HP; }
	public int GetMeal() { return meal; }
	public int GetWater() { return water; }
	public int GetOxy() { return oxy; }

	public void AddMeal(int val) { meal = Mathf.Clamp(meal + val, 0, 100); UpdateBars(); }
	public void AddWater(int val) { water = Mathf.Clamp(water + val, 0, 100); UpdateBars(); }
	public void AddOxy(int val) { oxy = Mathf.Clamp(oxy + val, 0, 100); UpdateBars(); }

	public void HPMinus(int damage)
	{
		HPMinus(damage, transform.position, 0);
	}

	public void HPMinus(float damage, Vector3 enemy)
	{
		HPMinus(damage, enemy, 0);
	}

	/// <summary>
	/// Worn armour takes its share of the damage (oblecenie_decrease percent per piece, up to 90)
	/// and wears by it; force pushes the player away from enemy. Creative takes no damage.
	/// </summary>
	public void HPMinus(float damage, Vector3 enemy, float force)
	{
		if (inventory.dead || (!GameManager.survival && !GameManager.mpl))
			return;
		float absorbed = damage * Mathf.Min(inventory.GetArmorD(), 90) / 100f;
		for (int i = 45; i < 50; i += 2)
		{
			if (inventory.GetArmor(i) > 0)
				inventory.SetArmor(i, inventory.GetArmor(i) - damage * inventory.GetArmorD(i) / 100f);
		}
		HP -= damage - absorbed;
		if (force > 0)
		{
			Vector3 dir = transform.position - enemy;
			dir.y = 0;
			GetComponent<CharacterCollider>().Move(dir.normalized * force * 0.05f + Vector3.up * 0.1f);
		}
		if (HP <= 0)
		{
			HP = 0;
			Die();
		}
		UpdateBars();
	}

	private void Die()
	{
		inventory.dead = true;
		deadTimer = 3f;
		if (onBoat && transform.root.GetComponent<BaseBoat>())
			transform.root.GetComponent<BaseBoat>().UnboatPlayer(this);
	}

	/// <summary>
	/// The dead player loses the inventory (split screen drops it on the ground) and comes back
	/// full at the respawn point.
	/// </summary>
	private void Respawn()
	{
		List<Vector3i> spawns = playerGP ? playerGPPos : playerTVPos;
		if (GameManager.mpl)
			inventory.RemoveInventoryItemsMP();
		else if (GameManager.survival)
			inventory.RemoveInventoryItems();
		if (GameManager.mpl && spawns.Count > 0)
			transform.position = (Vector3)spawns[Random.Range(0, spawns.Count)] + Vector3.one * 0.5f;
		else
			transform.position = lastPos;
		HP = maxHP;
		meal = water = oxy = 100;
		inventory.dead = false;
		UpdateBars();
	}

	private void UpdateBars()
	{
		if (hpBar) hpBar.SetVal(HP);
		if (mealBar) mealBar.SetVal(meal);
		if (waterBar) waterBar.SetVal(water);
		if (oxyBar) oxyBar.SetVal(oxy);
		// Below 20 HP the view blurs more the lower it goes, as after sleep.
		GameObject cam = GameObject.Find("Main Camera GP");
		if (cam && cam.GetComponent<CamMotionBlur>() && !GameState.sleep && Builder.hlavaTimer <= 0)
			cam.GetComponent<CamMotionBlur>().Set(HP <= 20 ? (20 - HP) / 40 : 0);
	}

	/// <summary>A kill by a player (player above 0) counts for every player: tower defence is played together.</summary>
	public void UpdateKills(int player)
	{
		if (player > 0)
			kills++;
	}

	public int GetKills(bool gp)
	{
		return gp == playerGP ? kills : 0;
	}

	public void YouWinTowerDefence()
	{
		EndTowerDefence();
	}

	/// <summary>The result is written once, by the local player's Stats; the menu shows it (TDStatistics) on return.</summary>
	private void EndTowerDefence()
	{
		if (towerEnd || instance != this)
			return;
		towerEnd = true;
		FindObjectOfType<TowerDefenceGenerator>().End();
		TDStatistics.prechod = true;
	}

	/// <summary>The gamepad rumble of the console builds; this build has no rumble device.</summary>
	public void PlayRumble(int strength, bool b)
	{
	}

	/// <summary>Sharks leave alone a player who wears the shark helmet.</summary>
	public bool FindSharkHead()
	{
		return inventory.GetArmor(49) > 0 && SteamStatsAndAchievements.Armor[2] == "Shark Helmet";
	}

	/// <summary>Removes the HUD bars of a player object that the mode does not use.</summary>
	public void DestroyGO()
	{
		foreach (Bar b in new Bar[] { hpBar, mealBar, waterBar, oxyBar, boatBar, towerBar })
		{
			if (b)
				DestroyImmediate(b.gameObject);
		}
	}

	#region IBotable
	/// <summary>(true, boat) boards, (false, null) or null leaves, (hp) shows the boat's HP.</summary>
	public void UpdateBoat(params object[] parameters)
	{
		if (parameters == null || parameters.Length == 0 || parameters[0] == null)
		{
			onBoat = false;
			boat = null;
		}
		else if (parameters[0] is bool)
		{
			onBoat = (bool)parameters[0];
			boat = onBoat ? parameters[1] as Boat : null;
		}
		else if (boatBar)
		{
			boatBar.SetVal(System.Convert.ToSingle(parameters[0]));
		}
	}

	public void SetBoat() { onBoat = true; }
	public void UnsetBoat() { onBoat = false; }
	public Transform myTransform { get { return transform; } }
	public GameObject myGameobject { get { return gameObject; } }
	public bool IsPlayer { get { return true; } }
	public bool IsPet { get { return false; } }
	public bool AIDriveMode { get { return false; } }
	#endregion
}
