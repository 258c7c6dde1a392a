using UnityEngine;
using UnityEngine.UI;

namespace Multiplayer
{
/// <summary>
/// A split-screen start button: mode 1 (deathmatch) or 3 (tag) on a creative slot's map, mode 2
/// (tower defence) on island 70 to 74 with its default data. The mode flags are static and must be
/// set before MenuManager.Load.
/// </summary>
public class OnClickLoadMultiplayer : MonoBehaviour {

	public int mode = 1;
	public int saveSlot = 1;
	public int island = 70;
	public int skinGP = 0;
	public int skinTV = 1;

	void OnEnable()
	{
		// As the creative menu's slot buttons: a deathmatch or tag button is off while its creative
		// slot holds no save.
		if (mode != MultiplayerModes.tower_defence)
			GetComponent<Button>().interactable = Prefs.GetString("SaveCreativeDateSlot" + saveSlot, string.Empty) != string.Empty;
	}

	public void OnClick()
	{
		LoadSlot();
	}

	public void SetAnimals(bool on)
	{
		DeathMatch.animals = on;
	}

	public void SetEnemies(bool on)
	{
		DeathMatch.enemies = on;
	}

	public void LoadSlot()
	{
		GameManager.mpl = true;
		GameManager.mpmode = mode;
		Skin.gp = skinGP;
		Skin.tv = skinTV;

		PWscreen.newgame = false;

		LerpMainMenuCameraPosition.pwInstance.gameObject.SetActive(true);
		if (mode == MultiplayerModes.tower_defence)
		{
			// Islands 70 to 74 lie on row 12 of the sector grid; no save exists for their slot,
			// so the loader reads the island's default data.
			GameManager.islandPos = new Vector2i(12, island - 70);
			MenuManager.Load("12" + (island - 70), "Survival");
		}
		else
		{
			// Creative slots 1 to 5 are deathmatch maps 6 to 10 (islands 65 to 69), which
			// MenuManager turns into survival on slot "11" + (mapId - 1) after the load.
			DeathMatch.mapId = saveSlot + 5;
			IslandGenerator.wantWater = Prefs.GetInt("isWater" + saveSlot, 1) == 1;
			IslandGenerator.levelOfWater = Prefs.GetFloat("levelOfwater" + saveSlot);
			MenuManager.Load(saveSlot.ToString(), "Creative");
		}
	}
}
}
