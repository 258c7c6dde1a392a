/*
 * Turns cube blocks into mesh and collider geometry. For a block inside a chunk, Build tests each
 * of the six neighbors. For each exposed side it picks the LOD0 and LOD1 faces and adds them to
 * the MeshBuilder together with a crack UV and a topology entry, and it can also add a collider
 * face. BuildPuklina runs the same six tests in the same order but appends only crack UVs, so the
 * two methods must stay in step. Side textures follow the block's facing through GetFaceLOD0 and
 * GetFaceLOD1, while top and bottom pass the facing on to the builder.
 */
using UnityEngine;

public static class CubeBuilder {
	/// <summary>
	/// Side index 0 to 5 means front, back, right, left, top, bottom throughout this file. It
	/// selects the vertex set and normal from BoxBuilder and becomes the BlockTopologyType of the
	/// face. Collider faces use the LOD0 material only.
	/// </summary>
	public static void Build (MeshBuilder builder, ColliderBuilder colliderBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk, bool createCollider) {
		CubeBlock cube = (CubeBlock)block.block;
		BlockDirection dir = block.direction;

		// leaf and glass describe this block, and the visibility tests use them to decide whether
		// a neighbor of the same kind hides a face.
		bool leaf = block.IsLeaf();
		bool glass = block.IsGlass();

		float hp = block.block.hp;
		byte data = block.data;

		// Crack stage. For non-zero hp the expression reduces to pukTex * (1 - data / 15) + 0.2,
		// so hp cancels out. With pukTex = 5 and data = 6 it gives 5 * 0.6 + 0.2 = 3.2, truncated
		// to 3. At data = 0 it would be pukTex + 0.2, which Min clamps to pukTex - 1, but that
		// case takes the undamaged path below anyway. If canPuklina is false the stage stays 0.
		int puknutie = 0;
		if (cube.canPuklina) {
			puknutie = Mathf.Min (Builder.pukTex - 1, (int)((hp - data / (15.0f / hp) ) / ( hp / Builder.pukTex) + 0.2f));
		}

		if (IsFrontVisible (pos, index, chunk, leaf, glass)) {
			Face faceLOD0 = GetFaceLOD0(cube, dir, CubeSide.Front);
			Face faceLOD1 = GetFaceLOD1(cube, dir, CubeSide.Front);
			// Only a damaged block, with data above 0, gets the computed crack UV. Otherwise the
			// BuildFace overload writes CrackUV.uvs[0].
			if (data > 0) {
				BuildFace(builder, 0, faceLOD0, faceLOD1, pos, puknutie);
			} else {
				BuildFace (builder, 0, faceLOD0, faceLOD1, pos);
			}
			// The collider face uses the same visibility test as the render face, so hidden sides
			// get no collision either.
			if (createCollider) BuildColliderFace (colliderBuilder, 0, faceLOD0, pos);
		}
		if(IsBackVisible(pos, index, chunk, leaf, glass)) {
			Face faceLOD0 = GetFaceLOD0(cube, dir, CubeSide.Back);
			Face faceLOD1 = GetFaceLOD1(cube, dir, CubeSide.Back);
			if(data > 0) {
				BuildFace(builder, 1, faceLOD0, faceLOD1, pos, puknutie);
			} else {
				BuildFace(builder, 1, faceLOD0, faceLOD1, pos);
			}
			if (createCollider) BuildColliderFace (colliderBuilder, 1, faceLOD0, pos);
		}
		if(IsRightVisible(pos, index, chunk, leaf, glass)) {
			Face faceLOD0 = GetFaceLOD0(cube, dir, CubeSide.Right);
			Face faceLOD1 = GetFaceLOD1(cube, dir, CubeSide.Right);
			if(data > 0) {
				BuildFace(builder, 2, faceLOD0, faceLOD1, pos, puknutie);
			} else {
				BuildFace (builder, 2, faceLOD0, faceLOD1, pos);
			}
			if (createCollider) BuildColliderFace (colliderBuilder, 2, faceLOD0, pos);
		}
		if(IsLeftVisible(pos, index, chunk, leaf, glass)) {
			Face faceLOD0 = GetFaceLOD0(cube, dir, CubeSide.Left);
			Face faceLOD1 = GetFaceLOD1(cube, dir, CubeSide.Left);
			if(data > 0) {
				BuildFace(builder, 3, faceLOD0, faceLOD1, pos, puknutie);
			} else {
				BuildFace (builder, 3, faceLOD0, faceLOD1, pos);
			}
			if (createCollider) BuildColliderFace (colliderBuilder, 3, faceLOD0, pos);
		}
		// Top and bottom skip the side remapping and take their faces straight from the cube. The
		// facing goes to BuildFace instead, which hands dir to AddVertices and AddFaceNormal.
		if(IsTopVisible(pos, index, chunk, leaf, glass)) {
			Face faceLOD0 = cube.topLOD0;
			Face faceLOD1 = cube.topLOD1;
			if(data > 0) {
				BuildFace(builder, 4, faceLOD0, faceLOD1, pos, dir, puknutie);
			} else {
				BuildFace (builder, 4, faceLOD0, faceLOD1, pos, dir);
			}
			if (createCollider) BuildColliderFace (colliderBuilder, 4, faceLOD0, pos);
		}
		if(IsBottomVisible(pos, index, chunk, leaf, glass)) {
			Face faceLOD0 = cube.bottomLOD0;
			Face faceLOD1 = cube.bottomLOD1;
			if(data > 0) {
				BuildFace(builder, 5, faceLOD0, faceLOD1, pos, dir, puknutie);
			} else {
				BuildFace (builder, 5, faceLOD0, faceLOD1, pos, dir);
			}
			if (createCollider) BuildColliderFace (colliderBuilder, 5, faceLOD0, pos);
		}
	}

