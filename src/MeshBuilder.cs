using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects a render mesh face by face: vertices, normals, one UV set per LOD, crack UVs (uv2),
/// and for each LOD one triangle list per material id. Index calls come before the vertex calls
/// of their face, so a face's indices count from the vertices already added. topology keeps one
/// record per face in build order.
/// </summary>
public class MeshBuilder {
	public List<Vector3> vertices = new List<Vector3>();
	public List<Vector3> normals = new List<Vector3>();
	public List<Vector2> uvLOD0 = new List<Vector2>();
	public List<Vector2> uvLOD1 = new List<Vector2>();
	public List<Vector2> uv2 = new List<Vector2>();
	public List<List<int>> indicesLOD0 = new List<List<int>>();
	public List<List<int>> indicesLOD1 = new List<List<int>>();
	public List<BlockTopology> topology = new List<BlockTopology>();

	/// <summary>
	/// Each group of four corners (in clockwise order seen from the front) becomes two triangles.
	/// </summary>
	public static int[] Triangulate(params int[] quadVerts) {
		int[] tris = new int[quadVerts.Length / 4 * 6];
		for (int q = 0, t = 0; q + 3 < quadVerts.Length; q += 4, t += 6) {
			tris[t] = quadVerts[q];
			tris[t + 1] = quadVerts[q + 1];
			tris[t + 2] = quadVerts[q + 2];
			tris[t + 3] = quadVerts[q];
			tris[t + 4] = quadVerts[q + 2];
			tris[t + 5] = quadVerts[q + 3];
		}
		return tris;
	}

	static readonly int[] quad = Triangulate(0, 1, 2, 3);

	public void AddFaceIndices(int materialIDLOD0, int materialIDLOD1) {
		AddIndices(quad, quad, materialIDLOD0, materialIDLOD1);
	}

	public void AddIndices(int[] indicesLOD0, int[] indicesLOD1, int materialIDLOD0, int materialIDLOD1) {
		AddTo(this.indicesLOD0, indicesLOD0, materialIDLOD0, vertices.Count);
		AddTo(this.indicesLOD1, indicesLOD1, materialIDLOD1, vertices.Count);
	}

	/// <summary>
	/// A negative material id (a face without material) gets no triangles.
	/// </summary>
	internal static void AddTo(List<List<int>> lists, int[] indices, int materialID, int start) {
		if (materialID < 0) return;
		while (lists.Count <= materialID) lists.Add(new List<int>());
		List<int> list = lists[materialID];
		foreach (int i in indices) list.Add(start + i);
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
		foreach (Vector3 p in v) vertices.Add(RotateInCell(p, dir) + pos);
	}

	public void AddFaceNormal(Vector3i normal) {
		AddNormals(normal, 4, BlockDirection.FORWARD);
	}

	public void AddFaceNormal(Vector3i normal, BlockDirection dir) {
		AddNormals(normal, 4, dir);
	}

	public void AddNormals(Vector3 normal, int count, BlockDirection dir) {
		normal = Rotate(normal, dir);
		for (int i = 0; i < count; i++) normals.Add(normal);
	}

	public void AddTexCoords(Rect texCoordLOD0, Rect texCoordLOD1) {
		AddCorners(uvLOD0, texCoordLOD0);
		AddCorners(uvLOD1, texCoordLOD1);
	}

	public void AddTexCoords(Vector2[] texCoordsLOD0, Vector2[] texCoordsLOD1, Rect rectLOD0, Rect rectLOD1) {
		AddMapped(uvLOD0, texCoordsLOD0, rectLOD0);
		AddMapped(uvLOD1, texCoordsLOD1, rectLOD1);
	}

	public void AddTexCoords2(Rect crack) {
		AddCorners(uv2, crack);
	}

	public void AddTexCoords2(Vector2[] texCoords, Rect crack) {
		AddMapped(uv2, texCoords, crack);
	}

	/// <summary>
	/// Quad corners in the order of the BoxBuilder faces: bottom left, top left, top right, bottom
	/// right.
	/// </summary>
	static void AddCorners(List<Vector2> list, Rect r) {
		list.Add(new Vector2(r.xMin, r.yMin));
		list.Add(new Vector2(r.xMin, r.yMax));
		list.Add(new Vector2(r.xMax, r.yMax));
		list.Add(new Vector2(r.xMax, r.yMin));
	}

	/// <summary>
	/// Texture coordinates 0..1 are placed inside the rect.
	/// </summary>
	static void AddMapped(List<Vector2> list, Vector2[] texCoords, Rect r) {
		foreach (Vector2 t in texCoords) list.Add(new Vector2(r.x + t.x * r.width, r.y + t.y * r.height));
	}

	/// <summary>
	/// Turns by the direction's yaw: FORWARD none, RIGHT a quarter turn taking +z to +x, BACKWARD a
	/// half turn, LEFT three quarters. Done exactly on the components, so whole numbers stay whole.
	/// </summary>
	public static Vector3 Rotate(Vector3 v, BlockDirection dir) {
		switch (dir) {
		case BlockDirection.RIGHT: return new Vector3(v.z, v.y, -v.x);
		case BlockDirection.BACKWARD: return new Vector3(-v.x, v.y, -v.z);
		case BlockDirection.LEFT: return new Vector3(-v.z, v.y, v.x);
		}
		return v;
	}

	/// <summary>
	/// Turns a point of the unit cell about the cell's centre.
	/// </summary>
	public static Vector3 RotateInCell(Vector3 v, BlockDirection dir) {
		Vector3 c = new Vector3(0.5f, 0f, 0.5f);
		return Rotate(v - c, dir) + c;
	}
}
