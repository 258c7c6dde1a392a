// Stand-in for the ballistic trajectory helper `fts` (solve_ballistic_arc): a working replacement with the standard projectile equations.
using UnityEngine;

#pragma warning disable CS8981 // the callers name it so

public static class fts
{
	/// <summary>
	/// The launch velocities with speed proj_speed from proj_pos that reach target under gravity (a positive
	/// magnitude, pulling down y). Returns the number of solutions: 0, 1, or 2 (s0 the low arc, s1 the high one).
	/// </summary>
	public static int solve_ballistic_arc(Vector3 proj_pos, float proj_speed, Vector3 target, float gravity, out Vector3 s0, out Vector3 s1)
	{
		s0 = Vector3.zero;
		s1 = Vector3.zero;
		Vector3 diff = target - proj_pos;
		Vector3 diffXZ = new Vector3(diff.x, 0f, diff.z);
		float x = diffXZ.magnitude, y = diff.y;
		float speed2 = proj_speed * proj_speed;
		// tan(angle) = (v² ± sqrt(v⁴ - g(g x² + 2 y v²))) / (g x)
		float root = speed2 * speed2 - gravity * (gravity * x * x + 2f * y * speed2);
		if (root < 0f) return 0;
		root = Mathf.Sqrt(root);
		float gx = gravity * x;
		float low = (float)System.Math.Atan2(speed2 - root, gx), high = (float)System.Math.Atan2(speed2 + root, gx);
		Vector3 dir = x > 0f ? diffXZ / x : Vector3.zero;
		s0 = dir * Mathf.Cos(low) * proj_speed + Vector3.up * Mathf.Sin(low) * proj_speed;
		if (low == high) return 1;
		s1 = dir * Mathf.Cos(high) * proj_speed + Vector3.up * Mathf.Sin(high) * proj_speed;
		return 2;
	}
}
