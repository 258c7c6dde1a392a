/// <summary>
/// One record per built face, in the order the faces were added to the mesh: where the block is,
/// what kind of face it is, how many vertices it has and which side it belongs to.
/// </summary>
public struct BlockTopology
{
	public LocalPosition position;
	public BlockTopologyType type;
	public int vertexCount;
	public CubeSide side;

	/// <summary>
	/// A quad on a cube side: four vertices, and the side is the type.
	/// </summary>
	public BlockTopology(LocalPosition position, BlockTopologyType type) : this(position, type, 4, (CubeSide)type)
	{
	}

	public BlockTopology(LocalPosition position, BlockTopologyType type, int vertexCount, CubeSide side)
	{
		this.position = position;
		this.type = type;
		this.vertexCount = vertexCount;
		this.side = side;
	}
}
