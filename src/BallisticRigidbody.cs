/*
 * Adds mass-scaled gravity to the Rigidbody's velocity every frame, so mass acts as a gravity
 * multiplier: 0 adds none and 2 doubles it.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class BallisticRigidbody : MonoBehaviour {
	protected Rigidbody myRigidbody;
	[Range(0f, 1000f)]
	public float mass;		
	// Use this for initialization
	protected virtual void Start () {
		myRigidbody = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		ApplicateGravity();
	}

	protected virtual void OnValidate() {

	}

	protected virtual void ApplicateGravity() {
		myRigidbody.velocity += Physics.gravity * mass * Time.deltaTime;
	}
}
