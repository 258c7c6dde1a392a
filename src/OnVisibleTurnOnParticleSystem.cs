/*
 * Plays the particle system while this object's renderer is visible to a camera and pauses it
 * otherwise.
 */
using UnityEngine;

public class OnVisibleTurnOnParticleSystem : MonoBehaviour {
	public ParticleSystem myParticleSystem;
	
	void OnBecameVisible() {
		myParticleSystem.Play();
	}
	
	void OnBecameInvisible() {
		myParticleSystem.Pause();
	}
}
