/*
 * Drives one villager: each frame it finds its nearest target, handles trap damage and plays
 * ambient sounds at a rate set by the player's distance. Hit lowers HP, makes every villager angry
 * through the shared static utok, and on death plays tweens and starts ReSpawn, which may drop an
 * item cube before destroying the object. Because utok is shared, one villager being hit makes
 * each other living villager call Hit(0, 1) on itself once in its next Update.
 */
using UnityEngine;
using System.Collections;
public class VillagerOAI : MonoBehaviour {
	public float HP;
	public int damage;
	public Block[] item;
	public GameObject _smallCube;
	public GameObject[] objWithMat;
	public int[] sfx;
    public int[] sfxAngry = new int[] { 105, 106, 107, 108, 259 };
    public int sfxAttack = -1;
    public int sfxDie = -1;
    public int[] sfxHit;
	
	private float time;
	private float angle;
	private float jump;
	public bool kaput;
	internal int id;
	private float sfxTimer;
	/// <summary>
	/// Squared distance to the nearest target, not metres.
	/// </summary>
	public float distance;
	/// <summary>
	/// Index 0 is the main player, 1 the second multiplayer player, and 2 the pet.
	/// </summary>
	private GameObject[] player;
	public int pId;
	
	public static bool utok;
	/// <summary>
	/// Lets each instance react to the shared anger flag only once.
	/// </summary>
	private bool mozem;
	
	private PetAI pet;
	private bool mpl;
	private HintManager hint_manager;
	private VillagerGenerator villGen;
	private Statistika statistika;
	private Level lvl;
	private Inventory inv;
	
	private Animation objAnim;
	
	public bool pasca;
	public Vector3 pascaPos;
	
	private void Awake()
	{
		pasca = false;
		mozem = true;
		sfxTimer = Random.Range(7f, 10f);
		
		player = new GameObject[3];
		player[0] = GameObject.Find(GameManager.mpl?"Player1":"Player");
		player[1] = GameObject.Find("Player2");
		player[2] = GameObject.FindGameObjectWithTag("mojaOpica");
		pet = PetAI.instance;
		hint_manager = HintManager.instance;
		statistika = Statistika.instance;
		lvl = Level.instance;
		inv = Inventory.instance;
	}
	
	void Update()
	{
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying) return;
		if (kaput) return;
		
		if (utok && mozem) {
			Hit(0f, 1);
			mozem = false;
		}
		
		mpl = GameManager.mpl;
	
		//vyber nejblizsieho hraca				
		float d1 = Vector3.SqrMagnitude(player[0].transform.position - transform.position);
		// In single player the pet only counts when it exists and its petId is not 1 or 4;
		// otherwise float.MaxValue makes the main player always win.
		float d2 = mpl?Vector3.SqrMagnitude(player[1].transform.position - transform.position) : 
			((player[2] != null && Inventory.mojaOpica != null && Inventory.petId != 1 && Inventory.petId != 4) ? 
			 Vector3.SqrMagnitude(player[2].transform.position - transform.position) : float.MaxValue);
		
		distance = Mathf.Min(d1, d2);		
		// Ties go to the second target. For example, with d1 = d2 = 9 in single player, pId
		// becomes 2.
		pId = d1 < d2?0:(mpl?1:2);	

		//otravovanie
		if (pasca && Time.frameCount % 30 == 0) {
			Hit(1f, -1);
			
			// Both sides are squared, so the trap stops once the villager is about 1.22 units from
			// where it was caught.
			if (Vector3.SqrMagnitude(transform.position - pascaPos) > 1.5f) {
				pasca = false;
			}
		}

        if (Inventory.mojaOpica != null)
        {
            player[2] = Inventory.mojaOpica;
        }
        else if (player[2] != null)
        {
            player[2] = null;
        }

