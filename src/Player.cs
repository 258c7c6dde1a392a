/// <summary>
/// Target indices of an AI (pId): 0 and 1 are the players, P2 the pet.
/// </summary>
public enum Player
{
	P2 = 2,
}
