using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mesh and collider of one chunk, on an object under the map at the chunk's corner. Build
/// asks every block of the chunk to add its faces; the mesh has one sub-mesh per material of the
/// LOD in use, the LOD's UVs, crack UVs in uv2 and the light of each face in its colours (see
/// LightComputerUtils.GetBlockLight). SetDirty rebuilds it on the next frame, SetDirtyPuklina only
/// its crack UVs.
/// </summary>
public class ChunkRenderer : MonoBehaviour {
	public Chunk chunk;
	public MeshFilter rendererMeshInstance;

	MeshRenderer meshRenderer;
	MeshCollider meshCollider;
	bool built, dirty, dirtyPuklina, lod0;

	// Kept from the last build: both LODs, to switch without building again, and each block's
	// place among the vertices, so its crack UVs can be written on their own.
	List<List<int>> indicesLOD0, indicesLOD1;
	List<Vector2> uvLOD0, uvLOD1, uv2;
	readonly List<int> blockIndex = new List<int>(), blockStart = new List<int>(), blockCount = new List<int>();

	public bool IsBuilt {
		get { return built; }
	}

	void Awake() {
		rendererMeshInstance = gameObject.AddComponent<MeshFilter>();
		rendererMeshInstance.mesh = new Mesh();
		meshRenderer = gameObject.AddComponent<MeshRenderer>();
		meshCollider = gameObject.AddComponent<MeshCollider>();
		meshCollider.sharedMesh = new Mesh();
		int layer = LayerMask.NameToLayer("Terrain");
		if (layer >= 0) gameObject.layer = layer;
	}

	public void SetDirty() {
		dirty = true;
	}

	public void SetDirtyPuklina() {
		dirtyPuklina = true;
	}

	void Update() {
		if (dirty) Build();
		else if (dirtyPuklina) BuildPuklina();
	}

	public void SetLOD0() {
		lod0 = true;
		ApplyLOD();
	}

	public void SetLOD1() {
		lod0 = false;
		ApplyLOD();
	}

	/// <summary>
	/// Builds the chunk now, and registers the object with MapLOD, taking the LOD MapLOD has for
	/// its place.
	/// </summary>
	public void Build() {
		dirty = dirtyPuklina = false;
		Vector3i p = chunk.position;
		if (InLOD(p)) {
			MapLOD.mapChunks[p.x, p.y, p.z] = gameObject;
			if (!built) lod0 = MapLOD.Lods0 != null && MapLOD.Lods0[p.x, p.y, p.z];
		}
		built = true;

		MeshBuilder builder = new MeshBuilder();
		ColliderBuilder colliderBuilder = new ColliderBuilder();
		blockIndex.Clear();
		blockStart.Clear();
		blockCount.Clear();
		for (int index = 0; index < Chunk.SIZE * Chunk.SIZE * Chunk.SIZE; index++) {
			DataBlock block = chunk.GetBlock(index >> 8, (index >> 4) & 15, index & 15);
			if (!block.block) continue;
			int start = builder.vertices.Count;
			block.block.Build(builder, colliderBuilder, block, new LocalPosition(index >> 8, (index >> 4) & 15, index & 15), index, chunk);
			blockIndex.Add(index);
			blockStart.Add(start);
			blockCount.Add(builder.vertices.Count - start);
		}

		indicesLOD0 = builder.indicesLOD0;
		indicesLOD1 = builder.indicesLOD1;
		uvLOD0 = builder.uvLOD0;
		uvLOD1 = builder.uvLOD1;
		uv2 = builder.uv2;

		Mesh mesh = rendererMeshInstance.mesh;
		mesh.Clear();
		mesh.SetVertices(builder.vertices);
		if (builder.normals.Count == builder.vertices.Count) mesh.SetNormals(builder.normals);
		if (uv2.Count == builder.vertices.Count) mesh.SetUVs(1, uv2);
		mesh.SetColors(Colors(builder));
		ApplyLOD();

		Mesh colliderMesh = meshCollider.sharedMesh;
		colliderMesh.Clear();
		colliderMesh.SetVertices(colliderBuilder.vertices);
		colliderMesh.subMeshCount = Mathf.Max(1, colliderBuilder.indices.Count);
		for (int i = 0; i < colliderBuilder.indices.Count; i++) colliderMesh.SetTriangles(colliderBuilder.indices[i], i);
		colliderMesh.RecalculateBounds();
		meshCollider.sharedMesh = colliderMesh;
	}

