/*
 * Copies two caller grids into fixed 3x3 id and count grids of one item set.
 */
using UnityEngine;

public class CrItems
{
    public int[,] id = new int[3,3];
    public int[,] count = new int[3,3];

    public CrItems(int[,] id, int[,] count)
    {
        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 3; y++)
            {
                // A cell outside either source's bounds gets id -1 and count 0, so a 2x2 input
                // fills only four cells.
                if (x < id.GetLength(0) && y < id.GetLength(1) && x < count.GetLength(0) && y < count.GetLength(1))
                {
                    this.id[x, y] = id[x, y];
                    this.count[x, y] = count[x, y];
                }
                else 
                {
                    this.id[x, y] = -1; 
                    this.count[x, y] = 0;
                }
            }
        }
    }
}
