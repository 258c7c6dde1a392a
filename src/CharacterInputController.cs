/*
 * Reads movement keys each frame, builds a move direction and feeds it to the walking motor or the
 * swimming motor, depending on whether the swimming motor reports water; while flying it
 * translates the transform directly. It also handles the flight toggle outside plain survival,
 * automatic step-up and water-exit jumps, and ladder detection from nearby blocks and facing
 * angle. It keeps the position inside map and height bounds and switches underwater sound pitch.
 * The most recently woken instance is kept in the static field.
 */
using UnityEngine;

public class CharacterInputController : MonoBehaviour
{
    public GameObject ccameragp;
    public GameObject _ladderIco;
    private GameObject ladderIco;
    public Animation fly;

    public Vector3 direction;
    public bool flying;
    public bool ladder;
    public bool isMoving;
    public float movingSqrMagnitude;

    private CharacterMotor movementMotor;
    private CharacterMotorSwimming swimmingMotor;
    private Inventory inventory;
    private HintManager hintManager;

    private bool first;
    /// <summary>
    /// Starts far in the past so the 0.2 second jump window in Update stays closed until Jump
    /// records a real time.
    /// </summary>
    private float jumpPressedTime = -100;
    /// <summary>
    /// Per-axis input speed, recomputed each frame from flying and pavuk.
    /// </summary>
    private float vel = 0.75f;
    private float ladderSpeed = 1.5f;

    private bool mozem;

    /// <summary>
    /// Multiplies walking speed; values below 1 also show the pavucina overlay until SpiderTex
    /// resets it to 1.
    /// </summary>
    internal float pavuk;
    private float casPavuk;
    public GUITexture pavucina;
    public bool playerGP;
    private Transform telo;

    public static CharacterInputController instance;

    private Statistika statistika;
    private CamAnimation camAnimation;
    public GameObject splash;
    public ParticleEmitter splash2;
    private bool autojump;
    private float autojumpwater;
    private GameObject underwatersound;
    private Map map;
    private Stats stats;
    private CameraController camera_controller;
    private bool survival;
    /// <summary>
    /// Records whether the underwater sound settings are applied, so NastavZvukyVoVode is called
    /// only on a change.
    /// </summary>
    private bool pod_vodou;
    public LayerMask boatLayerMask;
    private AudioSource[] sounds;

    private GameObject cloud_sphere;

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        pavuk = 1;
        mozem = true;
        isMoving = flying = ladder = false;

