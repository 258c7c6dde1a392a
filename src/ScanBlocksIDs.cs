/*
 * Ticking scane in the Inspector acts as a one-shot button: OnValidate clears it and writes the ID
 * and name of every non-null block in BlockSet.blockArray to a text file.
 */
using UnityEngine;
using System.IO;

public class ScanBlocksIDs : MonoBehaviour
{
	public bool scane;

	void OnValidate()
	{
		if (scane)
		{
			scane = false;
			SaveBlocksInfo();
		}
	}

	public void SaveBlocksInfo()
	{
		string str = string.Empty;

		if (BlockSet.blockArray != null)
		{
			foreach (var block in BlockSet.blockArray)
			{
				if (block != null)
				{
					// Each block adds one tab-separated line.
					str += string.Format("ID = {0}\tname = {1}\n", block.blockID, block.name);
				}
			}

			File.WriteAllText("C:/BlockInfos.txt", str);
		}
	}
}
