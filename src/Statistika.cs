/*
 * Keeps the player's running totals (creature kills, crafting, building, jumps, time in water and
 * more) and a set of one-off flags. The totals are loaded from the "Statistika" preference in
 * Awake and written back only when SaveStatistika is called. Game code reports events through
 * OnKill, OnCrafting, OnKeyDown, OnWaterIn, AddMetre and OnBoughtItem. These calls bump counters,
 * award experience through the assigned Level, and often notify the SteamStatsAndAchievements
 * object found in Awake. Water time spans frames: OnWaterIn sets a state value that Update either
 * accumulates or flushes.
 */
using System;
using UnityEngine;

public class Statistika : MonoBehaviour
{
	/// <summary>
	/// Parses the saved record position by position, so slot 0 is pigKills and slot 34 is metre. A
	/// shorter record leaves the later counters at zero. Slots past 34 match no branch and are
	/// ignored. An empty preference skips parsing entirely. The index order here must stay
	/// identical to the field order in SaveStatistika.
	/// </summary>
	private void Awake()
	{
		string @string = Prefs.GetString("Statistika", string.Empty);
		if (@string != string.Empty)
		{
			// The separator must match the "#" written by SaveStatistika; for example "3#0#1"
			// restores pigKills 3, sharkKills 0 and eagleKills 1, and nothing else.
			string[] array = @string.Split(new char[]
			{
				'#'
			});
			for (int i = 0; i < array.Length; i++)
			{
				if (i == 0)
				{
					pigKills = int.Parse(array[0]);
				}
				else if (i == 1)
				{
					sharkKills = int.Parse(array[1]);
				}
				else if (i == 2)
				{
					eagleKills = int.Parse(array[2]);
				}
				else if (i == 3)
				{
					chickenKills = int.Parse(array[3]);
				}
				else if (i == 4)
				{
					villagerKills = int.Parse(array[4]);
				}
				else if (i == 5)
				{
					enemyNightKills = int.Parse(array[5]);
				}
				else if (i == 6)
				{
					crafting = int.Parse(array[6]);
				}
				else if (i == 7)
				{
					furnace = int.Parse(array[7]);
				}
				else if (i == 8)
				{
					// Slot 8 is the only float, matching the float timeInWater that SaveStatistika
					// writes.
					timeInWater = float.Parse(array[8]);
				}
				else if (i == 9)
				{
					arrowsSpend = int.Parse(array[9]);
				}
				else if (i == 10)
				{
					building = int.Parse(array[10]);
				}
				else if (i == 11)
				{
					destroying = int.Parse(array[11]);
				}
				else if (i == 12)
				{
					jumps = int.Parse(array[12]);
				}
				else if (i == 13)
				{
					coconuts = int.Parse(array[13]);
				}
				else if (i == 14)
				{
					spiderKills = int.Parse(array[14]);
				}
				else if (i == 15)
				{
					boarKills = int.Parse(array[15]);
				}
				else if (i == 16)
				{
					fishKills = int.Parse(array[16]);
				}
				else if (i == 17)
				{
					spiderMotherKills = int.Parse(array[17]);
				}
				else if (i == 18)
				{
					rayaKills = int.Parse(array[18]);
				}
				else if (i == 19)
				{
					squidKills = int.Parse(array[19]);
				}
				else if (i == 20)
				{
					seaTurtleKills = int.Parse(array[20]);
				}
				else if (i == 21)
				{
					scorpionKills = int.Parse(array[21]);
				}
				else if (i == 22)
				{
					turtleKills = int.Parse(array[22]);
				}
				else if (i == 23)
				{
					scorpionMotherKills = int.Parse(array[23]);
				}
				else if (i == 24)
				{
					opicaKills = int.Parse(array[24]);
				}
				else if (i == 25)
				{
					crabKills = int.Parse(array[25]);
				}
				else if (i == 26)
				{
					komodoKills = int.Parse(array[26]);
				}
				else if (i == 27)
				{
					fishChytena = int.Parse(array[27]);
				}
				else if (i == 28)
				{
					itemsBought = int.Parse(array[28]);
				}
				else if (i == 29)
				{
					krakenKill = int.Parse(array[29]);
				}
				else if (i == 30)
				{
					bossKill = int.Parse(array[30]);
				}
				else if (i == 31)
				{
					eagleBowKills = int.Parse(array[31]);
				}
                else if (i == 32)
                {
                    papagajKills = int.Parse(array[32]);
                }
                else if (i == 33)
                {
                    criticalKills = int.Parse(array[33]);
                }
                else if (i == 34)
                {
                    metre = int.Parse(array[34]);
                }
            }
		}
		Statistika.instance = this;
		// The lookup happens only here, and OnKill, OnCrafting, OnBoughtItem and two OnKeyDown
		// cases call into the result, so that object must be in the scene when this Awake runs.
		this.steam = (UnityEngine.Object.FindObjectOfType(typeof(SteamStatsAndAchievements)) as SteamStatsAndAchievements);
	}

