using UnityEngine;

/// <summary>
/// Builds water: only the surface, as a top face seen from above and a bottom face seen from
/// under water, both 0.2 below the top of the highest water cell (as the water faces of the other
/// builders are).
/// </summary>
public static class FluidBuilder {
	public static void Build(MeshBuilder builder, DataBlock block, LocalPosition pos, int index, Chunk chunk) {
		FluidBlock fluid = (FluidBlock)block.block;
		DataBlock top = chunk.GetTopBlock(index);
		// Water under water shows no surface.
		if (top.IsFluid() || top.water) return;
		BuildFace(builder, 4, fluid.face, pos);
		BuildFace(builder, 5, fluid.spodok, pos);
	}

	/// <summary>
	/// Preview: the two surface faces of one cell at the origin.
	/// </summary>
	public static MeshBuilder Build(FluidBlock fluid) {
		MeshBuilder builder = new MeshBuilder();
		BuildFace(builder, 4, fluid.face, LocalPosition.zero);
		BuildFace(builder, 5, fluid.spodok, LocalPosition.zero);
		return builder;
	}

	static void BuildFace(MeshBuilder builder, int index, Face face, LocalPosition pos) {
		Rect uv = Offset(new Rect(0, 0, 1, 1), (CubeSide)index, pos);
		CubeBuilder.BuildFace(builder, index, uv, uv, face.materialID, face.materialID, new Vector3(pos.x, pos.y + (index == 4 ? -0.2f : 0.8f), pos.z));
	}

	/// <summary>
	/// Moves the rect by the cell's place on the side's plane, so a repeating water texture runs on
	/// from cell to cell instead of starting again in each.
	/// </summary>
	public static Rect Offset(Rect rect, CubeSide side, LocalPosition pos) {
		Vector2 cell;
		if (side == CubeSide.Top || side == CubeSide.Bottom) cell = new Vector2(pos.x, pos.z);
		else if (side == CubeSide.Front || side == CubeSide.Back) cell = new Vector2(pos.x, pos.y);
		else cell = new Vector2(pos.z, pos.y);
		return new Rect(rect.x + cell.x * rect.width, rect.y + cell.y * rect.height, rect.width, rect.height);
	}
}
