/*
 * Drives a wandering animal mob. Each Update picks the land or swim motor, steers it by the
 * integer `typ`, fires timed jumps, and plays animations and ambient sounds. `typ` 0 gives no
 * forward input, and 1 walks with random turning. Either Hit overload sets `typ` to 2, which moves
 * at twice the walking factor. `typ` -1 leaves the land motor's direction as it is. The jump,
 * autojumphold and autojumpwater fields are countdown timers in seconds that Update releases when
 * they run out, and the CaneJump helpers read them so a new jump does not start early. The hit
 * methods lower HP, and the first lethal one sets kaput, turns on the ragdoll and starts ReSpawn,
 * which drops loot and destroys the object once the ragdoll allows it.
 */
using UnityEngine;
using System.Collections;

public class BunnyAI : MonoBehaviour, IDamegable,IBotable {
	public float HP;
	public int damage;

	/// <summary>
	/// Loot candidates for ReSpawn in survival mode; an explosive death drops the last entry.
	/// </summary>
	public Block[] item;
	public GameObject _smallCube;
	public GameObject objWithAnim; // tato premenna je pri uciteloch. V inspektore sa daju vyznacit nejake objekty
	public string walkAnim = "walk";
	public string upAnim = "up";
	public string stayAnim = "stay";
	public string downAnim = "down";
	public string runAnim = "run";
	public GameObject[] objWithMat;  // tato premenna je pri uciteloch. V inspektore sa daju vyznacit nejake objekty
	/// <summary>
	/// Indices into Sound.clip; one is picked at random every 10–20 s while the array is non-empty.
	/// sfxHit works the same way on non-lethal hits from a player, and sfxDie -1 means no death
	/// sound.
	/// </summary>
	public int[] sfx;
	public int[] sfxHit;
	public int sfxDie = -1;
	public Animation materialAnimation; // animaciu su rozne objekty v hierarchii (v pripade veveriek je ich vela), preto object a inspector
	private Animation objAnim;
	
	public int id;
	public bool pos;
	
	private CharacterMotor movementMotor;
	// Pridanie plavania
	public CharacterMotorSwimming swimmingMotor;
	
	private Statistika statistika;
	private HintManager hint_manager;
	private Inventory inv;
	public int typ;
	private float time,  angle;
	/// <summary>
	/// Seconds left to hold movementMotor.inputJump; Update clears the input when this reaches
	/// zero, and while it is positive no new jump starts.
	/// </summary>
	private float jump;
	public bool kaput;
	private float sfxTimer;
	
	private bool mozes;

	public bool pancier;
	public Otacanie otac;
	/// <summary>
	/// Frame phase for the forward raycast, which runs only when Time.frameCount % 30 equals it, so
	/// values 0–29 spread mobs over frames and other values never fire.
	/// </summary>
	public int magicNumber;
	private Stats[] stats;
	private GameObject player;
	
	/// <summary>
	/// Set by a hit with player -1; pascaPos keeps where that happened so Update can tell when the
	/// mob has moved away.
	/// </summary>
	public bool pasca;
	public Vector3 pascaPos;
	public bool stojim;
	private GameObject hlava;
	public RagdollControl ragdollControl;

	//BOATS
	[HideInInspector] public bool isOnBoat;
	[HideInInspector] public bool playerIsOnBoat;
	[HideInInspector] public Transform boatPosition;

	// collider used for boat collisions
	[SerializeField, Tooltip("Collider that collide with boats, because mob layer not collider with boats, that collider copy CharacterCollider")]
	private CapsuleCollider colliderForBoats;
	
	/// <summary>
	/// Seconds left of movementMotor.holdingInputJump; while positive it also blocks the swim
	/// branch and the land-branch jump.
	/// </summary>
	private float autojumphold = 0;
	/// <summary>
	/// While positive, CaneJumpOnBoat and CaneJumpInsideBoat return false; set to 1 s on entering
	/// water.
	/// </summary>
	private float autojumpwater = 0;
	
