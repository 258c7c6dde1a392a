using System.Collections.Generic;
using Tenkoku.Core;
using UnityEngine;
using Xunit;

// Building and digging as the game joins them: Builder.Update on the use and attack keys of
// Options1, the voxel cursor (MapRayIntersection), the crack kept in the block data, the pickup
// (SmallCubeCollision) going into the inventory, Statistika and Level, two-cell doors, ladders,
// explosives and mines. Items that are not tools hit with damage 1, as the bare hand does.
public class BuildJobsTests : HostGameTest
{
	Statistika statistika;
	readonly KeyCode use = new SettingsSave().createUseAutoAim, attack = new SettingsSave().destroyAttack;
	// The catalogue's blocks (Resources/BlockSet.txt) that the rules here rest on.
	static Block stone => B("Cobblestone");
	static Block pickaxe => B("Iron Pickaxe");
	static Block door => B("Oak Door");
	static Block doorUp => B("Door Up");
	static Block tnt => B("Explosive Block");
	static Block sand => B("Acacia Leaf");
	static Block rock => B("Gold Ore");
	static Block ladder => B("Wooden Ladder");
	static Block mine => B("Mine Trap");

	public BuildJobsTests()
	{
		Sound.sound_on = false;
	}

	// The host's game scene with the inventory loaded from the slot's save; the player stands on
	// a block (feet at 10.5, 30 or y, 10.5, looking along +z) where the tests build.
	void Build(string items, int y = 30)
	{
		LoadGame(items);
		statistika = Object.FindObjectOfType<Statistika>();
		map.SetBlock(new Vector3i(10, y - 1, 10), new DataBlock(stone));
		Aim(new Vector3(10.5f, y, 10.5f), new Vector3(10.5f, y + 1.6f, 13f));
		EngineHost.Step();
	}

	string Slot(int i) => Slot(inv, i);

	[Fact]
	public void TheSelectedBlockIsPlacedOnTheAimedFaceFacingThePlayer()
	{
		Build("0#Cobblestone#5#0");
		map.SetBlock(new Vector3i(10, 31, 13), new DataBlock(stone));
		Assert.Same(stone, builder.GetSelectedBlock());

		Press(use);

		DataBlock placed = map.GetBlock(10, 31, 12);
		Assert.Same(stone, placed.block);
		Assert.Equal(BlockDirection.BACKWARD, placed.direction);
		Assert.Equal("Cobblestonex4", Slot(0));
		Assert.Equal(1, statistika.building);
		Assert.Equal(1f, statistika.level.exp);
		Assert.Empty(EngineHost.errors);
	}

	// Above height 64, as on island 11's hilltop: the chunk grid is 8 chunks high.
	[Fact]
	public void DiggingCracksTheBlockThenBreaksItAndItsPickupGoesIntoTheInventory()
	{
		Build("0#Iron Pickaxe#1#100", 70);
		Vector3i wall = new Vector3i(10, 71, 12);
		map.SetBlock(wall, new DataBlock(stone));

		// Letting go half way keeps the crack in the block's data.
		Assert.Equal(20, Dig(wall, 20));
		byte crack = map.GetBlock(wall).data;
		Assert.InRange(crack, 2, 14);
		Assert.Same(stone, map.GetBlock(wall).block);

		Assert.InRange(Dig(wall), 60, 120);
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
		Assert.Equal("Cobblestonex1", Slot(1));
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

	// The detonate key sets off a placed mine once however long it is held: the leaves beside it
	// (hp 1) go and each drops once.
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

		Press(new SettingsSave().detonateMines, 20);
		EngineHost.Step(60);

		Assert.True(map.GetBlock(at).IsEmpty());
		Assert.All(around, p => Assert.True(map.GetBlock(p).IsEmpty()));
		Assert.Equal(3, System.Array.FindAll(Object.FindObjectsOfType<SmallCubeCollision>(), c => c.block == sand).Length);
		Assert.Empty(EngineHost.errors);
	}

	// A block goes only where it does not reach into the player's body (radius 0.3), even from the
	// next cell, and where the ray reaches a face within the arm's length.
	[Fact]
	public void ABlockIsNotPlacedIntoThePlayerNorOutOfReach()
	{
		Build("0#Cobblestone#5#0");
		for (int x = 9; x <= 12; x++)
			map.SetBlock(new Vector3i(x, 29, 10), new DataBlock(stone));
		Vector3 floor = new Vector3(10.5f, 30f, 10.5f);

		Aim(new Vector3(11.2f, 30f, 10.5f), floor);
		Press(use);
		Assert.True(map.GetBlock(10, 30, 10).IsEmpty());
		Aim(new Vector3(10.5f, 30f, 18f), floor);
		Press(use);
		Assert.True(map.GetBlock(10, 30, 10).IsEmpty());
		Assert.Equal("Cobblestonex5", Slot(0));

		Aim(new Vector3(11.5f, 30f, 10.5f), floor);
		Press(use);
		Assert.Same(stone, map.GetBlock(10, 30, 10).block);
		Assert.Equal("Cobblestonex4", Slot(0));
		Assert.Empty(EngineHost.errors);
	}

	// A tool too weak for the block still breaks it, but the block drops nothing.
	[Fact]
	public void ABlockDugWithBareHandsItNeedsAToolForDropsNothing()
	{
		Build("");
		Vector3i wall = new Vector3i(10, 31, 12);
		map.SetBlock(wall, new DataBlock(stone));

		Dig(wall);

		Assert.True(map.GetBlock(wall).IsEmpty());
		Assert.Equal(1, statistika.destroying);
		Assert.Null(Object.FindObjectOfType<SmallCubeCollision>());
		// The hint's text shows in the scene's hint label, which hides after showTime.
		GameObject hint = GameObject.Find("hint");
		Assert.Equal(TextData.hintTexts[6].Trim(), hint.GetComponent<GUIText>().text);
		EngineHost.Step((int)(HintManager.instance.showTime / EngineHost.frameTime) + 1);
		Assert.False(hint.activeSelf);
		Assert.Empty(EngineHost.errors);
	}

	// In creative a press breaks the block at once with no pickup, and placing keeps the item.
	[Fact]
	public void CreativeBreaksAtOnceAndPlacesWithoutUsingTheItem()
	{
		GameManager.survival = false;
		Build("0#Cobblestone#1#0,");
		Vector3i wall = new Vector3i(10, 31, 13);
		map.SetBlock(wall, new DataBlock(stone));

		Press(use);
		Assert.Same(stone, map.GetBlock(10, 31, 12).block);
		Assert.Equal("Cobblestonex1", Slot(0));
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

		Aim(new Vector3(8.5f, 30.5f, 12.5f), new Vector3(11f, 32.5f, 12.5f));
		Press(use);
		Assert.True(map.GetBlock(at + Vector3i.up).IsEmpty());
		Assert.Equal("Wooden Ladderx2", Slot(0));

		Aim(new Vector3(10.5f, 31f, 10.5f), new Vector3(10.5f, 32.5f, 13f));
		Press(use);
		Assert.Equal((ladder, BlockDirection.BACKWARD), (map.GetBlock(at + Vector3i.up).block, map.GetBlock(at + Vector3i.up).direction));
		Assert.Equal("Wooden Ladderx1", Slot(0));
		Assert.Empty(EngineHost.errors);
	}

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
