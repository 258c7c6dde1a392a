/*
 * Carries out a TNT-style blast centred on this object's position when it is enabled.
 * PlayExplosion turns on the trigger collider and calls SetTNT, which scans the cells around the
 * centre and sorts solid blocks into clearQueue to destroy or crackQueue to weaken, recording
 * affected chunks in dirtyChunks through CheckList. Rebuild2 then works through crackQueue ten
 * blocks per frame and pushes fully cracked blocks onto clearQueue. After that it hands over to
 * Rebuild, which removes queued blocks, notifies neighbours, updates lighting and finally marks
 * the dirty chunks. In survival mode OnTriggerEnter also deals distance-scaled damage to whatever
 * the trigger overlaps, with knockback only during the first frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ExplosionBoat : MonoBehaviour
{
	/// <summary>
	/// Trigger volume whose overlaps drive OnTriggerEnter; PlayExplosion enables it and shrinks it
	/// to one unit after the first frame.
	/// </summary>
	public BoxCollider explossionTrigger;


	/// <summary>
	/// Default-constructed DataBlock written into removed cells by Rebuild, including the blast
	/// centre.
	/// </summary>
	private DataBlock prazdny;
	private int islandID;
	/// <summary>
	/// True only in the frame in which SetTNT runs; OnTriggerEnter applies knockback only while it
	/// is set.
	/// </summary>
	private bool aplikateExplosiveForce = true;
	//List to store what chunks to rebuild
	private List<Vector3i> dirtyChunks = new List<Vector3i> ();
	//List to store what blocks to destroy
	private List<Vector3i> clearQueue = new List<Vector3i> ();
	/// <summary>
	/// Blocks that survive the blast but may crack; Rebuild2 drains this list and moves blocks
	/// whose crack value reaches zero into clearQueue.
	/// </summary>
	private List<Vector3i> crackQueue = new List<Vector3i> ();
	private static Dictionary<string, int> gs;

	private HintManager hint_manager;
	private VillagerGenerator villagerGen;
	private AztecGate aztecGate;

	/// <summary>
	/// Singletons are cached once here for OnTriggerEnter, so they are read at Awake time.
	/// </summary>
	void Awake ()
	{
		prazdny = new DataBlock ();
		hint_manager = HintManager.instance;
		villagerGen = VillagerGenerator.instance;
		aztecGate = AztecGate.instance;
	}

	/// <summary>
	/// Scans cells up to two blocks away on each axis, with y kept in 1..80 and x and z inside the
	/// map. A random reach in [2,12) is compared with the squared distance: a covered cell is
	/// destroyed if reach exceeds distance plus block hp, otherwise it is queued to crack. Example:
	/// offset (1,1,0) has sqrDistance 2; with hp 3 and reach 6, 6 &gt; 5 destroys it, while reach 4
	/// only cracks it.
	/// </summary>
	public void SetTNT (Vector3i pos)
	{
		for (int i = pos.y - 2; i <= pos.y + 2; i++) {
			if (i >= 1 && i <= 80) {
				for (int j = pos.x - 2; j <= pos.x + 2; j++) {
					if (j >= 0 && j <= Map.size - 1) {
						for (int k = pos.z - 2; k <= pos.z + 2; k++) {
							// The centre cell is skipped here; Rebuild clears it separately once
							// the queue is empty.
							if (k >= 0 && k <= Map.size - 1 && new Vector3 (j, i, k) != pos) {
								float sqrDistance = (pos - new Vector3 (j, i, k)).sqrMagnitude;
								// A fresh roll per cell makes the edge irregular; since reach
								// stays below 12, corner cells at sqrDistance 12 are never
								// reached.
								float reach = Random.Range (2f, 12f);
								if (reach > sqrDistance) {
									DataBlock dataBlock = Map.instance.GetBlock (j, i, k);
									float blockHP = (dataBlock.block ? dataBlock.block.hp : 0f);
									if (i > 0 && !dataBlock.IsFluid ()) {
										if (!dataBlock.IsEmpty ()) {
											if (reach > sqrDistance + blockHP) {
												// Blocks whose name contains "Spawn" are left
												// untouched.
												if (dataBlock.block && dataBlock.block.name.Contains ("Spawn")) {
													continue;
												}

												// Block removal and cracking are skipped when
												// GameManager.mpl is set and mpmode is 2, but
												// explosive blocks are still triggered.
												if (!GameManager.mpl || (GameManager.mpmode != 2)) {
													// For these block kinds an extra cell (below, above,
													// along the stored direction or against it) is
													// queued alongside the block itself.
													if (dataBlock.block.blockID == 224) {
														CheckList (j, i - 1, k);
														clearQueue.Add (new Vector3i (j, i - 1, k));
													} else if (dataBlock.block.IsDoor ()) {
														CheckList (j, i + 1, k);
														clearQueue.Add (new Vector3i (j, i + 1, k));
													} else if (dataBlock.block.blockID == 425) {
														CheckList (new Vector3i (j, i, k) + ToVector (dataBlock.direction));
														clearQueue.Add (new Vector3i (j, i, k) + ToVector (dataBlock.direction));
													} else if (dataBlock.block.IsBed ()) {
														CheckList (new Vector3i (j, i, k) - ToVector (dataBlock.direction));
														clearQueue.Add (new Vector3i (j, i, k) - ToVector (dataBlock.direction));
													}
													CheckList (j, i, k);
													clearQueue.Add (new Vector3i (j, i, k));
												}
												// An explosive block in range is triggered after a
												// random 0.2–0.4 delay unless its ExplosiveBlockAc
												// is already on, so blasts chain.
												if (dataBlock.block && dataBlock.block.blockID == 215) {
													GameObject explosiveObject = GameObject.Find ("Explosive Block#" + j + "#" + i + "#" + k);
													if (explosiveObject && explosiveObject.transform.childCount > 0 && !explosiveObject.GetComponent<ExplosiveBlockAc> ().on) {
														explosiveObject.transform.GetChild (0).GetComponent<ExplosiveBlock> ().Play (Random.Range (0.2f, 0.4f));
													}
												}
											} else {
												if (!GameManager.mpl || (GameManager.mpmode != 2)) {
													CheckList (j, i, k);
													crackQueue.Add (new Vector3i (j, i, k));
												}
											}
										} else if (Physics.CheckBox (new Vector3 (j, i, k) + Vector3.one * 0.5f, Vector3.one, Quaternion.identity, 4194304, QueryTriggerInteraction.Collide)) {
											// An empty cell can still hold an explosive object on
											// the tested physics layer; it gets the same chain
											// trigger.
											GameObject explosiveObject = GameObject.Find ("Explosive Block#" + j + "#" + i + "#" + k);
											if (explosiveObject && explosiveObject.transform.childCount > 0 && !explosiveObject.GetComponent<ExplosiveBlockAc> ().on) {
												explosiveObject.transform.GetChild (0).GetComponent<ExplosiveBlock> ().Play (Random.Range (0.2f, 0.4f));
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// Picks clip 67 or 68, because the int overload of Random.Range excludes its upper bound.
		Sound.Play (Sound.clip [67 + Random.Range (0, 2)], transform.position, 100f);
		// Cracking runs first; Rebuild2 starts Rebuild only after crackQueue is empty, so blocks
		// cracked to zero have joined clearQueue before removal begins.
		StartCoroutine (Rebuild2 (pos));
	}

	/// <summary>
	/// Removes at most 10 queued blocks per frame and reschedules itself until clearQueue is empty,
	/// so large blasts spread their cost over several frames.
	/// </summary>
	private IEnumerator Rebuild ()
	{
		yield return new WaitForEndOfFrame ();
		var map = Map.instance;
		// Each pass handles min(10, count) entries from the front; with 23 queued blocks the
		// passes take 10, 10 and 3.
		int rebuildAmount = Mathf.Min (10, clearQueue.Count);
		for (int i = 0; i < rebuildAmount; i++) {
			// A duplicate entry finds its cell already empty, so it only reaches the water check.
			Block block = map.GetBlock (clearQueue [0]).block;
			if (block) {
				block.OnBlockDestroy (clearQueue [0]);
				map.SetBlock (clearQueue [0], prazdny);
				foreach (Vector3i dir in Vector3i.directions) {
					// Neighbours that are themselves queued for removal are not notified.
					if (!clearQueue.Contains (clearQueue [0] + dir)) {
						Block nBlock = map.GetBlock (clearQueue [0] + dir).block;
						if (nBlock) {
							nBlock.OnNeighborBlockChanged (clearQueue [0] + dir, clearQueue [0]);
						}
					}
				}
				// Lighting removal is skipped while the cell below is still occupied and also
				// queued, leaving the light update to that lower block's removal.
				if (!(clearQueue.Contains (clearQueue [0] + Vector3i.down) && map.GetBlock (clearQueue [0] + Vector3i.down).block)) {
					SunLightComputer.RemoveBlock (SunLightmap.instance, map, clearQueue [0]);
					GlowLightComputer.RemoveBlock (GlowLightmap.instance, map, clearQueue [0]);
				}
			}
			// Cells at height 21 or lower get a water-refill check whether or not a block was
			// removed there.
			if (clearQueue [0].y <= 21) {
				StartCoroutine (Builder.instance.CheckForAddingWater (true, clearQueue [0], map));
			}
			clearQueue.RemoveAt (0);
		}
		if (clearQueue.Count > 0) {
			StartCoroutine (Rebuild ());
		} else {
			// Outside survival mode the spent TNT is returned: the shared counter goes up and
			// every registered inventory is updated.
			if (!GameManager.survival) {
				Inventory.pocetTNT++;
				foreach (Inventory inventory in Inventory.instances.Values) {
					inventory.SetTNT (Inventory.pocetTNT);
				}
			}
			// The blast centre, skipped by SetTNT, is cleared here.
			MapBuilder.SetBlockAndRebuildLite (map, Vector3i.Floor (transform.position), prazdny);
			if (((int)transform.position.y) <= 21) {
				StartCoroutine (Builder.instance.CheckForAddingWater (true, Vector3i.V3ToV3i (transform.position), map));
			}

			// Chunks are marked only after every queued removal is done; grid cells without a
			// chunk are skipped.
			for (int j = 0; j < dirtyChunks.Count; j++) {
				Chunk chunk = map.grid.Get (dirtyChunks [j].x, dirtyChunks [j].y, dirtyChunks [j].z);
				if (chunk != null) {
					chunk.GetChunkRendererInstance ().SetDirty ();
				}
			}
		}
	}

	/// <summary>
	/// A surviving block's data byte serves as its crack level. An uncracked block (data 0) starts
	/// near 15 scaled by its remaining hp, and a cracked one loses a random share of its level
	/// divided by the squared distance. Example: hp 4, sqrDistance 2, roll 1 gives
	/// 15/4*(4-1)=11.25, stored as 11.
	/// </summary>
	private IEnumerator Rebuild2 (Vector3 pos)
	{
		yield return new WaitForEndOfFrame ();
		int rebuildAmount = Mathf.Min (10, crackQueue.Count);
		for (int i = 0; i < rebuildAmount; i++) {
			// sqrDistance is at least 1 because SetTNT never queues the centre, so the divisions
			// below never divide by zero.
			float sqrDistance = (pos - crackQueue [0]).sqrMagnitude;
			DataBlock block = Map.instance.GetBlock (crackQueue [0]);
			// Only blocks flagged canPuklina crack; other queued blocks stay as they are.
			if (crackQueue [0].y > 0 && !block.IsFluid () && !block.IsEmpty () && block.block.canPuklina) {
				block.data = (block.data <= 0) ? (byte)(15f / block.block.hp * (block.block.hp - Random.Range (0f, block.block.hp / sqrDistance))) : (byte)(block.data - Random.Range (0f, block.data / sqrDistance));
				// A level of zero sends the block to clearQueue instead of writing it back to the
				// map.
				if (block.data <= 0) {
					clearQueue.Add (crackQueue [0]);
				} else {
					Map.instance.SetBlock (crackQueue [0], block);
				}
			}
			crackQueue.RemoveAt (0);
		}
		if (crackQueue.Count > 0) {
			StartCoroutine (Rebuild2 (pos));
		} else {
			StartCoroutine (Rebuild ());
		}
	}

	private void CheckList (Vector3i vec3i)
	{
		CheckList (vec3i.x, vec3i.y, vec3i.z);
	}
	/// <summary>
	/// Records the chunk that holds a cell, plus the neighbouring chunk across any face the cell
	/// lies on, so meshes on both sides of a border are rebuilt. Example: x=31 gives chunk 1 at
	/// local 15, so chunk 2 along x is added too.
	/// </summary>
	private void CheckList (int x, int y, int z)
	{
		Vector3i chunkPos = new Vector3i (x / 16, y / 16, z / 16);
		Vector3i localPos = new Vector3i (x % 16, y % 16, z % 16);
		if (!dirtyChunks.Contains (chunkPos)) {
			dirtyChunks.Add (chunkPos);
		}
		if (localPos.x == 0 && !dirtyChunks.Contains (chunkPos - Vector3i.right)) {
			dirtyChunks.Add (chunkPos - Vector3i.right);
		}
		if (localPos.y == 0 && !dirtyChunks.Contains (chunkPos - Vector3i.up)) {
			dirtyChunks.Add (chunkPos - Vector3i.up);
		}
		if (localPos.z == 0 && !dirtyChunks.Contains (chunkPos - Vector3i.forward)) {
			dirtyChunks.Add (chunkPos - Vector3i.forward);
		}
		if (localPos.x == 15 && !dirtyChunks.Contains (chunkPos + Vector3i.right)) {
			dirtyChunks.Add (chunkPos + Vector3i.right);
		}
		if (localPos.y == 15 && !dirtyChunks.Contains (chunkPos + Vector3i.up)) {
			dirtyChunks.Add (chunkPos + Vector3i.up);
		}
		if (localPos.z == 15 && !dirtyChunks.Contains (chunkPos + Vector3i.forward)) {
			dirtyChunks.Add (chunkPos + Vector3i.forward);
		}
	}

	private void OnEnable ()
	{
		StartCoroutine (PlayExplosion ());
	}

	/// <summary>
	/// Knockback applies only to overlaps reported in the first frame; after that the trigger
	/// shrinks to one unit and the object is destroyed two seconds later.
	/// </summary>
	private IEnumerator PlayExplosion ()
	{
		explossionTrigger.enabled = true;
		aplikateExplosiveForce = true;
		SetTNT (Vector3i.Floor (transform.position));
		yield return 0;
		aplikateExplosiveForce = false;
		explossionTrigger.size = Vector3.one;
		Object.Destroy (gameObject, 2f);

	}

	/// <summary>
	/// Acts only in survival mode. Damage is 30 divided by 1 plus the distance to the collider's
	/// closest bounds point, so a target 2 units away takes 10. Some damageable tags also set
	/// attack flags unless ShowHint returns true; other tags are routed to their own components.
	/// </summary>
	private void OnTriggerEnter (Collider coll)
	{
		IDamegable damegable = coll.gameObject.GetComponent<IDamegable> ();
		islandID = GameManager.GetIslandID ();
		int noKnockback = 0;
		if (GameManager.survival) {
			Vector3 closestPoint = coll.ClosestPointOnBounds (base.transform.position);
			float falloff = 1f + Vector3.Distance (closestPoint, base.transform.position);
			Debug.Log (coll.name + (damegable != null));
			if (damegable != null) {
				switch (coll.transform.tag) {
				case "mob":
					if (islandID == 8 && !VillagerAI.Utok) {
						if (!hint_manager.ShowHint (24)) {
							VillagerAI.Utok = true;
							villagerGen.Spawn (true);
						}
					}
					break;
				case "villager":
					if (islandID == 8 && !VillagerAI.Utok) {
						if (!hint_manager.ShowHint (24)) {
							VillagerAI.Utok = true;
							villagerGen.Spawn (true);
						}
					}
					break;
				case "aztecBuilder":
					if (islandID == 47) {
						if (!hint_manager.ShowHint (47)) {
							AztecAI.Utok2 = true;
							aztecGate.ZatvorBranu ();
						}
					} else if (!hint_manager.ShowHint (46)) {
						AztecAI.Utok = true;
						aztecGate.ZatvorBranu ();
					}
					break;
				case "aztecArcher":
					if (islandID == 47) {
						if (!hint_manager.ShowHint (47)) {
							AztecAI.Utok2 = true;
							aztecGate.ZatvorBranu ();
						}
					} else if (!hint_manager.ShowHint (46)) {
						AztecAI.Utok = true;
						aztecGate.ZatvorBranu ();
					}
					break;
				case "aztecVillager":
					if (islandID == 47) {
						if (!hint_manager.ShowHint (47)) {
							AztecAI.Utok2 = true;
							aztecGate.ZatvorBranu ();
						}
					} else if (!hint_manager.ShowHint (46)) {
						AztecAI.Utok = true;
						aztecGate.ZatvorBranu ();
					}
					break;
				case "xavier":
					noKnockback = 1;
					break;
				}
				// Tag "xavier", or any hit after the first frame, takes damage without knockback.
				if (noKnockback == 0 && aplikateExplosiveForce) {
					damegable.Hit (30f / falloff, base.transform.position + Vector3.down * 0.5f, 1, 3000f, 4f);
				} else {
					damegable.Hit (30f / falloff, 1);
				}
			} else {
				switch (coll.transform.tag) {
				case "Player":
					// The player's third argument uses the same falloff, 10/falloff.
					coll.gameObject.GetComponent<Stats>().HPMinus (30f / falloff, base.transform.position, 10f / falloff);
					break;
				case "trader0":
					coll.gameObject.GetComponent<TraderAI> ().Hit (30f / falloff, 1);
					if (islandID == 8 && !VillagerAI.Utok) {
						if (!hint_manager.ShowHint (24)) {
							VillagerAI.Utok = true;
							villagerGen.Spawn (true);
						}
					}
					// Setting noKnockback here has no effect, because damage in this branch is
					// already dealt directly.
					noKnockback = 1;
					break;
				case "trader2":
				case "trader3":
					coll.gameObject.GetComponent<TraderAI18> ().Hit (30f / falloff, 1);
					if (islandID == 18 && !TraderAI18.Utok && !hint_manager.ShowHint (38)) {
						TraderAI18.Utok = true;
					}
					noKnockback = 1;
					break;
				case "aztecTrader":
				case "aztecShaman":
					coll.gameObject.GetComponent<AztecWomanTraderAI> ().Hit (30f / falloff, 1);
					if (islandID == 47) {
						if (!hint_manager.ShowHint (47)) {
							AztecAI.Utok2 = true;
							aztecGate.ZatvorBranu ();
						}
					} else if (!hint_manager.ShowHint (46)) {
						AztecAI.Utok = true;
						aztecGate.ZatvorBranu ();
					}
					noKnockback = 1;
					break;
				case "mojaOpica":
					Object.FindObjectOfType<PetAI> ().Hit (Inventory.petId, coll.gameObject, 30f / falloff, 1);
					break;
				case "villagerO":
					coll.gameObject.GetComponent<VillagerOAI> ().Hit (30f / falloff, 1);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Maps the four horizontal directions to unit offsets; any other direction yields zero, so
	/// SetTNT's extra cell becomes the block's own cell.
	/// </summary>
	private static Vector3i ToVector (BlockDirection dir)
	{
		if (dir == BlockDirection.LEFT) {
			return Vector3i.left;
		}
		if (dir == BlockDirection.RIGHT) {
			return Vector3i.right;
		}
		if (dir == BlockDirection.BACKWARD) {
			return Vector3i.back;
		}
		if (dir == BlockDirection.FORWARD) {
			return Vector3i.forward;
		}
		return Vector3i.zero;
	}
}
