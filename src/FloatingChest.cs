/*
 * Survival-only loot chest that drifts on the ocean toward the island's highest point, opens when
 * its HP runs out, then drops its contents one by one beside the player and destroys itself. Start
 * reads a saved x#z#yaw#items string for the slot, or a fixed starter string in one fresh-start
 * case, or rolls new loot; GetData writes the same layout back. The items part is a list of
 * name,count,hp entries separated by semicolons. Start disables the component, so Update first
 * runs once OpenChest re-enables it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloatingChest : MonoBehaviour, IDamegable {
	public GameObject _smallCube;
	private string items;
	public bool Kaput { get { return kaput; } set { kaput = value; } }
	public bool Pasca { get { return false; } set { } }
	private bool kaput;

	void Awake(){
		if(!GameManager.survival){
			gameObject.SetActive(false);
		}
	}
	void Start () {
		string data = Prefs.GetString("FloatingChestSlotT"+GameManager.slot, Prefs.GetString("FloatingChestSlot"+GameManager.slot, string.Empty));
		// This case needs no save, level and experience both 0, and island 11. It uses a fixed
		// string instead of rolled loot, and that position still goes through the placement check
		// below.
		if(data == string.Empty && Level.instance.level == 0 && Level.instance.exp == 0 && GameManager.GetIslandID() == 11){
			data = "101#230#220#Mango Shroom Cake,1,0;Iron Bow,1,10;Iron Arrow,5,0;Explosive Arrow,2,0;Chest,1,0";
		}
		Debug.Log("Chest data: " + data);
		if(data != string.Empty){
			string[] splited = data.Split('#');
			Vector3 pos = new Vector3(float.Parse(splited[0]), 20.5f, float.Parse(splited[1]));
			// A saved spot inside the map that is not on fluid is discarded. The loot is kept, but
			// the chest is pushed 750 to 999 units out on a random heading from its current
			// position. A spot out of bounds or on fluid keeps the saved x, z and yaw.
			if(pos.x >= 0 && pos.x < Map.size && pos.z >= 0 && pos.z < Map.size && !Map.instance.GetBlock(Vector3i.V3ToV3i(pos)).IsFluid()){
				transform.eulerAngles = new Vector3(0f, Random.Range(0,360),0);
				transform.Translate(0f, 0f, Random.Range(750, 1000));
			}else{
				transform.eulerAngles = new Vector3(0f, float.Parse(splited[2]),0);
				pos.y = Ceto.Ocean.Instance.QueryWaves(pos.x, pos.z) + 0.03f;
				transform.position = pos;
			}
			items = splited[3];
		}else{
			transform.eulerAngles = new Vector3(0f, Random.Range(0,360),0);
			transform.Translate(0f, 0f, Random.Range(750, 1000));
			items = GenerateItems();
		}
		
		// Disabling the component does not stop coroutines, so steering continues while Update is
		// off.
		StartCoroutine( UpdateForce() );
		// Disabling here stops Update until OpenChest re-enables the component; Update then drops
		// the loot once.
		enabled = false;
	}
	/// <summary>
	/// Disables itself at once, so each enable starts one drop coroutine. OpenChest enables the
	/// component only on the first opening.
	/// </summary>
	void Update () {
		StartCoroutine( DropItems() );
		enabled = false;
	}
	/// <summary>
	/// Aims a horizontal push at the island's highest point, clamped to a random length of 3 to 5.
	/// The push is shorter when that point is closer. Also adds a random yaw torque, and re-aims
	/// every 20 s by starting a new copy of itself.
	/// </summary>
	IEnumerator UpdateForce(){
		Vector2 force = Vector2.ClampMagnitude(new Vector2(GeneratePngMap.najvyssiBodOstrova.x - transform.position.x, GeneratePngMap.najvyssiBodOstrova.z - transform.position.z), Random.Range(3f,5f));

		GetComponent<ConstantForce>().force = new Vector3(force.x, 0, force.y);
		GetComponent<ConstantForce>().relativeTorque = new Vector3(0f, Random.Range(-1000,1000),0f);
		yield return new WaitForSeconds(20f);
		StartCoroutine( UpdateForce() );
	}
	public void Hit(float damage, Vector3 enemy, int player, float force, float radius){
		Hit(damage, player);
	}

	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius){
		HP = 0;
		OpenChest();
	}
	private float HP = 100;
	/// <summary>
	/// HP starts at 100, so four hits of 25 open the chest. Later hits still call OpenChest, which
	/// kaput turns into a no-op.
	/// </summary>
	public void Hit(float damage, int player){
		HP -= damage;
		if(HP <= 0){
			OpenChest();
		}
	}
	public void OpenChest(){
		if(!kaput){
			kaput = true;
			GetComponent<Animation>().Play();
			// Enabled again, as the "open" clip does, so that Update drops the loot.
			enabled = true;
		}
	}

	/// <summary>
	/// Picks one of six pools at random and draws entries without repeats, because each drawn entry
	/// is removed. Each draw rolls a quantity from 0 to the entry's count, and a roll of 0 leaves
	/// the entry out. A nonzero hp field scales the block's hp by a random 0.4 to 1, so a block hp
	/// of 200 gives 80 to 200.
	/// </summary>
	private string GenerateItems(){
		List<ItemInChest>[] items = new List<ItemInChest>[6]; 
		items[0] = new List<ItemInChest>(5);
		items[0].Add(new ItemInChest("Limeberry", 50, 0));
		items[0].Add(new ItemInChest("Cashew", 25, 0));
		items[0].Add(new ItemInChest("Banana", 25, 0));
		items[0].Add(new ItemInChest("Coconut", 25, 0));
		items[0].Add(new ItemInChest("Mango", 25, 0));
		items[1] = new List<ItemInChest>(5);
		items[1].Add(new ItemInChest("Iron Bar", 10, 0));
		items[1].Add(new ItemInChest("Silver Bar", 7, 0));
		items[1].Add(new ItemInChest("Gold Bar", 2, 0));
		items[1].Add(new ItemInChest("Diamond", 1, 0));
		items[1].Add(new ItemInChest("Titanium Bar", 1, 0));
		items[2] = new List<ItemInChest>(4);
		items[2].Add(new ItemInChest("Gun Powder", 15, 0));
		items[2].Add(new ItemInChest("Explosive Arrow", 15, 0));
		items[2].Add(new ItemInChest("Explosive Block", 5, 0));
		items[2].Add(new ItemInChest("Mine Trap", 5, 0));
		items[3] = new List<ItemInChest>(9);
		items[3].Add(new ItemInChest("Bone Arrow", 20, 0));
		items[3].Add(new ItemInChest("Stone Arrow", 20, 0));
		items[3].Add(new ItemInChest("Iron Arrow", 15, 0));
		items[3].Add(new ItemInChest("Silver Arrow", 15, 0));
		items[3].Add(new ItemInChest("Wooden Bow", 1, 1));
		items[3].Add(new ItemInChest("Gold Arrow", 10, 0));
		items[3].Add(new ItemInChest("Diamond Arrow", 7, 0));
		items[3].Add(new ItemInChest("Titanium Arrow", 5, 0));
		items[3].Add(new ItemInChest("Iron Bow", 1, 1));
		items[4] = new List<ItemInChest>(8);
		items[4].Add(new ItemInChest("Feather", 25, 0));
		items[4].Add(new ItemInChest("Pig Leather", 15, 0));
		items[4].Add(new ItemInChest("Eagle Feather", 20, 0));
		items[4].Add(new ItemInChest("Parrot Feather", 20, 0));
		items[4].Add(new ItemInChest("Raw Oyster", 10, 0));
		items[4].Add(new ItemInChest("Raw Sailfish", 10, 0));
		items[4].Add(new ItemInChest("Tortoise Shell", 7, 0));
		items[4].Add(new ItemInChest("Lizard Hide", 7, 0));
		items[5] = new List<ItemInChest>(9);
		items[5].Add(new ItemInChest("Lantern", 1, 1));
		items[5].Add(new ItemInChest("Compass", 1, 0));
		items[5].Add(new ItemInChest("Pearl", 5, 0));
		items[5].Add(new ItemInChest("Pillow", 3, 0));
		items[5].Add(new ItemInChest("Blanket", 3, 0));
		items[5].Add(new ItemInChest("Mattress", 3, 0));
		items[5].Add(new ItemInChest("Stuffed Leather", 10, 0));
		items[5].Add(new ItemInChest("Fishing Rod", 1, 1));
		items[5].Add(new ItemInChest("Binocular", 1, 0));
		string data = string.Empty;
		int i = Random.Range(0,items.Length);
		// The +1 makes the maximum reachable, because integer Random.Range excludes it. Pools hold
		// 4 to 9 entries, so the four-entry pool gives 3 or 4 draws and never runs out.
		int count = Random.Range(3, Mathf.Min(items[i].Count, 10) + 1);
		for(int o = 0; o < count; o++){
			int a = Random.Range(0,items[i].Count);
			int b = Random.Range(0, items[i][a].count + 1);
			if(b > 0){
				data += items[i][a].name + "," + b + "," + (items[i][a].hp == 0 ? 0 : Mathf.RoundToInt(BlockSet.instance.FindBlock(items[i][a].name).hp * items[i][a].hp * Random.Range(0.4f,1f))) + ";";
			}
			items[i].RemoveAt(a);
		}
		data += "Chest,1,0";
		return data;
	}
	public struct ItemInChest{
		public string name;
		public int count;
		public float hp;
		public ItemInChest(string p0, int p1, float p2){
			name = p0;
			count = p1;
			hp = p2;
		}
	}
	/// <summary>
	/// Each non-empty entry spawns a small cube on the player's side of the chest, at the height
	/// GetHigherEmptyY gives. Each cube is offset 0.25 to 0.75 per axis, and cubes spawn 0.75 s
	/// apart. The chest is destroyed after the last one.
	/// </summary>
	IEnumerator DropItems(){
		string[] items = this.items.Split(';');
		Transform player = GameObject.FindWithTag("Player").transform;
		for(int i = 0; i < items.Length; i++){
			if(items[i] == string.Empty){
				continue;
			}
			Vector3i newpos = Vector3i.V3ToV3i(transform.TransformPoint((player.position - transform.position).normalized));
			newpos.y = Map.instance.GetHigherEmptyY(newpos);

			GameObject newSmallCube = (GameObject)Instantiate(_smallCube, new Vector3(newpos.x + 0.25f*Random.Range(1,4), newpos.y + 0.25f*Random.Range(1,4), newpos.z + 0.25f*Random.Range(1,4)), new Quaternion(0,0,0,0));
			string[] tempItems = items[i].Split(',');
			Block block = BlockSet.instance.FindBlock(tempItems[0]);

			newSmallCube.GetComponent<SmallCubeCollision>().count = int.Parse(tempItems[1]);
			newSmallCube.GetComponent<SmallCubeCollision>().hp = float.Parse(tempItems[2]);
			// Blocks with a newItem drop as that item, except beds.
			if(block.newItem && !block.IsBed()){
				newSmallCube.GetComponent<SmallCubeCollision>().block = block.newItem;
			}else{
				newSmallCube.GetComponent<SmallCubeCollision>().block = block;
			}
			// Blanking the dropped entry means a GetData call during the drop returns only the
			// entries still to come. The empty parts left behind are skipped above.
			this.items = this.items.Replace(items[i], string.Empty);
			yield return new WaitForSeconds(0.75f);
		}
		Destroy(gameObject);
	}
	public string GetData(){
		return (transform.position.x + "#" + transform.position.z + "#" + transform.eulerAngles.y + "#" + items);
	}
}
