/// <summary>
/// Stores one 4-bit light level per block, packed two to a byte, across 8192 chunk slots whose
/// arrays are created on first write. SetMaxLight only ever raises a level, and reads from a chunk
/// with no array return 0.
/// </summary>
public class CommonLightmap
{
	public readonly BlockLight[][] chunks = new BlockLight[8192][];

	public bool SetMaxLight (int light, int chunkIndex, int localIndex)
	{
		if (light <= 0)
			return false;

		var lightArray = this.chunks[chunkIndex];

		int value = 0;

		if (lightArray != null)
			value = lightArray[localIndex >> 1].Get (localIndex & 1);

		if (light > value)
		{
			// The array is created only at this point, so light of zero or below, or light that
			// does not exceed the stored value, never creates a chunk array.
			if (lightArray == null)
				lightArray = GetChunkInstance (chunkIndex);

			lightArray[localIndex >> 1].Set (localIndex & 1, light);

			return true;
		}

		return false;
	}

	public void SetLight(int light, int chunkIndex, int localIndex)
	{
		var lightArray = GetChunkInstance (chunkIndex);
		lightArray[localIndex >> 1].Set (localIndex & 1, light);
	}

	public int GetLight(int chunkIndex, int localIndex)
	{
		var lightArray = this.chunks[chunkIndex];

		if (lightArray != null)
			return lightArray [localIndex >> 1].Get (localIndex & 1);
		else
			return 0;
	}

    BlockLight[] GetChunkInstance(int chunkIndex)
	{
		var chunk = chunks[chunkIndex];

		if (chunk == null)
        {
			// 2048 bytes hold 4096 nibbles, one for each local index.
			chunk = new BlockLight[2048];
			chunks [chunkIndex] = chunk;
		}

		return chunk;
	}

	public void Clear()
	{
		// Dropping the arrays makes every GetLight call return 0 until chunks are written again.
		for (int i = 0; i < this.chunks.Length; i++)
			this.chunks [i] = null;
	}
}

public struct BlockLight //half byte collection
{
	byte data;

	public void Set(int index, int value)
	{
		if (index == 0) {
			// Index 0 is the low nibble and any other index is the high nibble; the target nibble
			// is cleared first so the other one is kept.
			data &= 0xF0;
			data |= (byte)value;
		}
		else {
			data &= 0x0F;
			value <<= 4;
			data |= (byte)value;
		}
	}

	public int Get(int index)
	{
		if (index == 0)
			return data & 0x0F;
		else
			return data >> 4;
	}
}
