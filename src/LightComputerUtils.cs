using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Light work shared by the sun and glow lightmaps. Light is 0 to 15 a cell and lives in cells
/// that let it through (empty, alpha, leaf and fluid cells). It spreads to the six neighbours and
/// loses 1 a step, except that full sunlight goes straight down without loss through empty and
/// alpha cells. Lightmap cells are indexed like the map: chunk slot as ChunkGrid, cell as Chunk.
/// </summary>
public static class LightComputerUtils {
	public const int MAX_LIGHT = 15;

	/// <summary>
	/// Cells from which sunlight is scattered after the rays are cast (shared by the map loader).
	/// </summary>
	public static List<Vector3i> scatterList = new List<Vector3i>();

	/// <summary>
	/// Chunks whose light was changed by a cell update; MapBuilder rebuilds them and empties this.
	/// </summary>
	public static readonly HashSet<ChunkPosition> changedChunks = new HashSet<ChunkPosition>();

	/// <summary>
	/// Sunlight in red and glow in green, each 0 to 1. Outside the lightmaps it is open sky.
	/// </summary>
	public static Color GetBlockLight(Vector3i pos) {
		int sun = SunLightmap.instance ? GetLight(SunLightmap.instance.lightmap, pos) : -1;
		int glow = GlowLightmap.instance ? GetLight(GlowLightmap.instance.lightmap, pos) : -1;
		return new Color((sun < 0 ? MAX_LIGHT : sun) / (float)MAX_LIGHT, Mathf.Max(glow, 0) / (float)MAX_LIGHT, 0f, 1f);
	}

	public static void ScatterLight(Map map, SunLightmap lightmap, List<Vector3i> list) {
		Scatter(map, lightmap.lightmap, list, true);
	}

	static bool Index(Vector3i pos, out int chunkIndex, out int localIndex) {
		chunkIndex = pos.x < 0 || pos.z < 0 || pos.x >= Map.size || pos.z >= Map.size ? -1 : ChunkGrid.GetIndex(pos.x >> 4, pos.y >> 4, pos.z >> 4);
		localIndex = Chunk.GetIndex(pos.x & 15, pos.y & 15, pos.z & 15);
		return chunkIndex >= 0;
	}

	/// <summary>
	/// -1 outside the map.
	/// </summary>
	public static int GetLight(CommonLightmap lightmap, Vector3i pos) {
		int chunkIndex, localIndex;
		return Index(pos, out chunkIndex, out localIndex) ? lightmap.GetLight(chunkIndex, localIndex) : -1;
	}

	/// <summary>
	/// False outside the map, where nothing is kept.
	/// </summary>
	public static bool SetLight(CommonLightmap lightmap, Vector3i pos, int light) {
		int chunkIndex, localIndex;
		if (!Index(pos, out chunkIndex, out localIndex)) return false;
		lightmap.SetLight(light, chunkIndex, localIndex);
		return true;
	}

	public static bool IsTransparent(DataBlock block) {
		return block.IsAlpha() || block.IsLeaf() || block.IsFluid();
	}

	/// <summary>
	/// Full sunlight passes these cells straight down; leaves and water take their toll.
	/// </summary>
	public static bool IsClear(DataBlock block) {
		return block.IsAlpha() && !block.IsLeaf() && !block.IsFluid();
	}

	/// <summary>
	/// The light a cell gets from a neighbour with the given light, dir pointing from the
	/// neighbour to the cell.
	/// </summary>
	static int Spread(int light, Vector3i dir, DataBlock to, bool sun) {
		return sun && light == MAX_LIGHT && dir == Vector3i.down && IsClear(to) ? MAX_LIGHT : light - 1;
	}

