/*
 * Copies the island's water choice into the static generator settings, setting the water level to
 * 20.7 or 0, then generates.
 */
using UnityEngine;
using UnityEngine.UI;
	
public class OnClickCretiveStartGame : MonoBehaviour {

	public IslandGenerator iSland;
	
	public void OnClick()
	{
		IslandGenerator.wantWater = iSland.voda;
		IslandGenerator.levelOfWater = iSland.voda ? 20.7f : 0;
		
		iSland.Generate();
	}
}
