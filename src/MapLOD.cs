/*
 * Each frame in the "Game" scene, tunes the camera's per-layer cull distances and switches chunk
 * renderers between LOD0 and LOD1 around the player's chunk. While the map is generating, it
 * zeroes the cull distances once and does nothing else. CalculateViewDistance times ten-frame
 * samples and steps terrainViewDistance up or down by one chunk to aim at about 30 FPS. It then
 * locks that value until the player moves or turns. MarmoAndTexturesLOD and UpgradeView each
 * compare a new chunk box around the player with the box they stored last time, so only chunks
 * that enter or leave it are touched.
 */
using UnityEngine;

public class MapLOD : MonoBehaviour
{
	[SerializeField]
	public static float terrainViewDistance = 5;
	/// <summary>
	/// The distance last written to the camera. Start sets it to 0 so that the first playing frame
	/// always applies the cull distances.
	/// </summary>
	private float useTerrainViewDistance;

	[SerializeField]
	private const int marmosetViewDistance = 2;

	public const int minViewDistance = 7;
	public const int maxViewDistance = 12;
	/// <summary>
	/// numberOfFames starts at 1, and a sample is taken when it reaches 11. That is ten frames of
	/// deltaTime, so FPS = 10 / framesTime; for example, 0.4 s gives 25.
	/// </summary>
	public const int viewDistanceFrameUpdate = 10;

	public static int mobLayer;
	public static int playerLayer;
	public static int projectileLayer;
	public static int objectPartLayer;
	public static int terrainLayer;
	public static int cutCubeLayer;
	public static int terrainDetailLayer;
	public static int boatLayer;
	public static int petLayer;
	private float[] layerCullDistances;

	public static UnityEngine.GameObject player;
	private Camera useCamera;

	private float framesTime = 0f;
	private int numberOfFames;
	private bool lockDistance = false;
	private Vector3 playerPosition;//for lock the distance
	private Quaternion playerRotation;//for lock the distance
	public delegate void UpdateVoxel();
	public static event UpdateVoxel updateVoxel;


	private bool disableView = false;

	private ChunkPosition oldPosition;
	/// <summary>
	/// A shared grid of 20×6×20 chunk objects indexed by chunk position; its lengths bound every
	/// LOD loop. Empty slots are skipped.
	/// </summary>
	public static GameObject[,,] mapChunks = new GameObject[20,6,20];
	public static bool[,,] viewCunks;
	public static bool[,,] Lods0;
	/// <summary>
	/// The min fields start at MaxValue and the max fields at MinValue, so the stored box is empty.
	/// On the first pass, no new cell is skipped and the removal loops run zero times.
	/// </summary>
	private int minOldX = int.MaxValue;
	private int minOldY = int.MaxValue;
	private int minOldZ = int.MaxValue;
	private int maxOldX = int.MinValue;
	private int maxOldY = int.MinValue;
	private int maxOldZ = int.MinValue;
	private int minOldXview = int.MaxValue;
	private int minOldYview = int.MaxValue;
	private int minOldZview = int.MaxValue;
	private int maxOldXview = int.MinValue;
	private int maxOldYview = int.MinValue;
	private int maxOldZview = int.MinValue;
	private int oldviewDistance = -1;
	private bool firstTimeLOD = true;
	public static MapLOD instance;

	public static bool ready = false;

	public void UpdateGameObjectVoxels(){
		if(updateVoxel != null) updateVoxel ();
	}

