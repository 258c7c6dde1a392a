using System;
using UnityEngine;

/// <summary>
/// One textured face of a block: its material and its rectangle in that material's texture.
/// Block.Init registers the material with the BlockSet and keeps the index in materialID.
/// </summary>
[Serializable]
public class Face
{
	public Material material;
	public Rect rect;
	public int materialID;
}
