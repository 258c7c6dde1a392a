/*
 * Passes non-trigger colliders entering and leaving this trigger to baseMotorBoat, at most once
 * per GameObject while it stays inside.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoatTrigger : MonoBehaviour {

    public BaseMotorBoat baseMotorBoat;
    public HashSet<GameObject> triggersObjects = new HashSet<GameObject>();

    void OnTriggerEnter(Collider col) {
        if (col.isTrigger) return;
        // Keyed by GameObject, so a second collider on the same object is not passed on again.
        if (!triggersObjects.Contains(col.gameObject)) {
            baseMotorBoat.OnTriggerEnterSolver(col);
            triggersObjects.Add(col.gameObject);
        }
    }
    void OnTriggerExit(Collider col) {
        if (col.isTrigger) return;
        if (triggersObjects.Contains(col.gameObject)) {
            triggersObjects.Remove(col.gameObject);
            baseMotorBoat.OnTriggerExitSolver(col);
        }
    }
}
