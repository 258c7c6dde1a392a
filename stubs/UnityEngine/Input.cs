// Stand-in for the Unity engine: Input, fed by the host (SetKey, SetAxis, SetMousePosition...). Down/Up last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; private set; }
		// The wheel is the "Mouse ScrollWheel" axis that the host sets (Unity's default sensitivity 0.1).
		public static Vector2 mouseScrollDelta => new Vector2(0f, GetAxis("Mouse ScrollWheel") / 0.1f);

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool anyKey => held.Count > 0;

		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;

		// Host side (not Unity): a change made between frames shows in the next frame that runs.
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed) { if (held.Add(key)) down.Add(key); }
			else if (held.Remove(key)) up.Add(key);
		}
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetMousePosition(Vector3 position) => mousePosition = position;

		// Called by the frame loop at the end of each frame.
		internal static void EndFrame() { down.Clear(); up.Clear(); }

		internal static void Clear()
		{
			held.Clear(); axes.Clear();
			EndFrame();
			mousePosition = Vector3.zero;
		}
	}
}
