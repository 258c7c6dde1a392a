/*
 * Rebuilds a map from a zlib-compressed save. Import inflates the whole byte array into memory and
 * then hands a BinaryReader to ReadMap. ReadMap reads a leading Int32 that serves both as the
 * chunk count and, when id is 0, as the marker of the save format. The format lands in the static
 * saveType, so imports with other ids reuse the format found earlier. Each format has its own
 * chunk reader and block reader. Chunks that lie outside the map are still read through, so the
 * stream stays aligned for the next chunk.
 */
using System.Diagnostics;
using System.IO;

using UnityEngine;

using Debug = UnityEngine.Debug;
using Ionic.Zlib;

public static class MapLoader
{
	public static int saveType = 0;

	/// <summary>
	/// Parsing starts only after the whole file is inflated, so the block readers see plain bytes;
	/// id 0 is what triggers format detection in ReadMap.
	/// </summary>
	public static void Import(byte[] file, int id)
    {
		MemoryStream ms = new MemoryStream(file);
		MemoryStream decompressedMs = new MemoryStream();
		ms.Seek(0, SeekOrigin.Begin);
		// In Decompress mode, compressed bytes written into this stream come out inflated in
		// decompressedMs; the final true keeps decompressedMs open so that ToArray can still read
		// it.
		ZlibStream deflateStream = new ZlibStream(decompressedMs, CompressionMode.Decompress, CompressionLevel.BestSpeed, true);
		CopyStream(ms, deflateStream);
		byte[] decompressed = decompressedMs.ToArray();

		ms.Close();
		ms = null;

		MemoryStream ms2 = new MemoryStream(decompressed);
		BinaryReader reader = new BinaryReader(ms2);

		decompressedMs.Close();
		decompressedMs = null;

		using (ms2) {
			using (reader) {
                ReadMap(reader, id);
			}
            reader.Close();
			reader = null;
		}
        ms2.Close();
		ms2 = null;
		decompressed = null;
    }

	/// <summary>
	/// Copies in 128-byte pieces until Read returns 0, then flushes dest; a 300-byte source goes
	/// through as 128, 128 and 44 bytes.
	/// </summary>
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

	private static Map ReadMap(BinaryReader reader, int id) {
		Map map = Map.Create();

		// The value is used as the loop count for every format; for example, a header of 20 with
		// id 0 sets saveType 2 and then calls ReadChunk2 twenty times.
		int length = reader.ReadInt32();
		if (id == 0) {
			// A count that matches none of these cases leaves saveType at whatever an earlier
			// import set, and 0 at startup.
			switch (length) {
				case 6:
					saveType = 0;
					break;
				case 16:
					saveType = 1;
					break;
				case 20:
					saveType = 2;
					break;
				case 19:
					saveType = 3;
					break;
			}
			Debug.Log ("--- Save ver.: 1." + saveType + " ---");
		}
		for (int i = 0; i < length; i++) {
			if(saveType == 3) {
                ReadChunk3(reader, map);
			} else if (saveType == 2) {
				ReadChunk2(reader, map);
			} else if (saveType == 1) {
				ReadChunk1(reader, map);
			} else {
				ReadChunk0(reader, map);
			}
		}
        return map;
	}

    /// <summary>
    /// Format 0 stores 32-block cubes, so its coordinates count in units of two chunks; a region at
    /// x = 1 fills the chunks at chunk x 2 and 3.
    /// </summary>
    private static void ReadChunk0(BinaryReader reader, Map map) {
        int x = reader.ReadInt32();
        int y = reader.ReadInt32();
        int z = reader.ReadInt32();

        Chunk[][][] chunks = new Chunk[2][][];
        for (int c = 0; c < 2; c++) {
            chunks[c] = new Chunk[2][];
        }
        for (int c = 0; c < 2; ++c) {
            for (int g = 0; g < 2; ++g) {
                chunks[c][g] = new Chunk[2];
            }
        }

        // All eight chunks of the region are fetched from the grid before any block is read,
        // because the block loop below picks among them.
        for (int x2 = 0; x2 < 2; ++x2) {
            for (int y2 = 0; y2 < 2; ++y2) {
                for (int z2 = 0; z2 < 2; ++z2) {
                    ChunkPosition cp = new ChunkPosition(x * 2 + x2, y * 2 + y2, z * 2 + z2);
                    chunks[x2][y2][z2] = map.grid.GetChunkInstance(cp);
                }
            }
        }

        // Blocks arrive with x outermost and z innermost, 32768 records of two bytes each; x3 = 20
        // goes to chunk index 1 at local x 4.
        for (int x3 = 0; x3 < 32; x3++) {
            for (int y3 = 0; y3 < 32; y3++) {
                for (int z3 = 0; z3 < 32; z3++) {
                    DataBlock ad = ReadBlock0(reader);	
                    chunks[x3 < 16 ? 0 : 1][y3 < 16 ? 0 : 1][z3 < 16 ? 0 : 1].SetBlock((x3 < 16 ? x3 : x3 - 16), (y3 < 16 ? y3 : y3 - 16), (z3 < 16 ? z3 : z3 - 16), ad);
                }
            }
        }
    }

