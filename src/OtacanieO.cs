/*
 * Makes the head look at the target picked by the parent VillagerOAI's pId and turns the body
 * toward it, using t as a reroll, wait and 0.25 s blend state. While pasca is set nothing turns,
 * and pasca clears itself once distance drops below 1.5.
 */
using UnityEngine;

public class OtacanieO : MonoBehaviour {
	private GameObject[] target;
	private float ang;
	private VillagerOAI parentAI;
	private Quaternion bodyRotation;
	private Quaternion headRotation;
	private float randomAngleReduction;
	private float t = 2.0f;

	void Start () {
		ang = Random.Range(20f, 50f);
		parentAI = transform.parent.GetComponent<VillagerOAI>();
		target = new GameObject[3];
		// Only slots 0 and 2 are filled. Slot 2 may be empty at start and is filled from
		// Inventory.mojaOpica in Update.
		target[0] = GameObject.Find("Main Camera GP");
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
		if(t <= 1f) {
			t += Time.deltaTime / 0.25f;
			transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t * randomAngleReduction);
		}
		else if(t == 100f) {
			float eulerY = transform.localEulerAngles.y;
			if(eulerY < 0f) {
				eulerY += 360f;
			}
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
