/*
 * Fires projectiles along a ballistic arc. The arc solver gives a low and a high launch velocity
 * for the prefab's mass-scaled gravity. LookForPath marches each arc with BallisticPhysics to
 * check that it reaches the target unblocked. The Shoot methods add a random angular spread, set
 * the velocity on the Rigidbody and schedule destruction.
 */
using UnityEngine;

public class ShootingModule : MonoBehaviour {
	//outside variables
	public GameObject projectile;						//projectile object that will be shooted	- prefab

	// for deviation effect
	[Header("Projectile Accuracy")]
	public Vector3 maxAngualarDispersion;
	public float startProjectileSpeed = 25f;			//the initial speed of projectile
	public int obstacleLayerMask = 809500672;			//for invisible layer - used for shooting enemies behind the walls for example

	public float projectileDestroyTime = 15f;			//for memory reasons. when enemy shoot the projectile and not destroy it, it will be destroyed after this time.

	public enum ShootingMode {
		MinAngle,
		MaxAngle
	}

	/// <summary>
	/// Returns true, with s set to the first arc that hits the target itself; the low arc is tried
	/// before the high one. Each march ends 0.2 below the target and covers at most 96 units. The
	/// high arc is tried only when the solver returns more than 1.
	/// </summary>
	public virtual bool LookForPath(float startProjectileSpeed, Vector3 sourcePosition, Vector3 targetPosition, GameObject target, out Vector3 s) {
		s = Vector3.zero;
		Vector3 minAngle, maxAngle;
		int result = fts.solve_ballistic_arc(sourcePosition, startProjectileSpeed, targetPosition,
			-Physics.gravity.y * projectile.GetComponent<BallisticRigidbody>().mass, out minAngle, out maxAngle);
		if(result == 0) { return false; }

		RaycastHit hitInfo;
		if(BallisticPhysics.BallistCast(sourcePosition, targetPosition + Vector3.down * 0.2f, minAngle,
			Physics.gravity, out hitInfo, 96f, obstacleLayerMask, QueryTriggerInteraction.Ignore, target)) {
			if(hitInfo.collider.gameObject == target) {
				s = minAngle;
				return true;
			}
		}

		if(result > 1 && BallisticPhysics.BallistCast(sourcePosition, targetPosition + Vector3.down * 0.2f, maxAngle,
			Physics.gravity, out hitInfo, 96f, obstacleLayerMask, QueryTriggerInteraction.Ignore, target)) {
			if(hitInfo.collider.gameObject == target) {
				s = maxAngle;
				return true;
			}
		}

		return false;
	}

	public virtual GameObject CreateProjectile(Vector3 position, Quaternion rotation) {
		return Instantiate(projectile, position, rotation) as GameObject;
	}

	public virtual void Shoot(GameObject projectileInstance, Vector3 velocity) {
		velocity = GetAngularDispersion() * velocity;

		projectileInstance.GetComponent<Rigidbody>().velocity = velocity;

		Destroy(projectileInstance, projectileDestroyTime);
	}

	public virtual void Shoot(ShootingMode shootingMode, Vector3 sourcePosition, Vector3 targetPosition) {

		Vector3 minAngle, maxAngle;
		int result = fts.solve_ballistic_arc(sourcePosition, startProjectileSpeed, targetPosition,
			-Physics.gravity.y * projectile.GetComponent<BallisticRigidbody>().mass, out minAngle, out maxAngle);

		// A solver result of 0 fires nothing. MaxAngle with only 1 solution returns before any
		// projectile is spawned.
		if(result == 0) {
			return;
		} else {
			if(result == 1) {
				if(shootingMode == ShootingMode.MaxAngle) {
					return;
				}
			}
		}

		GameObject bulletInstance = Instantiate(projectile, transform.position, transform.rotation) as GameObject;

		switch(shootingMode) {
		case ShootingMode.MinAngle:
			minAngle = GetAngularDispersion() * minAngle;
			bulletInstance.GetComponent<Rigidbody>().velocity = minAngle;
			break;
		case ShootingMode.MaxAngle:
			if(result > 1) {
				maxAngle = GetAngularDispersion() * maxAngle;
				bulletInstance.GetComponent<Rigidbody>().velocity = maxAngle;
			} else {
				return;
			}
			break;
		}

		Destroy(bulletInstance, projectileDestroyTime);
	}

	/// <summary>
	/// Each Euler axis gets its own uniform angle within ±maxAngualarDispersion degrees. A zero
	/// vector gives the identity, so the shot follows the solved velocity exactly.
	/// </summary>
	protected virtual Quaternion GetAngularDispersion() {
		return Quaternion.Euler(Random.Range(-maxAngualarDispersion.x, maxAngualarDispersion.x),
			Random.Range(-maxAngualarDispersion.y, maxAngualarDispersion.y), Random.Range(-maxAngualarDispersion.z, maxAngualarDispersion.z));
	}
}