	/// <summary>
	/// Spreads light outward from the listed cells for as long as it raises a neighbour.
	/// </summary>
	static void Scatter(Map map, CommonLightmap lightmap, List<Vector3i> list, bool sun) {
		Queue<Vector3i> queue = new Queue<Vector3i>(list);
		while (queue.Count > 0) {
			Vector3i pos = queue.Dequeue();
			int light = GetLight(lightmap, pos);
			if (light <= 1) continue;
			foreach (Vector3i dir in Vector3i.directions) {
				Vector3i next = pos + dir;
				DataBlock block = map.GetBlock(next);
				if (!IsTransparent(block)) continue;
				int value = Spread(light, dir, block, sun);
				if (value > GetLight(lightmap, next) && SetLight(lightmap, next, value)) {
					Changed(next);
					queue.Enqueue(next);
				}
			}
		}
	}

	/// <summary>
	/// Works out a changed cell's light again: the light that came from it is taken away, then the
	/// cell takes its own light (source, a glowing block's) or what its neighbours give it, and the
	/// light is spread again from there and from the lit cells around the darkened area.
	/// </summary>
	public static void Recompute(Map map, CommonLightmap lightmap, Vector3i pos, bool sun, int source) {
		List<Vector3i> relight = new List<Vector3i>();
		Unlight(map, lightmap, pos, sun, relight);
		int light = source;
		DataBlock block = map.GetBlock(pos);
		if (IsTransparent(block)) {
			foreach (Vector3i dir in Vector3i.directions) {
				int value = GetLight(lightmap, pos + dir);
				// Above the lightmap is open sky; beside the map there is no light kept.
				if (value < 0) value = sun && dir == Vector3i.up ? MAX_LIGHT : 0;
				light = Mathf.Max(light, sun && value == MAX_LIGHT && dir == Vector3i.up && IsClear(block) ? MAX_LIGHT : value - 1);
			}
		}
		if (light > 0 && SetLight(lightmap, pos, light)) {
			Changed(pos);
			relight.Add(pos);
		}
		Scatter(map, lightmap, relight, sun);
	}

	/// <summary>
	/// Clears the light that spread from pos. A neighbour as bright or brighter has light of its
	/// own and is kept to spread again; so is a glowing block's own light.
	/// </summary>
	static void Unlight(Map map, CommonLightmap lightmap, Vector3i pos, bool sun, List<Vector3i> relight) {
		int start = GetLight(lightmap, pos);
		if (start <= 0) return;
		SetLight(lightmap, pos, 0);
		Changed(pos);
		Queue<KeyValuePair<Vector3i, int>> queue = new Queue<KeyValuePair<Vector3i, int>>();
		queue.Enqueue(new KeyValuePair<Vector3i, int>(pos, start));
		while (queue.Count > 0) {
			KeyValuePair<Vector3i, int> cell = queue.Dequeue();
			foreach (Vector3i dir in Vector3i.directions) {
				Vector3i next = cell.Key + dir;
				int value = GetLight(lightmap, next);
				if (value <= 0) continue;
				bool fed = value < cell.Value || (sun && dir == Vector3i.down && value == MAX_LIGHT && cell.Value == MAX_LIGHT);
				Block block = map.GetBlock(next).block;
				if (!fed || (!sun && block && block.glow >= value)) {
					relight.Add(next);
					continue;
				}
				SetLight(lightmap, next, 0);
				Changed(next);
				queue.Enqueue(new KeyValuePair<Vector3i, int>(next, value));
			}
		}
	}

	/// <summary>
	/// Notes the chunk of a cell whose light changed, and the chunk beside it when the cell is on
	/// its edge, since that chunk's faces take their light from the cell.
	/// </summary>
	static void Changed(Vector3i pos) {
		changedChunks.Add(WorldPosition.ToChunkPosition(pos));
		foreach (Vector3i dir in Vector3i.directions) {
			ChunkPosition next = WorldPosition.ToChunkPosition(pos + dir);
			if (!next.Equals(WorldPosition.ToChunkPosition(pos))) changedChunks.Add(next);
		}
	}
}
