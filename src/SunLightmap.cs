using UnityEngine;

/// <summary>
/// Sunlight of every map cell, 0 to 15, kept beside the map. MapLightComputer and
/// SunLightComputer fill it; LightComputerUtils reads it.
/// </summary>
public class SunLightmap : MonoBehaviour {
	public static SunLightmap instance;

	public CommonLightmap lightmap = new CommonLightmap();

	void Awake() {
		instance = this;
	}
}
