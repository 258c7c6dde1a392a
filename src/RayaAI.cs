/*
 * Drives a swimming mob through CharacterMotorSwimming: each frame it pushes a local forward move,
 * probes for obstacles with map raycasts, and steers or sets emersion from the results, while
 * timers drive wandering and sounds. Hit lowers HP and switches typ to attack. On the first lethal
 * hit it marks kaput, tips the body over and starts ReSpawn, which drops an item, asks
 * FishGenerator for a new spawn and destroys this object. Leaving the map or dropping below y 0
 * kills it through Hit with player 0, so no kill is counted.
 */
using UnityEngine;
using System.Collections;

public class RayaAI : MonoBehaviour {

	public float HP;
	public int damage;
	public Block[] item;
	public GameObject _smallCube, objWithAnim;
	public string runAnim = "run";
	public GameObject[] objWithMat;
	public int[]	sfx;
	public int sfxHit, sfxDie = -1;
	public int id, pos;
	private CharacterMotorSwimming swimmingMotor;
	
	public int typ;
	float time;
	float angle;
	public bool	kaput;
	private float sfxTimer;
	int smer;
	bool mozes, mozes2, mozes3;
	float cas;
	public int magicNumber;
	
	public Animation materialAnimation;
	
	void Awake() {
		typ = 1;
		smer = 1;
		swimmingMotor = GetComponent<CharacterMotorSwimming>();
	}

	void Update () {
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput) return;

		if (transform.position.y < 0)
			Hit(EnemyGenerator.deadHP, 0);
		if(!swimmingMotor.enabled) {
			swimmingMotor.inputEmersion = true;
			swimmingMotor.enabled = true;
		}
		if (transform.position.x > Map.size - 1 || transform.position.x < 1 || transform.position.z > Map.size - 1 || transform.position.z < 1)
			Hit(EnemyGenerator.deadHP, 0);
		Vector3 direction;
		// typ 2 is a forward dash at 2 units lasting 2 s of accumulated time, after which typ
		// falls back to 1.
		if (typ == 2) {
			direction = new Vector3(0, 0, 2f);
			cas += Time.deltaTime;
			if (cas > 2f) {
				typ = 1;
				cas = 0;
			}
		} else {
			direction = new Vector3(0, 0, 0.3f);
		}

		if (!objWithAnim.GetComponent<Animation>().IsPlaying(runAnim))
			objWithAnim.GetComponent<Animation>().Play(runAnim);
		swimmingMotor.inputMoveDirection = transform.TransformDirection(direction);
		if (typ > (int) Movement.Do_nothing) {
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			// At most one probe runs per frame: frameCount % 4 is matched against a random 0 or 1,
			// then a random 2 or 3, and otherwise a side probe fires; the other flags keep their
			// last results.
			if (Time.frameCount % 4 == UnityEngine.Random.Range(0, 2)) {
				Ray ray = new Ray(transform.position, forward);
				if (MapRayIntersection.RaycastOrg(Map.instance, ray, 6f)) {
					mozes = true;
				} else {
					mozes = false;
				}
			} else if (Time.frameCount % 4 == UnityEngine.Random.Range(2, 4)) {
				Ray ray = new Ray(transform.position + Vector3.up * 2f, forward);
				if (MapRayIntersection.RaycastDodo(Map.instance, ray, 4f)) {
					mozes2 = true;
				} else {
					mozes2 = false;
				}
			} else {
				Vector3 poduch;
				if (UnityEngine.Random.Range(0, 2) == 0)
					poduch = transform.TransformDirection(Vector3.left);
				else
					poduch = transform.TransformDirection(Vector3.right);
				Ray ray = new Ray(transform.position + poduch, forward);
				if (MapRayIntersection.RaycastOrg(Map.instance, ray, 1f)) {
					mozes3 = true;
				} else {
					mozes3 = false;
				}
			}
			// A blocked forward or upper probe turns the body 2 degrees per frame in the current
			// direction; a clear path re-picks that direction at random.
			if (mozes || mozes2) {
				transform.eulerAngles += new Vector3(0, smer * 2f, 0);
			} else {
				if (UnityEngine.Random.Range(0, 2) == 0)
					smer = 1;
				else
					smer = -1;
			}
			if ((mozes || mozes3 || typ == 2) && !mozes2) {
				swimmingMotor.inputEmersion = true;
			}
			else {
				swimmingMotor.inputEmersion = false;
			}
		}

