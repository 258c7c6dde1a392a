using System.Linq;
using UnityEngine;
using Xunit;

// Meshing, light and map building: MapBuilder, ChunkRenderer, the light computers and RuntimeBuilder
// as the game joins them.
public class VoxelMeshTests : GameTest
{
	readonly CubeBlock stone;
	readonly CubeBlock glass;
	readonly FluidBlock water;
	readonly Map map;

	static Face NewFace() { return new Face { material = new Material(), rect = new Rect(0f, 0f, 0.5f, 0.5f) }; }

	public VoxelMeshTests()
	{
		stone = new CubeBlock { name = "Stone", hp = 15, canPuklina = true, createCollider = true };
		glass = new CubeBlock { name = "Glass", glass = true };
		foreach (CubeBlock c in new[] { stone, glass })
		{
			c.frontLOD0 = NewFace(); c.backLOD0 = NewFace(); c.rightLOD0 = NewFace(); c.leftLOD0 = NewFace(); c.topLOD0 = NewFace(); c.bottomLOD0 = NewFace();
			c.frontLOD1 = NewFace(); c.backLOD1 = NewFace(); c.rightLOD1 = NewFace(); c.leftLOD1 = NewFace(); c.topLOD1 = NewFace(); c.bottomLOD1 = NewFace();
		}
		water = new FluidBlock { name = "Water", face = NewFace(), spodok = NewFace() };
		// As the menu scene holds them: the block set, and the map object with its lightmaps.
		EngineHost.Build(() =>
		{
			MakeBlockSet(stone, glass, water);
			new GameObject("Map", typeof(SunLightmap), typeof(GlowLightmap));
		});
		map = Map.Create();
	}

	Mesh ChunkMesh(Vector3i pos)
	{
		return map.grid.Get(WorldPosition.ToChunkPosition(pos)).GetChunkRendererInstance().rendererMeshInstance.mesh;
	}

	// Faces of the mesh whose normal is n and whose first corner lies on the plane x = planeX.
	static int FacesAt(Mesh mesh, Vector3 n, float planeX)
	{
		Vector3[] v = mesh.vertices, normals = mesh.normals;
		int count = 0;
		for (int i = 0; i < v.Length; i += 4)
			if (normals[i] == n && Mathf.Approximately(v[i].x, planeX)) count++;
		return count;
	}

