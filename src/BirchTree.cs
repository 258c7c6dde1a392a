/*
 * Places a tree at pos by giving LSystem the wood and leaf blocks, the start string "11111AAA",
 * rewrite rules for 'A' and 'B' weighted 1 and 0.8, and the arguments 4 and 40.
 */
using UnityEngine;
using System.Collections.Generic;

public class BirchTree : VoxelTree {
	public Block wood;
	public Block leaf;

	public override void Generate(Map map, Vector3i pos) {
		Dictionary<char, float> probability = new Dictionary<char, float>();
		probability.Add('A', 1f);
		probability.Add('B', 0.8f);
		Dictionary<char, string> variations = new Dictionary<char, string>();
		variations.Add('A', "111B");
		variations.Add('B', "yy[XXX-2-2-2-2-2]BB");
		string start = "11111AAA";
		LSystem l = new LSystem(map, wood, leaf);
		l.Generate(pos, start, variations, probability, 4, 40);
	}
}
