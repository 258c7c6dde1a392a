/*
 * Holds one recipe: a 3x3 grid of input ids, a per-cell count grid, an output id and count, and a
 * palivocount. Each constructor fills a different pattern of cells, and every cell no argument
 * sets keeps id -1.
 */
using UnityEngine;

public class VzItem
{
    /// <summary>
    /// Only hp has an initializer. The other three start at 0 until a constructor assigns them.
    /// </summary>
    public int newID, newcount, palivocount, hp = int.MaxValue;
    public int[,] itemCount = new int[3,3];
    public int[,] id = new int[3,3];
    public VzItem(int newcount, int newID)
    {
        this.newcount = newcount;
        this.newID = newID;

        palivocount = 1;

        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 3; y++)
            {
  
                id[x, y] = -1;
            }
        }
    }
    /// <summary>
    /// Places id0 at cell (0,0) only.
    /// </summary>
    public VzItem(int newcount, int newID, int id0)
    {
        this.newcount = newcount;
        this.newID = newID;

        palivocount = 1;

        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 3; y++)
            {

                id[x, y] = -1;
            }
        }
      

        id[0, 0] = id0;
    }

    /// <summary>
    /// Fills the top-left 2x2 block: id0 and id1 on row y=0, and id2 and id3 on row y=1.
    /// </summary>
    public VzItem(int newcount, int newID, int id0, int id1, int id2, int id3)
    {
        this.newcount = newcount;
        this.newID = newID;

        palivocount = 1;

        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 3; y++)
            {

                id[x, y] = -1;
            }
        }
    

        id[0, 0] = id0;
        id[1, 0] = id1;
        id[0, 1] = id2;
        id[1, 1] = id3;
    }

    /// <summary>
    /// Sets all nine cells row by row, with x varying fastest, so no -1 prefill is needed.
    /// </summary>
    public VzItem(int newcount, int newID, int id0, int id1, int id2, int id3, int id4, int id5, int id6, int id7, int id8)
    {
        this.newcount = newcount;
        this.newID = newID;

        palivocount = 1;

        id[0, 0] = id0;
        id[1, 0] = id1;
        id[2, 0] = id2;
        id[0, 1] = id3;
        id[1, 1] = id4;
        id[2, 1] = id5;
        id[0, 2] = id6;
        id[1, 2] = id7;
        id[2, 2] = id8;
    }

    /// <summary>
    /// Only this overload fills itemCount and takes palivocount from an argument. The palivo id
    /// goes in cell (2,0), whose itemCount stays 0.
    /// </summary>
    public VzItem(int newcount, int newID, int id0, int count0, int id1, int count1, int palivoID, int palivoCount)
    {
        this.newcount = newcount;
        this.newID = newID;

        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 3; y++)
            {

                id[x, y] = -1;
            }
        }
        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 3; y++)
            {

                itemCount[x, y] = 0;
            }
        }

        id[0, 0] = id0;
        id[1, 0] = id1;

        itemCount[0, 0] = count0;
        itemCount[1, 0] = count1;

        id[2, 0] = palivoID;
        palivocount = palivoCount;
    }
}
