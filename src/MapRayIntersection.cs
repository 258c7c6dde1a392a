/*
 * Walks a ray through the map's unit grid one cell at a time, using the incremental
 * voxel-traversal scheme, and stops at the first cell that passes a test chosen by each public
 * method. Every public method repeats the same setup and stepping loop and differs only in the
 * per-cell test, what it reports back and whether it caps the walk. The private Div and Sign
 * helpers supply the per-axis crossing times and step directions that the loop uses. No state is
 * shared between calls, so the methods can be called in any order.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Performs ray-block intersection tests using a grid-raycast like algorithm.
/// </summary>
public static class MapRayIntersection
{
	/// <summary>
	/// Returns true at the first cell that is neither fluid nor empty and whose ID is not 362. On a
	/// hit, pos is that cell, prevPos is the cell the ray left to enter it, and dis is the ray
	/// parameter where it crossed into pos. On a miss, dis holds the first crossing beyond
	/// distance.
	/// </summary>
	public static bool Raycast(Map map, Ray ray, float distance, out Vector3i pos, out Vector3i prevPos, out float dis)
	{
		var origin = ray.origin;
		var direction = ray.direction;
		
		// The origin's own cell is never tested, because the loop always steps once before it
		// reads a block.
		pos = prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		// next is the first grid plane the ray will cross on each axis. For example, origin.x =
		// 2.3 gives next.x = 3 when moving +x and next.x = 2 when moving -x.
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;

		// tMax is the ray parameter at the first crossing on each axis. With origin.x = 2.3 and
		// direction.x = 0.5 it is (3 - 2.3) / 0.5 = 1.4; with direction.x = -0.5 it is (2 - 2.3) /
		// -0.5 = 0.6. An axis with a zero direction component divides by zero, so that axis is
		// never the smallest and never steps.
		var tMax = Div(next - origin, direction);
		// tDelta is how far the ray parameter advances between two planes on the same axis. With
		// direction.x = 0.5 it is 2, so the crossings after 1.4 come at 3.4, 5.4 and so on. Unity
		// normalizes a Ray's direction, so these parameters are world-space distances.
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));
		while (true) {
			// The smallest tMax is the next face the ray crosses. This overload takes absolute
			// values before comparing, while the later overloads compare tMax directly.
			dis = Mathf.Min(Mathf.Abs(tMax.x), Mathf.Abs(tMax.y), Mathf.Abs(tMax.z));

			// The walk stops once the next crossing lies past the allowed length, so cells are
			// tested only if the ray enters them within distance.
			if (dis > distance)
				break;

			prevPos = pos;
			// The axis with the smallest tMax steps. On a tie, x is tried before y and y before z,
			// and the other tied axis steps on the next pass because its tMax is still equal to
			// dis.
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}
			
			DataBlock block = map.GetBlock(pos);
			if (!block.IsFluid() && !block.IsEmpty() && block.BlockID != 362)
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Has the same walk as the overload above but a different stopping test. Ladders and alpha
	/// blocks count as misses here, and block 362 is not singled out. Only the entry distance is
	/// reported.
	/// </summary>
	public static bool Raycast(Map map, Ray ray, float distance, out float dis)
	{
		var origin = ray.origin;
		var direction = ray.direction;
		
		var pos = Vector3i.Floor(origin);
		var prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;
		
		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));

		while (true) {
			dis = Mathf.Min(Mathf.Abs(tMax.x), Mathf.Abs(tMax.y), Mathf.Abs(tMax.z));

			if (dis > distance)
				break;

			prevPos = pos;
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}

			DataBlock block = map.GetBlock(pos);
			if (!block.IsFluid() && !block.IsEmpty() && !block.IsLadder() && !block.IsAlpha())
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Uses the same hit rule as the first overload. It reports the hit cell and the cell before
	/// it, but no distance.
	/// </summary>
	public static bool Raycast(Map map, Ray ray, float distance, out Vector3i pos, out Vector3i prevPos)
	{
		var origin = ray.origin;
		var direction = ray.direction;
		
		pos = prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;

		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));

		while (true) {
			float dis = Mathf.Min(tMax.x, tMax.y, tMax.z);

			if (dis > distance)
				break;

			prevPos = pos;
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}

			DataBlock block = map.GetBlock(pos);
			if (!block.IsFluid() && !block.IsEmpty() && block.BlockID != 362) 
				return true;
		}

		return false;
	}
	
	/// <summary>
	/// Reports a hit only on a solid cell whose upper neighbour is not solid. In effect it finds a
	/// cell with an exposed top, and it keeps walking through solid cells that have something solid
	/// above them.
	/// </summary>
	public static bool Raycast(Map map, Ray ray, float distance)
	{
		var origin = ray.origin;
		var direction = ray.direction;

		Vector3i pos, prevPos;
		pos = prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;

		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));

		while (true) {
			float dis = Mathf.Min(tMax.x, tMax.y, tMax.z);

			if (dis > distance)
				break;

			prevPos = pos;
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}

			DataBlock block = map.GetBlock(pos);
			// Looks up a second block per step, the one directly above the current cell. That
			// doubles the map lookups compared with the single-block tests.
			DataBlock blockup = map.GetBlock(pos + Vector3i.up);
			if (block.IsSolid() && !blockup.IsSolid())
				return true;
		}

		return false;
	}
	
	/// <summary>
	/// Stops at the first solid cell, like RaycastOrg with a position, but also gives up after a
	/// fixed number of steps regardless of distance.
	/// </summary>
	public static bool RaycastOrg(Map map, Ray ray, float distance)
	{
		var origin = ray.origin;
		var direction = ray.direction;
		
		Vector3i pos, prevPos;
		pos = prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;
		
		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));

		int iter = 0;
		while (true) {
			float dis = Mathf.Min(tMax.x, tMax.y, tMax.z);

			// iter counts the cells already tested, so at most eleven cells are checked. After the
			// eleventh miss, iter becomes 11 and the next pass breaks.
			if (dis > distance || iter > 10)
				break;
			
			prevPos = pos;
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}
			
			DataBlock block = map.GetBlock(pos);
			
			if (block.IsSolid())
				return true;
			
			iter++;
		}
		
		return false;
	}

	/// <summary>
	/// Returns true at the first solid cell and leaves pos on it. On a miss, pos is the last cell
	/// stepped into within distance.
	/// </summary>
	public static bool RaycastOrg(Map map, Ray ray, float distance, out Vector3i pos)
	{
		var origin = ray.origin;
		var direction = ray.direction;
		
		Vector3i prevPos;
		pos = prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;
		
		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));
		
		while (true) {
			float dis = Mathf.Min(tMax.x, tMax.y, tMax.z);
			
			if (dis > distance)
				break;
			
			prevPos = pos;
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}
			
			DataBlock block = map.GetBlock(pos);
			
			if (block.IsSolid())
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Finds the exact hit distance rather than just the first hit cell. Each candidate cell is
	/// handed to BlockIntersection.BlockRayIntersection, so a cell whose shape the ray misses lets
	/// the walk continue.
	/// </summary>
	public static bool Raycast(Map map, Ray ray, ref float distance)
	{
		var origin = ray.origin;
		var direction = ray.direction;

		Vector3i pos = Vector3i.Floor(origin);

		var sign = Sign(direction);

		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;

		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));

		// maximum distance that this ray can travel
		float maxdis = distance;

		while (true) {
			float dis = Mathf.Min(tMax.x, tMax.y, tMax.z);

			if (dis > maxdis)
				break;

			if (tMax.x == dis) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (tMax.y == dis) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}

			// dis is passed in as the entry parameter of this cell. A positive result counts as a
			// hit and becomes the new distance, and any other result moves on to the next cell.
			dis = BlockIntersection.BlockRayIntersection(map.GetBlock(pos), pos, ray, dis);
			if (dis > 0f) {
				distance = dis;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Performs the same test as RaycastOrg without a position: it returns true at the first solid
	/// cell within distance.
	/// </summary>
	public static bool RaycastDodo(Map map, Ray ray, float distance)
	{
		var origin = ray.origin;
		var direction = ray.direction;
		
		Vector3i pos, prevPos;
		pos = prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;
		
		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));
		
		while (true) {
			float dis = Mathf.Min(tMax.x, tMax.y, tMax.z);
			
			if (dis > distance)
				break;
			
			prevPos = pos;
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}
			
			DataBlock block = map.GetBlock(pos);
			
			if (block.IsSolid())
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns true at the first cell whose block does not report itself as invisible, so any
	/// visible block stops the ray.
	/// </summary>
	public static bool RaycastEnemy(Map map, Ray ray, float distance)
	{
		var origin = ray.origin;
		var direction = ray.direction;
		
		Vector3i pos, prevPos;
		pos = prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;
		
		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));
		
		while (true) {
			float dis = Mathf.Min(tMax.x, tMax.y, tMax.z);
			
			if (dis > distance)
				break;
			
			prevPos = pos;
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}
			
			DataBlock block = map.GetBlock(pos);
			
			if (!block.IsInVisible())
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Treats fluids as blocking as well as solids, so the ray stops at a water surface as well as
	/// at solid ground.
	/// </summary>
	public static bool RaycastEagle(Map map, Ray ray, float distance)
	{
		var origin = ray.origin;
		var direction = ray.direction;
		
		Vector3i pos, prevPos;
		pos = prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;
		
		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));
		
		while (true) {
			float dis = Mathf.Min(tMax.x, tMax.y, tMax.z);
			
			if (dis > distance)
				break;
			
			prevPos = pos;
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}
			
			DataBlock block = map.GetBlock(pos);
			
			if (block.IsSolid() || block.IsFluid())
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Returns the first fluid cell the ray enters whose y is exactly 20. Fluid cells at any other
	/// height are passed through. Vector3i.zero is returned when no such cell lies within distance.
	/// </summary>
	public static Vector3i RaycastWater(Map map, Ray ray, float distance)
	{
		var origin = ray.origin;
		var direction = ray.direction;
		
		Vector3i pos, prevPos;
		pos = prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;
		
		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));
		
		while (true) {
			float dis = Mathf.Min(tMax.x, tMax.y, tMax.z);
			
			if (dis > distance)
				break;
			
			prevPos = pos;
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}
			
			DataBlock block = map.GetBlock(pos);
			
			if (block.IsFluid() && pos.y == 20)
				return pos;
		}
		
		return Vector3i.zero;
	}

	/// <summary>
	/// Uses the same exposed-top test as the blockup overload of Raycast, and also reports through
	/// plocik whether the block in the cell is a FenceBlock.
	/// </summary>
	public static bool RaycastPig(Map map, Ray ray, float distance, out bool plocik)
	{
		var origin = ray.origin;
		var direction = ray.direction;
		
		Vector3i pos, prevPos;
		pos = prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;
		
		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));
		
		while (true) {
			float dis = Mathf.Min(tMax.x, tMax.y, tMax.z);
			
			if (dis > distance)
				break;
			
			prevPos = pos;
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}
			
			DataBlock block = map.GetBlock(pos);
			DataBlock blockup = map.GetBlock(pos + Vector3i.up);
			
			// plocik is rewritten on every step, so on a true return it describes the hit cell
			// itself, not any fence passed on the way.
			if (block.block is FenceBlock)
				plocik = true;
			else
				plocik = false;
			
			if (block.IsSolid() && !blockup.IsSolid())
				return true;
		}
		// An out parameter must be assigned on every path, so a miss sets plocik to false here.
		plocik = false;
		return false;
	}

	/// <summary>
	/// Returns true at the first cell whose ID is one of the listed values. Every other block,
	/// solid or not, is passed through.
	/// </summary>
	public static bool RaycastNaChodnik(Map map, Ray ray, float distance)
	{
		var origin = ray.origin;
		var direction = ray.direction;
		
		Vector3i pos, prevPos;
		pos = prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;
		
		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));
		
		while (true) {
			float dis = Mathf.Min(tMax.x, tMax.y, tMax.z);
			
			if (dis > distance)
				break;
			
			prevPos = pos;
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}
			
			DataBlock block = map.GetBlock(pos);
			
			if (block.BlockID == 62 || block.BlockID == 327 || block.BlockID == 336 || block.BlockID == 219 || block.BlockID == 17 || block.BlockID == 61 || block.BlockID == 2 || block.BlockID == 333 || block.BlockID == 220)
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// This is the inverse of RaycastNaChodnik with one extra ID (155) added to the list. It
	/// returns true at the first cell whose ID is not in the list, so only listed blocks are passed
	/// through.
	/// </summary>
	public static bool RaycastNaChodnikAztec(Map map, Ray ray, float distance)
	{
		var origin = ray.origin;
		var direction = ray.direction;
		
		Vector3i pos, prevPos;
		pos = prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;
		
		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));
		
		while (true) {
			float dis = Mathf.Min(tMax.x, tMax.y, tMax.z);
			
			if (dis > distance)
				break;
			
			prevPos = pos;
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}
			
			DataBlock block = map.GetBlock(pos);
			
			if (block.BlockID != 62 && block.BlockID != 327 && block.BlockID != 336 && block.BlockID != 219 && block.BlockID != 17 && block.BlockID != 61 && block.BlockID != 2 && block.BlockID != 333 && block.BlockID != 220 && block.BlockID != 155)
				return true;
		}
		
		return false;
	}

	
	/// <summary>
	/// Stops at the first cell that is not empty and whose block is not a CrossBlock, FenceBlock or
	/// IronMeshBlock. Those block types let the ray continue, and pos is left on the stopping cell.
	/// </summary>
	public static bool RaycastExplosive(Map map, Ray ray, float distance, out Vector3i pos)
	{
		var origin = ray.origin;
		var direction = ray.direction;
		
		Vector3i prevPos;
		pos = prevPos = Vector3i.Floor(origin);
		var sign = Sign(direction);
		
		Vector3i next;
		next.x = direction.x >= 0 ? pos.x + 1 : pos.x;
		next.y = direction.y >= 0 ? pos.y + 1 : pos.y;
		next.z = direction.z >= 0 ? pos.z + 1 : pos.z;
		
		var tMax = Div(next - origin, direction);
		var tDelta = new Vector3(1 / Mathf.Abs(direction.x), 1 / Mathf.Abs(direction.y), 1 / Mathf.Abs(direction.z));
		
		while (true) {
			float dis = Mathf.Min(tMax.x, tMax.y, tMax.z);
			
			if (dis > distance)
				break;
			
			prevPos = pos;
			if (dis == tMax.x) {
				tMax.x += tDelta.x;
				pos.x += sign.x;
			} else if (dis == tMax.y) {
				tMax.y += tDelta.y;
				pos.y += sign.y;
			} else {
				tMax.z += tDelta.z;
				pos.z += sign.z;
			}
			
			DataBlock block = map.GetBlock(pos);
			
			if (!block.IsEmpty() && !(block.block is CrossBlock) && !(block.block is FenceBlock) && !(block.block is IronMeshBlock))
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Divides component by component. A zero divisor follows float rules and gives an infinity
	/// when the numerator is nonzero.
	/// </summary>
	private static Vector3 Div(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
	}

	/// <summary>
	/// Maps each component to +1 when it is positive and to -1 otherwise, so a zero component gets
	/// -1. That axis never steps anyway, because its tMax is not finite.
	/// </summary>
	private static Vector3i Sign(Vector3 v)
	{
		Vector3i ret;
		ret.x = v.x > 0 ? 1 : -1;
		ret.y = v.y > 0 ? 1 : -1;
		ret.z = v.z > 0 ? 1 : -1;
		return ret;
	}
}
