/*
 * Each frame the block at the camera's position is read; when it is solid, not a cross block and
 * not a leaf, layer 15 is culled and triangle winding is inverted for this camera's render, then
 * restored after.
 */
using UnityEngine;

public class TestCameraInvertCulling : MonoBehaviour
{
    public bool invertCulling = true;
    private bool oldCulling;
	private int layerMask;

    void Awake()
    {
        // Update rebuilds the mask from this copy, so layer 15 returns when the camera leaves the
        // block.
        layerMask = GetComponent<Camera>().cullingMask;
    }

	void Update()
	{
		ChunkPosition chunkPos = WorldPosition.ToChunkPosition(Vector3i.V3ToV3i(transform.position));
		LocalPosition localPos = WorldPosition.ToLocalPosition(Vector3i.V3ToV3i(transform.position));

		Chunk chunk = Map.instance.grid.Get(chunkPos);
		DataBlock block = chunk.GetBlock(localPos);

		invertCulling = !block.IsEmpty() && !block.IsFluid() && !(block.block is CrossBlock) && !block.block.name.Contains("Leaf");

		if (invertCulling)
		{
			//Remove layer 15
			GetComponent<Camera>().cullingMask = layerMask & ~(1 << 15);
		}
		else
		{
			//Restore culling mask
			GetComponent<Camera>().cullingMask = layerMask;
		}
	}

    void OnPreRender()
    {
        // The previous value is kept so OnPostRender can restore it for other cameras.
        oldCulling = GL.invertCulling;
        GL.invertCulling = invertCulling;
    }

    void OnPostRender()
    {
        GL.invertCulling = oldCulling;
    }
}
