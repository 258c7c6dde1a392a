/*
 * Each frame, while the AI script is enabled and the entity is not flying, Update floors the first
 * sample point to a world block cell and calls SolveInsideBlocks only when that cell changes.
 * SolveInsideBlocks floors every sample point, collects the solid cells the entity overlaps and
 * adds up damage for them. It then clears those cells from the map, dropping pickup cubes and
 * updating neighbours, light, water and chunk meshes. The summed damage is clamped and applied to
 * the AI script. A solid block that cannot be removed makes the entity kill itself instead.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Kills monsters inside blocks like a BOSS
/// </summary>
public class InBlockKiller : MonoBehaviour
{
	private const int DoubleDoorFrameID = 224;
	private const int BedLeftID = 425;
	private const int ExplosiveBlockID = 215;

	/// <summary>
	/// Cell of the first sample point at the last solve; a new solve runs only when this cell
	/// changes.
	/// </summary>
	private Vector3i currentPostion;
	/// <summary>
	/// Sample points in the entity's local space, each transformed to world space and floored to a
	/// block cell.
	/// </summary>
	public Vector3[] positions;
	/// <summary>
	/// Blocks with these IDs are skipped during sampling, so the entity can overlap them with no
	/// damage or removal.
	/// </summary>
	public HashSet<int> ignoreBlocks = new HashSet<int>() { 16, 64, 126, 127, 128, 129, 131, 208, 206, 207, 389, 374, 375, 510 };
	public MonoBehaviour aiScript;
	public CharacterInputController characterInputController;
	public bool blockDoDamage = true;
	/// <summary>
	/// When set, the first obstructing block kills the entity and nothing is removed.
	/// </summary>
	public bool instakillOnBlock;

	void Awake()
	{
		characterInputController = GetComponent<CharacterInputController>();
	}

	// Update is called once per frame
	void Update()
	{
		// Disabling does not end this call, so the rest of this frame's check still runs.
		if (!aiScript || !aiScript.enabled)
		{
			enabled = false;
		}

		// && binds tighter than ||, so this reads as (controller present and flying) or no sample
		// points.
		if (characterInputController && characterInputController.flying || positions == null || positions.Length == 0)
		{
			return;
		}

		Vector3i postion = Vector3i.Floor(transform.TransformPoint(positions[0]));

		if (currentPostion != postion)
		{
			currentPostion = postion;

			SolveInsideBlocks();
		}
	}

	/// <summary>
	/// Removes blocks at the entity's bounding box
	/// </summary>
	public void SolveInsideBlocks()
	{
		float damage = 0;
		HashSet<ChunkPosition> affectedChunks = new HashSet<ChunkPosition>();
		// This local list of cells to remove shadows the field; the field is reached through
		// this.positions.
		List<Vector3i> positions = new List<Vector3i>();

		for (int i = 0; i < this.positions.Length; i++)
		{
			Vector3 position = this.positions[i];

			Vector3i pos = Vector3i.Floor(transform.TransformPoint(position));

			DataBlock info = Map.instance.GetBlock(pos);

			// The Contains check makes two sample points in the same cell count that block once.
			if (info.block && !info.IsEmpty() && !info.IsFluid() && (info.block is CrossBlock) == false && !ignoreBlocks.Contains(info.blockID) && !positions.Contains(pos))
			{
				if (instakillOnBlock)
				{
					((IDamegable)aiScript).Hit(1000, 0);
					// Returning here skips all removal, chunk updates and clamped damage.
					return;
				}

				if (info.block is GameObjectBlock)
				{
					if (info.block.IsDoor())
					{
						// Door objects are found by name and cell; for the double-door frame ID
						// the name uses the cell one below.
						Vector3i key = pos;

						if (info.block.blockID == DoubleDoorFrameID)
						{
							key = new Vector3i(pos.x, pos.y - 1, pos.z);
						}

						GameObject doorObj = GameObject.Find(string.Format("{0}#{1}#{2}#{3}", info.block.name, key.x, key.y, key.z));

						// Only a closed door counts; an open door, or one whose object is not
						// found, is passed through untouched.
						if (doorObj && !doorObj.GetComponent<Open>().IsOpen)
						{
							damage += 15;
							positions.Add(pos);
						}
					}
					else
					{
						damage += 15;
						positions.Add(pos);
					}
				}
				else if (info.block.canBeDamaged)
				{
					positions.Add(pos);

					float HP = info.block.hp;
					float increment = HP / 16f;
					// Damage grows with the block's data value, e.g. hp 32 gives increment 2; data
					// 0 gives 32, data 3 gives Lerp(0, 30, 0.2) = 6, data 15 gives 30.
					damage += info.data > 0 ? Mathf.Lerp(0, HP - increment, info.data / 15f) : HP;
				}
				else if (aiScript is Stats)
				{
					//Make zombie pseudo kill themselves
					((Stats)aiScript).HPMinus(1000);
				}
				else if (aiScript is IDamegable)
				{
					//Make zombie pseudo kill themselves
					((IDamegable)aiScript).Hit(1000, 0);
				}
			}
		}

		// Count is read on every pass, so bed partners and door halves appended below are
		// processed too.
		for (int i = 0; i < positions.Count; i++)
		{
			Vector3i p = positions[i];
			DataBlock info = Map.instance.GetBlock(p);

			//Special destroys
			if (info.block is GameObjectBlock)
			{
				if (info.block.IsBed())
				{
					// The left bed half finds its partner along its direction and other bed halves
					// against it; a non-horizontal direction gives zero, so newPos equals p and
					// Contains rejects it.
					var newPos = info.block.blockID == BedLeftID ? new Vector3i(p.x, p.y, p.z) + ToVector(info.direction) : new Vector3i(p.x, p.y, p.z) - ToVector(info.direction);

					if (!positions.Contains(newPos))
					{
						positions.Add(newPos);
					}
				}
				else if (info.block.IsDoor())
				{
					// The frame ID pairs with the cell below, any other door block with the cell
					// above.
					var newPos = info.block.blockID == DoubleDoorFrameID ? new Vector3i(p.x, p.y - 1, p.z) : new Vector3i(p.x, p.y + 1, p.z);

					if (!positions.Contains(newPos))
					{
						positions.Add(newPos);
					}
				}
				else if (info.block.blockID == ExplosiveBlockID)
				{
					// Explosives are primed with a 0.2 to 0.4 second delay if not already on, and
					// are never cleared here.
					GameObject explosive = GameObject.Find(string.Format("Explosive Block#{0}#{1}#{2}", p.x, p.y, p.z));

					if (explosive && explosive.transform.childCount > 0)
					{
						var explosiveScript = explosive.GetComponent<ExplosiveBlockAc>();

						if (!explosiveScript.on)
						{
							explosive.transform.GetChild(0).GetComponent<ExplosiveBlock>().Play(Random.Range(0.2f, 0.4f));
						}
					}

					continue;
				}

				if (info.block && info.block.newItem)
				{
					// The pickup is spawned at a random point in the middle half of the cell.
					GameObject g = Instantiate(Builder.instance._smallCube, new Vector3(p.x + Random.Range(0.25f, 0.75f), p.y + Random.Range(0.25f, 0.75f), p.z + Random.Range(0.25f, 0.75f)), new Quaternion(0, 0, 0, 0)) as GameObject;
					g.GetComponent<SmallCubeCollision>().block = info.block.newItem;
				}

				// These cells are not added to affectedChunks; their rebuild is left to this call.
				MapBuilder.SetBlockAndRebuildLite(Map.instance, p, new DataBlock());

				if (p.y < 21)
				{
					// Only cells below y 21 trigger the water refill check.
					StartCoroutine(Builder.instance.CheckForAddingWater(true, p, Map.instance));
				}

				if (Options1.instance.smallcubes && CutCube.createCutCube != null)
				{
					CutCube.createCutCube(p + Vector3.one * 0.5f, info.block.name);
				}
			}
			else if (info.block.canBeDamaged)
			{
				// OnBlockDestroy runs while the block is still in the map; the cleared chunk is
				// only redrawn by the dirty loop below.
				info.block.OnBlockDestroy(p);
				Map.instance.SetBlock(p, new DataBlock());

				//Update neighbors
				for (int d = 0; d < Vector3i.directions.Length; d++)
				{
					var neighbor = Vector3i.directions[d];

					// Cells queued for removal in this pass are skipped.
					if (!positions.Contains(p + neighbor))
					{
						var block = Map.instance.GetBlock(p + neighbor).block;

						if (block)
						{
							block.OnNeighborBlockChanged(p + neighbor, p);
						}
					}
				}

				SunLightComputer.RemoveBlock(SunLightmap.instance, Map.instance, p);
				GlowLightComputer.RemoveBlock(GlowLightmap.instance, Map.instance, p);

				GameObject g = Instantiate(Builder.instance._smallCube, new Vector3(p.x + Random.Range(0.25f, 0.75f), p.y + Random.Range(0.25f, 0.75f), p.z + Random.Range(0.25f, 0.75f)), new Quaternion(0, 0, 0, 0)) as GameObject;
				// Without a newItem the dropped cube carries the block itself.
				g.GetComponent<SmallCubeCollision>().block = info.block.newItem ? info.block.newItem : info.block;

				if (p.y <= 21)
				{
					Builder.instance.CorontineCheckForAddingWater(true, p, Map.instance);
				}

				ChunkPosition chunkPosition = WorldPosition.ToChunkPosition(p);
				if (!affectedChunks.Contains(chunkPosition))
				{
					affectedChunks.Add(chunkPosition);
				}

				// A local coordinate of 0 or 15 puts the cell on a chunk face, so the chunk across
				// that face is also marked dirty.
				LocalPosition localPosition = WorldPosition.ToLocalPosition(p);

				ChunkPosition cPos = chunkPosition - Vector3i.right;
				if (localPosition.x == 0 && !affectedChunks.Contains(cPos))
				{
					affectedChunks.Add(cPos);
				}

				cPos = chunkPosition - Vector3i.up;
				if (localPosition.y == 0 && !affectedChunks.Contains(cPos))
				{
					affectedChunks.Add(cPos);
				}

				cPos = chunkPosition - Vector3i.forward;
				if (localPosition.z == 0 && !affectedChunks.Contains(cPos))
				{
					affectedChunks.Add(cPos);
				}

				cPos = chunkPosition + Vector3i.right;
				if (localPosition.x == 15 && !affectedChunks.Contains(cPos))
				{
					affectedChunks.Add(cPos);
				}

				cPos = chunkPosition + Vector3i.up;
				if (localPosition.y == 15 && !affectedChunks.Contains(cPos))
				{
					affectedChunks.Add(cPos);
				}

				cPos = chunkPosition + Vector3i.forward;
				if (localPosition.z == 15 && !affectedChunks.Contains(cPos))
				{
					affectedChunks.Add(cPos);
				}

				if (Options1.instance.smallcubes && CutCube.createCutCube != null)
				{
					CutCube.createCutCube(p + Vector3.one * 0.5f, info.block.name);
				}
			}
		}

		foreach (ChunkPosition pos in affectedChunks)
		{
			// Chunks not present in the grid are skipped.
			Chunk chunk = Map.instance.grid.Get(pos);

			if (chunk != null)
			{
				chunk.GetChunkRendererInstance().SetDirty();
			}
		}

		//damage
		if (blockDoDamage && damage > 0)
		{
			//Clamp the damage (min 15 / max 45)
			float finalDamage = Mathf.Clamp(damage, 15, 45);

			if (aiScript is Stats)
			{
				((Stats)aiScript).HPMinus((int)finalDamage);
			}
			else if (aiScript is IDamegable)
			{
				((IDamegable)aiScript).Hit(finalDamage, 0);
			}
		}
	}

	/// <summary>
	/// Only the four horizontal directions map to a vector; any other value gives zero.
	/// </summary>
	protected static Vector3i ToVector(BlockDirection dir)
	{
		if (dir == BlockDirection.LEFT)
		{
			return Vector3i.left;
		}
		else if (dir == BlockDirection.RIGHT)
		{
			return Vector3i.right;
		}
		else if (dir == BlockDirection.BACKWARD)
		{
			return Vector3i.back;
		}
		else if (dir == BlockDirection.FORWARD)
		{
			return Vector3i.forward;
		}

		return Vector3i.zero;
	}
}
