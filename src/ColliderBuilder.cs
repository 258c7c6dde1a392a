using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects a collider mesh: vertices and one triangle list per material id, with no normals or
/// UVs. As in MeshBuilder, a face's index call comes before its vertex call.
/// </summary>
public class ColliderBuilder {
	public List<Vector3> vertices = new List<Vector3>();
	public List<List<int>> indices = new List<List<int>>();

	static readonly int[] quad = MeshBuilder.Triangulate(0, 1, 2, 3);

	public void AddFaceIndices(int materialID) {
		AddIndices(quad, materialID);
	}

	public void AddIndices(int[] indices, int materialID) {
		MeshBuilder.AddTo(this.indices, indices, materialID, vertices.Count);
	}

	public void AddVertices(Vector3[] v, LocalPosition pos) {
		AddVertices(v, (Vector3)pos);
	}

	public void AddVertices(Vector3[] v, Vector3 pos) {
		foreach (Vector3 p in v) vertices.Add(p + pos);
	}

	public void AddVertices(Vector3[] v, LocalPosition pos, BlockDirection dir) {
		AddVertices(v, (Vector3)pos, dir);
	}

	public void AddVertices(Vector3[] v, Vector3 pos, BlockDirection dir) {
		foreach (Vector3 p in v) vertices.Add(MeshBuilder.RotateInCell(p, dir) + pos);
	}
}
