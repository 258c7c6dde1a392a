/*
 * Bridges the game's running statistics to Steam user stats and achievements. OnEnable registers
 * the Steamworks callbacks, Update requests the current stats, and OnUserStatsReceived copies each
 * achievement's unlocked flag from Steam into m_Achievements. In single-player survival,
 * OnChangeSomething pulls counters from Statistika and Inventory and maps the three armor slot
 * names to type codes. It then unlocks each not-yet-achieved achievement whose condition holds,
 * sets ten stats and calls StoreStats. Static armor arrays and boolean flags let other code report
 * events the counters don't cover, and OnUserStatsStored reloads the achievements when Steam
 * rejects a stored value.
 */
using UnityEngine;
using System;
using Steamworks;

/*
of type in steamgame settings
Stats
STAT_ANIMALS - float/int

Achievements
ACH_KILL_ONE_ANIMAL
ACH_KILL_100_ANIMALS
ACH_KILL_1000_ANIMALS

ACH_KILL_ONE_CANIBAL
ACH_KILL_100_CANIBALS
ACH_KILL_1000_CANIBALS
*/

internal class SteamStatsAndAchievements : MonoBehaviour
{
    /// <summary>
    /// Item names for three armor slots, public and static so other code can write them.
    /// OnChangeSomething reads all three and maps each to a code in armorTyp.
    /// </summary>
    public static string[] Armor = new string[3];
    /// <summary>
    /// Armor type code per slot: 1 Leather, 2 Iron, 3 Silver, 4 Golden, 5 Diamond, 6 Titanium, 7
    /// light diving, 8 heavy diving. A slot whose name matches none of these keeps whatever code it
    /// held before.
    /// </summary>
    public static int[] armorTyp = new int[3];

    public static bool[] alreadyAwarded = new bool[50];

    /// <summary>
    /// Each member's ToString() is passed to Steam as the achievement API name, so a member name
    /// must match the registered name exactly. Renaming a member breaks its lookup and unlock.
    /// </summary>
    private enum Achievement : int
    {
        ACH_KILL_ONE_ANIMAL,
        ACH_KILL_100_ANIMALS,
        ACH_KILL_1000_ANIMALS,
        ACH_KILL_ONE_CANIBAL,
        ACH_KILL_100_CANIBALS,
        ACH_KILL_1000_CANIBALS,
        ACH_CRAFT_ONE_ITEM,
        ACH_CRAFT_100_ITEMS,
        ACH_CRAFT_1000_ITEMS,
        ACH_CATCH_25_FISH,
        ACH_DESTROY_10000_BLOCKS,
        ACH_BUILD_10000_BLOCKS,
        ACH_CRAFT_SOME_EXPLOSIVES,
        ACH_SEND_CHICKEN_EXPLOSION,
        ACH_HAVE_A_PET,
        ACH_USE_THE_FURNACE,
        ACH_BUY_ONE_ITEM,
        ACH_BUY_25_ITEMS,
        ACH_CRAFT_A_RAFT,
        ACH_CRAFT_A_BOAT,
        ACH_CRAFT_A_CAKE,
        ACH_CRAFT_A_MAP,
        ACH_EQUIP_LEATHER_ARMOR,
        ACH_EQUIP_IRON_ARMOR,
        ACH_EQUIP_SILVER_ARMOR,
        ACH_EQUIP_GOLD_ARMOR,
        ACH_EQUIP_DIAMOND_ARMOR,
        ACH_EQUIP_TITANIUM_ARMOR,
        ACH_EQUIP_LIGHT_DIVING,
        ACH_EQUIP_HEAVY_DIVING,
        ACH_KILL_SPIDER_QUEEN,
        ACH_KILL_SCORPION_QUEEN,
        ACH_KILL_A_KRAKEN,
        ACH_KILL_KRAKEN_HAND,
        ACH_KILL_A_BOSS,
        ACH_KILL_BOSS_HAND,
        ACH_KILL_BOSS_FIST,
        ACH_FIND_NATIVES_ISLAND,
        ACH_ANGER_THE_NATIVES,
        ACH_KILL_25_EAGLES,
        ACH_REACH_LEVEL_5,
        ACH_REACH_LEVEL_10,
        ACH_REACH_LEVEL_25,
        ACH_SURVIVE_250_DAYS,
        ACH_CRAFT_BANANA_SWORD,
        ACH_CRAFT_SHARK_HELMET,
        ACH_CRAFT_A_PIGAXE,
        ACH_FIND_A_MAGE,
        ACH_FIND_HIDDEN_CAVE
    };