		if (typ == (int) Movement.Walk) {	
			// Walk picks a period of 2.5 to 4.5 s and a per-frame yaw step between -1.5 and 1.5
			// degrees.
			if (time <= 0) {
				time = UnityEngine.Random.Range(2.5f, 4.5f);
				angle = UnityEngine.Random.Range(-1.5f, 1.5f);
			} else {
				time -= Time.deltaTime;
				transform.Rotate(Vector3.up, angle);
			}
		}
		
		if ((int) typ == 1 && !objWithAnim.GetComponent<Animation>().IsPlaying(runAnim))
			objWithAnim.GetComponent<Animation>().Play(runAnim);
		
		if (sfx.Length > 0) {
			if (sfxTimer > 0)
				sfxTimer -= Time.deltaTime;
			else {
				sfxTimer = UnityEngine.Random.Range(2f, 5f);
				Sound.Play(Sound.clip[sfx[UnityEngine.Random.Range(0, sfx.Length)]], gameObject);
			}
		}
	}
	
	void OnDrawGizmos() {
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		// Draws one of the three probe rays at unit length, chosen by the same frame-count test.
		if (Time.frameCount % 4 == UnityEngine.Random.Range(0, 2)) {
			Gizmos.DrawRay(transform.position, forward);
		} else if (Time.frameCount % 4 == UnityEngine.Random.Range(2, 4)) {
			Gizmos.DrawRay(transform.position + Vector3.up * 1.5f, forward);
		} else {
			Vector3 poduch;
			if (UnityEngine.Random.Range(0, 2) == 0)
				poduch = transform.TransformDirection(Vector3.left);
			else
				poduch = transform.TransformDirection(Vector3.right);
			Gizmos.DrawRay(transform.position + poduch, forward);
		}
	}
	
	public void Hit(float damage, int player) {
		HP -= damage;
		if (materialAnimation)
			materialAnimation.Play("HitMobMaterialAnimationBody");
		typ = (int) Movement.Attack;
		// The kaput check means only the first lethal hit starts death and respawn.
		if (HP <= 0 && !kaput) {
			if (player > 0) {
				FindObjectOfType<Statistika>().OnKill("raya");
				// Integer Range excludes its maximum, so clip 196 or 197 plays.
				Sound.Play(Sound.clip[UnityEngine.Random.Range(196, 198)], Sound.LISTENER.TV);
			}
			print(transform.name + " kaput");
			if(sfxDie != -1)
				Sound.Play(Sound.clip[sfxDie], gameObject);
			kaput = true;
			iTween.RotateTo(this.gameObject, iTween.Hash("z", -90f, "time", 0.75f));
			StartCoroutine(ReSpawn());
		} else if (sfxHit != -1 && player > 0) {
			Sound.Play(Sound.clip[sfxHit], gameObject);
		}
	}
	
	void EndOfHit() {
	
	}

	IEnumerator ReSpawn() {
		if (materialAnimation) {
			materialAnimation.Play("DisapearMobMaterialAnimationBody");
			yield return new WaitForSeconds(materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
		} else
			yield return new WaitForSeconds(0.75f);
		if (GameManager.survival && item.Length > 0) {
			int index = UnityEngine.Random.Range(0, item.Length);
			// The drop lands 0.25 above the floored position and offset by 0.25, 0.5 or 0.75 in x
			// and z.
			GameObject drop = Instantiate(_smallCube, Vector3i.Floor(transform.position) + 
				new Vector3(0.25f * UnityEngine.Random.Range(1, 4), 0.25f, 0.25f * UnityEngine.Random.Range(1, 4)), new Quaternion(0f, 0f, 0f, 0f)) as GameObject;
			drop.GetComponent<SmallCubeCollision>().block = item[index];
			if (!GameManager.mpl && Inventory.opica && Inventory.petId != (int) Pet.Parrot && Inventory.petUpgrade == 0)
				FindObjectOfType<Inventory>().PetZaBananom(Inventory.petId, drop);
		}
		// Spawns at (pos + 2) mod 4 for pos 0 to 3: pos 3 becomes -1, so slot 1 is used.
		if ((pos + 2) > 3)
			pos -= 4;
		FindObjectOfType<FishGenerator>().Spawn(id, pos + 2);
		
		Destroy(gameObject);
		yield break;
	}
}
