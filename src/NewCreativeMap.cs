using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The preview of the new creative island in its menu: dragging moves the hills, the wheel zooms,
/// and the picture shows IslandGenerator.Height (sea in blue when the island has water).
/// </summary>
public class NewCreativeMap : MonoBehaviour
{
	public IslandGenerator iSland;
	public RawImage preview;
	public int previewSize = 80;
	public float minZoom = 0.5f;
	public float maxZoom = 1.5f;

	private Texture2D texture;

	void Start()
	{
		UpdatePreview();
	}

	/// <summary>delta is in screen pixels, one block each.</summary>
	public void MoveMap(Vector2 delta)
	{
		iSland.offset += delta;
	}

	public void Zoom(float amount)
	{
		iSland.zoom = Mathf.Clamp(iSland.zoom + amount * 0.1f, minZoom, maxZoom);
	}

	public void UpdatePreview()
	{
		if (!texture)
		{
			texture = new Texture2D(previewSize, previewSize);
			preview.texture = texture;
		}
		for (int x = 0; x < previewSize; x++)
			for (int z = 0; z < previewSize; z++)
			{
				int h = iSland.Height(x * Map.size / previewSize, z * Map.size / previewSize);
				texture.SetPixel(x, z, iSland.voda && h <= 20 ? GeneratePngMap.waterColor : h <= 22 ? GeneratePngMap.sandColor : Color.Lerp(GeneratePngMap.landColor, Color.white, (h - 22) / 40f));
			}
		texture.Apply();
	}

	void OnDestroy()
	{
		if (texture)
			Destroy(texture);
	}
}
