/*
 * Runs one dropped item stack lying in the voxel world. On creation it parents itself to its
 * chunk, builds its icon texture and count labels, and then falls through empty or fluid cells. It
 * despawns after 30 seconds unless a spawner made it, and it merges with touching stacks of the
 * same name up to 100. Pickup starts in OnTriggerStay, which tests the inventory and tweens the
 * item to its owner; the iTween oncomplete callback AddToInventory then moves the count over.
 * Animals that touch food eat it, get tamed or get upgraded, and the static idgroup list limits
 * this work to one or two items per frame.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class SmallCubeCollision : MonoBehaviour
{
	/// <summary>
	/// autoSpawn and kurkaSpawn both exempt the item from the 30 second despawn. Only autoSpawn
	/// makes OnDestroy hand a spawn point back to SpawnBlock, using this object's ZoSpawnu data.
	/// </summary>
	public bool autoSpawn;

	public bool kurkaSpawn;

	/// <summary>
	/// The collider whose inventory test failed most recently. OnTriggerStay ignores it while
	/// timewait runs, and in the pet branches it is the pet, not the player.
	/// </summary>
	private GameObject playerGO;

	private ZoSpawnu zoSpawnu;

	/// <summary>
	/// Fall step added once per Update call and not scaled by Time.deltaTime, so the fall speed
	/// follows the frame rate.
	/// </summary>
	private float down = 0.2f;

	/// <summary>
	/// Set while the item is being tweened away or absorbed by a merge. It halts falling and blocks
	/// further pickup and feeding.
	/// </summary>
	public bool stopmoving;

	/// <summary>
	/// Awake clears this flag, so it can only be true in Start if it was set after instantiation;
	/// Start then sends the item straight to the player.
	/// </summary>
	public bool mozesMove;

	public Block block;

	/// <summary>
	/// Stack size shown on the labels. Merging caps it at 100.
	/// </summary>
	public int count = 1;

	private bool destroyMaterials;

	/// <summary>
	/// Sent as the last field of the string passed to AddItemToInventory; the pickup tests send 0
	/// in that place.
	/// </summary>
	public float hp;

	/// <summary>
	/// Seconds counted toward the 30 second despawn. A merge keeps the lower of the two timers, so
	/// the merged stack lasts as long as the newer one.
	/// </summary>
	private float time;

	public Renderer rend;

	/// <summary>
	/// Gates merging in OnTriggerEnter, and both colliding items must have it set.
	/// </summary>
	public bool readyToSplit;

	/// <summary>
	/// Cooldown in seconds, set to 3 after a failed inventory test.
	/// </summary>
	private float timewait;

	public TextMesh textMesh;

	public string voxelColorInShaderName = "_VoxelColor";

	/// <summary>
	/// The voxel colour last written to the materials. SetVoxel compares against it to skip writes
	/// that change nothing.
	/// </summary>
	private Color mainColor;

	/// <summary>
	/// Instance IDs of every started item, added in Start and removed in OnDestroy. SomNaRade
	/// indexes into it by frame count.
	/// </summary>
	public static List<int> idgroup;

	/// <summary>
	/// True while this object's tweens are paused, so Pause and Resume are each called once per
	/// change of game state.
	/// </summary>
	private bool itweenpause;

	/// <summary>
	/// Icon texture built in Start and destroyed in OnDestroy.
	/// </summary>
	private Texture2D tex;

	private void Awake()
	{
		mozesMove = false;
		// The position is floored to an integer cell and mapped to its chunk, so the item can
		// become a child of that chunk's renderer object.
		ChunkPosition chunkPos = WorldPosition.ToChunkPosition(Vector3i.V3ToV3i(base.transform.position));
		// The chunk grid is Map.sizeChunks wide and ChunkGrid.HEIGHT (8) chunks high. An item spawned
		// outside it has no chunk to parent to and is destroyed.
		if (chunkPos.x < 0 || chunkPos.x >= Map.sizeChunks || chunkPos.y < 0 || chunkPos.y >= ChunkGrid.HEIGHT || chunkPos.z < 0 || chunkPos.z >= Map.sizeChunks)
		{
			print("! ryba zdochla mimo ostrova");
			Object.Destroy(base.gameObject);
			return;
		}
		GameObject chunkObject = Map.instance.grid.GetChunkInstance(chunkPos).GetChunkRendererInstance().gameObject;
		base.transform.parent = chunkObject.transform;
	}

	private void Start()
	{
		destroyMaterials = true;
		SmallCubeCollision.idgroup.Add(base.gameObject.GetInstanceID());
		// Items whose block has ibaBuranie or oblecenie set never merge. A stack that already
		// holds 100 starts out unable to merge.
		readyToSplit = !block.ibaBuranie && !block.oblecenie && count < 100;
		tex = new Texture2D(block.GetIcoWidth(), block.GetIcoHeight(), block.GetIcoFormat(), false);
		Color[] pixels = new Color[tex.width * tex.height];
		block.GetIcoPixels(out pixels);
		tex.SetPixels(pixels);
		tex.wrapMode = TextureWrapMode.Clamp;
		// Point filtering and clamping keep the small icon's pixels sharp on the cube faces.
		tex.filterMode = FilterMode.Point;
		tex.Apply();
		// Each child holds the icon renderer on its first child, and that child's first two
		// children are the two count labels. The labels are left blank for a single item.
		for (int i = 0; i < base.transform.childCount; i++)
		{
			base.transform.GetChild(i).GetChild(0).GetComponent<Renderer>().material.mainTexture = tex;
			if (count <= 1)
			{
				continue;
			}
			for (int j = 0; j < 2; j++)
			{
				base.transform.GetChild(i).GetChild(0).GetChild(j).GetComponent<TextMesh>().text = count.ToString();
			}
		}
		// Merging, the pickup strings, the backpack despawn check and every feeding rule compare
		// transform.name, so the name must equal the block name.
		base.gameObject.transform.name = block.name;
		time = 0f;
		if (mozesMove)
		{
			MoveToPlayer();
		}
		zoSpawnu = GetComponent<ZoSpawnu>();
		InitVoxel();
	}

	private void Update()
	{
		// While the map generates, or the game is paused or not playing, the item freezes: it does
		// no falling, no timers and no tweens.
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
		{
			if (!itweenpause)
			{
				iTween.Pause(base.gameObject);
				itweenpause = true;
			}
			return;
		}
		if (itweenpause)
		{
			iTween.Resume(base.gameObject);
			itweenpause = false;
		}
		SetVoxel();
		if (!autoSpawn && !kurkaSpawn)
		{
			if (time < 30f)
			{
				time += Time.deltaTime;
			}
			else
			{
				// Despawning any of the three backpack items clears Inventory.instance.bagInInv.
				if (base.transform.name == "Small Backpack" || base.transform.name == "Backpack" || base.transform.name == "Big Backpack")
				{
					Inventory.instance.bagInInv = false;
				}
				Object.Destroy(base.gameObject);
			}
		}
		// A stopped item neither falls nor counts down timewait, because this return comes before
		// the cooldown step.
		if (stopmoving)
		{
			return;
		}
		Map map = Map.instance;
		Vector3i cell = Vector3i.Floor(base.transform.position);
		// Example: an item at y 5.6 in an empty cell above solid ground drops 0.2 per frame to 5.4
		// and then 5.2. At a fraction of 0.2, which is not above 0.25, it stops and plays its
		// animation. An empty or fluid cell below keeps it falling.
		if (map.GetBlock(cell + Vector3i.down).block == null || map.GetBlock(cell + Vector3i.down).IsFluid())
		{
			base.transform.position += Vector3.down * down;
		}
		else if (map.GetBlock(cell).block == null || map.GetBlock(cell).IsFluid())
		{
			if (base.transform.position.y % 1f > 0.25f)
			{
				base.transform.position += Vector3.down * down;
			}
			else
			{
				for (int i = 0; i < base.transform.childCount; i++)
				{
					if (!base.transform.GetChild(i).GetChild(0).GetComponent<Animation>().isPlaying)
					{
						base.transform.GetChild(i).GetChild(0).GetComponent<Animation>().Play();
					}
				}
			}
		}
		else
		{
			// The item's own cell is solid, so the item is removed.
			if (base.transform.name == "Small Backpack" || base.transform.name == "Backpack" || base.transform.name == "Big Backpack")
			{
				Inventory.instance.bagInInv = false;
			}
			// Object.Destroy takes effect at the end of the frame, so the timewait step below
			// still runs.
			Object.Destroy(base.gameObject);
		}
		if (timewait > 0f)
		{
			timewait -= Time.deltaTime;
		}
	}

	private void OnTriggerEnter(Collider coll)
	{
		// Both items receive this callback for the same contact. The first handler clears either
		// the other item's readyToSplit (full merge) or its own (capped at 100), so the second
		// handler's check fails and the pair merges only once.
		if (readyToSplit && coll.transform.name == base.name && coll.transform.GetComponent<SmallCubeCollision>() != null && coll.transform.GetComponent<SmallCubeCollision>().readyToSplit && !block.ibaBuranie && !block.oblecenie && count < 100 && coll.transform.GetComponent<SmallCubeCollision>().count < 100)
		{
			int overflow = 0;
			count += coll.transform.GetComponent<SmallCubeCollision>().count;
			time = Mathf.Min(time, coll.transform.GetComponent<SmallCubeCollision>().time);
			// Example: 70 meets 50, so count becomes 120. This item keeps 100, the other keeps the
			// overflow of 20, and both sets of labels are updated.
			if (count > 100)
			{
				overflow = count - 100;
				count = 100;
				readyToSplit = false;
			}
			for (int i = 0; i < base.transform.childCount; i++)
			{
				for (int j = 0; j < 2; j++)
				{
					base.transform.GetChild(i).GetChild(0).GetChild(j).GetComponent<TextMesh>().text = ((count <= 1) ? string.Empty : count.ToString());
				}
			}
			if ((bool)coll.GetComponent<ZoSpawnu>())
			{
				base.gameObject.AddComponent<ZoSpawnu>();
				zoSpawnu = GetComponent<ZoSpawnu>();
				zoSpawnu.spawn = coll.GetComponent<ZoSpawnu>().spawn;
				zoSpawnu.shooting = coll.GetComponent<ZoSpawnu>().shooting;
			}
			if (overflow == 0)
			{
				coll.transform.GetComponent<SmallCubeCollision>().readyToSplit = false;
				coll.transform.GetComponent<SmallCubeCollision>().stopmoving = true;
				// Full merge: the other item stops, slides into this one over 0.14 s and is
				// destroyed at 0.15 s, just after the tween ends. A pet that was targeting it is
				// retargeted to this item; the monkey (pet id 5) keeps its target on MonkeyAI, and
				// other pets keep theirs on MobAIOld.
				iTween.MoveTo(coll.gameObject, iTween.Hash("position", base.transform.position, "time", 0.14f, "easetype", "linear"));
				Object.Destroy(coll.gameObject, 0.15f);
				if ((bool)Inventory.opica && Inventory.petId == 5 && Inventory.opica.GetComponent<MonkeyAI>().target == coll.gameObject)
				{
					PetAI.instance.Follow(5, Inventory.opica, base.transform.gameObject);
				}
				else if ((bool)Inventory.opica && Inventory.petId != 5 && Inventory.opica.GetComponent<MobAIOld>().otac.target[0] == coll.gameObject)
				{
					PetAI.instance.Follow(Inventory.petId, Inventory.opica, base.transform.gameObject);
				}
			}
			else
			{
				// Partial merge: the other item keeps the overflow and takes over this item's
				// timer.
				coll.transform.GetComponent<SmallCubeCollision>().count = overflow;
				for (int k = 0; k < coll.transform.childCount; k++)
				{
					for (int l = 0; l < 2; l++)
					{
						coll.transform.GetChild(k).GetChild(0).GetChild(l).GetComponent<TextMesh>()
							.text = ((overflow <= 1) ? string.Empty : overflow.ToString());
					}
				}
				coll.transform.GetComponent<SmallCubeCollision>().time = time;
			}
		}
	}

	private void OnTriggerStay(Collider coll)
	{
		bool itemFits = true;
		// The cooldown skips only the collider that last failed; any other collider is still
		// handled.
		if (timewait > 0f && coll.gameObject == playerGO)
		{
			return;
		}
		// When the inventory test fails, the assignment sets itemFits to false, and the check at
		// the end of the method then starts a 3 s cooldown against this collider.
		if (!GameState.IsPause && GameState.IsPlaying && (coll.tag != "Player" || !coll.transform.GetComponent<Inventory>().dead) && !stopmoving && SomNaRade() && coll.tag == "Player" && (itemFits = coll.transform.GetComponent<Inventory>().AddItemToInventoryTest("-1#" + base.transform.name + "#" + count + "#0")))
		{
			// Player pickup needs a collider tagged Player whose inventory is not dead. The item
			// stops, its animations play out once, and it slides to half a unit above the player
			// in 0.1 s, after which AddToInventory runs with the player as its argument.
			stopmoving = true;
			for (int i = 0; i < base.transform.childCount; i++)
			{
				base.transform.GetChild(i).GetChild(0).GetComponent<Animation>().wrapMode = WrapMode.Once;
			}
			iTween.MoveTo(base.gameObject, iTween.Hash("position", coll.transform.position + Vector3.up / 2f, "time", 0.1f, "easetype", "linear", "oncomplete", "AddToInventory", "oncompleteparams", coll.gameObject));
		}
		if (!GameState.IsPause && GameState.IsPlaying && !stopmoving && SomNaRade())
		{
			// A monkey, mob or eagle collider ends the method inside this branch. An eagle
			// therefore does nothing, and none of the three reaches the cooldown check.
			if (coll.tag == "monkey" || coll.tag == "mob" || coll.tag == "eagle")
			{
				if (coll.tag == "monkey")
				{
					// Wild monkey: a Banana is only eaten. Pie, cake and shroom cake tame it as
					// pet id 5 with upgrades 0, 1 and 2 when PetAI.mozesFollow allows. The food is
					// consumed either way.
					if (base.transform.name == "Banana")
					{
						coll.GetComponent<CharacterMotorSwimming>().inputEmersion = true;
						Object.Destroy(base.gameObject);
					}
					else if (base.transform.name == "Banana Pie")
					{
						if (PetAI.mozesFollow)
						{
							Inventory.instance.UpgradePet(0);
							PetAI.instance.Follow(5, coll.gameObject, false, count > 1);
							PetAI.mozesFollow = false;
							Inventory.instance.OsvojenieOpice(5);
						}
						Object.Destroy(base.gameObject);
					}
					else if (base.transform.name == "Banana Cake")
					{
						if (PetAI.mozesFollow)
						{
							PetAI.instance.Follow(5, coll.gameObject, false, count > 1);
							Inventory.instance.UpgradePet(1);
							PetAI.mozesFollow = false;
							Inventory.instance.OsvojenieOpice(5);
						}
						Object.Destroy(base.gameObject);
					}
					else if (base.transform.name == "Banana Shroom Cake")
					{
						if (PetAI.mozesFollow)
						{
							PetAI.instance.Follow(5, coll.gameObject, false, count > 1);
							Inventory.instance.UpgradePet(2);
							PetAI.mozesFollow = false;
							Inventory.instance.OsvojenieOpice(5);
						}
						Object.Destroy(base.gameObject);
					}
				}
				else if (coll.tag == "mob")
				{
					// Wild mob, matched by its MobAIOld id: the base foods Grains, Mango,
					// Limeberry and Raw Oyster (ids 1, 2, 4 and 12) are only eaten. The next three
					// foods in each row tame the mob with UpgradePet 0, 1 and 2, and food meant
					// for another id is ignored.
					int id = coll.GetComponent<MobAIOld>().id;
					if ((id == 1 && base.transform.name == "Grains") || (id == 2 && base.transform.name == "Mango") || (id == 4 && base.transform.name == "Limeberry") || (id == 12 && base.transform.name == "Raw Oyster"))
					{
						coll.GetComponent<CharacterMotorSwimming>().inputEmersion = true;
						Object.Destroy(base.gameObject);
					}
					else if ((id == 1 && base.transform.name == "Bread") || (id == 2 && base.transform.name == "Mango Pie") || (id == 4 && base.transform.name == "Limeberry Pie") || (id == 12 && base.transform.name == "Raw Sailfish"))
					{
						if (PetAI.mozesFollow)
						{
							PetAI.instance.Follow(id, coll.gameObject, false, count > 1);
							Inventory.instance.UpgradePet(0);
							PetAI.mozesFollow = false;
							Inventory.instance.OsvojenieOpice(id);
						}
						Object.Destroy(base.gameObject);
					}
					else if ((id == 1 && base.transform.name == "Cereal Bread") || (id == 2 && base.transform.name == "Mango Cake") || (id == 4 && base.transform.name == "Limeberry Cake") || (id == 12 && base.transform.name == "Raw Turtle Meat"))
					{
						if (PetAI.mozesFollow)
						{
							PetAI.instance.Follow(id, coll.gameObject, false, count > 1);
							Inventory.instance.UpgradePet(1);
							PetAI.mozesFollow = false;
							Inventory.instance.OsvojenieOpice(id);
						}
						Object.Destroy(base.gameObject);
					}
					else if ((id == 1 && base.transform.name == "Cereal Shroom Bread") || (id == 2 && base.transform.name == "Mango Shroom Cake") || (id == 4 && base.transform.name == "Limeberry Shroom Cake") || (id == 12 && base.transform.name == "Squid Tentacle"))
					{
						if (PetAI.mozesFollow)
						{
							PetAI.instance.Follow(id, coll.gameObject, false, count > 1);
							Inventory.instance.UpgradePet(2);
							PetAI.mozesFollow = false;
							Inventory.instance.OsvojenieOpice(id);
						}
						Object.Destroy(base.gameObject);
					}
				}
				// Taming retags the animal "mojaOpica"; the eaten food must not feed it again below.
				return;
			}
		}
		if (!GameState.IsPause && GameState.IsPlaying && !stopmoving && SomNaRade() && coll.tag == "mojaOpica")
		{
			// Tamed pet: each pet id has four foods. The base food only calls Follow again, and
			// the other three also call UpgradePet 0, 1 or 2. For id 1, Bread also calls
			// MobAIOld.EggTimer.
			if (Inventory.petId == 1)
			{
				if (base.transform.name == "Grains")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Object.Destroy(base.gameObject);
				}
				else if (base.transform.name == "Bread")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Inventory.instance.UpgradePet(0);
					coll.gameObject.GetComponent<MobAIOld>().EggTimer();
					Object.Destroy(base.gameObject);
				}
				else if (base.transform.name == "Cereal Bread")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Inventory.instance.UpgradePet(1);
					Object.Destroy(base.gameObject);
				}
				else if (base.transform.name == "Cereal Shroom Bread")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Inventory.instance.UpgradePet(2);
					Object.Destroy(base.gameObject);
				}
			}
			else if (Inventory.petId == 2)
			{
				if (base.transform.name == "Mango")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Object.Destroy(base.gameObject);
				}
				else if (base.transform.name == "Mango Pie")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Inventory.instance.UpgradePet(0);
					Object.Destroy(base.gameObject);
				}
				else if (base.transform.name == "Mango Cake")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Inventory.instance.UpgradePet(1);
					Object.Destroy(base.gameObject);
				}
				else if (base.transform.name == "Mango Shroom Cake")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Inventory.instance.UpgradePet(2);
					Object.Destroy(base.gameObject);
				}
				else if (Inventory.petUpgrade == 0)
				{
					// With petUpgrade 0, any item that is not this pet's food is carried to the
					// player if the inventory accepts it. Otherwise the pet drops its target, and
					// the failed test starts the cooldown against the pet. A dead player only
					// clears the target, because the test is then never evaluated.
					Inventory inventory = Inventory.instance;
					if (!inventory.dead && (itemFits = inventory.AddItemToInventoryTest("-1#" + base.transform.name + "#" + count + "#0")))
					{
						stopmoving = true;
						for (int i = 0; i < base.transform.childCount; i++)
						{
							base.transform.GetChild(i).GetChild(0).GetComponent<Animation>().wrapMode = WrapMode.Once;
						}
						iTween.MoveTo(base.gameObject, iTween.Hash("position", inventory.transform.position + Vector3.up / 2f, "time", 0.1f, "easetype", "linear", "oncomplete", "AddToInventory", "oncompleteparams", inventory.gameObject));
					}
					else
					{
						PetAI.instance.Target(null);
					}
				}
			}
			else if (Inventory.petId == 4)
			{
				if (base.transform.name == "Limeberry")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Object.Destroy(base.gameObject);
				}
				else if (base.transform.name == "Limeberry Pie")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Inventory.instance.UpgradePet(0);
					Object.Destroy(base.gameObject);
				}
				else if (base.transform.name == "Limeberry Cake")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Inventory.instance.UpgradePet(1);
					Object.Destroy(base.gameObject);
				}
				else if (base.transform.name == "Limeberry Shroom Cake")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Inventory.instance.UpgradePet(2);
					Object.Destroy(base.gameObject);
				}
				else if (Inventory.petUpgrade == 0)
				{
					Inventory inventory = Inventory.instance;
					if (!inventory.dead && (itemFits = inventory.AddItemToInventoryTest("-1#" + base.transform.name + "#" + count + "#0")))
					{
						stopmoving = true;
						for (int i = 0; i < base.transform.childCount; i++)
						{
							base.transform.GetChild(i).GetChild(0).GetComponent<Animation>().wrapMode = WrapMode.Once;
						}
						iTween.MoveTo(base.gameObject, iTween.Hash("position", inventory.transform.position + Vector3.up / 2f, "time", 0.1f, "easetype", "linear", "oncomplete", "AddToInventory", "oncompleteparams", inventory.gameObject));
					}
					else
					{
						PetAI.instance.Target(null);
					}
				}
			}
			else if (Inventory.petId == 12)
			{
				if (base.transform.name == "Raw Oyster")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Object.Destroy(base.gameObject);
				}
				else if (base.transform.name == "Raw Sailfish")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Inventory.instance.UpgradePet(0);
					Object.Destroy(base.gameObject);
				}
				else if (base.transform.name == "Raw Turtle Meat")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Inventory.instance.UpgradePet(1);
					Object.Destroy(base.gameObject);
				}
				else if (base.transform.name == "Squid Tentacle")
				{
					PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
					Inventory.instance.UpgradePet(2);
					Object.Destroy(base.gameObject);
				}
				else if (Inventory.petUpgrade == 0)
				{
					Inventory inventory = Inventory.instance;
					if (!inventory.dead && (itemFits = inventory.AddItemToInventoryTest("-1#" + base.transform.name + "#" + count + "#0")))
					{
						stopmoving = true;
						for (int i = 0; i < base.transform.childCount; i++)
						{
							base.transform.GetChild(i).GetChild(0).GetComponent<Animation>().wrapMode = WrapMode.Once;
						}
						iTween.MoveTo(base.gameObject, iTween.Hash("position", inventory.transform.position + Vector3.up / 2f, "time", 0.1f, "easetype", "linear", "oncomplete", "AddToInventory", "oncompleteparams", inventory.gameObject));
					}
					else
					{
						PetAI.instance.Target(null);
					}
				}
			}
			else if (Inventory.petId != 0)
			{
				// Any petId other than 0, 1, 2, 4 and 12 reaches this branch, but only id 5 has
				// rules.
				if (Inventory.petId == 5)
				{
					if (base.transform.name == "Banana")
					{
						PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
						Object.Destroy(base.gameObject);
					}
					else if (base.transform.name == "Banana Pie")
					{
						PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
						Inventory.instance.UpgradePet(0);
						Object.Destroy(base.gameObject);
					}
					else if (base.transform.name == "Banana Cake")
					{
						PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
						Inventory.instance.UpgradePet(1);
						Object.Destroy(base.gameObject);
					}
					else if (base.transform.name == "Banana Shroom Cake")
					{
						PetAI.instance.Follow(Inventory.petId, coll.gameObject, false, count > 1);
						Inventory.instance.UpgradePet(2);
						Object.Destroy(base.gameObject);
					}
					else if (Inventory.petUpgrade == 0)
					{
						Inventory inventory = Inventory.instance;
						if (!inventory.dead && (itemFits = inventory.AddItemToInventoryTest("-1#" + base.transform.name + "#" + count + "#0")))
						{
							stopmoving = true;
							for (int i = 0; i < base.transform.childCount; i++)
							{
								base.transform.GetChild(i).GetChild(0).GetComponent<Animation>().wrapMode = WrapMode.Once;
							}
							iTween.MoveTo(base.gameObject, iTween.Hash("position", inventory.transform.position + Vector3.up / 2f, "time", 0.1f, "easetype", "linear", "oncomplete", "AddToInventory", "oncompleteparams", inventory.gameObject));
						}
						else
						{
							PetAI.instance.Target(null);
						}
					}
				}
			}
		}
		// itemFits starts true and only becomes false through a failed inventory test above.
		if (!itemFits)
		{
			// The pet branches reach this point with the pet as coll, so the cooldown is keyed to
			// the pet in those cases.
			playerGO = coll.gameObject;
			timewait = 3f;
		}
	}

	private void MoveToPlayer()
	{
		// Runs the same test and tween as the player pickup, but a failure starts no cooldown, so
		// the item just stays on the ground.
		Inventory inventory = Inventory.instance;
		if (!inventory.dead && inventory.AddItemToInventoryTest("-1#" + base.transform.name + "#" + count + "#0"))
		{
			stopmoving = true;
			for (int i = 0; i < base.transform.childCount; i++)
			{
				base.transform.GetChild(i).GetChild(0).GetComponent<Animation>().wrapMode = WrapMode.Once;
			}
			iTween.MoveTo(base.gameObject, iTween.Hash("position", inventory.transform.position + Vector3.up / 2f, "time", 0.1f, "easetype", "linear", "oncomplete", "AddToInventory", "oncompleteparams", inventory.gameObject));
		}
	}

	private void AddToInventory(GameObject go)
	{
		// The return value is the amount left over. 0 means everything was taken; a positive value
		// is the count still on the ground, which falls, merges below 100 and is relabelled; -1
		// only releases the item. The invariant culture writes hp with a dot as the decimal
		// separator on every locale.
		int leftOnGround = go.GetComponent<Inventory>().AddItemToInventory("-1#" + base.transform.name + "#" + count + "#" + hp.ToString(CultureInfo.InvariantCulture));
		if (leftOnGround == 0)
		{
			Object.Destroy(base.gameObject);
			// Destroy is deferred to the end of the frame, so clearing readyToSplit blocks merges
			// with this item until then.
			readyToSplit = false;
		}
		else if (leftOnGround > 0)
		{
			readyToSplit = !block.ibaBuranie && !block.oblecenie && leftOnGround < 100;
			stopmoving = false;
			if (count != leftOnGround)
			{
				count = leftOnGround;
				for (int i = 0; i < base.transform.childCount; i++)
				{
					for (int j = 0; j < 2; j++)
					{
						base.transform.GetChild(i).GetChild(0).GetChild(j).GetComponent<TextMesh>()
							.text = ((count <= 1) ? string.Empty : count.ToString());
					}
				}
			}
		}
		else if (leftOnGround == -1)
		{
			stopmoving = false;
		}
	}

	public void InitVoxel()
	{
		if (!(rend.sharedMaterials[0].mainTexture == null))
		{
			Vector3 position = base.transform.position;
			Vector3i voxelPos = Vector3i.V3ToV3i(position);
			DataBlock voxelBlock = Map.instance.GetBlock(voxelPos);
			// Starts from the material's own voxel colour. Only when the item's cell is empty,
			// transparent, leaf or fluid is the computed block light used instead.
			mainColor = rend.sharedMaterials[0].GetColor(voxelColorInShaderName);
			if (voxelBlock.IsEmpty() || voxelBlock.IsAlpha() || voxelBlock.IsLeaf() || voxelBlock.IsFluid())
			{
				mainColor = LightComputerUtils.GetBlockLight(voxelPos);
			}
			mainColor = new Color(mainColor.r, mainColor.g, mainColor.b, 1f);
			// Writing through rend.materials gives this renderer its own material instances, so
			// other items that share the material keep their colour.
			for (int i = 0; i < rend.sharedMaterials.Length; i++)
			{
				rend.materials[i].SetColor(voxelColorInShaderName, mainColor);
			}
			// Example: colour r 0.2 and g 0.6 with ambient red 0.1 gives min(0.3, 0.6) = 0.3 and
			// max(0.2, 0.3) = 0.3. The labels become white scaled by 0.3, and the alpha is scaled
			// too.
			textMesh.color = Color.white * Mathf.Max(mainColor.r, Mathf.Min(Mathf.Clamp01(RenderSettings.ambientLight.r * 3f), mainColor.g));
		}
	}

	public void SetVoxel()
	{
		// Recolours only on every fifth frame, and only when the first material has a main
		// texture.
		if (Time.frameCount % 5 != 0 || rend.sharedMaterials == null || rend.sharedMaterials.Length == 0 || rend.sharedMaterials[0].mainTexture == null)
		{
			return;
		}
		Color color = mainColor;
		Vector3 position = base.transform.position;
		Vector3i voxelPos = Vector3i.V3ToV3i(position);
		DataBlock voxelBlock = Map.instance.GetBlock(voxelPos);
		// In a solid cell the previous colour is kept.
		if (voxelBlock.IsEmpty() || voxelBlock.IsAlpha() || voxelBlock.IsLeaf() || voxelBlock.IsFluid())
		{
			color = LightComputerUtils.GetBlockLight(voxelPos);
		}
		color = new Color(color.r, color.g, color.b, 1f);
		// The materials are rewritten only when the colour changed, but the label colour is set on
		// every pass.
		if (color != mainColor)
		{
			for (int i = 0; i < rend.sharedMaterials.Length; i++)
			{
				rend.materials[i].SetColor(voxelColorInShaderName, color);
			}
		}
		textMesh.color = Color.white * Mathf.Max(color.r, Mathf.Min(Mathf.Clamp01(RenderSettings.ambientLight.r * 3f), color.g));
		mainColor = color;
	}

	private void OnDestroy()
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			base.transform.GetChild(i).GetChild(0).GetComponent<Animation>().Stop();
		}
		Object.Destroy(tex);
		// destroyMaterials is only set in Start. An item removed before Start, such as one
		// destroyed in Awake outside the grid, leaves the renderer's shared material and its
		// texture alone.
		if (destroyMaterials)
		{
			Object.Destroy(rend.sharedMaterial.mainTexture);
			Object.Destroy(rend.sharedMaterial);
		}
		block = null;
		SmallCubeCollision.idgroup.Remove(base.gameObject.GetInstanceID());
		if (autoSpawn)
		{
			// Uses this item's ZoSpawnu data, which a merge can copy over from an absorbed item.
			SpawnBlock.AddPoint(zoSpawnu.spawn, zoSpawnu.shooting);
		}
	}

	private bool SomNaRade()
	{
		// Round robin over idgroup. With 5 items on frame 7, the index is 2 and the mirror is also
		// 2, so one item acts; on frame 8 the index is 3 and the mirror is 1, so two items act.
		// OnTriggerStay thus does its work for at most two items per frame.
		int index = Time.frameCount % SmallCubeCollision.idgroup.Count;
		int mirrorIndex = SmallCubeCollision.idgroup.Count - 1 - index;
		if (SmallCubeCollision.idgroup.Count > 0 && (SmallCubeCollision.idgroup[index] == base.gameObject.GetInstanceID() || SmallCubeCollision.idgroup[mirrorIndex] == base.gameObject.GetInstanceID()))
		{
			return true;
		}
		return false;
	}
}