	[Fact]
	public void PlacedBlockIsMeshedAndHidesTheFaceItShares()
	{
		Assert.True(MapBuilder.SetBlockAndRebuild(map, new Vector3i(15, 5, 5), new DataBlock(stone)));
		EngineHost.Step();
		Assert.Same(stone, map.GetBlock(15, 5, 5).block);
		Mesh mesh = ChunkMesh(new Vector3i(15, 5, 5));
		Assert.Equal(24, mesh.vertexCount);
		Assert.Equal(36, mesh.triangles.Length);
		Assert.Equal(1, FacesAt(mesh, Vector3.right, 16f));

		// A neighbour in the next chunk hides the face between them on both sides.
		MapBuilder.SetBlockAndRebuild(map, new Vector3i(16, 5, 5), new DataBlock(stone));
		EngineHost.Step();
		mesh = ChunkMesh(new Vector3i(15, 5, 5));
		Assert.Equal(20, mesh.vertexCount);
		Assert.Equal(0, FacesAt(mesh, Vector3.right, 16f));
		Assert.Equal(0, FacesAt(ChunkMesh(new Vector3i(16, 5, 5)), Vector3.left, 0f));

		// Glass beside stone leaves the stone's face; taking the neighbour away shows it again.
		MapBuilder.SetBlockAndRebuild(map, new Vector3i(16, 5, 5), new DataBlock(glass));
		EngineHost.Step();
		Assert.Equal(1, FacesAt(ChunkMesh(new Vector3i(15, 5, 5)), Vector3.right, 16f));
		MapBuilder.SetBlockAndRebuild(map, new Vector3i(16, 5, 5), new DataBlock());
		EngineHost.Step();
		Assert.True(map.GetBlock(16, 5, 5).IsEmpty());
		Assert.Equal(24, ChunkMesh(new Vector3i(15, 5, 5)).vertexCount);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void RayStopsAtTheFirstSolidBlock()
	{
		map.SetBlock(new Vector3i(4, 5, 5), new DataBlock(glass));
		map.SetBlock(new Vector3i(6, 5, 5), new DataBlock(stone));
		map.SetBlock(new Vector3i(8, 5, 5), new DataBlock(stone));
		Ray ray = new Ray(new Vector3(1.5f, 5.5f, 5.5f), Vector3.right);
		Vector3i hit;
		Assert.True(map.RaycastOrg(ray, 10f, out hit));
		Assert.Equal(new Vector3i(6, 5, 5), hit);
		Assert.False(map.RaycastOrg(ray, 4f, out hit));
	}

	[Fact]
	public void SunLightUnderARoofIsLowerThanInTheOpen()
	{
		for (int x = 0; x < 16; x++)
			for (int z = 0; z < 16; z++)
				map.SetBlock(new Vector3i(x, 10, z), new DataBlock(stone));
		MapLightComputer.ComputeSunLight(SunLightmap.instance, map);
		Vector3i under = new Vector3i(5, 11, 5), open = new Vector3i(12, 11, 12);
		Assert.Equal(1f, LightComputerUtils.GetBlockLight(under).r);

		for (int x = 3; x <= 7; x++)
			for (int z = 3; z <= 7; z++)
				MapBuilder.SetBlockAndRebuild(map, new Vector3i(x, 13, z), new DataBlock(stone));
		float shade = LightComputerUtils.GetBlockLight(under).r;
		Assert.InRange(shade, 0.1f, 0.99f);
		Assert.Equal(1f, LightComputerUtils.GetBlockLight(open).r);
		// The floor's top face under the roof takes the shade in its vertex colours.
		EngineHost.Step();
		Mesh mesh = ChunkMesh(under);
		Vector3[] v = mesh.vertices, normals = mesh.normals;
		int face = Enumerable.Range(0, v.Length / 4).Select(i => i * 4).First(i => v[i] == new Vector3(5f, 11f, 5f) && normals[i] == Vector3.up);
		Assert.Equal(shade, mesh.colors[face].r);

		// Water shades what lies under it less than a roof, and taking the roof away lets the sun in.
		MapBuilder.SetBlockAndRebuild(map, new Vector3i(12, 11, 12), new DataBlock(water));
		Assert.InRange(LightComputerUtils.GetBlockLight(open).r, 0.8f, 0.99f);
		for (int x = 3; x <= 7; x++)
			for (int z = 3; z <= 7; z++)
				MapBuilder.SetBlockAndRebuild(map, new Vector3i(x, 13, z), new DataBlock());
		Assert.Equal(1f, LightComputerUtils.GetBlockLight(under).r);
	}

	[Fact]
	public void RuntimeBuilderBuildsEveryChunkThenEndsGeneratingMap()
	{
		for (int i = 0; i < 20; i++)
			map.SetBlock(new Vector3i(i * 16 + 8, 3, 7), new DataBlock(stone));
		GameInitializer.generatingMap = true;
		RuntimeBuilder builder = map.gameObject.AddComponent<RuntimeBuilder>();
		EngineHost.Step();
		Assert.True(GameInitializer.generatingMap);
		EngineHost.Step(2);
		Assert.False(GameInitializer.generatingMap);
		Assert.False(builder.enabled);
		Assert.All(map.grid.chunks.Where(c => c != null), c => Assert.Equal(24, c.GetChunkRendererInstance().rendererMeshInstance.mesh.vertexCount));
		Assert.Same(ChunkMesh(new Vector3i(8, 3, 7)), MapLOD.mapChunks[0, 0, 0].GetComponent<ChunkRenderer>().rendererMeshInstance.mesh);
	}

	[Fact]
	public void CrackUvsFollowTheDamageWithoutRebuildingTheMesh()
	{
		map.SetBlock(new Vector3i(2, 5, 5), new DataBlock(water));
		map.SetBlock(new Vector3i(3, 5, 5), new DataBlock(stone));
		MapBuilder.Build(map);
		Mesh mesh = ChunkMesh(new Vector3i(3, 5, 5));
		Vector3[] before = mesh.vertices;
		Assert.All(mesh.uv2, t => Assert.True(In(CrackUV.uvs[0], t)));

		// Builder writes the lowered data back and asks for the cracks only.
		DataBlock damaged = map.GetBlock(3, 5, 5);
		damaged.data = 2;
		map.SetBlock(new Vector3i(3, 5, 5), damaged);
		map.grid.Get(0, 0, 0).GetChunkRendererInstance().SetDirtyPuklina();
		EngineHost.Step();
		Assert.Equal(before, mesh.vertices);
		Vector2[] uv2 = mesh.uv2;
		Vector3[] v = mesh.vertices;
		// Each quad is the stone's when its centre lies in the stone's cell, else the water's.
		for (int i = 0; i < v.Length; i++)
			Assert.True(In((v[i / 4 * 4].x + v[i / 4 * 4 + 2].x) / 2f >= 3f ? CrackUV.uvs[3] : CrackUV.uvs[0], uv2[i]));
	}

	static bool In(Rect r, Vector2 p)
	{
		return p.x >= r.xMin && p.x <= r.xMax && p.y >= r.yMin && p.y <= r.yMax;
	}
}
