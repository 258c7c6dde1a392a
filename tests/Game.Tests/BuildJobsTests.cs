using System.Collections.Generic;
using Tenkoku.Core;
using UnityEngine;
using Xunit;

// Building and digging as the game joins them: Builder.Update on the use and attack keys of
// Options1, the voxel cursor (MapRayIntersection), the crack kept in the block data, the pickup
// (SmallCubeCollision) going into the inventory, Statistika and Level, two-cell doors, ladders,
// explosives and mines. Items that are not tools hit with damage 1, as the bare hand does.
public class BuildJobsTests : GameTest
{
	GameObject player;
	Builder builder;
	Inventory inv;
	Map map;
	Statistika statistika;
	readonly KeyCode use = new SettingsSave().createUseAutoAim, attack = new SettingsSave().destroyAttack;
	readonly CubeBlock stone = new CubeBlock { name = "Stone", itemName = "Stone", hp = 2, createCollider = true, canPuklina = true, canBeDamaged = true, minDamageNaVypadnutie = 1, pravdepZiskaniaNovehoItemu = 1 };
	readonly CubeBlock pickaxe = new CubeBlock { name = "Stone Pickaxe", itemName = "Stone Pickaxe", ibaBuranie = true, damage = 2, hp = 100 };
	readonly GameObjectBlock door = new GameObjectBlock { name = "Oak Door", itemName = "Oak Door", door = true, hp = 3, canBeDamaged = true, pravdepZiskaniaNovehoItemu = 1, damage = 1 };
	readonly GameObjectBlock doorUp = new GameObjectBlock { name = "Door Up", hp = 3, canBeDamaged = true, pravdepZiskaniaNovehoItemu = 1 };
	readonly GameObjectBlock tnt = new GameObjectBlock { name = "Explosive Block", itemName = "Explosive Block", hp = 3, canBeDamaged = true, pravdepZiskaniaNovehoItemu = 1, damage = 1 };
	readonly CubeBlock sand = new CubeBlock { name = "Sand", hp = 0.5f, createCollider = true, canBeDamaged = true, pravdepZiskaniaNovehoItemu = 1 };
	readonly CubeBlock rock = new CubeBlock { name = "Rock", hp = 20, createCollider = true, canPuklina = true, canBeDamaged = true };
	readonly LadderBlock ladder = new LadderBlock { name = "Wooden Ladder", itemName = "Wooden Ladder", hp = 2, canBeDamaged = true };
	readonly GameObjectBlock mine = new GameObjectBlock { name = "Mine Trap", itemName = "Mine Trap", hp = 3, canBeDamaged = true, damage = 1 };

	public BuildJobsTests()
	{
		GameManager.survival = true;
		GameManager.slot = "6";
		GameManager.islandPos = new Vector2i(3, 4);
		GameInitializer.generatingMap = false;
		Cursor.visible = false;
		SmallCubeCollision.idgroup = new List<int>();
		Sound.clip = new AudioClip[256];
		Sound.sound_on = false;
	}

	public override void Dispose()
	{
		Cursor.visible = true;
		base.Dispose();
	}

	// A door's scene object: the block's prefab, holding the Open state and its animation.
	static GameObject DoorPrefab()
	{
		GameObject go = new GameObject("Oak Door", typeof(Open));
		Child(go, "leaf", typeof(Animation));
		return EngineHost.MakePrefab(go);
	}

	// The explosive's object: its on flag, and the charge in child 0.
	static GameObject TntPrefab()
	{
		GameObject go = new GameObject("Explosive Block", typeof(ExplosiveBlockAc));
		GameObject charge = Child(go, "charge", typeof(ExplosiveBlock), typeof(ParticleSystem), typeof(Animation), typeof(BoxCollider), typeof(MeshRenderer));
		ExplosiveBlock e = charge.GetComponent<ExplosiveBlock>();
		e.myExplosiveBlockAc = go.GetComponent<ExplosiveBlockAc>();
		e.explossionTrigger = charge.GetComponent<BoxCollider>();
		e.myMeshRenderer = charge.GetComponent<MeshRenderer>();
		e.postExplosion = charge.GetComponent<ParticleSystem>();
		return EngineHost.MakePrefab(go);
	}

