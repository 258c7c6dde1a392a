using UnityEngine;

/// <summary>
/// The question label of the travel box (menu2): Set shows the question in the chosen language.
/// </summary>
public class SetTexQuestion : MonoBehaviour
{
	public string question = "travelquestion";

	public void Set()
	{
		GetComponent<UpdateText>().UpdateName(question, true);
	}
}
