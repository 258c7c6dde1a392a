/*
 * Turns the head object toward one target chosen by the parent trader's pId, then swings the
 * parent body after it. A value t drives a three-state cycle. Any value above 1 other than 100
 * re-rolls the limits and waits at 100. Waiting ends when the head's local yaw passes the limit,
 * and values from 0 to 1 blend the body toward the head's yaw over 0.75 s.
 */
using UnityEngine;
using System;

public class OtacanieTraderAztec : MonoBehaviour {

	private GameObject[] target;
	private float ang;
	private float t = 2;
	private AztecWomanTraderAI parentAI;
	private Quaternion bodyRotation, headRotation;
	private float randomAngleReduction;

	// Use this for initialization
	void Start () {
		ang = UnityEngine.Random.Range(20f, 50f);
		parentAI = transform.parent.GetComponent<AztecWomanTraderAI>();
		target = new GameObject[3];
		target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
		target[1] = GameObject.Find("Player2");
		target[2] = GameObject.FindGameObjectWithTag("mojaOpica");
	}
	
	// Update is called once per frame
	void Update () {
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)	return;
		if (parentAI.kaput) return;
		if (parentAI.pasca) {
			if (parentAI.distance < 1.5f)
				parentAI.pasca = false;
			return;
		}
		if (parentAI.pId == (int) Player.P2 && target[2] == null)
			target[2] = Inventory.mojaOpica;
		
		transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);
		
		if (t <= 1) {
			t += Time.deltaTime / 0.75f;
			transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t * randomAngleReduction);
		} else if (t == 100) {
			float yRotation = transform.localEulerAngles.y;
			if (yRotation < 0)
				yRotation += 360;
			// With ang at 30 the body turns once local yaw is in (30, 330), that is, once the head
			// is more than 30 degrees off forward.
			if (yRotation > 60 - ang && yRotation < 300 + ang) {
				t = 0;
				bodyRotation = transform.parent.rotation;
				headRotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
			}
		} else {
			ang = UnityEngine.Random.Range(20f, 50f);
			randomAngleReduction = UnityEngine.Random.Range(1.0f, 2.0f);
			t = 100;
		}
	}
}
