/*
 * Variant of the collider that moves a separate worldTransform in step with its own transform,
 * rotating input by the negative yaw of that transform's parent and running map collision on every
 * move. Objects on layer 20 are tracked by instance ID, so object grounding lasts while any of
 * them is still touched and ends on collision exit or an explicit removal.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterColliderBoat : CharacterCollider {
	[HideInInspector]
	public Transform worldTransform;
	/// <summary>
	/// Instance IDs of layer-20 objects currently touching at foot level.
	/// </summary>
	protected HashSet<int> objectID;

	protected override void Awake() {
		base.Awake();
		objectID = new HashSet<int>();
		oldPos = transform.localPosition;
	}

	public override Vector3 pos {
		get {
			return worldTransform.position;
		}
		set {
			worldTransform.position = value;
			if (transform.parent) transform.localPosition = worldTransform.localPosition;
		}
	}
	
	public override void Move(Vector3 delta) {
		// Velocity here is the previous Move's local displacement, converted into world space by
		// the parent's transform.
		velocity = transform.localPosition - oldPos;
		oldPos = transform.localPosition;

		Quaternion toOrigin = Quaternion.Euler(0, -worldTransform.parent.rotation.eulerAngles.y, 0);
		delta = toOrigin * delta;
		velocity = worldTransform.parent.TransformVector(velocity);
		if (groundedOnObject && delta.y < 0 || groundedOnTop && delta.y > 0) {
			delta.y = 0;
		}
		
		transform.position += delta;
		groundPoint = groundNormal = Vector3.zero;
		MapCharacterCollision.Collision(Map.instance, this);

		// Upward velocity is forced to the requested rise rather than taken from the measured
		// displacement.
		if (delta.y > 0)
			velocity.y = delta.y;
		if (velocity.y > 0)
			velocity.y = Mathf.Min(velocity.y, delta.y);

		worldTransform.localPosition = transform.localPosition;
		
		if (objectID.Count == 0)
			groundedOnObject = false;
	}

	protected override void GroundIfPassible(Collision coll) 
	{
		if (!coll.collider.isTrigger)
		{
			if (coll.gameObject.layer == 20)
			{
				if (coll.contacts.Length > 0 && !objectID.Contains(coll.gameObject.GetInstanceID()))
				{
					// Unlike the base check, no normal direction is required here; a foot-level
					// contact is enough.
					if (transform.InverseTransformPoint (coll.contacts [0].point).y < 0.1f)
					{
						groundedOnObject = true;
						objectID.Add (coll.gameObject.GetInstanceID());
					}
				}
			}
			else 
				base.GroundIfPassible (coll);
		}
	}

	private void OnCollisionExit(Collision coll) 
	{
		if (!coll.collider.isTrigger && coll.gameObject.layer == 20)
		{
			if (objectID.Contains (coll.gameObject.GetInstanceID()))
			{
				objectID.Remove (coll.gameObject.GetInstanceID());
				if (objectID.Count == 0)
					groundedOnObject = false;
			}
		}
	}
	
	/// <summary>
	/// Lets other code drop an ID without a collision exit, clearing grounding when the set
	/// empties.
	/// </summary>
	public void OnDestroyBoat(int _objectID) {
		if (objectID.Contains (_objectID)) 
		{
			objectID.Remove (_objectID);
			if (objectID.Count == 0)
				groundedOnObject = false;
		}
	}
}
