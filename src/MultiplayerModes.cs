/// <summary>
/// Split-screen modes, the values of GameManager.mpmode (0 is the two-player test game).
/// </summary>
public class MultiplayerModes
{
	public const int tower_defence = 2;
	public const int TAG = 3;
}