	// A mine's object: the detonator (MineTrapOn) and its on flag, and the charge in child 0.
	static GameObject MinePrefab(GameObject smallCube)
	{
		GameObject go = new GameObject("Mine Trap", typeof(MineTrapAc), typeof(MineTrapOn));
		MineTrap charge = Child(go, "charge", typeof(MineTrap), typeof(ParticleSystem), typeof(BoxCollider), typeof(MeshRenderer)).GetComponent<MineTrap>();
		charge.mineTrapAc = go.GetComponent<MineTrapAc>();
		charge.particleSystem = charge.GetComponent<ParticleSystem>();
		charge.explossionCollider = charge.GetComponent<BoxCollider>();
		charge.sandCubeRenderer = charge.GetComponent<MeshRenderer>();
		charge._smallCube = smallCube;
		go.GetComponent<MineTrapOn>().myExplosion = charge;
		go.GetComponent<MineTrapOn>().mineTrapAc = go.GetComponent<MineTrapAc>();
		return EngineHost.MakePrefab(go);
	}

	// The game scene's player (feet at 10.5, 30, 10.5, looking along +z) with the inventory loaded
	// from the slot's save, and the world objects that Builder and the inventory find.
	void Build(string items)
	{
		Prefs.SetString((GameManager.survival ? "InventorySlot" : "InventoryCreativeSlot") + GameManager.slot, items);
		door.gameObject = DoorPrefab();
		tnt.gameObject = TntPrefab();
		doorUp.gameObject = Prefab("Door Up");
		EngineHost.Build(() =>
		{
			BlockSet set = new GameObject("BlockSet").AddComponent<BlockSet>();
			// The rules know some blocks by id: these take their places, blank blocks fill the rest.
			var ids = new Dictionary<int, Block> { { 0, new CubeBlock { name = "Empty" } }, { 2, stone }, { 3, sand }, { 4, rock }, { 5, ladder }, { 12, pickaxe }, { 127, door }, { 215, tnt }, { 224, doorUp }, { 323, mine } };
			for (int i = 0; i < 330; i++)
			{
				Block b = ids.ContainsKey(i) ? ids[i] : new CubeBlock { name = "b" + i };
				b.icon = new Texture2D(16, 16);
				set.AddBlock(b);
			}
			new GameObject("Map", typeof(SunLightmap), typeof(GlowLightmap));
			GameObject world = new GameObject("world");
			Options1 options = Fill(world.AddComponent<Options1>());
			options.daffaultSettings.graphicPresets = options.actualSettings.graphicPresets = new SettingsSave.GraphicPreset[2];
			options.postProcessingProfile = new UnityEngine.PostProcessing.PostProcessingProfile();
			world.AddComponent<TenkokuModule>();
			world.AddComponent<Ceto.Ocean>();
			world.AddComponent<DayNight>();
			world.AddComponent<HintManager>();
			world.AddComponent(typeof(Inventory).Assembly.GetType("SteamStatsAndAchievements"));
			statistika = world.AddComponent<Statistika>();
			statistika.level = world.AddComponent<Level>();
			world.AddComponent<Animation>();
			Sound.audio = world.AddComponent<AudioSource>();
			AddMapa(world);

			player = new GameObject("Player");
			player.tag = "Player";
			player.transform.position = new Vector3(10.5f, 30f, 10.5f);
			Body(player, 1.8f);
			player.GetComponent<CharacterMotor>().enabled = false;
			player.AddComponent<Stats>();
			player.AddComponent<CameraController>();
			player.AddComponent<Dalekohlad>();
			builder = player.AddComponent<Builder>();
			builder.hlava = Child(player, "hlava");
			builder.hlava.transform.localPosition = new Vector3(0f, 1.6f, 0f);
			builder.puklina = new GameObject("puklina", typeof(MeshRenderer));
			builder.cursor = Prefab("cursor", typeof(MeshRenderer));
			builder.sparkss = new GameObject("sparkss", typeof(ParticleRenderer));
			builder.sparkss2 = new GameObject("sparkss2", typeof(ParticleRenderer));
			foreach (GameObject s in new[] { builder.sparkss, builder.sparkss2 })
				s.GetComponent<ParticleRenderer>().material.mainTexture = new Texture2D(2, 2);
			builder.puklinaTex = new Texture2D[10];
			builder.water = new FluidBlock { name = "Water" };
			GameObject smallCube = new GameObject("smallCube", typeof(SmallCubeCollision), typeof(MeshRenderer), typeof(TextMesh));
			smallCube.GetComponent<SmallCubeCollision>().rend = smallCube.GetComponent<MeshRenderer>();
			smallCube.GetComponent<SmallCubeCollision>().textMesh = smallCube.GetComponent<TextMesh>();
			builder._smallCube = EngineHost.MakePrefab(smallCube);
			mine.gameObject = MinePrefab(builder._smallCube);
			Fill(builder);
			builder.lampas.SetActive(false);
			builder.compass.SetActive(false);
			Limbs(Child(player, "cam", typeof(CamAnimation), typeof(Animation)).GetComponent<CamAnimation>());

			// The inventory's panels: the slot icon carries the wear bar as child 1.
			inv = player.AddComponent<Inventory>();
			inv._item = ItemPrefab();
			inv._craftingInventory = CraftingPrefab();
			inv._selectedItemName = Prefab("selectedItemName", typeof(GUIText), typeof(UpdateText));
			Fill(inv);
			inv.rod = builder.rod.gameObject;
			foreach (GameObject tool in new[] { inv.hatchet, inv.pickaxe, inv.sword })
				tool.AddComponent<MeshRenderer>();
			inv.backpack.SetActive(false);
			inv.backpackTextures = new Texture2D[3];
		});
		map = Map.Create();
		EngineHost.Step();
	}

