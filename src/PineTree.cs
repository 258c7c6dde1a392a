/*
 * Places a tree at pos through LSystem from the start "111111A 1111A 1111A 1111A", where 'A'
 * becomes "y[B]AAA" and 'B', weighted 0.8, becomes "xxx22222".
 */
using UnityEngine;
using System.Collections.Generic;

public class PineTree : VoxelTree {
	public Block wood;
	public Block leaf;

	public override void Generate(Map map, Vector3i pos) {
		Dictionary<char, float> probability = new Dictionary<char, float>();
		probability.Add('A', 1f);
		probability.Add('B', 0.8f);
		Dictionary<char, string> variations = new Dictionary<char, string>();
		variations.Add('A', "y[B]AAA");
		variations.Add('B', "xxx22222");
		string start = "111111A 1111A 1111A 1111A";
		LSystem l = new LSystem(map, wood, leaf);
		l.Generate(pos, start, variations, probability, 4, 40);
	}
}