	/// <summary>
	/// Refreshes only the second UV set. It must add exactly one entry per face, in the same side
	/// order and with the same visibility tests as Build, or the crack UVs fall out of step with
	/// the faces already built. Like Build, it checks canPuklina.
	/// </summary>
	public static void BuildPuklina (MeshBuilder builder, DataBlock block, LocalPosition pos, int index, Chunk chunk) {

		bool leaf = block.IsLeaf();
		bool glass = block.IsGlass();

		float hp = block.block.hp;
		byte data = block.data;

		// Same formula as in Build, so a refresh gives each face the crack UV that Build would
		// have given it.
		int puknutie = 0;
		if (((CubeBlock)block.block).canPuklina)
		puknutie = Mathf.Min (Builder.pukTex - 1, (int)((hp - data / (15.0f / hp) ) / ( hp / Builder.pukTex) + 0.2f));

		// Undamaged blocks still add the uvs[0] entry here, so every visible face gets one entry
		// either way.
		if (IsFrontVisible(pos, index, chunk, leaf, glass)) {
			if (data > 0) {
				builder.AddTexCoords2 (CrackUV.uvs [puknutie]);
			} else {
				builder.AddTexCoords2 (CrackUV.uvs [0]);
			}
		}
		if(IsBackVisible(pos, index, chunk, leaf, glass)) {
			if(data > 0) {
				builder.AddTexCoords2 (CrackUV.uvs [puknutie]);
			} else {
				builder.AddTexCoords2 (CrackUV.uvs [0]);
			}
		}
		if(IsRightVisible(pos, index, chunk, leaf, glass)) {
			if(data > 0) {
				builder.AddTexCoords2 (CrackUV.uvs [puknutie]);
			} else {
				builder.AddTexCoords2 (CrackUV.uvs [0]);
			}
		}
		if(IsLeftVisible(pos, index, chunk, leaf, glass)) {
			if(data > 0) {
				builder.AddTexCoords2 (CrackUV.uvs [puknutie]);
			} else {
				builder.AddTexCoords2 (CrackUV.uvs [0]);
			}
		}
		if(IsTopVisible(pos, index, chunk, leaf, glass)) {
			if(data > 0) {
				builder.AddTexCoords2 (CrackUV.uvs [puknutie]);
			} else {
				builder.AddTexCoords2 (CrackUV.uvs [0]);
			}
		}
		if(IsBottomVisible(pos, index, chunk, leaf, glass)) {
			if(data > 0) {
				builder.AddTexCoords2 (CrackUV.uvs [puknutie]);
			} else {
				builder.AddTexCoords2 (CrackUV.uvs [0]);
			}
		}
	}

