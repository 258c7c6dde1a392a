using UnityEngine;

/// <summary>
/// Pushes the character's two spheres (feet and head) out of the map's blocks that have a
/// collider, and reports each contact to the character.
/// </summary>
public static class MapCharacterCollision {
	public static void Collision(Map map, CharacterCollider character) {
		for (int pass = 0; pass < 3; pass++) {
			bool moved = Sphere(map, character, character.bottom) | Sphere(map, character, character.top);
			if (!moved) break;
		}
	}

	static bool Sphere(Map map, CharacterCollider character, Vector3 offset) {
		float r = character.radius;
		Vector3 center = character.pos + offset;
		Vector3i min = Vector3i.Floor(center - Vector3.one * r);
		Vector3i max = Vector3i.Floor(center + Vector3.one * r);
		bool moved = false;
		for (int x = min.x; x <= max.x; x++)
		for (int y = min.y; y <= max.y; y++)
		for (int z = min.z; z <= max.z; z++) {
			Vector3i blockPos = new Vector3i(x, y, z);
			DataBlock block = map.GetBlock(blockPos);
			if (block.IsEmpty() || block.IsFluid() || block.isNoCollider()) continue;
			Vector3 point = new Vector3(Mathf.Clamp(center.x, x, x + 1), Mathf.Clamp(center.y, y, y + 1), Mathf.Clamp(center.z, z, z + 1));
			Vector3 away = center - point;
			float dist = away.magnitude;
			if (dist >= r) continue;
			// A centre inside the block is pushed up through its top.
			Vector3 normal = dist > 0.0001f ? away / dist : Vector3.up;
			if (dist <= 0.0001f) point = new Vector3(center.x, y + 1, center.z);
			Vector3 push = dist > 0.0001f ? normal * (r - dist) : Vector3.up * (y + 1 - center.y + r);
			character.pos += push;
			center += push;
			character.OnCollision(point, normal, blockPos);
			moved = true;
		}
		return moved;
	}
}
