/// <summary>
/// The map on the gamepad player's half of a split screen.
/// </summary>
public class Mapa1 : Mapa
{
}
