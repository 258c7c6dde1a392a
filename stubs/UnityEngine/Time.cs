// Stand-in for the Unity engine: Time, advanced by the frame loop (EngineHost.Step).
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeDouble;
		internal static float frameDelta;
		internal static bool inFixedUpdate;

		// Inside FixedUpdate deltaTime is the fixed step, as in Unity.
		public static float deltaTime => inFixedUpdate ? fixedDeltaTime : frameDelta;
		public static float time => (float)timeDouble;
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static void Reset()
		{
			timeDouble = 0; frameDelta = 0f; inFixedUpdate = false;
			frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
		}
	}
}
