using UnityEngine;

/// <summary>
/// Builds a straight stair: a half-height slab with a half-depth step on its back half. Face
/// tables are in CubeSide order and are used as StairBuilder2 uses its own (that one builds the
/// corner stair): front and top are always drawn, the bottom only over a block that reports
/// IsInVisible, and water faces only at the water level.
/// </summary>
public static class StairBuilder {
	static readonly Vector3[][] vertices = new Vector3[][] {
		new Vector3[] { // Front: lower riser at z 1, upper riser at z 0.5
			new Vector3(0f, 0f, 1f), new Vector3(0f, 0.5f, 1f), new Vector3(1f, 0.5f, 1f), new Vector3(1f, 0f, 1f),
			new Vector3(0f, 0.5f, 0.5f), new Vector3(0f, 1f, 0.5f), new Vector3(1f, 1f, 0.5f), new Vector3(1f, 0.5f, 0.5f)
		},
		BoxBuilder.vertices[1],
		new Vector3[] { // Right: L shape
			new Vector3(1f, 0f, 0f), new Vector3(1f, 1f, 0f), new Vector3(1f, 1f, 0.5f),
			new Vector3(1f, 0.5f, 0.5f), new Vector3(1f, 0.5f, 1f), new Vector3(1f, 0f, 1f)
		},
		new Vector3[] { // Left: L shape
			new Vector3(0f, 0f, 0f), new Vector3(0f, 1f, 0f), new Vector3(0f, 1f, 0.5f),
			new Vector3(0f, 0.5f, 0.5f), new Vector3(0f, 0.5f, 1f), new Vector3(0f, 0f, 1f)
		},
		new Vector3[] { // Top: lower and upper tread
			new Vector3(0f, 0.5f, 0.5f), new Vector3(0f, 0.5f, 1f), new Vector3(1f, 0.5f, 1f), new Vector3(1f, 0.5f, 0.5f),
			new Vector3(0f, 1f, 0f), new Vector3(0f, 1f, 0.5f), new Vector3(1f, 1f, 0.5f), new Vector3(1f, 1f, 0f)
		},
		BoxBuilder.vertices[5]
	};

	static readonly int[][] indices = new int[][] {
		MeshBuilder.Triangulate(3, 2, 1, 0, 7, 6, 5, 4),
		MeshBuilder.Triangulate(0, 1, 2, 3),
		MeshBuilder.Triangulate(0, 1, 2, 3, 0, 3, 4, 5),
		MeshBuilder.Triangulate(3, 2, 1, 0, 5, 4, 3, 0),
		MeshBuilder.Triangulate(0, 1, 2, 3, 4, 5, 6, 7),
		MeshBuilder.Triangulate(0, 1, 2, 3)
	};

	static readonly Vector2[][] texCoords = ComputeTexCoords();

	static Vector2[][] ComputeTexCoords() {
		Vector2[][] t = new Vector2[6][];
		for (int s = 0; s < 6; s++) {
			t[s] = new Vector2[vertices[s].Length];
			for (int i = 0; i < t[s].Length; i++) t[s][i] = BoxBuilder.ComputeTexCoord(vertices[s][i], (CubeSide)s);
		}
		return t;
	}

	public static void Build(MeshBuilder meshBuilder, ColliderBuilder colliderBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk) {
		StairBlock stair = (StairBlock)block.block;
		int crack = Crack(block);
		for (int side = 0; side < 6; side++) {
			if (!IsFaceVisible(index, side, block.direction, chunk)) continue;
			BuildFace(meshBuilder, stair, side, block.direction, pos, crack);
			if (stair.createCollider) BuildColliderFace(colliderBuilder, stair.faceLOD0, side, block.direction, pos);
		}
		if (block.water && chunk.position.y == 1 && pos.y == 4) {
			BuildWaterFace(meshBuilder, 4, stair.waterTopLOD0, stair.waterTopLOD1, pos);
			BuildWaterFace(meshBuilder, 5, stair.waterBottomLOD0, stair.waterBottomLOD1, pos);
			if (stair.createCollider) {
				CubeBuilder.BuildColliderFace(colliderBuilder, 4, stair.waterTopLOD0.materialID, new Vector3(pos.x, pos.y - 0.2f, pos.z));
				CubeBuilder.BuildColliderFace(colliderBuilder, 5, stair.waterBottomLOD0.materialID, new Vector3(pos.x, pos.y + 0.8f, pos.z));
			}
		}
	}

