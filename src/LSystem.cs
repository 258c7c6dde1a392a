using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Grows a tree into the map from an L-system: the start string is rewritten a number of times,
/// then read as turtle moves from the tree's base cell upward. Symbols: F and 1 lay wood and step,
/// 2 lays a leaf and steps, X and x tilt the heading by +angle and -angle, y and Y turn it about
/// the vertical by +angle and -angle, - bends it half an angle further over, [ and ] save and
/// restore the turtle, and a rule symbol left at the end is a ball of leaves. Blocks are only
/// written (no rebuild); wood goes into empty or leaf cells, leaves only into empty ones.
/// </summary>
public class LSystem {
	readonly Map map;
	readonly Block wood;
	readonly Block leaf;

	struct Turtle {
		public Vector3 position;
		public float pitch, yaw;
	}

	public LSystem(Map map, Block wood, Block leaf) {
		this.map = map;
		this.wood = wood;
		this.leaf = leaf;
	}

	/// <summary>
	/// Each pass rewrites a symbol that has a rule when Random.value is within its probability (a
	/// symbol without a probability always rewrites); other symbols are kept.
	/// </summary>
	public void Generate(Vector3i pos, string start, Dictionary<char, string> variations, Dictionary<char, float> probability, int iterations, int angle) {
		string s = start;
		for (int i = 0; i < iterations; i++) {
			StringBuilder next = new StringBuilder();
			foreach (char c in s) {
				float p;
				if (variations.ContainsKey(c) && (!probability.TryGetValue(c, out p) || Random.value <= p))
					next.Append(variations[c]);
				else
					next.Append(c);
			}
			s = next.ToString();
		}

		Turtle t = new Turtle { position = (Vector3)pos + Vector3.one * 0.5f };
		Stack<Turtle> stack = new Stack<Turtle>();
		foreach (char c in s) {
			switch (c) {
			case 'F': case '1': Place(Vector3i.Floor(t.position), wood); Step(ref t); break;
			case '2': Place(Vector3i.Floor(t.position), leaf); Step(ref t); break;
			case 'X': t.pitch += angle; break;
			case 'x': t.pitch -= angle; break;
			case 'y': t.yaw += angle; break;
			case 'Y': t.yaw -= angle; break;
			case '-': t.pitch += t.pitch < 0 ? -angle / 2f : angle / 2f; break;
			case '[': stack.Push(t); break;
			case ']': if (stack.Count > 0) t = stack.Pop(); break;
			default:
				if (variations.ContainsKey(c)) {
					Vector3i cell = Vector3i.Floor(t.position);
					Place(cell, leaf);
					foreach (Vector3i d in Vector3i.directions) Place(cell + d, leaf);
				}
				break;
			}
		}
	}

	static void Step(ref Turtle t) {
		float p = t.pitch * Mathf.Deg2Rad, y = t.yaw * Mathf.Deg2Rad;
		t.position += new Vector3(Mathf.Sin(p) * Mathf.Sin(y), Mathf.Cos(p), Mathf.Sin(p) * Mathf.Cos(y));
	}

	void Place(Vector3i cell, Block block) {
		if (!block || cell.y < 0 || cell.x < 0 || cell.z < 0 || cell.x >= Map.size || cell.z >= Map.size) return;
		DataBlock old = map.GetBlock(cell);
		if (old.IsEmpty() || (block == wood && old.block == leaf))
			map.SetBlock(cell, new DataBlock(block));
	}
}