	// Puts the player's feet at feet, turned to yaw, with the head turned to look at target.
	void Aim(Vector3 feet, Vector3 target, float yaw = 0f)
	{
		player.transform.position = feet;
		player.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
		builder.hlava.transform.rotation = Quaternion.LookRotation(target - builder.hlava.transform.position);
	}

	string Slot(int i) => Slot(inv, i);

	[Fact]
	public void TheSelectedBlockIsPlacedOnTheAimedFaceFacingThePlayer()
	{
		Build("0#Stone#5#0");
		map.SetBlock(new Vector3i(10, 31, 13), new DataBlock(stone));
		Assert.Same(stone, builder.GetSelectedBlock());

		Press(use);

		DataBlock placed = map.GetBlock(10, 31, 12);
		Assert.Same(stone, placed.block);
		Assert.Equal(BlockDirection.BACKWARD, placed.direction);
		Assert.Equal("Stonex4", Slot(0));
		Assert.Equal(1, statistika.building);
		Assert.Equal(1f, statistika.level.exp);
		Assert.Empty(EngineHost.errors);
	}

	// Holds the attack key until the block at pos is gone (at most frames); gives the frames taken.
	int Dig(Vector3i pos, int frames = 300)
	{
		Input.SetKey(attack, true);
		int n = 0;
		while (!map.GetBlock(pos).IsEmpty() && n < frames) { EngineHost.Step(); n++; }
		Input.SetKey(attack, false);
		EngineHost.Step();
		return n;
	}

