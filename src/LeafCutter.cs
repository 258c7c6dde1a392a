/*
 * Clears a tree block by block over time, starting from pos. On Start the cutter removes itself if
 * one for the same x and z already exists. Otherwise it records, layer by layer over 25 levels
 * upward, the named tree's leaf blocks in a box around pos and its wood blocks in the trunk
 * column. Update then removes one recorded block every 1 to 1.5 seconds, leaves before wood and
 * lower layers first. It may drop a small cube, and it destroys the parent object once both lists
 * are empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeafCutter : MonoBehaviour
{
	public GameObject _smallCube;
	
	public string tree;
	
	public Vector3i pos;
	
	private Map map;

	private List<List<Vector3i>> leafs;
	
	private List<List<Vector3i>> woods;
	
	private float timer;
	
	private static Dictionary<string, int> jp;

	private void Start()
	{
		// The lookup runs before this object is renamed, so it can only find another cutter
		// already working on the same column.
		if (GameObject.Find("leafCutter" + pos.x + "#" + pos.z))
			DestroyImmediate(transform.parent.gameObject);
		else
		{
			int range_x = 0;
			int range_z = 0;
			// Half-widths of the scanned box: Coconut's 6 gives 13 by 13 cells per layer. An
			// unlisted tree keeps 0, so only the trunk column is scanned.
			switch (tree)
			{
			case "Acacia":
				range_x = range_z = 4;
				break;
			case "Banana": 
				range_x = 5;
				range_z = 4;
				break;
			case "Cashew": 
				range_x = range_z = 5;
				break;
			case "Coconut": 
				range_x = range_z = 6;
				break;
			case "Ebony": 
				range_x = range_z = 5;
				break;
			case "Mango": 
				range_x = range_z = 4;
				break;
			case "Meranti": 
				range_x = range_z = 7;
				break;
			case "Oak": 
				range_x = range_z = 5;
				break;
			}
			print("Tree: " + tree);
			map = Map.instance;
			transform.name = "leafCutter" + pos.x + "#" + pos.z;
			transform.parent.position = (Vector3)pos;
			leafs = new List<List<Vector3i>>();
			woods = new List<List<Vector3i>>();
			for (int j = pos.y; j < pos.y + 25; ++j)
			{
				List<Vector3i> tmLeaf = new List<Vector3i>();
				List<Vector3i> tmLeaw = new List<Vector3i>();
				for (int i = pos.x - range_x; i <= pos.x + range_x; i++)
				{
					for (int k = pos.z - range_z; k <= pos.z + range_z; k++)
					{
						Block tmp = map.GetBlock(i, j, k).block;
						if (tmp && tmp.name.Contains(tree))
						{
							if (tmp.name.Contains("Leaf"))
							{
								tmLeaf.Add(new Vector3i(i, j, k));
							}
							else if (i - pos.x == 0 && k - pos.z == 0 && tmp.IsWood())
								tmLeaw.Add(new Vector3i(i, j, k));
						}
					}
				}
				if (tmLeaf.Count > 0)
					leafs.Add(tmLeaf);
				if (tmLeaw.Count > 0)
					woods.Add(tmLeaw);
			}
			timer = Random.Range(1.5f, 3);
		}
	}
	
	private void Update()
	{
		if (timer > 0f)
			timer -= Time.deltaTime;
		else
		{
			timer = Random.Range(1, 1.5f);
			if (leafs.Count == 0 && woods.Count == 0)
				DestroyImmediate(transform.parent.gameObject);
			else
			{
				Vector3i cutpos;
				if (leafs.Count > 0)
				{
					int id = Random.Range(0, leafs[0].Count);
					cutpos = leafs[0][id];
					leafs[0].RemoveAt(id);
					if (leafs[0].Count == 0)
						leafs.RemoveAt(0);
				}
				else
				{
					int id = Random.Range(0, woods[0].Count);
					cutpos = woods[0][id];
					woods[0].RemoveAt(id);
					if (woods[0].Count == 0)
						woods.RemoveAt(0);
				}
				// The block is read again because it may have changed since Start; anything no
				// longer part of this tree is skipped without being cleared.
				Block buildingblock = map.GetBlock(cutpos).block;
				{
					if (buildingblock && buildingblock.name.Contains(tree))
					{
						// Drops an item with probability pravdepZiskaniaNovehoItemu / 4, so a
						// value of 1 gives 25%. The offsets of 0.25, 0.5 or 0.75 place it inside
						// the cell.
						if (Random.value * 4f <= buildingblock.pravdepZiskaniaNovehoItemu)
						{
							var go = (GameObject)Instantiate(_smallCube, (Vector3)cutpos + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion(0.0f, 0.0f, 0.0f, 0));
							// ak bol nasadeny blok a existuje nejaky novy
							if (buildingblock.newItem)
								go.GetComponent<SmallCubeCollision>().block = buildingblock.newItem;
							else
								go.GetComponent<SmallCubeCollision>().block = buildingblock;
						}
						MapBuilder.SetBlockAndRebuild(map, cutpos, new DataBlock());
					}
				}
			}
		}
	}
}
