/*
 * Turns special blocks of the loaded map into scene objects during Awake, and does so only when
 * GameManager.survival is false or GameManager.mpl is true. It walks every x,z column and each
 * height from 1 to that column's top, and translates the block ID of each GameObjectBlock cell
 * into an index into the Objecty prefab array. A matched block gets a prefab instance centred in
 * its cell, turned by the block's stored direction through ToVector, named after the block and its
 * coordinates, and parented to the map's transform. The branches for indices 39 to 45 can instead,
 * in survival, collect entries into spawnString or into static position lists that GameInitializer
 * and Stats share. After the scan, those lists are cleared if no matching block was found, and a
 * non-empty spawnString is passed to SpawnBlock.AddBlock.
 */
using UnityEngine;

public class GameobjectsGenerator : MonoBehaviour
{
    /// <summary>
    /// Prefabs indexed by the value that the block-ID chain picks, so slot 0 serves ID 205 and slot
    /// 99 serves ID 509. The array must hold at least 100 entries, or instantiating index 99 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public GameObject[] Objecty;
    /// <summary>
    /// Accumulates survival spawn entries as "x,y,z,L" records joined by "#", with a letter code at
    /// the end of each record, for example "3,5,7,W#10,2,4,A".
    /// </summary>
    string spawnString;

    /// <summary>
    /// Set when a cell for index 44 is recorded during the scan; if it stays false, the GP position
    /// lists are cleared after the scan.
    /// </summary>
    bool bolSpawnGP;
    /// <summary>
    /// Counterpart of bolSpawnGP for index 45 and the TV position lists.
    /// </summary>
    bool bolSpawnTV;

