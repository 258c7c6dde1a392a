/*
 * Explosive block that, once armed, detonates after a delay. It rolls damage over a 5×5×5 voxel
 * cube, queues cells to clear or crack, chains nearby mines and explosive blocks, and hurts
 * whatever enters its trigger. Hit and KillOnHit arm it through Play. TimeActivation runs
 * ActivateBlock and then narrows the blast. Rebuild2 and then Rebuild apply the queued edits, at
 * most ten cells per frame, and mark the touched chunks dirty. ActivateBlock and CheckList fill
 * the queues and dirtyChunks, and the two coroutines drain them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosiveBlockTerrorista : MonoBehaviour, IDamegable
{
	public GameObject explosive;

	public Rigidbody myRigidbody;

	public Collider myCollider;

	public Collider explossionTrigger;

	/// <summary>
	/// Never assigned here; Rebuild writes it into every cleared cell and into the block's own
	/// cell.
	/// </summary>
	private DataBlock prazdny;

	/// <summary>
	/// Set by the first Play. Later calls do nothing, and OnTriggerEnter ignores contacts until it
	/// is set.
	/// </summary>
	private bool activated;

	/// <summary>
	/// True until one frame after detonation. Contacts in that frame get hits with force, and later
	/// ones get plain hits.
	/// </summary>
	private bool aplicateExplosiveForce = true;

	/// <summary>
	/// Chunk coordinates, kept without duplicates by CheckList, whose renderers Rebuild marks dirty
	/// at the end.
	/// </summary>
	private List<Vector3i> dirtyChunks = new List<Vector3i>();

	/// <summary>
	/// Cells that Rebuild empties, ten per frame, in the order they were added.
	/// </summary>
	private List<Vector3i> clearQueue = new List<Vector3i>();

	/// <summary>
	/// Cells that survived the destroy roll; Rebuild2 lowers their data value or moves them to
	/// clearQueue.
	/// </summary>
	private List<Vector3i> crackQueue = new List<Vector3i>();

	public bool Kaput
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

	public bool Pasca
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

	public void Play(float time)
	{
		if (!activated)
		{
			activated = true;
			// A negative delay is clamped to zero, so WaitForSeconds just waits out the frame.
			if (time < 0f)
			{
				time = 0f;
			}
			StartCoroutine(TimeActivation(time));
		}
	}

	public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		// Only blast hits (radius above 0) or hits from player 1 arm the block, with a random
		// 0.2–0.4 s delay.
		if (radius > 0f || player == 1)
		{
			Play(Random.Range(0.2f, 0.4f));
		}
	}

	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		if (radius > 0f || player == 1)
		{
			Play(Random.Range(0.2f, 0.4f));
		}
	}

	/// <summary>
	/// The short form carries no radius or source, so it never arms the block.
	/// </summary>
	public void Hit(float damage, int player)
	{
	}

	private IEnumerator TimeActivation(float time)
	{
		yield return new WaitForSeconds(time);
		ActivateBlock();
		// Yielding 0 waits one frame, so trigger contacts in the detonation frame still see
		// aplicateExplosiveForce as true.
		yield return 0;
		(explossionTrigger as BoxCollider).size = Vector3.one;
		aplicateExplosiveForce = false;
	}

	/// <summary>
	/// Visits cells within ±2 of the floored position, skipping y outside 1..80, x or z outside the
	/// map, and the centre. A cell is affected when a roll in [2,12] beats its squared distance.
	/// Offset (1,0,1) has distance 2, so almost every roll hits it. Offset (2,2,1) has distance 9
	/// and needs a roll above 9. The corners have distance 12 and are never hit.
	/// </summary>
	private void ActivateBlock()
	{
		Vector3i center = Vector3i.Floor(base.transform.position);
		for (int i = center.y - 2; i <= center.y + 2; i++)
		{
			if (i < 1 || i > 80)
			{
				continue;
			}
			for (int j = center.x - 2; j <= center.x + 2; j++)
			{
				if (j < 0 || j > Map.size - 1)
				{
					continue;
				}
				for (int k = center.z - 2; k <= center.z + 2; k++)
				{
					if (k < 0 || k > Map.size - 1 || (Vector3)center == new Vector3(j, i, k))
					{
						continue;
					}
					float sqrDistance = ((Vector3)center - new Vector3(j, i, k)).sqrMagnitude;
					float roll = Random.Range(2f, 12f);
					if (!(roll > sqrDistance))
					{
						continue;
					}
					DataBlock block = Map.instance.GetBlock(j, i, k);
					float blockHP = (block.block ? block.block.hp : 0f);
					if (i > 0 && !block.IsFluid() && !block.IsEmpty())
					{
						// The roll must also beat the block's hp to destroy it. For example, at
						// distance 1 with hp 5, a roll of 7 beats 6 and the block is destroyed,
						// while a roll of 4 only cracks it.
						if (roll > sqrDistance + blockHP)
						{
							// When GameManager.mpl is set and mpmode is 2, nothing is queued, but
							// chained mines and explosives below still fire.
							if (!GameManager.mpl || GameManager.mpmode != 2)
							{
								// Some block types also queue one linked cell: the cell below for
								// 224 and 450, the cell above for doors and stone lamps, the cell
								// along block.direction for 425 and 493, and the cell against it
								// for beds and coffee tables.
								if (block.block.blockID == 224 || block.block.blockID == 450)
								{
									CheckList(j, i - 1, k);
									clearQueue.Add(new Vector3i(j, i - 1, k));
								}
								else if (block.block.IsDoor() || block.block.IsStoneLamp())
								{
									CheckList(j, i + 1, k);
									clearQueue.Add(new Vector3i(j, i + 1, k));
								}
								else if (block.block.blockID == 425 || block.block.blockID == 493)
								{
									CheckList(new Vector3i(j, i, k) + ToVector(block.direction));
									clearQueue.Add(new Vector3i(j, i, k) + ToVector(block.direction));
								}
								else if (block.block.IsBed() || block.block.IsCoffeeTable())
								{
									CheckList(new Vector3i(j, i, k) - ToVector(block.direction));
									clearQueue.Add(new Vector3i(j, i, k) - ToVector(block.direction));
								}
								CheckList(j, i, k);
								clearQueue.Add(new Vector3i(j, i, k));
							}
							// Linked objects are found by name from their cell coordinates. They
							// are started only if they exist, have a child, and are not yet on,
							// which lets explosions chain with staggered delays.
							if ((bool)block.block && block.block.blockID == 324)
							{
								GameObject mineTrapObject = GameObject.Find("Mine Trap Active#" + j + "#" + i + "#" + k);
								if ((bool)mineTrapObject && mineTrapObject.transform.childCount > 0 && !mineTrapObject.GetComponent<MineTrapAc>().on)
								{
									mineTrapObject.transform.GetChild(0).GetComponent<MineTrap>().Play(Random.Range(0.2f, 0.4f));
								}
							}
							else if ((bool)block.block && block.block.blockID == 215)
							{
								GameObject explosiveObject = GameObject.Find("Explosive Block#" + j + "#" + i + "#" + k);
								if ((bool)explosiveObject && explosiveObject.transform.childCount > 0 && !explosiveObject.GetComponent<ExplosiveBlockAc>().on)
								{
									explosiveObject.transform.GetChild(0).GetComponent<ExplosiveBlock>().Play(Random.Range(0.2f, 0.4f));
								}
							}
						}
						else if (!GameManager.mpl || GameManager.mpmode != 2)
						{
							CheckList(j, i, k);
							crackQueue.Add(new Vector3i(j, i, k));
						}
					}
				}
			}
		}
		myRigidbody.isKinematic = true;
		myRigidbody.useGravity = false;
		myCollider.enabled = false;
		explossionTrigger.enabled = true;
		GetComponent<Renderer>().enabled = false;
		explosive.GetComponent<ParticleSystem>().Play();
		// Random.Range on ints excludes the upper bound, so the clip is index 67 or 68.
		Sound.Play(Sound.clip[67 + Random.Range(0, 2)], base.transform.position, 100f);
		// Rebuild2 weakens blocks first, then hands over to Rebuild, which removes everything
		// queued in clearQueue.
		StartCoroutine(Rebuild2((Vector3)center));
	}

	private void CheckList(Vector3i vec3i)
	{
		CheckList(vec3i.x, vec3i.y, vec3i.z);
	}

	/// <summary>
	/// The chunk is the coordinate divided by 16 and the local position is the remainder. A cell on
	/// a chunk face also marks the neighbouring chunk. For example, x = 32 gives chunk 2, local 0,
	/// so chunk 1 is added as well.
	/// </summary>
	private void CheckList(int x, int y, int z)
	{
		Vector3i chunkPos = new Vector3i(x / 16, y / 16, z / 16);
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

	/// <summary>
	/// Does nothing outside survival, before arming, or once myCollider is gone. The IDamegable is
	/// looked up on the collider's object first, then on its root.
	/// </summary>
	private void OnTriggerEnter(Collider coll)
	{
		if (!myCollider || !GameManager.survival || !activated)
		{
			return;
		}
		IDamegable damegable = coll.gameObject.GetComponent<IDamegable>();
		if (damegable == null)
		{
			damegable = coll.gameObject.transform.root.GetComponent<IDamegable>();
		}
		if (damegable != null)
		{
			// An extra 1000-damage blast hit goes only to a damageable that is this block's own
			// root and not yet Kaput, and only in the force frame.
			if (aplicateExplosiveForce && !damegable.Kaput && ((MonoBehaviour)damegable).transform == base.transform.root)
			{
				damegable.Hit(1000f, base.transform.position, 1, 3000f, 4f);
			}
			// Tag-specific hostility is set only on the listed islands and only when
			// HintManager.ShowHint returns false for the given id.
			switch (coll.transform.tag)
			{
			case "mob":
				if (GameManager.GetIslandID() == 8 && !VillagerAI.Utok && !Object.FindObjectOfType<HintManager>().ShowHint(24))
				{
					VillagerAI.Utok = true;
					Object.FindObjectOfType<VillagerGenerator>().Spawn(true);
				}
				break;
			case "villager":
				if (GameManager.GetIslandID() == 8 && !VillagerAI.Utok && !Object.FindObjectOfType<HintManager>().ShowHint(24))
				{
					VillagerAI.Utok = true;
					Object.FindObjectOfType<VillagerGenerator>().Spawn(true);
				}
				break;
			case "trader3":
				if (GameManager.GetIslandID() == 18 && !TraderAI18.Utok && !Object.FindObjectOfType<HintManager>().ShowHint(38))
				{
					TraderAI18.Utok = true;
				}
				break;
			case "aztecBuilder":
				if (GameManager.GetIslandID() == 47 && !Object.FindObjectOfType<HintManager>().ShowHint(47))
				{
					AztecAI.Utok2 = true;
					Object.FindObjectOfType<AztecGate>().ZatvorBranu();
				}
				else if (GameManager.GetIslandID() != 47 && !Object.FindObjectOfType<HintManager>().ShowHint(46))
				{
					AztecAI.Utok = true;
					Object.FindObjectOfType<AztecGate>().ZatvorBranu();
				}
				break;
			case "aztecArcher":
				if (GameManager.GetIslandID() == 47 && !Object.FindObjectOfType<HintManager>().ShowHint(47))
				{
					AztecAI.Utok2 = true;
					Object.FindObjectOfType<AztecGate>().ZatvorBranu();
				}
				else if (GameManager.GetIslandID() != 47 && !Object.FindObjectOfType<HintManager>().ShowHint(46))
				{
					AztecAI.Utok = true;
					Object.FindObjectOfType<AztecGate>().ZatvorBranu();
				}
				break;
			}
			if (aplicateExplosiveForce)
			{
				// Damage shrinks with scale: x scale 1 gives 25, and 0.5 gives 50. The force and
				// radius are applied only during the first frame.
				damegable.Hit(25f / base.transform.localScale.x, base.transform.position, 1, 3000f, 4f);
			}
			else
			{
				damegable.Hit(25f / base.transform.localScale.x, 1);
			}
			return;
		}
		// Targets without IDamegable are matched by tag and use their own damage methods.
		switch (coll.transform.tag)
		{
		case "Player":
			coll.gameObject.GetComponent<Stats>().HPMinus(25f / base.transform.localScale.x, base.transform.position, 10f);
			break;
		case "mojaOpica":
			Object.FindObjectOfType<PetAI>().Hit(Inventory.petId, coll.gameObject, 25f / base.transform.localScale.x, 1);
			break;
		case "villagerO":
			coll.gameObject.GetComponent<VillagerOAI>().Hit(25f / base.transform.localScale.x, 1);
			break;
		}
	}

	/// <summary>
	/// Each pass waits for the end of the frame and clears up to ten queued cells. For each cell it
	/// calls the block's OnBlockDestroy, empties the cell, and checks for water at y 21 or below.
	/// While cells remain, it starts itself again. After the last cell, it increments the TNT count
	/// when not in survival, clears the block's own cell and redraws the dirty chunks.
	/// </summary>
	private IEnumerator Rebuild()
	{
		yield return new WaitForEndOfFrame();
		int count = Mathf.Min(10, clearQueue.Count);
		for (int i = 0; i < count; i++)
		{
			if ((bool)Map.instance.GetBlock(clearQueue[0]).block)
			{
				Map.instance.GetBlock(clearQueue[0]).block.OnBlockDestroy(clearQueue[0]);
			}
			Map.instance.SetBlock(clearQueue[0], prazdny);
			if (clearQueue[0].y <= 21)
			{
				StartCoroutine(Builder.instance.CheckForAddingWater(true, clearQueue[0], Map.instance));
			}
			clearQueue.RemoveAt(0);
		}
		if (clearQueue.Count > 0)
		{
			StartCoroutine(Rebuild());
			yield break;
		}
		if (!GameManager.survival)
		{
			Inventory.pocetTNT++;
			foreach (Inventory inventory in Object.FindObjectsOfType<Inventory>())
			{
				inventory.SetTNT(Inventory.pocetTNT);
			}
		}
		MapBuilder.SetBlockAndRebuildLite(Map.instance, Vector3i.Floor(base.transform.position), prazdny);
		if ((int)base.transform.position.y <= 21)
		{
			StartCoroutine(Builder.instance.CheckForAddingWater(true, Vector3i.V3ToV3i(base.transform.position), Map.instance));
		}
		// Chunks missing from the grid are skipped.
		for (int j = 0; j < dirtyChunks.Count; j++)
		{
			Chunk chunk = Map.instance.grid.Get(dirtyChunks[j].x, dirtyChunks[j].y, dirtyChunks[j].z);
			if (chunk != null)
			{
				chunk.GetChunkRendererInstance().SetDirty();
			}
		}
	}

	/// <summary>
	/// Uses the squared distance from the blast centre, which is never 0 because ActivateBlock
	/// skips the centre. It cracks up to ten cells per frame and then starts Rebuild once the queue
	/// is empty.
	/// </summary>
	private IEnumerator Rebuild2(Vector3 pos)
	{
		yield return new WaitForEndOfFrame();
		int count = Mathf.Min(10, crackQueue.Count);
		for (int i = 0; i < count; i++)
		{
			float sqrDistance = (pos - (Vector3)crackQueue[0]).sqrMagnitude;
			DataBlock block = Map.instance.GetBlock(crackQueue[0]);
			if (crackQueue[0].y > 0 && !block.IsFluid() && !block.IsEmpty())
			{
				// An uncracked block (data 0) gets 15/hp·(hp − r) with r in [0, hp/d²]. For hp 4
				// and d² 2, r = 1 gives 11.25, which truncates to 11. A cracked block loses r in
				// [0, data/d²]: data 11 minus 3 gives 8.
				block.data = ((block.data <= 0) ? ((byte)(15f / block.block.hp * (block.block.hp - Random.Range(0f, block.block.hp / sqrDistance)))) : ((byte)(block.data - Random.Range(0f, block.data / sqrDistance))));
				// A value cut to 0 destroys the cell instead of storing the crack. Its chunk is
				// already in dirtyChunks from ActivateBlock.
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
		if (crackQueue.Count > 0)
		{
			StartCoroutine(Rebuild2(pos));
		}
		else
		{
			StartCoroutine(Rebuild());
		}
	}

	/// <summary>
	/// Any direction other than the four horizontal ones gives zero, so the linked cell is the
	/// block's own cell.
	/// </summary>
	private static Vector3i ToVector(BlockDirection dir)
	{
		if (dir == BlockDirection.LEFT)
		{
			return Vector3i.left;
		}
		if (dir == BlockDirection.RIGHT)
		{
			return Vector3i.right;
		}
		if (dir == BlockDirection.BACKWARD)
		{
			return Vector3i.back;
		}
		if (dir == BlockDirection.FORWARD)
		{
			return Vector3i.forward;
		}
		return Vector3i.zero;
	}
}
