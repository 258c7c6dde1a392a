using UnityEngine;

/// <summary>
/// The unit cube's faces and helpers that build axis-aligned boxes from them. Faces are in
/// CubeSide order; each quad lists its corners clockwise as seen from outside, starting at the
/// bottom left, so MeshBuilder.Triangulate(0, 1, 2, 3) faces outward.
/// </summary>
public static class BoxBuilder {
	public static readonly Vector3[][] vertices = new Vector3[][] {
		Inverse(new Vector3[] { // Front
			new Vector3(0, 0, 1), new Vector3(0, 1, 1), new Vector3(1, 1, 1), new Vector3(1, 0, 1)
		}), new Vector3[] { // Back
			new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0)
		}, new Vector3[] { // Right
			new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(1, 1, 1), new Vector3(1, 0, 1)
		}, Inverse(new Vector3[] { // Left
			new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 1, 1), new Vector3(0, 0, 1)
		}), new Vector3[] { // Top
			new Vector3(0, 1, 0), new Vector3(0, 1, 1), new Vector3(1, 1, 1), new Vector3(1, 1, 0)
		}, new Vector3[] { // Bottom
			new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 0)
		}
	};

	public static readonly Vector3i[] directions = new Vector3i[] {
		Vector3i.forward, Vector3i.back, Vector3i.right, Vector3i.left, Vector3i.up, Vector3i.down
	};

	/// <summary>
	/// The texture coordinate of a cell point on a side, as the side is seen from outside: u runs
	/// to the viewer's right, v up (on the top and bottom, v runs along +z).
	/// </summary>
	public static Vector2 ComputeTexCoord(Vector3 v, CubeSide side) {
		switch (side) {
		case CubeSide.Front: return new Vector2(1 - v.x, v.y);
		case CubeSide.Back: return new Vector2(v.x, v.y);
		case CubeSide.Right: return new Vector2(v.z, v.y);
		case CubeSide.Left: return new Vector2(1 - v.z, v.y);
		case CubeSide.Top: return new Vector2(v.x, v.z);
		default: return new Vector2(1 - v.x, v.z);
		}
	}

	/// <summary>
	/// The same corners in reverse order, which turns the face round.
	/// </summary>
	public static Vector3[] Inverse(Vector3[] v) {
		Vector3[] r = new Vector3[v.Length];
		for (int i = 0; i < v.Length; i++) r[i] = v[v.Length - 1 - i];
		return r;
	}

	/// <summary>
	/// Six faces of the box, each textured with the part of the rect the box covers, crack stage 0.
	/// </summary>
	public static void AddBox(MeshBuilder builder, Box box, Rect texCoordLOD0, Rect texCoordLOD1, LocalPosition pos, int materialIDLOD0, int materialIDLOD1) {
		for (int i = 0; i < 6; i++) {
			Vector3[] v = BoxFace(box, i);
			Vector2[] t = TexCoords(v, (CubeSide)i);
			builder.AddFaceIndices(materialIDLOD0, materialIDLOD1);
			builder.AddVertices(v, pos);
			builder.AddFaceNormal(directions[i]);
			builder.AddTexCoords(t, t, texCoordLOD0, texCoordLOD1);
			builder.AddTexCoords2(t, CrackUV.uvs[0]);
			builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)(byte)i));
		}
	}

	public static void AddColliderBox(ColliderBuilder builder, Box box, Rect texCoord, LocalPosition pos, int materialID) {
		for (int i = 0; i < 6; i++) {
			builder.AddFaceIndices(materialID);
			builder.AddVertices(BoxFace(box, i), pos);
		}
	}

	/// <summary>
	/// Only the crack UVs of the six faces AddBox adds.
	/// </summary>
	public static void AddPuklinaBox(MeshBuilder builder, Box box) {
		for (int i = 0; i < 6; i++) builder.AddTexCoords2(TexCoords(BoxFace(box, i), (CubeSide)i), CrackUV.uvs[0]);
	}

	static Vector3[] BoxFace(Box box, int side) {
		Vector3[] v = new Vector3[4];
		for (int i = 0; i < 4; i++) v[i] = box.min + Vector3.Scale(vertices[side][i], box.size);
		return v;
	}

	static Vector2[] TexCoords(Vector3[] v, CubeSide side) {
		Vector2[] t = new Vector2[v.Length];
		for (int i = 0; i < v.Length; i++) t[i] = ComputeTexCoord(v[i], side);
		return t;
	}
}
