/// <summary>
/// Layer numbers of the scene.
/// </summary>
public static class Layers
{
	/// <summary>Hit colliders of the creatures (mine traps trigger on them).</summary>
	public const int attackColliders = 26;
	/// <summary>Colliders of blocks with a body (doors, fences), as autojump probes them.</summary>
	public const int dynamicBlockCollider = 29;
}
