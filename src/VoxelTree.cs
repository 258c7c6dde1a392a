/*
 * A Unity component base whose subclasses each place one tree into a map at pos.
 */
using UnityEngine;

public abstract class VoxelTree : MonoBehaviour {
	public abstract void Generate(Map map, Vector3i pos);
}
