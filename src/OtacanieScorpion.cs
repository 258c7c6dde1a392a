/*
 * Runs a scorpion in one of two modes chosen by GameManager.mpl and mpmode. Normally it picks the
 * nearer of the player and the second player or pet, and turns toward it with one-second iTween
 * turns. After each turn it waits a random 4 to 8 s, with Ides starting the wait. It hits after
 * 0.3 s within reach. In multiplayer mode 2 it follows an iTweenPath, and reaching the end calls
 * parentAI.Hit and takes 10 towerHP.
 */
using UnityEngine;

public class OtacanieScorpion : MonoBehaviour {
	public GameObject objWithAnim;
	private GameObject[] target;
	private int tId;
	private float ang;
	private float attackTimer;
	private ScorpionAI parentAI;
	/// <summary>
	/// idem marks the wait after a finished turn, and idemCas times it. itw lets one LookTo tween
	/// start. mozem re-arms itw when the target comes back in range.
	/// </summary>
	public bool idem;
	public float idemCas;
	public bool itw;
	public bool mozem;
	private Vector3[] path;
	private float pathLength;
	private float percent;
	private Vector3 point;
    private GameObject tdg;
    private Stats[] stats;
    public float distance;
	private PetAI pet;
	private bool otoc = true;

	void Start () {
		mozem = true;
		itw = true;
		idem = false;
		idemCas = 0f;
		ang = UnityEngine.Random.Range(0f, 30f);
		parentAI = transform.parent.GetComponent<ScorpionAI>();

		target = new GameObject[3];
		target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
		target[1] = GameObject.Find("Player2");
		target[2] = GameObject.FindGameObjectWithTag("mojaOpica");

		pet = FindObjectOfType<PetAI>();

        if(GameManager.mpl && GameManager.mpmode == 2) {
            path = iTweenPath.GetPath(transform.parent.GetComponent<MojaCesta>().cesta);
            pathLength = iTween.PathLength(path);
            // Starts at 2 percent along the path, which Update advances point by point.
            percent = 0.02f;
            point = iTween.PointOnPath(path, 0.02f);
            gameObject.AddComponent<TowerDefenceAttack>();
            tdg = GameObject.Find("TowerDefenceGenerator");
            stats = GameObject.FindObjectsOfType<Stats>();
        }
    }

    void Update() {
        if(GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying) {
            return;
        }
        if(parentAI.kaput) {	//cejkanie na mortes
            return;
        }

        if(!GameManager.mpl || GameManager.mpmode != 2) {
            float t0 = Vector3.SqrMagnitude(target[0].transform.position - transform.position);
            // Without multiplayer the second candidate is the pet. When the pet is absent or petId
            // is 1 or 4, float.MaxValue makes the player win, and ties go to the second candidate.
            float t1 = GameManager.mpl ? Vector3.SqrMagnitude(target[1].transform.position - transform.position) : (target[2] != null && Inventory.petId != 1 && Inventory.petId != 4) ? Vector3.SqrMagnitude(target[2].transform.position - transform.position) : float.MaxValue;
            distance = Mathf.Min(t0, t1);
            tId = (t0 < t1) ? 0 : (GameManager.mpl ? 1 : 2);
            if(PetAI.attack) {
                if(tId == 2) {
                    pet.Target(gameObject);
                }
                else if(target[2] != null) {
                    pet.Target(null);
                }
            }

            // Distances are squared, so 3600 is 60 units and the reach of 3 is about 1.73 units.
            if(distance < 3600f) {
                if(parentAI.swimmingMotor.IsInWater()) {
                    iTween.LookTo(transform.parent.gameObject, iTween.Hash("looktarget", new Vector3(GeneratePngMap.najvyssiBodOstrova.x, transform.position.y, GeneratePngMap.najvyssiBodOstrova.z), "time", 1f, "easytype", "linear", "oncomplete", "Ides", "oncompletetarget", gameObject));
                }
                else {
                    if(mozem) {
                        mozem = false;
                        itw = true;
                    }

                    if(!idem && itw) {
                        parentAI.typ = 0;
                        // Zeroing x and z keeps only the height difference. The look target
                        // becomes the target's position at the scorpion's own height, so the turn
                        // is yaw only.
                        Vector3 offset = target[tId].transform.position - transform.position;
                        offset.x = offset.z = 0;
                        itw = false;
                        iTween.LookTo(transform.parent.gameObject, iTween.Hash("looktarget", target[tId].transform.position - offset, "time", 1f, "easytype", "linear", "oncomplete", "Ides", "oncompletetarget", transform.parent.gameObject));
                    }
                    else if(idem && idemCas < Random.Range(4, 9)) {
                        idemCas += Time.deltaTime;
                    }
                    else if(idem) {
                        idem = false;
                        idemCas = 0f;
                    }
                }
            }
            else {
                mozem = true;
                parentAI.typ = 1;
            }
            if(distance < 3f) {
                if(attackTimer < 0.3f) {
                    attackTimer += Time.deltaTime;
                }
                else {
                    attackTimer = 0f;
                    parentAI.typ = 2;

                    // A pet target takes a tenth of the damage through PetAI.Hit, while any other
                    // target takes full damage through Stats.HPMinus.
                    if(target[tId] != null && tId == 2 && target[tId].transform.tag != "Player") {
                        FindObjectOfType<PetAI>().Hit(Inventory.petId, target[tId], parentAI.damage / 10, transform.position, 0);
						pet.Attack(gameObject, true);
					}
                    else if(target[tId] != null) {
                        if(Inventory.petUpgrade == 1) {
                            PetAI.instance.Attack(gameObject, false);
                        }
                        target[tId].GetComponent<Stats>().HPMinus(parentAI.damage, transform.position);
                    }
                    idem = false;
                }
            }
        }
        else {//mp
            parentAI.typ = 2;
            if(Vector2.SqrMagnitude(new Vector2(point.x, point.z) - new Vector2(transform.parent.position.x, transform.parent.position.z)) < 5f) {
                // Below horizontal squared distance 5 (about 2.24 units), point moves 1/pathLength
                // further, e.g. 0.005 of the path for pathLength 200.
                percent += 1f / pathLength;
                point = iTween.PointOnPath(path, percent);
            }
            // Past the end, all Stats found at Start are flagged with zmenTower, and the path
            // restarts at 0.
            if(percent > 1f) {
                parentAI.Hit(EnemyGenerator.deadHP, 0);
                TowerDefenceGenerator.towerHP -= 10;
                foreach(Stats s in stats) {
                    s.zmenTower = true;
                }
                percent = 0f;
            }
            transform.parent.LookAt(point + Vector3.up * 1.5f);
        }
    }

    /// <summary>
    /// Completion callback for iTween turns: starts the wait and sets typ 3.
    /// </summary>
    public void Ides() {
        idem = true;
        itw = true;
        parentAI.typ = 3;
    }
}
