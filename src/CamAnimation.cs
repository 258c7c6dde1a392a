/*
 * Drives the four limb Animation components from the parent's movement each frame. Steps alternate
 * between walkLeft and walkRight clips on this object, and each step blends the limbs into the
 * matching walk or run pose, or into a swim pose while the swimming motor is enabled. A ladder
 * flag plays one climb cycle. The public methods set lanternon, fishing and shooting, which stop
 * walk and swim blends from overriding the arm that holds something. Nothing clears those flags,
 * stops every limb and sets waitFrame, so the next Update only restores the starting pose.
 */
using UnityEngine;

public class CamAnimation : MonoBehaviour {

    CharacterMotor characterMotor;
    CharacterMotorSwimming swimmingMotor;
    CharacterInputController characterInput;
    Inventory inventory;
    Builder builder;

    /// <summary>
    /// Exactly one of left and right is true; it picks the step clip this object plays next, and
    /// Start begins with left.
    /// </summary>
    private bool left = false;
    private bool right = false;
    /// <summary>
    /// doleruky is cleared when swimming1 is played on the free arms and set again while swimming
    /// off the ground or by Nothing, so swimming1 plays once per change.
    /// </summary>
    private bool doleruky = true;
    /// <summary>
    /// Sends step sounds to the Main listener when true, otherwise to the Second listener.
    /// </summary>
    private bool playerGP;
    private bool lanternon = false;
    private bool fishing = false;
    public bool shooting = false;
    private int shootingPhase = 0;
    public bool ladder = false;
    /// <summary>
    /// Set by Lantern; the swim branch then uses Play instead of Blend once and clears it.
    /// </summary>
    private bool lantern = false;
    /// <summary>
    /// Mirrors the last value sent to builder.ArmRightUpDown, so the call is made only when the
    /// wanted state changes.
    /// </summary>
    private bool rukaHore = false;
    /// <summary>
    /// The first Update after start or after Nothing only blends the starting walk pose and
    /// returns.
    /// </summary>
    private bool waitFrame = true;
    public GameObject nohaL, nohaP, rukaL, rukaP, trup;

    Animation animRR, animRL, animNR, animNL;

    void Awake() {
        characterMotor = transform.parent.GetComponent<CharacterMotor>();
        swimmingMotor = transform.parent.GetComponent<CharacterMotorSwimming>();
        characterInput = transform.parent.GetComponent<CharacterInputController>();
        inventory = transform.parent.GetComponent<Inventory>();
        builder = transform.parent.GetComponent<Builder>();
        playerGP = transform.parent.name == "Player" || transform.parent.name == "Player1"; ;
    }

    void Start() {
        left = true;
        right = false;
        animRL = rukaL.GetComponent<Animation>();
        animRR = rukaP.GetComponent<Animation>();
        animNL = nohaL.GetComponent<Animation>();
        animNR = nohaP.GetComponent<Animation>();
    }

