/*
 * Places a tree at pos through LSystem from the start "FFFFFFA"; each rule, spaces included, holds
 * three bracketed groups that each end in 'A', and 'B' is weighted 0.8 against 1 for 'A'.
 */
using UnityEngine;
using System.Collections.Generic;

public class OakTree : VoxelTree {
	public Block wood;
	public Block leaf;

	public override void Generate(Map map, Vector3i pos) {
		Dictionary<char, float> probability = new Dictionary<char, float>();
		probability.Add('A', 1f);
		probability.Add('B', 0.8f);
		Dictionary<char, string> variations = new Dictionary<char, string>();
		variations.Add('A', "[XFFFA] yyyy [XFFFA] yyyy [XFFFA]");
		variations.Add('B', "[X222A]yyyy[X222A]yyyy[X222A]");
		string start = "FFFFFFA";
		LSystem l = new LSystem(map, wood, leaf);
		l.Generate(pos, start, variations, probability, 4, 40);
	}
}
