/// <summary>
/// The way a placed block faces, in quarter turns of yaw: FORWARD +z, RIGHT +x, BACKWARD -z,
/// LEFT -x. Saves keep it in 2 bits, so the values must not change.
/// </summary>
public enum BlockDirection : byte
{
	FORWARD = 0,
	RIGHT = 1,
	BACKWARD = 2,
	LEFT = 3,
}
