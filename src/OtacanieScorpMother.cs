/*
 * Points the head of the parent ScorpionMotherAI's creature at its player, or along
 * escapeLookAngle while typ is 3, turns the body after it and deals contact damage. It acts within
 * distance 900 or while agroTimer runs. In water it instead tweens the body toward
 * GeneratePngMap.najvyssiBodOstrova.
 */
using UnityEngine;

public class OtacanieScorpMother : MonoBehaviour {
	public GameObject objWithAnim;
	private SpiderMotherAI smAI;
	private float ang;
	private float attackTimer;
	private ScorpionMotherAI parentAI;
	private float cas;
	private Quaternion bodyRotation;
	private Quaternion headRotation;
	private float randomAngleReduction;
	private float t = 2.0f;

	void Start () {
		ang = Random.Range(0f, 30f);
		parentAI = transform.parent.GetComponent<ScorpionMotherAI>();
	}
	
	void Update () {
		if(GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying) {
			return;
		}
		if(parentAI.kaput) {	//cejkanie na mortes
			return;
		}

		if(parentAI.swimmingMotor.IsInWater()) {
			iTween.LookTo(transform.parent.gameObject, iTween.Hash("looktarget", new Vector3(GeneratePngMap.najvyssiBodOstrova.x, transform.position.y, GeneratePngMap.najvyssiBodOstrova.z), "time", 1f, "easytype", "linear", "oncomplete", "Ides", "oncompletetarget", gameObject));
		}
		else if(parentAI.distance < 900f || parentAI.agroTimer > 0f) {
			if(parentAI.typ != 3) {
				transform.LookAt(parentAI.player[parentAI.pId].transform);
			}
			else {
				transform.LookAt(transform.position + parentAI.escapeLookAngle);
			}
			if(t <= 1f) {
				t += Time.deltaTime / 0.75f;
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
				ang = Random.Range(0f, 30f);
				randomAngleReduction = Random.Range(1f, 2f);
				t = 100f;
			}
            if(parentAI.distance > 225f && parentAI.typ == 3) {
                parentAI.typ = 2;
            }
            // Damage is applied at most once per attack interval while in range.
            if(attackTimer > 0f) {
                attackTimer -= Time.deltaTime;
            }
            // Within distance 4, the first frame with the timer spent deals damage, then about
            // once per second. With Inventory.petUpgrade 1 the pet also attacks this head object.
            if(parentAI.distance < 4f && attackTimer <= 0f) {
				attackTimer = 1f;
				if(Inventory.petUpgrade == 1) {
					PetAI.instance.Attack(gameObject, false);
				}
				parentAI.player[parentAI.pId].GetComponent<Stats>().HPMinus(parentAI.damage, transform.position);
			}
		}
	}
}