    void Update() {

        // No limb animation runs while paused, outside play, or when the inventory reports death.
        if (GameState.IsPause || !GameState.IsPlaying || inventory.dead)
            return;
        if (waitFrame) {
            waitFrame = false;
            animRL.Blend("walk_b", 1, 0.1f);
            animRR.Blend("walk_f", 1, 0.1f);
            animNL.Blend("walk_f", 1, 0.1f);
            animNR.Blend("walk_b", 1, 0.1f);
            return;
        }
        // Only phase 1 ends shooting by itself, when the left arm clip finishes; phase 0 stays set
        // until the next Shooting call.
        if (shooting)
            if (shootingPhase == 1 && !animRL.isPlaying)
                shooting = false;
        // When ladder is set, the code waits for this object's current clip to end, plays one
        // climb and clears the flag, so another climb needs ladder set again.
        if (ladder) {
            if (!GetComponent<Animation>().isPlaying) {
                ladder = false;
                animRL.Blend("ladder", 0.5f, 0.3f);
                animRR.Blend("ladder", 0.5f, 0.3f);
                animNL.Blend("ladder", 0.5f, 0.3f);
                animNR.Blend("ladder", 0.5f, 0.3f);
                GetComponent<Animation>().Play("climb");
            }
        } else

        if (characterMotor.IsGrounded() && characterInput.isMoving && transform.parent.GetComponent<CharacterInputController>().flying == false) //Animacia chodenia
        {
            // A step starts only after the previous step clip has ended, so the step rate follows
            // the clip length.
            if (left && !GetComponent<Animation>().isPlaying) {
                PlayStepSound();
                GetComponent<Animation>().Play("walkLeft");
                // Below 0.45 picks walk clips, otherwise run; for example 0.3 walks and 0.6 runs.
                if (characterInput.movingSqrMagnitude < 0.45f) {
                    // Arms held for shooting, the lantern (left) or fishing (right) keep their
                    // clip; legs are always re-blended.
                    if (!shooting) {
                        if (!lanternon)
                            animRL.Blend("walk_f", 1, 0.1f);
                        if (!fishing)
                            animRR.Blend("walk_b", 1, 0.1f);
                    }
                    animNL.Blend("walk_b", 1, 0.1f);
                    animNR.Blend("walk_f", 1, 0.1f);
                } else {
                    if (!shooting) {
                        if (!lanternon)
                            animRL.Blend("run_f", 1, 0.1f);
                        if (!fishing)
                            animRR.Blend("run_b", 1, 0.1f);
                    }
                    animNL.Blend("run_b", 1, 0.1f);
                    animNR.Blend("run_f", 1, 0.1f);
                }
                left = false;
                right = true;
            }
            if (right && !GetComponent<Animation>().isPlaying) {
                PlayStepSound();
                GetComponent<Animation>().Play("walkRight");
                if (characterInput.movingSqrMagnitude < 0.45f) {
                    if (!shooting) {
                        if (!lanternon)
                            animRL.Blend("walk_b", 1, 0.1f);
                        if (!fishing)
                            animRR.Blend("walk_f", 1, 0.1f);
                    }
                    animNL.Blend("walk_f", 1, 0.1f);
                    animNR.Blend("walk_b", 1, 0.1f);
                } else {
                    if (!shooting) {
                        if (!lanternon)
                            animRL.Blend("run_b", 1, 0.1f);
                        if (!fishing)
                            animRR.Blend("run_f", 1, 0.1f);
                    }
                    animNL.Blend("run_f", 1, 0.1f);
                    animNR.Blend("run_b", 1, 0.1f);
                }
                right = false;
                left = true;
            }
        } else if (swimmingMotor.enabled) //Animacia plutia
        {
            if (!characterMotor.IsGrounded()) {
                // With the arms free, the left arm swims and the right follows unless fishing;
                // with the lantern on, only the right arm swims.
                if (!lanternon && !shooting && !animRL.IsPlaying("swimming")) {
                    if (!lantern)
                        animRL.Blend("swimming", 1, 0.1f);
                    else {
                        lantern = false;
                        animRL.Play("swimming");
                    }
                    if (!fishing && !animRR.IsPlaying("swimming"))
                        animRR.Blend("swimming", 1, 0.1f);
                } else if (lanternon && !fishing && !shooting && !animRR.IsPlaying("swimming"))
                    animRR.Blend("swimming", 1, 0.1f);
                // Only the left leg is checked; both legs are blended together.
                if (!animNL.IsPlaying("swimming")) {
                    animNL.Blend("swimming", 1, 0.1f);
                    animNR.Blend("swimming", 1, 0.1f);
                }
                if (!doleruky)
                    doleruky = true;
            } else if (doleruky) {
                doleruky = false;
                if (!shooting) {
                    if (!lanternon)
                        animRL.Play("swimming1");
                    if (!fishing)
                        animRR.Play("swimming1");
                }
            }
        } else if (doleruky) {
            doleruky = false;
            if (!shooting) {
                if (!lanternon)
                    animRL.Play("swimming1");
                if (!fishing)
                    animRR.Play("swimming1");
            }
        }

        // Raises the right arm when IsSelectedBlockIbaBuranie holds and the right arm is idle, and
        // lowers it once either condition fails.
        if (!rukaHore && builder.IsSelectedBlockIbaBuranie() && !animRR.isPlaying) {
            builder.ArmRightUpDown(true);
            rukaHore = true;
        } else if (rukaHore && (!builder.IsSelectedBlockIbaBuranie() || animRR.isPlaying)) {
            builder.ArmRightUpDown(false);
            rukaHore = false;
        }



    }

    public void Jump() {
        animNL.Blend("jump", 1, 0.1f);
        animNR.Blend("jump", 1, 0.1f);
    }

