using UnityEngine;

/// <summary>
/// Light of glowing blocks and lamps for every map cell, 0 to 15. GlowLightComputer fills it.
/// </summary>
public class GlowLightmap : MonoBehaviour {
	public static GlowLightmap instance;

	public CommonLightmap lightmap = new CommonLightmap();

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// 0 outside the map.
	/// </summary>
	public int GetLight(Vector3i pos) {
		return Mathf.Max(0, LightComputerUtils.GetLight(lightmap, pos));
	}
}
