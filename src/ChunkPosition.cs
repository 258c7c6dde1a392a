/// <summary>
/// A chunk's place on the chunk grid. Each coordinate is one signed byte, as the save stores it.
/// </summary>
public struct ChunkPosition
{
	public sbyte x, y, z;

	public ChunkPosition(int x, int y, int z)
	{
		this.x = (sbyte)x;
		this.y = (sbyte)y;
		this.z = (sbyte)z;
	}

	public static ChunkPosition operator +(ChunkPosition a, Vector3i b) { return new ChunkPosition(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static ChunkPosition operator -(ChunkPosition a, Vector3i b) { return new ChunkPosition(a.x - b.x, a.y - b.y, a.z - b.z); }

	public static implicit operator Vector3i(ChunkPosition p) { return new Vector3i(p.x, p.y, p.z); }

	public override bool Equals(object obj)
	{
		return obj is ChunkPosition && (Vector3i)this == (ChunkPosition)obj;
	}

	public override int GetHashCode()
	{
		return (byte)x | (byte)y << 8 | (byte)z << 16;
	}
}
