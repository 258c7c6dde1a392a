/*
 * Holds ten item slots for a chest. DropItems turns each non-empty slot into a pickup cube
 * scattered around the chest, then sets items to null.
 */
using UnityEngine;

public class Chest : MonoBehaviour {
    public Item[] items;
    public bool moja = false;
    public GameObject _smallCube;
    Inventory inv;
    bool survival;

    void Awake() {
        // Each slot starts empty, with a null block and a count of 0.
        items = new Item[10];
        for (int i = 0; i < items.Length; i++)
            items[i] = new Item(null, 0, 0);

        inv = FindObjectOfType<Inventory>();
    }

    public void DropItems() {
        print("Drop items from chest " + transform.name);
        survival = GameManager.survival;
        for (int i = 0; i < items.Length; i++)
            if (items[i].count > 0) {
                // A random cell within one unit on each axis, lifted to the empty height that
                // GetHigherEmptyY returns; the 0.25 to 0.75 offsets then place the cube inside
                // that cell.
                Vector3i point = new Vector3i((int)transform.position.x - 1 + Random.Range(0, 3), (int)transform.position.y - 1 + Random.Range(0, 3), (int)transform.position.z - 1 + Random.Range(0, 3));
                point.y = Map.instance.GetHigherEmptyY(point);
                GameObject go = Instantiate(_smallCube, new Vector3(point.x + 0.25f * Random.Range(1, 4), point.y + 0.25f * Random.Range(1, 4), point.z + 0.25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0));
                go.GetComponent<SmallCubeCollision>().hp = items[i].hp;

                go.GetComponent<SmallCubeCollision>().count = items[i].count;
                // A block with a newItem, other than a bed, drops as that item; otherwise it drops
                // as itself.
                if (items[i].block.newItem && !items[i].block.IsBed()) {
                    go.GetComponent<SmallCubeCollision>().block = items[i].block.newItem;
                    // In single-player survival, when these Inventory pet conditions hold,
                    // PetZaBananom is called with the dropped cube.
                    if (survival && !GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
                        inv.PetZaBananom(Inventory.petId, go);
                } else {
                    go.GetComponent<SmallCubeCollision>().block = items[i].block;
                    if (survival && !GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0)
                        inv.PetZaBananom(Inventory.petId, go);
                }
            }
        // After dropping, items is null rather than a set of empty slots.
        items = null;
    }
}
