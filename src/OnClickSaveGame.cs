using UnityEngine;

/// <summary>
/// The pause menu's save button: saves the running game into the slot that its load menu lists.
/// </summary>
public class OnClickSaveGame : MonoBehaviour {

	// The creative load menu lists slots 1 to creativeSlots.
	public int creativeSlots = 4;

	public void OnClick()
	{
		// A new creative game runs in slot "999" (MobGenerator fills only that slot with animals),
		// which no load menu lists: it takes the first free creative slot (the last when all are
		// taken) and keeps it for later saves.
		if (!GameManager.survival && GameManager.slot == IslandGenerator.newGameSlot)
		{
			int slot = 1;
			while (slot < creativeSlots && Prefs.GetString("SaveCreativeDateSlot" + slot, string.Empty) != string.Empty)
				slot++;
			GameManager.slot = slot.ToString();
		}
		// Survival keeps one save, slot "1" (Continue loads it, "PosXSurvivalSlot1"), whichever
		// island the game is on; a split-screen game (a deathmatch or tower defence runs as survival)
		// saves into its own slot.
		GameState.instance.Save(GameManager.survival && !GameManager.mpl ? "1" : GameManager.slot, string.Empty);
	}
}
