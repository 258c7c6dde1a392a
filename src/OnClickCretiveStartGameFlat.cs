/*
 * Generates a flat island without water. Its height comes from the slider, truncated to an int,
 * and the water level sits one lower.
 */
using UnityEngine;
using UnityEngine.UI;
	
public class OnClickCretiveStartGameFlat : MonoBehaviour {
	
	public IslandGenerator iSland;
	public SettingsSlider terrainHeight;
	
	public void OnClick()
	{
		iSland.voda = IslandGenerator.wantWater = false;

		iSland.flatTerrain = (int)terrainHeight.tempValue;

		IslandGenerator.wantWater = false;
		IslandGenerator.levelOfWater = iSland.flatTerrain - 1;
		
		iSland.Generate();
	}
}
