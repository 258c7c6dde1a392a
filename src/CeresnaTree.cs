/*
 * Places a tree at pos by giving LSystem the wood and leaf blocks, the start "1AAAA", rules for
 * 'A' and 'B' both weighted 1, and the arguments 4 and 40.
 */
using UnityEngine;
using System.Collections.Generic;

public class CeresnaTree : VoxelTree {
	public Block wood;
	public Block leaf;

	public override void Generate(Map map, Vector3i pos) {
		Dictionary<char, float> probability = new Dictionary<char, float>();
		probability.Add('A', 1f);
		probability.Add('B', 1f);
		Dictionary<char, string> variations = new Dictionary<char, string>();
		variations.Add('A', "1B");
		variations.Add('B', "yy[-X-222]BB");
		string start = "1AAAA";
		LSystem l = new LSystem(map, wood, leaf);
		l.Generate(pos, start, variations, probability, 4, 40);
	}
}
