/*
 * Places a tree at pos through LSystem, starting from "AAA", with both symbols weighted 1; the
 * rule for 'B' puts a 'B' inside the bracket and another one after it.
 */
using UnityEngine;
using System.Collections.Generic;

public class JapanTree : VoxelTree {
	public Block wood;
	public Block leaf;

	public override void Generate(Map map, Vector3i pos) {
		Dictionary<char, float> probability = new Dictionary<char, float>();
		probability.Add('A', 1f);
		probability.Add('B', 1f);
		Dictionary<char, string> variations = new Dictionary<char, string>();
		variations.Add('A', "11B");
		variations.Add('B', "yy[-XX--22B]B");
		string start = "AAA";
		LSystem l = new LSystem(map, wood, leaf);
		l.Generate(pos, start, variations, probability, 4, 40);
	}
}
