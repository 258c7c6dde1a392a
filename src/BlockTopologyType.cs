/// <summary>
/// What a built face is: 0 to 5 are the cube sides in CubeSide order, 6 a polygon (the wood
/// octagons), Stair a stair face.
/// </summary>
public enum BlockTopologyType : byte
{
	Front = 0,
	Back = 1,
	Right = 2,
	Left = 3,
	Top = 4,
	Bottom = 5,
	Polygon = 6,
	Stair = 7,
}
