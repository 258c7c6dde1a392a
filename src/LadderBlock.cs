/*
 * Builds a ladder made of a central pole and two rungs, with the rung axis chosen by the parity of
 * the block direction. Build and BuildPuklina make that same choice, so the crack overlay lines up
 * with the mesh. Both also add a water surface pair at one fixed height. CanCreateBlock keeps a
 * column of stacked ladders on one rung axis and requires support above or below. The
 * parameterless Build shows rungs on both axes at once for the preview.
 */
using UnityEngine;

public class LadderBlock : Block
{
	/// <summary>
	/// Tycka faces texture the pole box; the LOD0 one also supplies the pole collider.
	/// </summary>
	public Face tyckaLOD0;

	/// <summary>
	/// Priecka faces texture all four rung boxes; the LOD0 one also supplies rung colliders.
	/// </summary>
	public Face prieckaLOD0;

	/// <summary>
	/// Water surface faces: the top pair for face index 4, the bottom pair for index 5.
	/// </summary>
	public Face waterTopLOD0;

	public Face waterBottomLOD0;

	public Face tyckaLOD1;

	public Face prieckaLOD1;

	public Face waterTopLOD1;

	public Face waterBottomLOD1;

	/// <summary>
	/// Pole 0.2 across in x and z, full height, centred in the cell.
	/// </summary>
	public static readonly Box box = Box.CenterSize(new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.2f, 1f, 0.2f));

	/// <summary>
	/// Upper and lower x rungs, centred at heights 0.76 and 0.24, 0.6 long in x and 0.1 thick.
	/// </summary>
	public static readonly Box xBox1 = Box.CenterSize(new Vector3(0.5f, 0.76f, 0.5f), new Vector3(0.6f, 0.1f, 0.1f));

	public static readonly Box xBox2 = Box.CenterSize(new Vector3(0.5f, 0.24f, 0.5f), new Vector3(0.6f, 0.1f, 0.1f));

	/// <summary>
	/// Upper and lower z rungs at the same heights, 0.6 long in z.
	/// </summary>
	public static readonly Box zBox1 = Box.CenterSize(new Vector3(0.5f, 0.76f, 0.5f), new Vector3(0.1f, 0.1f, 0.6f));

	public static readonly Box zBox2 = Box.CenterSize(new Vector3(0.5f, 0.24f, 0.5f), new Vector3(0.1f, 0.1f, 0.6f));

	public override void Build(MeshBuilder meshBuilder, ColliderBuilder colliderBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		Box pole = LadderBlock.box;
		Box xRungTop = LadderBlock.xBox1;
		Box xRungBottom = LadderBlock.xBox2;
		Box zRungTop = LadderBlock.zBox1;
		Box zRungBottom = LadderBlock.zBox2;

		BoxBuilder.AddBox(meshBuilder, pole, tyckaLOD0.rect, tyckaLOD1.rect, pos, tyckaLOD0.materialID, tyckaLOD1.materialID);
		if (block.block.createCollider) BoxBuilder.AddColliderBox(colliderBuilder, pole, tyckaLOD0.rect, pos, tyckaLOD0.materialID);
		// Even direction values get x rungs and odd values get z rungs. For example, direction 2
		// gives x rungs and direction 3 gives z rungs.
		if (((byte)block.direction) % 2 == 0)
		{
			BoxBuilder.AddBox(meshBuilder, xRungTop, prieckaLOD0.rect, prieckaLOD1.rect, pos, prieckaLOD0.materialID, prieckaLOD1.materialID);
			BoxBuilder.AddBox(meshBuilder, xRungBottom, prieckaLOD0.rect, prieckaLOD1.rect, pos, prieckaLOD0.materialID, prieckaLOD1.materialID);
			if (block.block.createCollider)
			{
				BoxBuilder.AddColliderBox(colliderBuilder, xRungTop, prieckaLOD0.rect, pos, prieckaLOD0.materialID);
				BoxBuilder.AddColliderBox(colliderBuilder, xRungBottom, prieckaLOD0.rect, pos, prieckaLOD0.materialID);
			}
		}
		else
		{
			BoxBuilder.AddBox(meshBuilder, zRungTop, prieckaLOD0.rect, prieckaLOD1.rect, pos, prieckaLOD0.materialID, prieckaLOD1.materialID);
			BoxBuilder.AddBox(meshBuilder, zRungBottom, prieckaLOD0.rect, prieckaLOD1.rect, pos, prieckaLOD0.materialID, prieckaLOD1.materialID);
			if (block.block.createCollider)
			{
				BoxBuilder.AddColliderBox(colliderBuilder, zRungTop, prieckaLOD0.rect, pos, prieckaLOD0.materialID);
				BoxBuilder.AddColliderBox(colliderBuilder, zRungBottom, prieckaLOD0.rect, pos, prieckaLOD0.materialID);
			}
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
	/// Crack overlay: the pole plus the rung pair picked by the same direction parity as Build.
	/// </summary>
	public override void BuildPuklina(MeshBuilder meshBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		Box pole = LadderBlock.box;
		Box xRungTop = LadderBlock.xBox1;
		Box xRungBottom = LadderBlock.xBox2;
		Box zRungTop = LadderBlock.zBox1;
		Box zRungBottom = LadderBlock.zBox2;

		BoxBuilder.AddPuklinaBox(meshBuilder, pole);
		if (((byte)block.direction) % 2 == 0)
		{
			BoxBuilder.AddPuklinaBox(meshBuilder, xRungTop);
			BoxBuilder.AddPuklinaBox(meshBuilder, xRungBottom);
		}
		else
		{
			BoxBuilder.AddPuklinaBox(meshBuilder, zRungTop);
			BoxBuilder.AddPuklinaBox(meshBuilder, zRungBottom);
		}

		if (block.water)
		{
			if (chunk.position.y == 1 && pos.y == 4)
			{
				// Two entries, one for each water face Build adds under the same condition.
				meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
				meshBuilder.AddTexCoords2(CrackUV.uvs[0]);
			}
		}
	}

	/// <summary>
	/// Even index yields a TOP face at pos.y - 0.2 and odd a BOTTOM face at pos.y + 0.8, both built
	/// from the unit rect shifted by FluidBuilder.Offset.
	/// </summary>
	private static void BuildFace(MeshBuilder builder, int index, Face faceLOD0, Face faceLOD1, BlockDirection direction, LocalPosition pos)
	{
		Rect rect = FluidBuilder.Offset(new Rect(0f, 0f, 1f, 1f), index % 2 == 0 ? CubeSide.TOP : CubeSide.BOTTOM, pos);
		CubeBuilder.BuildFace(builder, index, rect, rect, faceLOD0.materialID, faceLOD1.materialID, new Vector3(pos.x, pos.y + (index % 2 == 0 ? -0.2f : 0.8f), pos.z));
	}

	/// <summary>
	/// Collider face with the same parity-based vertical offset as BuildFace.
	/// </summary>
	private static void BuildColliderFace(ColliderBuilder builder, int index, Face face, BlockDirection direction, LocalPosition pos)
	{
		CubeBuilder.BuildColliderFace(builder, index, face.materialID, new Vector3(pos.x, pos.y + (index % 2 == 0 ? -0.2f : 0.8f), pos.z));
	}

	public override bool CanCreateBlock(Vector3i pos, BlockDirection direction)
	{
		DataBlock below = Map.instance.GetBlock(pos - Vector3i.up);
		DataBlock above = Map.instance.GetBlock(pos + Vector3i.up);

		bool ladderBelow = below.block is LadderBlock;
		bool ladderAbove = above.block is LadderBlock;
		// An odd sum means the two directions differ in parity, so the rungs would lie on
		// different axes. Example: a ladder below with direction 1 and a new direction of 2 gives
		// 3, and placement is refused.
		if ((ladderBelow && ((byte)below.direction + (byte)direction) % 2 != 0) ||
			(ladderAbove && ((byte)above.direction + (byte)direction) % 2 != 0)) return false;

		// Once the axis check passes, a solid block or another ladder directly above or below is
		// enough support.
		return below.IsSolid() || above.IsSolid() || ladderBelow || ladderAbove;
	}

	/// <summary>
	/// Preview at the origin holding the pole and all four rungs, on both axes at once, with
	/// colliders when createCollider is set.
	/// </summary>
	public override ReturnBuilder Build()
	{
		MeshBuilder mesh = new MeshBuilder();
		ColliderBuilder collider = new ColliderBuilder();

		BoxBuilder.AddBox(mesh, box, tyckaLOD0.rect, tyckaLOD1.rect, LocalPosition.zero, tyckaLOD0.materialID, tyckaLOD1.materialID);
		BoxBuilder.AddBox(mesh, xBox1, prieckaLOD0.rect, prieckaLOD1.rect, LocalPosition.zero, prieckaLOD0.materialID, prieckaLOD1.materialID);
		BoxBuilder.AddBox(mesh, xBox2, prieckaLOD0.rect, prieckaLOD1.rect, LocalPosition.zero, prieckaLOD0.materialID, prieckaLOD1.materialID);
		BoxBuilder.AddBox(mesh, zBox1, prieckaLOD0.rect, prieckaLOD1.rect, LocalPosition.zero, prieckaLOD0.materialID, prieckaLOD1.materialID);
		BoxBuilder.AddBox(mesh, zBox2, prieckaLOD0.rect, prieckaLOD1.rect, LocalPosition.zero, prieckaLOD0.materialID, prieckaLOD1.materialID);

		if (createCollider)
		{
			BoxBuilder.AddColliderBox(collider, box, tyckaLOD0.rect, LocalPosition.zero, tyckaLOD0.materialID);
			BoxBuilder.AddColliderBox(collider, xBox1, prieckaLOD0.rect, LocalPosition.zero, prieckaLOD0.materialID);
			BoxBuilder.AddColliderBox(collider, xBox2, prieckaLOD0.rect, LocalPosition.zero, prieckaLOD0.materialID);
			BoxBuilder.AddColliderBox(collider, zBox1, prieckaLOD0.rect, LocalPosition.zero, prieckaLOD0.materialID);
			BoxBuilder.AddColliderBox(collider, zBox2, prieckaLOD0.rect, LocalPosition.zero, prieckaLOD0.materialID);
		}

		return new ReturnBuilder(mesh, collider);
	}

	public override Face GetPreviewFace()
	{
		// The pole's LOD1 face is returned for previews.
		return tyckaLOD1;
	}

	public override bool IsLadder()
	{
		return true;
	}

	public override bool IsInVisible()
	{
		return true;
	}
}
