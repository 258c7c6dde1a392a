using UnityEngine;

/// <summary>
/// Contact tests between a block's cell and the character's collider.
/// </summary>
public static class BoxCollision {
	/// <summary>
	/// The point of the cell nearest to the character's capsule (the vertical segment between the
	/// centres of its bottom and top spheres, widened by its radius), or null when they do not
	/// touch. Builder places a block only where this is null.
	/// </summary>
	public static Vector3? GetContactBoxCharacter(Vector3i blockPos, CharacterCollider character) {
		Vector3 min = blockPos;
		Vector3 max = min + Vector3.one;
		Vector3 pos = character.pos;
		float y0 = pos.y + character.bottom.y;
		float y1 = pos.y + character.top.y;
		// Nearest point of the box to the segment: x and z clamp the segment's column into the box;
		// y is the middle of where the segment and box overlap in height, or the box end nearest to
		// the segment when they do not.
		float lo = Mathf.Max(y0, min.y), hi = Mathf.Min(y1, max.y);
		float y = lo <= hi ? (lo + hi) / 2f : (y1 < min.y ? min.y : max.y);
		Vector3 point = new Vector3(Mathf.Clamp(pos.x, min.x, max.x), y, Mathf.Clamp(pos.z, min.z, max.z));
		Vector3 onSegment = new Vector3(pos.x, Mathf.Clamp(y, y0, y1), pos.z);
		if ((point - onSegment).sqrMagnitude >= character.radius * character.radius) return null;
		return point;
	}
}
