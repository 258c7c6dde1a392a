/*
 * Shows one creative save slot on an import/export screen: its saved label or a no-save text, plus
 * map and screenshot images decoded from stored Base64 strings. Clicking the slot locks it as
 * selected and keeps the event system focused on it each frame. The click also enables import,
 * enables export only when a save exists, and registers the slot number and this component with
 * the ImportExportMap. UnForceSelect releases the lock, and it runs on disable when the parent is
 * inactive. Reload re-reads the label and rebuilds both textures.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
	
public class OnClickExportImportMapSlot : MonoBehaviour {

	public bool forcedSelect = false;

	public int saveSlot = 0;

	public Text textUI;
	Texture2D mapTexture;
	public RawImage mapImage;
	Texture2D screenShootTexture;
	public RawImage screenShootImage;

	/// <summary>
	/// Init sets this from whether the slot's date key is empty. OnClick uses it to choose between
	/// hiding the preview and enabling export.
	/// </summary>
	bool noSave = false;
	public Button importButton;
	public Button exportButton;

	public ImportExportMap importExportMap;

	void Start()
	{
		Init();
		if (forcedSelect)
			SetMapTexture();
	}


	public void Reload()
	{
		Init();
		
		// SetMapTexture decodes only while a cached texture is null, so the old textures must be
		// destroyed first or the new data is never loaded.
		if (mapTexture)
			DestroyImmediate(mapTexture);
		if (screenShootTexture)
			DestroyImmediate(screenShootTexture);
		
		SetMapTexture();
	}

	public void Init()
	{
		string dateTimeSave = Prefs.GetString("SaveCreativeDateSlot" + saveSlot, string.Empty);
		noSave = dateTimeSave == string.Empty;

		if (noSave)
		{
			textUI.text = GetName.GetBtn("nosave");
		}
		else 
		{
			textUI.text = dateTimeSave;
		}
	}

	void Update()
	{
		if (forcedSelect)
		{
			EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	
	public void OnClick()
	{
		// This guard keeps repeated clicks from re-registering the slot once it is locked.
		if (!forcedSelect)
		{

			forcedSelect = true;
			importButton.interactable = true;
			if (noSave)
			{
				if (mapImage.transform.parent && mapImage.transform.parent.gameObject.activeSelf)
				{
					mapImage.transform.parent.gameObject.SetActive(false);
				}
				exportButton.interactable = false;
			}
			else 
			{
				SetMapTexture();
				exportButton.interactable = true;
			}

			var s = GetComponent<SelectableButtonControlExtension>();
			s.locked = true;
			s.SetPressed();

			importExportMap.slot = saveSlot;
			importExportMap.onClickExportImportMapSlot = this;
		}

	}

	public void UnForceSelect()
	{
		forcedSelect = false;

		var s = GetComponent<SelectableButtonControlExtension>();
		s.locked = false;
		s.SetNormal();
	}

	void OnDisable()
	{
		if (forcedSelect && !transform.parent.gameObject.activeSelf) 
		{
			UnForceSelect();
		}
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

		if (!mapTexture)
		{
			string messageMap = Prefs.GetString("creativemap" + saveSlot, string.Empty);
			if (messageMap.Length > 0)
			{
				// LoadImage replaces the 1x1 size with the decoded image's dimensions.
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
