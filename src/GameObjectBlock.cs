/*
 * Handles blocks that appear in the world as spawned Unity GameObjects rather than chunk mesh.
 * OnBlockCreate instantiates the prefab at the cell centre, names it prefab name plus "#x#y#z" and
 * parents it under Map; OnBlockDestroy and IsSolidd later find that instance by rebuilding the
 * same name, so the naming scheme is state shared between them. OnNeighborBlockChanged clears
 * doors, stone lamps, coffee blocks, beds and most other blocks, together with their paired cells,
 * when a supporting or side neighbour changes, writing prazdny through
 * MapBuilder.SetBlockAndRebuild. The two CanCreateBlock overloads gate placement on the
 * surrounding cells by block ID and flags, and ToVector turns a BlockDirection into the offset
 * used for rotation and for finding paired cells.
 */
using System;
using UnityEngine;

public class GameObjectBlock : Block
{
	public bool door;
	public bool stoneLamp;
	public bool bed;
    public bool coffee;
    /// <summary>
    /// DataBlock written into every cell this class clears; each removal passes it to
    /// MapBuilder.SetBlockAndRebuild.
    /// </summary>
    private DataBlock prazdny;
	public Face waterTop;
    public Face waterBottom;
    /// <summary>
    /// Prefab instantiated once per placed block; its name is the prefix that OnBlockDestroy uses
    /// to look the instance up again.
    /// </summary>
    public GameObject gameObject;

    public override void OnBlockCreate(Vector3i pos, BlockDirection dir)
    {
        // Faces the instance along the placement direction.
        Quaternion quaternion = Quaternion.LookRotation(ToVector(dir));
        // Centred in the cell (pos plus 0.5 on each axis); block 323 ignores the direction and
        // keeps the identity rotation.
        GameObject obj = (GameObject)UnityEngine.Object.Instantiate(this.gameObject, (Vector3)pos + Vector3.one / 2f, (this.blockID != 323) ? quaternion : Quaternion.identity);
        // Encodes the cell in the name, e.g. prefab "Lamp" at (3,5,7) becomes "Lamp#3#5#7".
        obj.transform.name = this.gameObject.name + "#" + pos.x + "#" + pos.y + "#" + pos.z;
        obj.transform.parent = Map.instance.transform;
        // Outside survival, placing block 215 decrements Inventory.pocetTNT and passes the new
        // value to SetTNT.
        if (blockID == 215 && !GameManager.survival) //spawn TNT
        { 
            Inventory.pocetTNT--;
            Inventory.instance.SetTNT(Inventory.pocetTNT);
        }
		else if(blockID == 15 || blockID == 63)
		{
			// Placing block 15 or 63 directly on top of a 323 block clears that lower cell.
			if (Map.instance.GetBlock(pos + Vector3i.down).BlockID == 323)
			{
				MapBuilder.SetBlockAndRebuild(Map.instance, pos + Vector3i.down, prazdny);
			}
		}
    }
	public override void OnBlockDestroy(Vector3i pos)
	{
		// Rebuilds the name written in OnBlockCreate; Find returns null when nothing matches,
		// which the TNT and mine branches check before use.
		GameObject obj = GameObject.Find(this.gameObject.name + "#" + pos.x + "#" + pos.y + "#" + pos.z);
		if ((this.blockID == 424 || this.blockID == 425)) //bed
        {
			// In survival while GameState.sleep is set, removing block 424 or 425 lets
			// TestSleepPos inspect the position, destroys the instance and skips everything below.
			if (GameManager.survival && GameState.sleep)
			{
				GameState.instance.TestSleepPos(pos);
                UnityEngine.Object.Destroy(obj);
				return;
			}
        }
		
		if (blockID == 215) //TNT
		{
			// Triggers only an instance that still has a child and whose ExplosiveBlockAc is not
			// yet on; this branch leaves the instance itself in place.
			if (obj && obj.transform.childCount > 0 && !obj.GetComponent<ExplosiveBlockAc>().on)
			{
				obj.transform.GetChild(0).GetComponent<ExplosiveBlock>().Play(2.5f);
			}
		}
		else if (blockID == 324) //Mine
		{
			// Same pattern as TNT, using MineTrapAc and Play(0.5f); the instance is not destroyed
			// here either.
			if (obj && obj.transform.childCount > 0 && !obj.GetComponent<MineTrapAc>().on)
			{
				obj.transform.GetChild(0).GetComponent<MineTrap>().Play(0.5f);
			}
		}
        else if (blockID == 59)
        {
			// If crafting012 is 1 and the selected furnace name matches this cell ("furnace3,5,7"
			// for (3,5,7)), OpenCrafting(2) is called before the instance is destroyed.
			if (Inventory.crafting012 == 1 && Inventory.instance.selectedFurnaceName == "furnace" + pos.x + "," + pos.y + "," + pos.z)
			{
				Inventory.instance.OpenCrafting(2);
			}
            UnityEngine.Object.Destroy(obj);
        }
		else
		{
			UnityEngine.Object.Destroy(obj);
		}
	}
	
