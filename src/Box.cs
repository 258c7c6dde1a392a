/*
 * Holds an axis-aligned 3D box as its min and max corners. Center and size are derived from them,
 * and setting one of them keeps the other fixed. Add moves the whole box by an offset.
 */
using UnityEngine;

public struct Box
{
    public Vector3 min;
    public Vector3 max;

	public Vector3 center {
		get{ return (max + min) / 2; }
		set { var s = size / 2; min = value - s; max = value + s; }
	}

	public Vector3 size {
		get{ return max - min; }
		set{ var c = center; min = c - value / 2; max = c + value / 2; }
	}
	
	public static Box MinMax (Vector3 min, Vector3 max) {
		return new Box {
			min = min,
			max = max
		};
	}

	public static Box CenterSize (Vector3 center, Vector3 size) {
		return new Box {
			center = center,
			size = size
		};
	}
	
	public void Add (Vector3 v) {
		this.min += v;
		this.max += v;
	}
}