	/// <summary>
	/// Format 1 gives each 16-cube chunk three Int32 coordinates, followed by 4096 block records of
	/// 3 or 4 bytes.
	/// </summary>
	private static void ReadChunk1(BinaryReader reader, Map map) {
		int x = (int)reader.ReadInt32();
		int y = (int)reader.ReadInt32();
		int z = (int)reader.ReadInt32();

		// The chunk is filled only when x and z are at most Map.sizeChunks - 1; otherwise its
		// blocks are still consumed.
		if (x <= Map.sizeChunks - 1 && z <= Map.sizeChunks - 1) {
			ChunkPosition cp = new ChunkPosition(x, y, z);
			Chunk ch = map.grid.GetChunkInstance(cp);

			for (int x2 = 0; x2 < 16; x2++) {
				for (int y2 = 0; y2 < 16; y2++) {
					for (int z2 = 0; z2 < 16; z2++) {
						DataBlock ad = ReadBlock1(reader);	
                        ch.SetBlock(x2, y2, z2, ad);
					}
				}
			}

		} else {
            Debug.Log("\n!!! BAD CHUNK !!! x:" + x + " y:" + y + " z:" + z + " \n\n");
			for (int x2 = 0; x2 < 16; x2++) {
				for (int y2 = 0; y2 < 16; y2++) {
					for (int z2 = 0; z2 < 16; z2++) {
						// ReadFakeBlock0 reads the same bytes as ReadBlock1, including the extra
						// byte for ids 374 and 375, so the next chunk header is read at the right
						// position.
						ReadFakeBlock0(reader);
					}
				}
			}
		}
	}

