using UnityEngine;

/// <summary>
/// Makes the map of a new creative game: an island in the middle of the map, with the sea up to
/// height 20 when wantWater is on, or flat terrain whose top blocks lie at height flatTerrain. Generate
/// starts the creative load of a slot that has no save (MenuManager.Load finds no files, so it keeps
/// the generated blocks, lights them and loads "Game"), then fills the map. wantWater and
/// levelOfWater are set by the menu buttons before Generate, and saved with the game.
/// </summary>
public class IslandGenerator : MonoBehaviour
{
	public static bool wantWater = true;
	public static float levelOfWater = 20.7f;

	/// <summary>The slot of a new game: no save is ever made under it.</summary>
	public const string newGameSlot = "999";

	public bool voda = true;
	/// <summary>Above 0, Generate makes flat terrain this high instead of the island.</summary>
	public int flatTerrain;

	[Header("Island")]
	public float radius = 110f;
	public int seaFloor = 10;
	public int hillHeight = 30;
	/// <summary>Where the hills lie and how wide the island is; moved by NewCreativeMap.</summary>
	public Vector2 offset;
	public float zoom = 1f;

	public void Generate()
	{
		GameManager.survival = false;
		GameManager.mpl = false;
		PWscreen.newgame = false;
		LerpMainMenuCameraPosition.pwInstance.gameObject.SetActive(true);
		MenuManager.Load(newGameSlot, "Creative");

		BlockSet blockSet = BlockSet.instance;
		Block stone = blockSet.FindBlock("Stone Block");
		Block dirt = blockSet.FindBlock("Dirt Block");
		Block grass = blockSet.FindBlock("Grass Block");
		Block sand = blockSet.FindBlock("Sand Block");
		Map map = Map.Create();
		for (int x = 0; x < Map.size; x++)
		{
			for (int z = 0; z < Map.size; z++)
			{
				int top = flatTerrain > 0 ? flatTerrain : Height(x, z);
				// Shores and the sea floor are sand, higher land grass on dirt.
				bool beach = flatTerrain <= 0 && top <= 22;
				for (int y = 0; y <= top; y++)
					map.SetBlock(new Vector3i(x, y, z), y == top ? (beach ? sand : grass) : y > top - 4 ? (beach ? sand : dirt) : stone);
			}
		}
		if (flatTerrain <= 0 && wantWater)
			AddWater.Add(map, blockSet.FindBlock("Water"), sand);
		if (flatTerrain <= 0 && Resources.Load<VoxelTree>("Trees/Coconut Tree"))
			MenuManager.GenerateTrees(map, sand);
		flatTerrain = 0;
	}

	/// <summary>
	/// The height of the island's top block in a column: highest in the middle of the map, down to
	/// the sea floor at radius * zoom from it, with hills that offset moves.
	/// </summary>
	public int Height(int x, int z)
	{
		float dx = x - Map.size / 2, dz = z - Map.size / 2;
		float d = Mathf.Sqrt(dx * dx + dz * dz) / (radius * zoom);
		float land = Mathf.Clamp01(1f - d * d);
		float hills = Mathf.Sin((x + offset.x) * 0.07f / zoom) * Mathf.Cos((z + offset.y) * 0.05f / zoom) + Mathf.Sin((x + z + offset.x + offset.y) * 0.03f / zoom);
		return seaFloor + (int)(land * (hillHeight + 6f * hills));
	}
}
