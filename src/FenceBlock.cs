/// <summary>
/// A fence: solid like a cube, but the player does not step up onto it and animals stop at it.
/// </summary>
public class FenceBlock : CubeBlock
{
}
