/// <summary>
/// Converts between world block coordinates and chunk plus local coordinates. Chunk.SIZE is 16,
/// so the chunk is the coordinate shifted right by 4 (floored, -1 gives chunk -1) and the local
/// position its low 4 bits.
/// </summary>
public static class WorldPosition
{
	public static ChunkPosition ToChunkPosition(Vector3i pos)
	{
		return new ChunkPosition(pos.x >> 4, pos.y >> 4, pos.z >> 4);
	}

	public static LocalPosition ToLocalPosition(Vector3i pos)
	{
		return new LocalPosition(pos.x & 15, pos.y & 15, pos.z & 15);
	}

	public static Vector3i ToWorldPosition(ChunkPosition chunkPos, LocalPosition localPos)
	{
		return new Vector3i(chunkPos.x * Chunk.SIZE + localPos.x, chunkPos.y * Chunk.SIZE + localPos.y, chunkPos.z * Chunk.SIZE + localPos.z);
	}
}