	void Awake(){
		instance = this;
		layerCullDistances = new float[32];
		mobLayer = LayerMask.NameToLayer("Mob");
		playerLayer = LayerMask.NameToLayer("Player");
		projectileLayer = LayerMask.NameToLayer("Projectile");
		objectPartLayer = LayerMask.NameToLayer("ObjectPart");
		terrainLayer = LayerMask.NameToLayer("Terrain");
		cutCubeLayer = LayerMask.NameToLayer("CutCube");
		terrainDetailLayer = LayerMask.NameToLayer("TerrainDetail");
		boatLayer = LayerMask.NameToLayer("Boat");
	}
	// Use this for initialization
	void Start ()
	{
		firstTimeLOD = true;

		minOldX = minOldXview= int.MaxValue;
		minOldY = minOldYview= int.MaxValue;
		minOldZ = minOldZview= int.MaxValue;
		maxOldX = maxOldXview= int.MinValue;
		maxOldY = maxOldYview= int.MinValue;
		maxOldZ = maxOldZview= int.MinValue;

		Lods0 = new bool[20, 6, 20];
		viewCunks = new bool[20, 6, 20];
		terrainViewDistance = minViewDistance;
		useTerrainViewDistance = 0;
		lockDistance = false;
		framesTime = 0;
		numberOfFames = 1;
	}

	// Update is called once per frame
	void Update ()
	{
		// Nothing runs outside the "Game" scene.
		if (Application.loadedLevelName != "Game") {
			return;
		}

		if (GameInitializer.generatingMap) {

			if(!disableView){
				Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>DISAVLEVIEW<<<<<<<<<<<<<<<<<<<<<<<<<");
				disableView= true;

				// A zero entry makes Unity use the camera's far clip plane for that layer. The
				// disableView flag makes this write happen only once per generation phase.
				layerCullDistances[mobLayer] = 0;
				layerCullDistances[playerLayer] = 0;
				layerCullDistances[projectileLayer] = 0;
				layerCullDistances[objectPartLayer] = 0;
				layerCullDistances[terrainLayer] = 0;
				layerCullDistances[cutCubeLayer] = 0;
				layerCullDistances[boatLayer] = 0;
				layerCullDistances[terrainDetailLayer] = 0;
			
				Camera.main.layerCullDistances = layerCullDistances;

			} 
			return;
		}
		// Cleared so that the next generation phase writes the zeroed distances again.
		disableView = false;

		if (!player) {
			player = GameObject.Find ("Player");

		} 


		if (GameState.IsPause || !GameState.IsPlaying || !player) {
			return;
		}

		CalculateViewDistance ();

		// Reapplied only when the main camera or the distance changes. For example, a distance of
		// 7 gives 112 units for terrain-like layers, while mobs, details, cut cubes and
		// projectiles are capped at (2+1)*16 = 48.
		if (useCamera != Camera.main || useTerrainViewDistance != terrainViewDistance) {
			useCamera = Camera.main;
			float terrainDistance = terrainViewDistance * 16f;
			layerCullDistances [playerLayer] = layerCullDistances [terrainLayer] = layerCullDistances [boatLayer] = layerCullDistances [objectPartLayer] = terrainDistance;
			layerCullDistances [terrainDetailLayer] = layerCullDistances [mobLayer] = layerCullDistances [cutCubeLayer] = layerCullDistances [projectileLayer] = terrainDistance < (marmosetViewDistance + 1) * 16f ? terrainDistance : (marmosetViewDistance + 1) * 16f;
			useCamera.layerCullDistances = layerCullDistances;
			useTerrainViewDistance = terrainViewDistance;
		}

		ChunkPosition currentPlayerChunkPosition = WorldPosition.ToChunkPosition (Vector3i.Floor (player.transform.position));
		MarmoAndTexturesLOD (currentPlayerChunkPosition);
		
		//update the oldPosition
		oldPosition = currentPlayerChunkPosition;
		// These are stored for the next frame's comparisons: oldPosition is read by
		// MarmoAndTexturesLOD, and oldviewDistance by UpgradeView.
		oldviewDistance = (int)terrainViewDistance;
	}

