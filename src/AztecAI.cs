/*
 * Runs one AI mob on Unity's frame loop. Update switches between the swimming and walking motors
 * depending on water and steers with map raycasts spread over frame counts. It then clamps the mob
 * inside the map and applies attack damage while dohraca is set. typ sets the forward speed, with
 * 0 giving no forward input, and typ 1 adds random turning. Hit and KillOnHit lower HP and, at
 * zero, turn on the ragdoll and start ReSpawn. ReSpawn may drop an item, then destroys the object
 * once the ragdoll allows it.
 */
using UnityEngine;
using System.Collections;

public class AztecAI: MonoBehaviour, IDamegable, IBotable
{
	public string runAnim = "run";
	public string hitAnim = "hit";
	public string attackAnim = "attack";
	public float HP;
	public int damage;
	public Block[] item;
	public GameObject _smallCube;
	public GameObject objWithAnim;
	public GameObject[] objWithMat;
	public int[] sfx;
	public int[] sfxHit;
	/// <summary>
	/// Indices into Sound.clip, played instead of sfx while this island's static attack flag is on.
	/// </summary>
	int[] sfxAngry = { 105,106,107,108,259 };
	/// <summary>
	/// Update picks with Random.Range(0,2), so only these two entries are ever drawn.
	/// </summary>
	int[] sfxAttack = { 4, 273 };
	/// <summary>
	/// -1 plays no death sound.
	/// </summary>
	public int sfxDie = -1;
	CharacterMotor movementMotor;
	CharacterMotorSwimming swimmingMotor;
	/// <summary>
	/// 0-vodilo fix, 1-vodilo otacacie sa, 2-g op
	/// </summary>
	internal int typ;
	/// <summary>
	/// Gates the 180° turn start and the typ 1 rotation. It is cleared when a turn starts and set
	/// again on a frame where casposunu is not positive.
	/// </summary>
	private bool mozesaotocit = true;
	/// <summary>
	/// Countdown for typ 1 turning; when it runs out it is refilled with 0.5–1.5 s.
	/// </summary>
	private float time;
	/// <summary>
	/// Degrees added per frame by the typ 1 Rotate call; set by the short-range raycast check.
	/// </summary>
	private float angle;
	/// <summary>
	/// Seconds left of held jump input; Update clears inputJump when it reaches zero.
	/// </summary>
	private float jump;
	public bool kaput;
	public int id;
	private float sfxTimer;
	/// <summary>
	/// Static, so one Hit on an island not numbered 47 makes every instance there switch to typ 2
	/// on its next Update (unless pasca or the hint check holds).
	/// </summary>
	static bool utok;
	/// <summary>
	/// for big al
	/// </summary>
	static bool utok2;
	/// <summary>
	/// Island 47 uses utok2 and hint 47; every other island uses utok and hint 46.
	/// </summary>
	private int island;
	/// <summary>
	/// While true, Update plays the attack clip and deals damage each time that clip is not already
	/// playing.
	/// </summary>
	public bool dohraca;
	/// <summary>
	/// squared distance from nearest player
	/// </summary>
	public float distance;
	/// <summary>
	/// Slot 0 is the local player, slot 1 Player2, slot 2 the pet object, which is refreshed from
	/// Inventory.mojaOpica each Update.
	/// </summary>
	GameObject[] player;
	/// <summary>
	/// 0-player 1,-MP 2-pet
	/// </summary>
	public int pId;

	/// <summary>
	/// Countdown during which otocSa is added to the rotation each frame.
	/// </summary>
	float casposunu;
	/// <summary>
	/// Block position sampled every 60 frames while typ is 0 and not pasca; zero means not yet
	/// sampled.
	/// </summary>
	Vector3i defPos= Vector3i.zero;
	/// <summary>
	/// Turn direction for the short-range check, flipped each time that ray misses.
	/// </summary>
	bool smer;
	float casMimo;
	/// <summary>
	/// Target euler angles of a timed turn; zeroed once rt reaches 1.
	/// </summary>
	Vector3 otocSa;
	Vector3 otocSaStart;
	
	public LayerMask boatLayerMask;
	PetAI pet;
	
	public RagdollControl ragdollControl;
	
