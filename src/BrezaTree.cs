/*
 * Places a tree at pos by giving LSystem the wood and leaf blocks, the start "11AAAA" and rules
 * for 'A' and 'B', both weighted 1, with the arguments 2 and 40, where every other tree here
 * passes 4.
 */
using UnityEngine;
using System.Collections.Generic;

public class BrezaTree : VoxelTree {
	public Block wood;
	public Block leaf;

	public override void Generate(Map map, Vector3i pos) {
		Dictionary<char, float> probability = new Dictionary<char, float>();
		probability.Add('A', 1f);
		probability.Add('B', 1f);
		Dictionary<char, string> variations = new Dictionary<char, string>();
		variations.Add('A', "1B");
		variations.Add('B', "yy[-XXX-222]BB");
		string start = "11AAAA";
		LSystem l = new LSystem(map, wood, leaf);
		l.Generate(pos, start, variations, probability, 2, 40);
	}
}
