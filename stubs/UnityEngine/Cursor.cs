// Stand-in for the Unity engine: Cursor (visibility kept as a value).
namespace UnityEngine
{
	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}
}
