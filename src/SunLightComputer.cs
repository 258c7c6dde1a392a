/// <summary>
/// Sunlight: rays cast down the columns, and updates when a cell changes.
/// </summary>
public static class SunLightComputer {
	/// <summary>
	/// Full sunlight from the top of the map down the column, until a cell that does not let it
	/// pass straight (LightComputerUtils.IsClear).
	/// </summary>
	public static void ComputeRayAtPosition(SunLightmap lightmap, Map map, int x, int z) {
		for (int y = ChunkGrid.HEIGHT * Chunk.SIZE - 1; y >= 0; y--) {
			Vector3i pos = new Vector3i(x, y, z);
			if (!LightComputerUtils.IsClear(map.GetBlock(pos))) break;
			LightComputerUtils.SetLight(lightmap.lightmap, pos, LightComputerUtils.MAX_LIGHT);
		}
	}

	/// <summary>
	/// The cell at pos has changed (a block taken away or put there): its light and what it
	/// shades are worked out again.
	/// </summary>
	public static void RemoveBlock(SunLightmap lightmap, Map map, Vector3i pos) {
		LightComputerUtils.Recompute(map, lightmap.lightmap, pos, true, 0);
	}
}