		//sfx
		if ((utok ? sfxAngry.Length > 0 : sfx.Length > 0)) {
			if (sfxTimer > 0) {
				// With d1 at 1 or less the timer runs at 1.01× speed, and at 400 (20 units) or
				// more at 0.01×. For d1 = 200.5 the factor is 1.01 − 0.5 = 0.51.
				sfxTimer -= Time.deltaTime * (1.01f-Mathf.InverseLerp(1,400,d1));
			} else {
				sfxTimer = Random.Range(7f, 10f);
				Sound.Play(Sound.clip[utok?sfxAngry[Random.Range(0, sfxAngry.Length)]:sfx[Random.Range(0, sfx.Length)]], transform.position + Vector3.up,15);
			}
		}
	}
	
	//obrana
	public void Hit(float damage, int player = 1) {
		HP -= damage;
		
		if (player != 0) {
			utok = true;
			hint_manager.ShowHint(31);
		}
		
		//na otravu
		if (player == -1) {
			if (!pasca) pascaPos = transform.position;
			pasca = true;
			// The huge mass keeps a trapped villager from being pushed out of the trap.
			GetComponent<Rigidbody>().mass = 100000f;
		}
		
		if (HP <= 0 && !kaput) {
			if (player > 0) {
				statistika.OnKill("villager");
				lvl.AddExp(35f);
			}
			
			print(transform.name + " kaput");

            if (sfxDie != -1)
            {
                Sound.Play(Sound.clip[sfxDie], transform.position + Vector3.up);
            }
			
			kaput = true;
			
			// Tips the body onto its side, to z = −90 or 90 at random.
			iTween.RotateTo(this.gameObject, iTween.Hash(
				"z", -90 + (Random.Range(0, 2) * 180),
				"time", 0.75f,
				"delay", 0.1f));

			iTween.MoveAdd(this.gameObject, iTween.Hash(
				"y", 0.5f,
				"time", 0.1f));
			
			for (int i = 0; i < objWithMat.Length; i++) {			
				iTween.ColorTo(objWithMat[i], iTween.Hash(
					"color", new Color(1f,0.3f,0.3f,1f),
					"time", 0.15f,
					"oncomplete", "EndOfHit",
					"oncompletetarget", this.gameObject));
			}

            StartCoroutine(ReSpawn());
		}
		else {
            if (sfxHit.Length > 0 && player > 0)
            {
                Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], transform.position + Vector3.up);
            }

			for (int i = 0; i < objWithMat.Length; i++) {
				// Skips objects that already have a tween running, so quick repeated hits do not
				// stack flashes.
				if (iTween.Count(objWithMat[i]) == 0) {					
					iTween.ColorFrom(objWithMat[i], iTween.Hash(
						"color", new Color(1f,0.3f,0.3f,1f),
						"time", 0.15f,
						"oncomplete", "EndOfHit",
						"oncompletetarget", this.gameObject));
				}
			}
		}
	}
	
	private void EndOfHit() {
		
	}
	
	IEnumerator ReSpawn() {
		// Waits out the 0.75 s death rotation before dropping an item and destroying the object.
		yield return new WaitForSeconds(0.75f);
		
		if (GameManager.survival && Random.Range(0, 2) == 0 && item.Length > 0) {
			int j = Random.Range(0, item.Length);
			// Drops on a 50% roll, at the floored cell position offset by 0.25, 0.5 or 0.75 on x
			// and z.
			GameObject g = Instantiate(_smallCube, Vector3i.Floor(transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)),
				new Quaternion(0f, 0f, 0f, 0f)) as GameObject;
			g.GetComponent<SmallCubeCollision>().block = item[j];

			if (!GameManager.mpl && Inventory.opica != null && Inventory.petId != 1 && Inventory.petUpgrade == 1) {
				inv.PetZaBananom(Inventory.petId, g);
			}
		}

        Destroy(this.gameObject);
    }
	
	public bool Pasca {
		get {
			return pasca;
		}
		set {
			pasca = value;
		}
	}
}
