using UnityEngine;

/// <summary>
/// On the map object: builds the meshes of the map's chunks at run time, a few each frame. When
/// no chunk is left unbuilt the map is ready: GameInitializer.generatingMap is cleared and the
/// builder switches itself off (GameInitializer switches it on again once the player is placed,
/// which clears the flag again after GameInitializer has set it).
/// </summary>
public class RuntimeBuilder : MonoBehaviour {
	public int chunksPerFrame = 16;

	void Update() {
		Map map = GetComponent<Map>();
		if (!map) map = Map.instance;
		if (!map) return;
		int count = 0;
		foreach (Chunk chunk in map.grid.chunks) {
			if (chunk == null) continue;
			ChunkRenderer chunkRenderer = chunk.GetChunkRendererInstance();
			if (chunkRenderer.IsBuilt) continue;
			chunkRenderer.Build();
			if (++count >= chunksPerFrame) return;
		}
		GameInitializer.generatingMap = false;
		enabled = false;
	}
}
