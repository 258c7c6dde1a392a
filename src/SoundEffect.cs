/// <summary>
/// Named indices into Sound.clip.
/// </summary>
public enum SoundEffect
{
	BAR_BROKE = 192,
}
