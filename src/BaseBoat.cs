/*
 * A Unity base class for boats that players and other objects can ride. It handles collisions,
 * boarding, damage and destruction. Collisions go through DamageOnHit. A hit on a damageable
 * object trades speed-scaled damage between both sides. A hit on terrain wears or breaks the
 * voxels around the contact, charges the boat by the resistance it met, and marks the touched
 * chunks for redraw. Triggers parent riders under the boat and register them with
 * BoatColliderManager, and Update runs drag, flip damage, control hooks and edge pushback every
 * frame. All damage reaches HitWithoutReduction, and notDestroying makes sure OnDamageBoatDestroy
 * runs only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements IDamegable through Hit, KillOnHit, Kaput and Pasca, so other boats damage it through
/// the same interface it uses on them.
/// </summary>
public class BaseBoat : Boat, IDamegable{

	[Tooltip("Objects that constain Pet positions on Boat")]
	[Header("Items On Boat")]
	public GameObject[] pets;
	[Tooltip("Object that constain items on boat except player and item that cane control boat")]
	public GameObject items;
	[Tooltip("Object that constain items on boat that cane control boat except player")]
	public GameObject otherAIDrivers;

	/// <summary>
	/// Fetched lazily in Update; DamageOnHit does nothing while it is still null.
	/// </summary>
	protected Rigidbody rigibody;
	/// <summary>
	/// The looping engine sound; PlayBoatSounds starts a new one only while this is null, and
	/// Update destroys it on pause.
	/// </summary>
	protected GameObject boatSound;

	[SerializeField]
	protected Vector3[] hitPositions;
	protected float damageMoveTimer;
	/// <summary>
	/// Maps each struck object to the frame it was last hit, so one impact is not counted on
	/// several frames.
	/// </summary>
	protected Hashtable hitedObjects = new Hashtable();
	/// <summary>
	/// Progress of the upright lerp from 0 to 1; it starts at 1 so no lerp runs until SetLerpBoat
	/// resets it.
	/// </summary>
	protected float t = 1;
	protected Quaternion fromRotation;
	protected Quaternion toRotation;
	[SerializeField]
	protected GameObject boatChunks;

	[Header("Boat Movement")]
	[SerializeField]
	protected float forwardAcceleration = 15;
	[SerializeField]
	protected float backwardAcceleration = 10;
	[SerializeField]
	protected float maxSpeed = 60;
	[Header("Boat Damage")]
	public float damageReduction = 0.1f;
	[SerializeField]
	protected float maxDmgOnHit = 50;
	[Header("Boat Physics")]
	[SerializeField]
	protected float waterResistance = 1;
	/// <summary>
	/// Goes false once destruction begins, which stops collision and trigger handling and keeps
	/// destruction from running twice.
	/// </summary>
	protected bool notDestroying = true;
	[SerializeField]
	protected float damageBoatPer = 0.2f;
	[SerializeField]
	protected float damageBoatBy = 0.01f;

	protected virtual void OnCollisionEnter (Collision col){
		if (notDestroying && !col.collider.isTrigger) {
			DamageOnHit (col);
		}
	}

	/// <summary>
	/// t grows by deltaTime, so the straightening takes about one second; only ControlMove calls
	/// this, so it happens only while the boat is being driven.
	/// </summary>
	protected void LerpBoat(){
		if (t < 1) {
			t += Time.deltaTime;
			transform.rotation = Quaternion.Lerp (fromRotation, toRotation, t);
		}
	}

	/// <summary>
	/// Keeps the yaw but targets zero pitch and roll, and restarts the lerp from the current
	/// rotation.
	/// </summary>
	protected void SetLerpBoat(){
		t = 0;
		Vector3 dir = transform.rotation.eulerAngles;
		fromRotation = transform.rotation;
		toRotation = Quaternion.Euler (0, dir.y, 0);
	}

	protected virtual bool CaneDoDamageDamegable (GameObject g){
		// Objects parented anywhere under this boat, such as its own riders, take no ram damage.
		return g.transform.root != transform;
	}

	protected virtual void DamageOnHit (Collision col){
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || !rigibody || col.gameObject.tag == "ScorpionMother") {
			return;
		}
		GameObject g;
		// Layer 31 objects other than traps stand in for another object, which receives the hit.
		if (col.gameObject.layer == 31 && col.gameObject.tag != "enemyTrap") {
			g = col.gameObject.GetComponent<MobBoatTransfer> ().transferedObject;
		} else {
			g = col.gameObject;
		}

		// Example: a hit at frame 100 is stored; contact again at 103 fails 100+5>103? no,
		// 105>103, so 103 is stored and the call returns. Steady contact keeps refreshing the
		// entry and stays muted until a gap of at least 5 frames.
		if (hitedObjects.Contains(g)){
			if (((int)hitedObjects [g]) + 5 > Time.frameCount) {
				hitedObjects [g] = Time.frameCount;
				return;
			} else {
				hitedObjects [g] = Time.frameCount;
			}
		}
		else{
			hitedObjects.Add (g, Time.frameCount);
		}
		// The impact sound plays outside survival too, and only for these layers.
		if (playerIsOnBoat) {
			if (g.layer == 29 || g.layer == 22 || g.layer == 28) {
				Sound.Play (Sound.clip [134], col.contacts [0].point);
			}
		}

		if (!GameManager.survival) {
			return;
		}
		IDamegable damegable = g.GetComponent<IDamegable> ();
		Vector3 vector = col.relativeVelocity;
		float sqrMag = vector.sqrMagnitude;
		if ((damegable!=null || g.layer == 15) && CaneDoDamageDamegable(g)) {
			// Alignment of our own motion with the direction toward the struck object, clamped so
			// glancing or retreating hits give 0.
			float dot = Mathf.Clamp01 (Vector3.Dot (rigibody.velocity.normalized, (col.transform.position - transform.position).normalized)); 
			float mass = 1;
			Rigidbody rory = g.GetComponent<Rigidbody> ();
			if (rory) {
				// A 100 kg body gives 1; a 200 kg body gives 0.5, halving the damage it takes and
				// doubling ours.
				mass = 100 / rory.mass;
			}

			// Below a relative speed of 10 this is negative and clamps to 0. Example: speed 15
			// gives 225-100=125, dot 0.8 gives 100, mass 1 gives enemy 50 (capped) and boat 25,
			// and Hit then scales the boat's share to 2.5 HP.
			float damage = (sqrMag - 100) * dot;
			float enemyDamage = Mathf.Clamp(damage * mass, 0, maxDmgOnHit);
			float boatDamage = Mathf.Clamp(damage / mass / 4, 0, maxDmgOnHit);
			// The boat takes damage only when the other side does.
			if (enemyDamage > 0) {
				int otherPlayer = 0;
				if (damegable != null) {
					// other is boat
					if (damegable is BaseBoat) {
						damegable.Hit (enemyDamage, transform.position, playerIsOnBoat?1:0, enemyDamage, 0);
						BaseBoat bb = damegable as BaseBoat;
						// Tells the own Hit that the other boat was carrying the player.
						if (bb != null && bb.playerIsOnBoat) {
							otherPlayer = 1;
						}
					// other dont
					} else {
						damegable.Hit (enemyDamage, transform.position, playerIsOnBoat?1:0, enemyDamage, 0);
					}
				} else if (g.layer == 15) {
					// Layer 15 objects without IDamegable take damage through Stats instead.
					g.GetComponent<Stats> ().HPMinus (enemyDamage, transform.position);
				}
				// this is boat
				Hit(boatDamage, otherPlayer);
				if (playerIsOnBoat) {
					HintManager.instance.ShowHint (19);
				}
			}
		} else if(g.layer == MapLOD.terrainLayer || g.layer == MapLOD.terrainDetailLayer || (g.layer == MapLOD.objectPartLayer && g.tag == "Door") || (g.layer == 31 && g.tag == "enemyTrap")){
			// Unlike the ram branch, there is no direction or mass factor, only speed squared past
			// 100.
			float damage = Mathf.Clamp(sqrMag - 100, 0, maxDmgOnHit);
			List<Vector3i> hitPositions = new List<Vector3i>();
			// Collects the distinct contact voxels inside the map (x and z from 0 to Map.size-1, y
			// no higher than 80).
			foreach (ContactPoint point in col.contacts) {
				Vector3i position = Vector3i.V3ToV3i(point.point);
				if (position.x < 0 || position.x > (Map.size -1) || position.z < 0 || position.z > (Map.size -1) || position.y > 80) continue;
				if (!hitPositions.Contains(position)){
					hitPositions.Add (position);
				}
			}
			foreach (Vector3 point in this.hitPositions) {
				Vector3i position = Vector3i.V3ToV3i(transform.TransformPoint (point));
				if (position.x < 0 || position.x > (Map.size -1) || position.z < 0 || position.z > (Map.size -1) || position.y > 80) continue;
				if (!hitPositions.Contains(position)){
					hitPositions.Add (position);
				}
				// When a hull voxel's height is anything other than 20, the same x and z at height
				// 10 is also queued.
				if (position.y != 20) {
					position = new Vector3i (position.x, 10, position.z);
					if (!hitPositions.Contains(position)){
						hitPositions.Add (position);
					}
				}
			}
			// chunks need a full mesh rebuild; chunksPuklina need only the block-damage refresh.
			List<ChunkPosition> chunks = new List<ChunkPosition> ();
			List<ChunkPosition> chunksPuklina = new List<ChunkPosition> ();
			int control2 = 0;
			// Accumulated resistance starting at 1; it sets the boat's own damage after the loop.
			float resB = 1;
			// A while loop because beds and doors append their other half during the pass; the
			// Contains checks keep the list finite.
			while (control2 < hitPositions.Count) {
				Vector3i positionI = hitPositions[control2];
				DataBlock block = Map.instance.GetBlock(positionI);
				if (block.block && block.block.canBeDamaged && !block.IsFluid() && !block.IsEmpty()) {
					if (block.block is GameObjectBlock) {
						// With no impact damage (relative speed 10 or less), object blocks are
						// left untouched.
						if (damage <= 0) {
							control2++;
							continue;
						}
						if (block.block.IsBed()) {
							Vector3i secoundPos;
							// Block 425 finds its partner one step along its direction, and other
							// beds one step against it.
							if (block.block.blockID == 425) {
								secoundPos = new Vector3i (positionI.x, positionI.y, positionI.z) + ToVector (block.direction);
							} else {
								secoundPos = new Vector3i (positionI.x, positionI.y, positionI.z) - ToVector (block.direction);
							}
							if (!hitPositions.Contains(secoundPos)){
								hitPositions.Add (secoundPos);
							}
						} else if (block.block.IsDoor()) {
							Vector3i secoundPos;
							// Block 224 finds its partner below, and other doors above.
							if (block.block.blockID == 224) {
								secoundPos = new Vector3i(positionI.x, positionI.y - 1, positionI.z);
							} else {
								secoundPos = new Vector3i(positionI.x, positionI.y + 1, positionI.z);
							}
							if (!hitPositions.Contains(secoundPos)){
								hitPositions.Add (secoundPos);
							}
						} else if (block.block.blockID == 215) {
							// Block 215 is not removed and adds no resistance; its named actor
							// gets a 0.2–0.4 s fuse if it is not already on.
							GameObject actor = GameObject.Find ("Explosive Block#" + positionI.x + "#" + positionI.y + "#" + positionI.z);
							if (actor && actor.transform.childCount > 0 && !actor.GetComponent<ExplosiveBlockAc>().on) {
								actor.transform.GetChild (0).GetComponent<ExplosiveBlock> ().Play (Random.Range (0.2f, 0.4f));
							}
							control2++;
							continue;
						}
						// Blocks 63 and 15 add 5 resistance, and other object blocks add 20.
						resB += (block.block.blockID == 63 || block.block.blockID == 15) ? 5 : 20;
						if (block.block && block.block.newItem) {
							GameObject newSmallCube = GameObject.Instantiate (Builder.instance._smallCube, new Vector3 (positionI.x + Random.Range (0.25f, 0.75f), positionI.y + Random.Range (0.25f, 0.75f), positionI.z + Random.Range (0.25f, 0.75f)), new Quaternion (0, 0, 0, 0));
							newSmallCube.GetComponent<SmallCubeCollision> ().block = block.block.newItem;
						}
						// This removal rebuilds the mesh itself, so these positions are not added
						// to chunks.
						MapBuilder.SetBlockAndRebuildLite (Map.instance, positionI, new DataBlock ());

						if (positionI.y < 21)
						{
                            StartCoroutine(Builder.instance.CheckForAddingWater(true , positionI, Map.instance));
						}

                        if (Options1.instance.smallcubes && CutCube.createCutCube != null)
                        {
                            CutCube.createCutCube((Vector3)positionI + Vector3.one * 0.5f, block.block.name);
                        }
                        control2++;
						continue;
					} else {
						// data 0 means full hp; data 1–15 maps linearly to 0 through
						// blockHP-halfB. Example: blockHP 4, data 0 and sqrMag 400 give winB =
						// 4-400/800 = 3.5, which is above 0.25, so data becomes
						// (byte)(15*3.5/3.75) = 14. This uses raw sqrMag, so it applies below
						// speed 10 too.
						float blockHP = block.block.hp;
						float halfB = blockHP / 16;
						float hpB = block.data > 0?Mathf.Lerp (0, blockHP - halfB, block.data / 15f):blockHP;

						// Resistance grows by the block's hp whether the block cracks or breaks.
						resB += blockHP;
						float winB = hpB - sqrMag/(blockHP*blockHP*50);
						if (winB > halfB) {
							byte dataB = (byte)Mathf.Lerp (0, 15, winB / (blockHP - halfB));
							block.data = dataB;
							// Blocks that cannot show cracks skip the write and the redraw.
							if (!block.block.canPuklina) {
								control2++;
								continue;
							}
							Map.instance.SetBlock (positionI, block);
							ChunkPosition chunk = WorldPosition.ToChunkPosition (positionI);
							// A chunk already queued for a full rebuild needs no crack-only
							// refresh.
							if (!chunks.Contains (chunk) && !chunksPuklina.Contains (chunk)) {
								chunksPuklina.Add (chunk);
							}
						} else {
							block.block.OnBlockDestroy(positionI);
							Map.instance.SetBlock (positionI, new DataBlock ());
							// Notifies neighbours outside the hit list.
							foreach (Vector3i dirB in Vector3i.directions) {
								if (!hitPositions.Contains (positionI + dirB)) {
									Block bloc = Map.instance.GetBlock (positionI + dirB).block;
									if (bloc) {
										bloc.OnNeighborBlockChanged (positionI + dirB, positionI);
									}
								}
							}
							SunLightComputer.RemoveBlock (SunLightmap.instance, Map.instance, positionI);
							GlowLightComputer.RemoveBlock (GlowLightmap.instance, Map.instance, positionI);
							GameObject newSmallCubeB = GameObject.Instantiate (Builder.instance._smallCube, new Vector3 (positionI.x + Random.Range (0.25f, 0.75f), positionI.y + Random.Range (0.25f, 0.75f), positionI.z + Random.Range (0.25f, 0.75f)), new Quaternion (0, 0, 0, 0));
							newSmallCubeB.GetComponent<SmallCubeCollision> ().block = block.block;

							// Checks water inflow at height 21 or below, one level higher than the
							// object-block path.
							if (positionI.y <= 21)
							{
								Builder.instance.CorontineCheckForAddingWater(true, positionI, Map.instance);
							}

							ChunkPosition chunkB = WorldPosition.ToChunkPosition (positionI);
							if (!chunks.Contains (chunkB)) {
								chunks.Add (chunkB);
							}
							// A block on a chunk face (local 0 or 15) also dirties the adjacent
							// chunk, whose mesh borders the removed block.
							LocalPosition localPositionB = WorldPosition.ToLocalPosition (positionI);
							ChunkPosition chunkPositionB = (chunkB - Vector3i.right);
							if (localPositionB.x == 0 && !chunks.Contains (chunkPositionB)) {
								chunks.Add (chunkPositionB);
							}
							chunkPositionB = (chunkB - Vector3i.up);
							if (localPositionB.y == 0 && !chunks.Contains (chunkPositionB)) {
								chunks.Add (chunkPositionB);
							}
							chunkPositionB = (chunkB - Vector3i.forward );
							if (localPositionB.z == 0 && !chunks.Contains (chunkPositionB)) {
								chunks.Add (chunkPositionB);
							}
							chunkPositionB = (chunkB + Vector3i.right );
							if (localPositionB.x == 15 && !chunks.Contains (chunkPositionB)) {
								chunks.Add (chunkPositionB);
							}
							chunkPositionB = (chunkB + Vector3i.up);
							if (localPositionB.y == 15 && !chunks.Contains (chunkPositionB)) {
								chunks.Add (chunkPositionB);
							}
							chunkPositionB = (chunkB + Vector3i.forward);
							if (localPositionB.z == 15 && !chunks.Contains (chunkPositionB)) {
								chunks.Add (chunkPositionB);
							}

                            if (Options1.instance.smallcubes && CutCube.createCutCube != null)
                            {
                                CutCube.createCutCube((Vector3)positionI + Vector3.one * 0.5f, block.block.name);
                            }
                        }
					}
				}
				control2++;
			}

			// Example: damage 50 and resB 1+20+4 = 25 give 12.5, which damageReduction scales to
			// 1.25 HP; the floor of 2 makes any counted terrain touch cost at least 0.2 HP.
			Hit(Mathf.Clamp(damage * resB / 100, 2, maxDmgOnHit), 0);
			if (playerIsOnBoat) {
				HintManager.instance.ShowHint (19);
			}

			// Rebuilds run after all edits, so each chunk redraws once.
			foreach (ChunkPosition pos in chunks) {
				Chunk chunkB = Map.instance.grid.Get (pos);
				if (chunkB != null) {
					chunkB.GetChunkRendererInstance ().SetDirty ();
				}
			}
			foreach (ChunkPosition pos in chunksPuklina) {
				if (chunks.Contains(pos)) {
					continue;
				}
				Chunk chunkB = Map.instance.grid.Get (pos);
				if (chunkB != null) {
					chunkB.GetChunkRendererInstance ().SetDirtyPuklina ();
				}
			}
		}
	}
		
	/// <summary>
	/// Directions other than the four horizontal ones map to zero.
	/// </summary>
	protected static Vector3i ToVector (BlockDirection dir){
		if (dir == BlockDirection.LEFT) {
			return Vector3i.left;
		} else if (dir == BlockDirection.RIGHT) {
			return Vector3i.right;
		} else if (dir == BlockDirection.BACKWARD) {
			return Vector3i.back;
		} else if (dir == BlockDirection.FORWARD) {
			return Vector3i.forward;
		} else {
			return Vector3i.zero;
		}
	}
		
	/// <summary>
	/// A solid collider of an unparented object boards it by kind; a trigger collider on a direct
	/// child of the boat makes the player leave.
	/// </summary>
	protected virtual void OnTriggerEnter (Collider col){
		if (notDestroying){
			GameObject otherObject;
			if (col.gameObject.layer == 31 && col.gameObject.tag != "enemyTrap") {
				otherObject = col.gameObject.GetComponent<MobBoatTransfer> ().transferedObject;
			} else {
				otherObject = col.gameObject;
			}
			if (!col.isTrigger) {
				// Objects already parented somewhere are not boarded.
				if (otherObject.transform.parent == null) {
					IBotable bota = otherObject.GetComponent<IBotable> ();
					if (bota != null) {
						if (bota.IsPlayer) {
							BoatPlayer (bota);
							OnBoatEnter ();
							SetLerpBoat ();
						} else if (bota.IsPet) {
							BoatPet (bota);
						} else {
							BoatItemMobEnemy (bota);
						}
					}
				}
			} else {
				if (otherObject.transform.parent == transform) {
					IBotable bota = otherObject.GetComponent<IBotable> ();
					if (bota != null && bota.IsPlayer) {
						UnboatPlayer (bota);
					}
				}
			}
		}
	}

	protected virtual void OnTriggerExit (Collider col){
		if (notDestroying && !col.isTrigger) {
			GameObject otherObject;
			if (col.gameObject.layer == 31 && col.gameObject.tag != "enemyTrap") {
				otherObject = col.gameObject.GetComponent<MobBoatTransfer> ().transferedObject;
			} else {
				otherObject = col.gameObject;
			}
			// Only riders somewhere under this boat can leave it.
			if (otherObject.transform.root == transform) {
				IBotable bota = otherObject.GetComponent<IBotable> ();
				if (bota != null) {
					if (bota.IsPlayer) {
						UnboatPlayer (bota);
					} else if (bota.IsPet) {
						UnboatPet (bota);
					} else {
						UnBoatItemMobEnemy (bota);
					}
				}
			}
		}
	}

	protected virtual void UnboatAll(){
		if (playerIsOnBoat) {
			UnboatPlayer (player);
		}
		if (petIsOnBoat) {
			UnboatPet (pet);
		}
		// Runs in reverse because each UnBoatItem unparents the child and shifts later indices;
		// every rider except the player is aligned.
		for (int i = items.transform.childCount - 1; i >= 0; i--) {
			Transform t = items.transform.GetChild (i);
			IBotable bota = t.gameObject.GetComponent<IBotable> ();
			UnBoatItem (bota, !bota.IsPlayer);
		}
	}

	/// <summary>
	/// Boarding is refused for a rider that is Kaput or while the boat is flipping; the player is
	/// parented to the boat root without alignment.
	/// </summary>
	protected virtual void BoatPlayer (IBotable player){
		Debug.Log ("Boat Player");
		if (CheckForBoatItemFail (player)) {
			return;
		}
		Debug.Log ("Boat Player2");
		this.player = player;
		player.UpdateBoat (true, this);

		player.UpdateBoat (HP);

		BoatItem (player, gameObject.transform, false);
	}

	/// <summary>
	/// Also clears the boat link of the current Inventory.opica pet, then runs the OnBoatExit hook
	/// last.
	/// </summary>
	public virtual void UnboatPlayer (IBotable player){
		Debug.Log ("UnBoat Player");
		if (CheckForUnBoatItemFail (player)) {
			return;
		}
		Debug.Log ("UnBoat Player2");
		this.player = null;

		player.UpdateBoat (false, null);
		if (Inventory.opica) {
			IBotable petB = Inventory.opica.GetComponent<IBotable> ();
			if (petB != null) {
				petB.UpdateBoat (null);
			}
		}

		UnBoatItem (player, false);
		OnBoatExit ();
	}
		
	protected virtual void BoatPet (IBotable pet){
		if (CheckForBoatItemFail (pet)) {
			return;
		}
		this.pet = pet;

		BoatItem (pet, gameObject.transform, true);
	}
		
	protected virtual void UnboatPet (IBotable pet){
		if (CheckForUnBoatItemFail (pet)) {
			return;
		}
		this.pet = null;

		UnBoatItem (pet, true);
	}

	/// <summary>
	/// Matches pet with Inventory.opica. An outdated pet is moved to the items container, and opica
	/// is adopted when it sits anywhere under this boat.
	/// </summary>
	public virtual void UpdatePet (){
		if (petIsOnBoat) {
			if (Inventory.opica) {
				if (Inventory.opica != pet.myGameobject) {
					pet.myTransform.SetParent (items.transform);
					pet = null;
					if (Inventory.opica.transform.root == transform) {
						Inventory.opica.transform.SetParent (transform);
						pet =  Inventory.opica.GetComponent<IBotable> ();
					}
				}
			} else {
				pet.myTransform.SetParent (items.transform);
				pet = null;
			}
		} else if (Inventory.opica && Inventory.opica.transform.root == transform) {
			Inventory.opica.transform.SetParent (transform);
			pet = Inventory.opica.GetComponent<IBotable> ();
		}
	}

	protected virtual void BoatItemMobEnemy (IBotable item){
		if (CheckForBoatItemFail (item)) {
			return;
		}
		BoatItem (item, items.transform, true);
	}

	protected virtual void UnBoatItemMobEnemy (IBotable item){
		if (CheckForUnBoatItemFail (item)) {
			return;
		}
		UnBoatItem (item, true);
	}

	/// <summary>
	/// Optionally keeps only yaw relative to the boat and resets scale, then registers the local
	/// position with BoatColliderManager under this boat's id.
	/// </summary>
	protected virtual void BoatItem (IBotable item, Transform parent, bool align){
		item.myTransform.SetParent (parent.transform);
		if (align) {
			item.myTransform.localEulerAngles = new Vector3(0, item.myTransform.localEulerAngles.y, 0);
		}
		item.myTransform.localScale = Vector3.one;
		BoatColliderManager.instance.AddItemToFakeBoat (item.myGameobject, gameObject, id, item.myTransform.localPosition);
		item.SetBoat ();
	}

	/// <summary>
	/// Mirror of BoatItem; alignment keeps world yaw.
	/// </summary>
	protected virtual void UnBoatItem (IBotable item, bool align){
		item.myTransform.SetParent (null);
		if (align) {
			item.myTransform.eulerAngles = new Vector3(0, item.myTransform.eulerAngles.y, 0);
		}
		item.myTransform.localScale = Vector3.one;
		BoatColliderManager.instance.RemoveItemFromFakeBoat(item.myGameobject, gameObject, id);
		item.UnsetBoat ();
	}

	protected virtual bool CheckForBoatItemFail(IBotable item){
		return CheckForUnBoatItemFail (item) || BoatIsFlipingOver ();
	}

	/// <summary>
	/// A Kaput rider can neither board nor leave.
	/// </summary>
	protected virtual bool CheckForUnBoatItemFail(IBotable item){
		IDamegable damegable = item.myGameobject.GetComponent<IDamegable> ();
		return damegable != null && damegable.Kaput;
	}
		
	/// <summary>
	/// Returns the pet spot farthest from Inventory.instance; it is null when pets is empty.
	/// </summary>
	public GameObject FindPetPos(){
		float maxDist = 0;
		GameObject g = null;
		foreach (GameObject petI in pets) {
			float distI = (petI.transform.position - Inventory.instance.transform.position).sqrMagnitude;
			if (distI > maxDist) {
				g = petI;
				maxDist = distI;
			}
		}
		return g;
	}

	protected void Update (){
		// While paused or loading, the sound is dropped and no physics or control runs.
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying) {
			Destroy (boatSound);
			OnPause ();
			return;
		}

		if (hitedObjects.Count > 0) {
			// Removes at most one entry older than 5 frames per frame; the break is needed because
			// changing the Hashtable mid-foreach throws.
			foreach (DictionaryEntry hitedObject in hitedObjects) {
				if (((int)hitedObject.Value) + 5 < Time.frameCount) {
					hitedObjects.Remove (hitedObject.Key);
					break;
				}
			}
		}
		if (!rigibody) {
			rigibody = GetComponent<Rigidbody> ();
		}
		// In survival, 10/damageReduction times damageReduction gives 10 HP per second; outside
		// survival, the boat dies at once. Riders are thrown off either way.
		if (BoatIsFlipingOver ()) {
			if (GameManager.survival) {
				Hit (10 / damageReduction * Time.deltaTime, 0);
			} else {
				KillOnHit (0, Vector3.zero, 0, 0, 0);
			}
			UnboatAll ();
		}

		if (rigibody) {
			// Full drag at a height of 20.7 or lower, fading to none at 21.7. Example: at 21.2 the
			// factor is 0.5.
			rigibody.velocity *= (1 - Time.deltaTime * waterResistance * Mathf.Clamp01(1 - (transform.position.y - 20.7f)));
		}
		ControlBoat ();
		Vector3 position;
		// When the player is aboard, the edge test uses the player's position.
		if (playerIsOnBoat) {
			position = player.myTransform.position;
		} else {
			position = transform.position;
		}
		if (EndOfMap (position)) {
			OnExitMap (position);
		}
		PlayBoatSounds ();
	}

	protected virtual bool BoatIsFlipingOver(){
		Vector3 rotation = transform.rotation.eulerAngles;
		float x2 = Mathf.Abs (rotation.x);
		float z2 = Mathf.Abs (rotation.z);
		// Euler angles run 0–360, so a value between 45 and 315 means a tilt of more than 45°
		// either way.
		return (x2 > 45 && x2 < 315) || (z2 > 45 && z2 < 315);
	}

	public static bool EndOfMap(Vector3 position){
		return position.x <= 2.5f || position.x >= 317.5f || position.z <= 2.5f || position.z > 317.5f;
	}

	protected virtual bool CaneControlBoat (){
		// Driving needs the player aboard with crafting012 at 0, no sleep, and no active swim
		// motor.
		return playerIsOnBoat && Inventory.crafting012 == 0 && !GameState.sleep && TestPlayerOnBoat(player.myTransform);
	}

	protected virtual bool TestPlayerOnBoat (Transform t){
		CharacterMotorSwimming motor = t.GetComponent<CharacterMotorSwimming> ();
		// Also toggles the boat HUD as a side effect.
		bool result = !motor || !motor.enabled;
		Stats.instance.showBoatStatOnInterface = result;
		return result;
	}

	protected virtual void OnBoatEnter (){
	}

	protected virtual void OnBoatExit (){
	}

	protected virtual void ControlBoat (){
		if (CaneControlBoat()) {
			ControlMove (ControlsInput ());
		}
	}

	/// <summary>
	/// Returns no input; subclasses supply it.
	/// </summary>
	protected virtual Vector3 ControlsInput (){
		return Vector3.zero;
	}

	/// <summary>
	/// Straightens first, then lets the subclass apply forces, then caps speed.
	/// </summary>
	protected virtual void ControlMove(Vector3 direction){
		LerpBoat ();
		OnControlMove (direction);
		rigibody.velocity = FastClampMagnitude(rigibody.velocity, maxSpeed);
	}

	protected virtual void OnControlMove(Vector3 direction){
	}

	protected virtual void OnPause (){
	}

	/// <summary>
	/// Replaces velocity with an inward push of 10×waterResistance; at corners both axes add into a
	/// diagonal.
	/// </summary>
	protected virtual void OnExitMap (Vector3 position){
		Vector3 addFoceDir = Vector3.zero;
		if (position.x <= 2.5f) {
			addFoceDir += Vector3.right;
		} else if (position.x >= 317.5f) {
			addFoceDir -= Vector3.right;
		}
		if (position.z <= 2.5f) {
			addFoceDir += Vector3.forward;
		} else if (position.z >= 317.5f) {
			addFoceDir -= Vector3.forward;
		}
		rigibody.velocity = addFoceDir * 10 * waterResistance;
	}

	/// <summary>
	/// The position, force and radius arguments are ignored.
	/// </summary>
	public virtual void Hit(float damage, Vector3 enemy, int player, float force, float radius) {
		Hit (damage, player);
	}

	public virtual void Hit(float damage, int player) {
		HitWithoutReduction (damage * damageReduction, player);
	}

	/// <summary>
	/// HP may go below zero; SetHPBar shows it as 0.
	/// </summary>
	public virtual void HitWithoutReduction(float damage, int player) {
		HP -= damage;
		SetHPBar ();
		if (HP <= 0 && notDestroying) {
			notDestroying = false;
			OnDamageBoatDestroy ();
		}
	}
		
	/// <summary>
	/// Only this path bumps Inventory.pocetBoat and pushes it to Inventory before destruction.
	/// </summary>
	public virtual void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius) {
		HP = 0;
		if (notDestroying) {
			Inventory.pocetBoat++;
			Inventory.instance.SetBoat (Inventory.pocetBoat);
			notDestroying = false;
			OnDamageBoatDestroy ();
		}
	}

	public virtual bool Kaput {
		get {
			return HP <= 0; 
		}
		// Setting true destroys the boat once; false does nothing.
		set {
			if (value && notDestroying) {
				notDestroying = false;
				HP = 0;
				OnDamageBoatDestroy ();
			}
		}
	}

	/// <summary>
	/// Always false; writes are ignored.
	/// </summary>
	public bool Pasca {
		get {
			return false;
		}
		set {
		}
	}

	/// <summary>
	/// Riders are unparented before Destroy so they are not removed with the boat; Unity defers the
	/// destroy, so CreateChunks can still read the transform.
	/// </summary>
	protected virtual void OnDamageBoatDestroy(){
		UnboatAll ();
		BoatColliderManager.instance.OnDestroyBoat (gameObject);
		Destroy (gameObject);
		if (GameManager.survival) {
			CreateChunks ();
		}
	}

	protected virtual void CreateChunks (){
		if (!boatChunks) {
			return;
		}
		GameObject chunks = (GameObject)Instantiate (boatChunks, transform.position, transform.rotation);
		foreach (Transform t in chunks.transform) {
			// Pieces vanish at random between 30 and 40 s, and the root at 40 s.
			Destroy (t.gameObject, Random.Range (30, 40f));
		}
		Sound.Play (Sound.clip [135], chunks, 1);
		Destroy (chunks, 40);
	}

	public virtual void SetHPBar (){
		if (playerIsOnBoat) {
			Stats.instance.UpdateBoat (HP < 0 ? 0 : HP);
		}
	}

	protected virtual void PlayBoatSounds(){
		if (playerIsOnBoat && !boatSound) {
			// The integer Random.Range excludes 120, so clip 117, 118 or 119 plays.
			Sound.Play (Sound.clip [Random.Range (117, 120)], gameObject, "mbSound", 1f, false, out boatSound);
		}
	}

	/// <summary>
	/// Estimates the horizontal length as 1.414·min + (max−min), ignoring y. Example: (3,4) gives
	/// 5.242 against a true 5.
	/// </summary>
	protected float FastMagnitude(Vector3 velocity){
		float absX = Mathf.Abs (velocity.x);
		float absZ = Mathf.Abs (velocity.z);
		if (absX > absZ) {
			return absZ * 1.414f + absX - absZ;
		} else {
			return absX * 1.414f + absZ - absX;
		}
	}
	protected Vector3 FastClampMagnitude(Vector3 velocity, float maxMagnitude){
		float mag = FastMagnitude (velocity);
		if (mag > maxMagnitude) {
			// Scales the whole vector, y included.
			return velocity * maxMagnitude / mag;
		}
		return velocity;
	}

	protected virtual void DamageBoatOnMove(){
		if (!GameManager.survival) {
			return;
		}
		// At most one tick per call, and the remainder carries over, so wear builds evenly over
		// time.
		if (damageBoatPer < damageMoveTimer) {
			damageMoveTimer -= damageBoatPer;
			HitWithoutReduction (damageBoatBy, 0);
		}
		damageMoveTimer += Time.deltaTime;
	}
}