	/// <summary>
	/// Crack UVs only, face for face as Build adds them.
	/// </summary>
	public static void BuildPuklina(MeshBuilder meshBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk) {
		int crack = Crack(block);
		for (int side = 0; side < 6; side++) {
			if (IsFaceVisible(index, side, block.direction, chunk)) meshBuilder.AddTexCoords2(texCoords[side], CrackUV.uvs[crack]);
		}
		if (block.water && chunk.position.y == 1 && pos.y == 4) {
			meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
			meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
		}
	}

	/// <summary>
	/// Preview at the origin facing forward, every face, no cracks.
	/// </summary>
	public static ReturnBuilder Build(StairBlock stair) {
		MeshBuilder meshBuilder = new MeshBuilder();
		ColliderBuilder colliderBuilder = new ColliderBuilder();
		for (int side = 0; side < 6; side++) {
			BuildFace(meshBuilder, stair, side, BlockDirection.FORWARD, LocalPosition.zero, 0);
			if (stair.createCollider) BuildColliderFace(colliderBuilder, stair.faceLOD0, side, BlockDirection.FORWARD, LocalPosition.zero);
		}
		return new ReturnBuilder(meshBuilder, colliderBuilder);
	}

	/// <summary>
	/// The crack stage formula of the other builders; 0 for an undamaged block.
	/// </summary>
	static int Crack(DataBlock block) {
		if (block.data == 0) return 0;
		float hp = block.block.hp;
		return Mathf.Min(Builder.pukTex - 1, (int)((hp - block.data / (15f / hp)) / (hp / Builder.pukTex) + 0.2f));
	}

	static bool IsFaceVisible(int index, int side, BlockDirection dir, Chunk chunk) {
		if (CubeBlock.TransformSide((CubeSide)side, dir) != CubeSide.Bottom) return true;
		return chunk.GetBottomBlock(index).IsInVisible();
	}

	static void BuildFace(MeshBuilder builder, StairBlock stair, int side, BlockDirection dir, LocalPosition pos, int crack) {
		int count = vertices[side].Length;
		builder.AddIndices(indices[side], indices[side], stair.faceLOD0.materialID, stair.faceLOD1.materialID);
		builder.AddVertices(vertices[side], (Vector3)pos, dir);
		builder.AddTexCoords(texCoords[side], texCoords[side], stair.faceLOD0.rect, stair.faceLOD1.rect);
		builder.AddTexCoords2(texCoords[side], CrackUV.uvs[crack]);
		builder.AddNormals((Vector3)BoxBuilder.directions[side], count, dir);
		builder.topology.Add(new BlockTopology(pos, BlockTopologyType.Stair, count, (CubeSide)side));
	}

	static void BuildColliderFace(ColliderBuilder builder, Face face, int side, BlockDirection dir, LocalPosition pos) {
		builder.AddIndices(indices[side], face.materialID);
		builder.AddVertices(vertices[side], (Vector3)pos, dir);
	}

	static void BuildWaterFace(MeshBuilder builder, int side, Face faceLOD0, Face faceLOD1, LocalPosition pos) {
		Rect rect = FluidBuilder.Offset(new Rect(0f, 0f, 1f, 1f), (CubeSide)side, pos);
		CubeBuilder.BuildFace(builder, side, rect, rect, faceLOD0.materialID, faceLOD1.materialID, new Vector3(pos.x, pos.y + (side == 4 ? -0.2f : 0.8f), pos.z));
	}
}
