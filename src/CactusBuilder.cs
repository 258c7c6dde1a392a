using UnityEngine;

/// <summary>
/// Builds a cactus: the four sides are set in by a sixteenth so the spines stand out of the cell,
/// and are always drawn; top and bottom are full faces, hidden like a cube's. No collider faces.
/// </summary>
public static class CactusBuilder {
	const float inset = 1f / 16f;

	static readonly Vector3[][] vertices = new Vector3[][] {
		Shift(BoxBuilder.vertices[0], new Vector3(0, 0, -inset)),
		Shift(BoxBuilder.vertices[1], new Vector3(0, 0, inset)),
		Shift(BoxBuilder.vertices[2], new Vector3(-inset, 0, 0)),
		Shift(BoxBuilder.vertices[3], new Vector3(inset, 0, 0)),
		BoxBuilder.vertices[4],
		BoxBuilder.vertices[5]
	};

	static Vector3[] Shift(Vector3[] v, Vector3 d) {
		Vector3[] r = new Vector3[v.Length];
		for (int i = 0; i < v.Length; i++) r[i] = v[i] + d;
		return r;
	}

	public static void Build(MeshBuilder builder, DataBlock block, LocalPosition pos, int index, Chunk chunk) {
		CactusBlock cactus = (CactusBlock)block.block;
		for (int i = 0; i < 4; i++) BuildFace(builder, cactus, i, pos);
		if (CubeBuilder.IsTopVisible(pos, index, chunk)) BuildFace(builder, cactus, 4, pos);
		if (CubeBuilder.IsBottomVisible(pos, index, chunk)) BuildFace(builder, cactus, 5, pos);
	}

	public static MeshBuilder Build(CactusBlock cactus) {
		MeshBuilder builder = new MeshBuilder();
		for (int i = 0; i < 6; i++) BuildFace(builder, cactus, i, LocalPosition.zero);
		return builder;
	}

	static void BuildFace(MeshBuilder builder, CactusBlock cactus, int side, LocalPosition pos) {
		Face faceLOD0 = cactus.GetFaceLOD0((CubeSide)side);
		Face faceLOD1 = cactus.GetFaceLOD1((CubeSide)side);
		builder.AddFaceIndices(faceLOD0.materialID, faceLOD1.materialID);
		builder.AddVertices(vertices[side], pos);
		builder.AddFaceNormal(BoxBuilder.directions[side]);
		builder.AddTexCoords(faceLOD0.rect, faceLOD1.rect);
		builder.AddTexCoords2(CrackUV.uvs[0]);
		builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)(byte)side));
	}
}
