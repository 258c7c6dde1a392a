/// <summary>
/// Packs a saved block into one ushort: id in bits 0-8 (ids up to 511), direction in bits 9-10,
/// data in bits 11-14 and the water flag in bit 15. Save type 2 has no water flag.
/// </summary>
public static class ShiftData
{
	public static ushort SetData(ushort blockID, byte direction, byte water, byte data)
	{
		return (ushort)((blockID & 0x1FF) | ((direction & 3) << 9) | ((data & 15) << 11) | ((water & 1) << 15));
	}

	public static void GetData(ushort packed, out ushort blockID, out byte direction, out byte data)
	{
		blockID = (ushort)(packed & 0x1FF);
		direction = (byte)((packed >> 9) & 3);
		data = (byte)((packed >> 11) & 15);
	}

	public static void GetData(ushort packed, out ushort blockID, out byte direction, out byte water, out byte data)
	{
		GetData(packed, out blockID, out direction, out data);
		water = (byte)(packed >> 15);
	}
}
