/*
 * Drives the Steam leaderboard screen. It finds the "level" board, uploads the player's packed
 * score once, then downloads the global top 200, the player's own entry and the friends board in
 * turn. Each step is started from the previous call's callback. Most state is static, so the
 * callback chain, the paging methods and ShowStrana share the same entry arrays, page index and
 * download flags. Entries are drawn 20 rows at a time through RankingTable.OutputContent, with row
 * 20 reserved for the player's own entry. ShowLeaderBoard opens the screen as an additive scene;
 * Back closes it and runs the stored exit callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class SteamLeaderboards : MonoBehaviour
{
    /// <summary>
    /// Stores this instance in a static field so the static friends callback can reach the button
    /// references.
    /// </summary>
    void Awake()
    {
        steamLeaderboards = this;
    }

    /// <summary>
    /// Until the board is found, a new FindLeaderboard call is issued every frame. Once
    /// initialized, the upload runs only once per instance, guarded by uploaded.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
        if (SteamLeaderboards.s_initialized)
        {
            if (!uploaded)
            {
                // Packs two preferences into one int: Score times 10000 plus Param, with Param
                // defaulting to 1. Score 5423 and Param 12 give 54230012. Param must stay below
                // 10000 to keep its own digits, and a Score above 214748 pushes the product past
                // int.MaxValue.
                int score = Prefs.GetInt("Score", 0) * 10000 + Prefs.GetInt("Param", 1);
                SteamLeaderboards.UpdateScore(score);
                uploaded = true;
            }
        }
        else
        {
            SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard("level");
            SteamLeaderboards.m_findResult.Set(hSteamAPICall, new CallResult<LeaderboardFindResult_t>.APIDispatchDelegate(this.OnLeaderboardFindResult));
        }
    }

    /// <summary>
    /// Switches between the global and friends views and returns to the first page. The guard
    /// checks the board shown before the switch, not the one being switched to. After the redraw,
    /// Up is disabled and Down enabled because page 0 is the top.
    /// </summary>
    public void Friend()
    {
        if (friends && !friendsDownloaded || !friends && !globalDownloaded)
        {
            return;
        }
        strana = 0;
        friends = !friends;
        if (friends)
        {
            button.UpdateName("ranking1");
        }
        else
        {
            button.UpdateName("ranking0");
        }

        ShowStrana();
        upButton.interactable = false;
        downButton.interactable = true;

    }

    /// <summary>
    /// Moves one page toward the top while one remains above, re-enabling Down; Up disables itself
    /// once page 0 is reached.
    /// </summary>
    public void Up()
    {
        if (friends && !friendsDownloaded || !friends && !globalDownloaded)
        {
            return;
        }
        if (strana > 0)
        {
            strana--;
            ShowStrana();
            if (!downButton.interactable)
            {
                downButton.interactable = true;
            }
        }
        if (strana < 1)
        {
            upButton.interactable = false;
        }

    }

    /// <summary>
    /// Pages run from 0 to 9, ten pages of 20 covering the 200 array slots; Down stops at 9 and
    /// disables itself there.
    /// </summary>
    public void Down()
    {
        if (friends && !friendsDownloaded || !friends && !globalDownloaded)
        {
            return;
        }
        if (strana < 9)
        {
            strana++;
            ShowStrana();
            if (!upButton.interactable)
            {
                upButton.interactable = true;
            }
        }
        if (strana > 8)
        {
            downButton.interactable = false;
        }
    }

    /// <summary>
    /// Unloads the scene added by ShowLeaderBoard, then runs the callback stored there, if one was
    /// given.
    /// </summary>
    public void Back()
    {
        Application.UnloadLevel("Ranking");
        if (SteamLeaderboards.onExit != null)
        {
            SteamLeaderboards.onExit();
        }
    }

    /// <summary>
    /// Up is left disabled because the view starts on page 0.
    /// </summary>
    private void InteractableOn()
    {
        downButton.interactable = true;
        friendButton.interactable = true;
        backButton.interactable = true;
    }

    public static void ShowLeaderBoard(SteamLeaderboards.OnExit onExitRet)
    {
        SteamLeaderboards.onExit = onExitRet;
        Application.LoadLevelAdditive("Ranking");
    }

    /// <summary>
    /// Draws the 20 rows of the current page, sending slot i to table row i % 20. A slot whose user
    /// ID prints as "0" was never filled, so it is drawn blank with only its position. Friends rows
    /// use position i + 1 as rank; global rows use the rank Steam returned. Scores are unpacked
    /// with the packing from Update: 54230012 shows 5, then 5423 % 1000 / 10 = 42.3%, then 12.
    /// </summary>
    public static void ShowStrana()
    {
        if (SteamLeaderboards.friends)
        {
            for (int i = SteamLeaderboards.strana * 20; i < (SteamLeaderboards.strana + 1) * 20; i++)
            {
                if (SteamLeaderboards.m_friendLeaderboardEntries[i].m_steamIDUser.ToString() != "0")
                {
                    RankingTable.OutputContent((i + 1).ToString(), Steamworks.SteamFriends.GetFriendPersonaName(SteamLeaderboards.m_friendLeaderboardEntries[i].m_steamIDUser).ToString(), (SteamLeaderboards.m_friendLeaderboardEntries[i].m_nScore / 10000 / 1000).ToString(), (SteamLeaderboards.m_friendLeaderboardEntries[i].m_nScore / 10000 % 1000f / 10f).ToString() + "%", (SteamLeaderboards.m_friendLeaderboardEntries[i].m_nScore % 10000).ToString(), i % 20);
                }
                else
                {
                    RankingTable.OutputContent((i + 1).ToString(), string.Empty, string.Empty, string.Empty, string.Empty, i % 20);
                }
            }
        }
        else
        {
            for (int i = SteamLeaderboards.strana * 20; i < (SteamLeaderboards.strana + 1) * 20; i++)
            {
                if (SteamLeaderboards.m_leaderboardEntries[i].m_steamIDUser.ToString() != "0")
                {
                    RankingTable.OutputContent(SteamLeaderboards.m_leaderboardEntries[i].m_nGlobalRank.ToString(), Steamworks.SteamFriends.GetFriendPersonaName(SteamLeaderboards.m_leaderboardEntries[i].m_steamIDUser).ToString(), (SteamLeaderboards.m_leaderboardEntries[i].m_nScore / 10000 / 1000).ToString(), (SteamLeaderboards.m_leaderboardEntries[i].m_nScore / 10000 % 1000f / 10f).ToString() + "%", (SteamLeaderboards.m_leaderboardEntries[i].m_nScore % 10000).ToString(), i % 20);
                }
                else
                {
                    RankingTable.OutputContent((i + 1).ToString(), string.Empty, string.Empty, string.Empty, string.Empty, i % 20);
                }
            }
        }
    }

    /// <summary>
    /// Steam keeps the better of the stored and uploaded scores. Completion continues in
    /// OnLeaderboardUploadResult, which starts the download chain.
    /// </summary>
    public static void UpdateScore(int score)
    {
        if (!SteamLeaderboards.s_initialized)
        {
            Debug.Log("Can't upload to the leaderboard because isn't loadded yet");
            return;
        }
        Debug.Log("uploading score(" + score / 10000 + ") to steam leaderboard(level) a toto su dni : " + score % 10000);
        SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(SteamLeaderboards.s_currentLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);
        SteamLeaderboards.m_uploadResult.Set(hSteamAPICall, new CallResult<LeaderboardScoreUploaded_t>.APIDispatchDelegate(OnLeaderboardUploadResult));
    }

    public static void DownloadScore()
    {
        if (!SteamLeaderboards.s_initialized)
        {
            Debug.Log("Can't upload to the leaderboard because isn't loadded yet");
            return;
        }
        Debug.Log("downloading score to steam leaderboard(level)");
        // Asks for global ranks 1 to 200, matching the size of m_leaderboardEntries.
        SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(SteamLeaderboards.s_currentLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 200);
        SteamLeaderboards.m_downloadResult.Set(hSteamAPICall, new CallResult<LeaderboardScoresDownloaded_t>.APIDispatchDelegate(OnLeaderboardDownloadResult));
    }

    public static void DownloadFriendScore()
    {
        if (!SteamLeaderboards.s_initialized)
        {
            Debug.Log("Can't upload to the leaderboard because isn't loadded yet");
            return;
        }
        Debug.Log("downloading score to steam leaderboard(level)");
        SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(SteamLeaderboards.s_currentLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 1, 200);
        SteamLeaderboards.m_downloadResult.Set(hSteamAPICall, new CallResult<LeaderboardScoresDownloaded_t>.APIDispatchDelegate(OnLeaderboardDownloadFriendResult));
    }

    public static void DownloadMyScore()
    {
        if (!SteamLeaderboards.s_initialized)
        {
            Debug.Log("Can't upload to the leaderboard because isn't loadded yet");
            return;
        }
        Debug.Log("downloading score to steam leaderboard(level)");
        // A range of 0 to 0 around the user asks for only the user's own entry.
        SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(SteamLeaderboards.s_currentLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 0, 0);
        SteamLeaderboards.m_downloadResult.Set(hSteamAPICall, new CallResult<LeaderboardScoresDownloaded_t>.APIDispatchDelegate(OnLeaderboardDownloadMyResult));
    }

    /// <summary>
    /// s_initialized is set only when the call succeeded and the board was found, so Update keeps
    /// retrying the lookup otherwise.
    /// </summary>
    private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool failure)
    {
        Debug.Log("STEAM LEADERBOARDS: Found - " + pCallback.m_bLeaderboardFound + " leaderboardID - " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard);
        if (failure || pCallback.m_bLeaderboardFound == 0)
        {
            return;
        }
        SteamLeaderboards.s_currentLeaderboard = pCallback.m_hSteamLeaderboard;
        SteamLeaderboards.s_initialized = true;
    }

    /// <summary>
    /// Starts the global download whatever the upload outcome, so the table still fills after a
    /// failed upload.
    /// </summary>
    private static void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure)
    {
        Debug.Log("STEAM LEADERBOARDS: failure - " + failure + " Completed - " + pCallback.m_bSuccess + " NewScore: " + pCallback.m_nGlobalRankNew + " Score " + pCallback.m_nScore + " HasChanged - " + pCallback.m_bScoreChanged);
        SteamLeaderboards.DownloadScore();
    }

    /// <summary>
    /// Copies each returned entry into the slot with the same index. The own-entry download follows
    /// whether or not this one failed.
    /// </summary>
    private static void OnLeaderboardDownloadResult(LeaderboardScoresDownloaded_t pCallback, bool failure)
    {
        Debug.Log("Downloaded STEAM LEADERBOARDS: failure - " + failure + " EntryCount - " + pCallback.m_cEntryCount + " Leaderboard: " + pCallback.m_hSteamLeaderboard + " LeaderboardEntries " + pCallback.m_hSteamLeaderboardEntries);
        if (!failure)
        {
            for (int i = 0; i < (int)pCallback.m_cEntryCount; i++)
            {
                SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out SteamLeaderboards.m_leaderboardEntries[i], null, 0);
            }
            SteamLeaderboards.ShowStrana();
        }
        SteamLeaderboards.DownloadMyScore();
    }

    private static void OnLeaderboardDownloadFriendResult(LeaderboardScoresDownloaded_t pCallback, bool failure)
    {
        Debug.Log("Downloaded STEAM LEADERBOARDS: failure - " + failure + " EntryCount - " + pCallback.m_cEntryCount + " Leaderboard: " + pCallback.m_hSteamLeaderboard + " LeaderboardEntries " + pCallback.m_hSteamLeaderboardEntries);
        if (!failure)
        {
            for (int i = 0; i < (int)pCallback.m_cEntryCount; i++)
            {
                SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out SteamLeaderboards.m_friendLeaderboardEntries[i], null, 0);
            }
        }
        // Buttons become usable once the friends download has completed, even with no entries.
        SteamLeaderboards.steamLeaderboards.InteractableOn();
        SteamLeaderboards.friendsDownloaded = true;
    }

    /// <summary>
    /// On failure, slot 0 keeps what it held before, and that is still drawn into row 20.
    /// </summary>
    private static void OnLeaderboardDownloadMyResult(LeaderboardScoresDownloaded_t pCallback, bool failure)
    {
        if (!failure)
        {
            SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, 0, out SteamLeaderboards.m_myLeaderboardEntries[0], null, 0);
        }
        RankingTable.OutputContent(m_myLeaderboardEntries[0].m_nGlobalRank.ToString(), Steamworks.SteamFriends.GetFriendPersonaName(SteamLeaderboards.m_myLeaderboardEntries[0].m_steamIDUser).ToString(), (SteamLeaderboards.m_myLeaderboardEntries[0].m_nScore / 10000 / 1000).ToString(), (SteamLeaderboards.m_myLeaderboardEntries[0].m_nScore / 10000 % 1000f / 10f).ToString() + "%", (SteamLeaderboards.m_myLeaderboardEntries[0].m_nScore % 10000).ToString(), 20);
        SteamLeaderboards.globalDownloaded = true;
        // The friends download starts only after this point.
        SteamLeaderboards.DownloadFriendScore();
    }

    /// <summary>
    /// 200 slots, ten pages of 20 rows, matching the requested range of ranks.
    /// </summary>
    private static LeaderboardEntry_t[] m_leaderboardEntries = new LeaderboardEntry_t[200];

    private static LeaderboardEntry_t[] m_friendLeaderboardEntries = new LeaderboardEntry_t[200];

    private static LeaderboardEntry_t[] m_myLeaderboardEntries = new LeaderboardEntry_t[1];

    /// <summary>
    /// Current page, 0 to 9, shared by Up, Down, Friend and ShowStrana.
    /// </summary>
    private static int strana = 0;

    /// <summary>
    /// True while the friends board is shown; as a static, it keeps its value across openings of
    /// the screen.
    /// </summary>
    private static bool friends = false;

    /// <summary>
    /// Set true by the friends callback; while the friends view is shown, the paging methods do
    /// nothing until it is true.
    /// </summary>
    private static bool friendsDownloaded = false;

    /// <summary>
    /// Set true once the own-entry callback has run; it gates paging in the global view.
    /// </summary>
    private static bool globalDownloaded = false;

    private static bool s_initialized;

    private static SteamLeaderboard_t s_currentLeaderboard;

    private static CallResult<LeaderboardFindResult_t> m_findResult = new CallResult<LeaderboardFindResult_t>(null);

    private static CallResult<LeaderboardScoreUploaded_t> m_uploadResult = new CallResult<LeaderboardScoreUploaded_t>(null);

    /// <summary>
    /// One CallResult serves all three downloads, which the chain starts only one at a time, each
    /// from the previous callback.
    /// </summary>
    private static CallResult<LeaderboardScoresDownloaded_t> m_downloadResult = new CallResult<LeaderboardScoresDownloaded_t>(null);

    private static SteamLeaderboards steamLeaderboards;

    private const string s_leaderboardName = "level";

    private const ELeaderboardUploadScoreMethod s_leaderboardMethod = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;

    private static int m_nLeaderboardEntries;

    /// <summary>
    /// Per-instance flag limiting the upload in Update to a single call.
    /// </summary>
    private bool uploaded;

    public ButonLanguage button;

    public Button upButton;

    public Button downButton;

    public Button friendButton;

    public Button backButton;

    /// <summary>
    /// Set by ShowLeaderBoard and run by Back after the scene unloads.
    /// </summary>
    private static SteamLeaderboards.OnExit onExit;

    public delegate void OnExit();
}