	[Fact]
	public void DiggingCracksTheBlockThenBreaksItAndItsPickupGoesIntoTheInventory()
	{
		Build("0#Stone Pickaxe#1#100");
		Vector3i wall = new Vector3i(10, 31, 12);
		map.SetBlock(wall, new DataBlock(stone));

		// Letting go half way keeps the crack in the block's data.
		Assert.Equal(20, Dig(wall, 20));
		byte crack = map.GetBlock(wall).data;
		Assert.InRange(crack, 2, 14);
		Assert.Same(stone, map.GetBlock(wall).block);

		Assert.InRange(Dig(wall), 10, 60);
		Assert.True(map.GetBlock(wall).IsEmpty());
		Assert.Equal(1, statistika.destroying);
		Assert.Equal(1f, statistika.level.exp);
		Assert.True(Items(inv)[0].hp < 100f);

		// The pickup falls where the block was; the player walking into it takes it (the stand-in
		// has no trigger overlaps, so the test sends what the physics would).
		SmallCubeCollision pickup = Object.FindObjectOfType<SmallCubeCollision>();
		Assert.Same(stone, pickup.block);
		pickup.SendMessage("OnTriggerStay", player.AddComponent<CapsuleCollider>());
		EngineHost.Step(10);
		Assert.Equal("Stonex1", Slot(1));
		Assert.True(pickup == null);
		Assert.Empty(EngineHost.errors);
	}

	// A door needs a wall beside both of its cells; with the wall on its right it turns round.
	[Fact]
	public void ADoorTakesTwoCellsFacesAwayFromItsWallOpensAndBreaksWhole()
	{
		Build("0#Oak Door#2#0");
		foreach (Vector3i p in new[] { new Vector3i(10, 31, 13), new Vector3i(11, 31, 12), new Vector3i(11, 32, 12) })
			map.SetBlock(p, new DataBlock(stone));
		Vector3i at = new Vector3i(10, 31, 12);

		Press(use);

		Assert.Equal((door, BlockDirection.FORWARD), (map.GetBlock(at).block, map.GetBlock(at).direction));
		Assert.Equal((doorUp, BlockDirection.FORWARD), (map.GetBlock(at + Vector3i.up).block, map.GetBlock(at + Vector3i.up).direction));
		Assert.Equal("Oak Doorx1", Slot(0));
		Open leaf = GameObject.Find("Oak Door#10#31#12").GetComponent<Open>();

		// Use on the door opens it; nothing is placed.
		Press(use);
		Assert.True(leaf.IsOpen);
		Assert.Equal("Oak Doorx1", Slot(0));

		Assert.InRange(Dig(at), 2, 200);
		Assert.True(map.GetBlock(at + Vector3i.up).IsEmpty());
		Assert.True(leaf == null);
		Assert.Empty(EngineHost.errors);
	}

	// A placed explosive that is dug out goes off 2.5 s later and clears the weak blocks around it.
	[Fact]
	public void ADugOutExplosiveGoesOffAndClearsTheBlocksAroundIt()
	{
		Build("0#Explosive Block#1#0");
		map.SetBlock(new Vector3i(10, 31, 13), new DataBlock(stone));
		Vector3i at = new Vector3i(10, 31, 12);
		Vector3i[] around = { at + Vector3i.left, at + Vector3i.right, at + Vector3i.up, at + Vector3i.down };
		foreach (Vector3i p in around)
			map.SetBlock(p, new DataBlock(sand));

		Press(use);
		Assert.Same(tnt, map.GetBlock(at).block);
		Assert.Equal("-", Slot(0));
		GameObject charge = GameObject.Find("Explosive Block#10#31#12");

		Dig(at);
		Assert.True(charge != null);
		Assert.All(around, p => Assert.Same(sand, map.GetBlock(p).block));
		EngineHost.Step(150);
		Assert.All(around, p => Assert.True(map.GetBlock(p).IsEmpty()));
		Assert.True(charge.GetComponent<ExplosiveBlockAc>().on);
		EngineHost.Step(160);
		Assert.True(charge == null);
		Assert.Empty(EngineHost.errors);
	}

