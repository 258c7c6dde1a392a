// Stand-in for the PS4 NP toolkit (Sony.NP) and its sample OnScreenLog: no PSN here, so the user is never signed in and ranking calls fail as not signed in.
using UnityEngine;

namespace Sony.NP
{
	public enum ErrorCode
	{
		NP_ERR_NOT_SIGNED_IN = 1,
	}

	public struct ResultCode
	{
		public ErrorCode lastError;
		public string className;
		public int lastErrorSCE;
	}

	public static class User
	{
		public static bool IsSignedInPSN => false;
	}

	public static class Ranking
	{
		public static bool RegisterScoreIsBusy() => false;

		public static ErrorCode RegisterScore(int boardID, ulong score, string comment) => ErrorCode.NP_ERR_NOT_SIGNED_IN;

		public static ErrorCode GetLastError(out ResultCode result)
		{
			result = new ResultCode { lastError = ErrorCode.NP_ERR_NOT_SIGNED_IN, className = "Ranking" };
			return result.lastError;
		}
	}
}

public static class OnScreenLog
{
	public static void Add(string msg) { Debug.Log(msg); }
}