	/// <summary>
	/// Writes the crack UVs of the blocks again. A block whose crack UVs do not match its vertices
	/// (one whose BuildPuklina adds none) keeps those of the last build.
	/// </summary>
	public void BuildPuklina() {
		dirtyPuklina = false;
		if (!built) {
			Build();
			return;
		}
		MeshBuilder builder = new MeshBuilder();
		for (int i = 0; i < blockIndex.Count; i++) {
			int index = blockIndex[i];
			DataBlock block = chunk.GetBlock(index >> 8, (index >> 4) & 15, index & 15);
			if (!block.block) continue;
			int start = builder.uv2.Count;
			block.block.BuildPuklina(builder, block, new LocalPosition(index >> 8, (index >> 4) & 15, index & 15), index, chunk);
			if (builder.uv2.Count - start == blockCount[i] && blockStart[i] + blockCount[i] <= uv2.Count)
				for (int k = 0; k < blockCount[i]; k++) uv2[blockStart[i] + k] = builder.uv2[start + k];
		}
		if (uv2.Count == rendererMeshInstance.mesh.vertexCount) rendererMeshInstance.mesh.SetUVs(1, uv2);
	}

	/// <summary>
	/// Each face takes the light of the cell in front of it: the block's cell moved one step
	/// toward the face's side (a stair or log face turned with its block).
	/// </summary>
	List<Color> Colors(MeshBuilder builder) {
		List<Color> colors = new List<Color>(builder.vertices.Count);
		Vector3i corner = WorldPosition.ToWorldPosition(chunk.position, LocalPosition.zero);
		foreach (BlockTopology face in builder.topology) {
			CubeSide side = face.side;
			if (face.type == BlockTopologyType.Stair || face.type == BlockTopologyType.Polygon)
				side = CubeBlock.TransformSide(side, chunk.GetBlock(face.position).direction);
			Vector3i cell = corner + new Vector3i(face.position.x, face.position.y, face.position.z) + BoxBuilder.directions[(int)side];
			Color color = LightComputerUtils.GetBlockLight(cell);
			for (int i = 0; i < face.vertexCount && colors.Count < builder.vertices.Count; i++) colors.Add(color);
		}
		while (colors.Count < builder.vertices.Count) colors.Add(Color.white);
		return colors;
	}

	/// <summary>
	/// Puts the LOD's UVs, triangles and materials on the mesh: one sub-mesh for each material
	/// the LOD uses, with BlockSet's material of that id.
	/// </summary>
	void ApplyLOD() {
		if (!built) return;
		Mesh mesh = rendererMeshInstance.mesh;
		List<Vector2> uv = lod0 ? uvLOD0 : uvLOD1;
		if (uv.Count == mesh.vertexCount) mesh.SetUVs(0, uv);
		List<List<int>> indices = lod0 ? indicesLOD0 : indicesLOD1;
		List<Material> all = BlockSet.instance ? (lod0 ? BlockSet.instance.GetMaterialsLOD0() : BlockSet.instance.GetMaterialsLOD1()) : null;
		List<int> used = new List<int>();
		for (int i = 0; i < indices.Count; i++)
			if (indices[i].Count > 0) used.Add(i);
		mesh.subMeshCount = Mathf.Max(1, used.Count);
		Material[] materials = new Material[used.Count];
		for (int i = 0; i < used.Count; i++) {
			mesh.SetTriangles(indices[used[i]], i);
			materials[i] = all != null && used[i] < all.Count ? all[used[i]] : null;
		}
		if (used.Count == 0) mesh.SetTriangles(new int[0], 0);
		mesh.RecalculateBounds();
		meshRenderer.sharedMaterials = materials;
	}

	// The chunk position has a slot in MapLOD.mapChunks.
	static bool InLOD(Vector3i p) {
		return p.x >= 0 && p.y >= 0 && p.z >= 0 && p.x < MapLOD.mapChunks.GetLength(0) && p.y < MapLOD.mapChunks.GetLength(1) && p.z < MapLOD.mapChunks.GetLength(2);
	}

	void OnDestroy() {
		Vector3i p = chunk != null ? (Vector3i)chunk.position : new Vector3i(-1, -1, -1);
		if (InLOD(p) && MapLOD.mapChunks[p.x, p.y, p.z] == gameObject)
			MapLOD.mapChunks[p.x, p.y, p.z] = null;
		if (rendererMeshInstance) Destroy(rendererMeshInstance.mesh);
		if (meshCollider) Destroy(meshCollider.sharedMesh);
	}
}
