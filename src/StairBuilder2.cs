/*
 * Generates the geometry of a stair-shaped block from fixed per-face tables on a unit cube, each
 * face having its own vertex list, triangle index list and precomputed UVs. The chunk-level Build
 * appends one placed block's faces to shared mesh and collider builders, checks visibility only
 * for the Back, Right, Left and Bottom faces, and picks a crack texture stage from the block's
 * data byte. BuildPuklina walks the same faces and tests in the same order but emits only the
 * second UV set. The single-argument Build makes a standalone block at the origin with every face.
 */
using UnityEngine;

public class StairBuilder2 {
	/// <summary>
	/// Face polygons in the order Front, Back, Right, Left, Top, Bottom, in unit-cube coordinates
	/// with steps at 0.5. Front, Left and Top each hold two separate pieces: Front's first four
	/// vertices are the riser at z = 1 up to y = 0.5, and its last four are the riser at z = 0.5
	/// from y = 0.5 to 1 over x 0.5 to 1. This must stay declared before texCoords, because static
	/// initializers run in textual order and texCoords reads it.
	/// </summary>
	static readonly Vector3[][] vertices = new Vector3[][]{
		new Vector3[]{
			new Vector3(0f, 0f, 1f),
			new Vector3(0f, 0.5f, 1f),
			new Vector3(1f, 0.5f, 1f),
			new Vector3(1f, 0f, 1f),
			new Vector3(1f, 1f, 0.5f),
			new Vector3(0.5f, 1f, 0.5f),
			new Vector3(0.5f, 0.5f, 0.5f),
			new Vector3(1f, 0.5f, 0.5f)
		},
		new Vector3[]{
			new Vector3(0f, 0f, 0f),
			new Vector3(0f, 0.5f, 0f),
			new Vector3(0.5f, 0.5f, 0f),
			new Vector3(0.5f, 1f, 0f),
			new Vector3(1f, 1f, 0f),
			new Vector3(1f, 0f, 0f)
		},
		new Vector3[]{
			new Vector3(1f, 0f, 0f),
			new Vector3(1f, 1f, 0f),
			new Vector3(1f, 1f, 0.5f),
			new Vector3(1f, 0.5f, 0.5f),
			new Vector3(1f, 0.5f, 1f),
			new Vector3(1f, 0f, 1f)
		},
		new Vector3[]{
			new Vector3(0f, 0.5f, 0f), 
			new Vector3(0f, 0f, 0f), 
			new Vector3(0f, 0f, 1f), 
			new Vector3(0f, 0.5f, 1f), 
			new Vector3(0.5f, 1f, 0f), 
			new Vector3(0.5f, 0.5f, 0f), 
			new Vector3(0.5f, 0.5f, 0.5f), 
			new Vector3(0.5f, 1f, 0.5f)
		},
		new Vector3[]{
			new Vector3(0f, 0.5f, 1f),
			new Vector3(1f, 0.5f, 1f),
			new Vector3(1f, 0.5f, 0.5f),
			new Vector3(0.5f, 0.5f, 0.5f),
			new Vector3(0.5f, 0.5f, 0f),
			new Vector3(0f, 0.5f, 0f),
			new Vector3(0.5f, 1f, 0f),
			new Vector3(0.5f, 1f, 0.5f),
			new Vector3(1f, 1f, 0.5f),
			new Vector3(1f, 1f, 0f)
		},
		new Vector3[4] {
			new Vector3(1f, 0f, 0f), 
			new Vector3(1f, 0f, 1f), 
			new Vector3(0f, 0f, 1f), 
			new Vector3(0f, 0f, 0f)
		}
	};

	/// <summary>
	/// Per-face normals indexed by the same face number as vertices; BuildFace repeats
	/// directions[index] for every vertex of that face.
	/// </summary>
	static readonly Vector3i[] directions = BoxBuilder.directions;

