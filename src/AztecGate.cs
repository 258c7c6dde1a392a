/*
 * Closes a gate by filling two columns of concrete blocks on island 44 or 47 and then growing them
 * inward until they meet. ZatvorBranu places the first pair of columns at once and enables the
 * component. Update then calls BuildWall, which adds one inward pair every tenth frame across two
 * x planes. Any cell that SolveGateBlockPosition finds occupied is queued in blocksPositions, and
 * ContiueBuildWall retries one queued cell per frame. The component disables itself once the wall
 * is finished and the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class AztecGate : MonoBehaviour
{
    public static bool branaOn;
    private Block beton;
    private DataBlock prazdny;
    private int x;
    private int z1;
    private int z2;
    private int island;
    /// <summary>
    /// Cells that could not be filled yet because something was standing in them; drained by
    /// ContiueBuildWall.
    /// </summary>
    private List<Vector3i> blocksPositions = new List<Vector3i>();
    public static AztecGate instance;
    /// <summary>
    /// Round-robin index into blocksPositions, always kept below its Count or reset to 0.
    /// </summary>
    private int count;
    private int layerMask = 605126656;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        island = GameManager.GetIslandID();
        branaOn = true;
        beton = BlockSet.instance.FindBlock("Concrete");
        prazdny = default(DataBlock);
        // The initial z1 and z2 are the outer edges of the gate, and ZatvorBranu and BuildWall
        // compare against these exact values to track progress.
        x = island == 47 ? 114 : 51;
        z1 = island == 47 ? 166 : 49;
        z2 = island == 47 ? 171 : 67;
        // Stays idle until ZatvorBranu turns it on.
        enabled = false;
    }
    bool endBuildWall;
    private void Update()
    {
        // BuildWall runs every frame until the wall is done but only acts on frames divisible by
        // 10, so queued retries proceed faster than the wall grows.
        if(!endBuildWall)
            BuildWall();

        if (blocksPositions.Count > 0)
        {
            ContiueBuildWall();
        }
        else if (endBuildWall)
        {
            // Disabling only after both the wall is finished and the queue is empty means no
            // blocked cell is left unfilled.
            enabled = false;
        }
    }
    /// <summary>
    /// The z1 and z2 checks together with branaOn make this run only once: after the first pair, z1
    /// and z2 move inward and branaOn is false.
    /// </summary>
    public void ZatvorBranu()
    {
        if (island == 44)
        {
            if (branaOn && z1 == 49 && z2 == 67)
            {
                // On island 44 this covers y from 27 down to 21, seven cells per column.
                for (int i = 27; i > 20; i--)
                {
                    if (SolveGateBlockPosition(new Vector3i(x, i, z1)))
                    {
                        Map.instance.SetBlock(new Vector3i(x, i, z1), beton);
                    }
                    else
                    {
                        blocksPositions.Add(new Vector3i(x, i, z1));
                    }
                    if(SolveGateBlockPosition(new Vector3i(x, i, z2)))
                    {
                        Map.instance.SetBlock(new Vector3i(x, i, z2), beton);
                    }
                    else
                    {
                        blocksPositions.Add(new Vector3i(x, i, z2));
                    }
                }
                // Step one cell inward so BuildWall's next column does not overlap the one just
                // placed.
                z1 = 50;
                z2 = 66;
                branaOn = false;
                enabled = true;
            }
        }
        else if(island == 47)
        {
            if (branaOn && z1 == 166 && z2 == 171)
            {
                // On island 47 the columns run from y 27 down to 19.
                for (int i = 27; i > 18; i--)
                {
                    if (SolveGateBlockPosition(new Vector3i(x, i, z1)))
                    {
                        Map.instance.SetBlock(new Vector3i(x, i, z1), beton);
                    }
                    else
                    {
                        blocksPositions.Add(new Vector3i(x, i, z1));
                    }
                    if(SolveGateBlockPosition(new Vector3i(x, i, z2)))
                    {
                        Map.instance.SetBlock(new Vector3i(x, i, z2), beton);
                    }
                    else
                    {
                        blocksPositions.Add(new Vector3i(x, i, z2));
                    }
                }
                z1 = 167;
                z2 = 170;
                branaOn = false;
                enabled = true;
            }
        }
    }

    /// <summary>
    /// Tries the cell at count. On success the cell is removed and count stays put, because the
    /// next element shifts into that index. On failure count advances. Example: with three queued
    /// cells and count at 2, a failed retry makes count 3, which wraps it to 0.
    /// </summary>
    private void ContiueBuildWall()
    {
        Debug.Log("Build Wall " + Time.frameCount + ", " + blocksPositions.Count);
        if (SolveGateBlockPosition(blocksPositions[count]))
        {
            Debug.Log("Set Block = " + blocksPositions[count].ToString());
            Map.instance.SetBlock(blocksPositions[count], beton);
            blocksPositions.RemoveAt(count);
        }
        else
        {
            count++;
        }
        if (count >= blocksPositions.Count)
            count = 0;
    }

    private void BuildWall()
    {
        if (island == 44)
        {
            // The z1 < 59 bound stops growth once the edges have met. z1 runs 50 to 58 and z2 runs
            // 66 to 58, so the last step fills column 58 twice.
            if (z1 > 49 && z2 < 67 && z1 < 59 && Time.frameCount % 10 == 0)
            {
                for (int i = 27; i > 17; i--)
                {
                    // The top cell is placed with SetBlockAndRebuild without the occupancy check,
                    // so the rows below are the only ones that can be queued.
                    if (i == 27)
                    {
                        MapBuilder.SetBlockAndRebuild(Map.instance, new Vector3i(x, i, z1), new DataBlock(beton));
                        MapBuilder.SetBlockAndRebuild(Map.instance, new Vector3i(x, i, z2), new DataBlock(beton));
                        continue;
                    }
                    if (SolveGateBlockPosition(new Vector3i(x, i, z1)))
                    {
                        Map.instance.SetBlock(new Vector3i(x, i, z1), beton);
                    }
                    else
                    {
                        blocksPositions.Add(new Vector3i(x, i, z1));
                    }
                    if (SolveGateBlockPosition(new Vector3i(x, i, z2)))
                    {
                        Map.instance.SetBlock(new Vector3i(x, i, z2), beton);
                    }
                    else
                    {
                        blocksPositions.Add(new Vector3i(x, i, z2));
                    }
                }
                z1++;
                z2--;
                // When the first plane at x 51 is done, the same sequence restarts at x 50, with
                // its outer pair placed immediately as ZatvorBranu does.
                if (z1 == 59 && x == 51)
                {
                    x = 50;
                    z1 = 49;
                    z2 = 67;
                    for (int i = 27; i > 20; i--)
                    {
                        if (SolveGateBlockPosition(new Vector3i(x, i, z1)))
                        {
                            Map.instance.SetBlock(new Vector3i(x, i, z1), beton);
                        }
                        else
                        {
                            blocksPositions.Add(new Vector3i(x, i, z1));
                        }
                        if (SolveGateBlockPosition(new Vector3i(x, i, z2)))
                        {
                            Map.instance.SetBlock(new Vector3i(x, i, z2), beton);
                        }
                        else
                        {
                            blocksPositions.Add(new Vector3i(x, i, z2));
                        }
                    }
                    z1 = 50;
                    z2 = 66;
                }
                else if (z1 == 59 && x == 50)
                {
                    // Set only after the second plane, so Update stops calling BuildWall and
                    // disables the component once the queue is empty.
                    endBuildWall = true;
                }
            }
        }
        else if(island == 47)
        {
            // With z1 starting at 167 and stopping before 169, each plane on island 47 gets two
            // inward steps: 167 and 170, then 168 and 169.
            if (z1 > 166 && z2 < 171 && z1 < 169 && Time.frameCount % 10 == 0)
            {
                for (int i = 28; i > 18; i--)
                {
                    // The top row here is y 28, one above the columns placed by ZatvorBranu.
                    if (i == 28)
                    {
                        MapBuilder.SetBlockAndRebuild(Map.instance, new Vector3i(x, i, z1), new DataBlock(beton));
                        MapBuilder.SetBlockAndRebuild(Map.instance, new Vector3i(x, i, z2), new DataBlock(beton));
                        continue;
                    }
                    if (SolveGateBlockPosition(new Vector3i(x, i, z1)))
                    {
                        Map.instance.SetBlock(new Vector3i(x, i, z1), beton);
                    }
                    else
                    {
                        blocksPositions.Add(new Vector3i(x, i, z1));
                    }
                    if (SolveGateBlockPosition(new Vector3i(x, i, z2)))
                    {
                        Map.instance.SetBlock(new Vector3i(x, i, z2), beton);
                    }
                    else
                    {
                        blocksPositions.Add(new Vector3i(x, i, z2));
                    }
                }
                z1++;
                z2--;
                // Second plane moves from x 114 to x 113, mirroring the island 44 sequence.
                if (z1 == 169 && x == 114)
                {
                    x = 113;
                    z1 = 166;
                    z2 = 171;
                    for (int i = 28; i > 18; i--)
                    {
                        if (SolveGateBlockPosition(new Vector3i(x, i, z1)))
                        {
                            Map.instance.SetBlock(new Vector3i(x, i, z1), beton);
                        }
                        else
                        {
                            blocksPositions.Add(new Vector3i(x, i, z1));
                        }
                        if (SolveGateBlockPosition(new Vector3i(x, i, z2)))
                        {
                            Map.instance.SetBlock(new Vector3i(x, i, z2), beton);
                        }
                        else
                        {
                            blocksPositions.Add(new Vector3i(x, i, z2));
                        }
                    }
                    z1 = 167;
                    z2 = 170;
                }
                else if (z1 == 169 && x == 113)
                {
                    endBuildWall = true;
                }
            }
        }
    }

	/// <summary>
	/// Returns true when the cell may be filled now. A GameObjectBlock there has its scene object
	/// found by the name pattern blockname#x#y#z and destroyed first.
	/// </summary>
	private bool SolveGateBlockPosition(Vector3i position)
	{
        if(Map.instance.GetBlock(position).block is GameObjectBlock)
        {
            DestroyImmediate(GameObject.Find(Map.instance.GetBlock(position).block.name + "#" + position.x + "#" + position.y + "#" + position.z));
        }
		var hit = true;
		// Tests a unit box centred on the cell, ignoring triggers and keeping only the layers in
		// layerMask.
		var objects = Physics.OverlapBox(position + Vector3.one * 0.5f, Vector3.one * 0.5f, Quaternion.identity, layerMask, QueryTriggerInteraction.Ignore);
		if(objects.Length > 0)
		{
			foreach (var item in objects) 
			{
				switch (item.gameObject.layer) 
				{
					// Dynamic block colliders and any layer without a case leave hit unchanged.
					case Layers.dynamicBlockCollider: break;
					case Layers.attackColliders:
						// A collider on the attack layer blocks the cell and has Kaput set on its
						// IDamegable, if it has one; the cell is retried on a later frame.
						hit = false;
						var so = item.gameObject.GetComponent<IDamegable>();
						if(so != null)
							so.Kaput = true;
						break;
				}
			}
		}
        return hit;
    }
}
