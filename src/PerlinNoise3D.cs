/// <summary>
/// 3D noise generator for terrain; Builder only creates one with its scale.
/// </summary>
public class PerlinNoise3D {
	private readonly float scale;

	public PerlinNoise3D(float scale) {
		this.scale = scale;
	}
}
