using UnityEngine;
using System.Collections.Generic;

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
		List<Vector3i> blocks = new List<Vector3i>();
		for (int x = min.x; x <= max.x; x++)
		for (int y = min.y; y <= max.y; y++)
		for (int z = min.z; z <= max.z; z++) {
			Vector3i blockPos = new Vector3i(x, y, z);
			DataBlock block = map.GetBlock(blockPos);
			if (block.IsEmpty() || block.IsFluid() || block.isNoCollider()) continue;
			blocks.Add(blockPos);
		}
		// The deepest contact is pushed out first, so a sphere sunk into the ground is lifted by the
		// block under it before a neighbouring block's top edge can push it sideways.
		blocks.Sort((a, b) => (center - Closest(center, a)).sqrMagnitude.CompareTo((center - Closest(center, b)).sqrMagnitude));
		bool moved = false;
		foreach (Vector3i blockPos in blocks) {
			Vector3 point = Closest(center, blockPos);
			Vector3 away = center - point;
			float dist = away.magnitude;
			if (dist >= r) continue;
			// A centre inside the block is pushed up through its top.
			Vector3 normal = dist > 0.0001f ? away / dist : Vector3.up;
			if (dist <= 0.0001f) point = new Vector3(center.x, blockPos.y + 1, center.z);
			Vector3 push = dist > 0.0001f ? normal * (r - dist) : Vector3.up * (blockPos.y + 1 - center.y + r);
			character.pos += push;
			center += push;
			character.OnCollision(point, normal, blockPos);
			moved = true;
		}
		return moved;
	}

	static Vector3 Closest(Vector3 center, Vector3i block) {
		return new Vector3(Mathf.Clamp(center.x, block.x, block.x + 1), Mathf.Clamp(center.y, block.y, block.y + 1), Mathf.Clamp(center.z, block.z, block.z + 1));
	}
}
