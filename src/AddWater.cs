/*
 * Floods a Map's low layers. Every column over the Map.size square is scanned from y 1 to 20, and
 * empty cells, or CrossBlock cells with glow above zero, become water. Layer y 0 is never touched.
 */
using UnityEngine;

public class AddWater : MonoBehaviour
{

    public static void Add(Map map, Block water, Block sand)
    {
        int x0 = Map.size;
        int z0 = Map.size;
        for (int x = 0; x < x0; x++)
        {
            for (int z = 0; z < z0; z++)
            {
                for (int y = 1; y <= 20; y++)
                {
                    Vector3i cp = new Vector3i(x, y, z);
                    DataBlock dataBlock = map.GetBlock(x, y, z);
                    // In this overload layers y 1 to 5 become sand whatever they held, so water
                    // only fills y 6 to 20.
                    if (y <= 5)
                    {
                        map.SetBlock(cp, sand);
                    }
                    else if (dataBlock.IsEmpty() || (dataBlock.block is CrossBlock && dataBlock.block.glow > 0))
                    {
                        map.SetBlock(cp, water);
                    }
                }
            }
        }

        Debug.Log("Voda a piesok pridane...");
    }
    public static void Add(Map map, Block water)
    {
        int x0 = Map.size;
        int z0 = Map.size;
        for (int x = 0; x < x0; x++)
        {
            for (int z = 0; z < z0; z++)
            {
                for (int y = 1; y <= 20; y++)
                {
                    Vector3i cp = new Vector3i(x, y, z);
                    DataBlock dataBlock = map.GetBlock(x, y, z);
                    // This is the same rule over the whole range y 1 to 20, so solid ground there
                    // stays.
                    if (dataBlock.IsEmpty() || (dataBlock.block is CrossBlock && dataBlock.block.glow > 0))
                    {
                        map.SetBlock(cp, water);
                    }
                }
            }
        }

        Debug.Log("Voda pridana...");
    }
}
