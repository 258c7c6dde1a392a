/// <summary>
/// Island kinds by id; an island id doubles as the id of the hint shown there.
/// </summary>
public static class Island
{
	public enum IslandType
	{
		Aztec = 47,
	}
}
