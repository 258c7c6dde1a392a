using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

// The world's blocks and the save: MapSaver, MapLoader, Map, Chunk and BlockSet as the game joins them.
public class VoxelDataTests : GameTest
{
	readonly CubeBlock stone;
	readonly GroundBlock sand;
	readonly StairBlock2 stair;
	readonly GlassBlock glass;
	readonly FluidBlock water;
	readonly GameObjectBlock trap;

	public VoxelDataTests()
	{
		stone = new CubeBlock { name = "Stone", canPuklina = true, hp = 15, minDamageNaVypadnutie = 1 };
		sand = new GroundBlock { name = "Sand" };
		stair = new StairBlock2 { name = "Stair" };
		glass = new GlassBlock { name = "Glass" };
		water = new FluidBlock { name = "Water" };
		trap = new GameObjectBlock { name = "Trap", minDamageNaVypadnutie = 5 };
		// The scene's BlockSet gets its list before it wakes; the list position is the block's id.
		EngineHost.Build(() =>
		{
			MakeBlockSet(stone, sand, stair, glass, water, trap);
		});
	}

	static DataBlock Make(Block block, BlockDirection dir = BlockDirection.FORWARD, byte data = 0, bool inWater = false)
	{
		return new DataBlock(block, dir) { data = data, water = inWater };
	}

	[Fact]
	public void SavedMapLoadsBackBatchByBatch()
	{
		Map map = Map.Create();
		var placed = new Dictionary<Vector3i, DataBlock>();
		// One block in each of 25 chunks, so the save takes a full batch of 19 and then one of 6.
		for (int i = 0; i < 25; i++)
			placed[new Vector3i(i % 5 * 16 + 3, i / 5 % 2 * 16 + 4, i / 5 * 16 + 7)] = Make(sand);
		placed[new Vector3i(3, 4, 8)] = Make(stair, BlockDirection.RIGHT);
		placed[new Vector3i(3, 5, 7)] = Make(stair, BlockDirection.LEFT, 3);
		placed[new Vector3i(319, 20, 319)] = Make(glass, BlockDirection.BACKWARD, 0, true);
		placed[new Vector3i(100, 20, 100)] = Make(water);
		placed[new Vector3i(17, 4, 7)] = Make(stone, BlockDirection.FORWARD, 9);
		placed[new Vector3i(18, 4, 7)] = Make(trap, BlockDirection.RIGHT, 13);
		foreach (var p in placed)
			map.SetBlock(p.Key, p.Value);

		var files = new List<byte[]>();
		MapSaver.id = -1;
		bool more = true;
		while (more)
		{
			more = MapSaver.Export(out byte[] file);
			files.Add(file);
		}
		Assert.Equal(2, files.Count);
		Object.DestroyImmediate(map.gameObject);

		for (int id = 0; id < files.Count; id++)
			MapLoader.Import(files[id], id);

		Map loaded = Map.instance;
		Assert.NotSame(map, loaded);
		Assert.Equal(3, MapLoader.saveType);
		foreach (var p in placed)
		{
			DataBlock b = loaded.GetBlock(p.Key);
			Assert.Equal((p.Value.blockID, p.Value.direction, p.Value.data, p.Value.water), (b.blockID, b.direction, b.data, b.water));
			Assert.Same(p.Value.block, b.block);
		}
		Assert.True(loaded.GetBlock(100, 20, 100).IsFluid());
		Assert.True(loaded.GetBlock(4, 4, 7).IsEmpty());
		// A damaged block that drops at damage 1 or less gets 15 - data as its drop chance.
		Assert.Equal(6, loaded.GetBlock(17, 4, 7).newItemProbability);
		Assert.Equal(0, loaded.GetBlock(18, 4, 7).newItemProbability);
	}

	// An old save whose batch 0 holds 16 chunks is read in format 1: Int32 chunk coordinates, then
	// an Int16 id and a direction byte a block, with a data byte for the traps 374 and 375 only.
	[Fact]
	public void BatchZeroCountPicksTheSaveType()
	{
		var raw = new MemoryStream();
		var w = new BinaryWriter(raw);
		w.Write(16);
		for (int c = 0; c < 16; c++)
		{
			w.Write(c); w.Write(0); w.Write(2);
			for (int i = 0; i < 4096; i++)
			{
				short id = (short)(c == 5 && i == 1 ? 374 : c == 5 && i == 2 ? 6 : 0);
				w.Write(id);
				w.Write((byte)(id == 0 ? 0 : 3));
				if (id == 374)
					w.Write((byte)11);
			}
		}
		var packed = new MemoryStream();
		using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true))
			z.Write(raw.ToArray());

		MapLoader.Import(packed.ToArray(), 0);

		Assert.Equal(1, MapLoader.saveType);
		// Chunk 5 at chunk (5, 0, 2): block index 1 is local (0, 0, 1).
		DataBlock t = Map.instance.GetBlock(80, 0, 33);
		Assert.Equal((374, BlockDirection.LEFT, (byte)11), (t.BlockID, t.direction, t.data));
		DataBlock next = Map.instance.GetBlock(80, 0, 34);
		Assert.Equal((6, BlockDirection.LEFT, (byte)0), (next.BlockID, next.direction, next.data));
		Assert.True(Map.instance.GetBlock(15 * 16, 0, 32).IsEmpty());
	}

	[Fact]
	public void NeighbourAtChunkEdgeComesFromTheNextChunk()
	{
		Map map = Map.Create();
		map.SetBlock(new Vector3i(16, 20, 5), stone);
		map.SetBlock(new Vector3i(15, 32, 5), sand);
		map.SetBlock(new Vector3i(15, 20, 4), Make(glass));
		map.SetBlock(new Vector3i(15, 20, 5), Make(stair));
		Chunk chunk = map.grid.Get(0, 1, 0);
		int edge = Chunk.GetIndex(15, 15, 5);
		Assert.Same(stone, chunk.GetRightBlock(Chunk.GetIndex(15, 4, 5)).block);
		Assert.Same(sand, chunk.GetTopBlock(edge).block);
		Assert.Same(stair, chunk.GetBottomBlock(Chunk.GetIndex(15, 5, 5)).block);
		// Inside the chunk the neighbour is the next cell; past the map's edge there is none.
		Assert.Same(glass, chunk.GetBackBlock(Chunk.GetIndex(15, 4, 5)).block);
		Assert.True(chunk.GetLeftBlock(Chunk.GetIndex(0, 4, 5)).IsEmpty());
		Assert.True(map.GetBlock(-1, 20, 5).IsEmpty());
	}
}