	/// <summary>
	/// Matches the name by exact, case-sensitive comparison, bumps that counter and adds that
	/// creature's experience. Then, on every call, including names that match nothing, it adds one
	/// more point, notifies Steam and unlocks crafting page 5. For example, "shark" yields 80 + 1 =
	/// 81 experience, while "villager" yields only the shared 1.
	/// </summary>
	public void OnKill(string name)
	{
		if (name == "pig")
		{
			this.pigKills++;
			this.level.AddExp(15f);
		}
		else if (name == "shark")
		{
			this.sharkKills++;
			this.level.AddExp(80f);
        }
        else if (name == "eagle")
        {
            this.eagleKills++;
            this.level.AddExp(100f);
        }
        else if (name == "papahaj")
        {
            this.papagajKills++;
            this.level.AddExp(100f);
        }
        else if (name == "chicken")
		{
			this.chickenKills++;
			this.level.AddExp(7f);
		}
		else if (name == "villager")
		{
			this.villagerKills++;
		}
		else if (name == "enemy")
		{
			this.enemyNightKills++;
        }
        else if (name == "critical")
        {
            this.criticalKills++;
        }
        else if (name == "spider")
        {
            this.spiderKills++;
            this.level.AddExp(45f);
        }
        else if (name == "SpiderMother")
        {
            this.spiderMotherKills++;
            this.level.AddExp(225f);
            if (!Inventory.instance.craftingScreen.IsPageUnlocked(23))
            {
                Inventory.instance.craftingScreen.SetPageUnlocked(23);
            }
        }
		else if (name == "boar")
		{
			this.boarKills++;
			this.level.AddExp(20f);
		}
		else if (name == "baby boar")
		{
			// Shares boarKills with "boar" but gives half the experience.
			this.boarKills++;
			this.level.AddExp(10f);
        }
		else if (name == "fish")
		{
			this.fishKills++;
			this.level.AddExp(5f);
		}
		else if (name == "raya")
		{
			this.rayaKills++;
			this.level.AddExp(40f);
		}
		else if (name == "squid")
		{
			this.squidKills++;
			this.level.AddExp(30f);
		}
		else if (name == "sea turtle")
		{
			this.seaTurtleKills++;
			this.level.AddExp(30f);
		}
		else if (name == "scorpion")
		{
			this.scorpionKills++;
			this.level.AddExp(45f);
		}
		else if (name == "turtle")
		{
			this.turtleKills++;
			this.level.AddExp(35f);
		}
		else if (name == "ScorpionMother")
		{
			this.scorpionMotherKills++;
			this.level.AddExp(320f);
			// Page 30 is unlocked by "ScorpionMother", "Kraken" or "enemyBoss"; the check sets it
			// only when it is still locked.
			if (!Inventory.instance.craftingScreen.IsPageUnlocked(30))
			{
				Inventory.instance.craftingScreen.SetPageUnlocked(30);
			}
		}
		else if (name == "opica")
		{
			this.opicaKills++;
            this.level.AddExp(25f);
		}
		else if (name == "crab")
		{
			this.crabKills++;
            this.level.AddExp(25f);
        }
        else if (name == "komodo")
        {
            this.komodoKills++;
            this.level.AddExp(30f);
        }
        else if (name == "fishChytena")
		{
			// One such kill counts both in fishKills and in fishChytena.
			this.fishKills++;
            this.level.AddExp(5f);
            this.fishChytena++;
		}
		else if (name == "Kraken")
		{
			this.krakenKill++;
            this.level.AddExp(320f);
			if (!Inventory.instance.craftingScreen.IsPageUnlocked(30))
			{
				Inventory.instance.craftingScreen.SetPageUnlocked(30);
			}
		}
		else if (name == "enemyBoss")
		{
			// A boss also counts as a night enemy and gets no experience beyond the shared point.
			this.bossKill++;
            this.enemyNightKills++;
            if (!Inventory.instance.craftingScreen.IsPageUnlocked(30))
			{
				Inventory.instance.craftingScreen.SetPageUnlocked(30);
			}
		}
		else if (name == "eagleBow")
		{
			this.eagleBowKills++;
			this.level.AddExp(100f);
        }
        else if (name == "Xavier")
        {
            // Xavier and explodedChick are only in-memory flags, like the crafting flags; the
            // saved record has no slot for them.
            this.Xavier = true;
        }
        else if (name == "explodedChick")
        {
            this.explodedChick = true;
        }
        this.level.AddExp(1f);
        this.steam.OnChangeSomething();
		if (!Inventory.instance.craftingScreen.IsPageUnlocked(5))
		{
			Inventory.instance.craftingScreen.SetPageUnlocked(5);
		}
	}

