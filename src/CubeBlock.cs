using System;
using UnityEngine;

/// <summary>
/// A full cube with a face for each side and LOD, built by CubeBuilder. Leaf and glass cubes are
/// see-through; glass also lets light through.
/// </summary>
public class CubeBlock : Block
{
	public Face frontLOD0;
	public Face backLOD0;
	public Face rightLOD0;
	public Face leftLOD0;
	public Face topLOD0;
	public Face bottomLOD0;

	public Face frontLOD1;
	public Face backLOD1;
	public Face rightLOD1;
	public Face leftLOD1;
	public Face topLOD1;
	public Face bottomLOD1;

	public bool leaf;
	public bool glass;

	/// <summary>
	/// The sides around the cube in the order a quarter turn to the right takes them.
	/// </summary>
	static readonly CubeSide[] turn = { CubeSide.Front, CubeSide.Right, CubeSide.Back, CubeSide.Left };

	/// <summary>
	/// The world side that a side of the block faces once the block is turned to dir: RIGHT takes
	/// Front to Right, BACKWARD Front to Back, LEFT Front to Left. Top and bottom stay.
	/// </summary>
	public static CubeSide TransformSide(CubeSide side, BlockDirection dir)
	{
		int i = Array.IndexOf(turn, side);
		return i < 0 ? side : turn[(i + (int)dir) % 4];
	}

	public override void Build(MeshBuilder meshBuilder, ColliderBuilder colliderBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		CubeBuilder.Build(meshBuilder, colliderBuilder, block, pos, index, chunk, createCollider);
	}

	public override void BuildPuklina(MeshBuilder meshBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		CubeBuilder.BuildPuklina(meshBuilder, block, pos, index, chunk);
	}

	public override ReturnBuilder Build()
	{
		return CubeBuilder.Build(this);
	}

	public override Face GetPreviewFace()
	{
		return frontLOD1;
	}

	public override bool IsInVisible() { return leaf || glass; }
	public override bool IsAlpha() { return glass; }
	public override bool IsLeaf() { return leaf; }
	public override bool IsGlass() { return glass; }
}
