/*
 * Approximates a projectile's flight by marching in 0.5-unit steps, bending the velocity by
 * gravity at each step and raycasting the next segment. The march stops on a hit, after length
 * units, or once the path is descending at or below end's height.
 */
using UnityEngine;

public class BallisticPhysics {

	const float scale = 0.5f;

	public static bool BallistCast(Vector3 start, Vector3 end, Vector3 velocity, Vector3 gravity,
		out RaycastHit hitInfo, float length, int obstacleLayerMask, QueryTriggerInteraction queryTriggerInteraction,
		GameObject target) {
		Vector3 position = start;
		float lengthTraveled = 0;
		Vector3 dynamicVelocity = velocity;
		hitInfo = new RaycastHit();

		// The raycast also sees the target's layer. A hit there counts only if it is the target
		// itself or if that layer is also in the obstacle mask; otherwise the march continues.
		int layerMask = obstacleLayerMask | (1 << target.layer);

		while(lengthTraveled < length && (dynamicVelocity.y > 0 || end.y < position.y)) {
			lengthTraveled += scale;
			// Each step lasts the time needed to cover 0.5 units at the current speed. With length
			// 96 there are at most 192 steps, and a zero velocity never moves the position.
			float time = dynamicVelocity.sqrMagnitude != 0 ? scale / dynamicVelocity.magnitude : 0;
			dynamicVelocity += gravity * time;
			if(Physics.Raycast(position, dynamicVelocity, out hitInfo, scale, layerMask, queryTriggerInteraction)) {
				if(target == hitInfo.collider.gameObject || obstacleLayerMask == (obstacleLayerMask | (1 << hitInfo.collider.gameObject.layer))) {
					return true;
				}
			}
			position += dynamicVelocity * time;
		}

		return false;
	}

	public static bool BallistCast(Vector3 start, Vector3 end, Vector3 velocity, Vector3 gravity,
		out RaycastHit hitInfo, float length, int layerMask, QueryTriggerInteraction queryTriggerInteraction) {
		Vector3 position = start;
		float lengthTraveled = 0;
		Vector3 dynamicVelocity = velocity;
		hitInfo = new RaycastHit();

		while(lengthTraveled < length && (dynamicVelocity.y > 0 || end.y < position.y)) {
			lengthTraveled += scale;
			float time = dynamicVelocity.sqrMagnitude != 0 ? scale / dynamicVelocity.magnitude : 0;
			dynamicVelocity += gravity * time;
			if(Physics.Raycast(position, dynamicVelocity, out hitInfo, scale, layerMask, queryTriggerInteraction)) {
				return true;
			}
			position += dynamicVelocity * time;
		}

		return false;
	}
}