	// The detonate key sets off a placed mine once however long it is held: the sand beside it
	// goes (and drops), the tough rock it leans on is only cracked.
	[Fact]
	public void TheDetonateKeySetsOffAPlacedMineOnce()
	{
		Build("0#Mine Trap#1#0");
		Vector3i at = new Vector3i(10, 31, 12);
		map.SetBlock(at + Vector3i.forward, new DataBlock(rock));
		Vector3i[] around = { at + Vector3i.left, at + Vector3i.right, at + Vector3i.up };
		foreach (Vector3i p in around)
			map.SetBlock(p, new DataBlock(sand));
		Press(use);
		Assert.Same(mine, map.GetBlock(at).block);

		Random.InitState(5);
		Press(new SettingsSave().detonateMines, 20);
		EngineHost.Step(60);

		Assert.True(map.GetBlock(at).IsEmpty());
		Assert.All(around, p => Assert.True(map.GetBlock(p).IsEmpty()));
		Assert.Equal(3, Object.FindObjectsOfType<SmallCubeCollision>().Length);
		Assert.Same(rock, map.GetBlock(at + Vector3i.forward).block);
		Assert.InRange(map.GetBlock(at + Vector3i.forward).data, 5, 14);
		Assert.Empty(EngineHost.errors);
	}

	// A block goes only where it does not reach into the player's body (radius 0.3), even from the
	// next cell, and where the ray reaches a face within the arm's length.
	[Fact]
	public void ABlockIsNotPlacedIntoThePlayerNorOutOfReach()
	{
		Build("0#Stone#5#0");
		for (int x = 9; x <= 12; x++)
			map.SetBlock(new Vector3i(x, 29, 10), new DataBlock(stone));
		Vector3 floor = new Vector3(10.5f, 30f, 10.5f);

		Aim(new Vector3(11.2f, 30f, 10.5f), floor);
		Press(use);
		Assert.True(map.GetBlock(10, 30, 10).IsEmpty());
		Aim(new Vector3(10.5f, 30f, 18f), floor);
		Press(use);
		Assert.True(map.GetBlock(10, 30, 10).IsEmpty());
		Assert.Equal("Stonex5", Slot(0));

		Aim(new Vector3(11.5f, 30f, 10.5f), floor);
		Press(use);
		Assert.Same(stone, map.GetBlock(10, 30, 10).block);
		Assert.Equal("Stonex4", Slot(0));
		Assert.Empty(EngineHost.errors);
	}

	// A tool too weak for the block still breaks it, but the block drops nothing.
	[Fact]
	public void ABlockDugWithBareHandsItNeedsAToolForDropsNothing()
	{
		stone.minDamageNaVypadnutie = 2;
		Build("");
		Vector3i wall = new Vector3i(10, 31, 12);
		map.SetBlock(wall, new DataBlock(stone));

		Dig(wall);

		Assert.True(map.GetBlock(wall).IsEmpty());
		Assert.Equal(1, statistika.destroying);
		Assert.Null(Object.FindObjectOfType<SmallCubeCollision>());
		Assert.True(HintManager.instance.GetHint(6));
		Assert.Empty(EngineHost.errors);
	}

	// In creative a press breaks the block at once with no pickup, and placing keeps the item.
	[Fact]
	public void CreativeBreaksAtOnceAndPlacesWithoutUsingTheItem()
	{
		GameManager.survival = false;
		Build("0#Stone#1#0,");
		Vector3i wall = new Vector3i(10, 31, 13);
		map.SetBlock(wall, new DataBlock(stone));

		Press(use);
		Assert.Same(stone, map.GetBlock(10, 31, 12).block);
		Assert.Equal("Stonex1", Slot(0));
		Press(attack);
		Assert.True(map.GetBlock(10, 31, 12).IsEmpty());
		Assert.Same(stone, map.GetBlock(wall).block);
		Assert.Null(Object.FindObjectOfType<SmallCubeCollision>());
		Assert.Equal((0, 0), (statistika.building, statistika.destroying));
		Assert.Empty(EngineHost.errors);
	}

