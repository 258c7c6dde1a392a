/// <summary>
/// The map's chunks. A chunk's slot is x | z &lt;&lt; 5 | y &lt;&lt; 10, so x and z run 0 to 31 and
/// y 0 to 7 in 8192 slots, as many as CommonLightmap has. Chunks are made when first written.
/// </summary>
public class ChunkGrid
{
	public const int HEIGHT = 8;

	public readonly Chunk[] chunks = new Chunk[8192];

	readonly Map map;

	public ChunkGrid(Map map)
	{
		this.map = map;
	}

	/// <summary>
	/// The slot of a chunk position, or -1 outside the grid.
	/// </summary>
	public static int GetIndex(int x, int y, int z)
	{
		if (x < 0 || x > 31 || z < 0 || z > 31 || y < 0 || y >= HEIGHT)
			return -1;
		return x | z << 5 | y << 10;
	}

	/// <summary>
	/// Null when the chunk was never made or lies outside the grid.
	/// </summary>
	public Chunk Get(int x, int y, int z)
	{
		int i = GetIndex(x, y, z);
		return i < 0 ? null : chunks[i];
	}

	public Chunk Get(ChunkPosition pos)
	{
		return Get(pos.x, pos.y, pos.z);
	}

	public Chunk GetChunkInstance(ChunkPosition pos)
	{
		int i = GetIndex(pos.x, pos.y, pos.z);
		if (chunks[i] == null)
			chunks[i] = new Chunk(map, pos);
		return chunks[i];
	}
}