	public void OnCrafting(string name)
	{
		this.OnCrafting(name, 1);
	}

	/// <summary>
	/// Exact names are tested before the Contains check, so any name containing "Cake" sets cake.
	/// Experience comes only from the two counting categories: a count of 3 adds 3 through
	/// "crafting" and 15 through "furnace". Steam is notified on every call, whatever the name.
	/// </summary>
	public void OnCrafting(string name, int count)
	{
		if (name == "crafting")
		{
			this.crafting += count;
			this.level.AddExp((float)count);
		}
		else if (name == "furnace")
		{
			this.furnace += count;
			this.level.AddExp((float)(count * 5));
		}
		else if (name == "Explosive Block")
		{
			this.explosive = true;
		}
		else if (name == "Colored Local Map")
		{
			this.colorMap = true;
		}
		else if (name.Contains("Cake"))
		{
			this.cake = true;
		}
		else if (name == "Motorboat")
		{

			this.motorBoat = true;
		}
		else if (name == "Wooden Raft")
		{
			this.woodenRaft = true;
		}
		else if (name == "Banana Sword")
		{
			this.banana = true;
		}
		else if (name == "Shark Helmet")
		{
			this.sharkHelmet = true;
		}
		else if (name == "Pigaxe")
		{
			this.pigAxe = true;
		}
		this.steam.OnChangeSomething();
	}

	/// <summary>
	/// Sets the state Update reads. 1 means keep summing frame time; 2 means flush the sum into
	/// timeInWater on the next frame.
	/// </summary>
	public void OnWaterIn(bool state)
	{
		if (state)
		{
			this.timeInWaterBool = 1;
		}
		else
		{
			this.timeInWaterBool = 2;
		}
	}

	/// <summary>
	/// Only "buranie" and "stavanie" notify Steam. "arrow" and "jump" add experience silently,
	/// "coconut" only counts, and unknown names do nothing. Ten jumps at 0.1 each equal one point.
	/// </summary>
	public void OnKeyDown(string name)
	{
		if (name == "buranie")
		{
			this.destroying++;
            this.level.AddExp(1f);
            this.steam.OnChangeSomething();
        }
		else if (name == "stavanie")
		{
			this.building++;
            this.level.AddExp(1f);
                this.steam.OnChangeSomething();
        }
        else if (name == "arrow")
		{
			this.arrowsSpend++;
            this.level.AddExp(3f);
		}
		else if (name == "jump")
		{
			this.jumps++;
            this.level.AddExp(0.1f);
        }
        else if (name == "coconut")
		{
			this.coconuts++;
		}
    }
    /// <summary>
    /// The argument is added as given, so a negative value lowers the total.
    /// </summary>
    public void AddMetre(int metre)
    {
        this.metre = this.metre + metre;
    }
    public void OnBoughtItem()
    {
        this.itemsBought++;
        this.steam.OnChangeSomething();
    }

