/*
 * Places a tree at pos through LSystem from the start "1111 AAAA", with a rewrite rule for 'A'
 * only, while the probability table lists weights for both 'A' and 'B'.
 */
using UnityEngine;
using System.Collections.Generic;

public class RedTree : VoxelTree {
	public Block wood;
	public Block leaf;

	public override void Generate(Map map, Vector3i pos) {
		Dictionary<char, float> probability = new Dictionary<char, float>();
		probability.Add('A', 1f);
		probability.Add('B', 0.8f);
		Dictionary<char, string> variations = new Dictionary<char, string>();
		variations.Add('A', "YY[x 1F 1F AA]");
		string start = "1111 AAAA";
		LSystem l = new LSystem(map, wood, leaf);
		l.Generate(pos, start, variations, probability, 4, 40);
	}
}