	void CalculateViewDistance(){
	
		if (!lockDistance) {
			if(numberOfFames % (viewDistanceFrameUpdate + 1) == 0){
			
				int maxTerrainViewDistancetemp = 20;
				Vector3 camPos = Camera.main.transform.position;
				Vector3 camForward = Camera.main.transform.forward;
			
				// Each axis estimates how many 16-unit chunks lie ahead before the map edge (320
				// on x and z, 105 on y), capped at 12 and then increased by 1. For example,
				// camPos.x 160 and forward.x 0.5 give 160/0.866/8 ≈ 23, which becomes 12 and then
				// 13. A zero component gives MaxValue, so that axis drops out of the minimum.
				int x = camForward.x == 0 ? int.MaxValue : (int)Mathf.Min((camForward.x > 0 ? 320f - camPos.x : -camPos.x) /0.866f/(camForward.x * 16f), maxViewDistance) + 1;
				int y = camForward.y == 0 ? int.MaxValue : (int)Mathf.Min((camForward.y > 0 ? 105f - camPos.y : -camPos.y) /0.866f/(camForward.y * 16f), maxViewDistance) + 1;
				int z = camForward.z == 0 ? int.MaxValue : (int)Mathf.Min((camForward.z > 0 ? 320f - camPos.z : -camPos.z) /0.866f/(camForward.z * 16f), maxViewDistance) + 1;
				maxTerrainViewDistancetemp = Mathf.Min(x,y,z);
				
				// The result is clamped into [7, 12], so the current distance can never exceed
				// what the view direction allows.
				int maxTerrainViewDistance = Mathf.Clamp (maxTerrainViewDistancetemp, minViewDistance, maxViewDistance);
				terrainViewDistance = Mathf.Clamp (terrainViewDistance, minViewDistance, maxTerrainViewDistance);
				int FPS = (int)(viewDistanceFrameUpdate / framesTime);

				// FPS is truncated to an int, so "above 29.8" means 30 or more. In between, the
				// distance is kept and the player's pose is stored to hold it.
				if ( FPS < 29 && terrainViewDistance > minViewDistance) {
					terrainViewDistance--;
				} else if (FPS >29.8f && terrainViewDistance < maxTerrainViewDistance) {
					terrainViewDistance++;
				} else {
					lockDistance = true;
					playerPosition = player.transform.position;
					playerRotation = player.transform.rotation;
				}
			
				// Runs after every branch, including a lock, so each sample starts from a fresh
				// count.
				framesTime = 0;
				numberOfFames = 1;
			}else{
				framesTime += Time.deltaTime;
				numberOfFames++;
			}
		} else if (player.transform.position != playerPosition || playerRotation != player.transform.rotation) {
			lockDistance = false;
		}
	}

	/// <summary>
	/// Activates chunks that enter the cube of radius viewDistance around the player and
	/// deactivates those that leave it. viewCunks mirrors which cells are shown. The box is
	/// half-open and clamped to the grid; for example, p.x 1 and radius 7 give x from 0 up to 9.
	/// </summary>
	void UpgradeView(int viewDistance, ChunkPosition playerPosition){

		if (oldviewDistance != viewDistance || oldPosition.x != playerPosition.x || oldPosition.y != playerPosition.y || oldPosition.z != playerPosition.z) {
			int minX = playerPosition.x - viewDistance < 0 ? 0 : playerPosition.x - viewDistance;
			int minY = playerPosition.y - viewDistance < 0 ? 0 : playerPosition.y - viewDistance;
			int minZ = playerPosition.z - viewDistance < 0 ? 0 : playerPosition.z - viewDistance;

			int maxX = playerPosition.x + (viewDistance + 1) > mapChunks.GetLength (0) ? mapChunks.GetLength (0) : playerPosition.x + (viewDistance + 1);
			int maxY = playerPosition.y + (viewDistance + 1) > mapChunks.GetLength (1)? mapChunks.GetLength (1) : playerPosition.y + (viewDistance + 1);
			int maxZ = playerPosition.z + (viewDistance + 1) > mapChunks.GetLength (2) ? mapChunks.GetLength (2) : playerPosition.z + (viewDistance + 1);

			//update new chunks that need to be updated
			for (int x = minX; x < maxX; x++) {
				for (int y = minY; y < maxY; y++) {
					for (int z = minZ; z < maxZ; z++) {

						// Cells in the previous box are already active.
						if (x >= minOldXview && x < maxOldXview&& y >= minOldYview && y < maxOldYview && z >= minOldZview && z < maxOldZview) {
							continue;
						}

						// The flag is set even for empty slots, so the grid keeps its state.
						viewCunks [x, y, z] = true;

						if (!mapChunks [x, y, z]) {
							continue;
						}
						mapChunks [x, y, z].SetActive (true);
					}
				}
			}

			//remove the new that have to be removed (just the outter ones)
			for (int x = minOldXview; x < maxOldXview; x++) {
				for (int y = minOldYview; y < maxOldYview; y++) {
					for (int z = minOldZview; z < maxOldZview; z++) {

						if (x >= minX && x < maxX && y >= minY && y < maxY && z >= minZ && z < maxZ) {
							continue;
						}

						viewCunks [x, y, z] = false;

						if (!mapChunks [x, y, z]) {
							continue;
						}
						mapChunks [x, y, z].SetActive (false);
					}
				}
			}

			// The stored box becomes the baseline for the next change.
			minOldXview = minX;
			minOldYview = minY;
			minOldZview = minZ;
			maxOldXview = maxX;
			maxOldYview = maxY;
			maxOldZview = maxZ;
		}			
	}

