/*
 * Places a tree at pos through LSystem from the shorter start "AA", with 'B' weighted 0.2 and a
 * rule "yy[XX-22]BB" that is shorter than the one KracokMaly uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class KracokNizsi : VoxelTree {
	public Block wood;
	public Block leaf;

	public override void Generate(Map map, Vector3i pos) {
		Dictionary<char, float> probability = new Dictionary<char, float>();
		probability.Add('A', 1f);
		probability.Add('B', 0.2f);
		Dictionary<char, string> variations = new Dictionary<char, string>();
		variations.Add('A', "1BB");
		variations.Add('B', "yy[XX-22]BB");
		string start = "AA";
		LSystem l = new LSystem(map, wood, leaf);
		l.Generate(pos, start, variations, probability, 4, 40);
	}
}
