/*
 * Holds game-wide static state: player and save slot, mode flags, language, and the island grid
 * that turns the current island position into an ID. SetLanguage picks a LANGUAGE from the system
 * language and stores it through Prefs.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static ulong playerID;
    public static string slot = "999";

    public static bool prechod = false;
    public static string dir = string.Empty;

    public static bool debug = false;
    public static bool debug2 = false;
    public static bool demo = false;

    /// <summary>
    /// Evaluated once when the class initializes, from demo's initial false, so it is 5; later
    /// changes to demo do not update it.
    /// </summary>
    public static int povolenaVzdialenostOdStredu = demo ? 2 : 5;
    
    public static LANGUAGE language;
    
    public static bool survival;
    public static bool mpl;
    public static int mpmode;
    public class MPmode : MultiplayerModes { }


    public static Vector2i islandPos;

    public static Vector3 prechodPos;
    public static Vector3 prechodRot;

    /// <summary>
    /// 13 rows by 11 columns; GetIslandID uses islandPos.x as the row and islandPos.y as the
    /// column, and several entries match Islands values.
    /// </summary>
    public static int[,] sector = new int[,]{{52,42 , 52,  52 , 52, 52, 52, 43 , 52, 52, 44},
                                              {52, 18 , 19,  51 , 51, 20, 51, 51 , 51, 51, 45},
                                              {52, 22 , 23,  50 , 50, 50, 24, 25 , 50, 51, 52},
                                              {52, 51 , 26,  6 , 0 , 0,  0 , 15 , 50, 51, 52},
                                              {52, 51 , 50,  7 , 8 , 9,  0 , 0  , 50, 27, 52},
                                              {46, 28 , 50,  0 , 10, 11, 12, 0  , 29, 51, 52},
                                              {52, 51 , 50,  0 , 0 , 16, 13, 0  , 30, 51, 52},
                                              {52, 51 , 31,  17, 0 , 14, 0 , 0  , 32, 33, 52},
                                              {52, 51 , 34,  50 , 39, 40, 41, 50 , 50, 35, 52},
                                              {52, 36 , 37,  51 , 51, 51, 51, 38 , 51, 51, 52},
                                              {47, 52 , 52,  52 , 52, 49, 52, 52 , 52, 52, 48},
                                              {60, 61 , 62,  63 , 64, 65, 66, 67 , 68, 69, 0},
                                              {70, 71 , 72,  73 , 74, 75, 76, 77 , 78, 79, 0}};
    
    /// <summary>
    /// Saved to Prefs as its int value, so reordering members changes what stored values mean.
    /// </summary>
    public enum LANGUAGE
    {ANG, JP, DE, SK, RV, RU, SP, CNS, CNT}

    //list of islands
    public enum Islands
    {
        None = 0,
        StartIsland = 11,
        AztekCityIsland = 44,
        K2 = 45,
        GorilaXavierIsland = 43,
        BunnyCrabGiantCrabIsland = 47,
        ScorpionBossIsland = 28,
        MonkeyCellParrotIsland = 24,
        MonkeyParrotIsland = 20,
        CanibalBossKomodoDragonIsland = 49,
        SpiderBossCaveIsland = 6,
        VillagerIsland = 8,
        Kraken = 48,
        Korytnacky = 19,
    }

    /// <summary>
    /// Example: islandPos (5, 5) reads row 5, column 5, which holds 11, StartIsland. x must be 0 to
    /// 12 and y 0 to 10, or the array index throws.
    /// </summary>
    public static int GetIslandID()
    {
        return sector[islandPos.x, islandPos.y];
    }

    public static void SetLanguage(SystemLanguage _language)
    {
        print("System language: " + _language);

        // Chinese and ChineseSimplified both map to CNS; every unlisted system language falls back
        // to ANG, so RV is never set here.
        switch (_language)
        {
            case SystemLanguage.Japanese:
                language = LANGUAGE.JP;
                break;
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
                language = LANGUAGE.CNS;
                break;
            case SystemLanguage.ChineseTraditional:
                language = LANGUAGE.CNT;
                break;
            case SystemLanguage.German:
                language = LANGUAGE.DE;
                break;
            case SystemLanguage.Russian:
                language = LANGUAGE.RU;
                break;
            case SystemLanguage.Spanish:
                language = LANGUAGE.SP;
                break;
            case SystemLanguage.Slovak:
                language = LANGUAGE.SK;
                break;
            default:
                language = LANGUAGE.ANG;
                break;
        }

        Prefs.SetInt("Language", (int) language);
    }
}
