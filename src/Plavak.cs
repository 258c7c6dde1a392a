/*
 * Drives a thrown Plavak from flight to rest to hooking a fish. While hod is set it flies under
 * physics until it drops to height 20.85. If it lands in fluid it plays a sound, loses its
 * Rigidbody and lowers its collider step by step. If it lands on anything else, or enters a solid
 * block on the way, it resets rod and destroys itself. After landing, a trigger tagged "fish"
 * hooks that object for a random 10–15 seconds, during which the Plavak slides toward it until the
 * time runs out or the fish leaves.
 */
using UnityEngine;
using System.Collections;

public class Plavak : MonoBehaviour {
	public bool hod = true;
	public Rod rod;
	public GameObject ryba;

	/// <summary>
	/// This is the cell last tested for solidity, so the map is queried only when the object
	/// crosses into a new cell.
	/// </summary>
	Vector3i pos = Vector3i.zero;

	public bool rybaNaHacku;
	float rybaNaHackuTime;

	BoxCollider col;

	void Start() {
		col = transform.GetComponent<BoxCollider>();
	}

	void Update() {
		if (hod) {
			// 20.85 is the landing height. Any fall below it is clamped back to it before the
			// block there is checked.
			if (transform.position.y < 20.85f) {
				transform.position = new Vector3(transform.position.x, 20.85f, transform.position.z);
				if (Map.instance.GetBlock(Vector3i.V3ToV3i(transform.position)).IsFluid()) {
					Sound.Play(Sound.clip[184], transform.position, 50);
					hod = false;
					StartCoroutine(ColliderDown());
					// Removing the Rigidbody stops physics, so the object stays at the clamped
					// height.
					Destroy(GetComponent<Rigidbody>());
				} else {
					rod.nahodene = false;
					Destroy(gameObject);
					rod.CheckNavijak();
					rod.FifhingAnim2();
				}
			} else {
				Vector3i newPos = Vector3i.V3ToV3i(transform.position);
				if (pos != newPos) {
					pos = newPos;
					if (Map.instance.GetBlock(pos).IsSolid()) {
						rod.nahodene = false;
						Destroy(gameObject);
						rod.CheckNavijak();
						rod.FifhingAnim2();
					}
				}
			}
			return;
		}
		// It moves only on x and z, toward the fish at 1.5 units per second, keeping its own
		// height.
		if (rybaNaHacku && ryba) {
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(ryba.transform.position.x, transform.position.y, ryba.transform.position.z), Time.deltaTime * 1.5f);
			if (rybaNaHackuTime > 0) {
				rybaNaHackuTime -= Time.deltaTime;
			} else {
				rybaNaHacku = false;
				ryba.GetComponent<FishAI>().Chytena(false);
				ryba = null;
				transform.GetChild(0).GetComponent<Animation>().Play("Plavak");
			}
		} else if (rybaNaHacku && !ryba) {
			rybaNaHacku = false;
			transform.GetChild(0).GetComponent<Animation>().Play("Plavak");
		}
	}


	/// <summary>
	/// While a fish is already hooked, new triggers are ignored.
	/// </summary>
	void OnTriggerEnter(Collider coll) {
		if (rybaNaHacku && ryba) {
			return;
		}
		if (coll.transform.tag == "fish") {
			ryba = coll.gameObject;
			ryba.GetComponent<FishAI>().Chytena(new Vector3(transform.position.x, Mathf.Min(20.5f, transform.position.y), transform.position.z));
			rybaNaHacku = true;
			rybaNaHackuTime = Random.Range(10f, 15f);
			transform.GetChild(0).GetComponent<Animation>().Play("Plavak2");

			// The collider center snaps straight to half its height below the origin, where
			// ColliderDown would otherwise be heading.
			if (col.center.y > col.size.y * -0.5f) {
				col.center = new Vector3(0, col.size.y * -0.5f, 0);
			}
		}
	}

	void OnTriggerExit(Collider coll) {
		if (rybaNaHacku && coll.transform.name.Contains("fish") && ryba == coll.gameObject) {
			rybaNaHacku = false;
			ryba.GetComponent<FishAI>().Chytena(false);
			ryba = null;
			transform.GetChild(0).GetComponent<Animation>().Play("Plavak");
		}
	}

	/// <summary>
	/// Every 0.1 s the center drops by 0.2 while it is above -size.y/2. For size.y = 1 it goes 0 →
	/// -0.2 → -0.4 → -0.6 and then stops.
	/// </summary>
	IEnumerator ColliderDown() {
		yield return new WaitForSeconds(0.1f);
		if (col.center.y > col.size.y * -0.5f) {
			col.center -= new Vector3(0, 0.2f, 0);
			StartCoroutine(ColliderDown());
		}
	}
}
