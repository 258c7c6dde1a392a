/*
 * Builds the mesh and collider of a thin glass pane that joins up with its four horizontal
 * neighbours. Build asks the four IsXSolid tests which sides hold a connecting block. It then
 * trims an x panel and a z panel so each runs from the cell centre only towards connecting sides,
 * and draws a lone post when nothing connects. BuildPuklina repeats the same choices so its
 * overlay boxes match, and both methods add a water surface pair at one fixed height. The
 * parameterless Build makes a preview with every piece at full length.
 */
using UnityEngine;

public class GlassBlock : Block
{
	/// <summary>
	/// Main LOD0 face: its rect and material texture the post and both panels, and the same rect
	/// and material are reused for every collider box.
	/// </summary>
	public Face faceLOD0;

	/// <summary>
	/// Water faces are used only by BuildFace and BuildColliderFace: the top pair for face index 4,
	/// the bottom pair for index 5.
	/// </summary>
	public Face waterTopLOD0;

	public Face waterBottomLOD0;

	public Face faceLOD1;

	public Face waterTopLOD1;

	public Face waterBottomLOD1;

	/// <summary>
	/// Vertical post, 0.05 wide in x and z and full height, centred in the cell; drawn only for an
	/// isolated pane.
	/// </summary>
	public static readonly Box box = Box.CenterSize(new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.05f, 1f, 0.05f));

	/// <summary>
	/// Panel of size 1 along x and 0.05 thick in z; Build moves its x ends to 0.5 on sides that do
	/// not connect.
	/// </summary>
	public static readonly Box xBox = Box.CenterSize(new Vector3(0.5f, 0.5f, 0.5f), new Vector3(1f, 1f, 0.05f));

	/// <summary>
	/// Panel of size 1 along z and 0.05 thick in x, trimmed on z the same way as xBox is on x.
	/// </summary>
	public static readonly Box zBox = Box.CenterSize(new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.05f, 1f, 1f));

	public override void Build(MeshBuilder meshBuilder, ColliderBuilder colliderBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		int materialIDLOD0 = faceLOD0.materialID;
		int materialIDLOD1 = faceLOD1.materialID;
		Box post = GlassBlock.box;
		Box xArm = GlassBlock.xBox;
		Box zArm = GlassBlock.zBox;
		// The four neighbour tests drive every later choice of which boxes to emit.
		bool backSolid = IsBackSolid(index, chunk);
		bool frontSolid = IsFrontSolid(index, chunk);
		bool leftSolid = IsLeftSolid(index, chunk);
		bool rightSolid = IsRightSolid(index, chunk);

		// Example: left solid, right not, so max.x becomes 0.5 and the x panel stops at the centre
		// on the right. With neither side solid, min and max both become 0.5, but that panel is
		// then skipped below.
		if (!leftSolid) xArm.min.x = 0.5f;
		if (!rightSolid) xArm.max.x = 0.5f;
		if (!backSolid) zArm.min.z = 0.5f;
		if (!frontSolid) zArm.max.z = 0.5f;

		// The post appears only when all four sides fail to connect; otherwise the panels meet at
		// the centre instead.
		if (!leftSolid && !rightSolid && !backSolid && !frontSolid)
		{
			BoxBuilder.AddBox(meshBuilder, post, faceLOD0.rect, faceLOD1.rect, pos, materialIDLOD0, materialIDLOD1);
			if (block.block.createCollider) BoxBuilder.AddColliderBox(colliderBuilder, post, faceLOD0.rect, pos, materialIDLOD0);
		}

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

		// Water faces are added only for a block flagged as water at local y 4 in a chunk whose y
		// position is 1; every other height gets none.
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
	/// Emits crack overlay boxes, choosing post and panels by exactly the same neighbour rules as
	/// Build.
	/// </summary>
	public override void BuildPuklina(MeshBuilder meshBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		Box post = GlassBlock.box;
		Box xArm = GlassBlock.xBox;
		Box zArm = GlassBlock.zBox;

		bool backSolid = IsBackSolid(index, chunk);
		bool frontSolid = IsFrontSolid(index, chunk);
		bool leftSolid = IsLeftSolid(index, chunk);
		bool rightSolid = IsRightSolid(index, chunk);
		if (!leftSolid) xArm.min.x = 0.5f;
		if (!rightSolid) xArm.max.x = 0.5f;
		if (!backSolid) zArm.min.z = 0.5f;
		if (!frontSolid) zArm.max.z = 0.5f;
		if (!leftSolid && !rightSolid && !backSolid && !frontSolid) BoxBuilder.AddPuklinaBox(meshBuilder, post);
		if (leftSolid || rightSolid) BoxBuilder.AddPuklinaBox(meshBuilder, xArm);
		if (backSolid || frontSolid) BoxBuilder.AddPuklinaBox(meshBuilder, zArm);

		if (block.water)
		{
			if (chunk.position.y == 1 && pos.y == 4)
			{
				// Two crack UV entries, one for each of the two water faces Build adds under the
				// same condition.
				meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
				meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
			}
		}
	}

	/// <summary>
	/// Shifts the unit rect with FluidBuilder.Offset and passes it for both LODs. Even index picks
	/// TOP at pos.y - 0.2 and odd picks BOTTOM at pos.y + 0.8, so index 4 lands at -0.2 and index 5
	/// at +0.8.
	/// </summary>
	private static void BuildFace(MeshBuilder builder, int index, Face faceLOD0, Face faceLOD1, BlockDirection direction, LocalPosition pos)
	{
		Rect rect = FluidBuilder.Offset(new Rect(0f, 0f, 1f, 1f), index % 2 == 0 ? CubeSide.TOP : CubeSide.BOTTOM, pos);
		CubeBuilder.BuildFace(builder, index, rect, rect, faceLOD0.materialID, faceLOD1.materialID, new Vector3(pos.x, pos.y + (index % 2 == 0 ? -0.2f : 0.8f), pos.z));
	}

	/// <summary>
	/// Collider counterpart of BuildFace, using the same vertical offset for each index parity.
	/// </summary>
	private static void BuildColliderFace(ColliderBuilder builder, int index, Face face, BlockDirection direction, LocalPosition pos)
	{
		CubeBuilder.BuildColliderFace(builder, index, face.materialID, new Vector3(pos.x, pos.y + (index % 2 == 0 ? -0.2f : 0.8f), pos.z));
	}

	/// <summary>
	/// A side connects for another glass pane, ground, cube or wood block, or for a door. IsDoor is
	/// called only after the block reference tests true, so a null neighbour yields false.
	/// </summary>
	public static bool IsFrontSolid(int index, Chunk chunk)
	{
		Block block = chunk.GetFrontBlock(index).block;
		return block is GlassBlock || block is GroundBlock || block is CubeBlock || block is WoodBlock || (block && block.IsDoor());
	}

	public static bool IsBackSolid(int index, Chunk chunk)
	{
		Block block = chunk.GetBackBlock(index).block;
		return block is GlassBlock || block is GroundBlock || block is CubeBlock || block is WoodBlock || (block && block.IsDoor());
	}

	public static bool IsRightSolid(int index, Chunk chunk)
	{
		Block block = chunk.GetRightBlock(index).block;
		return block is GlassBlock || block is GroundBlock || block is CubeBlock || block is WoodBlock || (block && block.IsDoor());
	}

	public static bool IsLeftSolid(int index, Chunk chunk)
	{
		Block block = chunk.GetLeftBlock(index).block;
		return block is GlassBlock || block is GroundBlock || block is CubeBlock || block is WoodBlock || (block && block.IsDoor());
	}

	public override bool CanCreateBlock(Vector3i pos, BlockDirection direction)
	{
		// Placement is allowed as soon as any neighbour along Vector3i.directions is solid; with
		// none, it is refused.
		foreach (Vector3i v in Vector3i.directions) if (Map.instance.GetBlock(pos + v).IsSolid()) return true;
		return false;
	}

	/// <summary>
	/// Preview at the origin: the post plus both untrimmed panels, with colliders added only when
	/// this block's createCollider is set.
	/// </summary>
	public override ReturnBuilder Build()
	{
		MeshBuilder mesh = new MeshBuilder();
		ColliderBuilder collider = new ColliderBuilder();

		BoxBuilder.AddBox(mesh, box, faceLOD0.rect, faceLOD1.rect, LocalPosition.zero, faceLOD0.materialID, faceLOD1.materialID);
		BoxBuilder.AddBox(mesh, xBox, faceLOD0.rect, faceLOD1.rect, LocalPosition.zero, faceLOD0.materialID, faceLOD1.materialID);
		BoxBuilder.AddBox(mesh, zBox, faceLOD0.rect, faceLOD1.rect, LocalPosition.zero, faceLOD0.materialID, faceLOD1.materialID);

		if (createCollider)
		{
			BoxBuilder.AddColliderBox(collider, box, faceLOD0.rect, LocalPosition.zero, faceLOD0.materialID);
			BoxBuilder.AddColliderBox(collider, xBox, faceLOD0.rect, LocalPosition.zero, faceLOD0.materialID);
			BoxBuilder.AddColliderBox(collider, zBox, faceLOD0.rect, LocalPosition.zero, faceLOD0.materialID);
		}

		return new ReturnBuilder(mesh, collider);
	}

	public override Face GetPreviewFace()
	{
		// The LOD1 face is the one returned for previews.
		return faceLOD1;
	}

	public override bool IsInVisible()
	{
		return true;
	}
}
