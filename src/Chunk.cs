using UnityEngine;

/// <summary>
/// 16 x 16 x 16 blocks. A block's index in the chunk is x &lt;&lt; 8 | y &lt;&lt; 4 | z, the order
/// in which the save writes them.
/// </summary>
public class Chunk
{
	public const int SIZE = 16;

	public readonly ChunkPosition position;

	readonly Map map;
	readonly DataBlock[] blocks = new DataBlock[SIZE * SIZE * SIZE];
	ChunkRenderer chunkRenderer;

	public Chunk(Map map, ChunkPosition position)
	{
		this.map = map;
		this.position = position;
	}

	public static int GetIndex(int x, int y, int z)
	{
		return x << 8 | y << 4 | z;
	}

	public DataBlock GetBlock(int x, int y, int z)
	{
		return blocks[GetIndex(x, y, z)];
	}

	public DataBlock GetBlock(LocalPosition pos)
	{
		return blocks[GetIndex(pos.x, pos.y, pos.z)];
	}

	public void SetBlock(int x, int y, int z, DataBlock block)
	{
		blocks[GetIndex(x, y, z)] = block;
	}

	// The neighbours of the block at index; at the chunk's edge they come from the next chunk,
	// and are empty where there is none.
	public DataBlock GetFrontBlock(int index) { return GetNeighbor(index, 0, 1, Vector3i.forward); }
	public DataBlock GetBackBlock(int index) { return GetNeighbor(index, 0, -1, Vector3i.back); }
	public DataBlock GetTopBlock(int index) { return GetNeighbor(index, 4, 1, Vector3i.up); }
	public DataBlock GetBottomBlock(int index) { return GetNeighbor(index, 4, -1, Vector3i.down); }
	public DataBlock GetRightBlock(int index) { return GetNeighbor(index, 8, 1, Vector3i.right); }
	public DataBlock GetLeftBlock(int index) { return GetNeighbor(index, 8, -1, Vector3i.left); }

	DataBlock GetNeighbor(int index, int shift, int step, Vector3i dir)
	{
		int c = ((index >> shift) & 15) + step;
		if (c >= 0 && c < SIZE)
			return blocks[index + (step << shift)];
		// Across the edge the same row continues at the far side of the next chunk.
		Chunk next = map.grid.Get(position + dir);
		return next != null ? next.blocks[index - step * (15 << shift)] : default(DataBlock);
	}

	/// <summary>
	/// The chunk's renderer: an object under the map at the chunk's corner, made on first use.
	/// </summary>
	public ChunkRenderer GetChunkRendererInstance()
	{
		if (!chunkRenderer)
		{
			GameObject go = new GameObject("Chunk " + position.x + " " + position.y + " " + position.z);
			go.transform.parent = map.transform;
			go.transform.localPosition = WorldPosition.ToWorldPosition(position, LocalPosition.zero);
			chunkRenderer = go.AddComponent<ChunkRenderer>();
			chunkRenderer.chunk = this;
		}
		return chunkRenderer;
	}
}
