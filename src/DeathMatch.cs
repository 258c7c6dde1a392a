/// <summary>
/// Options of a split-screen deathmatch: the map (1-based, island 60 + mapId - 1) and whether
/// animals and enemies live on it.
/// </summary>
public static class DeathMatch
{
	public static int mapId = 1;
	public static bool animals;
	public static bool enemies;
}
