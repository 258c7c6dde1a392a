// Stand-in for the Unity engine: QualitySettings (values kept as set).
namespace UnityEngine
{
	public enum ShadowResolution { Low = 0, Medium = 1, High = 2, VeryHigh = 3 }

	public static class QualitySettings
	{
		public static int masterTextureLimit { get; set; }
		public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.Medium;
		public static float shadowDistance { get; set; } = 150f;
		public static int vSyncCount { get; set; } = 1;
	}
}