	public Animation materialAnimation;
	public GameObject soundSourceParent;
	/// <summary>
	/// Hit in this class writes the backing fields directly, so only assignments through these
	/// properties call Sleep.
	/// </summary>
	static public bool Utok {
		get{ return AztecAI.utok; }
		set { 
			AztecAI.utok = value;
			if (AztecAI.utok)
				FindObjectOfType<GameState> ().Sleep (0f);
		}
	}
	static public bool Utok2 {
		get{ return AztecAI.utok2; }
		set { 
			AztecAI.utok2 = value;
			if (AztecAI.utok2)
				FindObjectOfType<GameState> ().Sleep (0f);
		}
	}
	/// <summary>
	/// Requires an object named "Player" (or "Player1" in multiplayer) with Stats; objStat[0] is
	/// read unguarded. small, taken from the object name, picks 25 or 35 exp on a kill.
	/// </summary>
	void Awake()
	{
		this.pasca = false;
		this.sfxTimer = UnityEngine.Random.Range (7f, 10f);
		this.island = GameManager.GetIslandID ();
		this.player = new GameObject[3];
		this.player [0] = GameObject.Find (GameManager.mpl ? "Player1" : "Player");
		this.player [1] = GameObject.Find ("Player2");
		if(this.player[2]==null)this.player [2] = GameObject.FindGameObjectWithTag ("mojaOpica");
		
		this.dohraca = false;
		this.movementMotor = base.GetComponent<CharacterMotor> ();
		this.swimmingMotor = base.GetComponent<CharacterMotorSwimming> ();
		this.pet = GameObject.FindObjectOfType<PetAI> ();
		this.hintMan = HintManager.instance;
		this.petAi = PetAI.instance;
		this.objStat = new Stats[3];
		this.objStat [0] = this.player [0].GetComponent<Stats> ();
		if(this.player[1]!=null)this.objStat [1] = this.player [1].GetComponent<Stats> ();
		if (this.player [2] != null)
			this.objStat [2] = this.player [2].GetComponent<Stats> ();
		this.aztecGate = AztecGate.instance;
		this.statist = Statistika.instance;
		this.lvl = Level.instance;
		this.inv = Inventory.instance;
		this.small = transform.gameObject.transform.name.Contains ("small");
	}

	private HintManager hintMan;
	private Animation objAnim;
	PetAI petAi;
	private Stats[] objStat;
	/// <summary>
	/// Update and Hit play clips through objAnim, so it must be set before the first frame.
	/// </summary>
	void Start()
	{
		this.objAnim = this.objWithAnim.GetComponent<Animation> ();
	}

