/*
 * Places a tree at pos by giving LSystem the wood and leaf blocks, the start "11AAA" and rules for
 * 'A' and 'B' weighted 1, with 4 and 40; EbenTree passes identical values.
 */
using UnityEngine;
using System.Collections.Generic;

public class DubTree : VoxelTree {
	public Block wood;
	public Block leaf;

	public override void Generate(Map map, Vector3i pos) {
		Dictionary<char, float> probability = new Dictionary<char, float>();
		probability.Add('A', 1f);
		probability.Add('B', 1f);
		Dictionary<char, string> variations = new Dictionary<char, string>();
		variations.Add('A', "11BB");
		variations.Add('B', "yy[--XXX-222]BB");
		string start = "11AAA";
		LSystem l = new LSystem(map, wood, leaf);
		l.Generate(pos, start, variations, probability, 4, 40);
	}
}
