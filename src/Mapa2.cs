/// <summary>
/// The map on the TV player's half of a split screen.
/// </summary>
public class Mapa2 : Mapa
{
}
