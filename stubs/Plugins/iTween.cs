// Stand-in for the iTween animation library (iTween, iTweenPath): a small working replacement. A tween is a component on
// its target that moves, rotates, scales or colours it linearly over "time" after "delay" (the "easetype" is not applied),
// then sends "oncomplete" with "oncompleteparams" to "oncompletetarget" (default: the target) and removes itself.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string type, method;
	Hashtable args;
	float time, delay, elapsed;
	bool begun, paused, done;
	Vector3 from, to;
	Color[] fromColors, toColors;
	Action<Color>[] setColors;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0) { Debug.LogError("iTween.Hash needs an even number of arguments"); return null; }
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, "move", "add"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
	public static void LookTo(GameObject target, Hashtable args) { Launch(target, args, "look", "to"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", "from"); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color", "to"); }
	public static void ColorTo(GameObject target, Color color, float time) { ColorTo(target, Hash("color", color, "time", time)); }
	public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, args, "color", "from"); }

	/// <summary>Stops the target's tweens where they are, without oncomplete.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween t in Tweens(target)) { t.done = true; Destroy(t); }
	}

	public static void Pause(GameObject target) { foreach (iTween t in Tweens(target)) t.paused = true; }
	public static void Resume(GameObject target) { foreach (iTween t in Tweens(target)) t.paused = false; }
	public static int Count(GameObject target) => Tweens(target).Count;

	/// <summary>The point at percent (0..1) along a Catmull-Rom curve through the path's nodes.</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		if (path.Length == 1) return path[0];
		int n = path.Length;
		Vector3[] p = new Vector3[n + 2];
		Array.Copy(path, 0, p, 1, n);
		p[0] = path[0] + (path[0] - path[1]);
		p[n + 1] = path[n - 1] + (path[n - 1] - path[n - 2]);
		int sections = n - 1;
		int i = Mathf.Min(Mathf.FloorToInt(Mathf.Clamp01(percent) * sections), sections - 1);
		float u = Mathf.Clamp01(percent) * sections - i;
		Vector3 a = p[i], b = p[i + 1], c = p[i + 2], d = p[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	/// <summary>The length of the curve through the path, summed over 20 steps a node.</summary>
	public static float PathLength(Vector3[] path)
	{
		int steps = path.Length * 20;
		float length = 0f;
		Vector3 prev = PointOnPath(path, 0f);
		for (int i = 1; i <= steps; i++)
		{
			Vector3 pt = PointOnPath(path, (float)i / steps);
			length += Vector3.Distance(prev, pt);
			prev = pt;
		}
		return length;
	}

	static List<iTween> Tweens(GameObject target)
	{
		List<iTween> list = new List<iTween>();
		if (target != null)
			foreach (iTween t in target.GetComponents<iTween>()) if (!t.done) list.Add(t);
		return list;
	}

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		if (target == null) return;
		args = args ?? new Hashtable();
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.method = method;
		t.args = args;
		t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
	}

	void Update()
	{
		if (done || paused || args == null) return;
		if (!begun)
		{
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
			if (done) return;
		}
		elapsed += Time.deltaTime;
		float k = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(k);
		if (k < 1f) return;
		done = true;
		if (args["oncomplete"] is string message)
		{
			GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
			if (receiver != null) receiver.SendMessage(message, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
		Destroy(this);
	}

	// When the delay is over: a running tween of the same kind with the same arguments keeps going and this one
	// goes; with other arguments this one replaces it. Then the start and end values are taken.
	void Begin()
	{
		begun = true;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other == this || !other.begun || other.done || other.type != type) continue;
			if (other.method == method && SameArgs(other.args, args)) { done = true; Destroy(this); return; }
			other.done = true;
			Destroy(other);
		}
		Transform tr = transform;
		switch (type)
		{
			case "move":
				from = tr.position;
				to = method == "add" ? from + Axes(Vector3.zero, "amount") : Axes(from, "position");
				break;
			case "rotate":
				from = tr.eulerAngles;
				to = Axes(from, "rotation");
				break;
			case "look":
				from = tr.eulerAngles;
				object look = args["looktarget"];
				Vector3 dir = (look is Transform lt ? lt.position : look is Vector3 lv ? lv : tr.position) - tr.position;
				to = dir == Vector3.zero ? from : Quaternion.LookRotation(dir).eulerAngles;
				break;
			case "scale":
				from = tr.localScale;
				to = Axes(from, "scale");
				if (method == "from") { Vector3 s = from; from = to; to = s; tr.localScale = from; }
				break;
			case "color":
				BeginColor();
				break;
		}
	}

	void Apply(float k)
	{
		Transform tr = transform;
		switch (type)
		{
			case "move": tr.position = Vector3.Lerp(from, to, k); break;
			case "rotate":
			case "look": tr.eulerAngles = new Vector3(Mathf.LerpAngle(from.x, to.x, k), Mathf.LerpAngle(from.y, to.y, k), Mathf.LerpAngle(from.z, to.z, k)); break;
			case "scale": tr.localScale = Vector3.Lerp(from, to, k); break;
			case "color": for (int i = 0; i < setColors.Length; i++) setColors[i](Color.Lerp(fromColors[i], toColors[i], k)); break;
		}
	}

	// The value under key as a whole (a Vector3 or a Transform's position), else v with the "x", "y", "z" keys put in.
	Vector3 Axes(Vector3 v, string key)
	{
		if (args[key] is Vector3 whole) return whole;
		if (args[key] is Transform t) return key == "scale" ? t.localScale : key == "rotation" ? t.eulerAngles : t.position;
		if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	// The colours of the target's GUITexture, GUIText and renderers' materials; the end colour is "color", then "r", "g", "b", "a" put in.
	void BeginColor()
	{
		List<Color> current = new List<Color>();
		List<Action<Color>> setters = new List<Action<Color>>();
		GUITexture gt = GetComponent<GUITexture>();
		if (gt != null) { current.Add(gt.color); setters.Add(c => gt.color = c); }
		GUIText text = GetComponent<GUIText>();
		if (text != null) { current.Add(text.color); setters.Add(c => text.color = c); }
		Renderer r = GetComponent<Renderer>();
		if (r != null)
			foreach (Material m in r.materials) { current.Add(m.color); setters.Add(c => m.color = c); }
		setColors = setters.ToArray();
		fromColors = current.ToArray();
		toColors = new Color[fromColors.Length];
		for (int i = 0; i < fromColors.Length; i++)
		{
			Color c = args["color"] is Color whole ? whole : fromColors[i];
			if (args.Contains("r")) c.r = Convert.ToSingle(args["r"]);
			if (args.Contains("g")) c.g = Convert.ToSingle(args["g"]);
			if (args.Contains("b")) c.b = Convert.ToSingle(args["b"]);
			if (args.Contains("a")) c.a = Convert.ToSingle(args["a"]);
			toColors[i] = c;
			if (method == "from") { toColors[i] = fromColors[i]; fromColors[i] = c; setColors[i](c); }
		}
	}

	static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count) return false;
		foreach (DictionaryEntry e in a)
			if (!b.Contains(e.Key) || !Equals(e.Value, b[e.Key])) return false;
		return true;
	}
}

/// <summary>A named path of world points placed in a scene.</summary>
public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	/// <summary>The nodes of the active iTweenPath with that name, or null.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		foreach (iTweenPath p in FindObjectsOfType<iTweenPath>())
			if (string.Equals(p.pathName, requestedName, StringComparison.OrdinalIgnoreCase)) return p.nodes.ToArray();
		Debug.Log("No path with that name (" + requestedName + ") exists");
		return null;
	}
}
