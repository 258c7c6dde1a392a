using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sunlight for the whole map, or for the map as it is loaded chunk column by chunk column.
/// </summary>
public static class MapLightComputer {
	/// <summary>
	/// Clears the sunlight and computes it again for every column of the map.
	/// </summary>
	public static void ComputeSunLight(SunLightmap lightmap, Map map) {
		lightmap.lightmap.Clear();
		for (int x = 0; x < Map.size; x++)
			for (int z = 0; z < Map.size; z++)
				SunLightComputer.ComputeRayAtPosition(lightmap, map, x, z);
		List<Vector3i> list = new List<Vector3i>();
		for (int x = 0; x < Map.size; x += Chunk.SIZE)
			for (int z = 0; z < Map.size; z += Chunk.SIZE)
				ComputeSunLightLite2(lightmap, map, new Vector3i(x, 0, z), list);
		LightComputerUtils.ScatterLight(map, lightmap, list);
	}

	/// <summary>
	/// After the rays of the 16 x 16 columns at chunkCorner (and of their neighbours) are cast,
	/// adds to list the sunlit cells that can light a cell beside or below them: those at the
	/// height of a neighbouring column's shade, and the lowest lit cell when it stands on a cell
	/// light goes into.
	/// </summary>
	public static void ComputeSunLightLite2(SunLightmap lightmap, Map map, Vector3i chunkCorner, List<Vector3i> list) {
		int[,] bottoms = new int[Chunk.SIZE + 2, Chunk.SIZE + 2];
		for (int i = 0; i < Chunk.SIZE + 2; i++)
			for (int j = 0; j < Chunk.SIZE + 2; j++)
				bottoms[i, j] = RayBottom(lightmap, chunkCorner.x + i - 1, chunkCorner.z + j - 1);
		for (int i = 1; i <= Chunk.SIZE; i++) {
			for (int j = 1; j <= Chunk.SIZE; j++) {
				int x = chunkCorner.x + i - 1, z = chunkCorner.z + j - 1;
				int bottom = bottoms[i, j];
				int shade = Mathf.Max(Mathf.Max(bottoms[i + 1, j], bottoms[i - 1, j]), Mathf.Max(bottoms[i, j + 1], bottoms[i, j - 1]));
				for (int y = bottom; y < shade; y++) list.Add(new Vector3i(x, y, z));
				if (shade <= bottom && bottom > 0 && LightComputerUtils.IsTransparent(map.GetBlock(x, bottom - 1, z)))
					list.Add(new Vector3i(x, bottom, z));
			}
		}
	}

	/// <summary>
	/// The lowest height the column's sun ray reaches; 0 beside the map, where nothing shades.
	/// </summary>
	static int RayBottom(SunLightmap lightmap, int x, int z) {
		if (x < 0 || z < 0 || x >= Map.size || z >= Map.size) return 0;
		int y = ChunkGrid.HEIGHT * Chunk.SIZE - 1;
		while (y >= 0 && LightComputerUtils.GetLight(lightmap.lightmap, new Vector3i(x, y, z)) == LightComputerUtils.MAX_LIGHT) y--;
		return y + 1;
	}
}
