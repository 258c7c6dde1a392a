using UnityEngine;

/// <summary>
/// Where a ray meets the shape of one map cell.
/// </summary>
public static class BlockIntersection {
	/// <summary>
	/// Given the distance at which the ray enters the cell, returns the hit distance, or 0 when the
	/// cell has nothing to hit (empty or fluid). Every block is taken as filling its cell.
	/// </summary>
	public static float BlockRayIntersection(DataBlock block, Vector3i pos, Ray ray, float distance) {
		if (block.IsEmpty() || block.IsFluid()) return 0f;
		// A ray that starts on the cell's face enters it at 0; report a hit just past the start.
		return Mathf.Max(distance, 0.0001f);
	}
}
