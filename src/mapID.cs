/// <summary>
/// Island ids by name.
/// </summary>
public enum mapID
{
	/// <summary>The spider mother's cave island.</summary>
	ostrovM = 6,
}
