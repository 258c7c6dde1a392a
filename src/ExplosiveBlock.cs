/*
 * Detonates an explosive block and damages what is near it. Play arms the block once, and after a
 * delay PlayExplosion hides the mesh, turns on the damage trigger and calls SetTNT. SetTNT scans
 * the cells around the block, sets off nearby explosives and mine traps, and sorts the other cells
 * into crackQueue or clearQueue. Rebuild2 then damages the cracked cells ten at a time, and
 * Rebuild clears the queued cells ten at a time before re-rendering every chunk gathered in
 * dirtyChunks. OnTriggerEnter damages bodies in range, and IsFucklaNadTNT sets the block off by
 * itself if block 15 or 63 stays above it long enough.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplosiveBlock : MonoBehaviour
{
	public ExplosiveBlockAc myExplosiveBlockAc;

	public BoxCollider explossionTrigger;

	public MeshRenderer myMeshRenderer;

	public ParticleSystem postExplosion;

	/// <summary>
	/// Lets Play start PlayExplosion only once for each instance, even when several blasts reach
	/// it.
	/// </summary>
	private bool activated;

	private DataBlock prazdny;

	private ParticleSystem particleSys;

	private Animation anim;

	private Inventory[] inventory;

	private int islandID;

	private HintManager hint_manager;

	private VillagerGenerator villagerGen;

	private AztecGate aztecGate;

	/// <summary>
	/// Counts the checks in a row, 2.5 s apart, in which the cell above holds block 15 or 63. It
	/// goes back to 0 as soon as one check fails.
	/// </summary>
	private int fucklaNadTNTTimer;

	/// <summary>
	/// True only during the first frame of the explosion. OnTriggerEnter applies knockback only
	/// while it is set.
	/// </summary>
	private bool aplikateExplosiveForce=true;

	/// <summary>
	/// Chunk coordinates (cell divided by 16) collected by CheckList. Each is listed once, and
	/// their renderers are marked dirty at the end of Rebuild.
	/// </summary>
	private List<Vector3i> dirtyChunks=new List<Vector3i>();

	/// <summary>
	/// Cells that Rebuild empties. They are always taken from index 0 and removed after handling.
	/// </summary>
	private List<Vector3i> clearQueue=new List<Vector3i>();

	/// <summary>
	/// Surviving cells whose damage value Rebuild2 lowers. A cell that reaches 0 moves on to
	/// clearQueue.
	/// </summary>
	private List<Vector3i> crackQueue=new List<Vector3i>();

	private void Awake()
	{
		this.prazdny = default(DataBlock);
		this.particleSys = base.GetComponent<ParticleSystem>();
		this.anim = base.GetComponent<Animation>();
		this.inventory = ((object)Inventory.instances.Values as Inventory[]);
		this.hint_manager = HintManager.instance;
		this.villagerGen = VillagerGenerator.instance;
		this.aztecGate = AztecGate.instance;
		// The poll restarts itself every 2.5 s until the block detonates.
		base.StartCoroutine(IsFucklaNadTNT ());
	}

	public void SetTNT(Vector3i pos)
	{
		// Scans a 5x5x5 cube (125 cells) around pos. y is limited to 1..80, and x and z to the
		// map.
		for (int i = pos.y - 2; i <= pos.y + 2; i++)
		{
			if (i >= 1 && i <= 80)
			{
				for (int j = pos.x - 2; j <= pos.x + 2; j++)
				{
					if (j >= 0 && j <= Map.size - 1)
					{
						for (int k = pos.z - 2; k <= pos.z + 2; k++)
						{
							if (k >= 0 && k <= Map.size - 1)
							{
								Vector3 cell = new Vector3(j, i, k);
								// The explosive's own cell is skipped here and cleared at the end
								// of Rebuild instead.
								if (cell == (Vector3)pos)
								{
									continue;
								}
								float sqrMagnitude = ((Vector3)pos - cell).sqrMagnitude;
								// Each cell gets its own random reach in [2,12], compared with its
								// squared distance. A face neighbour (distance 1) is always
								// reached. A corner (2,2,2) has 12 and is never reached. A cell
								// two steps along one axis (4) is reached about 80% of the time.
								float reach = UnityEngine.Random.Range(2f, 12f);
								if (reach <= sqrMagnitude)
								{
									continue;
								}
								DataBlock block = Map.instance.GetBlock(j, i, k);
								float blockHP = ((bool)block.block) ? block.block.hp : 0f;
								if (i <= 0 || block.IsFluid())
								{
									continue;
								}
								// An empty cell can still hold an explosive object, found with a
								// box check on layer mask 4194304. If one is found that is not yet
								// on, it is set off after 0.2–0.4 s.
								if (block.IsEmpty())
								{
									if (Physics.CheckBox(new Vector3(j, i, k) + (Vector3.one * 0.5f), Vector3.one, Quaternion.identity, 4194304, QueryTriggerInteraction.Ignore))
									{
										GameObject explosiveObject = UnityEngine.GameObject.Find("Explosive Block#" + j + "#" + i + "#" + k);
										if ((bool)explosiveObject && explosiveObject.transform.childCount > 0 && !explosiveObject.GetComponent<ExplosiveBlockAc>().on)
										{
											explosiveObject.transform.GetChild(0).GetComponent<ExplosiveBlock>().Play(UnityEngine.Random.Range(0.2f, 0.4f));
										}
									}
								}
								else if (reach > sqrMagnitude + blockHP)
								{
									// A block is destroyed only if reach is more than distance
									// plus hp. For example, at distance 1 with hp 5 the reach must
									// be above 6, and a weaker result drops to the crack branch.
									// When mpl is set and mpmode is 2, no cells are queued, but
									// explosives and traps are still set off.
									if (!GameManager.mpl || GameManager.mpmode != 2) {
										// These block kinds also queue a second cell. IDs 224 and
										// 450 queue the cell below, and doors and stone lamps the
										// cell above. 425 and 493 queue the cell in their
										// direction, and beds and coffee tables the cell opposite
										// it.
										if (block.block.blockID == 224 || block.block.blockID == 450) {
											CheckList (j, i - 1, k);
											clearQueue.Add (new Vector3i (j, i - 1, k));
										} else { 
											if (block.block.IsDoor () || block.block.IsStoneLamp ()) {
												CheckList (j, i + 1, k);
												clearQueue.Add (new Vector3i (j, i + 1, k));
											} else { 
												if (block.block.blockID == 425 || block.block.blockID == 493) {
													CheckList (new Vector3i (j, i, k) + ToVector (block.direction));
													clearQueue.Add (new Vector3i (j, i, k) + ToVector (block.direction));
												} else { 
													if (block.block.IsBed () || block.block.IsCoffeeTable ()) {
														CheckList (new Vector3i (j, i, k) - ToVector (block.direction));
														clearQueue.Add (new Vector3i (j, i, k) - ToVector (block.direction));
													}
												}
											}
										}
										// CheckList runs before each Add so the chunk, and any
										// neighbour chunk on a shared border, is re-rendered
										// later.
										CheckList (j, i, k);
										clearQueue.Add (new Vector3i (j, i, k));
									}
									// Mine traps and explosives in destroyed cells are set off
									// with a 0.2–0.4 s delay. The on check skips objects that have
									// already fired.
									if ((bool)block.block && block.block.blockID == 324)
									{
										GameObject mineTrapObject = UnityEngine.GameObject.Find("Mine Trap Active#" + j + "#" + i + "#" + k);
										if ((bool)mineTrapObject && mineTrapObject.transform.childCount > 0 && !mineTrapObject.GetComponent<MineTrapAc>().on)
										{
											mineTrapObject.transform.GetChild(0).GetComponent<MineTrap>().Play(UnityEngine.Random.Range(0.2f, 0.4f));
										}
									}
									else if ((bool)block.block && block.block.blockID == 215)
									{
										GameObject explosiveObject = UnityEngine.GameObject.Find("Explosive Block#" + j + "#" + i + "#" + k);
										if ((bool)explosiveObject && explosiveObject.transform.childCount > 0 && !explosiveObject.GetComponent<ExplosiveBlockAc>().on)
										{
											explosiveObject.transform.GetChild(0).GetComponent<ExplosiveBlock>().Play(UnityEngine.Random.Range(0.2f, 0.4f));
										}
									}
								}
								else if (!GameManager.mpl || GameManager.mpmode != 2)
								{
									// A block that was reached but not destroyed is cracked by
									// Rebuild2 rather than removed.
									CheckList(j, i, k);
									crackQueue.Add(new Vector3i(j, i, k));
								}
							}
						}
					}
				}
			}
		}
		particleSys.Play();
		Sound.Play(Sound.clip[67 + UnityEngine.Random.Range(0, 2)], base.transform.position, 100f);
		// Rebuild2 gets the centre as a Vector3 so it can scale damage by squared distance.
		StartCoroutine(Rebuild2((Vector3) pos));
	}

	private System.Collections.IEnumerator Rebuild()
	{
		// Runs after the frame ends and handles at most 10 cells per run, then restarts itself.
		// For example, 25 cells are handled as 10, 10 and 5 over three frames.
		yield return new WaitForEndOfFrame();
		Map map = Map.instance;
		int count = Mathf.Min(10, clearQueue.Count);
		for (int i = 0; i < count; i++)
		{
			Block block = map.GetBlock(clearQueue[0]).block;
			if ((bool)block)
			{
				block.OnBlockDestroy(clearQueue[0]);
				map.SetBlock(clearQueue[0], prazdny);
				foreach (Vector3i direction in Vector3i.directions)
				{
					// Neighbours that are also queued are not told of the change, since they are
					// about to be cleared.
					if (!clearQueue.Contains(clearQueue[0] + direction))
					{
						Block neighbour = map.GetBlock(clearQueue[0] + direction).block;
						if ((bool)neighbour)
						{
							neighbour.OnNeighborBlockChanged(clearQueue[0] + direction, clearQueue[0]);
						}
					}
				}
				// Light is removed unless the cell below is also queued and still holds a block.
				if (!clearQueue.Contains(clearQueue[0] + Vector3i.down) || !(map.GetBlock(clearQueue[0] + Vector3i.down).block))
				{
					SunLightComputer.RemoveBlock(SunLightmap.instance, map, clearQueue[0]);
					GlowLightComputer.RemoveBlock(GlowLightmap.instance, map, clearQueue[0]);
				}
			}
			// Cells at height 21 or lower ask Builder whether water should flow in.
			if (clearQueue[0].y <= 21)
			{
				StartCoroutine(Builder.instance.CheckForAddingWater(true, clearQueue[0], map));
			}
			clearQueue.RemoveAt(0);
		}
		if (clearQueue.Count > 0)
		{
			StartCoroutine(Rebuild());
			yield break;
		}
		// Runs only once clearQueue is empty. Outside survival it increments Inventory.pocetTNT
		// and gives the new value to every inventory.
		if (!GameManager.survival)
		{
			Inventory.pocetTNT++;
			foreach (Inventory inv in Inventory.instances.Values)
			{
				inv.SetTNT(Inventory.pocetTNT);
			}
		}
		// The explosive's own cell is cleared last, with a lite rebuild.
		MapBuilder.SetBlockAndRebuildLite(map, Vector3i.Floor(transform.position), prazdny);
		if ((int)transform.position.y <= 21)
		{
			StartCoroutine(Builder.instance.CheckForAddingWater(true, Vector3i.V3ToV3i(transform.position), map));
		}
		// Chunk coordinates from CheckList can fall outside the grid, such as -1 for a cell at x
		// 0. Those give null and are skipped.
		for (int j = 0; j < dirtyChunks.Count; j++)
		{
			Chunk chunk = map.grid.Get(dirtyChunks[j].x, dirtyChunks[j].y, dirtyChunks[j].z);
			if (chunk != null)
			{
				chunk.GetChunkRendererInstance().SetDirty();
			}
		}
	}

	private System.Collections.IEnumerator Rebuild2(Vector3 pos)
	{
		yield return new WaitForEndOfFrame();
		int count = Mathf.Min(10, crackQueue.Count);
		for (int a = 0; a < count; a++)
		{
			// The squared distance is at least 1 because the centre cell is never queued, so it is
			// safe to divide by.
			float sqrMagnitude = (pos - (Vector3)crackQueue[0]).sqrMagnitude;
			DataBlock block = Map.instance.GetBlock(crackQueue[0]);
			if (crackQueue[0].y > 0 && !block.IsFluid() && !block.IsEmpty() && block.block.canPuklina)
			{
				// A data of 0 means undamaged, so the value starts from 15 scaled by the hp left.
				// For example, with hp 10 and sqrMagnitude 4, r is in [0,2.5] and data becomes
				// 15/10*(10−r), about 11–15. A cracked block with data 12 at sqrMagnitude 2 loses
				// up to 6.
				block.data = ((block.data <= 0) ? ((byte)((15f / block.block.hp) * (block.block.hp - UnityEngine.Random.Range(0f, block.block.hp / sqrMagnitude)))) : (byte)(block.data - UnityEngine.Random.Range(0f, block.data / sqrMagnitude)));
				// A block whose damage value reaches 0 is cleared by Rebuild. Any other new value
				// is written back with SetBlock.
				if (block.data <= 0)
				{
					clearQueue.Add(crackQueue[0]);
				}
				else
				{
					Map.instance.SetBlock(crackQueue[0], block);
				}
			}
			crackQueue.RemoveAt(0);
		}
		// Rebuild starts only after every crack is done, so blocks that crack through are cleared
		// in the same pass.
		if (crackQueue.Count <= 0)
		{
			StartCoroutine(Rebuild());
		}
		else
		{
			StartCoroutine(Rebuild2(pos));
		}
	}

	private void CheckList(Vector3i vec3i)
	{
		CheckList (vec3i.x, vec3i.y, vec3i.z);
	}

	private void CheckList(int x, int y, int z)
	{
		// Uses integer division and remainder, so coordinates must not be negative. For example, x
		// 32 gives chunk 2 with local 0, which also marks chunk 1, and local 15 marks the next
		// chunk.
		Vector3i chunkPos=new Vector3i(x/16,y/16,z/16);
		Vector3i localPos = new Vector3i(x % 16, y % 16, z % 16);
		if (!dirtyChunks.Contains(chunkPos))
		{
			dirtyChunks.Add(chunkPos);
		}
		if (localPos.x == 0 && !dirtyChunks.Contains(chunkPos - Vector3i.right))
		{
			dirtyChunks.Add(chunkPos - Vector3i.right);
		}
		if (localPos.y == 0 && !dirtyChunks.Contains(chunkPos - Vector3i.up))
		{
			dirtyChunks.Add(chunkPos - Vector3i.up);
		}
		if (localPos.z == 0 && !dirtyChunks.Contains(chunkPos - Vector3i.forward))
		{
			dirtyChunks.Add(chunkPos - Vector3i.forward);
		}
		if (localPos.x == 15 && !dirtyChunks.Contains(chunkPos + Vector3i.right))
		{
			dirtyChunks.Add(chunkPos + Vector3i.right);
		}
		if (localPos.y == 15 && !dirtyChunks.Contains(chunkPos + Vector3i.up))
		{
			dirtyChunks.Add(chunkPos + Vector3i.up);
		}
		if (localPos.z == 15 && !dirtyChunks.Contains(chunkPos + Vector3i.forward))
		{
			dirtyChunks.Add(chunkPos + Vector3i.forward);
		}
	}

	public void Play(float time)
	{
		if (!activated)
		{
			activated = true;
			StartCoroutine(PlayExplosion(time));
		}
	}

	/// <summary>
	/// Has two phases. First comes one frame with the full trigger and knockback. After yield
	/// return 0 (one frame), the trigger shrinks to one unit with knockback off. The parent is
	/// destroyed 3 s later.
	/// </summary>
	private System.Collections.IEnumerator PlayExplosion(float activationTime)
	{
		yield return new WaitForSeconds(activationTime);
		myExplosiveBlockAc.on = true;
		myMeshRenderer.enabled = false;
		explossionTrigger.enabled = true;
		aplikateExplosiveForce = true;
		SetTNT(Vector3i.Floor (transform.position));
		yield return 0;
		Debug.Log("Druha faza.");
		aplikateExplosiveForce = false;
		explossionTrigger.size = Vector3.one;
		postExplosion.Play();
		Destroy(transform.parent.gameObject,3f);
	}

	/// <summary>
	/// Damage is 30 divided by (1 + distance from the centre to the nearest point of the collider).
	/// For example, 2 units away gives 10. Outside survival, every IDamegable is killed outright.
	/// Some tags also set Utok or Utok2 flags, depending on islandID and whether ShowHint returns
	/// false.
	/// </summary>
	private void OnTriggerEnter(Collider coll)
	{
		IDamegable damegable=coll.gameObject.GetComponent<IDamegable>();
		this.islandID = GameManager.GetIslandID();
		int noKnockback=0;
		if(GameManager.survival){
			Vector3 closestPoint=coll.ClosestPointOnBounds(transform.position);
			float falloff=1f+Vector3.Distance(closestPoint,transform.position);
			Debug.Log(coll.name+(!(damegable==null)).ToString());
			if (damegable != null) {
				switch(coll.transform.tag)
				{
				case "mob":
					if(islandID==8&&!VillagerAI.Utok&&!hint_manager.ShowHint(24)){
						VillagerAI.Utok=true;
						villagerGen.Spawn(true);
					}
					break;
				case "villager":
					if(islandID==8&&!VillagerAI.Utok&&!hint_manager.ShowHint(24)){
						VillagerAI.Utok=true;
						villagerGen.Spawn(true);
					}
					break;
				case "aztecBuilder":
					if(islandID==47&&!hint_manager.ShowHint(47)){
						AztecAI.Utok2=true;
						aztecGate.ZatvorBranu();
					}else if(islandID!=47&&!hint_manager.ShowHint(46)){
						AztecAI.Utok=true;
						aztecGate.ZatvorBranu();
					}
					break;
				case "aztecArcher":
					if(islandID==47&&!hint_manager.ShowHint(47)){
						AztecAI.Utok2=true;
						aztecGate.ZatvorBranu();
					}else if(islandID!=47&&!hint_manager.ShowHint(46)){
						AztecAI.Utok=true;
						aztecGate.ZatvorBranu();
					}
					break;
				case "aztecVillager":
					if(islandID==47&&!hint_manager.ShowHint(47)){
						AztecAI.Utok2=true;
						aztecGate.ZatvorBranu();
					}else if(islandID!=47&&!hint_manager.ShowHint(46)){
						AztecAI.Utok=true;
						aztecGate.ZatvorBranu();
					}
					break;
				case "xavier":
					// Bodies tagged xavier take damage but get no knockback.
					noKnockback=1;
					break;
				}
				// Knockback uses the longer Hit overload, and only during the first phase.
				if(noKnockback==0&&aplikateExplosiveForce){
					damegable.Hit(30f/falloff,transform.position+(Vector3.down*0.5f),1,3000f,4.0f);
				}else{
					damegable.Hit(30f/falloff,1);
				}
			}else{
				// Bodies without IDamegable are handled by tag through their own components. Tags
				// not listed here are ignored.
				switch(coll.transform.tag)
				{
				case "Player":
					// The player also gets a force of 10 divided by the falloff.
					coll.gameObject.GetComponent<Stats>().HPMinus(30f/falloff,transform.position,10f/falloff);
					break;
				case "trader0":
					coll.gameObject.GetComponent<TraderAI>().Hit(30f/falloff,1);
					if(islandID==8&&!VillagerAI.Utok&&!hint_manager.ShowHint(24)){
						VillagerAI.Utok=true;
						villagerGen.Spawn(true);
					}
					noKnockback=1;
					break;
				case "trader2":
				case "trader3":
					coll.gameObject.GetComponent<TraderAI18>().Hit(30f/falloff,1);
					if(islandID==18&&!TraderAI18.Utok&&!hint_manager.ShowHint(38)){
						TraderAI18.Utok=true;
					}
					noKnockback=1;
					break;
				case "aztecTrader":
				case "aztecShaman":
					coll.gameObject.GetComponent<AztecWomanTraderAI>().Hit(30f/falloff,1);
					if(islandID==47&&!hint_manager.ShowHint(47)){
						AztecAI.Utok2=true;
						aztecGate.ZatvorBranu();
					}else if(islandID!=47&&!hint_manager.ShowHint(46)){
						AztecAI.Utok=true;
						aztecGate.ZatvorBranu();
					}
					noKnockback=1;
					break;
				case "mojaOpica":
					FindObjectOfType<PetAI>().Hit(Inventory.petId,coll.gameObject,30f/falloff,1);
					break;
				case "villagerO":
					coll.gameObject.GetComponent<VillagerOAI>().Hit(30f/falloff,1);
					break;
				}
			}
		}else if(damegable!=null){
			damegable.KillOnHit(0f,transform.position+(Vector3.down*0.5f),1,3000f,4.0f);
		}
	}

	/// <summary>
	/// Directions other than these four map to zero, so the extra cell that SetTNT queues is the
	/// block's own cell.
	/// </summary>
	private static Vector3i ToVector(BlockDirection dir)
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

	private System.Collections.IEnumerator IsFucklaNadTNT()
	{
		// After more than three matching checks in a row (the fourth, about 10 s), the block fires
		// almost at once. Otherwise a new poll starts.
		yield return new WaitForSeconds (2.5f);
		DataBlock db = Map.instance.GetBlock (Vector3i.Floor (transform.position + Vector3.up));
		if (db.BlockID == 15 || db.BlockID == 63) {
			fucklaNadTNTTimer++;
			if (fucklaNadTNTTimer > 3) {
				Play (0.01f);
			} else {
				StartCoroutine (IsFucklaNadTNT ());
			}
		} else {
			fucklaNadTNTTimer = 0;
			StartCoroutine (IsFucklaNadTNT ());
		}
	}
}
