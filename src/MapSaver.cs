/*
 * Saves the current map in zlib-compressed batches of at most CHUNKMAX non-null chunks. Each
 * Export call resumes at the grid index held in the static chunkid and moves it past the last
 * chunk written. The output is an Int32 count followed by, for each chunk, its position and 4096
 * packed UInt16 blocks. A count of 19 is the value that MapLoader reads as saveType 3.
 */
using System.IO;

using UnityEngine;

using Ionic.Zlib;

public static class MapSaver
{
	public static int id = 0;

	public static bool Export(out byte[] data)
    {
		// Setting id to -1 before the call restarts the batching at grid slot 0.
		if (id == -1)
			chunkid = 0;
		MemoryStream ms = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(ms);

		using (ms) {
			using (writer) {
                WriteMap(writer);

				ms.Position = 0;
				MemoryStream compressedMs = new MemoryStream();
				// Closing this compressing stream finishes the compressed data, and leaveOpen set
				// to true keeps compressedMs readable for ToArray.
				ZlibStream deflateStream = new ZlibStream(compressedMs, CompressionMode.Compress, CompressionLevel.BestSpeed, true);
				CopyStream(ms, deflateStream);
				deflateStream.Close();
				data = compressedMs.ToArray();
				compressedMs.Flush ();
				compressedMs.Close();
			}
            writer.Flush();
			writer.Close();
		}
        ms.Flush();
		ms.Close();
        // True means non-null chunks remain past this batch for a later call.
        return returnbool;
    }

	private static void CopyStream(Stream src, Stream dest) {
		byte[] bytes = new byte[128];
		int count = src.Read(bytes, 0, bytes.Length);
		while (count > 0) {
			dest.Write(bytes, 0, count);
			count = src.Read(bytes, 0, bytes.Length);
		}
		dest.Flush();
		bytes = null;
	}

	private static int chunkid;
    private static bool returnbool;
    private const int CHUNKMAX = 19;

	private static void WriteMap(BinaryWriter writer) {
		Map map = Map.instance;

		// count is capped at 19 while allchunks is not, so with 30 chunks remaining the batch
		// writes 19 and returnbool becomes true.
		int count = 0;
		int allchunks = 0;
		for (int i = chunkid; i < map.grid.chunks.Length; i++) {
			if(map.grid.chunks[i] != null) {
				if (count < CHUNKMAX)
					count++;
				allchunks++;
			}
		}
		returnbool = allchunks > count;
		writer.Write(count);
		int chunkGiven = 0;
		for (int i = chunkid; i < map.grid.chunks.Length; i++) {
			if(map.grid.chunks[i] != null) {
				WriteChunk(writer, map.grid.chunks[i]);
				count--;
				chunkGiven = i;
				if (count == 0) {
					break;
				}
			}
		}
		// The next call starts right after the last chunk written in this one.
		chunkid = chunkGiven + 1;
		id++;
	}

	private static void WriteChunk(BinaryWriter writer, Chunk chunk)
    {
		ChunkPosition pos = chunk.position;
		writer.Write(pos.x);
		writer.Write(pos.y);
		writer.Write(pos.z);
		DataBlock b;
		for (int x = 0; x < 16; x++) {
			for (int y = 0; y < 16; y++) {
				for (int z = 0; z < 16; z++) {
					b = chunk.GetBlock(x, y, z);
					ushort data = ShiftData.SetData(b.blockID, (byte)b.direction, (byte)(b.water ? 1 : 0), b.data);
					writer.Write(data);
				}
			}
		}
	}
}
