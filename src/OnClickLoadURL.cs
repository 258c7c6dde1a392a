/*
 * Opens the configured URL on click, and clears the event-system selection whenever this object
 * becomes selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnClickLoadURL : MonoBehaviour
{
	public string URL_Link;
	
	public void OnClick()
	{
		Application.OpenURL(URL_Link);
	}
	
	void Update()
	{
		if (EventSystem.current.currentSelectedGameObject == this.gameObject)
			EventSystem.current.SetSelectedGameObject(null);
	}
}
