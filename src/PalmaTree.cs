/*
 * Places a tree at pos through LSystem from the start "1111ABBA", with 'A' weighted 1 and 'B'
 * weighted 0.2, using the wood and leaf blocks and the arguments 4 and 40.
 */
using UnityEngine;
using System.Collections.Generic;

public class PalmaTree : VoxelTree {
	public Block wood;
	public Block leaf;

	public override void Generate(Map map, Vector3i pos) {
		Dictionary<char, float> probability = new Dictionary<char, float>();
		probability.Add('A', 1f);
		probability.Add('B', 0.2f);
		Dictionary<char, string> variations = new Dictionary<char, string>();
		variations.Add('A', "111B");
		variations.Add('B', "yy[--XX---22]BBB");
		string start = "1111ABBA";
		LSystem l = new LSystem(map, wood, leaf);
		l.Generate(pos, start, variations, probability, 4, 40);
	}
}
