/*
 * Represents one creative save slot in the load menu. On enable it shows the slot's saved label
 * and enables the button, or shows a no-save text and disables it. A click sets the creative
 * single-player flags and this slot's water settings, activates
 * LerpMainMenuCameraPosition.pwInstance and loads the slot through MenuManager. SetMapTexture
 * decodes the stored Base64 map and screenshot images and caches them, and both OnDisable and
 * OnDestroy free them.
 */
using UnityEngine;
using UnityEngine.UI;
	
public class OnClickLoadCreative : MonoBehaviour {

	public int saveSlot = 2;
	public Text textUI;
	Texture2D mapTexture;
	Texture2D screenShootTexture;
	public RawImage mapImage;
	public RawImage screenShootImage;
		
	void OnEnable()
	{
		string dateTimeSave = Prefs.GetString("SaveCreativeDateSlot" + saveSlot, string.Empty);

		if (dateTimeSave == string.Empty)
		{
			textUI.text = GetName.GetBtn("nosave");
			GetComponent<Button>().interactable = false;
		}
		else
		{
			textUI.text = dateTimeSave;
			GetComponent<Button>().interactable = true;
		}
	}


	void OnDisable()
	{
		if (mapTexture)
			Destroy(mapTexture);
		if (screenShootTexture)
			Destroy(screenShootTexture);
	}

	public void OnClick()
	{
		LoadSlot();
	}
	

	public void LoadSlot()
	{
		GameManager.survival = false;
		GameManager.mpl = false;
		
		// Water defaults to on when the key is missing, because the default is 1. levelOfwater is
		// read with no default given.
		IslandGenerator.wantWater = Prefs.GetInt("isWater" + saveSlot, 1) == 1 ? true : false;
		IslandGenerator.levelOfWater = Prefs.GetFloat("levelOfwater" + saveSlot);
		
		PWscreen.newgame = false;
		
		LerpMainMenuCameraPosition.pwInstance.gameObject.SetActive(true);
		MenuManager.Load(saveSlot.ToString(), "Creative");
	}

	public void SetMapTexture()
	{
		//if no save, break
		if (!GetComponent<Button>().interactable)
			return;

		//enable parent 
		if (mapImage.transform.parent && !mapImage.transform.parent.gameObject.activeSelf) 
		{
			mapImage.transform.parent.gameObject.SetActive(true);
		}

		// Unity's null check is true for destroyed textures, so after OnDisable frees them, a
		// later call rebuilds them from the stored strings.
		if (!mapTexture)
		{
			string messageMap = Prefs.GetString("creativemap" + saveSlot, string.Empty);
			if (messageMap.Length > 0)
			{
				mapTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
				byte[] tdat = System.Convert.FromBase64String(messageMap);
				mapTexture.LoadImage(tdat);			
				mapTexture.Apply();
				tdat = null;
			}
		}

		if (!screenShootTexture)
		{
			string messageMap = Prefs.GetString("screenshot" + saveSlot, string.Empty);
			if (messageMap.Length > 0)
			{
				screenShootTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
				byte[] tdat = System.Convert.FromBase64String(messageMap);
				screenShootTexture.LoadImage(tdat);			
				screenShootTexture.Apply();
				tdat = null;
			}					
		}

		if (mapTexture)
			mapImage.texture = mapTexture;

		if (screenShootTexture)
			screenShootImage.texture = screenShootTexture;
	}


	void OnDestroy()
	{
		if (mapTexture)
			Destroy(mapTexture);
		if (screenShootTexture)
			Destroy(screenShootTexture);
	}
}
