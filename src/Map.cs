using UnityEngine;

/// <summary>
/// The world's blocks: Map.size x Map.size blocks in chunks of Chunk.SIZE, on the object named
/// "Map". Reads outside the map give an empty block.
/// </summary>
public class Map : MonoBehaviour
{
	public static Map instance;

	public const int size = 320;
	public const int sizeChunks = size / Chunk.SIZE;

	public ChunkGrid grid;

	void Awake()
	{
		instance = this;
		grid = new ChunkGrid(this);
	}

	/// <summary>
	/// The live map, or a new one on the object named "Map".
	/// </summary>
	public static Map Create()
	{
		if (!instance)
		{
			GameObject go = GameObject.Find("Map");
			if (!go)
				go = new GameObject("Map");
			go.AddComponent<Map>();
		}
		return instance;
	}

	public DataBlock GetBlock(int x, int y, int z)
	{
		Chunk chunk = x < 0 || z < 0 || x >= size || z >= size ? null : grid.Get(x >> 4, y >> 4, z >> 4);
		return chunk != null ? chunk.GetBlock(x & 15, y & 15, z & 15) : default(DataBlock);
	}

	public DataBlock GetBlock(Vector3i pos)
	{
		return GetBlock(pos.x, pos.y, pos.z);
	}

	/// <summary>
	/// Writes the block only; rebuilding the mesh is MapBuilder's work. Writes outside the map are
	/// dropped.
	/// </summary>
	public void SetBlock(Vector3i pos, DataBlock block)
	{
		if (pos.x < 0 || pos.z < 0 || pos.x >= size || pos.z >= size || pos.y < 0 || pos.y >= ChunkGrid.HEIGHT * Chunk.SIZE)
			return;
		grid.GetChunkInstance(WorldPosition.ToChunkPosition(pos)).SetBlock(pos.x & 15, pos.y & 15, pos.z & 15, block);
	}

	public void SetBlock(Vector3i pos, Block block)
	{
		SetBlock(pos, new DataBlock(block));
	}

	/// <summary>
	/// The height of the highest block in the column, 0 when it is empty.
	/// </summary>
	public int GetMaxY(int x, int z)
	{
		for (int y = ChunkGrid.HEIGHT * Chunk.SIZE - 1; y > 0; y--)
			if (!GetBlock(x, y, z).IsEmpty())
				return y;
		return 0;
	}

	/// <summary>
	/// Like GetMaxY but counts only solid blocks, so trees, plants and placed objects are passed.
	/// </summary>
	public int GetMaxTerrainY(int x, int z)
	{
		for (int y = ChunkGrid.HEIGHT * Chunk.SIZE - 1; y > 0; y--)
			if (GetBlock(x, y, z).IsSolid())
				return y;
		return 0;
	}

	/// <summary>
	/// The first empty height at or above y in the column.
	/// </summary>
	public int GetHigherEmptyY(int x, int y, int z)
	{
		while (!GetBlock(x, y, z).IsEmpty())
			y++;
		return y;
	}

	public int GetHigherEmptyY(Vector3i pos)
	{
		return GetHigherEmptyY(pos.x, pos.y, pos.z);
	}

	public bool RaycastOrg(Ray ray, float distance)
	{
		return MapRayIntersection.RaycastOrg(this, ray, distance);
	}

	public bool RaycastOrg(Ray ray, float distance, out Vector3i pos)
	{
		return MapRayIntersection.RaycastOrg(this, ray, distance, out pos);
	}

	public bool RaycastPig(Ray ray, float distance, out bool plocik)
	{
		return MapRayIntersection.RaycastPig(this, ray, distance, out plocik);
	}

	public bool RaycastExplosive(Ray ray, float distance, out Vector3i pos)
	{
		return MapRayIntersection.RaycastExplosive(this, ray, distance, out pos);
	}
}
