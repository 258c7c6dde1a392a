/*
 * Disables its button at start when the slot has no saved date. On click it sets the survival
 * single-player flags, activates pwInstance and loads the slot through MenuManager.
 */
using UnityEngine;
using UnityEngine.UI;
	
public class OnClickLoadSurvival : MonoBehaviour {
	
	public int saveSlot = 2;

	void Start()
	{
		string dateTimeSave = Prefs.GetString("SaveSurvivalDateSlot" + saveSlot, string.Empty);
		if (dateTimeSave == string.Empty)
		{
			GetComponent<Button>().interactable = false;
		}
	}
	
	public void OnClick()
	{
		LoadSlot();
	}
	

	public void LoadSlot()
	{
		GameManager.mpl = false;
		GameManager.survival = true;

		PWscreen.newgame = false;
		
		LerpMainMenuCameraPosition.pwInstance.gameObject.SetActive(true);
		MenuManager.Load(saveSlot.ToString(), "Survival");
	}
}