	// A ladder faces the player; one above another must run the same way (directions of the same
	// parity), so a ladder turned a quarter is refused and one turned the same way is added.
	[Fact]
	public void ALadderFacesThePlayerAndStacksOnlyTheSameWay()
	{
		Build("0#Wooden Ladder#3#0");
		foreach (Vector3i p in new[] { new Vector3i(10, 30, 12), new Vector3i(10, 31, 13), new Vector3i(10, 32, 13), new Vector3i(11, 32, 12) })
			map.SetBlock(p, new DataBlock(stone));
		Vector3i at = new Vector3i(10, 31, 12);

		Press(use);
		Assert.Equal((ladder, BlockDirection.BACKWARD), (map.GetBlock(at).block, map.GetBlock(at).direction));

		Aim(new Vector3(8.5f, 30.5f, 12.5f), new Vector3(11f, 32.5f, 12.5f), 90f);
		Press(use);
		Assert.True(map.GetBlock(at + Vector3i.up).IsEmpty());
		Assert.Equal("Wooden Ladderx2", Slot(0));

		Aim(new Vector3(10.5f, 31f, 10.5f), new Vector3(10.5f, 32.5f, 13f));
		Press(use);
		Assert.Equal((ladder, BlockDirection.BACKWARD), (map.GetBlock(at + Vector3i.up).block, map.GetBlock(at + Vector3i.up).direction));
		Assert.Equal("Wooden Ladderx1", Slot(0));
		Assert.Empty(EngineHost.errors);
	}
}

// Digging in the host's "Game" scene: the crack, the dust and the drop that Builder makes.
public class HostBuildJobsTests : HostGameTest
{
	// A shore block dug in survival is removed, its drop lies where it was, the sea flows into it.
	[Fact]
	public void ADugShoreBlockDropsItselfAndTheSeaFillsItsCell()
	{
		LoadGame();
		Vector3i shore = new Vector3i(85, 20, 237);
		Aim(new Vector3(86.5f, 21f, 237.5f), (Vector3)shore + new Vector3(0.5f, 0.9f, 0.5f));
		Input.SetKey(new SettingsSave().destroyAttack, true);
		for (int i = 0; i < 600 && map.GetBlock(shore).block == B("Sand Block"); i++) EngineHost.Step();
		Input.SetKey(new SettingsSave().destroyAttack, false);
		EngineHost.Step(10);

		Assert.Same(B("Water"), map.GetBlock(shore).block);
		SmallCubeCollision drop = Object.FindObjectOfType<SmallCubeCollision>();
		Assert.Same(B("Sand Block"), drop.block);
		Assert.Equal(shore, Vector3i.Floor(drop.transform.position));
		Assert.Equal(1, Object.FindObjectOfType<Statistika>().destroying);
		Assert.Empty(EngineHost.errors);
	}

	// The bow drawn with the attack key and let go spends an arrow, which leaves the arm with the
	// speed of the draw and falls under gravity (the flight itself is the physics engine's).
	[Fact]
	public void ABowShotSpendsAnArrowThatFlies()
	{
		LoadGame("0#Wooden Bow#1#50,1#Stone Arrow#20#0");
		Aim(new Vector3(90.5f, 21f, 237.5f), new Vector3(95.5f, 22.5f, 237.5f));
		Press(new SettingsSave().destroyAttack, 20);
		Assert.Equal("Stone Arrowx19", Slot(inv, 1));
		ArrowPlayerAttack arrow = Object.FindObjectOfType<ArrowPlayerAttack>();
		Assert.Null(arrow.transform.parent);
		Assert.True(arrow.GetComponent<Rigidbody>().velocity.x > 5f);
		Assert.True(arrow.GetComponent<Rigidbody>().useGravity);
		Assert.Equal(1, Object.FindObjectOfType<Statistika>().arrowsSpend);
		Assert.Empty(EngineHost.errors);
	}
}
