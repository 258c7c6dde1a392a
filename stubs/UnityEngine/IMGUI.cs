// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle) and the legacy GUIElement, GUIText, GUITexture and GUILayer; nothing is drawn.
namespace UnityEngine
{
	public class GUIStyle { }

	public class GUISkin : Object
	{
		public GUIStyle verticalSlider = new GUIStyle();
		public GUIStyle verticalSliderThumb = new GUIStyle();
	}

	public static class GUI
	{
		static GUISkin s_Skin;
		public static GUISkin skin
		{
			get { if (s_Skin == null) s_Skin = new GUISkin(); return s_Skin; }
			set { s_Skin = value; }
		}

		public static void Box(Rect position, string text) { }
		// No pointer drags an IMGUI slider here, so the value comes back unchanged.
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return value; }
	}

	public static class GUILayout
	{
		public static void Label(string text) { }
	}

	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect() { return new Rect(0f, 0f, 0f, 0f); }

		// True when the screen point lies inside the element's screen rectangle.
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// Unity's legacy layout: the position and scale are fractions of the screen, pixelInset adds pixels.
		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = Screen.width, h = Screen.height;
			return new Rect(w * (p.x - s.x * 0.5f) + pixelInset.x, h * (p.y - s.y * 0.5f) + pixelInset.y,
				w * s.x + pixelInset.width, h * s.y + pixelInset.height);
		}
	}

	public class GUILayer : Behaviour { }
}
