/*
 * Aims the head at the parent Xavier's player and swings the parent body after it with the same t
 * cycle as the trader's head. Above 1 it re-rolls the limits and waits at 100, waiting ends when
 * local yaw leaves the forward band, and 0 to 1 blends the body over 0.55 s. It also writes the
 * parent's typ and dohraca every frame.
 */
using UnityEngine;
using System;

public class OtacanieXavier : MonoBehaviour {

	private GameObject target;
	private float ang;
	private float t = 2;
	private XavierAI parentAI;
	private float distance;
	private Quaternion bodyRotation, headRotation;
	private float randomAngleReduction;

	// Use this for initialization
	void Awake () {
		parentAI = transform.parent.GetComponent<XavierAI>();
		ang = UnityEngine.Random.Range(20f, 50f);
	}

	void Update () {
		if(GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)	return;
		if (parentAI.kaput) return;
		distance = parentAI.player ? Vector3.SqrMagnitude(parentAI.player.transform.position - transform.position) : Mathf.Infinity;
		// Any typ other than 2 is forced to 0 here.
		if (parentAI.typ != 2)
			parentAI.typ = 0;
		else if (parentAI.typ == 2) {
			// A squared distance under 2.25 means the player is within 1.5 units.
			if (distance < 2.25f)
				parentAI.dohraca = true;
			else
				parentAI.dohraca = false;
		}
		// LookAt is skipped when player is missing, and the distance above then counts as infinite.
		if (parentAI.player)
			transform.LookAt(parentAI.player.transform.position + Vector3.up * 1.5f);
		
		if (t <= 1) {
			t += Time.deltaTime / 0.55f;
			transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t * randomAngleReduction);
		} else if (t == 100) {
			var yRotation = transform.localEulerAngles.y;
			if (yRotation < 0)
				yRotation += 360;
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