	/// <summary>
	/// A face shows when the neighbor is empty; when it is invisible and neither leaf nor glass;
	/// when it is leaf and this block is not; or when it is glass and this block is not. So two
	/// leaf blocks, or two glass blocks, hide their shared face, while an opaque block next to leaf
	/// or glass still draws it. pos is not read here.
	/// </summary>
	public static bool IsFrontVisible(LocalPosition pos, int index, Chunk chunk, bool leaf, bool glass) {
		DataBlock frontBlock = chunk.GetFrontBlock(index);
		return frontBlock.IsEmpty () || (frontBlock.IsInVisible () && !frontBlock.IsLeaf () && !frontBlock.IsGlass ()) 
			|| (frontBlock.IsLeaf () && !leaf) || (frontBlock.IsGlass () && !glass);
	}
	
	public static bool IsBackVisible(LocalPosition pos, int index, Chunk chunk, bool leaf, bool glass) {
		DataBlock backBlock = chunk.GetBackBlock(index);
		return backBlock.IsEmpty () || (backBlock.IsInVisible () && !backBlock.IsLeaf () && !backBlock.IsGlass ()) 
			|| (backBlock.IsLeaf () && !leaf) || (backBlock.IsGlass () && !glass);
	}
	
	public static bool IsRightVisible(LocalPosition pos, int index, Chunk chunk, bool leaf, bool glass) {
		DataBlock rightBlock = chunk.GetRightBlock(index);
		return rightBlock.IsEmpty () || (rightBlock.IsInVisible () && !rightBlock.IsLeaf () && !rightBlock.IsGlass ()) 
			|| (rightBlock.IsLeaf () && !leaf) || (rightBlock.IsGlass () && !glass);
	}
	
	public static bool IsLeftVisible(LocalPosition pos, int index, Chunk chunk, bool leaf, bool glass) {
		DataBlock leftBlock = chunk.GetLeftBlock(index);
		return leftBlock.IsEmpty () || (leftBlock.IsInVisible () && !leftBlock.IsLeaf () && !leftBlock.IsGlass ()) 
			|| (leftBlock.IsLeaf () && !leaf) || (leftBlock.IsGlass () && !glass);
	}
	
	public static bool IsTopVisible(LocalPosition pos, int index, Chunk chunk, bool leaf, bool glass) {
		DataBlock topBlock = chunk.GetTopBlock(index);
		return topBlock.IsEmpty () || (topBlock.IsInVisible () && !topBlock.IsLeaf () && !topBlock.IsGlass ()) 
			|| (topBlock.IsLeaf () && !leaf) || (topBlock.IsGlass () && !glass);
	}
	
	public static bool IsBottomVisible(LocalPosition pos, int index, Chunk chunk, bool leaf, bool glass) {
		// A block on the lowest row of a chunk at height 0 never draws its bottom, and the
		// neighbor lookup is skipped for it.
		if(pos.y == 0) {
			if(chunk.position.y == 0) {
				return false;
			}
		}
		DataBlock bottomBlock = chunk.GetBottomBlock(index);
		return bottomBlock.IsEmpty () || (bottomBlock.IsInVisible () && !bottomBlock.IsLeaf () && !bottomBlock.IsGlass ()) 
			|| (bottomBlock.IsLeaf () && !leaf) || (bottomBlock.IsGlass () && !glass);
	}

	/// <summary>
	/// These overloads treat the block as neither leaf nor glass, so a leaf or glass neighbor
	/// always exposes the face.
	/// </summary>
	public static bool IsFrontVisible(LocalPosition pos, int index, Chunk chunk) {
		return IsFrontVisible(pos, index, chunk, false, false);
	}
	
	public static bool IsBackVisible(LocalPosition pos, int index, Chunk chunk) {
		return IsBackVisible(pos, index, chunk, false, false);
	}
	
	public static bool IsRightVisible(LocalPosition pos, int index, Chunk chunk) {
		return IsRightVisible(pos, index, chunk, false, false);
	}
	
	public static bool IsLeftVisible(LocalPosition pos, int index, Chunk chunk) {
		return IsLeftVisible(pos, index, chunk, false, false);
	}
	
