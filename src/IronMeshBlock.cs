/*
 * Builds the mesh and collider of a thin wire mesh panel, 0.01 thick, that joins up with its four
 * horizontal neighbours. Build reads the four IsXSolid tests and trims an x panel and a z panel to
 * run from the centre only towards connecting sides. Unlike the glass pane, the post is always
 * emitted and doors do not connect. BuildPuklina mirrors the same box choices for the crack
 * overlay. Both methods add a water surface pair at one fixed height.
 */
using UnityEngine;

public class IronMeshBlock : Block
{
	/// <summary>
	/// LOD0 face for every box; its rect and material are also used for colliders.
	/// </summary>
	public Face faceLOD0;

	/// <summary>
	/// Water surface faces: the top pair for face index 4, the bottom pair for index 5.
	/// </summary>
	public Face waterTopLOD0;

	public Face waterBottomLOD0;

	public Face faceLOD1;

	public Face waterTopLOD1;

	public Face waterBottomLOD1;

	/// <summary>
	/// Central post, 0.01 across in x and z and full height, built in every case.
	/// </summary>
	public static readonly Box box = Box.CenterSize(new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.01f, 1f, 0.01f));

	/// <summary>
	/// Panel of size 1 along x, trimmed at a non-connecting x side to stop at 0.5.
	/// </summary>
	public static readonly Box xBox1 = Box.CenterSize(new Vector3(0.5f, 0.5f, 0.5f), new Vector3(1f, 1f, 0.01f));

	/// <summary>
	/// Panel of size 1 along z, trimmed at a non-connecting z side to stop at 0.5.
	/// </summary>
	public static readonly Box zBox1 = Box.CenterSize(new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.01f, 1f, 1f));

	public override void Build(MeshBuilder meshBuilder, ColliderBuilder colliderBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		int materialIDLOD0 = faceLOD0.materialID;
		int materialIDLOD1 = faceLOD1.materialID;
		Box post = IronMeshBlock.box;
		Box xArm = IronMeshBlock.xBox1;
		Box zArm = IronMeshBlock.zBox1;

		bool backSolid = IsBackSolid(index, chunk);
		bool frontSolid = IsFrontSolid(index, chunk);
		bool leftSolid = IsLeftSolid(index, chunk);
		bool rightSolid = IsRightSolid(index, chunk);

		// Example: back solid and front not, so zArm.max.z becomes 0.5 and the z panel covers only
		// the back half of the cell.
		if (!leftSolid) xArm.min.x = 0.5f;
		if (!rightSolid) xArm.max.x = 0.5f;
		if (!backSolid) zArm.min.z = 0.5f;
		if (!frontSolid) zArm.max.z = 0.5f;

		// The post is added unconditionally, so even with one or more panels it still sits at the
		// centre.
		BoxBuilder.AddBox(meshBuilder, post, faceLOD0.rect, faceLOD1.rect, pos, materialIDLOD0, materialIDLOD1);
		if (block.block.createCollider) BoxBuilder.AddColliderBox(colliderBuilder, post, faceLOD0.rect, pos, materialIDLOD0);

		if (leftSolid || rightSolid)
		{
			BoxBuilder.AddBox(meshBuilder, xArm, faceLOD0.rect, faceLOD1.rect, pos, materialIDLOD0, materialIDLOD1);
			if (block.block.createCollider) BoxBuilder.AddColliderBox(colliderBuilder, xArm, faceLOD0.rect, pos, materialIDLOD0);
		}

		if (backSolid || frontSolid)
		{
			BoxBuilder.AddBox(meshBuilder, zArm, faceLOD0.rect, faceLOD1.rect, pos, materialIDLOD0, materialIDLOD1);
			if (block.block.createCollider) BoxBuilder.AddColliderBox(colliderBuilder, zArm, faceLOD0.rect, pos, materialIDLOD0);
		}

		// Water faces only for a water-flagged block at local y 4 in a chunk with y position 1.
		if (block.water)
		{
			if (chunk.position.y == 1 && pos.y == 4)
			{
				BuildFace(meshBuilder, 4, waterTopLOD0, waterTopLOD1, block.direction, pos);
				BuildFace(meshBuilder, 5, waterBottomLOD0, waterBottomLOD1, block.direction, pos);

				if (block.block.createCollider)
				{
					BuildColliderFace(colliderBuilder, 4, waterTopLOD0, block.direction, pos);
					BuildColliderFace(colliderBuilder, 5, waterBottomLOD0, block.direction, pos);
				}
			}
		}
	}
	/// <summary>
	/// Crack overlay using the same post and panel rules as Build, so each overlay box matches a
	/// mesh box.
	/// </summary>
	public override void BuildPuklina(MeshBuilder meshBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		Box post = IronMeshBlock.box;
		Box xArm = IronMeshBlock.xBox1;
		Box zArm = IronMeshBlock.zBox1;

		bool backSolid = IsBackSolid(index, chunk);
		bool frontSolid = IsFrontSolid(index, chunk);
		bool leftSolid = IsLeftSolid(index, chunk);
		bool rightSolid = IsRightSolid(index, chunk);
		if (!leftSolid) xArm.min.x = 0.5f;
		if (!rightSolid) xArm.max.x = 0.5f;
		if (!backSolid) zArm.min.z = 0.5f;
		if (!frontSolid) zArm.max.z = 0.5f;
		BoxBuilder.AddPuklinaBox(meshBuilder, post);
		if (leftSolid || rightSolid) BoxBuilder.AddPuklinaBox(meshBuilder, xArm);
		if (backSolid || frontSolid) BoxBuilder.AddPuklinaBox(meshBuilder, zArm);

		if (block.water)
		{
			if (chunk.position.y == 1 && pos.y == 4)
			{
				// Two entries pairing with the two water faces Build emits under the identical
				// condition.
				meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
				meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
			}
		}
	}

	/// <summary>
	/// Even index gives a TOP face lowered to pos.y - 0.2, odd a BOTTOM face raised to pos.y + 0.8,
	/// using a unit rect shifted by FluidBuilder.Offset for both LODs.
	/// </summary>
	private static void BuildFace(MeshBuilder builder, int index, Face faceLOD0, Face faceLOD1, BlockDirection direction, LocalPosition pos)
	{
		Rect rect = FluidBuilder.Offset(new Rect(0f, 0f, 1f, 1f), index % 2 == 0 ? CubeSide.TOP : CubeSide.BOTTOM, pos);
		CubeBuilder.BuildFace(builder, index, rect, rect, faceLOD0.materialID, faceLOD1.materialID, new Vector3(pos.x, pos.y + (index % 2 == 0 ? -0.2f : 0.8f), pos.z));
	}

	private static void BuildColliderFace(ColliderBuilder builder, int index, Face face, BlockDirection direction, LocalPosition pos)
	{
		// Same parity-based vertical offset as BuildFace, applied to a collider face.
		CubeBuilder.BuildColliderFace(builder, index, face.materialID, new Vector3(pos.x, pos.y + (index % 2 == 0 ? -0.2f : 0.8f), pos.z));
	}

	/// <summary>
	/// Connects only to another iron mesh block or to ground, cube or wood blocks; a null neighbour
	/// matches none of these and returns false.
	/// </summary>
	public static bool IsFrontSolid(int index, Chunk chunk)
	{
		Block block = chunk.GetFrontBlock(index).block;
		return block is IronMeshBlock || block is GroundBlock || block is CubeBlock || block is WoodBlock;
	}

	public static bool IsBackSolid(int index, Chunk chunk)
	{
		Block block = chunk.GetBackBlock(index).block;
		return block is IronMeshBlock || block is GroundBlock || block is CubeBlock || block is WoodBlock;
	}

	public static bool IsRightSolid(int index, Chunk chunk)
	{
		Block block = chunk.GetRightBlock(index).block;
		return block is IronMeshBlock || block is GroundBlock || block is CubeBlock || block is WoodBlock;
	}

	public static bool IsLeftSolid(int index, Chunk chunk)
	{
		Block block = chunk.GetLeftBlock(index).block;
		return block is IronMeshBlock || block is GroundBlock || block is CubeBlock || block is WoodBlock;
	}

	public override bool CanCreateBlock(Vector3i pos, BlockDirection direction)
	{
		// Placement succeeds when any neighbour along Vector3i.directions is solid.
		foreach (Vector3i v in Vector3i.directions) if (Map.instance.GetBlock(pos + v).IsSolid()) return true;
		return false;
	}

	/// <summary>
	/// Preview with the post and both full-length panels at the origin, plus colliders when
	/// createCollider is set.
	/// </summary>
	public override ReturnBuilder Build()
	{
		MeshBuilder mesh = new MeshBuilder();
		ColliderBuilder collider = new ColliderBuilder();

		BoxBuilder.AddBox(mesh, box, faceLOD0.rect, faceLOD1.rect, LocalPosition.zero, faceLOD0.materialID, faceLOD1.materialID);
		BoxBuilder.AddBox(mesh, xBox1, faceLOD0.rect, faceLOD1.rect, LocalPosition.zero, faceLOD0.materialID, faceLOD1.materialID);
		BoxBuilder.AddBox(mesh, zBox1, faceLOD0.rect, faceLOD1.rect, LocalPosition.zero, faceLOD0.materialID, faceLOD1.materialID);

		if (createCollider)
		{
			BoxBuilder.AddColliderBox(collider, box, faceLOD0.rect, LocalPosition.zero, faceLOD0.materialID);
			BoxBuilder.AddColliderBox(collider, xBox1, faceLOD0.rect, LocalPosition.zero, faceLOD0.materialID);
			BoxBuilder.AddColliderBox(collider, zBox1, faceLOD0.rect, LocalPosition.zero, faceLOD0.materialID);
		}

		return new ReturnBuilder(mesh, collider);
	}

	public override Face GetPreviewFace()
	{
		return faceLOD1;
	}

	public override bool IsInVisible()
	{
		return true;
	}
}