	// begin Nightmare Mode
	public float agroTimer;
	/// <summary>
	/// When set, a death adds to Inventory.pocetAnimalsCretive, and in creative mode ReSpawn spawns
	/// no replacement.
	/// </summary>
	public bool spawner;
	// end Nightmare Mode
	
	
	
	private void Awake() {
		pancier = false;
		stojim = false;
		pasca = false;
		mozes = false;
		sfxTimer = Random.Range(10f, 20f);
		typ = 0;
		// The prefab needs a child named Hlava; transform.Find returns null otherwise and
		// .gameObject throws.
		hlava = transform.Find("Hlava").gameObject;
		movementMotor = GetComponent<CharacterMotor>();
		// Pridanie plavania
		swimmingMotor = GetComponent<CharacterMotorSwimming>();
		otac = GetComponentInChildren<Otacanie>();
		stats = FindObjectsOfType<Stats>();
		player = GameObject.FindGameObjectWithTag ("Player");
		// begin Nightmare Mode
		statistika = FindObjectOfType<Statistika>();
		hint_manager = FindObjectOfType<HintManager>();
		inv = FindObjectOfType<Inventory>();
		// end Nightmare Mode
	}
	
	void Start() {
		// objWithAnim must be assigned in the inspector; every animation call in Update and the
		// hit methods goes through objAnim.
		objAnim = objWithAnim.GetComponent<Animation>();
	}
	
	private void Update() {
		// Nothing runs during map generation, pause, outside play or after death, so every timer
		// freezes too.
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput) {
			return;
		}

		// pad do lavy
		if (transform.position.y < 0) {
			// Falling below y 0 counts as a lethal hit with player 0, so no kill is credited.
			Hit(EnemyGenerator.deadHP, 0);
		}

		// Pridanie plavania
		if (swimmingMotor.IsInWater() && !isOnBoat && autojumphold <= 0) {
			// Ked je v plavani, je pod vodou, chce preplavat cez vodu
			if (!swimmingMotor.enabled &&  transform.parent == null) {
				// The switch to swimming happens only for a mob with no parent; a parented mob
				// keeps its motors. autojumpwater 1 keeps the boat-jump checks off for the first
				// second.
				swimmingMotor.inputEmersion = true;
				swimmingMotor.enabled = true;
				movementMotor.enabled = false;
				autojumpwater = 1f;
			}

			// Swimming within one unit of any map edge kills the mob.
			if (transform.position.x > Map.size - 1 || transform.position.x < 1 || transform.position.z > Map.size - 1 || transform.position.z < 1) {
				Hit(EnemyGenerator.deadHP, 0);
			}

			// Swim input is 0.5 per typ, twice the land factor, so typ 2 pushes 1.0 forward.
			Vector3 direction = new Vector3(0f, 0f, 0.5f * typ);
			if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(walkAnim)) {
				objAnim.Play(walkAnim);
			}
			
			if (direction.z != 0) {
				// When the boat check passes, a jump with jumpFromWater starts, with 0.2 s of jump
				// input and 1 s of hold; otherwise GetUnderBoatDirection keeps, stops or reverses
				// the stroke.
				if (CaneJumpOnBoat(direction.z > 0f ? 1 : -1, true)) {
					autojumphold = 1f;
					jump = 0.2f;
					movementMotor.inputJump = true;
					movementMotor.holdingInputJump = true;
					movementMotor.jumpFromWater = true;
				} else {
					direction = direction * GetUnderBoatDirection();
				}
			}

