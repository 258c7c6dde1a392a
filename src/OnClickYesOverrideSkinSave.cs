using UnityEngine;

/// <summary>
/// The Yes button of the "override saved skin?" box: runs the save that OnClickSaveSkin left in save.
/// </summary>
public class OnClickYesOverrideSkinSave : MonoBehaviour
{
	public System.Action save;

	public void OnClick()
	{
		save();
	}
}
