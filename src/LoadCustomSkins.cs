using System;
using UnityEngine;

/// <summary>
/// Puts the saved skins (base64 PNG under "CustomSkin{n}") into the editor's custom slots as the
/// editor opens, so a slot holds a texture only where a skin was saved.
/// </summary>
public class LoadCustomSkins : MonoBehaviour
{
	public SkinEditorMenu skinEditorMenu;

	void Awake()
	{
		for (int i = 0; i < skinEditorMenu.customMaterials.Length; i++)
		{
			string g = Prefs.GetString("CustomSkin" + (i + 1), string.Empty);
			if (g == string.Empty)
				continue;
			Texture2D tex = new Texture2D(1, 1);
			tex.LoadImage(Convert.FromBase64String(g));
			skinEditorMenu.SetTextureInstance(skinEditorMenu.customMaterials[i], tex);
		}
	}
}