    /// <summary>
    /// One entry per achievement, evaluated in this array order by OnChangeSomething. The names and
    /// empty descriptions given here are overwritten by Steam's display attributes once stats
    /// arrive.
    /// </summary>
    private Achievement_t[] m_Achievements = new Achievement_t[] {
        new Achievement_t(Achievement.ACH_KILL_ONE_ANIMAL, "Not a Vegetarian", ""),
        new Achievement_t(Achievement.ACH_KILL_100_ANIMALS, "I am Hungry", ""),
        new Achievement_t(Achievement.ACH_KILL_1000_ANIMALS, "The Predator", ""),

        new Achievement_t(Achievement.ACH_KILL_ONE_CANIBAL, "First Encounter", ""),
        new Achievement_t(Achievement.ACH_KILL_100_CANIBALS, "You Want some of this?", ""),
        new Achievement_t(Achievement.ACH_KILL_1000_CANIBALS, "They never learn", ""),

        new Achievement_t(Achievement.ACH_CRAFT_ONE_ITEM, "Amateur Crafter", ""),
        new Achievement_t(Achievement.ACH_CRAFT_100_ITEMS, "Journeyman Crafter", ""),
        new Achievement_t(Achievement.ACH_CRAFT_1000_ITEMS, "Master Crafter", ""),

        new Achievement_t(Achievement.ACH_CATCH_25_FISH, "Fisherman", ""),

        new Achievement_t(Achievement.ACH_DESTROY_10000_BLOCKS, "Cube Destroyer", ""),
        new Achievement_t(Achievement.ACH_BUILD_10000_BLOCKS, "Cube Builder", ""),

        new Achievement_t(Achievement.ACH_CRAFT_SOME_EXPLOSIVES, "Time for fun", ""),
        new Achievement_t(Achievement.ACH_SEND_CHICKEN_EXPLOSION, "I believe I can fly", ""),

        new Achievement_t(Achievement.ACH_HAVE_A_PET, "Little Helper", ""),
        new Achievement_t(Achievement.ACH_USE_THE_FURNACE, "Smoke on the water", ""),

        new Achievement_t(Achievement.ACH_BUY_ONE_ITEM, "Deal!", ""),
        new Achievement_t(Achievement.ACH_BUY_25_ITEMS, "Black Friday", ""), 

        new Achievement_t(Achievement.ACH_CRAFT_A_RAFT, "No more swimming", ""),
        new Achievement_t(Achievement.ACH_CRAFT_A_BOAT, "Wroom, wroom", ""),

        new Achievement_t(Achievement.ACH_CRAFT_A_CAKE, "The cake is a lie", ""),
        new Achievement_t(Achievement.ACH_CRAFT_A_MAP, "I see you!", ""),

        new Achievement_t(Achievement.ACH_EQUIP_LEATHER_ARMOR, "Skin for my skin", ""),
        new Achievement_t(Achievement.ACH_EQUIP_IRON_ARMOR, "I am iron Man", ""),
        new Achievement_t(Achievement.ACH_EQUIP_SILVER_ARMOR, "You can't touch this", ""),
        new Achievement_t(Achievement.ACH_EQUIP_GOLD_ARMOR, "Goldenfingers", ""),
        new Achievement_t(Achievement.ACH_EQUIP_DIAMOND_ARMOR, "Diamond are forever", ""),
        new Achievement_t(Achievement.ACH_EQUIP_TITANIUM_ARMOR, "Untouchable", ""),
        new Achievement_t(Achievement.ACH_EQUIP_LIGHT_DIVING, "Let's go deep", ""),
        new Achievement_t(Achievement.ACH_EQUIP_HEAVY_DIVING, "Let's go deeper", ""),

        new Achievement_t(Achievement.ACH_KILL_SPIDER_QUEEN, "Black widow", ""),
        new Achievement_t(Achievement.ACH_KILL_SCORPION_QUEEN, "The Stinger", ""),

        new Achievement_t(Achievement.ACH_KILL_A_KRAKEN, "Mate, I'm Jack", ""),
        new Achievement_t(Achievement.ACH_KILL_KRAKEN_HAND, "I'm Captain, Captain Jack", ""),

        new Achievement_t(Achievement.ACH_KILL_A_BOSS, "Smaller, Weaker, Smarter", ""),
        new Achievement_t(Achievement.ACH_KILL_BOSS_HAND, "Like a Boss!", ""),
        new Achievement_t(Achievement.ACH_KILL_BOSS_FIST, "One-punch Man", ""),

        new Achievement_t(Achievement.ACH_FIND_NATIVES_ISLAND, "Are they friendly?", ""),
        new Achievement_t(Achievement.ACH_ANGER_THE_NATIVES, "I am not friendly!", ""),

        new Achievement_t(Achievement.ACH_KILL_25_EAGLES, "Eagle eye", ""),

        new Achievement_t(Achievement.ACH_REACH_LEVEL_5, "Five of Hearts", ""),
        new Achievement_t(Achievement.ACH_REACH_LEVEL_10, "Ten sides of a cube", ""),
        new Achievement_t(Achievement.ACH_REACH_LEVEL_25, "Is it over?", ""),

        new Achievement_t(Achievement.ACH_SURVIVE_250_DAYS, "Through Fire and Water", ""),

        new Achievement_t(Achievement.ACH_CRAFT_BANANA_SWORD, "The Power of Bananas", ""),
        new Achievement_t(Achievement.ACH_CRAFT_SHARK_HELMET, "RRAWRR I AM A... Shark?", ""),
        new Achievement_t(Achievement.ACH_CRAFT_A_PIGAXE, "Am I getting insane?", ""),

        new Achievement_t(Achievement.ACH_FIND_A_MAGE, "Infinite world", ""),

        new Achievement_t(Achievement.ACH_FIND_HIDDEN_CAVE, "What am I looking at?", "")
    };

