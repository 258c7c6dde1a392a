/*
 * Block type whose chunk geometry and standalone mesh both come from FluidBuilder; it builds no
 * Puklina geometry and no collider, previews with its face field and reports IsInVisible as true.
 */
using UnityEngine;

public class FluidBlock : Block
{
	public Face face;
	public Face spodok;
	public override void Build(MeshBuilder builder, ColliderBuilder builder2, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		FluidBuilder.Build(builder, block, pos, index, chunk);
	}
    public override void BuildPuklina(MeshBuilder builder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
    {
    }

    public override ReturnBuilder Build()
	{
		return new ReturnBuilder(FluidBuilder.Build(this), null);
	}
	public override Face GetPreviewFace()
	{
		return this.face;
	}
    public override bool IsInVisible()
    {
        return true;
    }
}
