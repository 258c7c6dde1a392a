/// <summary>
/// Defines a wood block that holds its faces at two levels of detail and hands mesh, collider and
/// BuildPuklina work to WoodBuilder. It reports itself as wood and as not alpha.
/// </summary>
public class WoodBlock : Block
{
	public Face sideLOD0;
	public Face cornerLOD0;
	public Face topAndBottomLOD0;
	public Face waterTopLOD0;
	public Face waterBottomLOD0;

	public Face sideLOD1;
	public Face cornerLOD1;
	public Face topAndBottomLOD1;
	public Face waterTopLOD1;
	public Face waterBottomLOD1;

	public override void Build(MeshBuilder meshBuilder, ColliderBuilder colliderBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
        WoodBuilder.Build(meshBuilder, colliderBuilder, block, pos, index, chunk);
	}

	public override void BuildPuklina(MeshBuilder meshBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		WoodBuilder.BuildPuklina(meshBuilder, block, pos, index, chunk);
	}

	public override bool CanCreateBlock (Vector3i pos, BlockDirection direction)
	{
		// Placement is allowed only when at least one neighbour along Vector3i.directions is
		// solid; the direction argument is not used.
		foreach (var dir in Vector3i.directions)
			if(Map.instance.GetBlock(pos + dir).IsSolid())
				return true;
		
		return false;
	}

	public override ReturnBuilder Build()
	{
		return WoodBuilder.Build(this);
	}

	public override Face GetPreviewFace()
	{
		// The preview shows the LOD1 side face.
		return sideLOD1;
	}

	public override bool IsWood() { return true; }
	public override bool IsInVisible() { return true; }
	public override bool IsAlpha() { return false; }
}
