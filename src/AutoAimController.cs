/*
 * Keeps a static registry of aimable transforms that other code adds to and removes from, and
 * picks a target from it that is near the player and roughly ahead.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoAimController : MonoBehaviour {

	public static List<Transform> aimList ;

	void Awake ( ) {
		// Each Awake replaces the list, so entries must be registered after it runs.
		AutoAimController.aimList = new List<Transform> ( );
	}
	
	public static void AddToAimList (Transform go) {
		if (AutoAimController.aimList.Contains (go) == false) {
			AutoAimController.aimList.Add (go) ;
		}
	}

	public static void RemoveFromAimList (Transform go) {
		AutoAimController.aimList.Remove (go) ;
	}

	public static Transform FindTarget(Transform player) {
		Transform bestGO = null;
		// Squared so it can be compared with SqrMagnitude without a square root: 60 units.
		float range = 60f * 60f;
		float maxAngle = 20f;
		Vector2 playerForwardXZ = new Vector2(player.parent.forward.x, player.parent.forward.z);
		foreach (Transform t in aimList) { 
			// Visibility:
			float tRange = Vector3.SqrMagnitude(t.position - player.position);
			if (tRange < range) {
				// Facing the player:
				Vector2 tDirection = new Vector2(t.position.x, t.position.z) - new Vector2(player.position.x, player.position.z);
				float angle = Vector2.Angle(playerForwardXZ, tDirection);
				if (angle < maxAngle) {
					// A later match overwrites an earlier one, so the last qualifying entry wins,
					// not the nearest.
					bestGO = t;
				}
			}
		}
		return bestGO;
	}
}
