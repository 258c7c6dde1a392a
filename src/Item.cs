using UnityEngine;

/// <summary>
/// ITem holds informations about item type[include blook or others item], count and hp.
/// </summary>
public class Item
{
	
	public Item(){
		this.block = null;
		this.count = 0;
		this.hp = 0;
		this.icon = null;
	}
	
	/// <summary>
	/// icon is left at its default of null here.
	/// </summary>
	public Item(Block block, int count, float hp){
		this.block = block;
		this.count = count;
		this.hp = hp;
	}
	public Block block = null;
	
	/// <summary>
	/// The value encrypt and decrypt for security.
	/// </summary>
	private int Count;
	
	private int HP;

    public GameObject icon;

	
	/// <summary>
	/// Gets or sets the count. Get/set raw count and return data omit secure index. 
	/// </summary>
	/// <value>
	/// The count.
	/// </value>
	public int count { get{
			// Count is stored XOR-masked and unmasked on read. Reads are clamped to 0..101, so a
			// stored 150 reads back as 101.
			return Mathf.Clamp((Count ^ 51937582) + 32165489, 0, 101);
		} set {
			Count = value - 32165489 ^ 51937582;
		}
	}
	
	/// <summary>
	/// Gets or sets the hp.
	/// </summary>
	/// <value>
	/// The hp.
	/// </value>
	public float hp { get{
			// HP is stored masked, in thousandths, so precision is 0.001. Reads clamp to block.hp,
			// so block must be set before reading hp.
			return Mathf.Clamp(((HP ^ 75635712) + 14725836) * 0.001f, 0, block.hp);
		} set {
			HP = (int)(value * 1000) - 14725836 ^ 75635712;
		}
	}
}