    /// <summary>
    /// Unity calls Awake once per instance, so the whole map scan and every instantiation happen a
    /// single time, when this component is created.
    /// </summary>
    void Awake()
    {
        // Either condition alone is enough to run the scan; in survival single-player the method
        // does nothing, and the position lists and SpawnBlock are left untouched.
        if (!GameManager.survival || GameManager.mpl)
        {
            bolSpawnGP = false;
            bolSpawnGP = false;

            // Holds the map singleton so that every GetBlock and GetMaxY call in the loops reads
            // the same map; the transform used for parenting is read from Map.instance again at
            // each spawn.
            Map map = Map.instance;
            // The separator logic further down depends on this reset: a "#" is added only before
            // the second and later records.
            spawnString = string.Empty;

            // Needed only for the few indices that register their cell with the glow lightmap
            // during the scan.
            GlowLightmap glow = GlowLightmap.instance;

            // The scan covers the map's Map.size by Map.size column area in x and z.
            for (int x = 0; x < Map.size; x++)
            {
                for (int z = 0; z < Map.size; z++)
                {
                    // The scan starts at y = 1, so layer 0 is never examined. The bound is
                    // re-evaluated on each pass, so clearing a cell inside the loop can lower the
                    // top of the column the scan is walking.
                    for (int y = 1; y <= map.GetMaxY(x, z); y++)
                    {
                        // Each integer cell position is used three times: to read the block, to
                        // place the prefab at pos plus 0.5 on each axis, and to build the instance
                        // name.
                        Vector3i pos = new Vector3i(x, y, z);
                        DataBlock data = map.GetBlock(pos);
                        // Cells are filtered in sequence: empty cells, cells with no block
                        // definition, and blocks that are not GameObjectBlock are all skipped
                        // before the ID lookup.
                        if (data.IsEmpty())
                            continue;

                        if (data.block == null)
                            continue;

                        if (!(data.block is GameObjectBlock))
                            continue;

                        // The chain below maps each known block ID to a prefab slot; an unlisted
                        // ID reaches the final else and continue, so that cell produces nothing.
                        // Example: ID 323 yields 46 and ID 63 yields 51.
                        int obj = -1;
                        if (data.block.blockID == 205)
                            obj = 0;
                        else if (data.block.blockID == 206)
                            obj = 1;
                        else if (data.block.blockID == 125)
                            obj = 2;
                        else if (data.block.blockID == 126)
                            obj = 3;
                        else if (data.block.blockID == 127)
                            obj = 4;
                        else if (data.block.blockID == 128)
                            obj = 5;
                        else if (data.block.blockID == 129)
                            obj = 6;
                        else if (data.block.blockID == 130)
                            obj = 7;
                        else if (data.block.blockID == 207)
                            obj = 8;
                        else if (data.block.blockID == 215)
                            obj = 9;

                        else if (data.block.blockID == 224)
                            obj = 10;
                        else if (data.block.blockID == 228)
                            obj = 11;
                        else if (data.block.blockID == 227)
                            obj = 12;
                        else if (data.block.blockID == 226)
                            obj = 13;
                        else if (data.block.blockID == 225)
                            obj = 14;
                        else if (data.block.blockID == 223)
                            obj = 15;
                        else if (data.block.blockID == 222)
                            obj = 16;
                        else if (data.block.blockID == 221)
                            obj = 17;

                        else if (data.block.blockID == 270)
                            obj = 18;
                        else if (data.block.blockID == 284)
                            obj = 19;
                        else if (data.block.blockID == 277)
                            obj = 20;
                        else if (data.block.blockID == 271)
                            obj = 21;
                        else if (data.block.blockID == 285)
                            obj = 22;
                        else if (data.block.blockID == 278)
                            obj = 23;
                        else if (data.block.blockID == 272)
                            obj = 24;
                        else if (data.block.blockID == 286)
                            obj = 25;
                        else if (data.block.blockID == 279)
                            obj = 26;
                        else if (data.block.blockID == 273)
                            obj = 27;
                        else if (data.block.blockID == 287)
                            obj = 28;
                        else if (data.block.blockID == 280)
                            obj = 29;
                        else if (data.block.blockID == 274)
                            obj = 30;
                        else if (data.block.blockID == 288)
                            obj = 31;
                        else if (data.block.blockID == 281)
                            obj = 32;
                        else if (data.block.blockID == 275)
                            obj = 33;
                        else if (data.block.blockID == 289)
                            obj = 34;
                        else if (data.block.blockID == 282)
                            obj = 35;
                        else if (data.block.blockID == 276)
                            obj = 36;
                        else if (data.block.blockID == 290)
                            obj = 37;
                        else if (data.block.blockID == 283)
                            obj = 38;

                        else if (data.block.blockID == 323)
                            obj = 46;
                        else if (data.block.blockID == 324)
                            obj = 47;
                        else if (data.block.blockID == 362)
                            obj = 48;
                        else if (data.block.blockID == 374)
                            obj = 49;
                        else if (data.block.blockID == 373)
                            obj = 50;
                        else if (data.block.blockID == 63)
                            obj = 51;
                        else if (data.block.blockID == 15)
                            obj = 52;
                        else if (data.block.blockID == 59)
                            obj = 53;
                        else if (data.block.blockID == 423)
                            obj = 54;
                        else if (data.block.blockID == 211)
                            obj = 55;
                        else if (data.block.blockID == 425)
                            obj = 56;
                        else if (data.block.blockID == 424)
                            obj = 57;

                        else if (data.block.blockID == 441)
                            obj = 58;
                        else if (data.block.blockID == 442)
                            obj = 59;
                        else if (data.block.blockID == 443)
                            obj = 60;
                        else if (data.block.blockID == 444)
                            obj = 61;
                        else if (data.block.blockID == 445)
                            obj = 62;
                        else if (data.block.blockID == 446)
                            obj = 63;
                        else if (data.block.blockID == 447)
                            obj = 64;
                        else if (data.block.blockID == 448)
                            obj = 65;
                        else if (data.block.blockID == 449)
                            obj = 66;
                        else if (data.block.blockID == 450)
                            obj = 67;
                        else if (data.block.blockID == 451)
                            obj = 68;
                        else if (data.block.blockID == 452)
                            obj = 69;
                        else if (data.block.blockID == 453)
                            obj = 70;
                        else if (data.block.blockID == 454)
                            obj = 71;
                        else if (data.block.blockID == 455)
                            obj = 72;
                        else if (data.block.blockID == 456)
                            obj = 73;
                        else if (data.block.blockID == 457)
                            obj = 74;
                        else if (data.block.blockID == 458)
                            obj = 75;
                        else if (data.block.blockID == 459)
                            obj = 76;
                        else if (data.block.blockID == 460)
                            obj = 77;
                        else if (data.block.blockID == 461)
                            obj = 78;
                        else if (data.block.blockID == 462)
                            obj = 79;
                        else if (data.block.blockID == 463)
                            obj = 80;
                        else if (data.block.blockID == 464)
                            obj = 81;
                        else if (data.block.blockID == 465)
                            obj = 82;

                        else if (data.block.blockID == 490)
                            obj = 83;
                        else if (data.block.blockID == 491)
                            obj = 84;
                        else if (data.block.blockID == 492)
                            obj = 85;
                        else if (data.block.blockID == 493)
                            obj = 86;
                        else if (data.block.blockID == 494)
                            obj = 87;
                        else if (data.block.blockID == 495)
                            obj = 88;
                        else if (data.block.blockID == 496)
                            obj = 89;
                        else if (data.block.blockID == 497)
                            obj = 90;

                        else if (data.block.blockID == 501)
                            obj = 91;
                        else if (data.block.blockID == 502)
                            obj = 92;
                        else if (data.block.blockID == 503)
                            obj = 93;
                        else if (data.block.blockID == 504)
                            obj = 94;
                        else if (data.block.blockID == 505)
                            obj = 95;
                        else if (data.block.blockID == 506)
                            obj = 96;
                        else if (data.block.blockID == 507)
                            obj = 97;
                        else if (data.block.blockID == 508)
                            obj = 98;
                        else if (data.block.blockID == 509)
                            obj = 99;
                        else
                            continue;

                        // The branches for indices 39 to 43 are identical except for the letter
                        // appended in survival. Outside survival they spawn the prefab just as the
                        // general branch does; in survival they only record the cell in
                        // spawnString.
                        if (obj == 39)
                        {
                            if (!GameManager.survival)
                            {
                                // The block's stored direction byte is cast to BlockDirection, and
                                // ToVector turns it into the forward vector that LookRotation
                                // faces.
                                Quaternion look = Quaternion.LookRotation(ToVector((BlockDirection) data.direction));
                                GameObject go =
                                    (GameObject)
                                        Instantiate(Objecty[obj], (Vector3) pos + Vector3.one/2f, look);
                                // Names the instance "blockname#x#y#z". For example, a block at
                                // (3,5,7) gives "name#3#5#7", so the name alone identifies the
                                // source cell.
                                go.transform.name = data.block.name + "#" + pos.x + "#" + pos.y + "#" + pos.z;
                                go.transform.parent = Map.instance.transform;
                            }
                            else
                            {
                                // The check keeps a "#" out of the front of the string: the first
                                // record goes in bare, and each later record is preceded by a
                                // separator.
                                if (spawnString != string.Empty)
                                {
                                    spawnString += "#";
                                }
                                // Appends x, y and z with the letter code, for example "12,4,9,W".
                                // The letters stay as they stand here and are read by whatever
                                // code consumes SpawnBlock's input.
                                spawnString += pos.x + "," + pos.y + "," + pos.z + "," + "W";
                            }
                        }
                        else if (obj == 40)
                        {
                            if (!GameManager.survival)
                            {
                                Quaternion look = Quaternion.LookRotation(ToVector((BlockDirection) data.direction));
                                GameObject go =
                                    (GameObject)
                                        Instantiate(Objecty[obj], (Vector3) pos + Vector3.one/2f, look);
                                go.transform.name = data.block.name + "#" + pos.x + "#" + pos.y + "#" + pos.z;
                                go.transform.parent = Map.instance.transform;
                            }
                            else
                            {
                                if (spawnString != string.Empty)
                                {
                                    spawnString += "#";
                                }
                                spawnString += pos.x + "," + pos.y + "," + pos.z + "," + "A";
                            }
                        }
                        else if (obj == 41)
                        {
                            if (!GameManager.survival)
                            {
                                Quaternion look = Quaternion.LookRotation(ToVector((BlockDirection) data.direction));
                                GameObject go =
                                    (GameObject)
                                        Instantiate(Objecty[obj], (Vector3) pos + Vector3.one/2f, look);
                                go.transform.name = data.block.name + "#" + pos.x + "#" + pos.y + "#" + pos.z;
                                go.transform.parent = Map.instance.transform;
                            }
                            else
                            {
                                if (spawnString != string.Empty)
                                {
                                    spawnString += "#";
                                }
                                spawnString += pos.x + "," + pos.y + "," + pos.z + "," + "S";
                            }
                        }
                        else if (obj == 42)
                        {
                            if (!GameManager.survival)
                            {
                                Quaternion look = Quaternion.LookRotation(ToVector((BlockDirection) data.direction));
                                GameObject go =
                                    (GameObject)
                                        Instantiate(Objecty[obj], (Vector3) pos + Vector3.one/2f, look);
                                go.transform.name = data.block.name + "#" + pos.x + "#" + pos.y + "#" + pos.z;
                                go.transform.parent = Map.instance.transform;
                            }
                            else
                            {
                                if (spawnString != string.Empty)
                                {
                                    spawnString += "#";
                                }
                                spawnString += pos.x + "," + pos.y + "," + pos.z + "," + "E";
                            }
                        }
                        else if (obj == 43)
                        {
                            if (!GameManager.survival)
                            {
                                Quaternion look = Quaternion.LookRotation(ToVector((BlockDirection) data.direction));
                                GameObject go =
                                    (GameObject)
                                        Instantiate(Objecty[obj], (Vector3) pos + Vector3.one/2f, look);
                                go.transform.name = data.block.name + "#" + pos.x + "#" + pos.y + "#" + pos.z;
                                go.transform.parent = Map.instance.transform;
                            }
                            else
                            {
                                if (spawnString != string.Empty)
                                {
                                    spawnString += "#";
                                }
                                spawnString += pos.x + "," + pos.y + "," + pos.z + "," + "H";
                            }
                        }
                        else if (obj == 44)
                        {
                            if (!GameManager.survival)
                            {
                                Quaternion look = Quaternion.LookRotation(ToVector((BlockDirection) data.direction));
                                GameObject go =
                                    (GameObject)
                                        Instantiate(Objecty[obj], (Vector3) pos + Vector3.one/2f, look);
                                go.transform.name = data.block.name + "#" + pos.x + "#" + pos.y + "#" + pos.z;
                                go.transform.parent = Map.instance.transform;
                            }
                            else
                            {
                                // The cell is added to two static lists, so GameInitializer and
                                // Stats each keep their own copy of the same positions.
                                GameInitializer.playerGPPos.Add(pos);
                                Stats.playerGPPos.Add(pos);
                                // Marks that at least one GP position came from this scan, which
                                // stops the post-scan clear from emptying the lists just filled.
                                bolSpawnGP = true;
                                // Writes a default DataBlock over the cell and rebuilds, which
                                // removes the source block from the map once its position has been
                                // taken.
                                MapBuilder.SetBlockAndRebuild(map, pos, new DataBlock());
                            }
                        }
                        else if (obj == 45)
                        {
                            if (!GameManager.survival)
                            {
                                Quaternion look = Quaternion.LookRotation(ToVector((BlockDirection) data.direction));

                                GameObject go =
                                    (GameObject)
                                        Instantiate(Objecty[obj], (Vector3) pos + Vector3.one/2f, look);
                                go.transform.name = data.block.name + "#" + pos.x + "#" + pos.y + "#" + pos.z;
                                go.transform.parent = Map.instance.transform;
                            }
                            else
                            {
                                // Follows the same pattern as the GP case above, using the TV
                                // lists and the bolSpawnTV flag.
                                GameInitializer.playerTVPos.Add(pos);
                                Stats.playerTVPos.Add(pos);
                                bolSpawnTV = true;
                                MapBuilder.SetBlockAndRebuild(map, pos, new DataBlock());
                            }
                        }
                        else
                        {
                            // Only these five slots, which come from IDs 63, 15, 448, 450 and 509,
                            // register their cell with the glow lightmap before the prefab is
                            // spawned.
                            if (obj == 51 || obj == 52 || obj == 65 || obj == 67 || obj == 99)
                            {
                                GlowLightComputer.AddBlock(glow, map, pos);
                            }
                            // The general path for every other mapped index: it always
                            // instantiates, whatever the value of survival.
                            Quaternion look = Quaternion.LookRotation(ToVector((BlockDirection) data.direction));
                            // Adding Vector3.one/2 moves the integer cell corner to the cell
                            // centre. For example, cell (3,5,7) spawns at (3.5,5.5,7.5).
                            GameObject go =
                                (GameObject) Instantiate(Objecty[obj], (Vector3) pos + Vector3.one/2f, look);
                            go.transform.name = data.block.name + "#" + pos.x + "#" + pos.y + "#" + pos.z;
                            // Parenting to the map's transform ties each spawned object to the map
                            // object in the scene hierarchy.
                            go.transform.parent = Map.instance.transform;
                        }
                    }
                }
            }

            // The lists are static, so entries from an earlier scan would survive into this one;
            // clearing them when this scan recorded none leaves them empty.
            if (!bolSpawnGP)
            {
                GameInitializer.playerGPPos.Clear();
                Stats.playerGPPos.Clear();
            }

            if (!bolSpawnTV)
            {
                GameInitializer.playerTVPos.Clear();
                Stats.playerTVPos.Clear();
            }

            // An empty string is never passed on; a non-empty one goes to SpawnBlock only when
            // mpmode is 1 or the game is not in survival.
            if (spawnString != string.Empty)
            {
                if (GameManager.mpmode == 1 || !GameManager.survival)
                {
                    SpawnBlock.AddBlock(spawnString);
                }
            }
        }
    }

    /// <summary>
    /// Converts the four horizontal directions to Unity unit vectors for LookRotation. Any other
    /// value returns Vector3.zero.
    /// </summary>
    Vector3 ToVector(BlockDirection dir)
    {
        if (dir == BlockDirection.LEFT)
            return Vector3.left;
        if (dir == BlockDirection.RIGHT)
            return Vector3.right;
        if (dir == BlockDirection.BACKWARD)
            return Vector3.back;
        if (dir == BlockDirection.FORWARD)
            return Vector3.forward;
        return Vector3.zero;
    }
}
