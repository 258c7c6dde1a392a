/*
 * While shoot is set, the game is playing and unpaused, and the owner is not Kaput, a timer runs a
 * repeating cycle of about 0.9 seconds. At its start the parent plays "attack" and a projectile
 * spawns, held kinematic while it grows. After 0.4 seconds it is released forward at 25 units per
 * second. StopShooting halts the cycle and shrinks, then destroys, the referenced projectile.
 */
using UnityEngine;

public class ShootingShaman : MonoBehaviour {
	public bool shoot;
	public GameObject gula;
	float cas;
	GameObject mojaGula;
	/// <summary>
	/// mozem allows one spawn per cycle and dalej one launch, so each cycle fires exactly once.
	/// </summary>
	bool mozem ;
	bool dalej ;
	IDamegable dmg;

	void Awake() {
		mozem = true;
		dmg = transform.root.GetComponent<IDamegable> ();
	}

	void Update() {
		if (GameState.IsPause || !GameState.IsPlaying || dmg.Kaput)
			return;
		if (shoot) {
			cas += Time.deltaTime;
			if (cas > 0 && mozem) {
				transform.parent.GetComponent<Animation> ().Play ("attack");
				GameObject tmp = (GameObject)Instantiate (gula, transform.position, transform.rotation);
				tmp.transform.parent = transform.parent.parent;
				iTween.ScaleTo (tmp, iTween.Hash ("scale", new Vector3 (0.3f, 0.3f, 0.3f), "time", 0.5f, "easetype", "linear"));
				mojaGula = tmp;
				mojaGula.transform.GetComponent<Rigidbody> ().isKinematic = true;
				mozem = false;
			}
			// Skips the launch if the held projectile was destroyed before 0.4 seconds.
			if (cas > 0.4 && !dalej && mojaGula) {	
				Vector3 forward = transform.TransformDirection (Vector3.forward);		
				mojaGula.transform.GetComponent<Rigidbody> ().isKinematic = false;
				mojaGula.transform.parent = null;
				mojaGula.transform.GetComponent<Rigidbody> ().velocity = forward * 25;
				dalej = true;
			}
			if (cas > 0.9f) {
				cas = 0;
				mozem = true;
				dalej = false;
			}
		}

	}

	public void StopShooting(){
		shoot = mozem = dalej = false;
		if (mojaGula) {
			iTween.ScaleTo (mojaGula, iTween.Hash ("scale", new Vector3 (0.01f, 0.01f, 0.01f), "time", 0.5f, "easetype", "linear"));
			// Destroying after 0.55 seconds lets the 0.5-second shrink finish first.
			Destroy (mojaGula, 0.55f);
		}
	}
}