    /// <summary>
    /// In state 1, frame times are summed into cas. State 2 adds that session to timeInWater,
    /// clears cas and returns to idle 0. For example, 180 frames of about 0.016 s give cas near
    /// 2.88, added in one step after OnWaterIn(false).
    /// </summary>
    private void Update()
    {
        if (this.timeInWaterBool == 1)
        {
            this.cas += Time.deltaTime;
        }
        else if (this.timeInWaterBool == 2)
        {
            this.timeInWater += this.cas;
            this.cas = 0f;
            this.timeInWaterBool = 0;
        }
    }

    /// <summary>
    /// Writes the 35 values in the order Awake reads them, joined by '#'. The boolean flags are not
    /// written, and neither is time still in cas from an unfinished water session.
    /// </summary>
    public void SaveStatistika()
	{
		Prefs.SetString("Statistika", string.Concat(new object[]
		{
			this.pigKills,
			"#",
			this.sharkKills,
			"#",
			this.eagleKills,
			"#",
			this.chickenKills,
			"#",
			this.villagerKills,
			"#",
			this.enemyNightKills,
			"#",
			this.crafting,
			"#",
			this.furnace,
			"#",
			this.timeInWater,
			"#",
			this.arrowsSpend,
			"#",
			this.building,
			"#",
			this.destroying,
			"#",
			this.jumps,
			"#",
			this.coconuts,
			"#",
			this.spiderKills,
			"#",
			this.boarKills,
			"#",
			this.fishKills,
			"#",
			this.spiderMotherKills,
			"#",
			this.rayaKills,
			"#",
			this.squidKills,
			"#",
			this.seaTurtleKills,
			"#",
			this.scorpionKills,
			"#",
			this.turtleKills,
			"#",
			this.scorpionMotherKills,
			"#",
			this.opicaKills,
			"#",
			this.crabKills,
            "#",
			this.komodoKills,
			"#",
			this.fishChytena,
			"#",
			this.itemsBought,
			"#",
			this.krakenKill,
			"#",
			this.bossKill,
            "#",
			this.eagleBowKills,
            "#",
            this.papagajKills,
            "#",
            this.criticalKills,
            "#",
            this.metre

        }));
	}

	public int pigKills;

	public int sharkKills;

	public int eagleKills;

    public int papagajKills;

    public int chickenKills;

	public int villagerKills;

	public int enemyNightKills;

    public int criticalKills;

    public int spiderKills;

	public int spiderMotherKills;

	public int boarKills;

	public int fishKills;

	public int rayaKills;

	public int squidKills;

	public int seaTurtleKills;

	public int scorpionKills;

	public int turtleKills;

	public int scorpionMotherKills;

	public int opicaKills;

	public int crabKills;

	public int komodoKills;

	public int crafting;

	public int furnace;

	public float timeInWater;

	/// <summary>
	/// 0 idle, 1 in water, 2 leaving water; set by OnWaterIn and reset to 0 by Update.
	/// </summary>
	public int timeInWaterBool;

	/// <summary>
	/// Seconds of the current water session, not yet added to timeInWater.
	/// </summary>
	public float cas;

    public int metre;

	public int arrowsSpend;

	public int building;

	public int destroying;

	public int jumps;

	public int coconuts;

	/// <summary>
	/// Receives experience from OnKill, OnCrafting and OnKeyDown, so it must be assigned before any
	/// of those run.
	/// </summary>
	public Level level;

	public static Statistika instance;

	public bool explosive;

	public bool woodenRaft;

	public bool motorBoat;

	public bool cake;

	public bool colorMap;

	public bool banana;

	public bool sharkHelmet;

	public bool pigAxe;

	public bool Xavier;

	public bool explodedChick;

	public int fishChytena;

	public int itemsBought;

	public int krakenKill;

	public int bossKill;

	public int eagleBowKills;

	private SteamStatsAndAchievements steam;
}
