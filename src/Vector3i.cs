/*
 * Integer 3D vector for block and cell positions, with axis constants, arithmetic, equality and
 * conversions to and from Unity's float Vector3. Floor and V3ToV3i turn a float point into a cell,
 * while the implicit conversion goes back to floats. Equality compares all three components, and
 * Equals and GetHashCode agree with it, so the struct can key dictionaries and sets.
 */
using System;
using UnityEngine;

/// <summary>
/// Integer 3D vector: block and cell coordinates.
/// </summary>
[Serializable]
public struct Vector3i
{
	public int x, y, z;

	public static readonly Vector3i zero = new Vector3i(0, 0, 0);
	public static readonly Vector3i one = new Vector3i(1, 1, 1);
	public static readonly Vector3i forward = new Vector3i(0, 0, 1);
	public static readonly Vector3i back = new Vector3i(0, 0, -1);
	public static readonly Vector3i left = new Vector3i(-1, 0, 0);
	public static readonly Vector3i right = new Vector3i(1, 0, 0);
	public static readonly Vector3i up = new Vector3i(0, 1, 0);
	public static readonly Vector3i down = new Vector3i(0, -1, 0);

	/// <summary>
	/// The six axis neighbours.
	/// </summary>
	public static readonly Vector3i[] directions = new Vector3i[] {
		left, right,
		back, forward,
		down, up,
	};

	public Vector3i(int x, int y, int z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Vector3i Mul(int n)
	{
		return this * n;
	}

	/// <summary>
	/// The cell that holds the point.
	/// </summary>
	public static Vector3i Floor(Vector3 v)
	{
		// For negative coordinates this differs from V3ToV3i: -0.5 gives cell -1 here but 0 there.
		return new Vector3i(Mathf.FloorToInt(v.x), Mathf.FloorToInt(v.y), Mathf.FloorToInt(v.z));
	}

	/// <summary>
	/// Drops the fractions (toward zero).
	/// </summary>
	public static Vector3i V3ToV3i(Vector3 v)
	{
		return new Vector3i((int)v.x, (int)v.y, (int)v.z);
	}

	public static Vector3i Max(Vector3i a, Vector3i b)
	{
		return new Vector3i(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
	}

	public static Vector3i operator +(Vector3i a, Vector3i b) { return new Vector3i(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3i operator -(Vector3i a, Vector3i b) { return new Vector3i(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3i operator *(Vector3i a, int n) { return new Vector3i(a.x * n, a.y * n, a.z * n); }
	/// <summary>
	/// Integer division truncates toward zero, so (-3, 4, 5) / 2 is (-1, 2, 2), not the floor.
	/// </summary>
	public static Vector3i operator /(Vector3i a, int n) { return new Vector3i(a.x / n, a.y / n, a.z / n); }
	public static bool operator ==(Vector3i a, Vector3i b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
	public static bool operator !=(Vector3i a, Vector3i b) { return !(a == b); }

	/// <summary>
	/// True when the two cells differ (the AI scripts test "moved to another cell" with it).
	/// </summary>
	public static bool operator ^(Vector3i a, Vector3i b) { return a != b; }

	/// <summary>
	/// Lets a Vector3i pass wherever a Vector3 is expected, with each int becoming a float.
	/// </summary>
	public static implicit operator Vector3(Vector3i v) { return new Vector3(v.x, v.y, v.z); }

	public override bool Equals(object obj)
	{
		// A boxed Vector3i compares by components; any other type, or null, gives false.
		return obj is Vector3i && this == (Vector3i)obj;
	}

	public override int GetHashCode()
	{
		// Mixes the components at bit offsets 0, 10 and 20, so (1, 1, 1) hashes to 1 ^ 1024 ^
		// 1048576 = 1049601; equal vectors always hash alike.
		return x ^ (y << 10) ^ (z << 20);
	}

	public override string ToString()
	{
		return "(" + x + ", " + y + ", " + z + ")";
	}
}
