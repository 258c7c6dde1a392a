/*
 * Holds one public GameObject reference, transferedObject.
 */
using UnityEngine;

public class MobBoatTransfer : MonoBehaviour {
    public GameObject transferedObject;
}
