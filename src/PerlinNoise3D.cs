/// <summary>
/// 3D noise generator for terrain; Builder only creates one with its scale.
/// </summary>
public class PerlinNoise3D {
	public PerlinNoise3D(float scale) {
	}
}
