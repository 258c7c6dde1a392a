/// <summary>
/// Who dealt a hit: the player argument of IDamegable.Hit.
/// </summary>
public enum HittableSubType
{
	PLAYER = 1,
}
