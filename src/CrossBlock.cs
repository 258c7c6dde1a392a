/*
 * Draws a plant as two thin boxes through the cell's centre, one flat along z and one along x,
 * both textured with the same face for each LOD.
 */
using UnityEngine;

/// <summary>
/// A plant: two thin upright planes crossing at the cell's centre, one face texture, no collider.
/// Some glow.
/// </summary>
public class CrossBlock : Block
{
	public Face faceLOD0;
	public Face faceLOD1;

	/// <summary>
	/// Each box is a hundredth of a block thick, so it reads as a plane.
	/// </summary>
	public static readonly Box xBox = Box.CenterSize(new Vector3(0.5f, 0.5f, 0.5f), new Vector3(1f, 1f, 0.01f));
	public static readonly Box zBox = Box.CenterSize(new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.01f, 1f, 1f));

	public override void Build(MeshBuilder meshBuilder, ColliderBuilder colliderBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		BoxBuilder.AddBox(meshBuilder, xBox, faceLOD0.rect, faceLOD1.rect, pos, faceLOD0.materialID, faceLOD1.materialID);
		BoxBuilder.AddBox(meshBuilder, zBox, faceLOD0.rect, faceLOD1.rect, pos, faceLOD0.materialID, faceLOD1.materialID);
	}

	/// <summary>
	/// Adds crack UVs for the same two boxes, in Build's order, so they line up with its vertices.
	/// </summary>
	public override void BuildPuklina(MeshBuilder meshBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		BoxBuilder.AddPuklinaBox(meshBuilder, xBox);
		BoxBuilder.AddPuklinaBox(meshBuilder, zBox);
	}

	public override ReturnBuilder Build()
	{
		MeshBuilder mesh = new MeshBuilder();
		// Builds the plant alone at the origin, without a chunk.
		Build(mesh, null, default(DataBlock), LocalPosition.zero, 0, null);
		return new ReturnBuilder(mesh, null);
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
