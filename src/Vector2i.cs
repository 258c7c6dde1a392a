using System;

/// <summary>
/// Integer 2D vector: a sector on the world grid or a map column.
/// </summary>
[Serializable]
public struct Vector2i
{
	public int x, y;

	public Vector2i(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public override string ToString()
	{
		return "(" + x + ", " + y + ")";
	}
}
