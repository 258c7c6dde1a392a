// Stand-in for the Unity engine: Screen (a 1920x1080 screen by default; SetResolution keeps the values).
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		static readonly int[,] modes = { { 640, 480 }, { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 1024 }, { 1366, 768 }, { 1600, 900 }, { 1680, 1050 }, { 1920, 1080 } };

		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;
		public static bool lockCursor { get; set; }

		public static Resolution[] resolutions
		{
			get
			{
				var r = new Resolution[modes.GetLength(0)];
				for (int i = 0; i < r.Length; i++) r[i] = new Resolution { width = modes[i, 0], height = modes[i, 1] };
				return r;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// Takes effect at once, while Unity applies a new resolution only when the current
			// frame ends.
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
