/*
 * Each frame picks a ChangeButton value by this GameObject's name and shows it as text in the
 * attached GUIText.
 */
using UnityEngine;

public class UpdateControlsNames : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		// The comparison is exact and case-sensitive; a name matching none of the listed strings
		// leaves the text as it is.
		if (name == "jump")
		{
			GetComponent<GUIText>().text=ChangeButton.jump.ToString();
		}else
		if (name == "jumpAlt")
		{
			GetComponent<GUIText>().text=ChangeButton.jumpAlt.ToString();
		}else
		if (name == "flyingMode")
		{
			GetComponent<GUIText>().text=ChangeButton.flyingMode.ToString();
		}else
		if (name == "flyingUp")
		{
			GetComponent<GUIText>().text=ChangeButton.flyingUp.ToString();
		}else
		if (name == "flyingDown")
		{
			GetComponent<GUIText>().text=ChangeButton.flyingDown.ToString();
		}else
		if (name == "mine")
		{
			GetComponent<GUIText>().text=ChangeButton.mine.ToString();
		}else
		if (name == "paddleLeft")
		{
			GetComponent<GUIText>().text=ChangeButton.paddleLeft.ToString();
		}else
		if (name == "paddleRight")
		{
			GetComponent<GUIText>().text=ChangeButton.paddleRight.ToString();
		}else
		if (name == "inventory")
		{
			GetComponent<GUIText>().text=ChangeButton.inventory.ToString();
		}else
		if (name == "changeView")
		{
			GetComponent<GUIText>().text=ChangeButton.changeView.ToString();
		}else
		if (name == "turnGuiCreative")
		{
			GetComponent<GUIText>().text=ChangeButton.turnGuiCreative.ToString();
		}
	}
}
