using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map on screen. A local map shows this island (land and sea from MapBuilder.textureOfWater,
/// in sepia or in colour), the world map shows the island grid where islands not yet visited stay
/// dark. The visited islands are kept under "fog" ("fogTmp" while crossing to another island).
/// </summary>
public class Mapa : MonoBehaviour
{
	/// <summary>1 while a map is shown.</summary>
	public static int on;
	public static bool sepia;
	public static bool world;

	public GUITexture mapa;
	/// <summary>The player's mark, placed over the map in the map's own 0..1 space.</summary>
	public GUITexture hrac;
	public Texture2D worldTexture;
	public Color sepiaColor = new Color(0.44f, 0.37f, 0.26f, 1f);

	private List<string> visited = new List<string>();
	private Rect rect;

	void Start()
	{
		visited.AddRange(Prefs.GetString("fogTmp", Prefs.GetString("fog", string.Empty)).Split(','));
		string here = GameManager.islandPos.x + "#" + GameManager.islandPos.y;
		if (!visited.Contains(here))
			visited.Add(here);
		rect = mapa.pixelInset;
		Hide();
	}

	void Update()
	{
		if (on == 0)
			return;
		Transform player = Stats.instance.transform;
		Vector2 p = world
			? new Vector2((GameManager.islandPos.y + player.position.x / Map.size) / 11f, 1 - (GameManager.islandPos.x + 1 - player.position.z / Map.size) / 13f)
			: new Vector2(player.position.x / Map.size, player.position.z / Map.size);
		hrac.pixelInset = new Rect(rect.x + p.x * rect.width - hrac.pixelInset.width / 2, rect.y + p.y * rect.height - hrac.pixelInset.height / 2, hrac.pixelInset.width, hrac.pixelInset.height);
	}

	/// <summary>Shows the world map or a local one (sepia or coloured); the same map again hides it.</summary>
	public void Show(bool world, bool sepia)
	{
		if (on == 1 && Mapa.world == world && Mapa.sepia == sepia)
		{
			Hide();
			return;
		}
		on = 1;
		Mapa.world = world;
		Mapa.sepia = sepia;
		mapa.texture = world ? WorldWithFog() : MapBuilder.textureOfWater;
		mapa.color = sepia ? sepiaColor : Color.white;
		mapa.enabled = hrac.enabled = true;
	}

	public void Hide()
	{
		on = 0;
		mapa.enabled = hrac.enabled = false;
	}

	/// <summary>temp: the save of an island crossing.</summary>
	public void Save(bool temp)
	{
		Prefs.SetString(temp ? "fogTmp" : "fog", string.Join(",", visited));
	}

	/// <summary>The world texture with the cells (13 rows by 11 columns) of unvisited islands darkened.</summary>
	private Texture2D WorldWithFog()
	{
		Texture2D tex = new Texture2D(worldTexture.width, worldTexture.height);
		Color[] pixels = worldTexture.GetPixels();
		int w = worldTexture.width, h = worldTexture.height;
		for (int i = 0; i < pixels.Length; i++)
		{
			int x = 12 - (i / w) * 13 / h, y = (i % w) * 11 / w;
			if (!visited.Contains(x + "#" + y))
				pixels[i] *= new Color(0.3f, 0.3f, 0.3f, 1f);
		}
		tex.SetPixels(pixels);
		tex.Apply();
		return tex;
	}
}
