/// <summary>
/// The chosen skins: actualSkin is the custom skin slot being edited (0..2), gp and tv the skins of
/// the two split-screen players (shown in the tower-defence result).
/// </summary>
public static class Skin
{
	public static int actualSkin;
	public static int gp;
	public static int tv;
}
