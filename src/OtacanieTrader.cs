/*
 * Makes the head look at the target chosen by the parent TraderAI's pId, lifted 1.5 units, and
 * turns the body after it with a 0.75 s blend driven by t. While pasca is set, nothing turns, and
 * pasca clears itself once distance drops below 1.5.
 */
using UnityEngine;

public class OtacanieTrader : MonoBehaviour {
	private GameObject[] target;
	private float ang;
	private TraderAI parentAI;
	private Quaternion bodyRotation;
	private Quaternion headRotation;
	private float randomAngleReduction;
	private float t = 2.0f;

	void Start () {
		ang = Random.Range(20f, 50f);
		parentAI = transform.parent.GetComponent<TraderAI>();
		target = new GameObject[3];
		target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
		target[1] = GameObject.Find("Player2");
		target[2] = GameObject.FindGameObjectWithTag("mojaOpica");
	}

	void Update () {
		if(GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying) {
			return;
		}
		if(parentAI.kaput) { //cejkanie na mortes
			return;
		}
		if(parentAI.pasca) {
			if(parentAI.distance < 1.5f) {
				parentAI.pasca = false;
			}
			return;
		}

		if(parentAI.pId == 2 && target[2] == null) {
			target[2] = Inventory.mojaOpica;
		}
		transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);
		// Quaternion.Lerp clamps its factor, so with randomAngleReduction 1.5 the body finishes
		// turning at t near 0.67.
		if(t <= 1f) {
			t += Time.deltaTime / 0.75f;
			transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t * randomAngleReduction);
		}
		else if(t == 100f) {
			float eulerY = transform.localEulerAngles.y;
			if(eulerY < 0f) {
				eulerY += 360f;
			}
			// With ang 50 a turn starts once the head is over 10 degrees off to either side.
			if(eulerY > 60f - ang && eulerY < 300f + ang) {
				t = 0f;
				bodyRotation = transform.parent.rotation;
				headRotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
			}
		}
		else {
			ang = Random.Range(20f, 50f);
			randomAngleReduction = Random.Range(1f, 2f);
			t = 100f;
		}
	}
}
