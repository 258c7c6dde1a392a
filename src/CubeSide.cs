/// <summary>
/// The six sides of a cell: Front +z, Back -z, Right +x, Left -x, Top +y, Bottom -y. TOP and
/// BOTTOM are other names for Top and Bottom.
/// </summary>
public enum CubeSide
{
	Front = 0,
	Back = 1,
	Right = 2,
	Left = 3,
	Top = 4,
	Bottom = 5,
	TOP = 4,
	BOTTOM = 5,
}