    // Our GameID
    private CGameID m_GameID;

    // Did we get the stats from Steam?
    private bool m_bRequestedStats;
    /// <summary>
    /// Set true only by a successful OnUserStatsReceived for this game. Update returns early while
    /// it is false.
    /// </summary>
    private bool m_bStatsValid;

    // Should we store stats this next frame?
    private bool m_bStoreStats;

    // Stats
    private int m_animals;
    private int m_canibals;
    private int m_craftItems;
    private int m_fishes;
    private int m_buildBlocks;
    private int m_destroyBlocks;
    private int m_buyItems;
    private int m_eagles;
    /// <summary>
    /// Kept as float because it is uploaded through the float overload of SetStat as STAT_LEVEL.
    /// </summary>
    private float m_level;
    /// <summary>
    /// Current in-game day, read from DayNight.tenkokuModule in OnChangeSomething.
    /// </summary>
    private int m_days;
    // True once the stat fields above have been filled from Statistika.
    private bool m_bStatsLoaded;

    // Persisted Achievements
    class Achievement_t
    {
        public Achievement m_eAchievementID;
        public string m_strName;
        public string m_strDescription;
        /// <summary>
        /// Local guard that stops OnChangeSomething from unlocking the same achievement twice.
        /// OnUserStatsReceived overwrites it with Steam's value, so achievements already unlocked
        /// on Steam are skipped.
        /// </summary>
        public bool m_bAchieved;

