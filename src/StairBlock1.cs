/// <summary>
/// The first stair shape; it builds and is placed as StairBlock.
/// </summary>
public class StairBlock1 : StairBlock
{
}
