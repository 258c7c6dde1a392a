using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws the skin editor's palette into the RawImage it sits on: hue along x and lightness along y
/// at the set saturation, with PaleteCollor's HSL maths.
/// </summary>
public class ProceduralPalleteGenerator : MonoBehaviour
{
	public int width = 128;
	public int height = 128;

	private Texture2D texture;

	public float Saturation
	{
		set
		{
			if (!texture)
			{
				texture = new Texture2D(width, height);
				GetComponent<RawImage>().texture = texture;
			}
			PaleteCollor color = new PaleteCollor();
			color.Saturation = value;
			Color[] pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					color.PalletePosition = new Vector2((float)x / (width - 1), (float)y / (height - 1));
					pixels[x + y * width] = color.Color;
				}
			texture.SetPixels(pixels);
			texture.Apply();
		}
	}

	void OnDestroy()
	{
		if (texture)
			Destroy(texture);
	}
}
