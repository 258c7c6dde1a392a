/// <summary>
/// One cell of the map: the block type's id in BlockSet, how it faces, its data (0 undamaged, 1 to
/// 15 the remaining hit points in fifteenths; traps keep their state here), whether it stands in
/// water, and at run time the chance that breaking it drops its item. Id 0 is an empty cell.
/// </summary>
public struct DataBlock
{
	public ushort blockID;
	public BlockDirection direction;
	public byte data;
	public bool water;
	public byte newItemProbability;

	public DataBlock(Block block) : this(block, BlockDirection.FORWARD)
	{
	}

	public DataBlock(Block block, BlockDirection direction)
	{
		this = default(DataBlock);
		blockID = (ushort)block.blockID;
		this.direction = direction;
	}

	/// <summary>
	/// The block type, null for an empty cell.
	/// </summary>
	public Block block
	{
		get { return blockID == 0 || BlockSet.blockArray == null || blockID >= BlockSet.blockArray.Length ? null : BlockSet.blockArray[blockID]; }
	}

	public int BlockID
	{
		get { return blockID; }
	}

	public bool IsEmpty() { return blockID == 0; }

	public bool IsFluid() { return block is FluidBlock; }

	/// <summary>
	/// A block that hides the faces beside it; empty cells and see-through blocks are not solid.
	/// </summary>
	public bool IsSolid() { return !IsInVisible(); }

	/// <summary>
	/// True when the cell does not hide its neighbours' faces: empty or a see-through block.
	/// </summary>
	public bool IsInVisible() { Block b = block; return !b || b.IsInVisible(); }

	public bool IsAlpha() { Block b = block; return !b || b.IsAlpha(); }

	public bool isNoCollider() { Block b = block; return !b || !b.createCollider; }

	public bool IsLeaf() { Block b = block; return b && b.IsLeaf(); }
	public bool IsGlass() { Block b = block; return b && b.IsGlass(); }
	public bool IsWood() { Block b = block; return b && b.IsWood(); }
	public bool IsDoor() { Block b = block; return b && b.IsDoor(); }
	public bool IsLadder() { Block b = block; return b && b.IsLadder(); }
}