        /// <summary>
        /// Creates an Achievement. You must also mirror the data provided here in https://partner.steamgames.com/apps/achievements/yourappid
        /// </summary>
        /// <param name="achievement">The "API Name Progress Stat" used to uniquely identify the achievement.</param>
        /// <param name="name">The "Display Name" that will be shown to players in game and on the Steam Community.</param>
        /// <param name="desc">The "Description" that will be shown to players in game and on the Steam Community.</param>
        public Achievement_t(Achievement achievementID, string name, string desc)
        {
            m_eAchievementID = achievementID;
            m_strName = name;
            m_strDescription = desc;
            // Starts unachieved until Steam's stored state is loaded into it.
            m_bAchieved = false;
        }
    }

    // For Callbacks
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    /// <summary>
    /// The callback objects are kept in fields so the registrations stay referenced while this
    /// component lives.
    /// </summary>
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    /// <summary>
    /// Found by name and cached on the first OnChangeSomething call; only the hidden-cave check
    /// reads its position.
    /// </summary>
    GameObject player;
    /// <summary>
    /// Statistika and Inventory singletons, fetched lazily because they may not exist yet when this
    /// component starts.
    /// </summary>
    Statistika stat;
    Inventory inv;
    /// <summary>
    /// Refreshed on every OnChangeSomething call from GameManager.GetIslandID().
    /// </summary>
    private int IslandID;
    /// <summary>
    /// Recomputed on each call, so it is true only while the current island ID is in the
    /// native-island list.
    /// </summary>
    private bool nativeIsland;

    /// <summary>
    /// Event flags set from outside this class and read by OnChangeSomething. KrakenBow/KrakenIne
    /// and BossBow/BossIne gate the "by hand" kill achievements, and bossLastHit and angry each
    /// unlock one achievement directly.
    /// </summary>
    public static bool KrakenBow;
    public static bool KrakenIne;
    public static bool BossBow;
    public static bool BossIne;
    public static bool EagleBow;
    public static bool bossLastHit;
    public static bool explosiveChick;
    public static bool angry;

    /// <summary>
    /// Static fields survive scene reloads, so the event flags are cleared here to keep a new
    /// session from inheriting a previous one's state.
    /// </summary>
    private void Awake()
    {
        for (int i = 1; i < 3; i++)
        {
            Armor[i] = "";
            armorTyp[i] = 0;
        }
        nativeIsland = false;
        KrakenBow = false;
        KrakenIne = false;
        BossBow = false;
        BossIne = false;
        EagleBow = false;
        bossLastHit = false;
        explosiveChick = false;
        angry = false;
    }
    private void OnEnable()
    {
        // Without an initialized Steam API, no callbacks are registered and m_GameID keeps its
        // default value, so no stats are ever requested or received.
        if (!SteamManager.Initialized)
        {
            return;
        }

        // Cache the GameID for use in the Callbacks
        m_GameID = new CGameID(SteamUtils.GetAppID());

        // Each Create binds a Steam event to its handler. Results only arrive through these, so
        // the handlers never run if registration is skipped.
        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

        // These need to be reset to get the stats upon an Assembly reload in the Editor.
        m_bRequestedStats = false;
        m_bStatsValid = false;
        // Clearing both flags makes the next Update request stats again.
        m_bStoreStats = true;
    }