	/// <summary>
	/// UVs computed once per face from its own vertices with the matching cube side, so each array
	/// is exactly as long as the vertex array in the same slot.
	/// </summary>
	static readonly Vector2[][] texCoords = new Vector2[][]{
		StairBuilder2.ComputeTexCoords(vertices[0], CubeSide.Front),
		StairBuilder2.ComputeTexCoords(vertices[1], CubeSide.Back),
		StairBuilder2.ComputeTexCoords(vertices[2], CubeSide.Right),
		StairBuilder2.ComputeTexCoords(vertices[3], CubeSide.Left),
		StairBuilder2.ComputeTexCoords(vertices[4], CubeSide.Top),
		StairBuilder2.ComputeTexCoords(vertices[5], CubeSide.Bottom)
	};

	/// <summary>
	/// Triangle lists per face, as indices into that face's own vertex array; each list has a
	/// multiple of four entries. The Back list names vertices 5 and 2 twice, so its eight entries
	/// span a six-vertex stepped outline.
	/// </summary>
	static readonly int[][] indices = new int[][]{
		MeshBuilder.Triangulate(0, 3, 2, 1, 4, 5, 6, 7),
		MeshBuilder.Triangulate(5, 0, 1, 2, 5, 2, 3, 4),
		MeshBuilder.Triangulate(0, 1, 2, 3, 0, 3, 4, 5),
		MeshBuilder.Triangulate(0, 1, 2, 3, 4, 5, 6, 7),
		MeshBuilder.Triangulate(0, 1, 2, 3, 0, 3, 4, 5, 6, 7, 8, 9),
		MeshBuilder.Triangulate(0, 1, 2, 3)
	};

	/// <summary>
	/// Output entry i is the BoxBuilder UV of vertex i for the given side.
	/// </summary>
	static Vector2[] ComputeTexCoords(Vector3[] vertices, CubeSide side) {
		Vector2[] texCoords = new Vector2[vertices.Length];
		for (int i = 0; i < texCoords.Length; ++i) {
			texCoords[i] = BoxBuilder.ComputeTexCoord(vertices[i], side);
		}
		return texCoords;
	}

