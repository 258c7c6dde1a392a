/*
 * Picks the parent MonkeyAI's typ and target each frame from its target, boat flags and distance,
 * then turns the monkey's body toward where its head points. The typ choice runs first, so the
 * turn speed further down reads this frame's typ. The float t holds the turning state: above 1 but
 * not 100 rerolls ang and randomAngleReduction, 100 waits for the head to swing far enough, and 0
 * to 1 blends the body toward the head's yaw.
 */
using UnityEngine;

public class OtacanieMonkey : MonoBehaviour {
	public GameObject objWithAnim;
	private float ang;
	private float attackTimer;
	private MonkeyAI parentAI;
	private GameObject player;
	private Quaternion bodyRotation;
	private Quaternion headRotation;
	private float t = 2.0f;
	private float randomAngleReduction;

	void Start () {
		ang = Random.Range(0f, 30f);
		player = GameObject.FindGameObjectWithTag("Player");
		parentAI = transform.parent.GetComponent<MonkeyAI>();
	}

	void Update () {
		if(GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying) {
			return;
		}
		if(parentAI.kaput) {
			return;
		}

		float distance = parentAI.distance;
		// A target that is neither the player nor tagged BoatPosition forces typ 2, and all boat
		// and follow handling is skipped this frame.
		if(parentAI.target && parentAI.target != player && parentAI.target.tag != "BoatPosition" && (!parentAI.boatPosition || parentAI.boatPosition.tag != "BoatPosition")) {
			parentAI.typ = 2;
		}
		else if(parentAI.typ != 2) {
			if(parentAI.CaneGoOnBoat && (parentAI.playerIsOnBoat || parentAI.isOnBoat) && parentAI.follow && parentAI.target.layer != 27) {
				// Counts as boarded only when the monkey shares the boat's root transform, is
				// grounded and is horizontally within squared distance 0.1 (about 0.32 units) of
				// boatPosition. Velocities are zeroed only on the switch into typ 0.
				if(parentAI.isOnBoat && parentAI.boatPosition && transform.root == parentAI.boatPosition.root && Vector2.SqrMagnitude(new Vector2(transform.parent.position.x, transform.parent.position.z) - new Vector2(parentAI.boatPosition.position.x, parentAI.boatPosition.position.z)) < 0.1f && parentAI.movementMotor.IsGrounded()) {
					parentAI.target = player;

					if(parentAI.typ != 0) {
						parentAI.typ = 0;
						parentAI.movementMotor.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
						parentAI.movementMotor.character.velocity = new Vector3(0, parentAI.movementMotor.character.velocity.y, 0);
					}
				}
				else {
					if(parentAI.playerIsOnBoat) {
						parentAI.target = parentAI.boatPosition.gameObject;
						// A dot below 0.6 means the parent faces more than about 53 degrees away
						// from the boat marker, so near it the monkey stops with typ 0 rather than
						// taking typ 3.
						if(distance < 25f && Vector3.Dot(transform.parent.forward, (parentAI.boatPosition.transform.position - transform.parent.position).normalized) < 0.6f) {
							if(parentAI.typ != 0) {
								parentAI.typ = 0;
								parentAI.movementMotor.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
								parentAI.movementMotor.character.velocity = new Vector3(0, parentAI.movementMotor.character.velocity.y, 0);
							}
						}
						else {
							parentAI.typ = 3;
						}
					}
					else {
						parentAI.target = player;
						parentAI.typ = 3;
					}
				}
			}
			else if(!parentAI.playerIsOnBoat && parentAI.follow && parentAI.target != player) {
				parentAI.target = player;
				parentAI.typ = 3;
			}
			else if(distance < 36f && !parentAI.mozes) {
				if(!parentAI.follow) {
					if(transform.parent.GetComponent<CharacterMotorSwimming>().enabled) {
						GetComponent<Animation>().Play("hlavaDown");
						parentAI.objWithAnim.GetComponent<Animation>().Play("transformDown");
					}
					if(GameManager.survival) {
						parentAI.typ = 2;
					}
				}
				else if(distance < 9f) {
					parentAI.typ = 0;
				}
			}
			else {
				parentAI.typ = 1;
			}

			// Two thresholds give hysteresis: utekajBlizsie is set above 625 and cleared only
			// below 100, so distances in between keep the last state.
			if(parentAI.follow && distance > 625f) {
				if(transform.parent.GetComponent<CharacterMotorSwimming>().enabled) {
					GetComponent<Animation>().Play("hlavaDown");
					parentAI.objWithAnim.GetComponent<Animation>().Play("transformDown");
				}
				parentAI.utekajBlizsie = true;
			}
			else if(parentAI.follow && parentAI.utekajBlizsie && distance < 100f) {
				if(transform.parent.GetComponent<CharacterMotorSwimming>().enabled) {
					GetComponent<Animation>().Play("hlavaDown");
					parentAI.objWithAnim.GetComponent<Animation>().Play("transformDown");
				}
				parentAI.utekajBlizsie = false;
			}
		}
		else {
			// && binds tighter than ||, so this reads: far away while not following, or following
			// while the target is the player.
			if(distance > 400f && !parentAI.follow || (parentAI.target == player && parentAI.follow)) {
				transform.localEulerAngles = Vector3.zero;
				GetComponent<Animation>().Play("hlavaUp");
				parentAI.objWithAnim.GetComponent<Animation>().Play("transformUp");
				parentAI.typ = 1;
			}
		}

		if(t <= 1f) {
			// The blend takes 0.25 s while chasing close in typ 2, otherwise 0.75 s.
			// Quaternion.Lerp clamps its factor, so with randomAngleReduction 2 the body is fully
			// turned at t 0.5.
			t += ((parentAI.follow && parentAI.typ == 2 && distance < 25) ? Time.deltaTime * 4f : Time.deltaTime / 0.75f);
			transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t * randomAngleReduction);
		}
		else if(t == 100f) {
			float eulerY = transform.localEulerAngles.y;
			if(eulerY < 0f) {
				eulerY += 360f;
			}
			// A turn starts only when the head's local yaw is more than 60 - ang degrees to either
			// side, e.g. ang 20 gives between 40 and 320.
			if(eulerY > 60f - ang && eulerY < 300f + ang) {
				t = 0f;
				bodyRotation = transform.parent.rotation;
				headRotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
			}
		}
		else {
			ang = Random.Range(0f, 30f);
			randomAngleReduction = Random.Range(1f, 2f);
			t = 100f;
		}
	}
}
