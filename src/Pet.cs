/// <summary>
/// Pet ids (Inventory.petId).
/// </summary>
public enum Pet
{
	Parrot = 0,
}
