/*
 * Each frame turns the body toward its flight direction, more strongly at higher speed, then lets
 * the base class add gravity.
 */
using UnityEngine;

public class AerodynamicBallisticRigidbody : BallisticRigidbody {
	public Quaternion aerodynamicDirrectionAngle;
	public float aerodynamicQ = 15f * 15f;

	protected override void Update() {
		ApplicateAerodynamicDirection();
		base.Update();
	}

	protected virtual void ApplicateAerodynamicDirection() {
		if(myRigidbody.velocity == Vector3.zero) {
			return;
		}
		// Quaternion.Lerp clamps t. At speed 10, t = (100 - 25) / 225 ≈ 0.33. At speed 5 or less
		// nothing turns, and from about 15.8 the rotation matches the velocity fully.
		Quaternion rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(myRigidbody.velocity) * aerodynamicDirrectionAngle, 
			(myRigidbody.velocity.sqrMagnitude - (5f * 5f)) / aerodynamicQ);
		transform.rotation = rotation;
	}
}