    /// <summary>
    /// Formats 2 and 3 store the coordinates as signed bytes and each block as a single packed
    /// UInt16, which is why skipping a chunk costs exactly 4096 UInt16 reads.
    /// </summary>
    private static void ReadChunk2(BinaryReader reader, Map map) {
        int x = (int)reader.ReadSByte();
        int y = (int)reader.ReadSByte();
        int z = (int)reader.ReadSByte();

        if (x <= Map.sizeChunks - 1 && z <= Map.sizeChunks - 1) {
            ChunkPosition cp = new ChunkPosition(x, y, z);
            Chunk ch = map.grid.GetChunkInstance(cp);

            for (int x2 = 0; x2 < 16; x2++) {
                for (int y2 = 0; y2 < 16; y2++) {
                    for (int z2 = 0; z2 < 16; z2++) {
                        DataBlock ad = ReadBlock2(reader);
                        ch.SetBlock(x2, y2, z2, ad);
                    }
                }
            }

        } else {
			Debug.Log("\n!!! BAD CHUNK !!! x:" + x + " y:" + y + " z:" + z + " \n\n");
            for (int x2 = 0; x2 < 16; x2++) {
                for (int y2 = 0; y2 < 16; y2++) {
                    for (int z2 = 0; z2 < 16; z2++) {
                        ReadFakeBlock1(reader);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The chunk layout matches ReadChunk2; only the block decoding differs.
    /// </summary>
    private static void ReadChunk3(BinaryReader reader, Map map) {
        int x = (int)reader.ReadSByte();
        int y = (int)reader.ReadSByte();
        int z = (int)reader.ReadSByte();

        if (x <= Map.sizeChunks - 1 && z <= Map.sizeChunks - 1) {
            ChunkPosition cp = new ChunkPosition(x, y, z);
            Chunk ch = map.grid.GetChunkInstance(cp);

            for (int x2 = 0; x2 < 16; x2++) {
                for (int y2 = 0; y2 < 16; y2++) {
                    for (int z2 = 0; z2 < 16; z2++) {
                        DataBlock ad = ReadBlock3(reader);
                        ch.SetBlock(x2, y2, z2, ad);
                    }
                }
            }

        } else {
			Debug.Log("\n!!! BAD CHUNK !!! x:" + x + " y:" + y + " z:" + z + " \n\n");
            for (int x2 = 0; x2 < 16; x2++) {
                for (int y2 = 0; y2 < 16; y2++) {
                    for (int z2 = 0; z2 < 16; z2++) {
                        ReadFakeBlock1(reader);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Format 0 blocks are a byte id and a byte direction; in survival without mpl, id 48 is loaded
    /// as id 4.
    /// </summary>
    private static DataBlock ReadBlock0(BinaryReader reader) {
        byte blockID = reader.ReadByte();

        if (GameManager.survival && !GameManager.mpl && blockID == 48) {
			blockID = 4;
		}
        byte direction = reader.ReadByte();

        return new DataBlock() {
            blockID = blockID,
			direction = (BlockDirection)direction,
        };
    }

    private static DataBlock ReadBlock1(BinaryReader reader) {
        // The Int16 is cast to ushort, so a negative stored value becomes a large id.
        short blockID = reader.ReadInt16();
        byte direction = reader.ReadByte();
        DataBlock ad = new DataBlock() {
            blockID = (ushort)blockID,
            direction = (BlockDirection)direction
        };
        // Only ids 374 and 375 carry a following data byte, which makes their records 4 bytes
        // instead of 3.
        if (blockID == 374 || blockID == 375) {
            byte data = reader.ReadByte();
            ad.data = data;
        }
        return ad;
    }

    private static DataBlock ReadBlock2(BinaryReader reader) {
        ushort data = reader.ReadUInt16();
        ushort blockID;
        byte direction, data2;
        // One UInt16 carries the id, the direction and the data, which ShiftData.GetData unpacks;
        // the data is kept only for ids 374, 375 and 363.
        ShiftData.GetData(data, out blockID, out direction, out data2);
        DataBlock ad = new DataBlock() {
            blockID = blockID,
            direction = (BlockDirection)direction
        };
        if (blockID == 374 || blockID == 375 || blockID == 363) {
            ad.data = data2;
        }
        return ad;
    }

    private static DataBlock ReadBlock3(BinaryReader reader) {
        ushort data = reader.ReadUInt16();
        ushort blockID;
        byte direction, water, data2;
        // This overload also yields a water flag, and the fields match what MapSaver.WriteChunk
        // packs with ShiftData.SetData.
        ShiftData.GetData(data, out blockID, out direction, out water, out data2);
        DataBlock ad = new DataBlock() {
            blockID = blockID,
            direction = (BlockDirection)direction,
            water = water == 1 || blockID >= 125 && blockID <= 133
        };
        ad.data = data2;
        // When data2 is above zero and the block's minDamageNaVypadnutie is at most 1,
        // newItemProbability becomes 15 - data2, so data2 = 3 gives 12.
        if(data2 > 0 && ad.block.minDamageNaVypadnutie <= 1) {
			ad.newItemProbability = (byte)(15 - data2);
		}
        return ad;
    }

    /// <summary>
    /// Consumes one Int16 id, one direction byte and, for ids 374 and 375, the extra data byte,
    /// without building a block.
    /// </summary>
    private static void ReadFakeBlock0(BinaryReader reader) {
        short blockID = reader.ReadInt16();
        byte direction = reader.ReadByte();
        if (blockID == 374 || blockID == 375) {
            reader.ReadByte();
        }
    }

    /// <summary>
    /// Consumes the single UInt16 that one format 2 or format 3 block occupies.
    /// </summary>
    private static void ReadFakeBlock1(BinaryReader reader) {
        ushort data = reader.ReadUInt16();
    }
}
