/*
 * Moves a capsule-shaped character, defined by height and radius, runs map block collision after
 * each move, and tracks two kinds of grounding. One is a ground point and normal taken from
 * collision contacts; the other is a pair of flags set by Unity physics contacts with other
 * objects. Move clears the ground data before collision and clears the object flags afterwards, so
 * a physics callback only counts if it arrives between two Move calls.
 */
using UnityEngine;

public class CharacterCollider : MonoBehaviour {
	public float height;
	public float radius;

	[HideInInspector]
	public CharacterInputController charInput;
	[HideInInspector]
	public CharacterMotorSwimming swimmingMotor;

	[HideInInspector]
	public Vector3 groundPoint;
	[HideInInspector]
	public Vector3 groundNormal;

	[HideInInspector]
	public Vector3 velocity;


	protected bool groundedOnObject = false;
	internal bool groundedOnTop = false;

	public Vector3 oldPos;

	protected virtual void Awake() {
		groundedOnObject = false;
		charInput = gameObject.GetComponent<CharacterInputController>();
		swimmingMotor = gameObject.GetComponent<CharacterMotorSwimming>();
	}

	public virtual Vector3 pos {
		get {
			return transform.position;
		}
		set {
			transform.position = value;
		}
	}

	/// <summary>
	/// Local offset of the upper sphere centre; with height 1.8 and radius 0.3 it is 1.5 units up,
	/// while bottom gives 0.3.
	/// </summary>
	public Vector3 top {
		get {
			return Vector3.up * (height - radius);
		}
	}

	public Vector3 bottom {
		get {
			return Vector3.up * radius;
		}
	}

	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position + top, radius);
		Gizmos.DrawWireSphere(transform.position + bottom, radius);
		if (IsGrounded()) {
			Gizmos.color = Color.red;
			Gizmos.DrawRay(groundPoint, groundNormal * 0.5f);
		}
	}

	public virtual void Move(Vector3 delta) {
		oldPos = transform.localPosition;
		// Vertical motion into a touching object is dropped: downward while standing on one,
		// upward while one touches the head.
		if (groundedOnObject && delta.y < 0 || groundedOnTop && delta.y > 0)
			delta.y = 0;
		
		velocity = delta;
		
		transform.position += delta;
		groundPoint = groundNormal = Vector3.zero;

		if (GameManager.survival && !CheatsButton.cheatsActive || !(charInput ? charInput.flying : false))
			MapCharacterCollision.Collision(Map.instance, this);

		// Velocity becomes the displacement actually left after collision, with upward speed
		// capped at the requested rise.
		velocity = transform.localPosition - oldPos;
		if (velocity.y > 0)
			velocity.y = Mathf.Min(velocity.y, delta.y);
		
		groundedOnObject = false;
		groundedOnTop = false;
	}
	

	public void OnCollision(Vector3 point, Vector3 normal, Vector3i blockPos) {
		Debug.DrawRay(point, normal / 2.0f, Color.blue);
		// Only downward movement counts, and of all upward-facing contacts the one whose normal
		// points most upward wins, starting from the zero normal set in Move.
		if (velocity.y < 0 && normal.y > 0.001f && normal.y > groundNormal.y) {
			groundPoint = point;
			groundNormal = normal;
		}
	}

	public Vector3 GetVelocity() {
		return velocity;
	}

	public Vector3 GetGroundNormal() {
		return groundNormal;
	}

	protected virtual void OnCollisionEnter(Collision coll) {
		GroundIfPassible(coll);
	}
	
	protected virtual void OnCollisionStay(Collision coll) {
		GroundIfPassible(coll);
	}
	protected virtual void GroundIfPassible(Collision coll) {
		if (!coll.collider.isTrigger && coll.contacts.Length > 0)
		{
			// Only the first contact is tested: within 0.1 of the feet with a normal less than 60
			// degrees from up grounds the character; within 0.1 of the top with a normal facing
			// down blocks rising.
			if (!groundedOnObject && transform.InverseTransformPoint(coll.contacts[0].point).y < 0.1f && Vector3.Dot(transform.up, coll.contacts[0].normal) > 0.5f)
			{
				groundedOnObject = true;
			}
			else if (!groundedOnTop && height - transform.InverseTransformPoint(coll.contacts[0].point).y < 0.1f && Vector3.Dot(-transform.up, coll.contacts[0].normal) > 0.5f)
			{
				groundedOnTop = true;
			}
		}
	}

	public virtual bool IsGrounded()
	{
		// Map ground is ignored while an enabled swimming motor is present, but standing on an
		// object always counts.
		return ((!swimmingMotor || !swimmingMotor.enabled) && groundNormal.y > 0) || groundedOnObject;
	}
}