	private AztecGate aztecGate;
	private Statistika statist;
	private Level lvl;
	private Inventory inv;
	private bool small;
	public bool isOnBoat;
	/// <summary>
	/// Frames during which the swim branch is skipped after a boat jump; JumpOnBoat sets 30 and
	/// Update counts down one per frame.
	/// </summary>
	int autojumpwater = 0;
	public bool pasca;
	public Vector3 pascaPos;
	/// <summary>
	/// Does nothing during map generation, pause, when not playing, or after death.
	/// </summary>
	void Update()
	{
		if(GameInitializer.generatingMap||GameState.IsPause||!GameState.IsPlaying||this.kaput)return;

		if (autojumpwater > 0)
			autojumpwater--;
		// Every 60 frames a standing mob compares its block with the sampled one. When that `^`
		// check holds and a target is within squared distance 2, it calls Hit(1, 1), which counts
		// as a player hit for alerts and kill credit.
		if ((typ==0)&&!pasca)
		{
			if(Time.frameCount%60==0)
			{
				if(this.defPos==Vector3i.zero)
				{
					this.defPos=Vector3i.V3ToV3i(transform.position);
				}
				else if(this.defPos^Vector3i.V3ToV3i(transform.position))
				{
					if(this.distance < 2f)
						this.Hit(1f, 1);
					this.defPos=Vector3i.V3ToV3i(transform.position);
				}
			}
		}
		else if(this.defPos!=Vector3i.zero)
			this.defPos=Vector3i.zero;
		// p2 uses Player2 in multiplayer. Otherwise it uses the pet, unless petId is 1 or 4; if no
		// pet applies it is MaxValue, so slot 0 wins. A tie picks slot 1 or 2.
		float p1 = Vector3.SqrMagnitude (this.player [0].transform.position - transform.position);
		float p2 = GameManager.mpl ? Vector3.SqrMagnitude (this.player [1].transform.position - transform.position) : ((this.player [2] != null && Inventory.mojaOpica && Inventory.petId != 1 && Inventory.petId != 4)
		                                                                                                                       ? Vector3.SqrMagnitude (this.player [2].transform.position - transform.position) 
		          : float.MaxValue);
		this.distance = Mathf.Min (p1, p2);
		this.pId = p1 < p2 ? 0 : (GameManager.mpl ? 1 : 2);

		// Runs after the distance step, so a new pet is only measured from the next frame.
		if (Inventory.mojaOpica != null)
			this.player [2] = Inventory.mojaOpica;
		else if (this.player [2] != null)
			this.player [2] = null;
		if (typ != 2) {
			// Goes to typ 2 once the island flag is on and ShowHint returns false.
			if (island == 47? utok2 && !hintMan.ShowHint(47):utok&& !hintMan.ShowHint(46))
			{
				if(!pasca)typ = 2;
			}
		}
		if (this.swimmingMotor.IsInWater () && !isOnBoat && autojumpwater <= 0) {
			this.swimmingMotor.inputEmersion = true;
			this.swimmingMotor.enabled = true;
			this.movementMotor.enabled = false;
			// Forward speed is 0.5 × typ: 0, 0.5 or 1.0.
			Vector3 moveVector = new Vector3(0f,0f, 0.5f*typ);

			// Emersion is turned off so the mob sinks toward a target that is lower and within
			// squared distance 100 (or more than 2 lower within 10).
			if(typ!=1&&distance<10f)
			if(player[pId].transform.position.y+2 < transform.position.y)
			{
				this.swimmingMotor.inputEmersion = false;
			}

			if(typ!=1&&distance<100f)
			if(player[pId].transform.position.y < transform.position.y)
			{
				this.swimmingMotor.inputEmersion = false;
			}

			// Above y 19.65, with a solid block ahead and a free one on top, the mob is lifted 1.5
			// units. When a boat is 1 unit ahead at height 20.5, it turns ±3° and the rest of this
			// Update is skipped, clamps and attacks included.
			if(typ>0)
			{
				Vector3i pos=Vector3i.V3ToV3i(transform.position+transform.forward);
				Vector3i pos2=pos+Vector3i.up;
				DataBlock block = Map.instance.GetBlock(pos);
				DataBlock block2 = Map.instance.GetBlock(pos2);
				if(transform.position.y>19.65f && !block.isNoCollider() && block2.isNoCollider())
					transform.position=transform.position+((Vector3)Vector3i.up)+new Vector3(0f,0.5f,0f);
				if (transform.position.y > 19.2f) {
					Ray ray = new Ray (new Vector3 (transform.position.x, 20.5f, transform.position.z), transform.TransformDirection (moveVector.x, 0f, moveVector.z));

					RaycastHit hit;
					if (Physics.Raycast (ray, out hit, 1f, boatLayerMask) && hit.transform.tag == "boat") {
						transform.eulerAngles += new Vector3 (0f, (UnityEngine.Random.Range (0, 2) == 0 ? -1 : 1) * 3, 0f);
						return;
					}
				}
			}
			if (mozesaotocit && casposunu > 0) {
				casposunu -= Time.deltaTime;
				if(rt>=1f)
				transform.eulerAngles +=otocSa;
			} else
				mozesaotocit = true;

			if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim) && !objAnim.IsPlaying(attackAnim))
				objAnim.Play (runAnim);
			// JumpOnBoat is tried only every 15th frame. Otherwise, if the head is below 20.7, a
			// box on layer 29 from the feet up to y 21 is checked. At y 19 it is centred at 20
			// with half-height 1, spanning 19–21. A hit reverses forward motion and forces
			// emersion.
			if (Time.frameCount % 15 != 0 || !JumpOnBoat(this.transform.TransformDirection(moveVector))) {
				Collider myCollider = this.GetComponent<Collider>();
				if (myCollider) {
					float headHeight = (myCollider.bounds.center.y) + ((myCollider.bounds.size.y)/2);
					if (headHeight < 20.7f) {
						if (
							Physics.CheckBox (transform.position + Vector3.up * (21f - transform.position.y) / 2f, new Vector3 (myCollider.bounds.size.x / 2f, (21f - transform.position.y) / 2f, myCollider.bounds.size.z / 2f), transform.rotation, 1 << 29)
							) {
							moveVector *= -1;
							swimmingMotor.inputEmersion = true;
						}
					}
				}
			}
			// check to see if you are about to hit an edge
			if (transform.position.x > Map.size - 2) {
				if (moveVector.z < 0) {
					if (transform.eulerAngles.y > 180f) {
						moveVector.z = -moveVector.z;
						
					}
				}
				if (moveVector.z > 0) {
					if (transform.eulerAngles.y < 180f) {
						
						moveVector.z = -moveVector.z;
						
					}
					
				}
			}
			if (transform.position.x < 2f) {
				if (moveVector.z < 0) {
					if (transform.eulerAngles.y < 180f) {
						
						moveVector.z = -moveVector.z;
						
					}
				}
				if (moveVector.z > 0) {
					if (transform.eulerAngles.y > 180f) {
						moveVector.z = -moveVector.z;
					}
				}
			}
			