	public static bool IsTopVisible(LocalPosition pos, int index, Chunk chunk) {
		return IsTopVisible(pos, index, chunk, false, false);
	}
	
	public static bool IsBottomVisible(LocalPosition pos, int index, Chunk chunk) {
		return IsBottomVisible(pos, index, chunk, false, false);
	}

	/// <summary>
	/// Maps a world side to the block's own face for its facing. Example: with dir RIGHT the Front
	/// side shows leftLOD0 and the Right side shows frontLOD0. Only the four horizontal sides are
	/// mapped; any other side or direction returns null.
	/// </summary>
	private static Face GetFaceLOD0(this CubeBlock block, BlockDirection dir, CubeSide side) {
		if (dir == BlockDirection.FORWARD) {
			if(side == CubeSide.Front) return block.frontLOD0;
			if(side == CubeSide.Back) return block.backLOD0;
			if(side == CubeSide.Right) return block.rightLOD0;
			if(side == CubeSide.Left) return block.leftLOD0;
		}
		if (dir == BlockDirection.RIGHT) {
			if(side == CubeSide.Front) return block.leftLOD0;
			if(side == CubeSide.Back) return block.rightLOD0;
			if(side == CubeSide.Right) return block.frontLOD0;
			if(side == CubeSide.Left) return block.backLOD0;
		}
		if (dir == BlockDirection.BACKWARD) {
			if(side == CubeSide.Front) return block.backLOD0;
			if(side == CubeSide.Back) return block.frontLOD0;
			if(side == CubeSide.Right) return block.leftLOD0;
			if(side == CubeSide.Left) return block.rightLOD0;
		}
		if (dir == BlockDirection.LEFT) {
			if(side == CubeSide.Front) return block.rightLOD0;
			if(side == CubeSide.Back) return block.leftLOD0;
			if(side == CubeSide.Right) return block.backLOD0;
			if(side == CubeSide.Left) return block.frontLOD0;
		}
		return null;
	}
	
	/// <summary>
	/// Same table as GetFaceLOD0 but reading the LOD1 faces, so the two must be changed together.
	/// </summary>
	private static Face GetFaceLOD1(this CubeBlock block, BlockDirection dir, CubeSide side) {
		if (dir == BlockDirection.FORWARD) {
			if(side == CubeSide.Front) return block.frontLOD1;
			if(side == CubeSide.Back) return block.backLOD1;
			if(side == CubeSide.Right) return block.rightLOD1;
			if(side == CubeSide.Left) return block.leftLOD1;
		}
		if (dir == BlockDirection.RIGHT) {
			if(side == CubeSide.Front) return block.leftLOD1;
			if(side == CubeSide.Back) return block.rightLOD1;
			if(side == CubeSide.Right) return block.frontLOD1;
			if(side == CubeSide.Left) return block.backLOD1;
		}
		if (dir == BlockDirection.BACKWARD) {
			if(side == CubeSide.Front) return block.backLOD1;
			if(side == CubeSide.Back) return block.frontLOD1;
			if(side == CubeSide.Right) return block.leftLOD1;
			if(side == CubeSide.Left) return block.rightLOD1;
		}
		if (dir == BlockDirection.LEFT) {
			if(side == CubeSide.Front) return block.rightLOD1;
			if(side == CubeSide.Back) return block.leftLOD1;
			if(side == CubeSide.Right) return block.backLOD1;
			if(side == CubeSide.Left) return block.frontLOD1;
		}
		return null;
	}

