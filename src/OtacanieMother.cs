/*
 * Points the head of the parent SpiderMotherAI's creature at its current player, lifted 1.5 units,
 * and turns the body after it while within distance 900. In water it instead tweens the body
 * toward GeneratePngMap.najvyssiBodOstrova at its own height, calling Ides here when done. The
 * float t holds the turning state: reroll, wait at 100 for the head to swing away, then blend over
 * 0.75 s.
 */
using UnityEngine;

public class OtacanieMother : MonoBehaviour {
	public GameObject objWithAnim;
	private SpiderMotherAI smAI;
	private float ang;
	private float attackTimer;
	private SpiderMotherAI parentAI;
	private MotherAttack parentAttack;
	private float cas;
	private Quaternion bodyRotation;
	private Quaternion headRotation;
	private float randomAngleReduction;
	private float t = 2.0f;

	void Start () {
		ang = Random.Range(0f, 30f);
		parentAI = transform.parent.GetComponent<SpiderMotherAI>();
		parentAttack = transform.parent.GetComponentInChildren<MotherAttack>();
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
		else if(parentAI.distance < 900f) {
			transform.LookAt(parentAI.player[parentAI.pId].transform.position + Vector3.up * 1.5f);
			if(t <= 1f) {
				t += Time.deltaTime / 0.75f;
				transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t * randomAngleReduction);
			}
			else if(t == 100f) {
				float eulerY = transform.localEulerAngles.y;
				if(eulerY < 0f) {
					eulerY += 360f;
				}
				// The upper bound 310 + ang makes the window uneven: the head must turn 60 - ang
				// degrees one way but only 50 - ang the other way.
				if(eulerY > 60f - ang && eulerY < 310f + ang) {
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
}
