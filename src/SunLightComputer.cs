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
	/// The block at pos has been taken away: light comes into the cell again.
	/// </summary>
	public static void RemoveBlock(SunLightmap lightmap, Map map, Vector3i pos) {
		LightComputerUtils.Recompute(map, lightmap.lightmap, pos, true, 0);
	}

	/// <summary>
	/// A block has been put at pos: what it shades goes darker.
	/// </summary>
	public static void AddBlock(SunLightmap lightmap, Map map, Vector3i pos) {
		LightComputerUtils.Recompute(map, lightmap.lightmap, pos, true, 0);
	}
}
