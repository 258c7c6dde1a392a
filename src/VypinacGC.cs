/*
 * Pressing N toggles the GUIText on the object named "-ram" and, when one exists, the
 * GeneratePngMap component.
 */
using UnityEngine;

public class VypinacGC : MonoBehaviour
{
	GameObject help;
	GeneratePngMap png;
	
	void Start () 
	{
    help = GameObject.Find ("-ram");
	png = FindObjectOfType<GeneratePngMap>();
	}
	void Update () 
	{
	if (Input.GetKeyDown (KeyCode.N)) 
	   {
	   help.GetComponent<GUIText>().enabled = !help.GetComponent<GUIText>().enabled;
	   if(png) png.enabled = !png.enabled;
	   }
	   
	}
	
}
