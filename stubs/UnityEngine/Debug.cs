// Stand-in for the Unity engine: Debug (the log goes to the console; drawing is plain).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		// Exceptions from game code that the frame loop caught; EngineHost.errors keeps them for the host and tests.
		public static void LogException(Exception exception)
		{
			if (EngineHost.errors.Count >= 1000) EngineHost.errors.RemoveAt(0);
			EngineHost.errors.Add(exception);
			Console.Error.WriteLine("Exception: " + exception);
		}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