	/// <summary>
	/// Each BuildFace overload appends, in this order: face indices for both LOD materials, the
	/// side's vertices, its normal, the LOD0 and LOD1 texture rects, one crack UV and a topology
	/// entry. Overloads without a crack argument write CrackUV.uvs[0].
	/// </summary>
	public static void BuildFace(MeshBuilder builder, int iSide, Face faceLOD0, Face faceLOD1, LocalPosition pos) {
		builder.AddFaceIndices(faceLOD0.materialID, faceLOD1.materialID);
		builder.AddVertices(BoxBuilder.vertices[iSide], pos);
		builder.AddFaceNormal(BoxBuilder.directions[iSide]);
		builder.AddTexCoords(faceLOD0.rect, faceLOD1.rect);
		builder.AddTexCoords2 (CrackUV.uvs [0]);
		builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)(byte)iSide));
	}

	public static void BuildFace(MeshBuilder builder, int iSide, Rect texCoordLOD0, Rect texCoordLOD1, int materialIDLOD0, int materialIDLOD1, LocalPosition pos) {
		builder.AddFaceIndices(materialIDLOD0, materialIDLOD1);
		builder.AddVertices(BoxBuilder.vertices[iSide], pos);
		builder.AddFaceNormal(BoxBuilder.directions[iSide]);
		builder.AddTexCoords(texCoordLOD0, texCoordLOD1);
		builder.AddTexCoords2 (CrackUV.uvs [0]);
		builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)(byte)iSide));
	}

	/// <summary>
	/// Takes the crack index from the caller, which must be a valid index into CrackUV.uvs.
	/// </summary>
	public static void BuildFace(MeshBuilder builder, int iSide, Rect texCoordLOD0, Rect texCoordLOD1, int materialIDLOD0, int materialIDLOD1, LocalPosition pos, int crack) {
		builder.AddFaceIndices(materialIDLOD0, materialIDLOD1);
		builder.AddVertices(BoxBuilder.vertices[iSide], pos);
		builder.AddFaceNormal(BoxBuilder.directions[iSide]);
		builder.AddTexCoords(texCoordLOD0, texCoordLOD1);
		builder.AddTexCoords2 (CrackUV.uvs [crack]);
		builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)(byte)iSide));
	}

	/// <summary>
	/// Takes a fractional position. The topology entry truncates each coordinate and adds 1 to y: a
	/// top water face built at y 4 arrives here as 3.8, so it is recorded at (int)3.8 + 1 = 4.
	/// </summary>
	public static void BuildFace(MeshBuilder builder, int iSide, Rect texCoordLOD0, Rect texCoordLOD1, int materialIDLOD0, int materialIDLOD1, Vector3 pos) {
		builder.AddFaceIndices(materialIDLOD0, materialIDLOD1);
		builder.AddVertices(BoxBuilder.vertices[iSide], pos);
		builder.AddFaceNormal(BoxBuilder.directions[iSide]);
		builder.AddTexCoords(texCoordLOD0, texCoordLOD1);
		builder.AddTexCoords2 (CrackUV.uvs [0]);
		builder.topology.Add(new BlockTopology(new LocalPosition((int)pos.x, (int)pos.y + 1, (int)pos.z), (BlockTopologyType)(byte)iSide));
	}

	/// <summary>
	/// Passes dir to the vertex and normal calls; Build uses this for top and bottom faces.
	/// </summary>
	public static void BuildFace(MeshBuilder builder, int iSide, Face faceLOD0, Face faceLOD1, LocalPosition pos, BlockDirection dir) {
		builder.AddFaceIndices(faceLOD0.materialID, faceLOD1.materialID);
		builder.AddVertices(BoxBuilder.vertices[iSide], pos, dir);
		builder.AddFaceNormal(BoxBuilder.directions[iSide], dir);
		builder.AddTexCoords(faceLOD0.rect, faceLOD1.rect);
		builder.AddTexCoords2 (CrackUV.uvs [0]);
		builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)(byte)iSide));
	}

	public static void BuildFace(MeshBuilder builder, int iSide, Face faceLOD0, Face faceLOD1, LocalPosition pos, int puknutie) {
		builder.AddFaceIndices(faceLOD0.materialID, faceLOD1.materialID);
		builder.AddVertices(BoxBuilder.vertices[iSide], pos);
		builder.AddFaceNormal(BoxBuilder.directions[iSide]);
		builder.AddTexCoords(faceLOD0.rect, faceLOD1.rect);
		builder.AddTexCoords2 (CrackUV.uvs [puknutie]);
		builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)(byte)iSide));
	}

	public static void BuildFace(MeshBuilder builder, int iSide, Face faceLOD0, Face faceLOD1, LocalPosition pos, BlockDirection dir, int puknutie) {
		builder.AddFaceIndices(faceLOD0.materialID, faceLOD1.materialID);
		builder.AddVertices(BoxBuilder.vertices[iSide], pos, dir);
		builder.AddFaceNormal(BoxBuilder.directions[iSide], dir);
		builder.AddTexCoords(faceLOD0.rect, faceLOD1.rect);
		builder.AddTexCoords2 (CrackUV.uvs [puknutie]);
		builder.topology.Add(new BlockTopology(pos, (BlockTopologyType)(byte)iSide));
	}

	/// <summary>
	/// Collider faces carry one material index and vertices only, with no normals, UVs or topology.
	/// </summary>
	public static void BuildColliderFace(ColliderBuilder builder, int iSide, Face face, LocalPosition pos) {
		builder.AddFaceIndices(face.materialID);
		builder.AddVertices(BoxBuilder.vertices[iSide], pos);
	}
	
	public static void BuildColliderFace(ColliderBuilder builder, int iSide, int materialID, LocalPosition pos) {
		builder.AddFaceIndices(materialID);
		builder.AddVertices(BoxBuilder.vertices[iSide], pos);
	}

	public static void BuildColliderFace(ColliderBuilder builder, int iSide, int materialID, Vector3 pos) {
		builder.AddFaceIndices(materialID);
		builder.AddVertices(BoxBuilder.vertices[iSide], pos);
	}
	
	public static void BuildColliderFace(ColliderBuilder builder, int iSide, Face face, LocalPosition pos, BlockDirection dir) {
		builder.AddFaceIndices(face.materialID);
		builder.AddVertices(BoxBuilder.vertices[iSide], pos, dir);
	}

	/// <summary>
	/// Builds all six faces at LocalPosition.zero with no neighbor tests and no facing, so each
	/// side uses its own face and the undamaged crack UV. Here collider faces depend on
	/// cube.createCollider, not on a caller flag.
	/// </summary>
	public static ReturnBuilder Build(CubeBlock cube) {
		MeshBuilder builder = new MeshBuilder();
		ColliderBuilder colliderBuilder = new ColliderBuilder ();

		LocalPosition pos = LocalPosition.zero;

		BuildFace(builder, 0, cube.frontLOD0, cube.frontLOD1, pos);
		BuildFace(builder, 1, cube.backLOD0, cube.backLOD1, pos);
		BuildFace(builder, 2, cube.rightLOD0, cube.rightLOD1, pos);
		BuildFace(builder, 3, cube.leftLOD0, cube.leftLOD1, pos);
		BuildFace(builder, 4, cube.topLOD0, cube.topLOD1, pos);
		BuildFace(builder, 5, cube.bottomLOD0, cube.bottomLOD1, pos);

		if (cube.createCollider) {
			BuildColliderFace (colliderBuilder, 0, cube.frontLOD0, pos);
			BuildColliderFace (colliderBuilder, 1, cube.backLOD0, pos);
			BuildColliderFace (colliderBuilder, 2, cube.rightLOD0, pos);
			BuildColliderFace (colliderBuilder, 3, cube.leftLOD0, pos);
			BuildColliderFace (colliderBuilder, 4, cube.topLOD0, pos);
			BuildColliderFace (colliderBuilder, 5, cube.bottomLOD0, pos);
		}

		return new ReturnBuilder (builder, colliderBuilder);
	}

	/// <summary>
	/// True if any of the six neighbors is non-empty and wood.
	/// </summary>
	private static bool IsNeighborWood(int index, Chunk chunk) {
		if (!chunk.GetFrontBlock(index).IsEmpty() && chunk.GetFrontBlock(index).IsWood()) return true;
		if (!chunk.GetBackBlock(index).IsEmpty() && chunk.GetBackBlock(index).IsWood()) return true;
		if (!chunk.GetRightBlock(index).IsEmpty() && chunk.GetRightBlock(index).IsWood()) return true;
		if (!chunk.GetLeftBlock(index).IsEmpty() && chunk.GetLeftBlock(index).IsWood()) return true;
		if (!chunk.GetTopBlock(index).IsEmpty() && chunk.GetTopBlock(index).IsWood()) return true;
		if (!chunk.GetBottomBlock(index).IsEmpty() && chunk.GetBottomBlock(index).IsWood()) return true;
		return false;
	}
}
