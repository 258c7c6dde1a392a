/*
 * Awake spawns a copy of the _kurzor prefab and clears the static yes/no flags; Start clears
 * button_pressed.
 */
using UnityEngine;

public class TraverseController : MonoBehaviour
{
	GameObject kurzor;

	public GameObject _kurzor;
	public GameObject btn_yes;
	public GameObject btn_no;
	/// <summary>
	/// Static, so the flags are shared by every instance.
	/// </summary>
	public static bool traverse_yes;
	public static bool traverse_no;
	public static bool button_pressed;



	void Awake()
	{
		kurzor = Instantiate(_kurzor) as GameObject;
		traverse_yes = false;
		traverse_no = false;
	}

	//Start
	void Start()
	{
		button_pressed = false;
	}

	void Update()
	{


	}

}