			if (transform.position.z > Map.size - 2) {
				if (moveVector.z < 0) {
					if ((transform.eulerAngles.y > 90f) && (moveVector.z < 0)) {
						if (transform.eulerAngles.y < 270f) {
							moveVector.z = -moveVector.z;
							
						}
					}
				}
				
				if ((moveVector.z > 0) && (transform.eulerAngles.y < 90f)
				    || (moveVector.z > 0) && (transform.eulerAngles.y > 270f)) {
					moveVector.z = -moveVector.z;
					
				}
			}
			if (transform.position.z < 2f) {
				if (((moveVector.z < 0) && (transform.eulerAngles.y > 270f))
				    || (moveVector.z < 0) && (transform.eulerAngles.y < 90f)) {
					moveVector.z = -moveVector.z;
					
				}
				
				if (moveVector.z > 0) {
					if ((transform.eulerAngles.y < 270f) && (moveVector.z > 0)) {
						if (transform.eulerAngles.y > 90f) {
							moveVector.z = -moveVector.z;
							
						}
					}
				}
			}
			this.swimmingMotor.inputMoveDirection = transform.TransformDirection(moveVector);
			
			
			
			
		} else {
			this.swimmingMotor.enabled = false;
			this.movementMotor.enabled = true;
			Vector3 moveVector = new Vector3(0f,0f, 0.4f*typ);
			if (mozesaotocit && casposunu > 0) {
				casposunu -= Time.deltaTime;
				if(rt>=1f)
					transform.eulerAngles +=otocSa;
			} else
				mozesaotocit = true;
			movementMotor.inputMoveDirection = transform.TransformDirection(moveVector);

			// Every 15th frame, a small box on layer 29 just ahead at chest height that is
			// blocked, with the box 1.5 higher free, means a one-block step. Below y 20.5 the jump
			// is held 1.5 s, otherwise 1 s.
			if (typ > 0 && jump <= 0f && Time.frameCount % 15 == 0) {
				Transform chr = this.movementMotor.character.transform;
				Vector3 forw = chr.position + transform.localRotation * Vector3.forward * (0.1f + chr.GetComponent<Collider>().bounds.size.z / 2f) + chr.up*0.5f;
				if (Physics.CheckBox(forw, new Vector3(0.25f, 0.25f, 0.1f), transform.localRotation, 1 << 29, QueryTriggerInteraction.Ignore)
					&& !Physics.CheckBox (forw+chr.up*1.5f, new Vector3 (0.25f, 0.25f, 0.1f), transform.localRotation, 1 << 29, QueryTriggerInteraction.Ignore)) {
					if(transform.position.y<20.5f)
						jump = 1.5f;
					else
						jump = 1f;

					if (!isOnBoat)
						movementMotor.holdingInputJump = true;
					movementMotor.inputJump = true;
				}

			}
		}
		// rt rises by deltaTime, so a turn set up by the medium-range check lerps over one second.
		// otocSa is then zeroed.
		if (rt < 1f) {
			transform.eulerAngles = Vector3.Lerp (otocSaStart, otocSa, rt);
			rt += Time.deltaTime;
			if(rt>=1f)
				otocSa=Vector3.zero;
		}
		// Keeps x and z inside [2, Map.size−2], matching the edge checks above.
		if (transform.position.x > Map.size - 2) {
			transform.position=new Vector3(Map.size - 2,transform.position.y,transform.position.z);
		}
		if (transform.position.x < 2f) {
			transform.position=new Vector3(2f,this.transform.position.y,transform.position.z);
		}
		if (transform.position.z > Map.size - 2) {
			transform.position=new Vector3(this.transform.position.x,transform.position.y,Map.size - 2);
		}
		if (transform.position.z < 2f) {
			transform.position=new Vector3(this.transform.position.x,transform.position.y,2f);
		}
		// The checks are spread over frameCount % 6: 0 is long range, 1 is short range, and 2–5 is
		// medium range, but only when no turn is in progress.
		if (typ > 0) {
			Vector3 forw = transform.TransformDirection(Vector3.forward);

			Vector3 beforw = transform.TransformDirection(Vector3.down);
			#region LongRange
			if(Time.frameCount%6==0)
			{
				Ray ray = new Ray(transform.position + Vector3.up * 0.3f ,forw);
				bool sloveso;
				// When sloveso is reported and the mob is not typ 2, it stops (typ 0); otherwise
				// it jumps.
				if (MapRayIntersection.RaycastPig(Map.instance, ray, 1f,out sloveso))
				{
					if(sloveso && typ!=2)
					{
						typ = 0;
					}
					else
					{
						movementMotor.inputJump = true;
						jump = 1f;
					}
				}
				else if (jump > 0f)
				{
					jump = 0f;
					movementMotor.inputJump = false;
				}
			}
			#endregion
			#region ShortRange
			else if(Time.frameCount%6==1)
			{
				Ray ray = new Ray(transform.position + Vector3.up * 0.5f ,forw + beforw);
				// While this ray hits, casMimo grows by 6·deltaTime per check. At 60 fps that is
				// 0.1 every 6 frames, about 1 per second, so the fixed ±3° steering gives way to
				// random angles after about 4 s.
				if(MapRayIntersection.RaycastNaChodnikAztec(Map.instance, ray, 2f))
				{
					casMimo +=Time.deltaTime*6f;
					if(casMimo < 4f)
					{
						if(smer)
						{
							angle = -3f;
						}
						else
						{
							angle = 3f;
						}
					}
					else
					{
						angle = Random.Range(-2f, 2f);
					}
				}
				else
				{
					// A miss resets casMimo and flips smer, so the next hit steers the other way.
					casMimo = 0f;
					angle = Random.Range(-2f, 2f);
					smer = !smer;
				}
			}
			#endregion
			#region MediumRange
			else if(rt>=1f)
			{
				Ray ray = new Ray(transform.position + Vector3.up * 1.3f ,forw);
				// Starts a 180° turn, left or right at random. Clearing mozesaotocit stops a
				// second turn from starting.
				if(MapRayIntersection.RaycastOrg(Map.instance, ray, 1f) && mozesaotocit)
				{
					mozesaotocit = false;
					otocSaStart = transform.localEulerAngles;
					this.otocSa = otocSaStart + new Vector3(0f,(UnityEngine.Random.Range (0, 2) == 0 ? -1 : 1) * 180,0f);
					rt= 0f;
				}
			}
			#endregion
			// Rotating by angle every frame at 60 fps with angle 3 turns 180° per second, in
			// bursts of 0.5–1.5 s.
			if(this.typ==1)
			{
				//pravidelne navracanie a xplus zaciatok casovaca pre dalsie
				//prichadzajuce nahodne hodnoty pre uhol otacania
				if (this.time <= 0) {
					this.time = Random.Range(0.5f, 1.5f);
				}
				else {
					this.time -= Time.deltaTime;
					if(mozesaotocit)
					this.transform.Rotate(Vector3.up, this.angle);
				}
			}
			if (!objAnim.IsPlaying(runAnim) && !objAnim.IsPlaying(hitAnim)&& !objAnim.IsPlaying(attackAnim))
				objAnim.Play(runAnim);
						} else if (typ == 0 && pasca) {
			
			// Every 30 frames the pasca mob takes Hit(1, −1). That call resets pascaPos, so it is
			// saved and restored around it. Moving more than √1.5 ≈ 1.22 units from it ends pasca
			// and gives typ 2.
			if (Time.frameCount % 30 == 0) {
				Vector3 trapPos = pascaPos;
				Hit (1f, -1);
				pascaPos = trapPos;
				if (Vector3.SqrMagnitude (transform.position - pascaPos) > 1.5f) {
					pasca = false;
					typ = 2;
				}
			}
				}
		// A pet target gets damage/10 in integer division, so damage 25 gives 2. Other targets
		// lose the full damage through Stats.HPMinus.
		if (this.dohraca && !this.objAnim.IsPlaying(attackAnim)) {
			Sound.Play (Sound.clip [sfxAttack [UnityEngine.Random.Range (0,2)]], soundSourceParent);
			this.objAnim.Play (attackAnim);
			if (player [pId] && pId == 2 && player [pId].transform.tag != "Player") {
				petAi.Hit (Inventory.petId, player [pId], (float)(damage / 10), transform.position, 0);
				pet.Attack (base.gameObject, true);
			} else if (player [pId]) {
				if (Inventory.petUpgrade == 1)
					pet.Attack (this.gameObject, false);
				objStat [pId].HPMinus ((float)damage, transform.position);
			}
		}
		if (jump > 0f)
		{
			jump -= Time.deltaTime;
			if(jump<=0f && movementMotor.inputJump)movementMotor.inputJump =false;
		}
		// Ambient sound timer. It is slowed by 1.01 − InverseLerp(1, 400, p1): factor 1.01 next to
		// player 0, and 0.01 at squared distance 400 (20 units) or more, so the 7–10 s wait lasts
		// about 100 times longer.
		if ((island==47? AztecAI.utok2 : AztecAI.utok) ? this.sfxAngry.Length > 0 : this.sfx.Length > 0)
		{
			if(this.sfxTimer > 0f)
			{
				this.sfxTimer -= Time.deltaTime*(1.01f-Mathf.InverseLerp(1,400,p1));
			}
			else
			{
				this.sfxTimer = UnityEngine.Random.Range(7f, 10f);
					Sound.Play(Sound.clip[(island == 47? AztecAI.utok2 : AztecAI.utok) ? this.sfxAngry[UnityEngine.Random.Range(0, this.sfxAngry.Length)] : this.sfx[UnityEngine.Random.Range(0, this.sfx.Length)]], soundSourceParent,15f);
			}
		}
	}
	public void UpdateBoat(params object[] parameters){}
	/// <summary>
	/// isOnBoat disables the swim branch, the held jump, and on death detaches the mob from the
	/// boat root.
	/// </summary>
	public void SetBoat()
	{
		this.isOnBoat = true;
	}
	public void UnsetBoat()
	{
		this.isOnBoat = false;
	}
	public Transform myTransform{get { return this.transform; }}
	public GameObject myGameobject{get { return this.gameObject; }}	
	public bool CaneGoOnBoat{get { return true; }}
	/// <summary>
	/// dobmoby bude hrac alebo MP, ale na tomto ostrove je aztec
	/// </summary>
	public bool IsPlayer{get { return false; }}
	public bool IsPet{get { return false; }}
	public bool AIDriveMode
	{
		get
		{
			return false;
		}
	}
	/// <summary>
	/// Turn progress from 0 to 1; 1 or more means no timed turn is running.
	/// </summary>
	float rt = 1f;
	/// <summary>
	/// player 0 raises no alert; any other value sets the island flag, closes the gate and gives
	/// typ 2 once HP is at or below zero or the hint check fails. −1 enters pasca. kaput makes the
	/// death block run once, and only player &gt; 0 gives kill stats and exp.
	/// </summary>
	public void Hit(float damage, int player)
	{
		this.HP -= damage;

		movementMotor.inputJump = true;
		if(player!=0)
		{
			if (this.island == 47)
			{
				if(this.HP <= 0f || !hintMan.ShowHint(47))
				{
					AztecAI.utok2 = true;
					this.aztecGate.ZatvorBranu();
					this.typ = 2;
				}
			}
			else if(this.HP <= 0f || !hintMan.ShowHint(46))
			{
				AztecAI.utok = true;
				this.aztecGate.ZatvorBranu();
				this.typ = 2;
			}
		}
		this.objAnim.Play(hitAnim);
		if (player == -1) {
			pasca = true;
			this.typ= 0;
			pascaPos = transform.position;
			GetComponent<Rigidbody> ().mass = 100000;
		}
		if (this.HP <= 0f && !kaput)
		{
			if(player>0)
			{
				this.statist.OnKill("villager");
				this.lvl.AddExp((small)?25f:35f);
			}
			if(sfxDie!=-1)
			{
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			}

			this.kaput = true;

			if(isOnBoat)
			{
				BoatColliderManager.instance.OnDestroyItem(this.gameObject, transform.root.gameObject);
				transform.SetParent(null);
			}
			if (materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
			this.ragdollControl.TurnOn();
			StartCoroutine(ReSpawn());
		}
		else 
		{
			if(sfxHit.Length > 0 && player>0)
			{
				Sound.Play (Sound.clip [this.sfxHit[UnityEngine.Random.Range(0, this.sfxHit.Length)]], soundSourceParent);
			}
			// Clears the jump input set at the start of Hit after 0.15 s.
			StartCoroutine(EndOfHit(0.15f));
			if (materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
		}
	}
	/// <summary>
	/// Same flow as Hit, except the ragdoll gets a push. With radius &gt; 0 it is an explosive
	/// force from enemy. Otherwise the push is horizontal away from enemy plus 1 up. Mob (3,_,4)
	/// from enemy (0,_,0) gives (0.6, 1, 0.8) × force; the same x and z give a straight-up push.
	/// </summary>
	public void Hit(float damage,Vector3 enemy, int player, float force, float radius)
	{
		this.HP -= damage;

		movementMotor.inputJump = true;
		if(player!=0)
		{
			if (this.island == 47)
			{
				if(this.HP <= 0f || !hintMan.ShowHint(47))
				{
					AztecAI.utok2 = true;
					this.aztecGate.ZatvorBranu();
					this.typ = 2;
				}
			}
			else if(this.HP <= 0f || !hintMan.ShowHint(46))
			{
				AztecAI.utok = true;
				this.aztecGate.ZatvorBranu();
				this.typ = 2;
			}
		}
		this.objAnim.Play(hitAnim);
		if (player == -1) {
			pasca = true;
			this.typ= 0;
			pascaPos = transform.position;
			GetComponent<Rigidbody> ().mass = 100000;
		}
		if (this.HP <= 0f && !kaput)
		{
			if(player>0)
			{
				this.statist.OnKill("villager");
				this.lvl.AddExp((small)?25f:35f);
			}
			if(sfxDie!=-1)
			{
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			}
			this.kaput = true;
			if(isOnBoat)
			{
				BoatColliderManager.instance.OnDestroyItem(this.gameObject, transform.root.gameObject);
				transform.SetParent(null);
			}
			if (materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
			if(radius>0)
			{
				this.ragdollControl.TurnOnWithExplosiveForce(force,enemy, radius);
				StartCoroutine(ReSpawn());
				
			}
			else
			{
				
				Vector2 moveTo = new Vector2(transform.position.x-enemy.x,transform.position.z-enemy.z).normalized;
				Vector3 sileVelocity = new Vector3(moveTo.x,1f,moveTo.y);
				this.ragdollControl.TurnOnWithForce(sileVelocity*force);
				StartCoroutine(ReSpawn());
			}
		}
		else 
		{
			if(sfxHit.Length > 0 && player>0)
			{
				Sound.Play(Sound.clip[sfxHit[UnityEngine.Random.Range(0, sfxHit.Length)]], soundSourceParent);
			}
			StartCoroutine(EndOfHit(0.15f));
			if (materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
		}
	}
		
	/// <summary>
	/// Sets HP to 0 without an alert, gate, kill stats, exp or hit sound. After death it does
	/// nothing but replay the hit clip and the jump input.
	/// </summary>
	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		this.HP = 0;
	
		movementMotor.inputJump = true;
		this.objAnim.Play(hitAnim);
		if (!kaput)
		{
			if (sfxDie != -1)
			{
				Sound.Play(Sound.clip[sfxDie], soundSourceParent);
			}
			this.kaput = true;
			if(isOnBoat)
			{
				BoatColliderManager.instance.OnDestroyItem(this.gameObject, transform.root.gameObject);
				transform.SetParent(null);
			}
			if (materialAnimation)
				materialAnimation.Play("HitMobMaterialAnimationBody");
			if(radius>0)
			{
				this.ragdollControl.TurnOnWithExplosiveForce(force,enemy, radius);
				StartCoroutine(ReSpawn());
				
			}
			else
			{
				
				Vector2 moveTo = new Vector2(transform.position.x-enemy.x,transform.position.z-enemy.z).normalized;
				Vector3 sileVelocity = new Vector3(moveTo.x,1f,moveTo.y);
				this.ragdollControl.TurnOnWithForce(sileVelocity*force);
				StartCoroutine(ReSpawn());
			}
			
		}
	}

	/// <summary>
	/// Looks 1 unit along the horizontal move direction at height 20.5 for a layer 29 hit. On
	/// success the jump flags are set and autojumpwater keeps the swim branch off for 30 frames.
	/// </summary>
	bool JumpOnBoat(Vector3 moveDirection)
	{
		if (transform.position.y > 19.2f) {
			Ray ray = new Ray (new Vector3 (transform.position.x, 20.5f, transform.position.z),new Vector3(moveDirection.x,0f,moveDirection.z).normalized);
			
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 1f, CharacterInputController.instance.boatLayerMask) && hit.transform.gameObject.layer == 29) {
				autojumpwater = 30;
				movementMotor.jumpFromWater = true;
				jump = 1.5f;
				movementMotor.inputJump =true;
				movementMotor.holdingInputJump = true;
				return true;
			}
		}
		return false;
	}
	IEnumerator EndOfHit(float time)
	{
		yield return new WaitForSeconds (time);
		movementMotor.inputJump = false;
	}
	/// <summary>
	/// In survival mode, a drop happens half the time. The item is placed at the block floor plus
	/// 0.25, 0.5 or 0.75 on x and z. It carries 25–75% of its hp if ibaBuranie, else a count of
	/// 1–4. The object is destroyed only after CaneDestroy returns true, checked once per frame.
	/// </summary>
	IEnumerator ReSpawn()
	{
		if(GameManager.survival && Random.Range(0, 2) == 0) 
		{
			GameObject blockItem;
			if(item.Length > 0)
			{
				int sId = Random.Range (0,item.Length);
				blockItem = Instantiate(_smallCube, (Vector3)Vector3i.Floor (this.transform.position)+new Vector3(0.25f*(Random.Range(1,4)),0.25f,0.25f*(Random.Range(1,4))), new Quaternion(0, 0, 0, 0)) as GameObject;
				SmallCubeCollision kocka = blockItem.GetComponent<SmallCubeCollision>();
				kocka.block = item[sId];
				if(item[sId].ibaBuranie)
				{
					kocka.hp = item[sId].hp * Random.Range (0.25f, 0.75f);
				}
				else
				{
					kocka.count = Random.Range(1,5);
				}
				if (!GameManager.mpl && Inventory.opica&& Inventory.petId != 1&& Inventory.petUpgrade==0) 
				{
					this.inv.PetZaBananom(Inventory.petId, blockItem);
				}
			}
		}
		do {
			yield return 0;
		}
		while(!this.ragdollControl.CaneDestroy());

			if (materialAnimation)
			{
				materialAnimation.Play("DisapearMobMaterialAnimationBody");
				Destroy(this.gameObject, materialAnimation.GetClip ("DisapearMobMaterialAnimationBody").length);
			}
			else
			{
				Destroy(this.gameObject);
			}
	}
	public bool Kaput
	{
		get
		{
			return this.kaput;
		}
		set
		{
			this.kaput = value;
		}
	}
	/// <summary>
	/// Setting this alone leaves typ and pascaPos unchanged; Hit with player −1 sets all three.
	/// </summary>
	public bool Pasca
	{
		get
		{
			return this.pasca;
		}
		set
		{
			this.pasca = value;
		}
	}
}
