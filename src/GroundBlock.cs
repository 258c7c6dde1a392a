/// <summary>
/// A terrain cube (sand, dirt, grass); it builds as any cube.
/// </summary>
public class GroundBlock : CubeBlock
{
}
