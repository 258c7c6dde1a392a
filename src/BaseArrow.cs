/*
 * An arrow that, on colliding with anything outside its own layer, measures how squarely it
 * struck. It deals damage on a fast, near-square hit, and it sticks into the target unless the
 * hardness deflects it. Subclasses override hardness and damage.
 */
using UnityEngine;

public class BaseArrow : AerodynamicBallisticRigidbody {

	protected virtual void OnCollisionEnter(Collision col) {
		// for ignore someone
		if(col.gameObject.layer == gameObject.layer) {
			return;
		}

		float sqrSpeed = myRigidbody.velocity.sqrMagnitude;
		Vector3 hitPosition;
		float hitAngle = GetHitAngleQuacient(col.transform, out hitPosition);
		if(hitAngle > 0.75f && sqrSpeed > aerodynamicQ) {
			DoDamage(col, sqrSpeed);
		}

		float hardness = GetTargetHardness(col, sqrSpeed);
		// With the default hardness of 0.5, finalHardness is at most 0.5, so the arrow always
		// sticks; a head-on hit (angle 1) gives 0 and a stickQuacient of 1.
		float finalHardness = hardness * (1f - Mathf.Clamp01(hitAngle));
		if(finalHardness < 0.9f) {
			StickArrow(col, hitPosition, 1f - finalHardness);
		}
	}

	protected virtual float GetTargetHardness(Collision col, float sqrMagnitude) {
		return 0.5f;
	}

	protected virtual void DoDamage(Collision col, float sqrMagnitude) {
	}

	protected virtual float GetHitAngleQuacient(Transform target, out Vector3 hitPosition) {
		hitPosition = transform.position;
		RaycastHit hit;
		hit = new RaycastHit();
		// Casts from 2.5 units behind the tip for 3 units, against the target's layer only. The
		// result is 1 for a head-on hit and -1 when the ray misses the target.
		if(Physics.Raycast(new Ray(transform.position - transform.forward * 2.5f, transform.forward), 
			out hit, 3f, 1 << target.gameObject.layer, QueryTriggerInteraction.Ignore)) {
			if(hit.collider.transform == target) {

				hitPosition = hit.point;
				return -Vector3.Dot(hit.normal, aerodynamicDirrectionAngle * transform.forward);
			}
		}

		return -1;
	}

	protected virtual void StickArrow(Collision col, Vector3 hitPosition, float stickQuacient) {
		transform.position = hitPosition;
		transform.parent = col.transform;
		myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		Destroy(this);
	}
}