	/// <summary>
	/// Front and Top are always appended, and the other four faces only when IsFaceVisible passes;
	/// each face also goes to the collider when the block asks for one. For non-zero data, hp
	/// cancels and stage m is pukTex*(1 - data/15) + 0.2, truncated, then capped at pukTex-1. If
	/// pukTex were 4, data 15 gives 0, data 5 gives 2.87 -&gt; 2, and data 1 gives 3.93 -&gt; 3.
	/// Zero data uses stage 0 through the other BuildFace overload.
	/// </summary>
	public static void Build(MeshBuilder meshBuilder, ColliderBuilder colliderBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk) {
		StairBlock2 stair = (StairBlock2)block.block;
		BlockDirection direction = block.direction;
		float hp = block.block.hp;
		byte data = block.data;
		bool createCollider = block.block.createCollider;
		if (data > 0) {
			int m = 0;
			m = Mathf.Min (Builder.pukTex - 1, (int)((hp - data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
			BuildFace(meshBuilder, stair, 0, direction, pos, m);
			if (createCollider)
				BuildColliderFace(colliderBuilder, stair, 0, direction, pos);
		} else {
			BuildFace(meshBuilder, stair, 0, direction, pos);
			if (createCollider)
				BuildColliderFace(colliderBuilder, stair, 0, direction, pos);
		}
		// Visibility is judged on the side after rotation by the block's direction, so this face
		// can be dropped only when the rotation turns it downward.
		if (StairBuilder2.IsFaceVisible(index, CubeSide.Back, direction, chunk)) {
			if (data > 0) {
				int m = 0;
				m = Mathf.Min (Builder.pukTex - 1, (int)((hp - data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
				BuildFace (meshBuilder, stair, 1, direction, pos, m);
				if (createCollider)
					BuildColliderFace (colliderBuilder, stair, 1, direction, pos);
			} else {
				BuildFace(meshBuilder, stair, 1, direction, pos);
				if (createCollider)
					BuildColliderFace(colliderBuilder, stair, 1, direction, pos);
			}
		}
		if (StairBuilder2.IsFaceVisible(index, CubeSide.Right, direction, chunk)) {
			if (data > 0) {
				int m = 0;
				m = Mathf.Min (Builder.pukTex - 1, (int)((hp - data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
				BuildFace(meshBuilder, stair, 2, direction, pos, m);
				if (createCollider)
					BuildColliderFace(colliderBuilder, stair, 2, direction, pos);
			} else {
				BuildFace(meshBuilder, stair, 2, direction, pos);
				if (createCollider)
					BuildColliderFace(colliderBuilder, stair, 2, direction, pos);
			}
		}
		if (StairBuilder2.IsFaceVisible(index, CubeSide.Left, direction, chunk)) {
			if (data > 0) {
				int m = 0;
				m = Mathf.Min (Builder.pukTex - 1, (int)((hp - data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
				BuildFace(meshBuilder, stair, 3, direction, pos, m);
				if (createCollider)
					BuildColliderFace(colliderBuilder, stair, 3, direction, pos);
			} else {
				BuildFace(meshBuilder, stair, 3, direction, pos);
				if (createCollider)
					BuildColliderFace(colliderBuilder, stair, 3, direction, pos);
			}
		}
		if (data > 0) {
			int m = 0;
			m = Mathf.Min (Builder.pukTex - 1, (int)((hp - data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
			BuildFace(meshBuilder, stair, 4, direction, pos, m);
			if (createCollider)
				BuildColliderFace(colliderBuilder, stair, 4, direction, pos);
		} else {
			BuildFace(meshBuilder, stair, 4, direction, pos);
			if (createCollider)
				BuildColliderFace(colliderBuilder, stair, 4, direction, pos);
		}
		if (StairBuilder2.IsFaceVisible(index, CubeSide.Bottom, direction, chunk)) {
			if (data > 0) {
				int m = 0;
				m = Mathf.Min (Builder.pukTex - 1, (int)((hp - data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
				BuildFace(meshBuilder, stair, 5, direction, pos, m);
				if (createCollider)
					BuildColliderFace(colliderBuilder, stair, 5, direction, pos);
			} else {
				BuildFace(meshBuilder, stair, 5, direction, pos);
				if (createCollider)
					BuildColliderFace(colliderBuilder, stair, 5, direction, pos);
			}
		}
		// Water faces are added only for a block at local y 4 in the chunk at y 1, after all stair
		// faces; BuildPuklina appends their crack UVs under the same condition and in the same
		// position.
		if (block.water) {
			if (chunk.position.y == 1 && pos.y == 4) {
				BuildFace(meshBuilder, 4, stair.waterTopLOD0, stair.waterTopLOD1, direction, pos);
				BuildFace(meshBuilder, 5, stair.waterBottomLOD0, stair.waterBottomLOD1, direction, pos);
				if (createCollider) {
					BuildColliderFace(colliderBuilder, 4, stair.waterTopLOD0, direction, pos);
					BuildColliderFace(colliderBuilder, 5, stair.waterBottomLOD0, direction, pos);
				}
			}
		}
	}

	/// <summary>
	/// Emits only the crack UV set for a block, using the same faces, visibility tests, order and
	/// stage formula as Build. Each face gets one crack UV per vertex.
	/// </summary>
	public static void BuildPuklina (MeshBuilder meshBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk) {
		BlockDirection direction = block.direction;
		float hp = block.block.hp;
		byte data = block.data;
		if (data > 0) {
			int m = 0;
			m = Mathf.Min (Builder.pukTex - 1, (int)((hp - data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
			meshBuilder.AddTexCoords2 (texCoords [0], CrackUV.uvs [m]);
		} else {
			meshBuilder.AddTexCoords2 (texCoords [0], CrackUV.uvs [0]);
		}
		if (StairBuilder2.IsFaceVisible(index, CubeSide.Back, direction, chunk)) {
			if (data > 0) {
				int m = 0;
				m = Mathf.Min (Builder.pukTex - 1, (int)((hp - data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
				meshBuilder.AddTexCoords2 (texCoords [1], CrackUV.uvs [m]);
			} else {
				meshBuilder.AddTexCoords2 (texCoords [1], CrackUV.uvs [0]);
			}
		}
		if (StairBuilder2.IsFaceVisible(index, CubeSide.Right, direction, chunk)) {
			if (data > 0) {
				int m = 0;
				m = Mathf.Min (Builder.pukTex - 1, (int)((hp - data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
				meshBuilder.AddTexCoords2 (texCoords [2], CrackUV.uvs [m]);
			} else {
				meshBuilder.AddTexCoords2 (texCoords [2], CrackUV.uvs [0]);
			}
		}
		if (StairBuilder2.IsFaceVisible(index, CubeSide.Left, direction, chunk)) {
			if (data > 0) {
				int m = 0;
				m = Mathf.Min (Builder.pukTex - 1, (int)((hp - data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
				meshBuilder.AddTexCoords2 (texCoords [3], CrackUV.uvs [m]);
			} else {
				meshBuilder.AddTexCoords2 (texCoords [3], CrackUV.uvs [0]);
			}
		}
		if (data > 0) {
			int m = 0;
			m = Mathf.Min (Builder.pukTex - 1, (int)((hp - data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
			meshBuilder.AddTexCoords2 (texCoords [4], CrackUV.uvs [m]);
		} else {
			meshBuilder.AddTexCoords2 (texCoords [4], CrackUV.uvs [0]);
		}
		if (StairBuilder2.IsFaceVisible(index, CubeSide.Bottom, direction, chunk)) {
			if (data > 0) {
				int m = 0;
				m = Mathf.Min (Builder.pukTex - 1, (int)((hp - data/(15f/hp))/(hp/Builder.pukTex)+0.2f));
				meshBuilder.AddTexCoords2 (texCoords [5], CrackUV.uvs [m]);
			} else {
				meshBuilder.AddTexCoords2 (texCoords [5], CrackUV.uvs [0]);
			}
		}
		if (block.water) {
			if (chunk.position.y == 1 && pos.y == 4) {
				// One call for each of the two water faces, always at stage 0, matching the top
				// and bottom water faces that Build adds.
				meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
				meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
			}
		}
	} 

	/// <summary>
	/// Rotates the local side by the block direction, then treats every side as visible except
	/// Bottom, which counts only when the chunk's block below index is invisible.
	/// </summary>
	static bool IsFaceVisible(int index, CubeSide side, BlockDirection dir, Chunk chunk) {
		side = CubeBlock.TransformSide(side, dir);
		return (side == CubeSide.Front || 
			side == CubeSide.Back || 
			side == CubeSide.Right || 
			side == CubeSide.Left || 
			side == CubeSide.Top || 
			(side == CubeSide.Bottom && chunk.
				GetBottomBlock(index).IsInVisible()));
	}

	/// <summary>
	/// Appends one stair face to both LODs with crack stage 0. It adds the same index list for each
	/// LOD with that LOD's material, vertices offset by pos and rotated by direction, UVs mapped
	/// into each LOD's rect, and one normal per vertex. The topology entry records the face index
	/// cast to CubeSide and the vertex count.
	/// </summary>
	static void BuildFace(MeshBuilder builder, StairBlock2 block, int index, BlockDirection direction, LocalPosition pos) {
		Face faceLOD0 = block.faceLOD0;
		Face faceLOD1 = block.faceLOD1;
		int vertCount = vertices[index].Length;
		builder.AddIndices(indices[index], indices[index], faceLOD0.materialID, faceLOD1.materialID);
		builder.AddVertices(vertices[index], (Vector3)pos, direction);
		builder.AddTexCoords(texCoords[index], texCoords[index], faceLOD0.rect, faceLOD1.rect);
		builder.AddTexCoords2 (texCoords [index], CrackUV.uvs [0]);
		builder.AddNormals((Vector3)directions[index], vertCount, direction);
		builder.topology.Add(new BlockTopology(pos, BlockTopologyType.Stair, vertCount, (CubeSide)index));
	}

	/// <summary>
	/// Identical to the overload above except that the crack UVs come from stage puklina, which
	/// must index into CrackUV.uvs.
	/// </summary>
	static void BuildFace(MeshBuilder builder, StairBlock2 block, int index, BlockDirection direction, LocalPosition pos, int puklina) {
		Face faceLOD0 = block.faceLOD0;
		Face faceLOD1 = block.faceLOD1;
		int vertCount = vertices[index].Length;
		builder.AddIndices(indices[index], indices[index], faceLOD0.materialID, faceLOD1.materialID);
		builder.AddVertices(vertices[index], (Vector3)pos, direction);
		builder.AddTexCoords(texCoords[index], texCoords[index], faceLOD0.rect, faceLOD1.rect);
		builder.AddTexCoords2 (texCoords [index], CrackUV.uvs [puklina]);
		builder.AddNormals((Vector3)directions[index], vertCount, direction);
		builder.topology.Add(new BlockTopology(pos, BlockTopologyType.Stair, vertCount, (CubeSide)index));
	}

	/// <summary>
	/// Builds a water face through CubeBuilder. An even index is handled as the top and an odd one
	/// as the bottom, both for the FluidBuilder offset side (4 or 5) and for the vertical shift:
	/// with pos.y 4, the even face is placed from y 3.8 and the odd one from 4.8.
	/// </summary>
	static void BuildFace(MeshBuilder builder, int index, Face faceLOD0, Face faceLOD1, BlockDirection direction, LocalPosition pos) {
		Rect rect = FluidBuilder.Offset(new Rect(0f ,0f, 1f, 1f), (CubeSide)((index%2==0)?4:5), pos);
		CubeBuilder.BuildFace(builder, index, rect, rect, faceLOD0.materialID, faceLOD1.materialID, new Vector3(
			pos.x,
			pos.y+((index%2==0)?-0.2f:0.8f),
			pos.z));
	}

	/// <summary>
	/// Collider counterpart of the stair BuildFace: the same index list and rotated vertices, with
	/// the LOD0 material only and no UVs or normals.
	/// </summary>
	static void BuildColliderFace(ColliderBuilder builder, StairBlock2 block, int index, BlockDirection direction, LocalPosition pos) {
		Face faceLOD0 = block.faceLOD0;
		builder.AddIndices(indices[index], faceLOD0.materialID);
		builder.AddVertices(vertices[index], (Vector3)pos, direction);
	}

	/// <summary>
	/// Uses the same vertical shift as the water BuildFace, so each collider face sits where its
	/// visible face does.
	/// </summary>
	static void BuildColliderFace(ColliderBuilder builder, int index, Face face, BlockDirection direction, LocalPosition pos) {
		CubeBuilder.BuildColliderFace(builder, index, face.materialID, new Vector3(
			pos.x,
			pos.y+((index%2==0)?-0.2f:0.8f),
			pos.z));
	}

	/// <summary>
	/// Builds a standalone stair at the origin facing FORWARD with all six faces and crack stage 0.
	/// No visibility test is possible here because there is no chunk. The collider builder stays
	/// empty when createCollider is off.
	/// </summary>
	public static ReturnBuilder Build(StairBlock2 stair) {
		MeshBuilder meshBuilder = new MeshBuilder();
		ColliderBuilder colliderBuilder = new ColliderBuilder();
		BlockDirection direction = BlockDirection.FORWARD;
		StairBuilder2.BuildFace(meshBuilder, stair, 0, direction, LocalPosition.zero);
		StairBuilder2.BuildFace(meshBuilder, stair, 1, direction, LocalPosition.zero);
		StairBuilder2.BuildFace(meshBuilder, stair, 2, direction, LocalPosition.zero);
		StairBuilder2.BuildFace(meshBuilder, stair, 3, direction, LocalPosition.zero);
		StairBuilder2.BuildFace(meshBuilder, stair, 4, direction, LocalPosition.zero);
		StairBuilder2.BuildFace(meshBuilder, stair, 5, direction, LocalPosition.zero);
		if (stair.createCollider) {
			StairBuilder2.BuildColliderFace(colliderBuilder, stair, 0, direction, LocalPosition.zero);
			StairBuilder2.BuildColliderFace(colliderBuilder, stair, 1, direction, LocalPosition.zero);
			StairBuilder2.BuildColliderFace(colliderBuilder, stair, 2, direction, LocalPosition.zero);
			StairBuilder2.BuildColliderFace(colliderBuilder, stair, 3, direction, LocalPosition.zero);
			StairBuilder2.BuildColliderFace(colliderBuilder, stair, 4, direction, LocalPosition.zero);
			StairBuilder2.BuildColliderFace(colliderBuilder, stair, 5, direction, LocalPosition.zero);
		}
		return new ReturnBuilder(meshBuilder, colliderBuilder);
	}
}
