/*
 * Sets the parent EnemyNightBossAI's typ, attack and dohraca each frame from distance and island.
 * It then points the head at the target picked by pId and turns the body after it with a fast 0.15
 * s blend. Attack cooldowns tick down every frame, whichever branch ran.
 */
using UnityEngine;

public class OtacanieNightBoss : MonoBehaviour {
	private GameObject[] target;
	private float ang;
	private float cas;
	private EnemyNightBossAI parentAI;
	private float distance;
	private bool mojOstrov;
	private float attack1Time;
	private float attack2Time;
	private float attack3Time;
	private Quaternion bodyRotation;
	private Quaternion headRotation;
	private float randomAngleReduction;
	private float t = 2.0f;

	void Start () {
		ang = Random.Range(20f, 50f);
		parentAI = transform.parent.GetComponent<EnemyNightBossAI>();
		target = new GameObject[3];
		target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
		target[1] = GameObject.Find("Player2");
		// Indexed by parentAI.pId: 0 and 1 are players, 2 is the object tagged mojaOpica. That
		// object may be absent here and is fetched again in Update.
		target[2] = GameObject.FindGameObjectWithTag("mojaOpica");
		mojOstrov = GameManager.GetIslandID() == 49;
		attack1Time = attack2Time = attack3Time = 0f;
	}

	void Update () {
		if(GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying) {
			return;
		}
		if(parentAI.kaput) {	//cejkanie na mortes
			return;
		}

		distance = parentAI.distance;

		// On island 49, typ follows EnemyGenerator.attackZone. The look and attack steps below run
		// there only once typ is already 2 and attackZone is false.
		if(mojOstrov && EnemyGenerator.attackZone) {
			parentAI.typ = 0;
		}
		else if(mojOstrov && !EnemyGenerator.attackZone && parentAI.typ != 2) {
			parentAI.typ = 2;
		}
		else {
			if(parentAI.typ != 2) {
				if(distance < 36f || parentAI.stojim) {
					parentAI.typ = 0;
				}
				else {
					parentAI.typ = 1;
				}
			}
			if(parentAI.typ != 1) {
				if(parentAI.pId == 2 && target[2] == null) {
					target[2] = Inventory.mojaOpica;
				}
				if(target[parentAI.pId]) {
					transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);
				}
				if(parentAI.typ == 2) {
					if(distance < 25f) {
						parentAI.dohraca = true;
					}
					else if(distance < 49f && attack2Time <= 0f) {
						parentAI.dohraca = false;
						parentAI.attack = 2;
						attack2Time = 6f;
					}
					else if(distance < 225f && attack1Time <= 0f) {
						parentAI.dohraca = false;
						parentAI.attack = 1;
						attack1Time = 6f;
					}
					else {
						parentAI.dohraca = false;
					}
				}
			}
		}

		if(attack1Time > 0f) {
			attack1Time -= Time.deltaTime;
		}
		if(attack2Time > 0f) {
			attack2Time -= Time.deltaTime;
		}

		if(t <= 1f) {
			t += Time.deltaTime / 0.15f;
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
			ang = Random.Range(10f, 20f);
			randomAngleReduction = Random.Range(1f, 2f);
			t = 100f;
		}
	}
}
