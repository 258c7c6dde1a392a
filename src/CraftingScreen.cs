using UnityEngine;

/// <summary>
/// The crafting book's pages of recipes, which unlock as the player gets on. Unlocked pages are
/// kept under "CraftArray" as '#'-separated 0/1 flags, written by SaveCraftAray when the game is
/// saved. Page 0 is always open.
/// </summary>
public class CraftingScreen : MonoBehaviour
{
	public int pageCount = 31;
	/// <summary>For each page, the block id whose crafting unlocks it (0: none).</summary>
	public int[] pageItems = new int[0];

	private bool[] unlocked;

	void Awake()
	{
		unlocked = new bool[pageCount];
		unlocked[0] = true;
		string[] flags = Prefs.GetString("CraftArray", string.Empty).Split('#');
		for (int i = 0; i < flags.Length && i < pageCount; i++)
			unlocked[i] |= flags[i] == "1";
	}

	public bool IsPageUnlocked(int page)
	{
		return unlocked[page];
	}

	public void SetPageUnlocked(int page)
	{
		unlocked[page] = true;
	}

	/// <summary>
	/// Called after an item was crafted; unlocks the pages that the item opens.
	/// </summary>
	public void CraftItem(int blockID)
	{
		for (int i = 0; i < pageItems.Length && i < pageCount; i++)
			if (pageItems[i] == blockID)
				unlocked[i] = true;
	}

	public void SaveCraftAray()
	{
		string[] flags = new string[pageCount];
		for (int i = 0; i < pageCount; i++)
			flags[i] = unlocked[i] ? "1" : "0";
		Prefs.SetString("CraftArray", string.Join("#", flags));
	}
}