	public override void OnNeighborBlockChanged(Vector3i pos, Vector3i neighborPos)
    {
        // Stored direction of this cell, read by the door, coffee and bed branches.
        DataBlock dataBlock = Map.instance.GetBlock(pos);

        if (door)
        {
            // A door reacts only to the neighbour on one side chosen by its direction: right for
            // FORWARD, forward for LEFT, left for BACKWARD, back for RIGHT, which is the same
            // mapping CanCreateBlock checks first.
            if (((dataBlock.direction == BlockDirection.FORWARD) && (pos + Vector3i.right == neighborPos)) ||
                ((dataBlock.direction == BlockDirection.LEFT) && (pos + Vector3i.forward == neighborPos)) ||
                ((dataBlock.direction == BlockDirection.BACKWARD) && (pos + Vector3i.left == neighborPos)) ||
                ((dataBlock.direction == BlockDirection.RIGHT) && (pos + Vector3i.back == neighborPos)))
            {
                // Block 224 clears the cell below and any other door the cell above, then the
                // door's own cell is cleared; the return skips the remaining branches.
                if (this.blockID == 224)
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance, pos - Vector3i.up, this.prazdny);
                }
                else
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance, pos + Vector3i.up, this.prazdny);
                }
                MapBuilder.SetBlockAndRebuild(Map.instance, pos, this.prazdny);
                return;
            }
        }

        // A stone lamp whose lower neighbour changed clears the cell above and then itself.
        if (stoneLamp && pos - Vector3i.up == neighborPos)
        {
            MapBuilder.SetBlockAndRebuild(Map.instance, pos + Vector3i.up, this.prazdny);
            MapBuilder.SetBlockAndRebuild(Map.instance, pos, this.prazdny);
        }
        else if (coffee && pos + Vector3i.down == neighborPos) 
        {
			// Coffee block 493 clears pos plus its direction, other coffee blocks pos minus it;
			// e.g. 493 facing FORWARD at (0,0,0) clears (0,0,1), then its own cell.
			if(blockID == 493)
			{
				MapBuilder.SetBlockAndRebuild(Map.instance, pos + Vector3i.V3ToV3i(ToVector(dataBlock.direction)), prazdny);
			}
            else
			{
				MapBuilder.SetBlockAndRebuild(Map.instance, pos - Vector3i.V3ToV3i(ToVector(dataBlock.direction)), prazdny);
			}
				
			MapBuilder.SetBlockAndRebuild(Map.instance, pos, this.prazdny);
		}
        else if (bed && pos + Vector3i.down == neighborPos) 
        {
			// Beds pair the same way, chosen by block name: "BedF" steps along its direction, any
			// other bed against it.
			if(name == "BedF")
			{
				MapBuilder.SetBlockAndRebuild(Map.instance, pos + Vector3i.V3ToV3i(ToVector(dataBlock.direction)), prazdny);
			}
            else
			{
				MapBuilder.SetBlockAndRebuild(Map.instance, pos - Vector3i.V3ToV3i(ToVector(dataBlock.direction)), prazdny);
			}
			
			MapBuilder.SetBlockAndRebuild(Map.instance, pos, this.prazdny);
        }
		else if (blockID != 423 && blockID != 448 && blockID != 59 && blockID != 215 && (pos - Vector3i.up == neighborPos)) 
		{
			MapBuilder.SetBlockAndRebuild(Map.instance, pos, this.prazdny);
		}
    }
	
    /// <summary>
    /// Two-cell placement check: pos and the cell above must be empty, and one side must hold two
    /// stacked solid non-door blocks; rightDoor is set only when the second side qualifies. Block
    /// 224 always passes.
    /// </summary>
    public override bool CanCreateBlock(Vector3i pos, BlockDirection direction, out bool rightDoor)
    {
        rightDoor = false;

        if (this.blockID == 224)
        {
            return true;
        }

        DataBlock dataBlock = Map.instance.GetBlock(pos);
        DataBlock dataBlock2 = Map.instance.GetBlock(pos + Vector3i.up);

        if (dataBlock.IsEmpty() && dataBlock2.IsEmpty())
        {
            // For a direction other than the four listed, the offset stays zero, so the side check
            // reads pos and the cell above it.
            Vector3i _vector3i_ = Vector3i.zero;
            if (direction == BlockDirection.FORWARD)
            {
                _vector3i_ = Vector3i.right;
            }
            else if (direction == BlockDirection.LEFT)
            {
                _vector3i_ = Vector3i.forward;
            }
            else if (direction == BlockDirection.BACKWARD)
            {
                _vector3i_ = Vector3i.left;
            }
            else if (direction == BlockDirection.RIGHT)
            {
                _vector3i_ = Vector3i.back;
            }
            DataBlock dataBlock3 = Map.instance.GetBlock(pos + _vector3i_);
            DataBlock dataBlock4 = Map.instance.GetBlock(pos + Vector3i.up + _vector3i_);
            if (dataBlock3.IsSolid() && !dataBlock3.IsDoor() && dataBlock4.IsSolid() && !dataBlock4.IsDoor())
            {
                return true;
            }
            // Second try on the opposite side, e.g. left for FORWARD; success here reports
            // rightDoor = true.
            Vector3i _vector3i__ = Vector3i.zero;
            if (direction == BlockDirection.FORWARD)
            {
                _vector3i__ = Vector3i.left;
            }
            else if (direction == BlockDirection.LEFT)
            {
                _vector3i__ = Vector3i.back;
            }
            else if (direction == BlockDirection.BACKWARD)
            {
                _vector3i__ = Vector3i.right;
            }
            else if (direction == BlockDirection.RIGHT)
            {
                _vector3i__ = Vector3i.forward;
            }
            DataBlock dataBlock5 = Map.instance.GetBlock(pos + _vector3i__);
            DataBlock dataBlock6 = Map.instance.GetBlock(pos + Vector3i.up + _vector3i__);
            if (dataBlock5.IsSolid() && !dataBlock5.IsDoor() && dataBlock6.IsSolid() && !dataBlock6.IsDoor())
            {
                rightDoor = true;
                return true;
            }
        }
        return false;
    }
	
    /// <summary>
    /// Single-cell placement check branching on block ID; dataBlock is the target cell and
    /// dataBlock2 the cell below it.
    /// </summary>
    public override bool CanCreateBlock(Vector3i pos, BlockDirection direction)
    {
        DataBlock dataBlock = Map.instance.GetBlock(pos);
        DataBlock dataBlock2 = Map.instance.GetBlock(pos - Vector3i.up);
        // These IDs skip every check.
        if (this.blockID == 224 || this.blockID == 425 || this.blockID == 450 || this.blockID == 493)
        {
            return true;
        }
        else if ((this.blockID == 424) || IsCoffeeTable())
        {
			// Needs this cell empty over solid ground and the cell one step against the direction
			// empty over solid ground too; e.g. FORWARD at (0,1,0) also needs (0,1,-1) empty and
			// (0,0,-1) solid.
			if (dataBlock.IsEmpty() && dataBlock2.IsSolid() && Map.instance.GetBlock(pos - Vector3i.V3ToV3i(ToVector(direction))).IsEmpty() && Map.instance.GetBlock(pos - Vector3i.V3ToV3i(ToVector(direction)) - Vector3i.up).IsSolid())
			{
				return true;
			}
			else
			{
				return false;
			}
        }
        else if (blockID == 449)
        {
            // Needs an empty cell over solid ground with an empty cell above.
            if (dataBlock.IsEmpty() && dataBlock2.IsSolid() && Map.instance.GetBlock(pos + Vector3i.up).IsEmpty())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if ((this.blockID == 215) || (this.blockID == 323) || (this.blockID == 59) || (this.blockID == 423) || (this.blockID == 22))
		{
			// Outside survival, block 215 passes this gate only while pocetTNT is between 2 and
			// 101; all other cases pass. Then at least one neighbour in Vector3i.directions must
			// be solid and the target must not be fluid.
			if ((((!GameManager.survival && Inventory.pocetTNT <= 101 && Inventory.pocetTNT > 1) || (!GameManager.survival && this.blockID != 215)) || GameManager.survival))
				{
					foreach (Vector3i current2 in Vector3i.directions)
					{	
							if (Map.instance.GetBlock(pos + current2).IsSolid() && !dataBlock.IsFluid())
							{
								return true;
							}
					}
				}
				return false;
		}
		else if ((this.blockID == 15) || (this.blockID == 63) || (this.blockID == 509))
		{
			// Needs solid ground below and a target cell that is not fluid.
			if (dataBlock2.IsSolid() && !dataBlock.IsFluid())
			{
				return true;
			}
			else
			{
				return false;
			}
		}
        else if (this.blockID >= 277 && this.blockID <= 283 || this.blockID == 448)
        {
            // IDs 277 to 283 and 448 may go into any empty or fluid cell, regardless of support.
            if (dataBlock.IsEmpty() || dataBlock.IsFluid())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
		else
        {
            // Default: only solid ground below is required; the target cell itself is not checked.
            return dataBlock2.IsSolid();
        }
    }
    /// <summary>
    /// Maps the four horizontal directions to unit vectors; any other value yields Vector3.zero.
    /// </summary>
    private static Vector3 ToVector(BlockDirection dir)
    {
        if (dir == BlockDirection.LEFT)
        {
            return Vector3.left;
        }
        if (dir == BlockDirection.RIGHT)
        {
            return Vector3.right;
        }
        if (dir == BlockDirection.BACKWARD)
        {
            return Vector3.back;
        }
        if (dir == BlockDirection.FORWARD)
        {
            return Vector3.forward;
        }
        return Vector3.zero;
    }
	
    /// <summary>
    /// Chunk mesh and Puklina geometry are delegated to GameObjectBuilder; the collider builder is
    /// not passed on.
    /// </summary>
    public override void Build(MeshBuilder builder, ColliderBuilder builder2, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		GameObjectBuilder.Build(builder, block, pos, index, chunk);
	}
	public override void BuildPuklina(MeshBuilder builder, DataBlock block, LocalPosition pos, int index, Chunk chunk)
	{
		GameObjectBuilder.BuildPuklina(builder, block, pos, index, chunk);
	}
	/// <summary>
	/// No standalone mesh: ReturnBuilder receives two nulls.
	/// </summary>
	public override ReturnBuilder Build()
	{
		return new ReturnBuilder(null, null);
	}
	public override Face GetPreviewFace()
	{
		return this.waterTop;
	}

    /// <summary>
    /// For doors, solidity follows the Open component of the instance found by name: closed counts
    /// as solid, open only if the prefab has a Collider. Block 224 looks up the instance one cell
    /// lower, named after the block stored there. Non-door blocks return createCollider.
    /// </summary>
    public override bool IsSolidd(Vector3 pos)
    {
		
		if (door)
		{
			if (blockID == 224)
			{
			GameObject obj = GameObject.Find(
				Map.instance.GetBlock(Vector3i.Floor(pos) - Vector3i.up).block.name + "#" + pos.x + "#" + (pos.y - 1f) + "#" + pos.z);
                if (obj.GetComponent<Open>().IsOpen == false)
                {
					return true;
				}
				return this.gameObject.GetComponent<Collider>() != null;
			}
			GameObject obj2 = GameObject.Find(this.name + "#" + pos.x + "#" + pos.y + "#" + pos.z);

			if (obj2.GetComponent<Open>().IsOpen == false)
			{
				return true;
			}		
			return this.gameObject.GetComponent<Collider>() != null;
		}
		return createCollider;
    }
    public override bool IsInVisible()
    {
        return true;
    }
	/// <summary>
	/// These expose the flags that select the door, stone lamp, coffee and bed branches in
	/// OnNeighborBlockChanged and CanCreateBlock.
	/// </summary>
	public override bool IsDoor()
    {
		return this.door;
    }
	public override bool IsStoneLamp()
    {
		return this.stoneLamp;
    }
	public override bool IsCoffeeTable()
	{
		return coffee;
	}
	public override bool IsBed()
	{
		return bed;
	}
}
