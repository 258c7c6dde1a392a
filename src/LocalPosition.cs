using UnityEngine;

/// <summary>
/// A block's place inside its chunk, each coordinate 0 to Chunk.SIZE - 1.
/// </summary>
public struct LocalPosition
{
	public int x, y, z;

	public static readonly LocalPosition zero = new LocalPosition(0, 0, 0);

	public LocalPosition(int x, int y, int z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static explicit operator Vector3(LocalPosition p) { return new Vector3(p.x, p.y, p.z); }
}
