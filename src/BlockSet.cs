using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class BlockSet : MonoBehaviour {

    public const Int32 TRAP1 = 374;
    public const Int32 TRAP2 = 375;
    public const Int32 TRAP3 = 363;

    private static BlockSet _instance;

    public static BlockSet instance
    {
        get { return _instance; }
    }


    [SerializeField]
    List<Block> blocks = new List<Block>();
    readonly List<Material> materialsLOD0 = new List<Material>();
    readonly List<Material> materialsLOD1 = new List<Material>();

    public static Block[] blockArray;
    public static Boolean blockSetExist = false;

    void OnDestroy()
    {
        blockSetExist = false;
    }

    /// <summary>
    /// Runs each time the component loads. It registers this object as the shared instance, drops
    /// any cached materials and numbers every block by its list position through Init. It then
    /// copies the list into the static blockArray and only then marks the set as existing.
    /// </summary>
    void Awake()
    {
        _instance = this;
        materialsLOD0.Clear();
        materialsLOD1.Clear();
        for (int i = 0; i < blocks.Count; i++)
        {
            blocks[i].Init(this, i);
        }
        blockArray = blocks.ToArray();
        blockSetExist = true;
    }

    public int Count
    {
        get { return blocks.Count; }
    }

    /// <summary>
    /// Appends without calling Init or refreshing blockArray, so the new block has no id until
    /// Awake or RemoveBlock runs again.
    /// </summary>
    public void AddBlock(Block block)
    {
        blocks.Add(block);
    }

    /// <summary>
    /// Removes only the first case-insensitive name match, then renumbers the rest so ids stay
    /// contiguous. For example, removing the block at index 1 of three moves the old index 2 to 1.
    /// </summary>
    public void RemoveBlock(string name)
    {
        blocks.Remove(this.FindBlock(name));
        for (int i = 0; i < blocks.Count; i++)
        {
            blocks[i].Init(this, i);
        }
        blockArray = blocks.ToArray();
    }

    public void RemoveAll()
    {
        blocks.Clear();
        // Later calls that read blocks, such as Count or FindBlock, need the list assigned again
        // first.
        blocks = null;
        return;
    }

    /// <summary>
    /// Searches the static snapshot, not the live list. An unknown block returns 0, the same as the
    /// first block's id.
    /// </summary>
    public int GetBLockId(Block block)
    {
        for (int i = 0; i < blockArray.Length; ++i)
        {
            if (blockArray[i] == block)
            {
                return i;
            }
        }

        return 0;
    }

    public Block GetBlock(int index)
    {
        if (index < 0 || index >= blocks.Count) return null;
        return blocks[index];
    }


    public Block this[int index]
    {
        get
        {
            if (index < 0 || index >= blocks.Count) return null;
            return blocks[index];
        }
    }

    public Block FindBlock(string name)
    {
        foreach (var block in blocks)
        {
            if (string.Equals(block.name, name, StringComparison.OrdinalIgnoreCase)) return block;
        }
        return null;
    }

    /// <summary>
    /// Returns the first block that matches both name and type. A same-named block of another type
    /// is skipped.
    /// </summary>
    public T FindBlock<T>(string name) where T : Block
    {
        foreach (var block in blocks)
        {
            if (string.Equals(block.name, name, StringComparison.OrdinalIgnoreCase) && block is T) return (T)block;
        }
        return null;
    }

    public Block[] FindBlocks(string name)
    {
        var result = new List<Block>();
        foreach (var block in blocks)
        {
            if (string.Equals(block.name, name, StringComparison.OrdinalIgnoreCase)) result.Add(block);
        }
        return result.ToArray();
    }


    /// <summary>
    /// Adds each material once and returns its position. Adding A, B, then A returns 0, 1, then 0.
    /// A null material returns -1.
    /// </summary>
    public int AddLOD1MAterial(Material material)
    {
        if (material == null) return -1;
        var index = materialsLOD1.IndexOf(material);
        if (index == -1)
        {
            materialsLOD1.Add(material);
            index = materialsLOD1.Count - 1;
        }
        return index;
    }

    public int AddLOD0MAterial(Material material)
    {
        if (material == null) return -1;
        var index = materialsLOD0.IndexOf(material);
        if (index == -1)
        {
            materialsLOD0.Add(material);
            index = materialsLOD0.Count - 1;
        }
        return index;
    }

    /// <summary>
    /// Returns the list itself rather than a copy, so changes made through it alter the set.
    /// </summary>
    public List<Block> GetBlocks()
    {
        return blocks;
    }

    public List<Material> GetMaterialsLOD0()
    {
        return materialsLOD0;
    }

    public List<Material> GetMaterialsLOD1()
    {
        return materialsLOD1;
    }
}
