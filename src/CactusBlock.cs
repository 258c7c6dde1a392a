/*
 * Cactus block type that holds a side, top and bottom Face for each of two detail levels, passes
 * both chunk and preview mesh building to CactusBuilder, and maps cube sides onto those faces.
 */
using UnityEngine;

public class CactusBlock : Block {
	public Face sideLOD0;
	public Face topLOD0;
	public Face bottomLOD0;
	public Face sideLOD1;
	public Face topLOD1;
	public Face bottomLOD1;

	public override void Build(MeshBuilder builder, ColliderBuilder builder2, DataBlock block, LocalPosition pos, int index, Chunk chunk) {
		CactusBuilder.Build(builder, block, pos, index, chunk);
	}

	public override void BuildPuklina (MeshBuilder builder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{

	}

	/// <summary>
	/// The preview result carries no collider part.
	/// </summary>
	public override ReturnBuilder Build() {
		return new ReturnBuilder(CactusBuilder.Build(this), null);
	}

	public override Face GetPreviewFace() {
		return sideLOD1;
	}

	/// <summary>
	/// All four vertical sides share sideLOD0; a value outside the six cases yields null.
	/// </summary>
	public Face GetFaceLOD0(CubeSide face) {
		switch (face) {
		case CubeSide.Front:
			return sideLOD0;
		case CubeSide.Back:
			return sideLOD0;
		case CubeSide.Right:
			return sideLOD0;
		case CubeSide.Left:
			return sideLOD0;
		case CubeSide.Top:
			return topLOD0;
		case CubeSide.Bottom:
			return bottomLOD0;
		}
		return null;
	}

	/// <summary>
	/// Same mapping as GetFaceLOD0, using the LOD1 faces.
	/// </summary>
	public Face GetFaceLOD1(CubeSide face) {
		switch (face) {
		case CubeSide.Front:
			return sideLOD1;
		case CubeSide.Back:
			return sideLOD1;
		case CubeSide.Right:
			return sideLOD1;
		case CubeSide.Left:
			return sideLOD1;
		case CubeSide.Top:
			return topLOD1;
		case CubeSide.Bottom:
			return bottomLOD1;
		}
		return null;
	}
}
