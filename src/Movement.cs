/// <summary>
/// The mob's typ: stand, wander, attack.
/// </summary>
public enum Movement
{
	Do_nothing = 0,
	Walk = 1,
	Attack = 2,
}