			swimmingMotor.inputMoveDirection = transform.TransformDirection(direction);
		} else {
			// Leaving water restores the land motor, again only when unparented.
			if (!movementMotor.enabled &&  transform.parent == null) {
				swimmingMotor.enabled = false;
				movementMotor.enabled = true;
			}
			Vector3 direction = new Vector3(0f, 0f, 0.25f * typ);
			
			// typ -1 keeps whatever direction the land motor already has.
			if (typ != -1) {
				movementMotor.inputMoveDirection = transform.TransformDirection(direction);
			}
			// Jump attempts happen every 15th frame and only with no jump or held jump running.
			// Example off a boat with no boat ahead: typ 1 holds inputJump for 0.6 s, typ 2 for
			// 1.2 s.
			if(typ > 0 && jump <= 0 && Time.frameCount % 15 == 0 && autojumphold <= 0) {
				if (isOnBoat) {
					if (CaneJumpInsideBoat(direction.z > 0f ? 1 : -1)) {
						jump = 0.2f;
						movementMotor.inputJump = true;
					}
				} else if (CaneJumpOnBoat(direction.z > 0f ? 1 : -1, false)) {
					jump = 0.2f;
					movementMotor.inputJump = true;
					// Below height 20.5 the jump is held a full second, above it 0.2 s.
					if (transform.position.y < 20.5f) {
						autojumphold = 1f;
						movementMotor.holdingInputJump = true;
					} else {
						autojumphold = 0.2f;
						movementMotor.holdingInputJump = true;
					}
				} else {
					movementMotor.inputJump = true;
					jump = 0.6f * typ;
				}
				
			}
		}
		if(typ  > 0) {
			// Obstacle probe 0.5 ahead from 0.2 above the position. A block stops any positive typ
			// other than 2 (typ becomes 0), while typ 2 or a non-block hit makes it jump instead,
			// held 1.5 s below height 20.5 and 1 s above.
			if (Time.frameCount % 30 == magicNumber) {
				Vector3 forward = transform.TransformDirection(Vector3.forward);
				
				Ray ray = new Ray(transform.position + (Vector3.up * 0.2f), forward);
				
				bool jeBlok;
				if (Map.instance.RaycastPig(ray, 0.5f, out jeBlok)) {
					if(jeBlok && typ != 2)typ=0;
					else
					{
						movementMotor.inputJump=true;
						
						if(transform.position.y < 20.5f) //tu bunny skaca priveľmi vysoko (najdlhší šikmý skok)
							jump=1.5f; // aby nesaltovali tak strasne vysoko kvoli viac kociek
						else
							jump=1f;
					}
				}
			}
		}else if(pasca && Time.frameCount % 30 == 0) {
			// Hit overwrites pascaPos with the current position, so it is saved and restored to
			// keep the original spot. Each pass costs 1 HP and sets typ 2.
			Vector3 trapPos = pascaPos;
			Hit(1.0f,-1);
			pascaPos = trapPos;
			// Beyond about 1.22 units (squared distance 1.5) the mob counts as free.
			if(Vector3.SqrMagnitude(transform.position - pascaPos) > 1.5f) {
				pasca = false;
				typ = 2;
			}
		}
		if(typ== 1 || typ==0) {
			if (typ == 1) {
				if (time <= 0) {
					// At the end of a walk segment there is a 60% chance to stop for 5–8 s.
					// Otherwise a new 0.5–1.5 s segment starts, turning by a fixed angle of up to
					// 1 degree each frame.
					if (Random.value > 0.4f && !swimmingMotor.IsInWater()) { // nemoze zastavit v plavani
						time = Random.Range(5f, 8f);
						typ = 0;

						stojim = true;
						objAnim.Play(upAnim);
					} else {
						time = Random.Range(0.5f, 1.5f);
						angle = Random.Range(-1f, 1f);
					}
				} else {
					time -= Time.deltaTime;
					transform.Rotate(Vector3.up, angle);
				}
			} else if (typ == 0 && stojim && !pasca) {
				
				// The stay clip waits for upAnim to finish.
				if(!objAnim.IsPlaying(upAnim)) {
					if(!objAnim.Play (stayAnim)) {
						objAnim.Play (stayAnim);
					}
				}
					
				// While standing, there is a 40% chance to stay another 3–5 s; otherwise downAnim
				// plays and walking resumes.
				if (time <= 0) {
					if (Random.value < 0.4f) {
						time = Random.Range(3f, 5f);
					} else {
						objAnim.Play (downAnim);
						typ = 1;
						stojim = false;
						time = Random.Range(0.5f, 1.5f);
					}
				} else {
					time -= Time.deltaTime;
				}
			}
		}
		// Walk or run clips start only when no locomotion clip or downAnim is playing, so they
		// never cut off downAnim.
		if(typ == 1 && !objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(walkAnim) && !objAnim.IsPlaying (downAnim)) {
			
				objAnim.Play(walkAnim);
		}
		else if (typ > 1 && !objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(walkAnim) && !objAnim.IsPlaying (downAnim)) {
			
				objAnim.Play(runAnim);
		}

		// Release timers: jump ends the tap input and autojumphold the held input, each only if it
		// is still set.
		if (jump > 0) {
			jump -= Time.deltaTime;
			if (jump <= 0 && movementMotor.inputJump) {
				movementMotor.inputJump = false;
			}
		}
		
		if (autojumphold > 0) {
			autojumphold -= Time.deltaTime;
			if (autojumphold <= 0 && movementMotor.holdingInputJump) {
				movementMotor.holdingInputJump = false;
			}
		}

		if (autojumpwater > 0) {
			autojumpwater -= Time.deltaTime;
		}
		
		// Ambient sound every 10–20 s, one unit above the position.
		if (sfx.Length > 0) {
			if (sfxTimer > 0) {
				sfxTimer -= Time.deltaTime;
			} else {
				sfxTimer = Random.Range(10f, 20f);
				Sound.Play(Sound.clip[sfx[Random.Range(0, sfx.Length)]], transform.position + Vector3.up);
			}
		}
	}

	/// <summary>
	/// True when a layer-29 collider lies just ahead at height 20.5, for a mob whose position is
	/// below 21.5 and whose top is above 20. The box is centred 1.5 radii ahead (direction -1 looks
	/// behind) with half-size (r/2, 0.5, 0.25), with triggers ignored. Only every 15th frame and
	/// never while jump or autojumpwater run.
	/// </summary>
	private bool CaneJumpOnBoat(int direction, bool swiming) {
		if(jump > 0 || autojumpwater > 0 || Time.frameCount % 15 != 0) {
			return false;
		}

		if (transform.position.y < 21.5f) {
			if(transform.position.y + movementMotor.character.height > 20f) {
				Vector3 size = new Vector3((movementMotor.character.radius / 2), 0.5f, 0.25f);
				Vector3 pos = new Vector3(transform.position.x, 20.5f, transform.position.z) + (transform.forward * direction * (movementMotor.character.radius + movementMotor.character.radius / 2));
				return Physics.CheckBox(pos, size, transform.rotation, 1 << 29, QueryTriggerInteraction.Ignore);
			}
		}
		return false;
	}

	/// <summary>
	/// Step check on layer 20: true when a box radius+0.25 ahead and 0.5 up touches that layer
	/// (triggers included) and the same box 1.5 higher touches nothing on it (triggers ignored).
	/// </summary>
	private bool CaneJumpInsideBoat(int direction) {
		if (jump > 0 || autojumpwater > 0 || Time.frameCount % 15 != 0) {
			return false;
		}
		Vector3 pos = movementMotor.character.transform.position + transform.rotation * Vector3.forward * direction * (movementMotor.character.radius + 0.25f);
		pos = new Vector3(pos.x, pos.y + 0.5f, pos.z);
		Vector3 size = new Vector3(movementMotor.character.radius / 2, 0.25f, 0.25f);
		return Physics.CheckBox(pos, size, transform.rotation, 1 << 20) && !Physics.CheckBox(pos + transform.up * 1.5f, size, transform.rotation, 1 << 20, QueryTriggerInteraction.Ignore);
	}

	/// <summary>
	/// Multiplier for the swim stroke: 1 when the mob's top reaches height 20.5, otherwise -1 if a
	/// layer-29 box at height 20.5 overlaps above it and 0 if not.
	/// </summary>
	private int GetUnderBoatDirection() {
		if (transform.position.y + movementMotor.character.height < 20.5f) {
			Vector3 center = new Vector3(transform.position.x, 20.5f, transform.position.z);
			if (Physics.CheckBox(center, new Vector3(movementMotor.character.radius, 0.5f, movementMotor.character.radius), transform.rotation, 1 << 29, QueryTriggerInteraction.Ignore)) {
				return -1;
			}
			return 0;
		}
		return 1;
	}
	
	public void UpdateBoat(params object[] parameters) {
	}
	
	/// <summary>
	/// isOnBoat selects CaneJumpInsideBoat in Update and makes death detach the mob from its
	/// parent.
	/// </summary>
	public void SetBoat() {
		isOnBoat = true;
	}
	
	public void UnsetBoat() {
		isOnBoat = false;
	}
	
	// IBotable
	public Transform myTransform {
		get {
			return transform;
		}
	}

	public GameObject myGameobject {
		get {
			return gameObject;
		}
	}

	/// <summary>
	/// Fixed IBotable answers: this mob may board boats, and is neither player nor pet nor in AI
	/// drive mode.
	/// </summary>
	public bool CaneGoOnBoat {
		get {
			return true;
		}
	}
	
	public bool IsPlayer {
		get {
			return false;
		}
	}
 
	public bool IsPet {
		get {
			return false;
		}
	}

	public bool AIDriveMode {
		get {
			return false;
		}
	}
	
	/// <summary>
	/// player -1 marks a trap: the spot is stored and the Rigidbody mass set to 100000. Only player
	/// above 0 credits a kill to statistics. Death steps run once, guarded by kaput, and end in the
	/// ragdoll plus ReSpawn(false).
	/// </summary>
	public void Hit(float damage, int player)
	{
		HP = HP - damage;
		stojim = false;
		
		movementMotor.inputJump=true;
		objAnim.Play(walkAnim);
		typ = 2;
		// Nightmare Mode
		agroTimer = 15f;
		if(player == -1) {
			pasca = true;
			pascaPos = transform.position;
			GetComponent<Rigidbody>().mass = 100000;
		}
		if(HP <= 0 && !kaput)
		{
			// Nightmare Mode
			if(player>0) {
				statistika.OnKill("bunny");
				// begin AztecIsland
				if ( GameManager.GetIslandID () == (int)Island.IslandType.Aztec   // We're in aztec
					&& AztecAI.Utok2 == false  // We haven't called the kill hint yet 
					&& !hint_manager.ShowHint ((int)Island.IslandType.Aztec) ){						
					// Utok2 is set only when ShowHint returns false, and ShowHint is not called at
					// all once Utok2 is true.
					AztecAI.Utok2 = true;
				}
			}
			print(transform.name + " kaput");
			if(sfxDie!= -1)
			{
				Sound.Play(Sound.clip[sfxDie],transform.position + Vector3.up);
			}
			kaput = true;
			if (isOnBoat) {
				// Notify BoatColliderManager before unparenting, while transform.root is still the
				// boat's root.
				BoatColliderManager.instance.OnDestroyItem(this.gameObject, transform.root.gameObject);
				transform.SetParent(null);
			}

			// Creative-mode deaths of spawner mobs raise the shared animal counter.
			if(!GameManager.survival && spawner)
			{
				Inventory.pocetAnimalsCretive ++;
				Inventory.instance.SetAnimalsInCreative (Inventory.pocetAnimalsCretive);
			}
			
			if(materialAnimation) {
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
			
			ragdollControl.TurnOn();
			StartCoroutine(ReSpawn(false));
			
		}else{
			// Hit sound only for player hits; EndOfHit releases the jump tap after 0.15 s.
			if(sfxHit.Length>0 && !kaput && player>0)
				Sound.Play(Sound.clip[sfxHit[Random.Range(0,sfxHit.Length)]],transform.position + Vector3.up);
			
			StartCoroutine(EndOfHit(0.15f));
			
			if(materialAnimation) {
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
		}
		
	}
	
	/// <summary>
	/// Hit with knockback: the mob moves at once away from enemy in the horizontal plane by
	/// force/2500 times deltaTime, so force 2500 at 50 fps moves it 0.02.
	/// </summary>
	public void Hit(float damage, Vector3 enemy, int player, float force, float radius){
		HP = HP - damage;
		stojim = false;
		
		Vector3 dt = new Vector3(transform.position.x - enemy.x, 0, transform.position.z - enemy.z).normalized;
		dt = dt * (force/2500);
		transform.TransformDirection(dt);
		movementMotor.character.Move(dt * Time.deltaTime);
		
		typ = 2;
		agroTimer = 15f;
		
		movementMotor.inputJump=true;
		objAnim.Play(walkAnim);
		if(player==-1){
			pasca = true;
			pascaPos = transform.position;
			GetComponent<Rigidbody>().mass = 100000;
		}
		if(HP<=0 && !kaput){
			if(player>0) {
				statistika.OnKill("bunny");
				
				if ( GameManager.GetIslandID () == (int)Island.IslandType.Aztec   // We're in aztec
					&& AztecAI.Utok2 == false  // We haven't called the kill hint yet 
					&& !hint_manager.ShowHint ((int)Island.IslandType.Aztec) ){
					AztecAI.Utok2 = true;
				}
			}
			print(transform.name + " kaput");
			if(sfxDie!= -1){
				Sound.Play(Sound.clip[sfxDie],transform.position + Vector3.up);
			}
			kaput = true;
			if (isOnBoat) {
				BoatColliderManager.instance.OnDestroyItem(this.gameObject, transform.root.gameObject);
				transform.SetParent(null);
			}
			if (!GameManager.survival && spawner)
			{
				Inventory.pocetAnimalsCretive++;
				Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
			}
			
			if(materialAnimation) {
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
			
			// radius > 0 means an explosion, giving an explosive ragdoll force and ReSpawn(true),
			// which drops the last item. Otherwise the push is (dx, 1, dz), with a unit-length
			// horizontal part away from enemy, scaled by force.
			if(radius > 0) {
				ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
				StartCoroutine(ReSpawn(true));
			} else {
				Vector2 direction = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
				Vector3 dir = new Vector3(direction.x, 1, direction.y);
				ragdollControl.TurnOnWithForce(dir * force);
				StartCoroutine(ReSpawn(false));
			}
		}else{
			if(sfxHit.Length>0 && !kaput && player>0)
				Sound.Play(Sound.clip[sfxHit[Random.Range(0,sfxHit.Length)]],transform.position + Vector3.up);
			
			StartCoroutine(EndOfHit(0.15f));
			
			if(materialAnimation) {
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
		}
		
	}
	
	/// <summary>
	/// Forced kill: HP becomes 0 whatever the damage, with the same knockback but no statistics, no
	/// typ change and no hit sound. A spawner mob raises the creative counter in any game mode, and
	/// both ragdoll paths use ReSpawn(false).
	/// </summary>
	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius){
		HP = 0;
		stojim = false;
		
		Vector3 dt = new Vector3(transform.position.x - enemy.x, 0, transform.position.z - enemy.z).normalized;
		dt = dt * (force/2500);
		transform.TransformDirection(dt);
		movementMotor.character.Move(dt * Time.deltaTime);
		
		movementMotor.inputJump=true;
		objAnim.Play(walkAnim);
		
		if(!kaput) {
			print(transform.name + " kaput");
			if(sfxDie!= -1) {
				Sound.Play(Sound.clip[sfxDie],transform.position + Vector3.up);
			}
			kaput = true;
			if (isOnBoat) {
				BoatColliderManager.instance.OnDestroyItem(this.gameObject, transform.root.gameObject);
				transform.SetParent(null);
			}
			
			if(materialAnimation) {
				materialAnimation.Play("HitMobMaterialAnimationBody");
			}
			
			if(spawner) {
				Inventory.pocetAnimalsCretive ++;
				Inventory.instance.SetAnimalsInCreative (Inventory.pocetAnimalsCretive);
			}
			
			if(radius > 0) {
				ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
				StartCoroutine(ReSpawn(false));
			} else {
				Vector2 direction = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
				Vector3 dir = new Vector3(direction.x, 1, direction.y);
				ragdollControl.TurnOnWithForce(dir * force);
				StartCoroutine(ReSpawn(false));
			}
		}
	}
	
	/// <summary>
	/// Above height 19.2, casts 1 unit along the horizontal move direction at height 20.5 with the
	/// controller's boat mask. A layer-29 hit starts a 1.5 s held jump with jumpFromWater and sets
	/// autojumpwater to 30 s, which blocks the CaneJump checks that long.
	/// </summary>
	private bool JumpOnBoat(Vector3 moveDirection) {
		if(transform.position.y > 19.2f) {
			Ray ray = new Ray(new Vector3(transform.position.x, 20.5F, transform.position.z), new Vector3 (moveDirection.x, 0f, moveDirection.z).normalized);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, 1f, (int)CharacterInputController.instance.boatLayerMask) && hit.transform.gameObject.layer == 29) {
				autojumpwater = 30f;
				movementMotor.jumpFromWater = true;
				jump = 1.5f;
				movementMotor.inputJump = true;
				movementMotor.holdingInputJump = true;
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Clears the jump tap set by a hit after the given delay.
	/// </summary>
	private IEnumerator EndOfHit(float time){
		yield return new WaitForSeconds(time);
		
		movementMotor.inputJump=false;
	}
	
	/// <summary>
	/// Calls SetAng on the Hlava child's Otacanie; an inactive head is switched on for the call and
	/// back off afterwards.
	/// </summary>
	void SetChildAng(){
		if(hlava) {
			Otacanie otac = hlava.GetComponent<Otacanie>();
			if(hlava.activeSelf && otac) {
				otac.SetAng();
			} else if(!hlava.activeSelf) {
				hlava.SetActive(true);
				if(otac) {
				    otac.SetAng();
				}
				hlava.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// After 0.75 s, drops loot in survival, or in creative asks MobGenerator for a replacement
	/// when not a spawner. It then polls each frame until the ragdoll allows removal and destroys
	/// the object, delayed by the fade clip's length when materialAnimation exists.
	/// </summary>
	private IEnumerator ReSpawn(bool vybuch) {
		
		yield return new WaitForSeconds (0.75f);
		if (GameManager.survival && item.Length > 0) {
			int ind;
			if(vybuch) {
				ind = item.Length-1;
			} else {
				ind = Random.Range (0, item.Length - 1);
			}
			int pocet = Random.Range (1, 6);
			// The drop lands at the Vector3i.Floor position plus 0.25, 0.5 or 0.75 in x and z
			// (Random.Range(1,4) yields 1–3) and 0.25 up.
			GameObject smallItem = Instantiate (_smallCube, (Vector3)Vector3i.Floor(transform.position) + new Vector3(0.25f * Random.Range (1, 4), 0.25f, 0.25f * Random.Range (1, 4)), new Quaternion(0,  0, 0, 0)) as GameObject;
			smallItem.GetComponent<SmallCubeCollision>().block = item [ind];
			if(!GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0) {
				inv.PetZaBananom (Inventory.petId, smallItem);
			}
		} else if(!GameManager.survival && !spawner) {
			FindObjectOfType<MobGenerator>().SpawnNewInCreative();
		}
		do {
			yield return null;
		} while(!ragdollControl.CaneDestroy());
		
		if(materialAnimation) {
			materialAnimation.Play("DisapearMobMaterialAnimationBody");
			Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
		} else {
			Destroy(gameObject);
		}
		
		Debug.Log("Destroy " + name);
	}


	/// <summary>
	/// Property wrappers over the public fields kaput and pasca.
	/// </summary>
	public bool Kaput { get { return kaput; } set { kaput = value; } }
	public bool Pasca { get { return pasca; } set { pasca = value; } }

}
