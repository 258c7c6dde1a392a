using System;
using UnityEngine;

/// <summary>
/// The map seen from above. In the game scene it finds the island's highest point (animals and
/// boats head for it); GenerateAndSave stores the map picture of a creative save under
/// "creativemap" + slot as base64 PNG.
/// </summary>
public class GeneratePngMap : MonoBehaviour
{
	public static Vector3 najvyssiBodOstrova;

	/// <summary>Blocks per pixel of the saved picture.</summary>
	public int step = 2;
	/// <summary>Colours of the picture, shared with NewCreativeMap's preview.</summary>
	public static readonly Color waterColor = new Color(0.2f, 0.4f, 0.8f), sandColor = new Color(0.9f, 0.85f, 0.6f), landColor = new Color(0.3f, 0.6f, 0.2f);

	void Start()
	{
		Map map = Map.instance;
		najvyssiBodOstrova = Vector3.zero;
		for (int x = 0; x < Map.size; x += step)
			for (int z = 0; z < Map.size; z += step)
			{
				int y = map.GetMaxTerrainY(x, z);
				if (y > najvyssiBodOstrova.y)
					najvyssiBodOstrova = new Vector3(x, y, z);
			}
	}

	public void GenerateAndSave(string slot)
	{
		Map map = Map.instance;
		int size = Map.size / step;
		Texture2D texture = new Texture2D(size, size, TextureFormat.RGB24, false);
		for (int x = 0; x < size; x++)
			for (int z = 0; z < size; z++)
			{
				int y = map.GetMaxY(x * step, z * step);
				DataBlock top = map.GetBlock(x * step, y, z * step);
				Color color = top.IsFluid() ? waterColor : top.block && top.block.name.Contains("Sand") ? sandColor : landColor;
				// Higher ground is drawn lighter.
				texture.SetPixel(x, z, Color.Lerp(color * 0.6f, color, y / 64f));
			}
		texture.Apply();
		Prefs.SetString("creativemap" + slot, Convert.ToBase64String(texture.EncodeToPNG()));
		Destroy(texture);
	}

	/// <summary>
	/// The height of the top blocks when the map is flat (every sampled column, one per chunk, ends
	/// at the same height), otherwise 0.
	/// </summary>
	public static int IsFlatTerrain(Map map)
	{
		int height = map.GetMaxY(0, 0);
		for (int x = 0; x < Map.size; x += 16)
			for (int z = 0; z < Map.size; z += 16)
				if (map.GetMaxY(x, z) != height)
					return 0;
		return height;
	}
}
