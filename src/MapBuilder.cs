using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Changes map cells in play and brings the rest of the world along: the blocks' own create and
/// destroy handlers, the neighbours' change handlers, the light, and the meshes of the chunks
/// touched.
/// </summary>
public static class MapBuilder {
	/// <summary>
	/// One pixel per map column, Map.size square: alpha 0 where the column has water at height 20.
	/// </summary>
	public static Texture2D textureOfWater;

	/// <summary>
	/// Puts block at pos if its type allows it there (Block.CanCreateBlock); false when not. A door
	/// that can only hang on its other side is turned round. An empty block clears the cell.
	/// </summary>
	public static bool SetBlockAndRebuild(Map map, Vector3i pos, DataBlock block) {
		Block type = block.block;
		if (type) {
			bool rightDoor = false;
			if (type.IsDoor() ? !type.CanCreateBlock(pos, block.direction, out rightDoor) : !type.CanCreateBlock(pos, block.direction))
				return false;
			if (rightDoor) block.direction = (BlockDirection)(((int)block.direction + 2) % 4);
		}
		SetBlock(map, pos, block, true);
		return true;
	}

	/// <summary>
	/// As SetBlockAndRebuild with no placing test and no light work, for blocks that do not change
	/// the light (the objects of GameObjectBlocks).
	/// </summary>
	public static void SetBlockAndRebuildLite(Map map, Vector3i pos, DataBlock block) {
		SetBlock(map, pos, block, false);
	}

	/// <summary>
	/// Water floods the cell: what stood there (empty, a plant, a small object) is replaced.
	/// </summary>
	public static void SetBlockAndRebuildWater(Map map, Vector3i pos, DataBlock voda, DataBlock old) {
		if (old.block) old.block.OnBlockDestroy(pos);
		map.SetBlock(pos, voda);
		UpdateLight(map, pos, voda);
		Rebuild(map, pos);
	}

	static void SetBlock(Map map, Vector3i pos, DataBlock block, bool light) {
		DataBlock old = map.GetBlock(pos);
		if (old.block) old.block.OnBlockDestroy(pos);
		map.SetBlock(pos, block);
		if (block.block) block.block.OnBlockCreate(pos, block.direction);
		if (light) UpdateLight(map, pos, block);
		foreach (Vector3i dir in Vector3i.directions) {
			Block neighbor = map.GetBlock(pos + dir).block;
			if (neighbor) neighbor.OnNeighborBlockChanged(pos + dir, pos);
		}
		Rebuild(map, pos);
	}

	static void UpdateLight(Map map, Vector3i pos, DataBlock block) {
		if (SunLightmap.instance) SunLightComputer.RemoveBlock(SunLightmap.instance, map, pos);
		if (GlowLightmap.instance) {
			if (block.block && block.block.glow > 0) GlowLightComputer.AddBlock(GlowLightmap.instance, map, pos);
			else GlowLightComputer.RemoveBlock(GlowLightmap.instance, map, pos);
		}
	}

	/// <summary>
	/// Marks for building the chunk of pos, the chunks beside it that show faces against the cell,
	/// and the chunks whose light has changed; objects lit by the map are told to look again.
	/// </summary>
	static void Rebuild(Map map, Vector3i pos) {
		List<ChunkPosition> chunks = new List<ChunkPosition>(LightComputerUtils.changedChunks);
		LightComputerUtils.changedChunks.Clear();
		chunks.Add(WorldPosition.ToChunkPosition(pos));
		foreach (Vector3i dir in Vector3i.directions) chunks.Add(WorldPosition.ToChunkPosition(pos + dir));
		foreach (ChunkPosition chunkPos in chunks) {
			Chunk chunk = map.grid.Get(chunkPos);
			if (chunk != null) chunk.GetChunkRendererInstance().SetDirty();
		}
		if (MapLOD.instance) MapLOD.instance.UpdateGameObjectVoxels();
	}

	/// <summary>
	/// Builds the meshes of every chunk of the map now.
	/// </summary>
	public static void Build(Map map) {
		foreach (Chunk chunk in map.grid.chunks)
			if (chunk != null) chunk.GetChunkRendererInstance().Build();
	}

	/// <summary>
	/// Removes the chunk objects and their meshes, and the water texture, before the map goes.
	/// </summary>
	public static void Clear(Map map) {
		foreach (ChunkRenderer chunkRenderer in map.GetComponentsInChildren<ChunkRenderer>(true))
			Object.DestroyImmediate(chunkRenderer.gameObject);
		System.Array.Clear(MapLOD.mapChunks, 0, MapLOD.mapChunks.Length);
		if (textureOfWater) Object.Destroy(textureOfWater);
		textureOfWater = null;
	}

	/// <summary>
	/// Opaque white: no water anywhere until the loader marks it.
	/// </summary>
	public static Texture2D CreateWaterTexture() {
		Texture2D texture = new Texture2D(Map.size, Map.size, TextureFormat.ARGB32, false);
		Color[] pixels = new Color[Map.size * Map.size];
		for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
		texture.SetPixels(pixels);
		texture.Apply(true, false);
		return texture;
	}

	/// <summary>
	/// A lamp at pos (a furnace, a fireplace) now gives light (0 when it is out).
	/// </summary>
	public static void RebuildGlowLight(Map map, Vector3i pos, int light) {
		if (GlowLightmap.instance) LightComputerUtils.Recompute(map, GlowLightmap.instance.lightmap, pos, false, light);
		Rebuild(map, pos);
	}
}