        movementMotor = GetComponent<CharacterMotor>();
        swimmingMotor = GetComponent<CharacterMotorSwimming>();
        map = Map.instance;
        inventory = GetComponent<Inventory>();
        hintManager = FindObjectOfType<HintManager>();
        camera_controller = this.GetComponent<CameraController>();
        stats = GetComponent<Stats>();
        statistika = FindObjectOfType<Statistika>();
        // playerGP is true only for objects named Player or Player1, and together with
        // GameManager.mpl it picks the ladder icon layer.
        playerGP = transform.name == "Player" || transform.name == "Player1";
        telo = transform.Find("telo");
        camAnimation = GetComponentInChildren<CamAnimation>();
        ladderIco = (GameObject)Instantiate(_ladderIco);
        ladderIco.layer = GameManager.mpl ? playerGP ? 9 : 8 : 0;
        ladderIco.SetActive(false);
        pod_vodou = false;
        cloud_sphere = GameObject.Find("fxCloudSphere");
        // Each Awake overwrites the static reference, so the last controller woken is the one
        // exposed.
        instance = this;
    }

	private float height;

	private Vector3 heightVector;

    private bool inputControl;
    private bool isClipped;

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        if (GameInitializer.generatingMap || inventory.crafting || inventory.dead || GameState.sleep) //blokuj vstup
        {
            // Motor inputs are cleared only on the frame input becomes blocked, so the motors do
            // not keep an old direction while the flag stays false.
            if (inputControl)
            {
                inputControl = false;
                this.direction = Vector3.zero;
                this.isMoving = false;
                movementMotor.inputMoveDirection = Vector3.zero;
                movementMotor.inputMove = Vector3.zero;
                movementMotor.inputJump = false;
                swimmingMotor.inputMoveDirection = Vector3.zero;
                swimmingMotor.inputEmersion = true;
            }
        }
        else if (!inputControl)
        {
            inputControl = true;                //odblokuj vstup
        }

        survival = GameManager.survival;   
        
        // After flight is switched off, first lifts the character 2 units on every frame the
        // walking motor reports ground, until a frame without ground clears it.
        if (movementMotor.IsGrounded() && first)
        {
            transform.Translate(0, 2, 0);
        }
        else first = false;

        // Time with the overlay visible builds up in casPavuk; after 15 seconds the overlay fades
        // out over 2 seconds, and its completion callback SpiderTex restores full speed.
        if (casPavuk > 15.0f)
        {
            casPavuk = 0;
            iTween.ColorTo(pavucina.gameObject, iTween.Hash("color", new Color(0.5f, 0.5f, 0.5f, 0.0f), "time", 2.0f, "oncomplete", "SpiderTex", "oncompletetarget", this.gameObject));
        }
        else if (pavuk < 1.0f && !GameState.IsPause)
        {
            if (!pavucina.gameObject.activeSelf)
            {
                pavucina.gameObject.SetActive(true);
                iTween.ColorTo(pavucina.gameObject, new Color(0.5f, 0.5f, 0.5f, 0.4f), 0.2f);
            }
            casPavuk += Time.deltaTime;
        }

        if (inputControl && !GameState.IsPause && GameState.IsPlaying)
        {
            // Flight can be toggled only outside survival or with cheats on; the capsule collider
            // is off while flying, and entering flight removes the player from a boat found on the
            // root object.
            if (!GameManager.survival || CheatsButton.cheatsActive)
            {
                if (Options1.instance.DropFly_KeyDown())
                {
                    Sound.Play(Sound.clip[30]);
                    if (!flying)
                    {
                        flying = true;
                        fly.Stop();
                        fly.GetComponent<UpdateText>().UpdateName(GetName.GetText("flyOn"));
                        fly.Play();
                    }
                    else
                    {
                        flying = false;
                        first = true;
                        fly.Stop();
                        fly.GetComponent<UpdateText>().UpdateName(GetName.GetText("flyOff"));
                        fly.Play();
                    }
                    CapsuleCollider collider = GetComponent<CapsuleCollider>();
                    collider.enabled = !flying;
                    if (flying) //kvoli sadzaniu lode
                    {
                        BaseBoat boat = transform.root.GetComponent<BaseBoat>();
                        if (boat)
                        {
                            boat.UnboatPlayer(GetComponent<IBotable>());
                        }
                    }
                }
            }
        }

        // Example: pavuk 0.5 gives a walking speed of 0.375 per axis, while flying always uses 3
        // before clamping.
        if (flying)
            vel = 3;
        else
            vel = 0.75f * pavuk;
        float x = 0, z = 0, y = 0;

        if (inputControl)
        {
            //doprava,dolava
            if (Options1.instance.MoveLeft_Key())
            {
                // Left wins over right, and forward over backward, when both keys of a pair are
                // held.
                x = -vel;
            }
            else if (Options1.instance.MoveRight_Key())
            {
                x = vel;
            }

            //dopredu, dozadu
            if (Options1.instance.MoveUP_Key())
            {
                z = vel;
            }
            else if (Options1.instance.MoveDown_Key())
            {
                z = -vel;
            }

            //hore, dole v kreativke
            if (flying)
            {
                if (Options1.instance.JumpFlyUp_Key())
                {
                    y = vel / 2;
                }
                else if (Options1.instance.JumpFlyDonw_Key())
                {
                    y = -vel / 2;
                }

            }

            if (ladder)
            {
                // A ladder step is queued only while the motor's inputMove is zero, so a pending
                // step is not overwritten.
                if (Options1.instance.JumpFlyUp_Key() && movementMotor.inputMove.sqrMagnitude == 0)
                {
                    movementMotor.inputMove = Vector3.up * ladderSpeed;
                    camAnimation.ladder = true;
                }
                else if (Options1.instance.JumpFlyDonw_Key() && movementMotor.inputMove.sqrMagnitude == 0)
                {
                    movementMotor.inputMove = Vector3.down * ladderSpeed;
                    camAnimation.ladder = true;
                }
            }
        }

        direction = new Vector3(x, y, z);
        // Clamping limits the combined vector: walking diagonally, (0.75, 0, 0.75) becomes about
        // (0.71, 0, 0.71), and flying (3, 0, 3) ends the same, so flight speed comes from the
        // per-axis scaling that follows.
        direction = Vector3.ClampMagnitude(direction, 1);

        if (flying)
        {
            //uprav rychlost v jednotlivych oscich podla nastaveni rychlosti scrollbarov pre flying
            direction = new Vector3(direction.x*Options1.instance.creativeFlySpeedVec.x, direction.y *Options1.instance.creativeFlySpeedVec.y, direction.z * Options1.instance.creativeFlySpeedVec.z);
        }

        movingSqrMagnitude = direction.sqrMagnitude;
        isMoving = direction != Vector3.zero;

        if (!GameState.IsPause && GameState.IsPlaying)
        {
            if ((direction.x != 0 || direction.z != 0) && !camAnimation.shooting)
            {
                // The body turns toward the move direction by at most 10 degrees a frame; z is
                // made non-negative and x mirrored when moving back, so it never faces more than
                // 90 degrees from forward. Without horizontal input it turns back at 7.5 degrees a
                // frame.
                telo.localRotation = Quaternion.RotateTowards(telo.localRotation, Quaternion.LookRotation(new Vector3(direction.z > 0 ? direction.x : -direction.x, 0, Mathf.Abs(direction.z))), 10);
            }
            else
            {
                telo.localRotation = Quaternion.RotateTowards(telo.localRotation, Quaternion.identity, 7.5f);
            }

            if (Options1.instance.autojump && movementMotor.enabled && Mathf.Abs(direction.z) > 0.1f)
            {
                // The probe point is half a unit up and one unit forward or back, following the
                // sign of the z input.
                Vector3 checkPos = transform.position + new Vector3(0, 0.5f, 0) + (direction.z > 0 ? transform.forward : -transform.forward);
                Vector3i blockPos = Vector3i.V3ToV3i(checkPos);
                DataBlock block = map.GetBlock(blockPos);
                // Something counts as an obstacle if a physics box on layer 29 is hit there, or if
                // the block is a colliding solid, wood or leaf block other than a fence, iron mesh
                // or door.
                if (Physics.CheckBox(checkPos, Vector3.zero * 0.5f, transform.rotation, 1 << 29, QueryTriggerInteraction.Ignore)
                    || (!block.isNoCollider() && !(block.block is FenceBlock) && !(block.block is IronMeshBlock) && !block.IsDoor() && (block.IsSolid() || block.IsWood() || block.IsLeaf()))
                   )
                {
                    // A jump happens only for a one-block step: the blocks one and two above the
                    // obstacle and the block 2.5 above the player must all be free of colliders.
                    block = map.GetBlock(blockPos + Vector3i.up);
                    if (block.isNoCollider())
                    {
                        block = map.GetBlock(blockPos + Vector3i.up + Vector3i.up); //prekazka v pase
                        if (block.isNoCollider())
                        {
                            block = map.GetBlock(Vector3i.V3ToV3i(transform.position + new Vector3(0, 2.5f, 0)));
                            autojump = block.isNoCollider();
                        }
                        else
                        {
                            autojump = false; //prekazka je stale vysoko
                        }
                    }
                    else
                    {
                        autojump = false; //ak je prekazka vysoko
                    }
                }
                else
                {
                    autojump = false; //ak nie je prekazka
                }
                if (autojump)
                {
                    Jump();
                }
            }
            else if (autojump)
            {
                autojump = false;
            }
        }

        // At or above 19.1 the stats flag voVode is cleared, whatever the water state.
        if (transform.position.y >= 19.1f)
        {
            stats.voVode = false;
        }

        // Without ccameragp, a default block and a wave height of 20.8 are used and both sound
        // branches are skipped.
        DataBlock blockk = ccameragp ? map.GetBlock(Vector3i.V3ToV3i(ccameragp.transform.position)) : default(DataBlock);
        float vyska = ccameragp ? Ceto.Ocean.Instance.QueryWaves(ccameragp.transform.position.x, ccameragp.transform.position.z) : 20.8f;
        // Underwater sound turns off when the camera is above the waves and outside fluid. It
        // turns on when, in a camera mode above zero, the camera is below the waves and inside
        // fluid.
        if (ccameragp && ccameragp.transform.position.y > vyska && !blockk.IsFluid() && !blockk.water)
        {
            if (pod_vodou)
                NastavZvukyVoVode(false);
        }
        else if (camera_controller.mode > 0 && ccameragp && ccameragp.transform.position.y < vyska && (blockk.IsFluid() || blockk.water))
        {
			if (!pod_vodou) 
			{
				NastavZvukyVoVode (true);
			}
            if (transform.Find("Rain"))
            {
                transform.Find("Rain").SendMessage("RainingInWater", false, SendMessageOptions.DontRequireReceiver);
            }
        }
        #region voda
        // While the water-exit timer runs, autojump stays true; it becomes false on the frame the
        // timer runs out.
        if (autojumpwater > 0)
            autojump = (autojumpwater -= Time.deltaTime) > 0;

        if (swimmingMotor.IsInWater() && autojumpwater <= 0)
        {
            // Exit checks run only on every third frame, and only with more than half speed on a
            // horizontal axis.
            if (Time.frameCount % 3 == 0 && (Mathf.Abs(direction.x) > 0.5f || Mathf.Abs(direction.z) > 0.5f))
            {
                if (transform.position.y > 19.55f)
                {
                    Vector3i checkPos = Vector3i.V3ToV3i(transform.position + new Vector3(0, 0.55f, 0) + transform.TransformDirection(direction.x, 0, direction.z));
                    Vector3i checkPosTop = Vector3i.V3ToV3i(transform.position + new Vector3(0, 0.55f, 0) + transform.TransformDirection(direction.x, 0, direction.z)) + Vector3i.up;
                    DataBlock block = map.GetBlock(checkPos);
                    DataBlock blockup = map.GetBlock(checkPosTop); //kvoli problemom pri vylezani

                    // A colliding block ahead at chest level with free space above it starts a
                    // 0.33 second exit jump; the return skips the rest of this frame, including
                    // the ladder check and the cloud sphere.
                    if (!block.isNoCollider() && blockup.isNoCollider())
                    {
                        autojumpwater = 0.33f;
                        movementMotor.jumpFromWater = true;
                        Jump();
                        return;
                    }
                }

                if (transform.position.y > 19.2f)
                {
                    // A one-unit ray at height 20.5 along the move direction looks for a
                    // boat-tagged object and, if one is hit, starts a one second exit jump.
                    Ray rayParalelo = new Ray(new Vector3(transform.position.x, 20.5f, transform.position.z), transform.TransformDirection(direction.x, 0, direction.z));
                    RaycastHit hit;
                    if (Physics.Raycast(rayParalelo, out hit, 1, boatLayerMask))
                    {
                        if (hit.transform.tag == "boat")
                        {
                            autojumpwater = 1f;
                            movementMotor.jumpFromWater = true;
                            Jump();
                            return;
                        }
                    }
                }
            }

            if (GameManager.survival)
            {
                statistika.OnWaterIn(true);
            }

            if (transform.position.y < 19.1f)
            {
                stats.voVode = true;
                // Deep in water, the walking motor's startposition and endposition are reset to 0.
                movementMotor.startposition = 0;
                movementMotor.endposition = 0;
                if (ccameragp && ccameragp.transform.position.y < vyska)
                {
                    if ((blockk.IsFluid() || blockk.water) && !pod_vodou)
                        NastavZvukyVoVode(true);
                }
                else if (pod_vodou)
                {
                    NastavZvukyVoVode(false);
                }
            }
            
            // In water the swimming motor is used unless flying, and the walking motor is switched
            // off further down.
            if (!flying)
            {
                swimmingMotor.enabled = true;
                Builder.instance.PoPauzeVystrel();
            }
            else
                swimmingMotor.enabled = false;

            if (movementMotor.enabled && movementMotor.padamDoVody)
            {
                if (transform.position.y > 19.5f)
                {
                    var splash_instance = Instantiate(splash, transform.position + Vector3.up, Quaternion.identity) as GameObject;
                    splash_instance.transform.parent = null;
                }
            }

            if (!isMoving)
            {
                // The idle surface splash emits only while swimming below 19.5 and less than 2.1
                // under the wave height plus 0.1; the emitter is moved to that height. Example:
                // waves at 20.0 give a height of 20.1, so emission needs y above 18.0.
                if (swimmingMotor.enabled && transform.position.y < 19.5f)
                {
                    height = Ceto.Ocean.Instance.QueryWaves(transform.position.x, transform.position.z, out isClipped) + 0.1f;
                    if (transform.position.y > height - 2.1f)
                    {
                        splash2.gameObject.transform.position = new Vector3(splash2.gameObject.transform.position.x, height, splash2.gameObject.transform.position.z);
                        splash2.emit = true;
                    }
                    else
                        splash2.emit = false;
                }
                else
                    splash2.emit = false;
            }
            else
                splash2.emit = false;

            movementMotor.enabled = false;

            if (inputControl)
                swimmingMotor.inputEmersion = (!Options1.instance.JumpFlyDonw_Key() && !Options1.instance.JumpFlyUp_Key());
            
            // Positions are kept at y 1 or above and at least 2 units from each map edge on x and
            // z; out of water, y is also capped at 85. With Map.size 128, an x above 126 is set to
            // 126.
            if (transform.position.y < 1)
            {
                transform.position = new Vector3(transform.position.x, 1, transform.position.z);
            }

            if (transform.position.x > Map.size - 2)
            {
                transform.position = new Vector3(Map.size - 2, transform.position.y, transform.position.z);
            }

            if (transform.position.x < 2)
            {
                transform.position = new Vector3(2, transform.position.y, transform.position.z);
            }

            if (transform.position.z > Map.size - 2)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, Map.size - 2);
            }

            if (transform.position.z < 2)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, 2);
            }
        
			if (flying) {
				if (!GameState.PAUSE) {
					// Flight moves the transform by the direction in local space once per frame,
					// without a frame-time factor.
					transform.Translate (direction);
				}
			} else
				swimmingMotor.inputMoveDirection = transform.TransformDirection(direction);

        }
        else
        {
            if (splash2.emit)
                splash2.emit = false;

            if (survival) statistika.OnWaterIn(false);

            swimmingMotor.enabled = false;

            if (movementMotor.skokDoVody)
            {
                // The jump-into-water splash is spawned once, then the motor flag is cleared.
                var splash_instance = Instantiate(splash, transform.position + Vector3.up, Quaternion.identity) as GameObject;
                splash_instance.transform.parent = null; 
                movementMotor.skokDoVody = false;
            }

            if (!flying)
            {
                movementMotor.enabled = true;
            }

            if (transform.position.y < 1)
            {
                transform.position = new Vector3(transform.position.x, 1, transform.position.z);
            }

            if (transform.position.y > 85)
            {
                transform.position = new Vector3(transform.position.x, 85, transform.position.z);
            }

            if (transform.position.x > Map.size - 2)
            {
                transform.position = new Vector3(Map.size - 2, transform.position.y, transform.position.z);
            }

            if (transform.position.x < 2)
            {
                transform.position = new Vector3(2, transform.position.y, transform.position.z);
            }

            if (transform.position.z > Map.size - 2)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, Map.size - 2);
            }

            if (transform.position.z < 2)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, 2);
            }

            if (flying)
            {
                if (!GameState.PAUSE)
                {
                    transform.Translate(direction);
                }
            }
            else 
                 movementMotor.inputMoveDirection = transform.TransformDirection(direction);

            if (inputControl && !flying && !ladder && !GameState.IsPause && GameState.IsPlaying)
            {
                if (Options1.instance.JumpFlyUp_KeyDown() || Options1.instance.JumpFlyDonw_KeyDown())
                {
                    if (movementMotor.IsGrounded()) Jump();
                }
                // Releasing both jump keys outside an autojump closes the jump window at once,
                // since this reset runs before inputJump is computed.
                if (!autojump && !Options1.instance.JumpFlyUp_Key() && !Options1.instance.JumpFlyDonw_Key())
                {
                    jumpPressedTime = -100;
                }

                // Example: Jump at time 10 keeps inputJump true until 10.2, as long as a jump key
                // stays held.
                movementMotor.inputJump = Time.time - jumpPressedTime <= 0.2f; //ak bol skok v poslednych 0.2s;
                movementMotor.holdingInputJump = autojump || Options1.instance.JumpFlyUp_Key() || Options1.instance.JumpFlyDonw_Key();
            }
		}
        #endregion

        bool newLadderValue = LadderCollision();
        if (newLadderValue != ladder)
        {
            ladder = newLadderValue;
            // On entering or leaving a ladder the vertical motor inputs are zeroed, so motion from
            // the previous state does not carry over.
            movementMotor.inputMoveDirection.y = 0;
            movementMotor.inputMove.y = 0;
            ladderIco.SetActive(ladder);
            if (ladder)
            {
                camAnimation.LadderEnter();
            }
            else
                camAnimation.Nothing();
        }
        if (!GameState.PAUSE)
        {
            // The cloud sphere sinks 0.0421875 per unit of height: at y 1 it sits at 0.54375, and
            // at y 11 at 0.121875.
            cloud_sphere.transform.localPosition = new Vector3(0, 0.54375f - (transform.position.y - 1) * 0.0421875f, 0);
        }
    }

    public void Jump()
    {
        // Jumping needs ground or a running water-exit timer; sound and statistics apply only to
        // manual jumps, which pick one of five clips starting at index 25.
        if (movementMotor.IsGrounded() || autojumpwater > 0)
        {
            jumpPressedTime = Time.time;

            if (!autojump)
            {
                Sound.Play(Sound.clip[25 + Random.Range(0, 5)], Sound.LISTENER.TV);
                if (GameManager.survival) statistika.OnKeyDown("jump");
            }

            camAnimation.Jump();
        }
    }

    private bool LadderCollision()
    {
        // Ladders are never grabbed while underwater.
        if (swimmingMotor.IAmUnderWater) return false;

        int playerX = (int)transform.position.x;
        // The int casts truncate, acting as floor because positions are kept at 1 or more. The
        // scanned column runs from the block at the feet up to the one 0.85 above; at y 10.3,
        // blocks 12, 11 and 10 are checked, topmost first.
        int lowerY = (int)(transform.position.y + 0.05f);
        int upperY = Mathf.CeilToInt(transform.position.y + 0.85f);
        int playerZ = (int)transform.position.z;

        Map map = Map.instance;
        for (int y = upperY; y >= lowerY; y--)
        {
            Vector3i pos = new Vector3i(playerX, y, playerZ);
            DataBlock block = map.GetBlock(pos);
            if (block.IsLadder())
            {
                // Holding something prevents climbing and shows a hint instead; the scan then goes
                // on to lower blocks.
                if (!inventory.MamNiecoVRuke())
                {
                    float allowedAngle = 45;
                    // For an even direction, the player must face 180 degrees in the upper half of
                    // the cell on z, or 0 or 360 in the lower half; odd directions use 270 and 90,
                    // chosen by the cell half on x. The target shifts by up to 20.25 degrees with
                    // the position across the cell, and the facing must be within 45 of it.
                    // Example: an x fraction of 0.9 gives 16.2, so with a z fraction above 0.5,
                    // any yaw between 151.2 and 241.2 counts.
                    if ((int)block.direction % 2 == 0)
                    {
                        float angleRot = ((transform.position.x % 1) - 0.5f) * allowedAngle * 0.9f;
                        if (transform.position.z % 1 > 0.5f)
                        {
                            if (Mathf.Abs(transform.eulerAngles.y - (180 + angleRot)) < allowedAngle)
                                return true;
                        }
                        else
                        {
                            if (Mathf.Abs(transform.eulerAngles.y - ((transform.eulerAngles.y < 180 ? 0 : 360) - angleRot)) < allowedAngle)
                                return true;
                        }
                    }
                    else
                    {
                        float angleRot = ((transform.position.z % 1) - 0.5f) * allowedAngle * 0.9f;
                        if (transform.position.x % 1 > 0.5f)
                        {
                            if (Mathf.Abs(transform.eulerAngles.y - (270 - angleRot)) < allowedAngle)
                                return true;
                        }
                        else
                        {
                            if (Mathf.Abs(transform.eulerAngles.y - (90 + angleRot)) < allowedAngle)
                                return true;
                        }
                    }
                }
                else
                {
                    hintManager.ShowHint(48);
                }
            }
        }
        return false;
    }
    

    public void Mozem(bool onoff)
    {
        mozem = onoff;
    }

    /// <summary>
    /// Completion callback of the fade started in Update; it restores full speed and hides the
    /// overlay.
    /// </summary>
    public void SpiderTex()
    {
        pavuk = 1;
        pavucina.gameObject.SetActive(false);
    }

    private void NastavZvukyVoVode(bool voVode)
    {
        pod_vodou = voVode;
        swimmingMotor.IAmUnderWater = voVode;
        // Pitch is 0.7 underwater or while Builder.hlavaTimer is positive; otherwise it is 0.75
        // plus HP clamped to 0..20 and divided by 80, so from 0.75 to 1.0. HP 10 gives 0.875.
        float HP_pitch = Mathf.Clamp(GetComponent<Stats>().HP, 0, 20) / 80f;
        Sound.pitch = voVode || Builder.hlavaTimer > 0 ? 0.7f : 0.75f + HP_pitch;
        sounds = FindObjectsOfType<AudioSource>();
        // Every AudioSource in the scene gets that pitch except those tagged hintSound, and
        // mbSound sources are further scaled by BaseMotorBoat.motorSoundTime.
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].gameObject.tag != "hintSound") { sounds[i].pitch = Sound.pitch; }
            if (sounds[i].gameObject.tag == "mbSound")
            {
                sounds[i].pitch *= BaseMotorBoat.motorSoundTime;
            }
        }

        if (voVode)
        {
            // The looping underwater clip is started once and reused; leaving water turns looping
            // off, so the clip ends after its current pass.
            if (underwatersound == (GameObject)null)
                Sound.Play(Sound.clip[21], 0.3f, true, out underwatersound);
            else
                underwatersound.GetComponent<AudioSource>().loop = true;
        }
        else if (underwatersound != (GameObject)null)
            underwatersound.GetComponent<AudioSource>().loop = false;
    }
}
