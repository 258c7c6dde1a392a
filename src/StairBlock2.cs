/// <summary>
/// A stair with StairBlock's faces and placement, built by StairBuilder2.
/// </summary>
public class StairBlock2 : StairBlock
{
	public override void Build(MeshBuilder meshBuilder, ColliderBuilder colliderBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		StairBuilder2.Build(meshBuilder, colliderBuilder, block, pos, index, chunk);
	}

	public override void BuildPuklina(MeshBuilder meshBuilder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		StairBuilder2.BuildPuklina(meshBuilder, block, pos, index, chunk);
	}

	public override ReturnBuilder Build()
	{
		return StairBuilder2.Build(this);
	}
}
