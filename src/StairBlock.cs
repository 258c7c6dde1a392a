/*
 * Defines a stair block that hands all of its mesh, collider, overlay and preview building to
 * StairBuilder. Its own logic decides when placement is allowed and reports the block as not
 * alpha.
 */
using UnityEngine;

public class StairBlock : Block
{
	public Face faceLOD0;

	public Face waterTopLOD0;

	public Face waterBottomLOD0;

	public Face faceLOD1;

	public Face waterTopLOD1;

	public Face waterBottomLOD1;

	/// <summary>
	/// The mesh and collider come entirely from StairBuilder, which receives the block data,
	/// position, index and chunk unchanged.
	/// </summary>
	public override void Build(MeshBuilder meshBuilder, ColliderBuilder colliderBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		StairBuilder.Build(meshBuilder, colliderBuilder, block, pos, index, chunk);
	}

	public override void BuildPuklina(MeshBuilder meshBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		StairBuilder.BuildPuklina(meshBuilder, block, pos, index, chunk);
	}

	public override ReturnBuilder Build()
	{
		// StairBuilder receives this instance, presumably to read its faces for the preview.
		return StairBuilder.Build(this);
	}

	public override Face GetPreviewFace()
	{
		return faceLOD1;
	}

	/// <summary>
	/// Placement is allowed next to any solid block or any of the three stair types along
	/// Vector3i.directions.
	/// </summary>
	public override bool CanCreateBlock(Vector3i pos, BlockDirection direction)
	{
		foreach (Vector3i v in Vector3i.directions)
		{
			var node = Map.instance.GetBlock(pos + v);
			if (node.IsSolid() || node.block is StairBlock || node.block is StairBlock1 || node.block is StairBlock2) return true;
		}

		return false;
	}

	public override bool IsAlpha()
	{
		return false;
	}

	public override bool IsInVisible()
	{
		return true;
	}
}