    public void Lantern(bool on) {
        // CompleteOthers queues the lantern clip after the left arm's current clips finish.
        animRL.PlayQueued(on ? "lantern_up" : "lantern_down", QueueMode.CompleteOthers);
        lanternon = on;
        lantern = true;
    }

    public void Craft() {
        animRR.Play("craft");
    }

    public void LadderEnter() {
        animRL.Play("ladderEnter");
        animRR.Play("ladderEnter");
        animNL.Play("ladderEnter");
        animNR.Play("ladderEnter");
    }

    public void Fishing(int phase) {
        // Phase 2 is ignored unless fishing is in progress, and every phase is ignored before
        // Start caches animRR; for example Fishing(0) sets fishing, then Fishing(2) plays
        // fishing_2 and clears it.
        if (!fishing && phase == 2 || animRR == null)
            return;
        animRR.Play("fishing_" + phase.ToString());
        fishing = phase < 2;
    }

    public void Shooting(int phase) {
        shootingPhase = phase;
        // Phase 0 queues shooting_f0 after the current clips on both arms and the torso; any other
        // phase plays at once and lowers the arm through builder.ArmDown.
        if (phase == 0) {

            animRR.PlayQueued("shooting_f" + phase.ToString(), QueueMode.CompleteOthers);
            animRL.PlayQueued("shooting_f" + phase.ToString(), QueueMode.CompleteOthers);
            trup.GetComponent<Animation>().PlayQueued("shooting_f" + phase.ToString(), QueueMode.CompleteOthers);
        } else {
            animRR.Play("shooting_f" + phase.ToString());
            animRL.Play("shooting_f" + phase.ToString());
            trup.GetComponent<Animation>().Play("shooting_f" + phase.ToString());
            builder.ArmDown();
        }
        shooting = true;
    }

    public void Nothing() {
        lanternon = fishing = shooting = lantern = false;

        doleruky = true;
        waitFrame = true;

        animNL.Stop();
        animNR.Stop();
        animRL.Stop();
        animRR.Stop();
    }

    private void PlayStepSound() {
        // When the floor one unit below is at height 19 and the block at the feet is named Water,
        // a water step sound plays and no surface sound follows.
        if (Vector3i.Floor(transform.parent.position + Vector3.down).y == 19) {
            Block block = Map.instance.GetBlock(Vector3i.Floor(transform.parent.position)).block;
            if (block && block.name == "Water") {
                Sound.Play(Sound.clip[47 + Random.Range(0, 4)], playerGP ? Sound.LISTENER.Main : Sound.LISTENER.Second);
                return;
            }
        }
        if (!swimmingMotor.enabled) {
            // The block half a unit below picks a group of four clips by name, and Random.Range(0,
            // 4) adds an offset of 0 to 3; unlisted names use the last group and a missing block
            // plays nothing.
            Block block = Map.instance.GetBlock(Vector3i.Floor(transform.parent.position - new Vector3(0f, 0.5f, 0f))).block;
            if (block) {
                if (block.name == "Grass Block" || block.name == "Dirt Block" || block.name.Contains("Leaf") || block.name == "Banana Plant" || block.name == "Bales of Hay")
                    Sound.Play(Sound.clip[35 + Random.Range(0, 4)], playerGP ? Sound.LISTENER.Main : Sound.LISTENER.Second);
                else if (block.name.Contains("Sand Block") || block.name == "Gravel" || block.name == "Clay Block")
                    Sound.Play(Sound.clip[39 + Random.Range(0, 4)], playerGP ? Sound.LISTENER.Main : Sound.LISTENER.Second);
                else if (block.name.Contains("Stone") || block.name.Contains("Ore") || block.name == "Cobblestone" || block.name == "Gold Block" || block.name == "Sapphire Block" || block.name == "Emerald Block" || block.name == "Ruby Block" || block.name == "Diamond Block" || block.name == "Coal Block" || block.name == "Chalcoal Block" || block.name == "Brick Block" || block.name == "Concrete" || block.name == "Sandstone" || block.name == "Limestone")
                    Sound.Play(Sound.clip[43 + Random.Range(0, 4)], playerGP ? Sound.LISTENER.Main : Sound.LISTENER.Second);
                else
                    Sound.Play(Sound.clip[51 + Random.Range(0, 4)], playerGP ? Sound.LISTENER.Main : Sound.LISTENER.Second);
            }
        }
    }
}
