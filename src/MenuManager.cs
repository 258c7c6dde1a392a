/*
 * Loads an island map into memory across many frames, builds the per-column lighting and object
 * placement for it, and then switches to the "Game" scene. The static LoadNewMap and Load methods
 * only prepare state and raise the loadnew or loadold flag. The instance's Update then runs a
 * three-phase state machine (tick 0 imports chunks, tick 1 processes columns, tick 2 computes
 * sunlight) and advances one step per frame, with id as the step counter. Saves live as numbered
 * chunk files plus Prefs keys, and a "T" variant holds temporary copies.
 * ConvertTempTSlotsToTempSlots, Load and ClearTmpPrefs promote, discard or wipe those copies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	private void Start()
	{
		// Clears every loading flag, so LoadNewMap or Load must run after this component's Start;
		// a flag raised earlier would be wiped here.
		MenuManager.loadold = (MenuManager.loadnew = (MenuManager.loadingMap = false));
		// The inspector prefab array is copied into a static only once and only when non-empty, so
		// later instances of this component keep the first copy.
		if (MenuManager.musle == null && this._musle.Length > 0)
		{
			MenuManager.musle = new GameObject[this._musle.Length];
			for (int i = 0; i < this._musle.Length; i++)
			{
				MenuManager.musle[i] = this._musle[i];
			}
		}
		if (MenuManager.blockSetPrefab == null)
		{
			MenuManager.blockSetPrefab = this._blockSetPrefab;
		}
		// List is a reference type, so this field and LightComputerUtils.scatterList are the same
		// list; clearing or filling one affects the other.
		this.scatterList = LightComputerUtils.scatterList;
		Time.timeScale = 1f;
	}

	private void Update()
	{
		// New-map path: each frame does one step of the current phase and returns, which spreads
		// the work over frames instead of stalling a single frame.
		if (MenuManager.loadnew)
		{
			if (this.tick == 0)
			{
				// MapIdCount gives the last chunk index inclusive, so an entry of 49 imports
				// chunks 0..49 over 50 frames and moves to tick 1 on the 51st. An entry of -1
				// moves on at once, because 0 > -1.
				if (this.id > MenuManager.MapIdCount[GameManager.GetIslandID()])
				{
					MenuManager.loadingMap = true;
					this.map = Map.instance;
					// Keeps the built map alive across the Application.LoadLevel("Game") call at
					// the end of tick 2.
					UnityEngine.Object.DontDestroyOnLoad(this.map);
					this.id = 0;
					this.tick++;
				}
				else
				{
					// Builds the resource name from island id and chunk id; island 6, chunk 3
					// gives "Save/DefaultIsland6_3". The asset's text is Base64 and is decoded
					// into the chunk bytes.
					TextAsset textAsset = Resources.Load<TextAsset>(string.Concat(new object[]
					{
						"Save/DefaultIsland",
						GameManager.GetIslandID(),
						"_",
						this.id
					}));
					string text = textAsset.text;
					byte[] bytes = Convert.FromBase64String(text);
					text = null;
					// The chunk id goes to the importer with the bytes, so id must be incremented
					// only after a successful import.
					MapLoader.Import(bytes, this.id);
					Array.Clear(bytes, 0, bytes.Length);
					bytes = null;
					Resources.UnloadAsset(textAsset);
					this.id++;
				}
				return;
			}
			if (this.tick == 1)
			{
				if (this.id < 8)
				{
					// Each frame handles a batch of 50 columns, and 8 batches cover 400 columns
					// laid out 20 per row. Column c has origin x = (c % 20) * 16, z = (c / 20) *
					// 16; for example, c = 57 gives (272, 0, 32).
					for (int i = this.id * 50; i < (this.id + 1) * 50; i++)
					{
						MenuManager.TorchGlowLight_Musle_Voda_MapLight(this.map, new Vector3i(i % 20, 0, i / 20) * 16, BlockSet.instance.FindBlock("Water"), SunLightmap.instance);
					}
					this.id++;
				}
				else
				{
					// Empties the shared scatter list so tick 2 collects only this load's entries.
					this.scatterList.Clear();
					this.id = 0;
					this.tick++;
				}
				return;
			}
			if (this.tick == 2)
			{
				if (this.id < 8)
				{
					for (int j = this.id * 50; j < (this.id + 1) * 50; j++)
					{
						// Collects points into scatterList for every column first; the scatter
						// pass below must wait until all 400 columns have contributed.
						MapLightComputer.ComputeSunLightLite2(SunLightmap.instance, this.map, new Vector3i(j % 20, 0, j / 20) * 16, this.scatterList);
					}
					this.id++;
				}
				else
				{
					LightComputerUtils.ScatterLight(this.map, SunLightmap.instance, this.scatterList);
					// A new map gets both RuntimeBuilder and HiddenCube, whereas the saved-map
					// path below adds only RuntimeBuilder.
					this.map.gameObject.AddComponent<RuntimeBuilder>();
					this.map.gameObject.AddComponent<HiddenCube>();
					// Both flags drop before the scene switch, so Update stops driving this state
					// machine.
					MenuManager.loadnew = false;
					MenuManager.print("Load DONE");
					MenuManager.loadingMap = false;
					if (Ceto.Ocean.Instance != null)
					{
						Ceto.Ocean.Instance.level = 20.7f;
					}
					Application.LoadLevel("Game");
					PS4Video.end = false;
				}
			}
		}
		else if (MenuManager.loadold)
		{
			if (this.tick == 0)
			{
				// The source is chosen once, at the first step (id 0). load_type is 0 when every
				// temporary "T" chunk file exists, 1 when every regular chunk file exists, and 2
				// (built-in defaults) otherwise.
				if (this.id == 0)
				{
					this.load_type = -1;
					// The Prefs value under this key is the last chunk index; a value of -1 counts
					// as no save, and one missing file in 0..load_count rejects the whole set.
					if (Prefs.HasKey("Save" + ((!GameManager.survival) ? "Creative" : "Survival") + "IdSlotT" + GameManager.slot))
					{
						this.load_count = Prefs.GetInt("Save" + ((!GameManager.survival) ? "Creative" : "Survival") + "IdSlotT" + GameManager.slot, -1);
						bool tempFilesFound = this.load_count > -1;
						for (int k = 0; k <= this.load_count; k++)
						{
							// The path is persistentDataPath/<playerID>_CL_S_T<slot>_<k>.sf for
							// survival or ..._C_T... for creative; slot "11" and k = 3 give
							// "<playerID>_CL_S_T11_3.sf".
							if (!File.Exists(string.Concat(new object[]
							{
								Application.persistentDataPath,
								"/",
								GameManager.playerID,
								"_CL_",
								(!GameManager.survival) ? "C_T" : "S_T",
								GameManager.slot,
								"_",
								k,
								".sf"
							})))
							{
								Debug.Log("\n\n\nSAVE FILE CL_" + ((!GameManager.survival) ? "C_T" : "S_T") + GameManager.slot + "_" + k + ".sf NOT FOUND !\n\n\n");
								tempFilesFound = false;
								break;
							}
						}
						if (tempFilesFound)
						{
							this.load_type = 0;
						}
					}
					// The regular files are checked only when the temporary set was absent or
					// incomplete, so a complete temporary set takes priority.
					if (this.load_type == -1)
					{
						if (Prefs.HasKey("Save" + ((!GameManager.survival) ? "Creative" : "Survival") + "IdSlot" + GameManager.slot))
						{
							this.load_count = Prefs.GetInt("Save" + ((!GameManager.survival) ? "Creative" : "Survival") + "IdSlot" + GameManager.slot, -1);
							bool filesFound = this.load_count > -1;
							for (int l = 0; l <= this.load_count; l++)
							{
								if (!File.Exists(string.Concat(new object[]
								{
									Application.persistentDataPath,
									"/",
									GameManager.playerID,
									"_CL_",
									(!GameManager.survival) ? "C_" : "S_",
									GameManager.slot,
									"_",
									l,
									".sf"
								})))
								{
									Debug.Log("\n\n\nSAVE FILE CL_" + ((!GameManager.survival) ? "C_" : "S_") + GameManager.slot + "_" + l + ".sf NOT FOUND !\n\n\n");
									filesFound = false;
									break;
								}
							}
							if (filesFound)
							{
								this.load_type = 1;
							}
						}
					}
					// With no usable save, the loader falls back to the island's built-in chunk
					// count from MapIdCount.
					if (this.load_type == -1)
					{
						this.load_type = 2;
						this.load_count = MenuManager.MapIdCount[GameManager.GetIslandID()];
					}
				}
				// id runs from 0 to load_count inclusive, one chunk per frame.
				if (this.id <= this.load_count)
				{
					byte[] chunkData = null;
					if (this.load_type == 0)
					{
						chunkData = File.ReadAllBytes(string.Concat(new object[]
						{
							Application.persistentDataPath,
							"/",
							GameManager.playerID,
							"_CL_",
							(!GameManager.survival) ? "C_T" : "S_T",
							GameManager.slot,
							"_",
							this.id,
							".sf"
						}));
					}
					else if (this.load_type == 1)
					{
						chunkData = File.ReadAllBytes(string.Concat(new object[]
						{
							Application.persistentDataPath,
							"/",
							GameManager.playerID,
							"_CL_",
							(!GameManager.survival) ? "C_" : "S_",
							GameManager.slot,
							"_",
							this.id,
							".sf"
						}));
					}
					else if (GameManager.survival)
					{
						TextAsset defaultChunk = Resources.Load<TextAsset>(string.Concat(new object[]
						{
							"Save/DefaultIsland",
							GameManager.GetIslandID(),
							"_",
							this.id
						}));
						string base64 = defaultChunk.text;
						chunkData = Convert.FromBase64String(base64);
						base64 = null;
						Resources.UnloadAsset(defaultChunk);
					}
					else
					{
						// Creative with no save advances id without importing, so no chunk data is
						// loaded for that id.
						this.id++;
					}
					// chunkData is non-null only when bytes were read, so the import and the id
					// increment happen together.
					if (chunkData != null)
					{
						MapLoader.Import(chunkData, this.id);
						Array.Clear(chunkData, 0, chunkData.Length);
						chunkData = null;
						this.id++;
					}
				}
				else
				{
					// Runs once every chunk is imported: the map is captured and kept across the
					// scene load, and the column phase starts at batch 0.
					MenuManager.loadingMap = true;
					this.map = Map.instance;
					UnityEngine.Object.DontDestroyOnLoad(this.map);
					this.tick++;
					this.id = 0;
				}
				return;
			}
			if (this.tick == 1)
			{
				if (this.id < 8)
				{
					for (int m = this.id * 50; m < (this.id + 1) * 50; m++)
					{
						MenuManager.TorchGlowLight_Musle_Voda_MapLight(this.map, new Vector3i(m % 20, 0, m / 20) * 16, BlockSet.instance.FindBlock("Water"), SunLightmap.instance);
					}
					this.id++;
				}
				else
				{
					this.scatterList.Clear();
					this.tick++;
					this.id = 0;
				}
				return;
			}
			if (this.tick == 2)
			{
				if (this.id < 8)
				{
					for (int n = this.id * 50; n < (this.id + 1) * 50; n++)
					{
						MapLightComputer.ComputeSunLightLite2(SunLightmap.instance, this.map, new Vector3i(n % 20, 0, n / 20) * 16, this.scatterList);
					}
					this.id++;
				}
				else
				{
					LightComputerUtils.ScatterLight(this.map, SunLightmap.instance, this.scatterList);
					this.map.gameObject.AddComponent<RuntimeBuilder>();
					MenuManager.loadold = false;
					MenuManager.print("Load DONE");
					// In multiplayer mode 1, a creative load switches to survival and maps
					// DeathMatch.mapId to slot "11" + (mapId - 1) and island (11, mapId - 1);
					// mapId 3 gives slot "112" and island (11, 2).
					if (GameManager.mpl && GameManager.mpmode == 1 && !GameManager.survival)
					{
						GameManager.survival = true;
						GameManager.slot = "11" + (DeathMatch.mapId - 1);
						GameManager.islandPos = new Vector2i(11, DeathMatch.mapId - 1);
					}
					// This test follows the switch above, so the multiplayer case never reads
					// flatTerrain. Otherwise the stored per-slot value wins, and
					// GeneratePngMap.IsFlatTerrain(map) serves only as the default.
					if (!GameManager.survival)
					{
						GameState.flatTerrain = Prefs.GetInt("flatTerrain" + GameManager.slot, GeneratePngMap.IsFlatTerrain(this.map));
					}
					MenuManager.loadingMap = false;
					if (Ceto.Ocean.Instance != null)
					{
						Ceto.Ocean.Instance.level = 20.7f;
					}
					Application.LoadLevel("Game");
					PS4Video.end = false;
				}
			}
		}
	}

	/// <summary>
	/// Starts a fresh map on island (5, 5) in slot "55": it resets the shared object lists and
	/// statics and clears saved data. It then creates a persistent BlockSet and raises loadnew for
	/// Update to pick up.
	/// </summary>
	public static void LoadNewMap()
	{
		if (CheckDistanceManager.goGroup == null)
		{
			CheckDistanceManager.goGroup = new List<GameObject>();
		}
		else
		{
			CheckDistanceManager.goGroup.Clear();
		}
		if (SmallCubeCollision.idgroup == null)
		{
			SmallCubeCollision.idgroup = new List<int>();
		}
		else
		{
			SmallCubeCollision.idgroup.Clear();
		}
		GameManager.slot = "55";
		GameManager.islandPos = new Vector2i(5, 5);
		Prefs.SetInt("CheaterTest", 0);
		// ClearTmpPrefs deletes saved chunk files and Prefs for every sector, so starting a new
		// map discards existing save data. The S_ or C_ file prefix follows GameManager.survival
		// at this moment.
		MenuManager.ClearStaticsMapCompass();
		MenuManager.ClearTmpPrefs();
		BlockSet blockSet = UnityEngine.Object.Instantiate<BlockSet>(MenuManager.blockSetPrefab);
		blockSet.name = "BlockSet";
		UnityEngine.Object.DontDestroyOnLoad(blockSet);
		MenuManager.loadnew = true;
	}

	/// <summary>
	/// Promotes temporary "T" save data to regular save data for every sector (i, j) of
	/// GameManager.sector, with the slot string formed as i then j (i = 1, j = 2 gives "12").
	/// </summary>
	public static void ConvertTempTSlotsToTempSlots()
	{
		for (int i = 0; i < GameManager.sector.GetLength(0); i++)
		{
			for (int j = 0; j < GameManager.sector.GetLength(1); j++)
			{
				for (int k = 0; k < MenuManager.keys.Length; k++)
				{
					// Key index 0 handles the chunk files instead of a Prefs key. It runs before
					// index 1 ("SaveSurvivalIdSlot") in the same sector, so it reads
					// "SaveSurvivalIdSlotT<slot>" before AddTempSlot copies and deletes that key.
					if (k == 0)
					{
						if (Prefs.HasKey("SaveSurvivalIdSlotT" + i + j))
						{
							int lastId = Prefs.GetInt("SaveSurvivalIdSlotT" + i + j, 0);
							for (int l = 0; l <= lastId; l++)
							{
								if (File.Exists(string.Concat(new object[]
								{
									Application.persistentDataPath,
									"/",
									GameManager.playerID,
									"_CL_S_T",
									i,
									j,
									"_",
									l,
									".sf"
								})))
								{
									// File.Move throws when the destination exists, so any regular
									// file is deleted first, and the temporary file then replaces
									// it.
									if (File.Exists(string.Concat(new object[]
									{
										Application.persistentDataPath,
										"/",
										GameManager.playerID,
										"_CL_S_",
										i,
										j,
										"_",
										l,
										".sf"
									})))
									{
										File.Delete(string.Concat(new object[]
										{
											Application.persistentDataPath,
											"/",
											GameManager.playerID,
											"_CL_S_",
											i,
											j,
											"_",
											l,
											".sf"
										}));
									}
									File.Move(string.Concat(new object[]
									{
										Application.persistentDataPath,
										"/",
										GameManager.playerID,
										"_CL_S_T",
										i,
										j,
										"_",
										l,
										".sf"
									}), string.Concat(new object[]
									{
										Application.persistentDataPath,
										"/",
										GameManager.playerID,
										"_CL_S_",
										i,
										j,
										"_",
										l,
										".sf"
									}));
								}
							}
						}
					}
					else
					{
						// keysTypes[k] selects int, float or string storage for keys[k], so both
						// arrays must stay the same length and aligned by index.
						MenuManager.AddTempSlot(MenuManager.keys[k], string.Empty, MenuManager.keysTypes[k], i.ToString() + j.ToString());
					}
				}
			}
		}
		// The first two keys1 entries are stored per trader: index 0 as a string and index 1 as an
		// int. The "T" value is copied over the regular one, and the "T" key is left in place.
		for (int m = 0; m < 2; m++)
		{
			for (int n = 0; n < Trader.pocetTraderov; n++)
			{
				if (Prefs.HasKey(MenuManager.keys1[m] + "T" + n))
				{
					if (m == 0)
					{
						Prefs.SetString(MenuManager.keys1[m] + n, Prefs.GetString(MenuManager.keys1[m] + "T" + n));
					}
					else
					{
						Prefs.SetInt(MenuManager.keys1[m] + n, Prefs.GetInt(MenuManager.keys1[m] + "T" + n));
					}
				}
			}
		}
	}

	/// <summary>
	/// Copies key + "T" + slot + keysub into key + slot + keysub with the type given (0 int, 1
	/// float, otherwise string) and then deletes the "T" key; "DaySlotT12" becomes "DaySlot12". A
	/// missing "T" key leaves everything untouched.
	/// </summary>
	private static void AddTempSlot(string key, string keysub, int type, string slot)
	{
		if (Prefs.HasKey(key + "T" + slot + keysub))
		{
			if (type == 0)
			{
				Prefs.SetInt(key + slot + keysub, Prefs.GetInt(key + "T" + slot + keysub, 0));
			}
			else if (type == 1)
			{
				Prefs.SetFloat(key + slot + keysub, Prefs.GetFloat(key + "T" + slot + keysub, 0f));
			}
			else
			{
				Prefs.SetString(key + slot + keysub, Prefs.GetString(key + "T" + slot + keysub, string.Empty));
			}
			Prefs.DeleteKey(key + "T" + slot + keysub);
		}
	}

	/// <summary>
	/// Prepares loading a saved slot: any mode other than "Survival" means creative. It then
	/// resolves the island position, creates a persistent BlockSet and raises loadold.
	/// </summary>
	public static void Load(string slot, string mode)
	{
		if (CheckDistanceManager.goGroup == null)
		{
			CheckDistanceManager.goGroup = new List<GameObject>();
		}
		else
		{
			CheckDistanceManager.goGroup.Clear();
		}
		if (SmallCubeCollision.idgroup == null)
		{
			SmallCubeCollision.idgroup = new List<int>();
		}
		else
		{
			SmallCubeCollision.idgroup.Clear();
		}
		GameManager.survival = (mode == "Survival");
		GameManager.slot = slot;
		UnityEngine.Debug.Log("-------------Load slot " + GameManager.slot);
		if (!GameManager.mpl && GameManager.survival)
		{
			// In single-player survival, slot "1" discards all temporary data first: the "T" chunk
			// files and "T" Prefs keys of every sector, plus the per-trader "T" keys.
			if (GameManager.slot == "1")
			{
				for (int i = 0; i < MenuManager.keys.Length; i++)
				{
					for (int j = 0; j < GameManager.sector.GetLength(0); j++)
					{
						for (int k = 0; k < GameManager.sector.GetLength(1); k++)
						{
							if (i == 0)
							{
								// With no stored last id this defaults to 0, so chunk file 0 is
								// still checked and deleted when present.
								int lastId = Prefs.GetInt("SaveSurvivalIdSlotT" + j + k, 0);
								for (int l = 0; l <= lastId; l++)
								{
									if (File.Exists(string.Concat(new object[]
									{
										Application.persistentDataPath,
										"/",
										GameManager.playerID,
										"_CL_",
										(!GameManager.survival) ? "C_T" : "S_T",
										j,
										k,
										"_",
										l,
										".sf"
									})))
									{
										File.Delete(string.Concat(new object[]
										{
											Application.persistentDataPath,
											"/",
											GameManager.playerID,
											"_CL_",
											(!GameManager.survival) ? "C_T" : "S_T",
											j,
											k,
											"_",
											l,
											".sf"
										}));
									}
								}
							}
							else
							{
								Prefs.DeleteKey(MenuManager.keys[i] + "T" + j + k);
							}
						}
					}
				}
				MenuManager.ClearStaticsMapCompass();
				for (int m = 0; m < 2; m++)
				{
					for (int n = 0; n < Trader.pocetTraderov; n++)
					{
						if (Prefs.HasKey(MenuManager.keys1[m] + "T" + n))
						{
							Prefs.DeleteKey(MenuManager.keys1[m] + "T" + n);
						}
					}
				}
			}
			// The temporary island coordinate wins over the regular one, and 5 is the default for
			// each axis; with neither key present the island is (5, 5).
			GameManager.islandPos = new Vector2i(Prefs.GetInt("IslandSlotxT" + GameManager.slot, Prefs.GetInt("IslandSlotx" + GameManager.slot, 5)), Prefs.GetInt("IslandSlotyT" + GameManager.slot, Prefs.GetInt("IslandSloty" + GameManager.slot, 5)));
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"IslandPos ",
				GameManager.islandPos,
				"    Island ID ",
				GameManager.GetIslandID()
			}));
		}
		BlockSet blockSet = UnityEngine.Object.Instantiate<BlockSet>(MenuManager.blockSetPrefab);
		blockSet.name = "BlockSet";
		UnityEngine.Object.DontDestroyOnLoad(blockSet);
		MenuManager.loadold = true;
	}

	private static void ClearStaticsMapCompass()
	{
		Mapa.on = 0;
		Mapa.sepia = (Mapa.world = false);
		Builder.compassOn = false;
	}

	/// <summary>
	/// Processes one 16x16 column block at origin vec. For each column it writes a water-mask pixel
	/// and places objects for GameObjectBlocks in single-player survival. It then casts the
	/// column's sunlight ray and finally uploads the mask texture.
	/// </summary>
	private static void TorchGlowLight_Musle_Voda_MapLight(Map map, Vector3i vec, Block water, SunLightmap lightmap)
	{
		GlowLightmap glowLightmap = GlowLightmap.instance;
		if (MapBuilder.textureOfWater == null)
		{
			MapBuilder.textureOfWater = MapBuilder.CreateWaterTexture();
		}
		// Pixels are read fresh on every call and written back at the end, so each of the 400
		// calls per load keeps the previous calls' results.
		Color[] pixels = MapBuilder.textureOfWater.GetPixels();
		for (int i = vec.x; i < vec.x + 16; i++)
		{
			for (int j = vec.z; j < vec.z + 16; j++)
			{
				// A fluid or water block at y = 20 makes the pixel transparent black, and any
				// other block makes it opaque white. The index i + j * Map.size assumes a texture
				// row width of Map.size.
				DataBlock surfaceBlock = map.GetBlock(new Vector3i(i, 20, j));
				if (surfaceBlock.IsFluid() || surfaceBlock.water)
				{
					pixels[i + j * Map.size] = new Color(0f, 0f, 0f, 0f);
				}
				else
				{
					pixels[i + j * Map.size] = new Color(1f, 1f, 1f, 1f);
				}
				// Every cell from y = 0 up to the column's highest block is visited, so cost grows
				// with terrain height.
				int maxY = map.GetMaxY(i, j);
				for (int k = 0; k <= maxY; k++)
				{
					Vector3i blockPos = new Vector3i(i, k, j);
					DataBlock dataBlock = map.GetBlock(blockPos);
					// Objects are placed only for single-player survival; creative and multiplayer
					// loads skip placement and lighting registration here.
					if (GameManager.survival)
					{
						if (!GameManager.mpl)
						{
							if (!dataBlock.IsEmpty() && dataBlock.block && dataBlock.block is GameObjectBlock)
							{
								int prefabIndex = -1;
								if (dataBlock.block.blockID == 205)
								{
									prefabIndex = 0;
								}
								else if (dataBlock.block.blockID == 206)
								{
									prefabIndex = 1;
								}
								else if (dataBlock.block.blockID == 125)
								{
									prefabIndex = 2;
								}
								else if (dataBlock.block.blockID == 126)
								{
									prefabIndex = 3;
								}
								else if (dataBlock.block.blockID == 127)
								{
									prefabIndex = 4;
								}
								else if (dataBlock.block.blockID == 128)
								{
									prefabIndex = 5;
								}
								else if (dataBlock.block.blockID == 129)
								{
									prefabIndex = 6;
								}
								else if (dataBlock.block.blockID == 130)
								{
									prefabIndex = 7;
								}
								else if (dataBlock.block.blockID == 207)
								{
									prefabIndex = 8;
								}
								else if (dataBlock.block.blockID == 215)
								{
									prefabIndex = 9;
								}
								else if (dataBlock.block.blockID == 224)
								{
									prefabIndex = 10;
								}
								else if (dataBlock.block.blockID == 228)
								{
									prefabIndex = 11;
								}
								else if (dataBlock.block.blockID == 227)
								{
									prefabIndex = 12;
								}
								else if (dataBlock.block.blockID == 226)
								{
									prefabIndex = 13;
								}
								else if (dataBlock.block.blockID == 225)
								{
									prefabIndex = 14;
								}
								else if (dataBlock.block.blockID == 223)
								{
									prefabIndex = 15;
								}
								else if (dataBlock.block.blockID == 222)
								{
									prefabIndex = 16;
								}
								else if (dataBlock.block.blockID == 221)
								{
									prefabIndex = 17;
								}
								else if (dataBlock.block.blockID == 270)
								{
									prefabIndex = 18;
								}
								else if (dataBlock.block.blockID == 284)
								{
									prefabIndex = 19;
								}
								else if (dataBlock.block.blockID == 277)
								{
									prefabIndex = 20;
								}
								else if (dataBlock.block.blockID == 271)
								{
									prefabIndex = 21;
								}
								else if (dataBlock.block.blockID == 285)
								{
									prefabIndex = 22;
								}
								else if (dataBlock.block.blockID == 278)
								{
									prefabIndex = 23;
								}
								else if (dataBlock.block.blockID == 272)
								{
									prefabIndex = 24;
								}
								else if (dataBlock.block.blockID == 286)
								{
									prefabIndex = 25;
								}
								else if (dataBlock.block.blockID == 279)
								{
									prefabIndex = 26;
								}
								else if (dataBlock.block.blockID == 273)
								{
									prefabIndex = 27;
								}
								else if (dataBlock.block.blockID == 287)
								{
									prefabIndex = 28;
								}
								else if (dataBlock.block.blockID == 280)
								{
									prefabIndex = 29;
								}
								else if (dataBlock.block.blockID == 274)
								{
									prefabIndex = 30;
								}
								else if (dataBlock.block.blockID == 288)
								{
									prefabIndex = 31;
								}
								else if (dataBlock.block.blockID == 281)
								{
									prefabIndex = 32;
								}
								else if (dataBlock.block.blockID == 275)
								{
									prefabIndex = 33;
								}
								else if (dataBlock.block.blockID == 289)
								{
									prefabIndex = 34;
								}
								else if (dataBlock.block.blockID == 282)
								{
									prefabIndex = 35;
								}
								else if (dataBlock.block.blockID == 276)
								{
									prefabIndex = 36;
								}
								else if (dataBlock.block.blockID == 290)
								{
									prefabIndex = 37;
								}
								else if (dataBlock.block.blockID == 283)
								{
									prefabIndex = 38;
								}
								else if (dataBlock.block.blockID == 323)
								{
									prefabIndex = 46;
								}
								else if (dataBlock.block.blockID == 324)
								{
									prefabIndex = 47;
								}
								else if (dataBlock.block.blockID == 362)
								{
									prefabIndex = 48;
								}
								else if (dataBlock.block.blockID == 374)
								{
									prefabIndex = 49;
								}
								else if (dataBlock.block.blockID == 373)
								{
									prefabIndex = 50;
								}
								else if (dataBlock.block.blockID == 63)
								{
									prefabIndex = 51;
								}
								else if (dataBlock.block.blockID == 15)
								{
									prefabIndex = 52;
								}
								else if (dataBlock.block.blockID == 59)
								{
									prefabIndex = 53;
								}
								else if (dataBlock.block.blockID == 423)
								{
									prefabIndex = 54;
								}
								else if (dataBlock.block.blockID == 211)
								{
									prefabIndex = 55;
								}
								else if (dataBlock.block.blockID == 425)
								{
									prefabIndex = 56;
								}
								else if (dataBlock.block.blockID == 424)
								{
									prefabIndex = 57;
								}
								else if (dataBlock.block.blockID == 441)
								{
									prefabIndex = 58;
								}
								else if (dataBlock.block.blockID == 442)
								{
									prefabIndex = 59;
								}
								else if (dataBlock.block.blockID == 443)
								{
									prefabIndex = 60;
								}
								else if (dataBlock.block.blockID == 444)
								{
									prefabIndex = 61;
								}
								else if (dataBlock.block.blockID == 445)
								{
									prefabIndex = 62;
								}
								else if (dataBlock.block.blockID == 446)
								{
									prefabIndex = 63;
								}
								else if (dataBlock.block.blockID == 447)
								{
									prefabIndex = 64;
								}
								else if (dataBlock.block.blockID == 448)
								{
									prefabIndex = 65;
								}
								else if (dataBlock.block.blockID == 449)
								{
									prefabIndex = 66;
								}
								else if (dataBlock.block.blockID == 450)
								{
									prefabIndex = 67;
								}
								else if (dataBlock.block.blockID == 451)
								{
									prefabIndex = 68;
								}
								else if (dataBlock.block.blockID == 452)
								{
									prefabIndex = 69;
								}
								else if (dataBlock.block.blockID == 453)
								{
									prefabIndex = 70;
								}
								else if (dataBlock.block.blockID == 454)
								{
									prefabIndex = 71;
								}
								else if (dataBlock.block.blockID == 455)
								{
									prefabIndex = 72;
								}
								else if (dataBlock.block.blockID == 456)
								{
									prefabIndex = 73;
								}
								else if (dataBlock.block.blockID == 457)
								{
									prefabIndex = 74;
								}
								else if (dataBlock.block.blockID == 458)
								{
									prefabIndex = 75;
								}
								else if (dataBlock.block.blockID == 459)
								{
									prefabIndex = 76;
								}
								else if (dataBlock.block.blockID == 460)
								{
									prefabIndex = 77;
								}
								else if (dataBlock.block.blockID == 461)
								{
									prefabIndex = 78;
								}
								else if (dataBlock.block.blockID == 462)
								{
									prefabIndex = 79;
								}
								else if (dataBlock.block.blockID == 463)
								{
									prefabIndex = 80;
								}
								else if (dataBlock.block.blockID == 464)
								{
									prefabIndex = 81;
								}
								else if (dataBlock.block.blockID == 465)
								{
									prefabIndex = 82;
								}
								else if (dataBlock.block.blockID == 490)
								{
									prefabIndex = 83;
								}
								else if (dataBlock.block.blockID == 491)
								{
									prefabIndex = 84;
								}
								else if (dataBlock.block.blockID == 492)
								{
									prefabIndex = 85;
								}
								else if (dataBlock.block.blockID == 493)
								{
									prefabIndex = 86;
								}
								else if (dataBlock.block.blockID == 494)
								{
									prefabIndex = 87;
								}
								else if (dataBlock.block.blockID == 495)
								{
									prefabIndex = 88;
								}
								else if (dataBlock.block.blockID == 496)
								{
									prefabIndex = 89;
								}
								else if (dataBlock.block.blockID == 497)
								{
									prefabIndex = 90;
								}
								else if (dataBlock.block.blockID == 501)
								{
									prefabIndex = 91;
								}
								else if (dataBlock.block.blockID == 502)
								{
									prefabIndex = 92;
								}
								else if (dataBlock.block.blockID == 503)
								{
									prefabIndex = 93;
								}
								else if (dataBlock.block.blockID == 504)
								{
									prefabIndex = 94;
								}
								else if (dataBlock.block.blockID == 505)
								{
									prefabIndex = 95;
								}
								else if (dataBlock.block.blockID == 506)
								{
									prefabIndex = 96;
								}
								else if (dataBlock.block.blockID == 507)
								{
									prefabIndex = 97;
								}
								else if (dataBlock.block.blockID == 508)
								{
									prefabIndex = 98;
								}
								else if (dataBlock.block.blockID == 509)
								{
									prefabIndex = 99;
								}
								else
								{
									// An unmapped GameObjectBlock id places no object; the rest of
									// the chunk is still processed.
									prefabIndex = -1;
								}
								// Index 46 and 47 always face forward; indices 0..8 get a random
								// yaw, and all others face the block's stored direction.
								if (prefabIndex > -1)
								{
									Quaternion rotation = Quaternion.LookRotation(MenuManager.ToVector((prefabIndex == 46 || prefabIndex == 47) ? BlockDirection.FORWARD : dataBlock.direction));
									// The object is placed at the block's center (position + 0.5
									// on each axis) and taken from the static musle array, which
									// must hold entries up to index 99.
									GameObject placedObject = UnityEngine.Object.Instantiate<GameObject>(MenuManager.musle[prefabIndex], blockPos + Vector3.one / 2f, (prefabIndex <= 8) ? Quaternion.Euler(new Vector3(0f, UnityEngine.Random.Range(0f, 360f), 0f)) : rotation);
									// The name encodes the block name and position, such as
									// "<name>#12#20#7".
									placedObject.transform.name = string.Concat(new object[]
									{
										dataBlock.block.name,
										"#",
										blockPos.x,
										"#",
										blockPos.y,
										"#",
										blockPos.z
									});
									placedObject.transform.parent = Map.instance.transform;
									// These prefab indices also register their block as a
									// glow-light source.
									if (prefabIndex == 51 || prefabIndex == 52 || prefabIndex == 65 || prefabIndex == 67 || prefabIndex == 99)
									{
										GlowLightComputer.AddBlock(glowLightmap, map, blockPos);
									}
									if (prefabIndex == 53 || prefabIndex == 54)
									{
										float hp = dataBlock.block.hp;
										byte data = dataBlock.data;
										// The crack stage works out to (int)(pukTex * (15 - data)
										// / 15 + 0.2), capped at pukTex - 1, because hp cancels
										// out. With pukTex = 5: data 3 gives 4.2, so stage 4; data
										// 15 gives 0.2, so stage 0. Zero data skips the call.
										if (data > 0)
										{
											placedObject.GetComponentInChildren<FurnanceControl>().SetFurnanceCracks(Mathf.Min(Builder.pukTex - 1, (int)((hp - (float)data / (15f / hp)) / (hp / (float)Builder.pukTex) + 0.2f)));
										}
									}
								}
							}
						}
					}
				}
				// The sun ray for a column is computed after its objects and blocks are handled,
				// once per (i, j).
				SunLightComputer.ComputeRayAtPosition(lightmap, map, i, j);
			}
		}
		MapBuilder.textureOfWater.SetPixels(pixels);
		// Apply(true, false) regenerates mipmaps and keeps the texture readable, which the next
		// call's GetPixels needs.
		MapBuilder.textureOfWater.Apply(true, false);
	}

	/// <summary>
	/// Maps only the four horizontal directions; any other direction gives Vector3.zero.
	/// </summary>
	private static Vector3 ToVector(BlockDirection dir)
	{
		if (dir == BlockDirection.LEFT)
		{
			return Vector3.left;
		}
		if (dir == BlockDirection.RIGHT)
		{
			return Vector3.right;
		}
		if (dir == BlockDirection.BACKWARD)
		{
			return Vector3.back;
		}
		if (dir == BlockDirection.FORWARD)
		{
			return Vector3.forward;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Scans every column in row order and tries a coconut tree on each with a 1 in 1500 chance
	/// (Random.Range(0, 1500) yields 0..1499). It places at most three trees, each one above a sand
	/// top block.
	/// </summary>
	public static void GenerateTrees(Map map, Block sand)
	{
		VoxelTree voxelTree = Resources.Load<VoxelTree>("Trees/Coconut Tree");
		int treeCount = 0;
		for (int i = 0; i < Map.size; i++)
		{
			for (int j = 0; j < Map.size; j++)
			{
				if (UnityEngine.Random.Range(0, 1500) == 0)
				{
					int maxY = map.GetMaxY(i, j);
					Vector3i position = new Vector3i(i, maxY, j);
					// Three trees are the cap, and columns earlier in the scan get the first
					// chance. On a 320-wide map about 68 columns pass the random test on average,
					// so most of them are rejected by the cap or the sand check.
					if (map.GetBlock(position).block == sand && treeCount < 3)
					{
						MenuManager.print("new palm tree " + i + " * " + j);
						treeCount++;
						voxelTree.Generate(map, position + Vector3i.up);
					}
				}
			}
		}
		voxelTree = null;
	}

	/// <summary>
	/// Wipes saved survival data for every sector and for slot "1": the chunk files, regular and
	/// "T" Prefs keys and trader keys. The wipe ends with a call to SaveWiiU.Save().
	/// </summary>
	public static void ClearTmpPrefs()
	{
		for (int i = 0; i < MenuManager.keys.Length; i++)
		{
			for (int j = 0; j < GameManager.sector.GetLength(0); j++)
			{
				for (int k = 0; k < GameManager.sector.GetLength(1); k++)
				{
					if (i == 0)
					{
						// When no last id is stored, the island's chunk count from MapIdCount,
						// indexed by the sector's value, is used. An entry of -1 makes the loop
						// run zero times.
						int lastId = Prefs.GetInt("SaveSurvivalIdSlot" + j + k, MenuManager.MapIdCount[GameManager.sector[j, k]]);
						for (int l = 0; l <= lastId; l++)
						{
							if (File.Exists(string.Concat(new object[]
							{
								Application.persistentDataPath,
								"/",
								GameManager.playerID,
								"_CL_",
								(!GameManager.survival) ? "C_" : "S_",
								j,
								k,
								"_",
								l,
								".sf"
							})))
							{
								File.Delete(string.Concat(new object[]
								{
									Application.persistentDataPath,
									"/",
									GameManager.playerID,
									"_CL_",
									(!GameManager.survival) ? "C_" : "S_",
									j,
									k,
									"_",
									l,
									".sf"
								}));
							}
						}
						lastId = Prefs.GetInt("SaveSurvivalIdSlotT" + j + k, MenuManager.MapIdCount[GameManager.sector[j, k]]);
						for (int m = 0; m <= lastId; m++)
						{
							if (File.Exists(string.Concat(new object[]
							{
								Application.persistentDataPath,
								"/",
								GameManager.playerID,
								"_CL_",
								(!GameManager.survival) ? "C_T" : "S_T",
								j,
								k,
								"_",
								m,
								".sf"
							})))
							{
								File.Delete(string.Concat(new object[]
								{
									Application.persistentDataPath,
									"/",
									GameManager.playerID,
									"_CL_",
									(!GameManager.survival) ? "C_T" : "S_T",
									j,
									k,
									"_",
									m,
									".sf"
								}));
							}
						}
					}
					else
					{
						Prefs.DeleteKey(MenuManager.keys[i] + j + k);
						Prefs.DeleteKey(MenuManager.keys[i] + "T" + j + k);
					}
				}
			}
			// This runs once per key index inside the outer loop. Index 0 deletes slot "1" chunk
			// files ("<playerID>_CL_S_1_<n>.sf"), and other indices delete keys[i] + "1".
			if (i == 0)
			{
				int lastSlotId = Prefs.GetInt("SaveSurvivalIdSlot1", 0);
				for (int n = 0; n <= lastSlotId; n++)
				{
					if (File.Exists(string.Concat(new object[]
					{
						Application.persistentDataPath,
						"/",
						GameManager.playerID,
						"_CL_S_1_",
						n,
						".sf"
					})))
					{
						File.Delete(string.Concat(new object[]
						{
							Application.persistentDataPath,
							"/",
							GameManager.playerID,
							"_CL_S_1_",
							n,
							".sf"
						}));
					}
				}
			}
			else
			{
				Prefs.DeleteKey(MenuManager.keys[i] + "1");
			}
		}
		// The first two keys1 entries are per-trader keys and are removed in both regular and "T"
		// form; the remaining entries are single keys.
		for (int keyIndex = 0; keyIndex < MenuManager.keys1.Length; keyIndex++)
		{
			if (keyIndex < 2)
			{
				for (int traderIndex = 0; traderIndex < Trader.pocetTraderov; traderIndex++)
				{
					if (Prefs.HasKey(MenuManager.keys1[keyIndex] + traderIndex))
					{
						Prefs.DeleteKey(MenuManager.keys1[keyIndex] + traderIndex);
					}
					if (Prefs.HasKey(MenuManager.keys1[keyIndex] + "T" + traderIndex))
					{
						Prefs.DeleteKey(MenuManager.keys1[keyIndex] + "T" + traderIndex);
					}
				}
			}
			else
			{
				Prefs.DeleteKey(MenuManager.keys1[keyIndex]);
			}
		}
		SaveWiiU.Save();
	}

	public static void GenerateRocks(Map map, BlockSet blockSet)
	{
	}

	/// <summary>
	/// True from the end of chunk import until just before the scene switch.
	/// </summary>
	public static bool loadingMap;

	/// <summary>
	/// Static copy of _musle, indexed by the prefabIndex chosen for each GameObjectBlock.
	/// </summary>
	private static GameObject[] musle;

	public GameObject[] _musle;

	private static BlockSet blockSetPrefab;

	public BlockSet _blockSetPrefab;

	public static bool[] save = new bool[5];

	public static bool[] lockon = new bool[5];

	public static bool[] lock2 = new bool[5];

	/// <summary>
	/// Raised by LoadNewMap and consumed by Update; it takes precedence over loadold when both are
	/// set.
	/// </summary>
	public static bool loadnew;

	/// <summary>
	/// Step counter within the current phase: the chunk id in tick 0, and the batch number 0..8 in
	/// ticks 1 and 2.
	/// </summary>
	private int id;

	/// <summary>
	/// Current phase: 0 imports chunks, 1 runs the per-column pass, and 2 computes sunlight and
	/// finishes.
	/// </summary>
	private int tick;

	private List<Vector3i> scatterList;

	private Map map;

	public static bool loadold;

	/// <summary>
	/// Last chunk index to load, inclusive.
	/// </summary>
	private int load_count;

	/// <summary>
	/// Chunk source: -1 undecided, 0 temporary files, 1 regular files, 2 built-in defaults.
	/// </summary>
	private int load_type;

	/// <summary>
	/// Indexed by island id, each entry is the last chunk index inclusive, so 49 means chunks
	/// 0..49. An entry of -1 yields no chunks.
	/// </summary>
	private static int[] MapIdCount = new int[]
	{
		49,
		-1,
		-1,
		-1,
		-1,
		-1,
		64,
		59,
		54,
		55,
		62,
		59,
		55,
		57,
		53,
		52,
		45,
		51,
		53,
		57,
		57,
		-1,
		57,
		62,
		54,
		53,
		46,
		53,
		56,
		51,
		52,
		61,
		54,
		50,
		46,
		52,
		52,
		56,
		61,
		51,
		53,
		57,
		44,
		48,
		59,
		71,
		68,
		53,
		39,
		43,
		49,
		49,
		49,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		59,
		56,
		53,
		57,
		62,
		-1,
		-1,
		-1,
		-1,
		-1,
		26,
		31,
		28,
		49,
		35,
		-1,
		-1,
		-1,
		-1,
		-1
	};

	/// <summary>
	/// Prefs key stems stored per sector slot. Index 0 is handled as chunk files rather than a key,
	/// and keysTypes gives the storage type for each entry at the same index.
	/// </summary>
	private static string[] keys = new string[]
	{
		"SaveSurvivalSlot",
		"SaveSurvivalIdSlot",
		"TimeSurvivalSlot",
		"WeatherSurvivalSlot",
		"SaveSurvivalDateSlot",
		"ChestsSlot",
		"DaySlot",
		"InventorySlot",
		"BagSlot",
		"StatsHPSlot",
		"StatsMealSlot",
		"StatsWaterSlot",
		"StatsOxySlot",
		"MobsSlot",
		"EnemiesSlot",
		"SharksSlot",
		"EaglesSlot",
		"IslandSlotx",
		"IslandSloty",
		"BoatsSlot",
		"BoatSlot",
		"VillagerSlot",
		"FishesSlot",
		"SpidersSlot",
		"PocetKanibalov",
		"PetSlot",
		"ScorpionsSlot",
		"Villager24sSlot",
		"Trader18sSlot",
		"Trader15sSlot",
		"Zachod",
		"AztecSlot",
		"XavierSlot",
		"ZalievacSlot",
		"Jelly",
		"FloatingChestSlot",
		"LastSelectedItemSlot"
	};

	/// <summary>
	/// Storage type for keys at the same index: 0 int, 1 float, 2 string.
	/// </summary>
	private static int[] keysTypes = new int[]
	{
		2,
		0,
		1,
		2,
		2,
		2,
		0,
		2,
		0,
		1,
		0,
		0,
		0,
		2,
		2,
		2,
		2,
		0,
		0,
		2,
		2,
		2,
		2,
		2,
		0,
		2,
		2,
		2,
		2,
		2,
		2,
		2,
		2,
		2,
		0,
		2,
		0
	};

	/// <summary>
	/// Entries 0 and 1 are suffixed with a trader number (and an optional "T"); the rest are used
	/// as whole key names.
	/// </summary>
	private static string[] keys1 = new string[]
	{
		"Trader",
		"TraderDay",
		"PosXSurvivalSlot1",
		"PosYSurvivalSlot1",
		"PosZSurvivalSlot1",
		"RotXSurvivalSlot1",
		"RotYSurvivalSlot1",
		"RotZSurvivalSlot1",
		"Hints",
		"fog",
		"fogTmp",
		"Statistika",
		"level",
		"exp",
		"Score",
		"Param",
		"UploadedScore",
		"Rain",
		"Rain2",
		"startposition",
		"CraftArray"
	};
}
