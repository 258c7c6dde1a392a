/*
 * Pressing G, only when not paused, not in survival and with crafting012 at 0, flips the static
 * vypni flag, plays sound clip 30 and shows or hides the GUILayer of "Main Camera GP".
 */
using UnityEngine;

public class VypinacGUI : MonoBehaviour {

public GameObject[] gameobjecct;

public static bool vypni = true;
public GameObject stats;
public GameObject stats1;
public GameObject stats2;

void Start () {
	vypni=true;
}

void Update () {
	if (!GameState.IsPause && !GameManager.survival && Inventory.crafting012 == 0 && Input.GetKeyDown(KeyCode.G)) {

			vypni = !vypni;
Sound.Play (Sound.clip[30]
	);
		GameObject.Find("Main Camera GP").GetComponent<GUILayer>().enabled = vypni;
	
	}

}
}