	/// <summary>
	/// Keeps chunks within 2 of the player at LOD0 and drops leavers to LOD1. For example, a player
	/// at (10,0,5) gives x 8–12, y 0–2 and z 3–7.
	/// </summary>
	void MarmoAndTexturesLOD(ChunkPosition playerPosition){
		//then update only if player has move
		if (firstTimeLOD || oldPosition.x != playerPosition.x || oldPosition.y != playerPosition.y || oldPosition.z != playerPosition.z) {
		
			//calculate new boundaries
			int minX = playerPosition.x - (marmosetViewDistance) < 0 ? 0 : playerPosition.x - (marmosetViewDistance);
			int minY = playerPosition.y - (marmosetViewDistance) < 0 ? 0 : playerPosition.y - (marmosetViewDistance);
			int minZ = playerPosition.z - (marmosetViewDistance) < 0 ? 0 : playerPosition.z - (marmosetViewDistance);
			
			int maxX = playerPosition.x + (marmosetViewDistance + 1) > mapChunks.GetLength (0)? mapChunks.GetLength (0) : playerPosition.x + (marmosetViewDistance + 1);
			int maxY = playerPosition.y + (marmosetViewDistance + 1) > mapChunks.GetLength (1)? mapChunks.GetLength (1) : playerPosition.y + (marmosetViewDistance + 1);
			int maxZ = playerPosition.z + (marmosetViewDistance + 1) > mapChunks.GetLength (2)? mapChunks.GetLength (2) : playerPosition.z + (marmosetViewDistance + 1);

			//update new chunks that need to be updated
			for (int x = minX; x < maxX; x++) {
				for (int y = minY; y < maxY; y++) {
					for (int z = minZ; z < maxZ; z++) {

						// These cells were already set to LOD0 on an earlier pass.
						if (x >= minOldX && x < maxOldX&& y >= minOldY && y < maxOldY && z >= minOldZ && z < maxOldZ) {
							continue;
						}

						Lods0 [x, y, z] = true;

						if (!mapChunks [x, y, z]) {
							continue;
						}
						mapChunks [x, y, z].GetComponent<ChunkRenderer> ().SetLOD0 ();
					}
				}
			}
			
			//remove the new that have to be removed (just the outter ones)
			for (int x = minOldX; x < maxOldX; x++) {
				for (int y = minOldY; y < maxOldY; y++) {
					for (int z = minOldZ; z < maxOldZ; z++) {
						
						// Cells still inside the new box keep LOD0.
						if (x >= minX && x < maxX && y >= minY && y < maxY && z >= minZ && z < maxZ) {
							continue;
						}
						
						Lods0 [x, y, z] = false;

						if (!mapChunks [x, y, z]) {
							continue;
						}
						mapChunks [x, y, z].GetComponent<ChunkRenderer> ().SetLOD1 ();
					}
				}
			}
			

			// Cleared only after both loops, so later passes run only when the chunk changes.
			firstTimeLOD = false;
			
			minOldX = minX;
			minOldY = minY;
			minOldZ = minZ;
			maxOldX = maxX;
			maxOldY = maxY;
			maxOldZ = maxZ;
		}
	}

}
