/// <summary>
/// Cheats switch: with it on, survival allows flying through blocks and the clock keys.
/// </summary>
public static class CheatsButton
{
	public static bool cheatsActive;
}
