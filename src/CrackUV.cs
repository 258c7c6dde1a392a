using UnityEngine;

/// <summary>
/// Tiles of the crack texture, one per crack stage (Builder.pukTex), side by side in one row.
/// Stage 0 is the uncracked tile.
/// </summary>
public static class CrackUV {
	public static Rect[] uvs = new Rect[] {
		new Rect(0f, 0f, 0.25f, 1f),
		new Rect(0.25f, 0f, 0.25f, 1f),
		new Rect(0.5f, 0f, 0.25f, 1f),
		new Rect(0.75f, 0f, 0.25f, 1f)
	};
}