    /// <summary>
    /// Polls once per frame until RequestCurrentStats succeeds. The reply arrives asynchronously in
    /// OnUserStatsReceived.
    /// </summary>
    private void Update()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        // When RequestCurrentStats returns false, m_bRequestedStats stays false and the request is
        // retried on the next frame.
        if (!m_bRequestedStats)
        {
            // Is Steam Loaded? if no, can't get stats, done
            if (!SteamManager.Initialized)
            {
                m_bRequestedStats = true;
                return;
            }
            // If yes, request our stats
            bool bSuccess = SteamUserStats.RequestCurrentStats();

            // This function should only return false if we weren't logged in, and we already checked that.
            // But handle it being false again anyway, just ask again later.
            m_bRequestedStats = bSuccess;
        }
        if (!m_bStatsValid)
            return;
    }

    /// <summary>
    /// Re-evaluates every achievement against the current counters, then uploads the ten stats.
    /// Each call recomputes everything from Statistika, so it can be called after any change
    /// without tracking what changed.
    /// </summary>
    public void OnChangeSomething()
    {
        // Achievements are evaluated only in single-player survival. The SetStat and StoreStats
        // calls after this block run in every mode. Outside single-player survival they upload
        // whatever the m_ fields last held, and are skipped if this branch has never filled them.
        if (GameManager.survival && !GameManager.mpl)
        {
            if (player == null)
            {
                player = GameObject.Find("Player");
            }
            IslandID = GameManager.GetIslandID();
            // The listed island IDs count as native islands; any other ID sets nativeIsland back
            // to false.
            switch (IslandID)
            {
                case 42:
                case 44:
                case 45:
                case 47:
                case 16:
                case 18:
                case 8:
                    nativeIsland = true;
                    break;
                default:
                    nativeIsland = false;
                    break;
            }

            // Cached once found. While Statistika.instance is null, the whole evaluation block
            // below is skipped.
            if (stat == null)
            {
                stat = Statistika.instance;
            }

            if (inv == null)
            {
                inv = Inventory.instance;
            }

            if (stat != null)
            {
                // Sums seventeen per-creature kill counters. For example, 3 boars, 2 chickens and
                // 5 fish with the rest at zero give m_animals = 10, which unlocks only
                // ACH_KILL_ONE_ANIMAL.
                m_animals = stat.boarKills + stat.chickenKills + stat.crabKills + stat.eagleKills + stat.fishKills + stat.komodoKills + stat.opicaKills
                        + stat.pigKills + stat.rayaKills + stat.scorpionKills + stat.scorpionMotherKills + stat.seaTurtleKills + stat.sharkKills + stat.spiderKills
                        + stat.spiderMotherKills + stat.squidKills + stat.turtleKills;
                m_canibals = stat.enemyNightKills;
                m_craftItems = stat.crafting;
                m_fishes = stat.fishChytena;
                m_buildBlocks = stat.building;
                m_destroyBlocks = stat.destroying;
                m_buyItems = stat.itemsBought;
                m_eagles = stat.eagleKills;
                m_level = stat.level.level;
                m_days = DayNight.tenkokuModule.currentDay;
                // Stays true for the rest of this component's life, so later calls outside
                // single-player survival still upload these last values.
                m_bStatsLoaded = true;

                // The mapping runs only when all three slot names are non-null. If any slot is
                // null, armorTyp keeps its previous codes.
                if (Armor[0] != null && Armor[1] != null && Armor[2] != null)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        // Checks run in this order and the first match wins. For example, "Iron
                        // Helmet" contains "Iron" and gets code 2, while a name containing both
                        // "Diamond" and "Heavy" gets 5.
                        if (Armor[i].Contains("Leather"))
                        {
                            armorTyp[i] = 1;
                        }
                        else if (Armor[i].Contains("Iron")) 
                        {
                            armorTyp[i] = 2;
                        }
                        else if (Armor[i].Contains("Silver"))
                        {
                            armorTyp[i] = 3;
                        }
                        else if (Armor[i].Contains("Golden"))
                        {
                            armorTyp[i] = 4;
                        }
                        else if (Armor[i].Contains("Diamond"))
                        {
                            armorTyp[i] = 5;
                        }
                        else if (Armor[i].Contains("Titanium"))
                        {
                            armorTyp[i] = 6;
                        }
                        else if (Armor[i].Contains("Light") || Armor[i] == "Diving Mask")
                        {
                            armorTyp[i] = 7;
                        }
                        else if (Armor[i].Contains("Heavy") || Armor[i] == "Diving Helmet")
                        {
                            armorTyp[i] = 8;
                        }
                    }
                }

                // Each case is checked on its own, so one call can unlock several tiers. For
                // example, m_animals = 150 unlocks the one-animal and 100-animal achievements but
                // not the 1000-animal one.
                foreach (Achievement_t ach in m_Achievements)
                {
                    // Achievements already unlocked locally or loaded as achieved from Steam are
                    // not checked again.
                    if (ach.m_bAchieved == true)
                        continue;
                    switch (ach.m_eAchievementID)
                    {
                        case Achievement.ACH_KILL_1000_ANIMALS:
                            // Strict "greater than" comparisons against N−1 mean "at least N": >
                            // 999 is reached at 1000 kills.
                            if (m_animals > 999)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_KILL_100_ANIMALS:
                            if (m_animals > 99)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_KILL_ONE_ANIMAL:
                            if (m_animals > 0)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_KILL_1000_CANIBALS:
                            // Reads stat.enemyNightKills directly; it holds the same value as
                            // m_canibals in this call.
                            if (stat.enemyNightKills > 999)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_KILL_100_CANIBALS:
                            if (stat.enemyNightKills > 99)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_KILL_ONE_CANIBAL:
                            if (stat.enemyNightKills > 0)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_CRAFT_1000_ITEMS:
                            if (stat.crafting > 999)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_CRAFT_100_ITEMS:
                            if (stat.crafting > 99)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_CRAFT_ONE_ITEM:
                            if (stat.crafting > 0)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_CATCH_25_FISH:
                            if (stat.fishChytena > 24)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_DESTROY_10000_BLOCKS:
                            if (stat.destroying > 9999)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_BUILD_10000_BLOCKS:
                            if (stat.building > 9999)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_CRAFT_SOME_EXPLOSIVES:
                            if (stat.explosive)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_SEND_CHICKEN_EXPLOSION:
                            if (stat.explodedChick)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_HAVE_A_PET:
                            // Inventory may still be missing, so the pet check requires a non-null
                            // inv.
                            if (inv != null && inv.mamPet)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_USE_THE_FURNACE:
                            if (stat.furnace > 0)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_BUY_25_ITEMS:
                            if (stat.itemsBought > 24)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_BUY_ONE_ITEM:
                            if (stat.itemsBought > 0)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_CRAFT_A_RAFT:
                            if (stat.woodenRaft)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_CRAFT_A_BOAT:
                            if (stat.motorBoat)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_CRAFT_A_CAKE:
                            if (stat.cake)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_CRAFT_A_MAP:
                            if (stat.colorMap)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_EQUIP_LEATHER_ARMOR:
                            // A set counts only when all three slots carry the same code. For
                            // example, codes 2, 2, 2 unlock iron, while 2, 2, 3 unlock nothing.
                            if (armorTyp[0] == 1 && armorTyp[1] == 1 && armorTyp[2] == 1)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_EQUIP_IRON_ARMOR:
                            if (armorTyp[0] == 2 && armorTyp[1] == 2 && armorTyp[2] == 2)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_EQUIP_SILVER_ARMOR:
                            if (armorTyp[0] == 3 && armorTyp[1] == 3 && armorTyp[2] == 3)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_EQUIP_GOLD_ARMOR:
                            if (armorTyp[0] == 4 && armorTyp[1] == 4 && armorTyp[2] == 4)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_EQUIP_DIAMOND_ARMOR:
                            if (armorTyp[0] == 5 && armorTyp[1] == 5 && armorTyp[2] == 5)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_EQUIP_TITANIUM_ARMOR:
                            if (armorTyp[0] == 6 && armorTyp[1] == 6 && armorTyp[2] == 6)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_EQUIP_LIGHT_DIVING:
                            if (armorTyp[0] == 7 && armorTyp[1] == 7 && armorTyp[2] == 7)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_EQUIP_HEAVY_DIVING:
                            if (armorTyp[0] == 8 && armorTyp[1] == 8 && armorTyp[2] == 8)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_KILL_SPIDER_QUEEN:
                            if (stat.spiderMotherKills > 0)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_KILL_SCORPION_QUEEN:
                            if (stat.scorpionMotherKills > 0)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_KILL_A_KRAKEN:
                            if (stat.krakenKill > 0)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_KILL_KRAKEN_HAND:
                            // Needs a kraken kill with KrakenIne set and KrakenBow clear. Both
                            // flags are cleared once it unlocks.
                            if (stat.krakenKill > 0 && !KrakenBow && KrakenIne)
                            {
                                UnlockAchievement(ach);
                                KrakenBow = false;
                                KrakenIne = false;
                            }
                            break;
                        case Achievement.ACH_KILL_A_BOSS:
                            if (stat.bossKill > 0)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_KILL_BOSS_HAND:
                            if (stat.bossKill > 0 && !BossBow && BossIne)
                            {
                                UnlockAchievement(ach);
                                BossBow = false;
                                BossIne = false;
                            }
                            break;
                        case Achievement.ACH_KILL_BOSS_FIST:
                            // Unlocks as soon as another part of the game sets bossLastHit, with
                            // no kill counter involved.
                            if (bossLastHit)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_FIND_NATIVES_ISLAND:
                            // Uses the island result computed above, so the player must be on a
                            // listed island when this method runs.
                            if (nativeIsland)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_ANGER_THE_NATIVES:
                            if (angry)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_KILL_25_EAGLES:
                            // Counts stat.eagleBowKills, not the eagleKills value that is uploaded
                            // as STAT_EAGLES.
                            if (stat.eagleBowKills > 24)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_REACH_LEVEL_25:
                            // Compares the raw level value; > 24 means level 25 or higher.
                            if (stat.level.level > 24)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_REACH_LEVEL_10:
                            if (stat.level.level > 9)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_REACH_LEVEL_5:
                            if (stat.level.level > 4)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_SURVIVE_250_DAYS:
                            // Unlocks from day 250 onward.
                            if (DayNight.tenkokuModule.currentDay > 249)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_CRAFT_BANANA_SWORD:
                            if (stat.banana)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_CRAFT_SHARK_HELMET:
                            if (stat.sharkHelmet)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_CRAFT_A_PIGAXE:
                            if (stat.pigAxe)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_FIND_A_MAGE:
                            if (stat.Xavier)
                            {
                                UnlockAchievement(ach);
                            }
                            break;
                        case Achievement.ACH_FIND_HIDDEN_CAVE:
                            // Unlocks only on island ID 49 with the player strictly inside the box
                            // x 176–178, y 55–57, z 76–78. A position exactly on a bound does not
                            // count.
                            if (IslandID == 49)
                            {
                                if (player.transform.position.x > 176 && player.transform.position.x < 178)
                                {
                                    if (player.transform.position.y > 55 && player.transform.position.y < 57)
                                    {
                                        if (player.transform.position.z > 76 && player.transform.position.z < 78)
                                        {
                                            UnlockAchievement(ach);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }

            }
        }

        // Nothing is uploaded until the counters have been filled at least once, so zeros are
        // never sent in place of real values.
        if (!m_bStatsLoaded)
        {
            return;
        }
        // The casts pick the int or float SetStat overload. Each name must match a Steam stat of
        // the same type; STAT_LEVEL uses the float overload.
        SteamUserStats.SetStat("STAT_ANIMALS", (int)m_animals);
        SteamUserStats.SetStat("STAT_CANIBALS", (int)m_canibals);
        SteamUserStats.SetStat("STAT_CRAFTITEMS", (int)m_craftItems);
        SteamUserStats.SetStat("STAT_FISHES", (int)m_fishes);
        SteamUserStats.SetStat("STAT_BUILDBLOCKS", (int)m_buildBlocks);
        SteamUserStats.SetStat("STAT_DESTROYBLOCKS", (int)m_destroyBlocks);
        SteamUserStats.SetStat("STAT_BUYITEM", (int)m_buyItems);
        SteamUserStats.SetStat("STAT_EAGLES", (int)m_eagles);
        SteamUserStats.SetStat("STAT_LEVEL", (float)m_level);
        SteamUserStats.SetStat("STAT_DAYS", (int)m_days);

        // Sends every stat and achievement set since the last store in one upload. The server's
        // answer arrives later in OnUserStatsStored.
        bool bSuccess = SteamUserStats.StoreStats();
        // If this failed, we never sent anything to the server, try
        // again later.
        m_bStoreStats = !bSuccess;
    }

    //-----------------------------------------------------------------------------
    // Purpose: Update stats and achievements on Steam servers
    //-----------------------------------------------------------------------------
    private void UnlockAchievement(Achievement_t achievement)
    {
        // Marking it locally first keeps the loop in OnChangeSomething from unlocking it again on
        // later calls.
        achievement.m_bAchieved = true;

        // mark it down
        SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());

        // Store stats end of frame
        m_bStoreStats = true;
    }

    //-----------------------------------------------------------------------------
    // Purpose: We have stats data from Steam. It is authoritative, so update
    //			our data with those results now.
    //-----------------------------------------------------------------------------
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        // Reached only through callbacks registered in OnEnable, or through the reload triggered
        // in OnUserStatsStored.
        if (!SteamManager.Initialized)
        {
            return;
        }
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // On success, records the player's Steam ID; on failure, GameManager.playerID is set
            // to 0.
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                UnityEngine.Debug.Log("Received stats and achievements from Steam\n");

                GameManager.playerID = (ulong)SteamUser.GetSteamID();
                m_bStatsValid = true;

                // load achievements
                foreach (Achievement_t ach in m_Achievements)
                {
                    // Writes Steam's unlocked state straight into the entry's m_bAchieved through
                    // the out argument, replacing the local value.
                    bool ret = SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
                    if (ret)
                    {
                        // Replaces the placeholder names with Steam's "name" and "desc" display
                        // attributes.
                        ach.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
                        ach.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
                    }
                }
            }
            else
            {
                UnityEngine.Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
                GameManager.playerID = 0; // steam id
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: Our stats data was stored!
    //-----------------------------------------------------------------------------
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // A successful store needs no further action here.
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                UnityEngine.Debug.Log("StoreStats - some failed to validate");
                // Fake up a callback here so that we re-load the values.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                // The fake callback carries an OK result and this game's ID, so it passes both
                // checks in OnUserStatsReceived and reloads every achievement flag.
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)m_GameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                // Failures are shown to the player only in the "Ranking" scene; in every other
                // scene they are just logged.
                if (UnityEngine.Application.loadedLevelName == "Ranking")
                {
                    UnityEngine.Object.FindObjectOfType<RankingTable>().WarningPanel.SetActive(true);
                    // Drops the first nine characters of the EResult name, which removes the
                    // "k_EResult" prefix. For example, k_EResultTimeout is shown as "Timeout".
                    UnityEngine.Object.FindObjectOfType<RankingTable>().messageText.text = pCallback.m_eResult.ToString().Substring(9);
                }
                UnityEngine.Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: An achievement was stored
    //-----------------------------------------------------------------------------
    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // A maximum progress of 0 marks a full unlock. Any other value is a progress
            // notification carrying current and maximum counts.
            if (0 == pCallback.m_nMaxProgress)
            {
                UnityEngine.Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                UnityEngine.Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }


    //-----------------------------------------------------------------------------
    // Purpose: Display the user's stats and achievements
    //-----------------------------------------------------------------------------
    public void Render()
    {
        // Only reports an uninitialized Steam API; when Steam is running, it draws nothing.
        if (!SteamManager.Initialized)
        {
            GUILayout.Label("Steamworks not Initialized");
            return;
        }
    }

    public void OnDestroy()
    {
        // Shuts down the Steam API when this component is destroyed, ending Steam access for the
        // whole process.
        SteamAPI.Shutdown();
    }
}
