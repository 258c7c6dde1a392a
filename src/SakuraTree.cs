/*
 * Places a tree at pos through LSystem from the start "11111111 AAAAA", with both symbols weighted
 * 0.8, and the rule for 'B' ending in another 'B'.
 */
using UnityEngine;
using System.Collections.Generic;

public class SakuraTree : VoxelTree {
	public Block wood;
	public Block leaf;

	public override void Generate(Map map, Vector3i pos) {
		Dictionary<char, float> probability = new Dictionary<char, float>();
		probability.Add('A', 0.8f);
		probability.Add('B', 0.8f);
		Dictionary<char, string> variations = new Dictionary<char, string>();
		variations.Add('A', "YY[B]");
		variations.Add('B', "yxx22222B");
		string start = "11111111 AAAAA";
		LSystem l = new LSystem(map, wood, leaf);
		l.Generate(pos, start, variations, probability, 4, 40);
	}
}
