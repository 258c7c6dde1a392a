// Stand-in for Steamworks.NET (the Steam service): a local Steam with one logged-on user. It keeps the stats, achievements
// and leaderboard scores that the game stores (in a file under Application.persistentDataPath), answers from them, and
// raises callbacks and call results on a later frame. It answers no ownership, DLC or licence question.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Steamworks
{
	public enum EResult { k_EResultOK = 1, k_EResultInvalidParam = 8 }
	public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest = 1 }
	public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal, k_ELeaderboardDataRequestGlobalAroundUser, k_ELeaderboardDataRequestFriends }

	public struct AppId_t
	{
		public uint m_AppId;
		public AppId_t(uint value) { m_AppId = value; }
	}

	public struct CGameID
	{
		public ulong m_GameID;
		public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId; }
		public static explicit operator ulong(CGameID id) => id.m_GameID;
	}

	public struct CSteamID
	{
		public ulong m_SteamID;
		public CSteamID(ulong id) { m_SteamID = id; }
		public static explicit operator ulong(CSteamID id) => id.m_SteamID;
		public override string ToString() => m_SteamID.ToString();
	}

	public struct SteamAPICall_t { public ulong m_SteamAPICall; }

	public struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;
		public override string ToString() => m_SteamLeaderboard.ToString();
	}

	public struct SteamLeaderboardEntries_t
	{
		public ulong m_SteamLeaderboardEntries;
		public override string ToString() => m_SteamLeaderboardEntries.ToString();
	}

	public struct UserStatsReceived_t { public ulong m_nGameID; public EResult m_eResult; }
	public struct UserStatsStored_t { public ulong m_nGameID; public EResult m_eResult; }
	public struct UserAchievementStored_t { public ulong m_nGameID; public string m_rgchAchievementName; public uint m_nCurProgress, m_nMaxProgress; }
	public struct LeaderboardFindResult_t { public SteamLeaderboard_t m_hSteamLeaderboard; public byte m_bLeaderboardFound; }
	public struct LeaderboardScoreUploaded_t { public bool m_bSuccess; public int m_nScore; public bool m_bScoreChanged; public int m_nGlobalRankNew; }
	public struct LeaderboardScoresDownloaded_t { public SteamLeaderboard_t m_hSteamLeaderboard; public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries; public int m_cEntryCount; }
	public struct LeaderboardEntry_t { public CSteamID m_steamIDUser; public int m_nGlobalRank; public int m_nScore; }

	interface IDispatch { void Dispatch(ulong call, object result); }

	/// <summary>A handler for a broadcast result of type T, registered until its owner is destroyed.</summary>
	public sealed class Callback<T> : IDispatch where T : struct
	{
		public delegate void DispatchDelegate(T param);
		readonly DispatchDelegate func;

		Callback(DispatchDelegate func) { this.func = func; }

		public static Callback<T> Create(DispatchDelegate func)
		{
			Callback<T> c = new Callback<T>(func);
			LocalSteam.Current.Register(c);
			return c;
		}

		void IDispatch.Dispatch(ulong call, object result)
		{
			if (call == 0 && result is T t && !LocalSteam.Dead(func)) func(t);
		}
	}

	/// <summary>Waits for the result of one API call; Set replaces the call waited for.</summary>
	public sealed class CallResult<T> : IDispatch where T : struct
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);
		APIDispatchDelegate func;
		ulong call;

		public CallResult(APIDispatchDelegate func = null) { this.func = func; }

		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null) this.func = func;
			call = hAPICall.m_SteamAPICall;
			LocalSteam.Current.Register(this);
		}

		void IDispatch.Dispatch(ulong call, object result)
		{
			if (call == 0 || call != this.call || !(result is T t)) return;
			this.call = 0;
			if (func != null && !LocalSteam.Dead(func)) func(t, false);
		}
	}

	public static class SteamAPI
	{
		/// <summary>Nothing to close: the stand-in writes its file at each store.</summary>
		public static void Shutdown() { }
	}

	public static class SteamUtils
	{
		/// <summary>The stand-in has no app id: 0.</summary>
		public static AppId_t GetAppID() => new AppId_t(0);
	}

	public static class SteamUser
	{
		public static bool BLoggedOn() => true;
		public static CSteamID GetSteamID() => new CSteamID(LocalSteam.UserID);
	}

	public static class SteamFriends
	{
		/// <summary>The local user's name; nobody else is known.</summary>
		public static string GetFriendPersonaName(CSteamID steamIDFriend) => steamIDFriend.m_SteamID == LocalSteam.UserID ? Environment.UserName : string.Empty;
	}

	public static class SteamUserStats
	{
		static LocalSteam S => LocalSteam.Current;

		/// <summary>UserStatsReceived_t follows on a later frame.</summary>
		public static bool RequestCurrentStats()
		{
			S.Post(0, new UserStatsReceived_t { m_nGameID = LocalSteam.GameID, m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool SetStat(string pchName, int nData) { S.stats[pchName] = nData; return true; }
		public static bool SetStat(string pchName, float fData) { S.stats[pchName] = fData; return true; }

		public static bool SetAchievement(string pchName)
		{
			if (S.achievements.Add(pchName)) S.unstored.Add(pchName);
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = S.achievements.Contains(pchName);
			return true;
		}

		/// <summary>The stand-in has no achievement definitions, so no display strings.</summary>
		public static string GetAchievementDisplayAttribute(string pchName, string pchKey) => string.Empty;

		/// <summary>Writes the file; UserStatsStored_t and a UserAchievementStored_t for each newly set achievement follow on a later frame.</summary>
		public static bool StoreStats()
		{
			LocalSteam s = S;
			s.Save();
			s.Post(0, new UserStatsStored_t { m_nGameID = LocalSteam.GameID, m_eResult = EResult.k_EResultOK });
			foreach (string name in s.unstored)
				s.Post(0, new UserAchievementStored_t { m_nGameID = LocalSteam.GameID, m_rgchAchievementName = name });
			s.unstored.Clear();
			return true;
		}

		/// <summary>Every board exists; the handle is its number.</summary>
		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			LocalSteam s = S;
			int i = s.boards.IndexOf(pchLeaderboardName);
			if (i < 0) { s.boards.Add(pchLeaderboardName); i = s.boards.Count - 1; }
			return s.Post(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t { m_SteamLeaderboard = (ulong)i + 1 }, m_bLeaderboardFound = 1 });
		}

		/// <summary>Keeps the user's best score (the only method the game uses); an unknown board gives no call.</summary>
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			LocalSteam s = S;
			string board = s.Board(hSteamLeaderboard);
			if (board == null) return default;
			bool changed = !s.scores.TryGetValue(board, out int best) || nScore > best;
			if (changed) { s.scores[board] = nScore; s.Save(); }
			return s.Post(new LeaderboardScoreUploaded_t { m_bSuccess = true, m_nScore = nScore, m_bScoreChanged = changed, m_nGlobalRankNew = 1 });
		}

		/// <summary>The board has at most one entry, the user's, at rank 1; it is in a range that holds rank 1 (global), the user (around user), or always (friends).</summary>
		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			LocalSteam s = S;
			string board = s.Board(hSteamLeaderboard);
			if (board == null) return default;
			List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();
			bool inRange = eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends
				|| (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal ? nRangeStart <= 1 && 1 <= nRangeEnd : nRangeStart <= 0 && 0 <= nRangeEnd);
			if (inRange && s.scores.TryGetValue(board, out int score))
				entries.Add(new LeaderboardEntry_t { m_steamIDUser = new CSteamID(LocalSteam.UserID), m_nGlobalRank = 1, m_nScore = score });
			s.downloads.Add(entries.ToArray());
			return s.Post(new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = hSteamLeaderboard,
				m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t { m_SteamLeaderboardEntries = (ulong)s.downloads.Count }, m_cEntryCount = entries.Count });
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			pLeaderboardEntry = default;
			ulong h = hSteamLeaderboardEntries.m_SteamLeaderboardEntries;
			List<LeaderboardEntry_t[]> d = S.downloads;
			if (h == 0 || h > (ulong)d.Count || index < 0 || index >= d[(int)h - 1].Length) return false;
			pLeaderboardEntry = d[(int)h - 1][index];
			return true;
		}
	}

	/// <summary>The state of the local Steam; it lives on the hidden SteamManager object, so EngineHost.Reset clears it.</summary>
	internal sealed class LocalSteam
	{
		internal const ulong UserID = 76561197960265729; // a well-formed individual Steam id
		internal static ulong GameID => (ulong)new CGameID(SteamUtils.GetAppID());
		internal static LocalSteam Current => SteamManager.Instance.steam;

		internal readonly Dictionary<string, double> stats = new Dictionary<string, double>();
		internal readonly HashSet<string> achievements = new HashSet<string>();
		internal readonly List<string> unstored = new List<string>();
		internal readonly List<string> boards = new List<string>();
		internal readonly Dictionary<string, int> scores = new Dictionary<string, int>();
		internal readonly List<LeaderboardEntry_t[]> downloads = new List<LeaderboardEntry_t[]>();
		readonly List<IDispatch> handlers = new List<IDispatch>();
		readonly List<(ulong call, int frame, object result)> queue = new List<(ulong, int, object)>();
		ulong lastCall;

		static string FilePath => Path.Combine(Application.persistentDataPath, "SteamStandIn.txt");

		internal LocalSteam()
		{
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] f = line.Split('\t');
				if (f[0] == "stat" && f.Length == 3) stats[f[1]] = double.Parse(f[2], CultureInfo.InvariantCulture);
				else if (f[0] == "achievement" && f.Length == 2) achievements.Add(f[1]);
				else if (f[0] == "score" && f.Length == 3) { boards.Add(f[1]); scores[f[1]] = int.Parse(f[2], CultureInfo.InvariantCulture); }
			}
		}

		internal void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, double> s in stats) lines.Add("stat\t" + s.Key + "\t" + s.Value.ToString("R", CultureInfo.InvariantCulture));
			foreach (string a in achievements) lines.Add("achievement\t" + a);
			foreach (KeyValuePair<string, int> s in scores) lines.Add("score\t" + s.Key + "\t" + s.Value.ToString(CultureInfo.InvariantCulture));
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, lines);
		}

		internal string Board(SteamLeaderboard_t h) => h.m_SteamLeaderboard >= 1 && h.m_SteamLeaderboard <= (ulong)boards.Count ? boards[(int)h.m_SteamLeaderboard - 1] : null;

		internal void Register(IDispatch handler) { if (!handlers.Contains(handler)) handlers.Add(handler); }

		/// <summary>Queues a broadcast (call 0) or a call result for the first dispatch in a later frame.</summary>
		internal void Post(ulong call, object result) { queue.Add((call, Time.frameCount, result)); }

		internal SteamAPICall_t Post(object result)
		{
			Post(++lastCall, result);
			return new SteamAPICall_t { m_SteamAPICall = lastCall };
		}

		/// <summary>Delivers what was queued before this frame; what the handlers queue waits for the next.</summary>
		internal void Run()
		{
			int now = Time.frameCount;
			for (int i = 0; i < queue.Count;)
			{
				if (queue[i].frame >= now) { i++; continue; }
				(ulong call, int frame, object result) p = queue[i];
				queue.RemoveAt(i);
				foreach (IDispatch h in handlers.ToArray()) h.Dispatch(p.call, p.result);
			}
		}

		/// <summary>A handler whose component has been destroyed is not called.</summary>
		internal static bool Dead(Delegate d) => d.Target is UnityEngine.Object o && o == null;
	}
}
