/*
 * Drops pickup items at fixed spawn points during multiplayer survival play. Awake builds a
 * five-tier item table, picks the current island's spawn points with the item-slot range each one
 * allows, writes a spawn block at each point and fills a static pool with the indexes of free
 * points. Update then takes a random point out of the pool on a timer, rolls a tier with GetBlock,
 * picks a slot inside that point's range and instantiates a configured pickup cube there. A used
 * point re-enters the pool only through AddPoint, and the static AddBlock can replace the whole
 * point set from a text description. Point data, pool and spawn count are static, so they are
 * shared between instances and partly reset in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Component whose instance holds the item table, weights and timer, while the spawn points, their
/// slot ranges and the free-point pool are static. Update needs both: the static point data from
/// Awake or AddBlock, and this instance's table from Awake.
/// </summary>
public class SpawnBlock : MonoBehaviour
{
    /// <summary>
    /// Item table indexed [tier][slot]: five rows, one per weight in blockProbabilities, each 15
    /// long with slots 0..13 filled by name in Awake and slot 14 left null. A slot keeps the same
    /// role in every row (slot 8 is the "Explosive Arrow" lookup in all tiers, slot 13 "Mine
    /// Trap"), so a point's slot range selects the same kind of item whatever tier is rolled.
    /// </summary>
    private Block[][] block;
    /// <summary>
    /// Number of spawn points. Static so the static AddBlock can set it; Update spawns nothing
    /// while it is 0, and OnDestroy sets it back to 0.
    /// </summary>
    private static int pocet;
    /// <summary>
    /// Lowest item slot, inclusive, each spawn point may produce; indexed like pos.
    /// </summary>
    private static int[] typOd;
    /// <summary>
    /// Highest item slot, inclusive, each point may produce; Update adds one because the integer
    /// Random.Range excludes its upper bound.
    /// </summary>
    private static int[] typDo;
    /// <summary>
    /// Map cell of each spawn point, parallel to typOd and typDo by index, so all three arrays must
    /// have pocet entries.
    /// </summary>
    private static Vector3i[] pos;
    /// <summary>
    /// Seconds since the last spawn. Update adds Time.deltaTime only while a point is free and no
    /// spawn is due, and sets it to 0 after each spawn.
    /// </summary>
    public float cas;
    /// <summary>
    /// Prefab cloned for every spawned item. Update fetches SmallCubeCollision from the clone with
    /// GetComponent rather than adding it, so the prefab has to carry that component.
    /// </summary>
    public GameObject _smallCube;
    /// <summary>
    /// Point index used by the current spawn; cisloBlock1 then holds the tier returned by GetBlock
    /// and cisloBlock2 the slot within that tier's row.
    /// </summary>
    private int cisloPoint;
    private int cisloBlock1;
    private int cisloBlock2;
    /// <summary>
    /// Running count of items spawned by Update; public static so other code can read it, set to 0
    /// in Awake and OnDestroy.
    /// </summary>
    public static float pocetMax;
    /// <summary>
    /// Relative weight of each tier; its length has to match the row count of block because
    /// GetBlock loops over block.Length while reading these weights.
    /// </summary>
    private int[] blockProbabilities;
    private static int[] pocetItemov;
    private Block blockk;
    /// <summary>
    /// True from Awake until the first frame Update finds the pool empty; while true, Update
    /// ignores the timer and spawns on every frame.
    /// </summary>
    private bool first;
    /// <summary>
    /// Pool of free spawn-point indexes. Update removes the index it spawns at and AddPoint puts
    /// one back, so a point is offered again only after its index is returned. Static and created
    /// once, so Awake clears it before refilling.
    /// </summary>
    private static List<int> list = new List<int>();
    /// <summary>
    /// Prefab with a HintMpl component; Awake and Start instantiate it and set hintId on the clone.
    /// </summary>
    public GameObject hintMpl;

    /// <summary>
    /// Prepares everything Update reads. The steps run in order: mode checks, weights and item
    /// table, then the island's points and spawn blocks, and last the pool, which is built from the
    /// pocet chosen by the island switch.
    /// </summary>
    void Awake()
    {
        // Multiplayer without survival shows hint 42 and then reaches the check below, which
        // disables this component, so only the hint remains.
        if (!GameManager.survival && GameManager.mpl)
        {
            GameObject g = Instantiate(hintMpl);
            g.GetComponent<HintMpl>().hintId = 42;
        }

        // Only multiplayer survival continues. Disabling the component in Awake stops Unity from
        // calling Start and Update on it, and the return also skips the static setup, so pocet,
        // the arrays and the pool keep whatever values they already held.
        if (!GameManager.mpl || !GameManager.survival)
        {
            enabled = false;
            return;
        }

        // Lets Update fill consecutive points on consecutive frames without waiting for the timer,
        // until the pool first runs empty.
        first = true;

        // The spawn count starts at zero for this scene; Update increments it per spawned item.
        pocetMax = 0f;

        // Weights 10, 7, 5, 3 and 1 add up to 26, so GetBlock picks tier 0 with about 38.5%
        // chance, tier 1 about 26.9%, tier 2 about 19.2%, tier 3 about 11.5% and tier 4 about
        // 3.8%.
        blockProbabilities = new int[5];
        blockProbabilities[0] = 10;
        blockProbabilities[1] = 7;
        blockProbabilities[2] = 5;
        blockProbabilities[3] = 3;
        blockProbabilities[4] = 1;

        // One row per weight; adding a weight without adding a row, or the reverse, breaks the
        // shared index GetBlock relies on.
        block = new Block[blockProbabilities.Length][];

        for (int i = 0; i < block.Length; i++)
        {
            // Fifteen slots per row, of which only 0..13 are assigned below; every slot range used
            // in this file stays at 13 or below, so slot 14 is never picked.
            block[i] = new Block[15];
        }

        //nahodne bloky
        block[0][0] = BlockSet.instance.FindBlock("Iron Axe");
        block[0][1] = BlockSet.instance.FindBlock("Iron Pickaxe");
        block[0][2] = BlockSet.instance.FindBlock("Iron Sword");
        block[0][3] = BlockSet.instance.FindBlock("Leather Cap");
        block[0][4] = BlockSet.instance.FindBlock("Leather Tunic");
        block[0][5] = BlockSet.instance.FindBlock("Leather Trousers");
        block[0][6] = BlockSet.instance.FindBlock("Gold Arrow");
        block[0][7] = BlockSet.instance.FindBlock("Wooden Bow");
        block[0][8] = BlockSet.instance.FindBlock("Explosive Arrow");
        block[0][9] = BlockSet.instance.FindBlock("Explosive Block");
        block[0][10] = BlockSet.instance.FindBlock("Med Kit");
        block[0][11] = BlockSet.instance.FindBlock("Med Kit");
        block[0][12] = BlockSet.instance.FindBlock("Med Kit");
        block[0][13] = BlockSet.instance.FindBlock("Mine Trap");


        // Tier 1 raises tools and armor by one grade and puts "Local Map" in slot 10, so a 10..12
        // point at this tier gives the map one time in three (Range(10, 13) yields 10, 11 or 12)
        // and a Med Kit otherwise.
        block[1][0] = BlockSet.instance.FindBlock("Silver Axe");
        block[1][1] = BlockSet.instance.FindBlock("Silver Pickaxe");
        block[1][2] = BlockSet.instance.FindBlock("Silver Sword");
        block[1][3] = BlockSet.instance.FindBlock("Iron Helmet");
        block[1][4] = BlockSet.instance.FindBlock("Iron Chestplate");
        block[1][5] = BlockSet.instance.FindBlock("Iron Leggings");
        block[1][6] = BlockSet.instance.FindBlock("Gold Arrow");
        block[1][7] = BlockSet.instance.FindBlock("Wooden Bow");
        block[1][8] = BlockSet.instance.FindBlock("Explosive Arrow");
        block[1][9] = BlockSet.instance.FindBlock("Explosive Block");
        block[1][10] = BlockSet.instance.FindBlock("Local Map");
        block[1][11] = BlockSet.instance.FindBlock("Med Kit");
        block[1][12] = BlockSet.instance.FindBlock("Med Kit");
        block[1][13] = BlockSet.instance.FindBlock("Mine Trap");

        // Tier 2 keeps tier 1's tools and swaps in the Silver armor set and "Diamond Arrow" in
        // slot 6; the remaining slots match tier 1.
        block[2][0] = BlockSet.instance.FindBlock("Silver Axe");
        block[2][1] = BlockSet.instance.FindBlock("Silver Pickaxe");
        block[2][2] = BlockSet.instance.FindBlock("Silver Sword");
        block[2][3] = BlockSet.instance.FindBlock("Silver Helmet");
        block[2][4] = BlockSet.instance.FindBlock("Silver Chestplate");
        block[2][5] = BlockSet.instance.FindBlock("Silver Leggings");
        block[2][6] = BlockSet.instance.FindBlock("Diamond Arrow");
        block[2][7] = BlockSet.instance.FindBlock("Wooden Bow");
        block[2][8] = BlockSet.instance.FindBlock("Explosive Arrow");
        block[2][9] = BlockSet.instance.FindBlock("Explosive Block");
        block[2][10] = BlockSet.instance.FindBlock("Local Map");
        block[2][11] = BlockSet.instance.FindBlock("Med Kit");
        block[2][12] = BlockSet.instance.FindBlock("Med Kit");
        block[2][13] = BlockSet.instance.FindBlock("Mine Trap");

        // Tier 3 keeps "Silver Sword" in slot 2 while axe and pickaxe become golden, uses the
        // Tortoise armor set and "Iron Bow", and puts "Compass" in slot 10.
        block[3][0] = BlockSet.instance.FindBlock("Golden Axe");
        block[3][1] = BlockSet.instance.FindBlock("Golden Pickaxe");
        block[3][2] = BlockSet.instance.FindBlock("Silver Sword");
        block[3][3] = BlockSet.instance.FindBlock("Tortoise Helmet");
        block[3][4] = BlockSet.instance.FindBlock("Tortoise Chestplate");
        block[3][5] = BlockSet.instance.FindBlock("Tortoise Leggings");
        block[3][6] = BlockSet.instance.FindBlock("Diamond Arrow");
        block[3][7] = BlockSet.instance.FindBlock("Iron Bow");
        block[3][8] = BlockSet.instance.FindBlock("Explosive Arrow");
        block[3][9] = BlockSet.instance.FindBlock("Explosive Block");
        block[3][10] = BlockSet.instance.FindBlock("Compass");

        block[3][11] = BlockSet.instance.FindBlock("Med Kit");
        block[3][12] = BlockSet.instance.FindBlock("Med Kit");
        block[3][13] = BlockSet.instance.FindBlock("Mine Trap");

        // Tier 4, weighted 1 of 26, holds the golden set, "Titanium Arrow" and "Iron Bow"; slots
        // 10 and 11 hold "Colored Local Map" and "Compass", leaving slot 12 as the only Med Kit in
        // the 10..12 range.
        block[4][0] = BlockSet.instance.FindBlock("Golden Axe");
        block[4][1] = BlockSet.instance.FindBlock("Golden Pickaxe");
        block[4][2] = BlockSet.instance.FindBlock("Golden Sword");
        block[4][3] = BlockSet.instance.FindBlock("Golden Helmet");
        block[4][4] = BlockSet.instance.FindBlock("Golden Chestplate");
        block[4][5] = BlockSet.instance.FindBlock("Golden Leggings");
        block[4][6] = BlockSet.instance.FindBlock("Titanium Arrow");
        block[4][7] = BlockSet.instance.FindBlock("Iron Bow");
        block[4][8] = BlockSet.instance.FindBlock("Explosive Arrow");
        block[4][9] = BlockSet.instance.FindBlock("Explosive Block");
        block[4][10] = BlockSet.instance.FindBlock("Colored Local Map");
        block[4][11] = BlockSet.instance.FindBlock("Compass");

        block[4][12] = BlockSet.instance.FindBlock("Med Kit");
        block[4][13] = BlockSet.instance.FindBlock("Mine Trap");

        // Each listed island ID sets its own point count, coordinates and slot ranges. An ID with
        // no case here leaves pocet, typOd, typDo and pos as they were, so the pool below is
        // rebuilt from those earlier static values; after OnDestroy has run, that means zero
        // points and no spawning.
        switch (GameManager.GetIslandID())
        {
            // Island 60: twelve points covering every slot category, with two single-slot arrow
            // points and two single-slot bow points.
            case 60:
                // RoundToInt of a whole number returns it unchanged, so pocet is 12 and each array
                // below gets 12 entries, indexes 0 to 11.
                pocet = Mathf.RoundToInt(12);

                // The three arrays are replaced together so their lengths match pocet; Update
                // indexes all of them with the same point index.
                typOd = new int[(int)pocet];
                typDo = new int[(int)pocet];
                pos = new Vector3i[(int)pocet];

                // Steps repeated for every point: store the cell, store the inclusive slot range,
                // then write a "Spawn Block" there unless the cell already holds a block whose
                // blockID is 315. Here typOd and typDo are both 6, so Update's Range(6, 7) returns
                // slot 6: "Gold Arrow" at tiers 0 and 1, "Diamond Arrow" at 2 and 3, "Titanium
                // Arrow" at 4.
                pos[0] = new Vector3i(178, 22, 203);
                typOd[0] = 6;
                typDo[0] = 6;
                // True when the cell has no block or a block with another ID; SetBlockAndRebuild
                // then writes the spawn block at that cell, and a cell that already matches is
                // left untouched.
                if (!(Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block && Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[0].x, pos[0].y, pos[0].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Range 3..5 covers the three armor slots; Range(3, 6) picks helmet-, chest- or
                // leg-slot item of the rolled tier with equal odds.
                pos[1] = new Vector3i(130, 22, 160);
                typOd[1] = 3;
                typDo[1] = 5;
                if (!(Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block && Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[1].x, pos[1].y, pos[1].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Range 0..2 covers axe, pickaxe and sword of the rolled tier.
                pos[2] = new Vector3i(195, 24, 96);
                typOd[2] = 0;
                typDo[2] = 2;
                if (!(Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block && Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[2].x, pos[2].y, pos[2].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Range 8..9 gives "Explosive Arrow" or "Explosive Block" with equal odds whatever
                // the tier, since every row holds those two names in slots 8 and 9.
                pos[3] = new Vector3i(140, 33, 107);
                typOd[3] = 8;
                typDo[3] = 9;
                if (!(Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block && Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[3].x, pos[3].y, pos[3].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[4] = new Vector3i(116, 24, 82);
                typOd[4] = 3;
                typDo[4] = 5;
                if (!(Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block && Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[4].x, pos[4].y, pos[4].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Range 10..12: always a Med Kit at tier 0, at higher tiers a mix of Med Kit and
                // the map or compass entries.
                pos[5] = new Vector3i(151, 19, 102);
                typOd[5] = 10;
                typDo[5] = 12;
                if (!(Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block && Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[5].x, pos[5].y, pos[5].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[6] = new Vector3i(132, 20, 54 );
                typOd[6] = 3;
                typDo[6] = 5;
                if (!(Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block && Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[6].x, pos[6].y, pos[6].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Second weapon point of this island; the two share range 0..2 but are drawn
                // independently from the pool.
                pos[7] = new Vector3i(73, 22, 116);
                typOd[7] = 0;
                typDo[7] = 2;
                if (!(Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block && Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[7].x, pos[7].y, pos[7].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Points 8, 9 and 10 lie a few cells apart (x 85, 88, 91, z 238, 237, 235) with
                // ranges 8..9, 6 and 7, so one area can offer explosives, an arrow and a bow at
                // once.
                pos[8] = new Vector3i(85, 20, 238);
                typOd[8] = 8;
                typDo[8] = 9;
                if (!(Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block && Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[8].x, pos[8].y, pos[8].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[9] = new Vector3i(88, 20, 237);
                typOd[9] = 6;
                typDo[9] = 6;
                if (!(Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block && Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[9].x, pos[9].y, pos[9].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Slot 7 alone gives "Wooden Bow" at tiers 0 to 2 and "Iron Bow" at tiers 3 and 4.
                pos[10] = new Vector3i(91, 20, 235);
                typOd[10] = 7;
                typDo[10] = 7;
                if (!(Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block && Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[10].x, pos[10].y, pos[10].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Bow point four cells from point 0 (178 vs 182 on x, same y and z), pairing it
                // with that arrow point; index 11 is pocet - 1, so every entry is filled before
                // the break.
                pos[11] = new Vector3i(182, 22, 203);
                typOd[11] = 7;
                typDo[11] = 7;
                if (!(Map.instance.GetBlock(pos[11].x, pos[11].y, pos[11].z).block && Map.instance.GetBlock(pos[11].x, pos[11].y, pos[11].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[11].x, pos[11].y, pos[11].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }

                break;

            // Island 61: eight points, one Med Kit point below a line of three sword-only points
            // at height 45, plus four armor points.
            case 61:
                pocet = Mathf.RoundToInt(8);

                typOd = new int[(int)pocet];
                typDo = new int[(int)pocet];
                pos = new Vector3i[(int)pocet];
                // Slot 12 holds "Med Kit" in every tier, so this point always yields a Med Kit,
                // whose hp Update sets to 25, 50, 75 or 100. It sits at the same x and z as point
                // 1, 25 cells lower.
                pos[0] = new Vector3i(159, 20, 160);
                typOd[0] = 12;
                typDo[0] = 12;
                if (!(Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block && Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[0].x, pos[0].y, pos[0].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // typOd and typDo of 2 make Range(2, 3) return slot 2: "Iron Sword" at tier 0,
                // "Silver Sword" at tiers 1 to 3 and "Golden Sword" at tier 4.
                pos[1] = new Vector3i(159, 45, 160);
                typOd[1] = 2;
                typDo[1] = 2;
                if (!(Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block && Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[1].x, pos[1].y, pos[1].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[2] = new Vector3i(175, 45, 160);
                typOd[2] = 2;
                typDo[2] = 2;
                if (!(Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block && Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[2].x, pos[2].y, pos[2].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[3] = new Vector3i(143, 45, 160);
                typOd[3] = 2;
                typDo[3] = 2;
                if (!(Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block && Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[3].x, pos[3].y, pos[3].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Four armor points at the corners x 132 or 186, z 137 or 183, around the x 159, z
                // 160 line of the sword points.
                pos[4] = new Vector3i(132, 45, 183);
                typOd[4] = 3;
                typDo[4] = 5;
                if (!(Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block && Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[4].x, pos[4].y, pos[4].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[5] = new Vector3i(132, 45, 137);
                typOd[5] = 3;
                typDo[5] = 5;
                if (!(Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block && Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[5].x, pos[5].y, pos[5].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[6] = new Vector3i(186, 45, 183);
                typOd[6] = 3;
                typDo[6] = 5;
                if (!(Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block && Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[6].x, pos[6].y, pos[6].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[7] = new Vector3i(186, 45, 137);
                typOd[7] = 3;
                typDo[7] = 5;
                if (!(Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block && Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[7].x, pos[7].y, pos[7].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }

                break;

            // Island 62: fifteen points, including two Mine Trap points and two arrow-and-bow
            // pairs.
            case 62:
                pocet = Mathf.RoundToInt(15);

                typOd = new int[(int)pocet];
                typDo = new int[(int)pocet];
                pos = new Vector3i[(int)pocet];
                pos[0] = new Vector3i(217, 23, 143);
                typOd[0] = 6;
                typDo[0] = 6;
                if (!(Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block && Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[0].x, pos[0].y, pos[0].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[1] = new Vector3i(210, 20, 71);
                typOd[1] = 8;
                typDo[1] = 9;
                if (!(Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block && Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[1].x, pos[1].y, pos[1].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Slot 13 only: Range(13, 14) returns 13, "Mine Trap" in every tier. The Mathf.Min
                // caps in Update are 14 and 15 here, so they leave these bounds unchanged.
                pos[2] = new Vector3i(154, 24, 84);
                typOd[2] = 13;
                typDo[2] = 13;
                if (!(Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block && Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[2].x, pos[2].y, pos[2].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[3] = new Vector3i(150, 24, 111);
                typOd[3] = 3;
                typDo[3] = 5;
                if (!(Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block && Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[3].x, pos[3].y, pos[3].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Range 10..12 point; this island has two of them (indexes 4 and 9).
                pos[4] = new Vector3i(61, 20, 95);
                typOd[4] = 10;
                typDo[4] = 12;
                if (!(Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block && Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[4].x, pos[4].y, pos[4].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[5] = new Vector3i(93, 26, 137);
                typOd[5] = 6;
                typDo[5] = 6;
                if (!(Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block && Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[5].x, pos[5].y, pos[5].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[6] = new Vector3i(121, 24, 177);
                typOd[6] = 3;
                typDo[6] = 5;
                if (!(Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block && Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[6].x, pos[6].y, pos[6].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[7] = new Vector3i(125, 26, 200);
                typOd[7] = 13;
                typDo[7] = 13;
                if (!(Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block && Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[7].x, pos[7].y, pos[7].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[8] = new Vector3i(101, 20, 220);
                typOd[8] = 8;
                typDo[8] = 9;
                if (!(Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block && Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[8].x, pos[8].y, pos[8].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[9] = new Vector3i(230, 20, 201);
                typOd[9] = 10;
                typDo[9] = 12;
                if (!(Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block && Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[9].x, pos[9].y, pos[9].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[10] = new Vector3i(201, 23, 179);
                typOd[10] = 3;
                typDo[10] = 5;
                if (!(Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block && Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[10].x, pos[10].y, pos[10].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Points 11 and 12 share height 21 and z 157, 35 cells apart on x, both with range
                // 0..2.
                pos[11] = new Vector3i(172, 21, 157);
                typOd[11] = 0;
                typDo[11] = 2;
                if (!(Map.instance.GetBlock(pos[11].x, pos[11].y, pos[11].z).block && Map.instance.GetBlock(pos[11].x, pos[11].y, pos[11].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[11].x, pos[11].y, pos[11].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[12] = new Vector3i(137, 21, 157);
                typOd[12] = 0;
                typDo[12] = 2;
                if (!(Map.instance.GetBlock(pos[12].x, pos[12].y, pos[12].z).block && Map.instance.GetBlock(pos[12].x, pos[12].y, pos[12].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[12].x, pos[12].y, pos[12].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Bow point next to arrow point 0 (213,23,141 vs 217,23,143); point 14 repeats
                // this beside arrow point 5 (94,26,135 vs 93,26,137).
                pos[13] = new Vector3i(213, 23, 141);
                typOd[13] = 7;
                typDo[13] = 7;
                if (!(Map.instance.GetBlock(pos[13].x, pos[13].y, pos[13].z).block && Map.instance.GetBlock(pos[13].x, pos[13].y, pos[13].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[13].x, pos[13].y, pos[13].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[14] = new Vector3i(94, 26, 135);
                typOd[14] = 7;
                typDo[14] = 7;
                if (!(Map.instance.GetBlock(pos[14].x, pos[14].y, pos[14].z).block && Map.instance.GetBlock(pos[14].x, pos[14].y, pos[14].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[14].x, pos[14].y, pos[14].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
               
                break;

            // Island 63: ten points at heights 22 to 28 covering every slot category, including
            // one Mine Trap point.
            case 63:
                pocet = Mathf.RoundToInt(10);

                typOd = new int[(int)pocet];
                typDo = new int[(int)pocet];
                pos = new Vector3i[(int)pocet];

                pos[0] = new Vector3i(141, 28, 143);
                typOd[0] = 0;
                typDo[0] = 2;
                if (!(Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block && Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[0].x, pos[0].y, pos[0].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[1] = new Vector3i(157, 28, 133);
                typOd[1] = 3;
                typDo[1] = 5;
                if (!(Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block && Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[1].x, pos[1].y, pos[1].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[2] = new Vector3i(147, 28, 122);
                typOd[2] = 10;
                typDo[2] = 12;
                if (!(Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block && Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[2].x, pos[2].y, pos[2].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[3] = new Vector3i(134, 28, 110);
                typOd[3] = 8;
                typDo[3] = 9;
                if (!(Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block && Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[3].x, pos[3].y, pos[3].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[4] = new Vector3i(124, 28, 100);
                typOd[4] = 0;
                typDo[4] = 2;
                if (!(Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block && Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[4].x, pos[4].y, pos[4].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[5] = new Vector3i(126, 28, 130);
                typOd[5] = 3;
                typDo[5] = 5;
                if (!(Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block && Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[5].x, pos[5].y, pos[5].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Arrow point four cells from bow point 9 (152,23,114 vs 148,23,116).
                pos[6] = new Vector3i(152, 23, 114);
                typOd[6] = 6;
                typDo[6] = 6;
                if (!(Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block && Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[6].x, pos[6].y, pos[6].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[7] = new Vector3i(141, 22, 98);
                typOd[7] = 10;
                typDo[7] = 12;
                if (!(Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block && Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[7].x, pos[7].y, pos[7].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Mine Trap point, slot 13 at every tier.
                pos[8] = new Vector3i(124, 23, 107);
                typOd[8] = 13;
                typDo[8] = 13;
                if (!(Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block && Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[8].x, pos[8].y, pos[8].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[9] = new Vector3i(148, 23, 116);
                typOd[9] = 7;
                typDo[9] = 7;
                if (!(Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block && Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[9].x, pos[9].y, pos[9].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                
                break;

            // Island 64: eleven single-slot points at heights 50 to 53, laid out symmetrically
            // around x 167, z 168: four on slot 6, two on slot 7, one on slot 8 at the centre and
            // four on slot 9.
            case 64:
                pocet = Mathf.RoundToInt(11);

                typOd = new int[(int)pocet];
                typDo = new int[(int)pocet];
                pos = new Vector3i[(int)pocet];
                pos[0] = new Vector3i(193, 51, 178);
                typOd[0] = 6;
                typDo[0] = 6;
                if (!(Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block && Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[0].x, pos[0].y, pos[0].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[1] = new Vector3i(193, 51, 158);
                typOd[1] = 6;
                typDo[1] = 6;
                if (!(Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block && Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[1].x, pos[1].y, pos[1].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Slot 8 alone gives "Explosive Arrow"; if that block has sip set, Update spawns
                // it with count 1 in mode 2 and 5 in other modes.
                pos[2] = new Vector3i(167, 50, 168);
                typOd[2] = 8;
                typDo[2] = 8;
                if (!(Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block && Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[2].x, pos[2].y, pos[2].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[3] = new Vector3i(142, 51, 178);
                typOd[3] = 6;
                typDo[3] = 6;
                if (!(Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block && Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[3].x, pos[3].y, pos[3].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[4] = new Vector3i(142, 51, 158);
                typOd[4] = 6;
                typDo[4] = 6;
                if (!(Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block && Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[4].x, pos[4].y, pos[4].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Bow points at x 208 and 126, mirrored around the centre point at x 167.
                pos[5] = new Vector3i(208, 53, 168);
                typOd[5] = 7;
                typDo[5] = 7;
                if (!(Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block && Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[5].x, pos[5].y, pos[5].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[6] = new Vector3i(126, 53, 168);
                typOd[6] = 7;
                typDo[6] = 7;
                if (!(Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block && Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[6].x, pos[6].y, pos[6].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Four slot-9 points at x 151 or 184, z 152 or 184, each giving "Explosive Block"
                // whatever the tier.
                pos[7] = new Vector3i(184, 51, 152);
                typOd[7] = 9;
                typDo[7] = 9;
                if (!(Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block && Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[7].x, pos[7].y, pos[7].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[8] = new Vector3i(184, 51, 184);
                typOd[8] = 9;
                typDo[8] = 9;
                if (!(Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block && Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[8].x, pos[8].y, pos[8].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[9] = new Vector3i(151, 51, 152);
                typOd[9] = 9;
                typDo[9] = 9;
                if (!(Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block && Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[9].x, pos[9].y, pos[9].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[10] = new Vector3i(151, 51, 184);
                typOd[10] = 9;
                typDo[10] = 9;
                if (!(Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block && Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[10].x, pos[10].y, pos[10].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                
                break;
            // Island 70: fourteen points: two armor, two Med Kit points at height 1, four weapon
            // points, two bow points and four arrow points.
            case 70:
                pocet = Mathf.RoundToInt(14);

                typOd = new int[(int)pocet];
                typDo = new int[(int)pocet];
                pos = new Vector3i[(int)pocet];
                pos[0] = new Vector3i(162, 26, 173);
                typOd[0] = 3;
                typDo[0] = 5;
                if (!(Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block && Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[0].x, pos[0].y, pos[0].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[1] = new Vector3i(173, 26, 162);
                typOd[1] = 3;
                typDo[1] = 5;
                if (!(Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block && Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[1].x, pos[1].y, pos[1].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // y is 1 for this point and the next; Update passes the stored cell to
                // Map.instance.GetHigherEmptyY to get the spawn height rather than using y
                // directly.
                pos[2] = new Vector3i(159, 1, 188);
                typOd[2] = 12;
                typDo[2] = 12;
                if (!(Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block && Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[2].x, pos[2].y, pos[2].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[3] = new Vector3i(176, 1, 147);
                typOd[3] = 12;
                typDo[3] = 12;
                if (!(Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block && Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[3].x, pos[3].y, pos[3].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Weapon points sit on the x = z diagonal (146,146 and 189,189 at height 13;
                // 163,163 and 172,172 at height 15).
                pos[4] = new Vector3i(146, 13, 146);
                typOd[4] = 0;
                typDo[4] = 2;
                if (!(Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block && Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[4].x, pos[4].y, pos[4].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[5] = new Vector3i(189, 13, 189);
                typOd[5] = 0;
                typDo[5] = 2;
                if (!(Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block && Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[5].x, pos[5].y, pos[5].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[6] = new Vector3i(163, 15, 163);
                typOd[6] = 0;
                typDo[6] = 2;
                if (!(Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block && Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[6].x, pos[6].y, pos[6].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[7] = new Vector3i(172, 15, 172);
                typOd[7] = 0;
                typDo[7] = 2;
                if (!(Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block && Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[7].x, pos[7].y, pos[7].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Bow points at (171,155) and (164,180) on height 15, among the four arrow points
                // that follow.
                pos[8] = new Vector3i(171, 15, 155);
                typOd[8] = 7;
                typDo[8] = 7;
                if (!(Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block && Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[8].x, pos[8].y, pos[8].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[9] = new Vector3i(164, 15, 180);
                typOd[9] = 7;
                typDo[9] = 7;
                if (!(Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block && Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[9].x, pos[9].y, pos[9].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[10] = new Vector3i(163, 15, 189);
                typOd[10] = 6;
                typDo[10] = 6;
                if (!(Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block && Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[10].x, pos[10].y, pos[10].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[11] = new Vector3i(172, 15, 146);
                typOd[11] = 6;
                typDo[11] = 6;
                if (!(Map.instance.GetBlock(pos[11].x, pos[11].y, pos[11].z).block && Map.instance.GetBlock(pos[11].x, pos[11].y, pos[11].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[11].x, pos[11].y, pos[11].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[12] = new Vector3i(156, 15, 156);
                typOd[12] = 6;
                typDo[12] = 6;
                if (!(Map.instance.GetBlock(pos[12].x, pos[12].y, pos[12].z).block && Map.instance.GetBlock(pos[12].x, pos[12].y, pos[12].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[12].x, pos[12].y, pos[12].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[13] = new Vector3i(179, 15, 179);
                typOd[13] = 6;
                typDo[13] = 6;
                if (!(Map.instance.GetBlock(pos[13].x, pos[13].y, pos[13].z).block && Map.instance.GetBlock(pos[13].x, pos[13].y, pos[13].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[13].x, pos[13].y, pos[13].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                
                break;
            // Island 71: ten points, all at height 11, in five pairs mirrored across x (about 187
            // vs 132), each pair sharing a slot: six on slot 6, two on slot 7, two on slot 8.
            case 71:
                pocet = Mathf.RoundToInt(10);

                typOd = new int[(int)pocet];
                typDo = new int[(int)pocet];
                pos = new Vector3i[(int)pocet];

                // Explosive Arrow point; its mirror is point 2 at x 132.
                pos[0] = new Vector3i(187, 11, 124);
                typOd[0] = 8;
                typDo[0] = 8;
                if (!(Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block && Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[0].x, pos[0].y, pos[0].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[1] = new Vector3i(187, 11, 195);
                typOd[1] = 6;
                typDo[1] = 6;
                if (!(Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block && Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[1].x, pos[1].y, pos[1].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[2] = new Vector3i(132, 11, 124);
                typOd[2] = 8;
                typDo[2] = 8;
                if (!(Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block && Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[2].x, pos[2].y, pos[2].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[3] = new Vector3i(132, 11, 195);
                typOd[3] = 6;
                typDo[3] = 6;
                if (!(Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block && Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[3].x, pos[3].y, pos[3].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[4] = new Vector3i(186, 11, 161);
                typOd[4] = 6;
                typDo[4] = 6;
                if (!(Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block && Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[4].x, pos[4].y, pos[4].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[5] = new Vector3i(133, 11, 161);
                typOd[5] = 6;
                typDo[5] = 6;
                if (!(Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block && Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[5].x, pos[5].y, pos[5].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Bow points at x 190 and 129 flank the arrow points at x 186 and 133 on z 161.
                pos[6] = new Vector3i(190, 11, 161);
                typOd[6] = 7;
                typDo[6] = 7;
                if (!(Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block && Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[6].x, pos[6].y, pos[6].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[7] = new Vector3i(129, 11, 161);
                typOd[7] = 7;
                typDo[7] = 7;
                if (!(Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block && Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[7].x, pos[7].y, pos[7].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[8] = new Vector3i(187, 11, 178);
                typOd[8] = 6;
                typDo[8] = 6;
                if (!(Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block && Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[8].x, pos[8].y, pos[8].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[9] = new Vector3i(132, 11, 178);
                typOd[9] = 6;
                typDo[9] = 6;
                if (!(Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block && Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[9].x, pos[9].y, pos[9].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
               
                break;
            // Island 72: twelve points at height 12: eight arrow points in pairs near four
            // corners, two bow points on one diagonal and two Explosive Arrow points on the other.
            case 72:
                pocet = Mathf.RoundToInt(12);
                typOd = new int[(int)pocet];
                typDo = new int[(int)pocet];
                pos = new Vector3i[(int)pocet];

                pos[0] = new Vector3i(187, 12, 189);
                typOd[0] = 6;
                typDo[0] = 6;
                if (!(Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block && Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[0].x, pos[0].y, pos[0].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[1] = new Vector3i(189, 12, 187);
                typOd[1] = 6;
                typDo[1] = 6;
                if (!(Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block && Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[1].x, pos[1].y, pos[1].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[2] = new Vector3i(189, 12, 148);
                typOd[2] = 6;
                typDo[2] = 6;
                if (!(Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block && Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[2].x, pos[2].y, pos[2].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[3] = new Vector3i(187, 12, 146);
                typOd[3] = 6;
                typDo[3] = 6;
                if (!(Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block && Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[3].x, pos[3].y, pos[3].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[4] = new Vector3i(148, 12, 146);
                typOd[4] = 6;
                typDo[4] = 6;
                if (!(Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block && Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[4].x, pos[4].y, pos[4].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[5] = new Vector3i(146, 12, 148);
                typOd[5] = 6;
                typDo[5] = 6;
                if (!(Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block && Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[5].x, pos[5].y, pos[5].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[6] = new Vector3i(146, 12, 187);
                typOd[6] = 6;
                typDo[6] = 6;
                if (!(Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block && Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[6].x, pos[6].y, pos[6].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[7] = new Vector3i(148, 12, 189);
                typOd[7] = 6;
                typDo[7] = 6;
                if (!(Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block && Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[7].x, pos[7].y, pos[7].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Bow points at (182,182) and (153,153), inside the corner pairs on the same
                // diagonal.
                pos[8] = new Vector3i(182, 12, 182);
                typOd[8] = 7;
                typDo[8] = 7;
                if (!(Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block && Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[8].x, pos[8].y, pos[8].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[9] = new Vector3i(153, 12, 153);
                typOd[9] = 7;
                typDo[9] = 7;
                if (!(Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block && Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[9].x, pos[9].y, pos[9].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Explosive Arrow points at (146,189) and (189,146), each next to an arrow pair.
                pos[10] = new Vector3i(146, 12, 189);
                typOd[10] = 8;
                typDo[10] = 8;
                if (!(Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block && Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[10].x, pos[10].y, pos[10].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[11] = new Vector3i(189, 12, 146);
                typOd[11] = 8;
                typDo[11] = 8;
                if (!(Map.instance.GetBlock(pos[11].x, pos[11].y, pos[11].z).block && Map.instance.GetBlock(pos[11].x, pos[11].y, pos[11].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[11].x, pos[11].y, pos[11].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                
                break;
            // Island 73: sixteen points, the largest set here: eight on slot 6, two each on slots
            // 7, 12 and 8, and two weapon points.
            case 73:
                pocet = Mathf.RoundToInt(16);

                typOd = new int[(int)pocet];
                typDo = new int[(int)pocet];
                pos = new Vector3i[(int)pocet];

                pos[0] = new Vector3i(190, 8, 156);
                typOd[0] = 6;
                typDo[0] = 6;
                if (!(Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block && Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[0].x, pos[0].y, pos[0].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[1] = new Vector3i(190, 8, 163);
                typOd[1] = 6;
                typDo[1] = 6;
                if (!(Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block && Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[1].x, pos[1].y, pos[1].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[2] = new Vector3i(177, 7, 142);
                typOd[2] = 6;
                typDo[2] = 6;
                if (!(Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block && Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[2].x, pos[2].y, pos[2].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[3] = new Vector3i(177, 7, 177);
                typOd[3] = 6;
                typDo[3] = 6;
                if (!(Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block && Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[3].x, pos[3].y, pos[3].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[4] = new Vector3i(142, 7, 142);
                typOd[4] = 6;
                typDo[4] = 6;
                if (!(Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block && Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[4].x, pos[4].y, pos[4].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[5] = new Vector3i(129, 8, 156);
                typOd[5] = 6;
                typDo[5] = 6;
                if (!(Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block && Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[5].x, pos[5].y, pos[5].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[6] = new Vector3i(129, 8, 163);
                typOd[6] = 6;
                typDo[6] = 6;
                if (!(Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block && Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[6].x, pos[6].y, pos[6].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[7] = new Vector3i(142, 7, 177);
                typOd[7] = 6;
                typDo[7] = 6;
                if (!(Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block && Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[7].x, pos[7].y, pos[7].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[8] = new Vector3i(138, 7, 159);
                typOd[8] = 7;
                typDo[8] = 7;
                if (!(Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block && Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[8].x, pos[8].y, pos[8].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[9] = new Vector3i(181, 7, 159);
                typOd[9] = 7;
                typDo[9] = 7;
                if (!(Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block && Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[9].x, pos[9].y, pos[9].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Med Kit points at (165,154) and (154,165); the Explosive Arrow points below take
                // the other two corners of that square.
                pos[10] = new Vector3i(165, 6, 154);
                typOd[10] = 12;
                typDo[10] = 12;
                if (!(Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block && Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[10].x, pos[10].y, pos[10].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[11] = new Vector3i(154, 6, 165);
                typOd[11] = 12;
                typDo[11] = 12;
                if (!(Map.instance.GetBlock(pos[11].x, pos[11].y, pos[11].z).block && Map.instance.GetBlock(pos[11].x, pos[11].y, pos[11].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[11].x, pos[11].y, pos[11].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[12] = new Vector3i(165, 6, 165);
                typOd[12] = 8;
                typDo[12] = 8;
                if (!(Map.instance.GetBlock(pos[12].x, pos[12].y, pos[12].z).block && Map.instance.GetBlock(pos[12].x, pos[12].y, pos[12].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[12].x, pos[12].y, pos[12].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[13] = new Vector3i(154, 6, 154);
                typOd[13] = 8;
                typDo[13] = 8;
                if (!(Map.instance.GetBlock(pos[13].x, pos[13].y, pos[13].z).block && Map.instance.GetBlock(pos[13].x, pos[13].y, pos[13].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[13].x, pos[13].y, pos[13].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Weapon point one cell from bow point 8 (138,7,159 vs 138,7,160); point 15 forms
                // the same pair with point 9 at x 181.
                pos[14] = new Vector3i(138, 7, 160);
                typOd[14] = 0;
                typDo[14] = 2;
                if (!(Map.instance.GetBlock(pos[14].x, pos[14].y, pos[14].z).block && Map.instance.GetBlock(pos[14].x, pos[14].y, pos[14].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[14].x, pos[14].y, pos[14].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[15] = new Vector3i(181, 7, 160);
                typOd[15] = 0;
                typDo[15] = 2;
                if (!(Map.instance.GetBlock(pos[15].x, pos[15].y, pos[15].z).block && Map.instance.GetBlock(pos[15].x, pos[15].y, pos[15].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[15].x, pos[15].y, pos[15].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }

                break;
            // Island 74: fourteen points: six on slot 6, four on slot 7, two weapon points and two
            // Med Kit points.
            case 74:
                pocet = Mathf.RoundToInt(14);

                typOd = new int[(int)pocet];
                typDo = new int[(int)pocet];
                pos = new Vector3i[(int)pocet];

                pos[0] = new Vector3i(146, 14, 144);
                typOd[0] = 6;
                typDo[0] = 6;
                if (!(Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block && Map.instance.GetBlock(pos[0].x, pos[0].y, pos[0].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[0].x, pos[0].y, pos[0].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[1] = new Vector3i(138, 14, 140);
                typOd[1] = 7;
                typDo[1] = 7;
                if (!(Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block && Map.instance.GetBlock(pos[1].x, pos[1].y, pos[1].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[1].x, pos[1].y, pos[1].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[2] = new Vector3i(183, 14, 140);
                typOd[2] = 7;
                typDo[2] = 7;
                if (!(Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block && Map.instance.GetBlock(pos[2].x, pos[2].y, pos[2].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[2].x, pos[2].y, pos[2].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[3] = new Vector3i(175, 14, 144);
                typOd[3] = 6;
                typDo[3] = 6;
                if (!(Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block && Map.instance.GetBlock(pos[3].x, pos[3].y, pos[3].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[3].x, pos[3].y, pos[3].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Weapon points at height 17 (x 167 and 154, z 165), between the arrow points at x
                // 145 and 175.
                pos[4] = new Vector3i(167, 17, 165);
                typOd[4] = 0;
                typDo[4] = 2;
                if (!(Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block && Map.instance.GetBlock(pos[4].x, pos[4].y, pos[4].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[4].x, pos[4].y, pos[4].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[5] = new Vector3i(154, 17, 165);
                typOd[5] = 0;
                typDo[5] = 2;
                if (!(Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block && Map.instance.GetBlock(pos[5].x, pos[5].y, pos[5].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[5].x, pos[5].y, pos[5].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[6] = new Vector3i(145, 17, 168);
                typOd[6] = 6;
                typDo[6] = 6;
                if (!(Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block && Map.instance.GetBlock(pos[6].x, pos[6].y, pos[6].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[6].x, pos[6].y, pos[6].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[7] = new Vector3i(175, 17, 168);
                typOd[7] = 6;
                typDo[7] = 6;
                if (!(Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block && Map.instance.GetBlock(pos[7].x, pos[7].y, pos[7].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[7].x, pos[7].y, pos[7].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Four points at y 8 in two columns (x 184 and 137); each column pairs a bow point
                // at z 206 with an arrow point at z 196.
                pos[8] = new Vector3i(184, 8, 206);
                typOd[8] = 7;
                typDo[8] = 7;
                if (!(Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block && Map.instance.GetBlock(pos[8].x, pos[8].y, pos[8].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[8].x, pos[8].y, pos[8].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[9] = new Vector3i(184, 8, 196);
                typOd[9] = 6;
                typDo[9] = 6;
                if (!(Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block && Map.instance.GetBlock(pos[9].x, pos[9].y, pos[9].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[9].x, pos[9].y, pos[9].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[10] = new Vector3i(137, 8, 206);
                typOd[10] = 7;
                typDo[10] = 7;
                if (!(Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block && Map.instance.GetBlock(pos[10].x, pos[10].y, pos[10].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[10].x, pos[10].y, pos[10].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[11] = new Vector3i(137, 8, 196);
                typOd[11] = 6;
                typDo[11] = 6;
                if (!(Map.instance.GetBlock(pos[11].x, pos[11].y, pos[11].z).block && Map.instance.GetBlock(pos[11].x, pos[11].y, pos[11].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[11].x, pos[11].y, pos[11].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                // Med Kit points seven cells apart at height 18, slot 12 in every tier.
                pos[12] = new Vector3i(164, 18, 170);
                typOd[12] = 12;
                typDo[12] = 12;
                if (!(Map.instance.GetBlock(pos[12].x, pos[12].y, pos[12].z).block && Map.instance.GetBlock(pos[12].x, pos[12].y, pos[12].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[12].x, pos[12].y, pos[12].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                pos[13] = new Vector3i(157, 18, 170);
                typOd[13] = 12;
                typDo[13] = 12;
                if (!(Map.instance.GetBlock(pos[13].x, pos[13].y, pos[13].z).block && Map.instance.GetBlock(pos[13].x, pos[13].y, pos[13].z).block.blockID == 315))
                {
                    MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[13].x, pos[13].y, pos[13].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                }
                
                break;
        }

        // The pool is a static list that persists beyond this object, so old indexes are cleared
        // before it is refilled with 0..pocet-1. For island 60 this gives 0 to 11; with pocet 0 it
        // stays empty and Update spawns nothing.
        list.Clear();

        for (int i = 0; i < pocet; i++)
        {
            list.Add(i);
        }
    }

    /// <summary>
    /// Runs only once the component is enabled, which Awake leaves in place just for multiplayer
    /// survival. Mode 1 gets hint 40 and mode 2 hint 41; in any other mode the hint object is still
    /// instantiated but its hintId is not set here.
    /// </summary>
    void Start()
    {
        if (GameManager.mpl)
        {
            GameObject g = Instantiate(hintMpl);
            if (GameManager.mpmode == 1)
            {
                g.GetComponent<HintMpl>().hintId = 40;
            }
            else if (GameManager.mpmode == 2)
            {
                g.GetComponent<HintMpl>().hintId = 41;
            }
        }
    }

    /// <summary>
    /// Spawns at most one item per frame. While points are free it spawns on every frame as long as
    /// first is true, otherwise when cas reaches 5 seconds in mode 2 or 10 seconds in other modes.
    /// With pocet 0 or an empty pool it only clears first, so every spawn after the pool first
    /// empties waits for the timer.
    /// </summary>
    void Update()
    {
        // Example: island 60 starts with twelve free points, so the early frames each take one
        // point until the pool is empty. From then on a point returned through AddPoint is
        // refilled 10 seconds later (5 in mode 2), because cas stays at 0 while the pool is empty.
        if (pocet != 0 && list.Count != 0)
        {
            // Mode 2 halves the interval; first bypasses it entirely.
            if (cas >= (GameManager.mpmode == 2 ? 5 : 10) || first)
            {
                // Integer Random.Range excludes the upper bound, so rand is a valid position
                // 0..list.Count-1 in the pool.
                int rand = UnityEngine.Random.Range(0, list.Count);
                
                cisloPoint = list[rand];
                // Remove deletes the first element equal to the point index, the one just read, so
                // this point is not offered again until AddPoint returns it.
                list.Remove(cisloPoint);

                // Weighted tier roll; GetBlock shows the odds.
                cisloBlock1 = GetBlock();

                // -1 means the roll missed every cumulative threshold; this frame then spawns
                // nothing and leaves cas and pocetMax unchanged.
                if (cisloBlock1 == -1)
                {
                    return;
                }

                // Slot within the tier: integer Random.Range(min, max) returns min..max-1, hence
                // typDo + 1. Example: typOd 3 and typDo 5 give Range(3, 6), one of slots 3, 4 or
                // 5. The Mathf.Min calls cap the bounds at 14 and 15 so the index stays inside the
                // 15-entry row.
                cisloBlock2 = UnityEngine.Random.Range(Mathf.Min(typOd[cisloPoint], block[cisloBlock1].Length - 1), Mathf.Min(typDo[cisloPoint] + 1, block[cisloBlock1].Length));

                // Stack size given to the spawned cube; below it also decides the shooting flag.
                int pokial_;

                // Blocks with sip set get a larger stack: "Explosive Arrow" 1 in mode 2 and 5
                // otherwise, any other sip block 10. Blocks without sip get 1.
                if(block[cisloBlock1][cisloBlock2].sip)
                {
                    if(block[cisloBlock1][cisloBlock2].name == "Explosive Arrow")
                    {
                        if(GameManager.mpmode == 2)
                        {
                            pokial_ = 1;
                        }
                        else
                        {
                            pokial_ = 5;
                        }
                    }
                    else
                    {
                        pokial_ = 10; 
                    }
                }
                else
                {
                    pokial_ = 1;
                }
            
                // The cube lands at the point's x and z plus Random.value (0 to 1) each, so spawns
                // at the same point vary within the cell; y comes from
                // Map.instance.GetHigherEmptyY for the stored cell.
                GameObject tmp = (GameObject)Instantiate(_smallCube, new Vector3(pos[cisloPoint].x + UnityEngine.Random.value, Map.instance.GetHigherEmptyY(pos[cisloPoint]), pos[cisloPoint].z + UnityEngine.Random.value), new Quaternion(0, 0, 0, 0));

                // Stores the point index on an added ZoSpawnu component of the clone.
                tmp.AddComponent<ZoSpawnu>().spawn = cisloPoint;

                // shooting ends up true when the stack is 10 or 5, which is every sip block except
                // "Explosive Arrow" in mode 2; stacks of 1 get false.
                if(pokial_ == 10)
                {
                    tmp.GetComponent<ZoSpawnu>().shooting = true;
                }
                else
                {
                    if(pokial_ == 5)
                    {
                        tmp.GetComponent<ZoSpawnu>().shooting = true;
                    }
                    else
                    {
                        tmp.GetComponent<ZoSpawnu>().shooting = false;
                    }
                }

                // The clone's SmallCubeCollision gets the stack size and autoSpawn set to true.
                tmp.GetComponent<SmallCubeCollision>().count = pokial_;
                tmp.GetComponent<SmallCubeCollision>().autoSpawn = true;

                // Med Kit health is 25 times an integer from Range(1, 5), which yields 1 to 4, so
                // 25, 50, 75 or 100.
                if(block[cisloBlock1][cisloBlock2].name == "Med Kit")
                {
                    tmp.GetComponent<SmallCubeCollision>().hp = 25 * UnityEngine.Random.Range(1, 5);
                }
                else
                {
                    // Positive hp is lowered by a random amount up to half: for hp 100, float
                    // Range(0f, 50f) leaves 50 to 100. Zero or negative hp is copied unchanged.
                    if (block[cisloBlock1][cisloBlock2].hp > 0f)
                    {
                        tmp.GetComponent<SmallCubeCollision>().hp = block[cisloBlock1][cisloBlock2].hp - UnityEngine.Random.Range(0f, block[cisloBlock1][cisloBlock2].hp / 2f);
                    }
                    else
                    {
                        tmp.GetComponent<SmallCubeCollision>().hp = block[cisloBlock1][cisloBlock2].hp;
                    }
                }

                // When the table entry has newItem set, the cube carries that block instead; hp
                // and stack size above still come from the table entry.
                if (block[cisloBlock1][cisloBlock2].newItem)
                {
                    tmp.GetComponent<SmallCubeCollision>().block = block[cisloBlock1][cisloBlock2].newItem;
                }
                else
                {
                    tmp.GetComponent<SmallCubeCollision>().block = block[cisloBlock1][cisloBlock2];
                }

                // Counts only completed spawns; resetting cas starts the next interval from this
                // frame.
                pocetMax += 1f;
                cas = 0f;
            }
            else
            {
                // The timer advances only while a point is free and no spawn happened this frame.
                cas += Time.deltaTime;
            }
        }
        else
        {
            // Reached when pocet is 0 or no point is free; clearing first makes every later spawn
            // wait for the timer.
            first = false;
        }
    }

    /// <summary>
    /// Weighted tier roll: scales the weights to sum to 100, then walks the cumulative total until
    /// it exceeds a uniform roll in [0, 100]. With weights 10, 7, 5, 3, 1 the scale is 100/26 ≈
    /// 3.846 and the thresholds are about 38.46, 65.38, 84.62, 96.15 and 100, so a roll of 70
    /// returns tier 2. Returns -1 when the weights sum to 0 or the roll reaches the last threshold.
    /// </summary>
    private int GetBlock()
    {
        // Float Random.Range includes both ends, so the roll can be exactly 100, which can miss
        // every strict comparison below.
        float rand = UnityEngine.Random.Range(0f, 100f);
        float sucet = 0;

        // Loops over block.Length but reads blockProbabilities, relying on both having the same
        // length.
        for (int i = 0; i < block.Length; i++)
        {
            sucet += blockProbabilities[i];
        }

        // A zero total would make the scale a division by zero, so that case returns -1 directly.
        if (sucet > 0f)
        {
            // Scale factor turning each weight into its share of 100; 100 / 26 ≈ 3.846 for the
            // Awake weights.
            float vyska = 100f / sucet;
            sucet = 0;

            for (int i = 0; i < block.Length; i++)
            {
                // Cumulative threshold after tier i, e.g. 10 × 3.846 ≈ 38.46 for tier 0 and 17 ×
                // 3.846 ≈ 65.38 after tier 1.
                sucet += blockProbabilities[i] * vyska;

                // Strict comparison: a roll exactly on a threshold falls into the next tier.
                if (rand < sucet)
                {
                    return i;
                }
            }

            // Only reached when the roll is not below the final total of about 100.
            return -1;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Replaces the static spawn points with ones described in text: entries are separated by '#',
    /// each as "x,y,z,code" with code W, A, S, E or H choosing the slot range. Example:
    /// "120,20,80,A#90,18,60,E" gives two points with slots 3..5 and 8..9. It leaves the item table
    /// alone and writes spawn blocks only in multiplayer mode 1.
    /// </summary>
    public static void AddBlock(string blocks)
    {
        // An input with no '#' is a single entry, so pocet is at least 1 after the split.
        string[] myString = blocks.Split('#');

        // pocet and all three arrays are replaced together, dropping any points Awake set up.
        pocet = myString.Length;
        typOd = new int[pocet];
        typDo = new int[pocet];
        pos = new Vector3i[pocet];

        // Appends 0..pocet-1 to the pool without clearing it first; Awake's own refill, when it
        // runs, clears the pool before adding indexes.
        for (int i = 0; i < pocet; i++)
        {
            list.Add(i);
        }

        for (int i = 0; i < myString.Length; i++)
        {
            // Each entry needs at least four comma-separated parts, because indexes 0 to 3 are
            // read.
            string[] aString = myString[i].Split(',');

            // int.TryParse writes 0 when the text is not an integer, so a bad coordinate becomes 0
            // rather than ending the parse.
            int.TryParse(aString[0], out pos[i].x);
            int.TryParse(aString[1], out pos[i].y);
            int.TryParse(aString[2], out pos[i].z);

            // A code other than the five below leaves typOd and typDo at 0, so that point yields
            // slot 0 and gets no spawn block.
            switch (aString[3])
            {
                // W: slots 0..2. The spawn block is written here without the blockID check that
                // Awake performs.
                case "W":
                    typOd[i] = 0;
                    typDo[i] = 2;

                    if(GameManager.mpl && GameManager.mpmode == 1)
                    {
                        MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[i].x, pos[i].y, pos[i].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                    }
                    break;

                // A: slots 3..5, the armor slots.
                case "A":
                    typOd[i] = 3;
                    typDo[i] = 5;

                    if (GameManager.mpl && GameManager.mpmode == 1)
                    {
                        MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[i].x, pos[i].y, pos[i].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                    }
                    break;

                // S covers slots 6 and 7, so one point can give either the arrow or the bow,
                // unlike Awake's points, which use each slot alone.
                case "S":
                    typOd[i] = 6;
                    typDo[i] = 7;

                    if (GameManager.mpl && GameManager.mpmode == 1)
                    {
                        MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[i].x, pos[i].y, pos[i].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                    }
                    break;

                // E: slots 8..9, "Explosive Arrow" or "Explosive Block".
                case "E":
                    typOd[i] = 8;
                    typDo[i] = 9;

                    if (GameManager.mpl && GameManager.mpmode == 1)
                    {
                        MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[i].x, pos[i].y, pos[i].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                    }
                    break;

                // H: slots 10..12, Med Kit or the map or compass entries of the rolled tier.
                case "H":
                    typOd[i] = 10;
                    typDo[i] = 12;

                    if (GameManager.mpl && GameManager.mpmode == 1)
                    {
                        MapBuilder.SetBlockAndRebuild(Map.instance,
                        new Vector3i(pos[i].x, pos[i].y, pos[i].z),
                        new DataBlock(BlockSet.instance.FindBlock("Spawn Block")));
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Returns a point index to the pool so Update can spawn there again; -1 is ignored. Callers
    /// must pass an index below pocet, because Update uses it directly on pos, typOd and typDo.
    /// </summary>
    public static void AddPoint(int cislo, bool sipy)
    {
        if (cislo == -1)
        {
            return;
        }

        // After the pool has emptied once, first is false, so this point is refilled only after
        // cas reaches the mode's interval.
        list.Add(cislo);
    }

    /// <summary>
    /// Resets the static counters so a later scene does not inherit this scene's pocet or pocetMax;
    /// with pocet 0, Update spawns nothing until Awake or AddBlock sets new points. typOd, typDo,
    /// pos and the pool keep their contents, and Awake clears the pool before refilling it.
    /// </summary>
    void OnDestroy()
    {
        pocet = 0;
        pocetMax = 0;
    }
}
