/*
 * Keeps separate fake physics objects for boats and for the items riding them. Each boat gets a
 * fake collider made from the prefab at index boatID and placed in a row beside this manager. Each
 * item gets a capsule fake parented to its boat's fake at a given local position.
 * AddItemToFakeBoat moves the item's CharacterCollider onto the fake as a CharacterColliderBoat
 * and freezes the item's Rigidbody. RemoveItemFromFakeBoat reverses this, and both point the
 * item's two motors at the current character component. Released fakes go inactive into one shared
 * garbage table keyed by boat or item, where they can be reused until GarbageCleaner destroys
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoatColliderManager : MonoBehaviour {
    public static BoatColliderManager instance;

    [SerializeField]
    private GameObject[] boatFakeColliders;
    /// <summary>
    /// Sized to match boatFakeColliders, with every slot filled in Awake so no index is null.
    /// </summary>
    private HashSet<GameObject>[] boatFakeCollidersConter;

    /// <summary>
    /// Maps each item to its active fake collider; Hashtable.Add throws on a duplicate key, so an
    /// item can hold only one entry.
    /// </summary>
    private Hashtable ItemColliders;
    /// <summary>
    /// Maps each boat to a BoatFakeColliderStruct with its active fake collider and the items
    /// riding it.
    /// </summary>
    private Hashtable boatColliders;
    /// <summary>
    /// Inactive fake colliders waiting to be reused or destroyed, keyed by the boat or item they
    /// belong to; boats and items share this one table.
    /// </summary>
    private Hashtable collidersGarbage;

    [SerializeField]
    private Transform boatsParent;
    [SerializeField]
    private Transform garbageParent;
    [SerializeField]
    private int garbageCleanTime = 300;
    private bool runGarbageCleaner;
    /// <summary>
    /// X offset for the next newly built boat fake; it grows by 5 per instance, so the third one
    /// sits 10 units right of this object.
    /// </summary>
    private Vector3 boatPositionShift = Vector3.zero;

    private void Awake() {
        instance = this;
        boatFakeCollidersConter = new HashSet<GameObject>[boatFakeColliders.Length];
        ItemColliders = new Hashtable();
        boatColliders = new Hashtable();
        collidersGarbage = new Hashtable();

        for (int i = 0; i < boatFakeCollidersConter.Length; i++) {
            boatFakeCollidersConter[i] = new HashSet<GameObject>();
        }
    }

    /// <summary>
    /// Gets the result in one of three ways: the boat's active fake, a recycled one taken back from
    /// garbage, or a fresh instance of prefab boatID. It then records item against the fake and
    /// activates it.
    /// </summary>
    private GameObject GetFakeBoatCollider(int boatID, GameObject boat, GameObject item) {
        GameObject result = null;
        BoatFakeColliderStruct temp;
        if (boatColliders.Contains(boat)) {
            temp = (BoatFakeColliderStruct)boatColliders[boat];
            result = temp.boatFakeCollider;
        }
        else if (collidersGarbage.Contains(boat)) {
            result = ((GarbageItem)collidersGarbage[boat]).item;
            collidersGarbage.Remove(boat);
            temp = new BoatFakeColliderStruct(result);
            boatColliders.Add(boat, temp);
            result.transform.parent = boatsParent;
        }
        else {
            result = Instantiate(boatFakeColliders[boatID], transform.position + boatPositionShift, Quaternion.identity, boatsParent);
            boatPositionShift += Vector3.right * 5f;
            temp = new BoatFakeColliderStruct(result);
            boatColliders.Add(boat, temp);
            result.transform.parent = boatsParent;
        }
        // temp is a struct copy, but boatItems is the same HashSet reference, so this updates the
        // stored entry.
        if (!temp.boatItems.Contains(item)) {
            temp.boatItems.Add(item);
        }
        if (!result.activeSelf) {
            result.SetActive(true);
        }
        return result;
    }
    /// <summary>
    /// Drops item from the boat's set and retires the fake collider to garbage once no item is
    /// left.
    /// </summary>
    private void RelaseFakeBoatCollider(GameObject boat, GameObject item) {
        if (!boatColliders.Contains(boat)) {
            return;
        }
        BoatFakeColliderStruct temp = (BoatFakeColliderStruct)boatColliders[boat];
        temp.boatItems.Remove(item);
        if (temp.IsEmpty) {
            AddToGarbageBoat(boat, temp.boatFakeCollider);
        }
    }
    /// <summary>
    /// Repacks fakes in a row along +x from this object at 5-unit spacing: active ones first, then
    /// garbage entries on layer 20, in Hashtable enumeration order.
    /// </summary>
    private void ReorganizeBoatColliders() {
        boatPositionShift = Vector3.zero;
        foreach (BoatFakeColliderStruct temp in boatColliders.Values) {
            temp.boatFakeCollider.transform.position = transform.position + boatPositionShift;
            boatPositionShift += Vector3.right * 5f;
        }
        foreach (GarbageItem temp in collidersGarbage.Values) {
            if (temp.item.layer == 20) {
                temp.item.transform.position = transform.position + boatPositionShift;
                boatPositionShift += Vector3.right * 5f;
            }
        }
    }

    /// <summary>
    /// Builds or recycles the item's fake, then sets the item's own Rigidbody to mass 1 with all
    /// motion frozen, so only the fake moves under physics.
    /// </summary>
    private GameObject CreateItemFakeCollider(GameObject item, int boatID) {
        Rigidbody ri = item.GetComponent<Rigidbody>();
        GameObject result;
        // A recycled fake keeps the Rigidbody values copied when it was first built; only its
        // capsule radius is refreshed.
        if (collidersGarbage.Contains(item)) {
            result = ((GarbageItem)collidersGarbage[item]).item;
            collidersGarbage.Remove(item);
            ItemColliders.Add(item, result);
            CharacterCollider character = item.GetComponent<CharacterCollider>();
            CapsuleCollider capsule = result.GetComponent<CapsuleCollider>();
            // On boat 1, a radius strictly between 0.4 and 0.51 becomes 0.4: 0.5 turns into 0.4,
            // while 0.55 and 0.3 stay as they are.
            capsule.radius = (boatID == 1 && character.radius > 0.4 && character.radius < 0.51) ? 0.4f : character.radius;
        }
        else {
            result = new GameObject(item.name + "FakeCollider");
            ItemColliders.Add(item, result);
            // Kept inactive while being set up; AddItemToFakeBoat activates it after placing it.
            result.SetActive(false);
            result.layer = item.layer;
            Rigidbody rs = result.AddComponent<Rigidbody>();
            rs.mass = ri.mass;
            rs.drag = ri.drag;
            rs.angularDrag = ri.angularDrag;
            rs.useGravity = ri.useGravity;
            rs.isKinematic = ri.isKinematic;
            rs.constraints = ri.constraints;

            CharacterCollider refCharacter = item.GetComponent<CharacterCollider>();
            CapsuleCollider characterCollider = result.AddComponent<CapsuleCollider>();
            characterCollider.radius = (boatID == 1 && refCharacter.radius > 0.4 && refCharacter.radius < 0.51) ? 0.4f : refCharacter.radius;
            // Centering at half the height puts the capsule's bottom at the pivot: height 2 gives
            // center y 1, spanning 0 to 2.
            characterCollider.center = new Vector3(0f, refCharacter.height / 2f, 0f);
            characterCollider.height = refCharacter.height;
        }
        ri.mass = 1f;
        ri.constraints = RigidbodyConstraints.FreezeAll;
        return result;
    }
    /// <summary>
    /// The fake still holds the Rigidbody values copied off the item in CreateItemFakeCollider, so
    /// copying them back undoes the freeze.
    /// </summary>
    private void RemoveItemFakeCollider(GameObject item, GameObject itemFakeCollider) {
        Rigidbody r1 = item.GetComponent<Rigidbody>();
        Rigidbody r2 = itemFakeCollider.GetComponent<Rigidbody>();
        r1.mass = r2.mass;
        r1.drag = r2.drag;
        r1.angularDrag = r2.angularDrag;
        r1.useGravity = r2.useGravity;
        r1.isKinematic = r2.isKinematic;
        r1.constraints = r2.constraints;

        AddToGarbageItem(item, itemFakeCollider);
    }
    /// <summary>
    /// Destroys the boat's fake collider whether it is active or in garbage, and removes its table
    /// entry.
    /// </summary>
    public void OnDestroyBoat(GameObject boat) {
        if (boatColliders.Contains(boat)) {
            BoatFakeColliderStruct temp = (BoatFakeColliderStruct)boatColliders[boat];
            boatColliders.Remove(boat);
            Destroy(temp.boatFakeCollider);
        }
        if (collidersGarbage.Contains(boat)) {
            GarbageItem temp = (GarbageItem)collidersGarbage[boat];
            collidersGarbage.Remove(boat);
            Destroy(temp.item);
        }
    }
    /// <summary>
    /// Clears item from the boat's set, retiring the boat fake if that set becomes empty. It
    /// destroys the item's active fake after moving the character collider back and repointing both
    /// motors, and it also destroys any garbage entry for the item.
    /// </summary>
    public void OnDestroyItem(GameObject item, GameObject boat) {
        if (boatColliders.Contains(boat)) {
            BoatFakeColliderStruct temp = (BoatFakeColliderStruct)boatColliders[boat];
            if (temp.boatItems.Contains(item)) {
                temp.boatItems.Remove(item);
                if (temp.IsEmpty) {
                    AddToGarbageBoat(boat, temp.boatFakeCollider);
                }
            }
        }
        if (ItemColliders.Contains(item)) {
            GameObject itemFakeCollider = (GameObject)ItemColliders[item];
            ItemColliders.Remove(item);
            CharacterCollider character = MoveCharacterColliderToWorld(itemFakeCollider, item);
            Destroy(itemFakeCollider);
            item.GetComponent<CharacterMotor>().character = character;
            item.GetComponent<CharacterMotorSwimming>().character = character;
        }
        if (collidersGarbage.Contains(item)) {
            GarbageItem temp = (GarbageItem)collidersGarbage[item];
            collidersGarbage.Remove(item);
            Destroy(temp.item);
        }
    }

    private void AddToGarbageBoat(GameObject item, GameObject garbage) {
        boatColliders.Remove(item);
        AddToGarbage(item, garbage);
    }
    private void AddToGarbageItem(GameObject item, GameObject garbage) {
        ItemColliders.Remove(item);
        AddToGarbage(item, garbage);
    }
    /// <summary>
    /// Stamps the expiry frame: an entry added at frame 1000 with the default 300 can be destroyed
    /// after frame 1300. Adding a key that is already in garbage throws.
    /// </summary>
    private void AddToGarbage(GameObject item, GameObject garbage) {
        garbage.SetActive(false);
        garbage.transform.parent = garbageParent;
        GarbageItem temp = new GarbageItem(garbage, Time.frameCount + garbageCleanTime);
        collidersGarbage.Add(item, temp);
        // StartCoroutine runs GarbageCleaner up to its first yield, so runGarbageCleaner is
        // already true when this returns and only one cleaner runs at a time.
        if (!runGarbageCleaner) {
            StartCoroutine(GarbageCleaner());
        }
    }

    /// <summary>
    /// Loops while garbage remains: it waits, then destroys at most one expired entry per frame
    /// until none is left, and repacks the row if a layer 29 entry went.
    /// </summary>
    private IEnumerator GarbageCleaner() {
        runGarbageCleaner = true;
        while (collidersGarbage.Count > 0) {
            yield return new WaitForSeconds(garbageCleanTime / 30);
            bool reorganizeBoatColliders = false;
            while (true) {
                yield return 0;
                bool removed = false;
                foreach (DictionaryEntry entry in collidersGarbage) {
                    GarbageItem temp = (GarbageItem)entry.Value;
                    if (temp.time < Time.frameCount) {
                        if (temp.item.layer == 29) {
                            reorganizeBoatColliders = true;
                        }
                        Destroy(temp.item);
                        collidersGarbage.Remove(entry.Key);
                        removed = true;
                        // Breaking right after Remove stops the enumeration of the modified
                        // Hashtable, which would throw if it went on.
                        break;
                    }
                }
                if (!removed) {
                    break;
                }
            }
            if (reorganizeBoatColliders) {
                ReorganizeBoatColliders();
            }
        }
        runGarbageCleaner = false;
    }

    #region Move character collider
    /// <summary>
    /// Copies the item's CharacterCollider state into a new CharacterColliderBoat on the fake and
    /// keeps the item's transform as worldTransform. Destroy removes the old component at the end
    /// of the frame.
    /// </summary>
    private CharacterCollider MoveCharacterColliderToBoat(GameObject fromObject, GameObject toObject) {
        CharacterCollider characterLocal = fromObject.GetComponent<CharacterCollider>();
        CharacterColliderBoat character = toObject.AddComponent(typeof(CharacterColliderBoat)) as CharacterColliderBoat;
        character.height = characterLocal.height;
        character.radius = characterLocal.radius;
        character.charInput = characterLocal.charInput;
        character.swimmingMotor = characterLocal.swimmingMotor;
        character.worldTransform = characterLocal.transform;
        character.groundPoint = characterLocal.groundPoint;
        character.groundNormal = characterLocal.groundNormal;
        character.velocity = characterLocal.velocity;
        character.oldPos = characterLocal.oldPos;
        Destroy(characterLocal);
        return character;
    }
    /// <summary>
    /// Reverse move: adds a CharacterCollider on toObject with the boat component's state, then
    /// destroys the boat component.
    /// </summary>
    private CharacterCollider MoveCharacterColliderToWorld(GameObject fromObject, GameObject toObject) {
        CharacterColliderBoat characterLocal = fromObject.GetComponent<CharacterColliderBoat>();
        CharacterCollider character = toObject.AddComponent(typeof(CharacterCollider)) as CharacterCollider;
        character.height = characterLocal.height;
        character.radius = characterLocal.radius;
        character.charInput = characterLocal.charInput;
        character.swimmingMotor = characterLocal.swimmingMotor;
        character.groundPoint = characterLocal.groundPoint;
        character.groundNormal = characterLocal.groundNormal;
        character.velocity = characterLocal.velocity;
        character.oldPos = characterLocal.oldPos;
        Destroy(characterLocal);
        return character;
    }
    #endregion
    /// <summary>
    /// Call order matters: an item needs RemoveItemFromFakeBoat or OnDestroyItem before it is added
    /// again, or ItemColliders.Add throws.
    /// </summary>
    public void AddItemToFakeBoat(GameObject item, GameObject boat, int boatID, Vector3 localPosition) {
        GameObject boatFakeCollider = GetFakeBoatCollider(boatID, boat, item);
        GameObject itemFakeCollider = CreateItemFakeCollider(item, boatID);
        itemFakeCollider.transform.parent = boatFakeCollider.transform;
        itemFakeCollider.transform.localPosition = localPosition;
        CharacterCollider character = MoveCharacterColliderToBoat(item, itemFakeCollider);
        // Converts oldPos into boat-local space: a boat at (10,0,0), unrotated and unscaled, turns
        // (12,1,0) into (2,1,0).
        character.oldPos = boat.transform.InverseTransformPoint(character.oldPos);
        CharacterMotor motor = item.GetComponent<CharacterMotor>();
        CharacterMotorSwimming swimmingMotor = item.GetComponent<CharacterMotorSwimming>();
        motor.character = character;
        swimmingMotor.character = character;

        itemFakeCollider.SetActive(true);
    }
    /// <summary>
    /// Does nothing for an item with no active fake. Otherwise the character collider goes back to
    /// the item before the fake is deactivated in garbage.
    /// </summary>
    public void RemoveItemFromFakeBoat(GameObject item, GameObject boat, int boatID) {
        if (!ItemColliders.Contains(item)) {
            return;
        }
        GameObject itemFakeCollider = (GameObject)ItemColliders[item];
        CharacterCollider character = MoveCharacterColliderToWorld(itemFakeCollider, item);
        RelaseFakeBoatCollider(boat, item);
        RemoveItemFakeCollider(item, itemFakeCollider);
        // Converts back to world space: (2,1,0) on a boat at (10,0,0) becomes (12,1,0) again.
        character.oldPos = boat.transform.TransformPoint(character.oldPos);
        CharacterMotor motor = item.GetComponent<CharacterMotor>();
        CharacterMotorSwimming swimmingMotor = item.GetComponent<CharacterMotorSwimming>();
        motor.character = character;
        swimmingMotor.character = character;
    }
    /// <summary>
    /// An inactive fake plus the frame after which GarbageCleaner may destroy it.
    /// </summary>
    private struct GarbageItem {
        public GarbageItem(GameObject item, int time) {
            this.item = item;
            this.time = time;
        }
        public GameObject item;
        public int time;
    }
    /// <summary>
    /// A boat's fake collider and the set of items riding it.
    /// </summary>
    private struct BoatFakeColliderStruct {
        public BoatFakeColliderStruct(GameObject boatFakeCollider) {
            this.boatFakeCollider = boatFakeCollider;
            boatItems = new HashSet<GameObject>();
        }
        public GameObject boatFakeCollider;
        public HashSet<GameObject> boatItems;
        public bool IsEmpty { get { return boatItems.Count == 0; } }
    }
}
