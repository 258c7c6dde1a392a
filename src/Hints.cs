/// <summary>
/// Named hint ids for HintManager.ShowHint.
/// </summary>
public static class Hints
{
	/// <summary>The inventory is full.</summary>
	public const int doluInventory = 57;
}
