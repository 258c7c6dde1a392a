using UnityEngine;

/// <summary>
/// Spins the sun by a fixed 0.15 degrees per frame, so its speed follows the frame rate.
/// </summary>
public class OtacatSlnko : MonoBehaviour {
	void Start() {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(GameState.IsPause || !GameState.IsPlaying)	return;
		transform.Rotate(0, 0.15f, 0);
	}
}
