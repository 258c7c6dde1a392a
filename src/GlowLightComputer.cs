using UnityEngine;

/// <summary>
/// Light of glowing blocks and lamps.
/// </summary>
public static class GlowLightComputer {
	/// <summary>
	/// The block at pos gives light: its glow, or full light for a lamp object without one.
	/// </summary>
	public static void AddBlock(GlowLightmap lightmap, Map map, Vector3i pos) {
		Block block = map.GetBlock(pos).block;
		int glow = block ? Mathf.Min(block.glow, LightComputerUtils.MAX_LIGHT) : 0;
		LightComputerUtils.Recompute(map, lightmap.lightmap, pos, false, glow > 0 ? glow : LightComputerUtils.MAX_LIGHT);
	}

	/// <summary>
	/// The cell at pos has changed: the light it gave is taken away, and it is lit again by its own
	/// glow, if any, and by its neighbours.
	/// </summary>
	public static void RemoveBlock(GlowLightmap lightmap, Map map, Vector3i pos) {
		Block block = map.GetBlock(pos).block;
		LightComputerUtils.Recompute(map, lightmap.lightmap, pos, false, block ? Mathf.Min(block.glow, LightComputerUtils.MAX_LIGHT) : 0);
	}
}
