/// <summary>
/// Pairs a mesh builder with a collider builder so that one call can return both.
/// </summary>
public class ReturnBuilder
{
	public MeshBuilder meshBuilder;
    public ColliderBuilder colliderBuilder;

	public ReturnBuilder(MeshBuilder meshBuilder, ColliderBuilder colliderBuilder)
	{
		this.meshBuilder = meshBuilder;
        this.colliderBuilder = colliderBuilder;
	}
}
