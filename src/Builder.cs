/*
 * Turns the local player's use and attack input into world actions each frame: opening crafting
 * stations, traders, chests, doors and beds; placing blocks with their partner halves; eating and
 * drinking; spawning boats and creative animals; hitting tagged creatures; digging blocks; drawing
 * and releasing bow arrows; and charging and casting the fishing rod. Targets come from three
 * GetCursor overloads. Two march a ray through the voxel map and return the hit cell or the empty
 * cell in front of it, and one uses a physics raycast for tagged objects. Digging progress is
 * shared between time, v3iblock and blockd, and HPToByte must write partial damage into the map
 * before v3iblock is reset to (-1,-1,-1). Placing or clearing a cell starts CheckForAddingWater
 * coroutines that let water flow into opened cells at height 20 or below.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//This script allows the player to place and delete blocks on the terrain.	 
public class Builder : MonoBehaviour {

    /// <summary>
    /// Both voxel GetCursor overloads and the object GetCursor cast their rays from this object's
    /// position along its forward axis, as do the boat and creative-animal raycasts.
    /// </summary>
    public GameObject hlava;
    /// <summary>
    /// Placed at the centre of the block being dug and switched off whenever digging stops. Its
    /// texture is picked from puklinaTex by the progress of the dig.
    /// </summary>
    public GameObject puklina;
    /// <summary>
    /// Holds a prefab until Start, which replaces it with a scene instance. Each frame that
    /// instance is moved to the centre of the targeted cell.
    /// </summary>
    public GameObject cursor;
    /// <summary>
    /// Material for the block cursor on any non-leaf block. cursorLeafMat replaces it when the
    /// targeted block reports IsLeaf.
    /// </summary>
    public Material cursorNormalMat;
    public Material cursorLeafMat;
    /// <summary>
    /// Prefab for a dropped item. Its SmallCubeCollision.block gets the block's newItem, or the
    /// block itself when newItem is unset.
    /// </summary>
    public GameObject _smallCube;
    /// <summary>
    /// Prefab for the target indicator; Start instantiates it into target, which Update hides
    /// during pause, crafting, a camera mode above 0 or a zoom.
    /// </summary>
    public GameObject _target;
    GameObject target;
    /// <summary>
    /// Spawned when a Chest block is placed and named "chest" plus the cell coordinates, so that
    /// GameObject.Find can locate it again when the chest is opened or broken.
    /// </summary>
    public GameObject chest;
    /// <summary>
    /// Its Trader.ID is set from 0 to 3 just before inventory.OpenCrafting(4), so the trading
    /// screen knows which trader group was clicked.
    /// </summary>
    public GameObject trader;
    /// <summary>
    /// Each time digging begins on a new ground, cube, ladder or wood block, the particle texture
    /// of this object and of sparkss2 is overwritten with a random 2x2 patch of that block's icon.
    /// </summary>
    public GameObject sparkss;
    public GameObject sparkss2;
    public GameObject leafCutter;

    /// <summary>
    /// Its active state is the lantern's on/off state. LampasSvetlo switches it together with both
    /// particle emitters.
    /// </summary>
    public GameObject lampas;
    public ParticleSystem lampas_light;
    public ParticleSystem lampas_center;

    /// <summary>
    /// Static, so it is shared by every Builder. Update re-activates the compass object when the
    /// flag is set but the object is inactive, and Start clears the flag outside survival.
    /// </summary>
    public static bool compassOn = false;

    public GameObject compass;

    /// <summary>
    /// Reach in world units for the voxel ray and the object raycast alike; the creative-animal
    /// raycast also uses it.
    /// </summary>
    public float distance = 6; //max dlzka natiahnutia ruky
    /// <summary>
    /// Seconds the attack key has been held in creative mode, capped just above 1. Once over 1
    /// every action sets it back to 0.95, so a held key repeats roughly every 0.05 s after the
    /// first second.
    /// </summary>
    float cas = 0;
    /// <summary>
    /// The same repeat timer as cas, used for the use key. start2 lets it run and a key release
    /// sets it back to 0.
    /// </summary>
    float cas2 = 0;
    public Block water;
    DataBlock voda;
    /// <summary>
    /// An empty DataBlock written into cleared cells. It is also assigned to blockd to drop the
    /// digging snapshot.
    /// </summary>
    DataBlock prazdny;
    /// <summary>
    /// Crack textures indexed by puklinaTexId = (int)(time / desatinka). For example a block with
    /// hp 2 and four textures gives desatinka 0.5, so after 1.2 s of damage index 2 is shown.
    /// </summary>
    public Texture2D[] puklinaTex;
    /// <summary>
    /// Set only by the debug slider in OnGUI, which keeps it between 1 and 30.
    /// </summary>
    float velkost = 1;
    bool start = false;
    bool start2 = false;
    CharacterMotor characterMotor;
    Inventory inventory;
    /// <summary>
    /// The item the player holds, set from outside through SetSelectedBlock. Null means an empty
    /// hand, which counts as damage 1 everywhere.
    /// </summary>
    Block selectedBlock = null;
    /// <summary>
    /// The selected item at the moment the current dig began. If the player switches items mid-dig,
    /// progress is flushed and the dig restarts.
    /// </summary>
    Block lastselectedBlock = null;

    public GameObject text;
    /// <summary>
    /// The cell being dug; (-1,-1,-1) means no dig. It is compared with each frame's cursor cell to
    /// detect a new target.
    /// </summary>
    Vector3i? v3iblock;
    /// <summary>
    /// Damage accumulated on the current block, in seconds multiplied by the tool's damage. It is
    /// compared with the block's hp and later turned into data points.
    /// </summary>
    float time;
    /// <summary>
    /// Side effect of selectedDamage: true when the tool's damage reaches the block's
    /// minDamageNaVypadnutie. Only then do HPToByte and PuknutieZmena add lost data points to
    /// newItemProbability.
    /// </summary>
    bool nip = false;
    private int puklinaTexId = 0;
    /// <summary>
    /// Block hp divided by the number of crack textures, i.e. how much time advances the overlay by
    /// one texture.
    /// </summary>
    float desatinka = 0;

    readonly PerlinNoise3D noise3d = new PerlinNoise3D(0.05f);
    /// <summary>
    /// Drop chance for the shell-type blocks, set once per press. -1 means no drop, since
    /// Random.value is never below 0.
    /// </summary>
    float pradepodobnost = -1;
    /// <summary>
    /// Time a shell-type block must be dug: 0.1 when open, or the block's hp when closed.
    /// </summary>
    float hp = 0.1f;

    /// <summary>
    /// Arrow prefabs, indexed by the value from inventory.FindArrow minus 1, so FindArrow's 0 means
    /// no arrow.
    /// </summary>
    public GameObject[] Arrow;
    /// <summary>
    /// The arrow currently nocked. It stays parented to the left arm until release clears its
    /// parent and hands it to physics.
    /// </summary>
    GameObject newarrow;
    /// <summary>
    /// True from a successful draw start until release. While set, both normal attacks and digging
    /// are skipped.
    /// </summary>
    bool canShoot = false;
    /// <summary>
    /// Draw time, grown by Time.deltaTime up to 0.5 while the attack key is held. It sets the
    /// launch speed and the power bar value.
    /// </summary>
    float casTahaj = 0;
    /// <summary>
    /// Draw time saved at release, so CasDamage can still read it after casTahaj is reset to 0.
    /// </summary>
    float casTahaj2 = 0;
    /// <summary>
    /// Numbers spawned arrows ("Arrow0", "Arrow1", ...) and wraps to 0 once it passes 100 at
    /// release.
    /// </summary>
    int ArrowId = 0;
    /// <summary>
    /// When set from outside, the release block runs even without a key release. The held bow or
    /// arrow item is then removed from the inventory.
    /// </summary>
    public bool siZlomil = false;

    /// <summary>
    /// Cleared by every swing and restored by Update after 0.3 s, so the hit sound, damage and
    /// rumble happen at most once per 0.3 s even while the key is held.
    /// </summary>
    bool animHit = true; //premenna, ktora mi riesi tu animaciu hrac->bezi lebo ked normalne item je nad reticulom aj hraci tak takze nedokaze spozorovat animaciu item UP a DOWN
    /// <summary>
    /// Distance to the voxel hit from the last block-cursor update, or 100 on a miss. The object
    /// GetCursor ignores physics hits farther than this, so a block in front hides a creature
    /// behind it.
    /// </summary>
    float dis = 100;

    /// <summary>
    /// Latch so the shell-type drop chance and time threshold are worked out once per press. It is
    /// set back to true when the attack key is released.
    /// </summary>
    bool shell = true;
    CharacterMotorSwimming motorSwiming;
    bool mozes = false;

    Block dvereUp;
    Block stoneLampUp;
    Block bedF;
    Block coffeeF;

    public Rod rod;
    /// <summary>
    /// Cast charge, counted up by one per frame from 1 while the attack key is held, up to
    /// maxRodPower (65). It is handed to rod.power when the key is released.
    /// </summary>
    public int rodpower;
    /// <summary>
    /// True while a hooked fish is being pulled in by iTween. It blocks a second pull and is
    /// cleared by SpravRybu or by putting the rod away.
    /// </summary>
    bool tahamrybu;
    /// <summary>
    /// Set when a rod charge starts and cleared when the cast is handed over. Charging only
    /// continues while it is true.
    /// </summary>
    bool mozemNahodit;
    Statistika statistika;
    /// <summary>
    /// Island ID read once in Start. It picks which group's alarm flag (VillagerAI, TraderAI16,
    /// TraderAI18, AztecAI, AztecAI.Utok2) chests, crops and placement can trigger.
    /// </summary>
    int island;
    float animtime;
    public GameObject armLeft;
    public GameObject armRight;
    public GameObject krk;
    /// <summary>
    /// Bar used for both bow draw (max 0.5 seconds) and rod charge (max maxRodPower). Its position
    /// comes from inventory.GetPowerBarPos.
    /// </summary>
    public GameObject powerBar;
    bool poslednysip;
    /// <summary>
    /// Copy of the DataBlock being dug. Changes to its data and newItemProbability reach the map
    /// only through Map.SetBlock in HPToByte, PuknutieZmena or the direct-data path.
    /// </summary>
    DataBlock blockd;

    /// <summary>
    /// Looks up the second-half blocks by name, which later place or remove the upper or front part
    /// of doors, stone lamps, beds and coffee tables.
    /// </summary>
    void Awake() {
        dvereUp = BlockSet.instance.FindBlock("Door Up");
        stoneLampUp = BlockSet.instance.FindBlock("Stone Lamp Up");
        bedF = BlockSet.instance.FindBlock("BedF");
        coffeeF = BlockSet.instance.FindBlock("CoffeeF");

        // hlavaTimer is static, so every Builder's Awake sets it back to 0.
        hlavaTimer = 0;
        puknutie = 0;
        // The local player (Player, or Player1 in split screen) becomes the static instance; the
        // second player object still runs this component but is never reachable through
        // Builder.instance.
        if (name == (GameManager.mpl ? "Player1" : "Player")) {
            instance = this;
        }
        steam = FindObjectOfType<SteamStatsAndAchievements>();
    }

    /// <summary>
    /// -1 when idle. Any other value makes Update rotate both arms back to identity at 300 degrees
    /// per second, then reset it to -1.
    /// </summary>
    int armAnimId = -1;
    /// <summary>
    /// 1 starts a raise of the right arm and 2 starts a lowering. While raising, the value grows by
    /// 2 per frame until it reaches armAnimId2c, so it stays odd and never equals 2. For example
    /// armAnimId2c 100 waits 50 frames before rotating.
    /// </summary>
    int armAnimId2 = -1;
    /// <summary>
    /// Delay target for the raise, drawn from 70 to 139 by ArmRightUpDown.
    /// </summary>
    int armAnimId2c;

    /// <summary>
    /// Collects sibling components and creates the cursor and target instances. Update uses these,
    /// so it cannot run before Start.
    /// </summary>
    void Start() {
        inventory = GetComponent<Inventory>();
        motorSwiming = GetComponent<CharacterMotorSwimming>();
        characterMotor = GetComponent<CharacterMotor>();
        characterMotor.character = GetComponent<CharacterCollider>();
        // The prefab reference is overwritten by the instance, so every later cursor call moves
        // the scene copy.
        cursor = Instantiate(cursor);
        statistika = FindObjectOfType<Statistika>();

        voda = new DataBlock(water);
        prazdny = new DataBlock();

        ArrowId = 0;

        island = GameManager.GetIslandID();

        target = Instantiate(_target) as GameObject;
        // In split screen both indicators go on layer 9 together.
        if (GameManager.mpl) {
            target.layer = 9;
            cursor.layer = 9;
        }

        siZlomil = false;

        // otherPlayer is only set in split-screen mode 1. The bow's aim assist uses it to lead
        // shots at the other player.
        if (GameManager.mpl && GameManager.mpmode == 1)
            otherPlayer = GameObject.Find("Player2").transform;

        aimTarget = null;

        shell = true;

        // Door swing and close checks test against mobs and terrain but remove the ObjectPart
        // layer, so colliders on that layer never block a door.
        doorOpenLayerMask = (mobLayerMask | terrainLayerMask) & ~(1 << LayerMask.NameToLayer("ObjectPart"));

        // Outside survival a compass left on from an earlier game is switched off here; the
        // compass object itself is untouched.
        if (!GameManager.survival) {
            if (compassOn)
                compassOn = false;
        }
    }

    public void SetSelectedBlock(Block block) {
        selectedBlock = block;
    }

    public Block GetSelectedBlock() {
        return selectedBlock;
    }

    /// <summary>
    /// True for tool-like items (ibaBuranie, not ostatne, not voda) other than the rod's ID 294.
    /// Update uses the same tests to drain the tool's bar on hits and digs.
    /// </summary>
    public bool IsSelectedBlockIbaBuranie() {
        return selectedBlock && selectedBlock.ibaBuranie && 
            !selectedBlock.ostatne && selectedBlock.blockID != 294 && !selectedBlock.voda;
    }

    /// <summary>
    /// Called by iTween when a hooked fish arrives in front of the player, with the fish passed as
    /// the completion parameter. The fish's builder link is cleared before HitChytena(100, 1) is
    /// called, and the reeling state is ended.
    /// </summary>
    public void SpravRybu(GameObject ryba) {
        if (ryba) {
            ryba.GetComponent<FishAI>().builder = null;
            ryba.GetComponent<FishAI>().HitChytena(100, 1);
        }
        rod.CheckNavijak();

        transform.GetComponentInChildren<CamAnimation>().Fishing(2);
        tahamrybu = false;
    }

    void Update() {
        // The tagged creature or object under the crosshair. Its range is capped by dis from the
        // previous frame's block cursor.
        GameObject go = GetCursor();
        if (go && !GameState.IsPause && GameState.IsPlaying && !GameInitializer.generatingMap) {
            EnemyBar enBar = go.GetComponentInChildren<EnemyBar>();
            if (enBar)
                enBar.SendMessage("ShowBar", true, SendMessageOptions.DontRequireReceiver);

            // Objects implementing IHPShowable keep their health bar in EBar rather than as a
            // child, so that bar is shown as well.
            IHPShowable ihp = go.GetComponent<IHPShowable>();
            if (ihp != null) {
                enBar = ihp.EBar;
                if (enBar)
                    enBar.SendMessage("ShowBar", true, SendMessageOptions.DontRequireReceiver);
            }
        }

        // If the shared flag says on but this player's compass object is inactive, the flag is
        // flipped to false first so that CompassOn turns it back to true and activates the object.
        if (compassOn && GameState.IsPlaying && !GameInitializer.generatingMap) {
            if (!compass.activeSelf) {
                compassOn = !compassOn;
                CompassOn();
            }
        }

        // rodHeld is true while the fishing rod is held in survival. rodInUse adds that a line is
        // cast or a fish is being reeled in, and in that state the use and attack keys drive the
        // rod instead of building.
        bool rodHeld = GameManager.survival && selectedBlock && selectedBlock.blockID == 294;
        bool rodInUse = rodHeld && (tahamrybu || rod.nahodene);

        // Putting the rod away mid-pull stops the fish's tween and detaches it, so the fish is
        // freed and the next pull can start again.
        if (!rodHeld && tahamrybu && rod.ryba != null) {
            rod.ryba.GetComponent<FishAI>().tahaMa = false;
            rod.ryba.GetComponent<FishAI>().builder = null;
            iTween.Stop(rod.ryba);
            rod.ryba = null;
            tahamrybu = false;
        }        

        if (GameState.IsPause || inventory.crafting || 
            GetComponent<CameraController>().mode > 0 || GetComponent<Dalekohlad>().zoomID > 0) {
            if (target.activeSelf)
                target.SetActive(false);
        } else {
            if (!target.activeSelf)
                target.SetActive(true);
        }

        if (powerBar.activeSelf) {
            if (GameState.IsPause || !GameState.IsPlaying || inventory.crafting)
                powerBar.SetActive(false);
        }
        
        // Any blocking state ends the frame here. Pending dig damage is written to the map first,
        // the chunk is marked so its crack overlay redraws, and an active rod cast is cancelled.
        if (GameState.IsPause || !GameState.IsPlaying || GameInitializer.generatingMap || inventory.dead || GameState.sleep) {
            cursor.SetActive(false);

            if (puklina.activeSelf) {
                if (canPuk())
                    HPToByte();
                if (canPuk2()) {
                    Chunk chunk = Map.instance.grid.Get(WorldPosition.ToChunkPosition(v3iblock.Value));
                    if (chunk != null) {
                        chunk.GetChunkRendererInstance().SetDirtyPuklina();
                    }
                }
                v3iblock = new Vector3i(-1, -1, -1);
                puklina.SetActive(false);
            }

            // rod.OnDestroy is called directly to cancel the line while the game cannot be played.
            if (rodInUse)
                rod.OnDestroy();

            return;
        }

        // Opening a crafting screen during a dig saves the partial damage and clears the dig
        // target, just like the blocking states above.
        if (inventory.crafting && puklina.activeSelf) {
            if (canPuk())
                HPToByte();
            if (canPuk2()) {
                Chunk chunk = Map.instance.grid.Get(WorldPosition.ToChunkPosition(v3iblock.Value));
                if (chunk != null) {
                    chunk.GetChunkRendererInstance().SetDirtyPuklina();
                }
            }
            v3iblock = new Vector3i(-1, -1, -1);
            puklina.SetActive(false);
        }

        // World crafting screens (table 1, furnace 2, chest 3) close once the cursor leaves the
        // cell whose name was stored when they opened. For example a table at (10,21,5) is stored
        // as "craftingtable10,21,5".
        if (inventory.crafting && inventory.GetCraftingType() != 0) {
            Vector3i? v3i = GetCursor(true);
            if (v3i.HasValue) {
                if ((inventory.selectedCraftingTableName != "craftingtable" + v3i.Value.x + "," + v3i.Value.y + "," + v3i.Value.z && inventory.GetCraftingType() == 1) ||
                    (inventory.selectedFurnaceName != "furnace" + v3i.Value.x + "," + v3i.Value.y + "," + v3i.Value.z && inventory.GetCraftingType() == 2) ||
                    (inventory.selectedChestName != "chest" + v3i.Value.x + "," + v3i.Value.y + "," + v3i.Value.z && inventory.GetCraftingType() == 3)) {
                    inventory.OpenCrafting(-1); // 1-crafting table world, 2-pec 3-truhla
                }
            } else {
                // With no block under the cursor every world screen closes except type 4, the
                // trader screen, which is not tied to a block.
                if (inventory.GetCraftingType() > 0 && inventory.GetCraftingType() != 4)
                    inventory.OpenCrafting(-1);
            }
        }

        Map map = Map.instance;
        SunLightmap sunLightmap = SunLightmap.instance;
        GlowLightmap glowLightmap = GlowLightmap.instance;

        //prehravanie animacie po kliknuti mysou dole, nahor, dole, nahor, dole
        if (!animHit) {
            if (animtime < 0.3f) {
                animtime += Time.deltaTime;
                if (animtime >= 0.3f) {
                    animHit = true;
                    animtime = 0;
                }
            }
        }

        if (armAnimId > -1) {
            Quaternion left = armLeft.transform.localRotation;
            Quaternion right = armRight.transform.localRotation;

            left = Quaternion.RotateTowards(left, Quaternion.identity, Time.deltaTime * 300f);
            right = Quaternion.RotateTowards(right, Quaternion.identity, Time.deltaTime * 300f);
            armLeft.transform.localRotation = left;
            armRight.transform.localRotation = right;
            if (left == Quaternion.identity && right == Quaternion.identity) {
                armAnimId = -1;
            }
        }
        // Branch 1 or above 2 raises the right arm toward 300 degrees about X at 150 degrees per
        // second once the delay is used up. Branch 2 lowers it to identity at 600 degrees per
        // second.
        if (armAnimId2 != -1) {
            if (armAnimId2 == 1 || armAnimId2 > 2) { // hore
                if (armAnimId2 < armAnimId2c) {
                    armAnimId2 += 2;
                } else {
                    Quaternion right = armRight.transform.localRotation;
                    Quaternion rot = Quaternion.Euler(new Vector3(300, 0, 0));
                    right = Quaternion.RotateTowards(right, rot, Time.deltaTime * 150f);
                    armRight.transform.localRotation = right;
                    if (right == rot) {
                        armAnimId2 = -1;
                    }
                }
            } else if (armAnimId2 == 2) { // dole
                Quaternion right = armRight.transform.localRotation;
                right = Quaternion.RotateTowards(right, Quaternion.identity, Time.deltaTime * 600f);
                armRight.transform.localRotation = right;
                if (right == Quaternion.identity) {
                    armAnimId2 = -1;
                }
            }
        }

        // When the shared timer runs out, the sound pitch and motion blur are restored and every
        // "hlava"-tagged object is halved, undoing the doubling from eating a Puffer.
        if (hlavaTimer > 0) {
            hlavaTimer -= Time.deltaTime;
            if (hlavaTimer <= 0) {

                if (!GameManager.mpl) {
                    NastavZvukyVelkeHlavy(false);
                    // Motion blur rises as HP falls below 20: q = (20 - HP) / 40, so HP 10 gives
                    // 0.25 and HP 20 or more gives 0.
                    float q = GetComponent<Stats>().HP <= 20 ? (float)(20 - GetComponent<Stats>().HP) / 40 : 0;
                    GameObject.Find("Main Camera GP").GetComponent<CamMotionBlur>().Set(q);
                }

                GameObject[] hlava = GameObject.FindGameObjectsWithTag("hlava");
                foreach (GameObject hl in hlava) {
                    hl.transform.localScale /= 2f;
                }
            }
        }
        // cas and cas2 stop counting just above 1, which is enough for the repeat checks that
        // compare them with 1.
        if (start && cas < 1) {
            cas += Time.deltaTime;
        }
        if (start2 && cas2 < 1) {
            cas2 += Time.deltaTime;
        }

        // A use action fires on a fresh press within the first second, on a held key in creative
        // after one second, or on every frame while the rod is in use (so the rod can keep
        // reeling).
        if (Options1.instance.CreateUse_KeyDown() && cas2 < 1 || (Options1.instance.CreateUse_Key() && (cas2 > 1 && !GameManager.survival || rodInUse))) {
            // Holding the key in creative repeats the action every 0.05 s, as cas2 restarts at
            // 0.95 instead of 0.
            if (!GameManager.survival && cas2 > 1)
                cas2 = 0.95f;
            // With the rod in use, use either pulls a hooked fish in or, without a bite, reels the
            // float back with rod.PritahujPlavak.
            if (GameManager.survival && rodInUse) {
                if (!tahamrybu) {
                    if (rod.plavak.GetComponent<Plavak>().rybaNaHacku) {
                        GameObject ryba = rod.plavak.GetComponent<Plavak>().ryba;

                        ryba.GetComponent<FishAI>().builder = this;
                        ryba.GetComponent<FishAI>().tahaMa = true;

                        // The fish travels linearly to two units in front of the player at 10
                        // units per second: 20 units away takes 2 s. SpravRybu is called on this
                        // Builder when it arrives.
                        iTween.MoveTo(ryba.gameObject, iTween.Hash("position",
                                    transform.position + transform.forward * 2f, "time",
                                    Vector3.Distance(transform.position, ryba.transform.position) / 10f,
                                    "easetype", "linear", "oncomplete", "SpravRybu", "oncompleteparams",
                                    ryba, "oncompletetarget", gameObject));

                        // The line is marked as no longer cast and the float is destroyed below,
                        // so the next use press cannot start another pull while tahamrybu is true.
                        rod.nahodene = false;
                        rod.ryba = ryba;

                        rod.CheckNavijak();

                        Sound.Play(Sound.clip[185], 1f, true, out rod.navijakSound);

                        Destroy(rod.plavak);
                        tahamrybu = true;
                    } else
                        rod.PritahujPlavak();
                }
            } else {
                // In survival, using a trader opens the trading screen with that group's
                // Trader.ID, unless that group is already hostile (its Utok flag is set).
                if (GameManager.survival && go != null) {
                    if (go.transform.tag == "trader0" && !VillagerAI.Utok) {
                        if (!inventory.crafting || inventory.GetCraftingType() != 0) {
                            trader.GetComponent<Trader>().ID = 0;
                            inventory.OpenCrafting(4);
                            return;
                        }
                    }
                    if (go.transform.tag == "trader1" && !TraderAI16.Utok) {
                        if (!inventory.crafting || inventory.GetCraftingType() != 0) {
                            trader.GetComponent<Trader>().ID = 1;
                            inventory.OpenCrafting(4);
                            return;
                        }
                    }
                    if (go.transform.tag == "trader2" && !TraderAI18.Utok) {
                        if (!inventory.crafting || inventory.GetCraftingType() != 0) {
                            trader.GetComponent<Trader>().ID = 2;
                            inventory.OpenCrafting(4);
                            return;
                        }
                    }
                    // Aztec traders check Utok2 on island 47 and Utok on every other island.
                    if (go.transform.tag == "aztecTrader") {
                        if (!(island == 47 ? AztecAI.Utok2 : AztecAI.Utok)) {

                            if (!inventory.crafting || inventory.GetCraftingType() != 0) {
                                trader.GetComponent<Trader>().ID = 3;
                                inventory.OpenCrafting(4);
                                return;
                            }
                        }
                    }
                    // Floating chests open directly and unlock crafting page 3 the first time. The
                    // return keeps the click from also acting on blocks.
                    if (go.name == "FloatingChest" && !inventory.crafting) {
                        go.GetComponent<FloatingChest>().OpenChest();
                        if (!inventory.craftingScreen.IsPageUnlocked(3))
                            inventory.craftingScreen.SetPageUnlocked(3);
                        return;
                    }
                }
                // Starts the use-key repeat timer, which runs until the key is released.
                start2 = true;
                Vector3i? v3iblock2 = GetCursor(true);
                if (v3iblock2.HasValue) {
                    DataBlock db = map.GetBlock(v3iblock2.Value);
                    Block bl = db.block;

                    // Crafting tables, furnaces and chests only open in single-player survival.
                    // The stored name is the key that the check near the top of Update compares
                    // every frame.
                    if (GameManager.survival && !GameManager.mpl && bl.name == "Crafting Table") {

                        if (!inventory.crafting || inventory.GetCraftingType() != 0) {
                            if (!inventory.crafting)
                                inventory.selectedCraftingTableName = "craftingtable" + v3iblock2.Value.x +
                                    "," + v3iblock2.Value.y + "," + v3iblock2.Value.z;
                            inventory.OpenCrafting(1); // 1-crafting table world, 2-pec 3-truhla
                            return;
                        }
                    }
                    if (GameManager.survival && !GameManager.mpl && bl.name == "Furnace") {

                        if (!inventory.crafting || inventory.GetCraftingType() != 0) {
                            if (!inventory.crafting)
                                inventory.selectedFurnaceName = "furnace" + v3iblock2.Value.x + 
                                    "," + v3iblock2.Value.y + "," + v3iblock2.Value.z;
                            // The furnace's world position is the centre of its cell.
                            inventory.furnacepos = v3iblock2.Value + Vector3.one / 2f;
                            inventory.OpenCrafting(2); // 1-crafting table world, 2-pec 3-truhla
                            return;
                        }
                    }
                    if (GameManager.survival && !GameManager.mpl && bl.name == "Chest") {

                        if (!inventory.crafting || inventory.GetCraftingType() != 0) {
                            if (!inventory.crafting)
                                inventory.selectedChestName = "chest" + v3iblock2.Value.x + "," +
                                    v3iblock2.Value.y + "," + v3iblock2.Value.z;
                            inventory.OpenCrafting(3); // 1-crafting table world, 2-pec 3-truhla

                            // Relies on the chest object named "chest x,y,z" existing for this
                            // cell, as created when a chest is placed.
                            GameObject chst = GameObject.Find("chest" + v3iblock2.Value.x + "," + v3iblock2.Value.y + "," + v3iblock2.Value.z);
                            // On guarded islands, opening a chest not marked moja sets that
                            // island's alarm flag when HintManager.ShowHint returns false for the
                            // island's hint; on island 8 villagers are also spawned.
                            if (island == 8) {
                                if (!VillagerAI.Utok && !chst.GetComponent<Chest>().moja) {
                                    inventory.OpenCrafting(3);
                                    if (!HintManager.instance.ShowHint(24)) {
                                        VillagerAI.Utok = true;
                                        FindObjectOfType<VillagerGenerator>().Spawn(true);
                                    }
                                }
                            } else if (island == 16) {
                                if (!TraderAI16.Utok && !chst.GetComponent<Chest>().moja) {
                                    inventory.OpenCrafting(3);
                                    if (!HintManager.instance.ShowHint(33)) {
                                        TraderAI16.Utok = true;
                                    }
                                }
                            } else if (island == 18 || island == 42) {
                                if (!TraderAI18.Utok && !chst.GetComponent<Chest>().moja) {
                                    inventory.OpenCrafting(3);
                                    if (!HintManager.instance.ShowHint(38)) {
                                        TraderAI18.Utok = true;
                                    }
                                }
                            } else if (island == 44 || island == 45) {
                                if (!AztecAI.Utok && !chst.GetComponent<Chest>().moja) {
                                    inventory.OpenCrafting(3);
                                    if (!HintManager.instance.ShowHint(46)) {
                                        AztecAI.Utok = true;
                                    }
                                }
                            } else if (island == 47 && !AztecAI.Utok2 && !chst.GetComponent<Chest>().moja) {
                                inventory.OpenCrafting(3);
                                if (!HintManager.instance.ShowHint(47)) {
                                    AztecAI.Utok2 = true;
                                }
                            }
                            return;
                        }
                    }

                    //postel
                    if (bl is GameObjectBlock) {
                        // Sleeping needs oxygen at 100 and non-zero meal and water; otherwise hint
                        // 50 is shown.
                        if (bl.IsBed() && GameManager.survival && !GameManager.mpl) {
                            Stats stats = GetComponent<Stats>();
                            if (stats.GetOxy() != 100 || stats.GetMeal() == 0 || stats.GetWater() == 0) {
                                HintManager.instance.ShowHint(50);
                            } else {
                                // The clock runs over 1440 units. Between 720 and 780 with meal at
                                // least 90 the player naps 90 to 179 units; between 315 and 1170
                                // hint 49 is shown. Otherwise the player sleeps until a random
                                // time from 315 to 344, e.g. t 1300 with 330 drawn gives 470, and
                                // t 100 gives 230.
                                float t = FindObjectOfType<DayNight>().GetTime();
                                if (t > 720 && t < 780 && stats.GetMeal() >= 90) {
                                    FindObjectOfType<GameState>().Sleep(UnityEngine.Random.Range(90, 180));
                                } else if (t > 315 && t < 1170) {
                                    HintManager.instance.ShowHint(49);
                                } else {
                                    FindObjectOfType<GameState>().Sleep(t < 1170 ? UnityEngine.Random.Range(315, 345) - t : UnityEngine.Random.Range(315, 345) + 1440 - t, 
                                        v3iblock2.Value);
                                }
                            }
                            return;
                        }

                        // Openable objects (shells, cupboards, doors, traps and the listed
                        // furniture) live as GameObjects named "blockname#x#y#z", which is how
                        // they are found below.
                        if (bl.name.Contains("Shell") || bl.name.Contains("Oyster") || bl.name.Contains("Clam") || bl.name.Contains("Cupboard") ||
                            bl.IsDoor() ||
                            bl.name == "Bear Trap" || bl.name == "Rat Trap" || bl.name.EndsWith("Tansu") || bl.name.EndsWith("Zaisu")) {
                            GameObject go2;
                            GameObject goNeighbor = null;
                            bool pasca = false;
                            // The upper half of a door only forwards the click to the door object
                            // one cell down, and also looks for a second door beside it.
                            if (bl.name == "Door Up") {
                                go2 = GameObject.Find(map.GetBlock(v3iblock2.Value - Vector3i.up).block.name + "#" + v3iblock2.Value.x + "#" + (v3iblock2.Value.y - 1) + "#" + v3iblock2.Value.z);

                                //dvere up ide otvorit aj dole
                                Vector3i neigh = NeighborDoor((int)(go2.transform.eulerAngles.y));
                                Block blN = map.GetBlock(v3iblock2.Value - Vector3i.up + neigh).block;
                                if (blN && blN.IsDoor() && blN.name != "Door Up") {
                                    goNeighbor = GameObject.Find(blN.name + "#" + (v3iblock2.Value.x + neigh.x) + "#" + (v3iblock2.Value.y - 1) + "#" + (v3iblock2.Value.z + neigh.z));
                                }
                            } else {
                                // pasca comes from the object's Open component and marks a trap,
                                // which gets its own sounds and wear below.
                                go2 = GameObject.Find(bl.name + "#" + v3iblock2.Value.x + "#" + v3iblock2.Value.y + "#" + v3iblock2.Value.z);
                                pasca = go2.GetComponent<Open>().pasca;
                                if (bl.IsDoor()) {
                                    Vector3i neigh = NeighborDoor((int)(go2.transform.eulerAngles.y));
                                    Block blN = map.GetBlock(v3iblock2.Value + neigh).block;
                                    if (blN && blN.IsDoor() && blN.name != "Door Up") {
                                        goNeighbor = GameObject.Find(blN.name + "#" + (v3iblock2.Value.x + neigh.x) + "#" + v3iblock2.Value.y + "#" + (v3iblock2.Value.z + neigh.z));
                                    }
                                }
                            }

                            // Opening a door first tries the swing direction that matches the
                            // player's facing, then the opposite one. If both swings are blocked
                            // the door stays shut, and a neighbouring door swings the opposite way
                            // unless its own swing is blocked.
                            if (!go2.GetComponent<Open>().IsOpen && !go2.GetComponentInChildren<Animation>().isPlaying) {
                                if (pasca)
                                    Sound.Play(Sound.clip[213], Sound.LISTENER.GP);

                                bool dir;
                                bool p1, p2;
                                if (bl.IsDoor()) {
                                    // p1 and p2 come from the door's stored direction and choose
                                    // the axis and sign of the swing check in DoorBlocked.
                                    dir = CalculateDoorDir((int)(transform.rotation.eulerAngles.y), (int)(go2.transform.rotation.eulerAngles.y)); //hore
                                    p1 = ((byte)db.direction % 2) == 0;
                                    p2 = (byte)db.direction < 2;
                                } else {
                                    dir = false;
                                    p1 = p2 = false;
                                }
                                bool blocked = false;
                                if (bl.IsDoor() && DoorBlocked(go2, dir, p1, p2)) {
                                    dir = !dir;
                                    if (DoorBlocked(go2, dir, p1, p2)) {
                                        dir = !dir;
                                        blocked = true;
                                    }
                                }
                                if (!blocked)
                                    go2.GetComponent<Open>().OpenAnim(dir);
                                if (bl.IsDoor() && goNeighbor) {
                                    if (DoorBlocked(goNeighbor, !dir, p1, !p2)) {
                                        return;
                                    }
                                }
                                if (goNeighbor) {
                                    goNeighbor.GetComponent<Open>().OpenAnim(!dir);
                                }
                            } else if (go2.GetComponent<Open>().IsOpen && !go2.GetComponentInChildren<Animation>().isPlaying) {

                                // A door will not close while anything on doorOpenLayerMask is
                                // inside a 0.9 x 1.9 x 0.9 box in its cell. The neighbouring door
                                // is checked only after the first one has started closing.
                                if (bl.IsDoor() && Physics.CheckBox(go2.transform.position + Vector3.up * 0.5f, new Vector3(0.45f, 0.95f, 0.45f),
                                    Quaternion.identity, doorOpenLayerMask)) {
                                    return;
                                }
                                go2.GetComponent<Open>().CloseAnim();
                                if (bl.IsDoor() && goNeighbor && Physics.CheckBox(goNeighbor.transform.position + Vector3.up * 0.5f, new Vector3(0.45f, 0.95f, 0.45f),
                                    Quaternion.identity, doorOpenLayerMask)) {
                                    return;
                                }
                                if (goNeighbor) {
                                    goNeighbor.GetComponent<Open>().CloseAnim();
                                }

                                // Closing a trap costs one life and saves the state into the block
                                // data as ceil(life / 2) plus 8 while Open reports it open. For
                                // example life 5 drops to 4 and stores 2, or 10 if open.
                                if (pasca) {
                                    Sound.Play(Sound.clip[214], transform.position);
                                    go2.GetComponent<BoxCollider>().enabled = false;
                                    Open open = go2.GetComponent<Open>();
                                    open.enabled = true;
                                    open.life--;
                                    DataBlock dbb = Map.instance.GetBlock(v3iblock2.Value);
                                    dbb.data = (byte)(Mathf.Ceil(open.life / 2f) + (open.IsOpen ? 8 : 0));
                                    Map.instance.SetBlock(v3iblock2.Value, dbb);
                                }
                            }

                            // Any click on an openable object is consumed here, so nothing is
                            // placed or eaten on the same click.
                            return;
                        }
                    }
                }

                //bomba
                if (selectedBlock && !inventory.crafting) {
                    if (selectedBlock.canBeDamaged) {

                        // Placing needs no creature under the crosshair, no mob in a 0.7-unit box
                        // at the cell's centre, and no overlap between the player's collision box
                        // and the cell.
                        if (!go) {
                            Vector3i? v3iblock3 = GetCursor(false);
                            if (v3iblock3.HasValue && !Physics.CheckBox(((Vector3)v3iblock3.Value) + Vector3.one * 0.5f, 
                                    Vector3.one * 0.35f, Quaternion.identity, mobLayerMask)) {
                                characterMotor.character.pos = transform.position;
                                if (BoxCollision.GetContactBoxCharacter(v3iblock3.Value, characterMotor.character) == null //nikde v pohlade na mna
                                    ) {
                                    // A placed chest gets its object at the cell, named by
                                    // coordinates and marked moja, so that opening or breaking it
                                    // does not alarm the island's guards.
                                    if (selectedBlock.name == "Chest") {
                                        GameObject chestt = Instantiate(chest) as GameObject;
                                        chestt.transform.position = v3iblock3.Value;
                                        chestt.transform.name = "chest" + v3iblock3.Value.x +
                                            "," + v3iblock3.Value.y + "," + v3iblock3.Value.z;
                                        chestt.GetComponent<Chest>().moja = true;
                                    } else if (selectedBlock.name == "Explosive Block") {
                                        if (GameObject.Find(selectedBlock.name + "#" + v3iblock3.Value.x + "#" + v3iblock3.Value.y + "#" + v3iblock3.Value.z)) {
                                            return;
                                        }
                                    }

                                    // The block faces opposite to the player's view. Looking along
                                    // +z gives -forward (0,0,-1) and so BACKWARD.
                                    DataBlock db = new DataBlock(selectedBlock, GetDirection(-transform.forward));

                                    // Partner halves, water checks and item use happen only when
                                    // MapBuilder reports the main block was set.
                                    if (MapBuilder.SetBlockAndRebuild(map, (Vector3i)v3iblock3, db)) {

                                        StartCoroutine(CheckForAddingWater(true, (Vector3i)v3iblock3, map));

                                        // Doors and stone lamps add their upper block one cell
                                        // above. Beds and coffee tables add their F half at the
                                        // cell minus ToVector(direction), e.g. one cell toward -z
                                        // for FORWARD.
                                        if (selectedBlock.IsDoor()) {
                                            DataBlock db2 = new DataBlock(dvereUp, map.GetBlock(v3iblock3.Value).direction);
                                            MapBuilder.SetBlockAndRebuild(map, (Vector3i)(v3iblock3 + Vector3i.up), db2);
                                            StartCoroutine(CheckForAddingWater(true, (Vector3i)(v3iblock3 + Vector3i.up), map));
                                        } else if (selectedBlock.IsBed()) {
                                            BlockDirection bd = map.GetBlock(v3iblock3.Value).direction;
                                            DataBlock db2 = new DataBlock(bedF, bd);
                                            MapBuilder.SetBlockAndRebuild(map, (Vector3i)(v3iblock3 - ToVector(bd)), db2);
                                            StartCoroutine(CheckForAddingWater(true, (Vector3i)(v3iblock3 - ToVector(bd)), map));
                                        } else if (selectedBlock.IsStoneLamp()) {
                                            DataBlock db2 = new DataBlock(stoneLampUp, map.GetBlock(v3iblock3.Value).direction);
                                            MapBuilder.SetBlockAndRebuild(map, (Vector3i)(v3iblock3 + Vector3i.up), db2);
                                            StartCoroutine(CheckForAddingWater(true, (Vector3i)(v3iblock3 + Vector3i.up), map));
                                        }
                                        else if (selectedBlock.IsCoffeeTable()) {
                                            BlockDirection bd = map.GetBlock(v3iblock3.Value).direction;
                                            DataBlock db2 = new DataBlock(coffeeF, bd);
                                            MapBuilder.SetBlockAndRebuild(map, (Vector3i)(v3iblock3 - ToVector(bd)), db2);
                                            StartCoroutine(CheckForAddingWater(true, (Vector3i)(v3iblock3 - ToVector(bd)), map));
                                        }

                                        // In survival one of the placed item is used up and
                                        // counted in the building statistic.
                                        if (GameManager.survival) {
                                            inventory.RemoveItem(selectedBlock, false);
                                            statistika.OnKeyDown("stavanie");
                                        }
                                    }
                                }
                                //HINTS
                                if (GameManager.survival && !GameManager.mpl) {
                                    if (island == 8) {
                                        StrazcaTrigger strazcaTrigger = transform.GetComponentInChildren<StrazcaTrigger>();
                                        if (strazcaTrigger.GetStrazca() && !HintManager.instance.ShowHint(24)
                                            && !VillagerAI.Utok) {
                                            VillagerAI.Utok = true;
                                            FindObjectOfType<VillagerGenerator>().Spawn(true);
                                        }
                                    }
                                    if (island == 16) {
                                        StrazcaTrigger strazcaTrigger = transform.GetComponentInChildren<StrazcaTrigger>();
                                        if (strazcaTrigger.GetStrazca() && !HintManager.instance.ShowHint(33)
                                            && !TraderAI16.Utok) {
                                            TraderAI16.Utok = true;
                                        }
                                    }
                                    if (island == 18 || island == 42) {
                                        StrazcaTrigger strazcaTrigger = transform.GetComponentInChildren<StrazcaTrigger>();
                                        if (strazcaTrigger.GetStrazca() && !HintManager.instance.ShowHint(38) &&
                                            !TraderAI18.Utok) {
                                            TraderAI18.Utok = true;
                                        }
                                    }
                                    if (island == 44 || island == 45) {
                                        StrazcaTrigger strazcaTrigger = transform.GetComponentInChildren<StrazcaTrigger>();
                                        if (strazcaTrigger.GetStrazca() && !HintManager.instance.ShowHint(46) &&
                                            !AztecAI.Utok) {
                                            AztecAI.Utok = true;
                                        }
                                    }
                                    if (island == 47) {
                                        StrazcaTrigger strazcaTrigger = transform.GetComponentInChildren<StrazcaTrigger>();
                                        if (strazcaTrigger.GetStrazca() && !HintManager.instance.ShowHint(47) &&
                                            !AztecAI.Utok2) {
                                            AztecAI.Utok2 = true;
                                        }
                                    }
                                }
                            }
                        }
                    } else {
                        // Records what this click consumed: 1 for food, +2 for drink, so 3 means
                        // both. It chooses the sound and whether the item is removed.
                        short ic = 0; //nejde dat raz vodu a raz jedlo
                        //jedlo
                        if (selectedBlock.jedlo || selectedBlock.name == "Banana Sword") {

                            // Eating is refused while nemozesJest is set, and is skipped while in
                            // water or swimming.
                            if (GetComponent<Stats>().nemozesJest) {
                                HintManager.instance.ShowHint(58);
                            } else if (!GetComponent<Stats>().voVode) {
                                if (!motorSwiming.enabled) {
                                    // Food is eaten only below 100 meal. blockID 381 is excluded
                                    // here and handled by the oxygen branch instead.
                                    if (GetComponent<Stats>().meal < 100 && selectedBlock.blockID != 381)  {
                                        ic = 1;
                                        GetComponent<Stats>().AddMeal(selectedBlock.jedlo_int);
                                        if (selectedBlock.name == "Coconut")
                                        {
                                            statistika.OnKeyDown("coconut");
                                        }
                                        if (selectedBlock.name == "Red Mushroom")
                                        {
                                            GetComponent<Stats>().HPMinus(30);
                                        }
                                        // A Puffer doubles every "hlava"-tagged object only if the
                                        // timer is not running, always restarts the timer at 60 s
                                        // and halves HP, e.g. HP 80 loses 40.
                                        if (selectedBlock.name.Contains("Puffer")) 
                                        {
                                            if (hlavaTimer <= 0) { 
                                                 if (!GameManager.mpl)
                                                {
                                                    NastavZvukyVelkeHlavy(true);
                                                    GameObject.Find("Main Camera GP").GetComponent<CamMotionBlur>().Set(1);
                                                }

                                                GameObject[] hlava = GameObject.FindGameObjectsWithTag("hlava");
                                                foreach (GameObject hl in hlava) {
                                                    hl.transform.localScale *= 2f;
                                                }
                                            }
                                            hlavaTimer = 60f;
                                            GetComponent<Stats>().HPMinus((int)(GetComponent<Stats>().HP / 2));
                                        }
                                        FindObjectOfType<Level>().AddExp(1);
                                    } else if (GetComponent<Stats>().oxy == 100 && selectedBlock.blockID == 381) {

                                        inventory.SetBar(-2);
                                    }
                                }
                            } else {
                                // In water, item 381 adds oxygen limited by both the item's bar
                                // and the room left to 100. For example bar 30 and oxy 85 add 15,
                                // rounded up before AddOxy.
                                if (selectedBlock.blockID == 381) {
                                    float add = Mathf.Min(inventory.GetBar(), 100 - GetComponent<Stats>().oxy);
                                    if (add > 0) {
                                        Sound.Play(Sound.clip[250], Sound.LISTENER.TV);
                                        GetComponent<Stats>().AddOxy((int)Mathf.Ceil(add));
                                        inventory.SetBar(add);
                                    }
                                }
                            }
                        }

                        if (selectedBlock) {

                            // Drinking happens only on land and when not swimming.
                            if (selectedBlock.voda && !GetComponent<Stats>().voVode && !motorSwiming.enabled) {

                                if (GetComponent<Stats>().nemozesJest) {
                                    HintManager.instance.ShowHint(58);
                                } else if (!selectedBlock.ibaBuranie) {
                                    if ((GetComponent<Stats>().water < 100 && selectedBlock.voda_int > 0) ||
                                        (ic == 1 && selectedBlock.voda_int < 0))  {
                                        ic += 2;
                                        GetComponent<Stats>().AddWater(selectedBlock.voda_int);
                                        if (!inventory.craftingScreen.IsPageUnlocked(2) && GetComponent<Stats>().water == 100
                                            && selectedBlock.blockID == 25)
                                            inventory.craftingScreen.SetPageUnlocked(2);
                                    }
                                } else {
                                    // Container-type drink items pour from their bar: min(bar, 100
                                    // - water), truncated to an int and used only if at least 1.
                                    float add = Mathf.Min(inventory.GetBar(), 100 - GetComponent<Stats>().water);
                                    if (add >= 1) {
                                        ic += 2;
                                        GetComponent<Stats>().AddWater((int)add);
                                        inventory.SetBar(add);
                                    }
                                }

                            }

                            // The fuel canister tops up boats the player is on, to at most 105 HP.
                            // For example HP 100 with bar 20 adds 5 and takes 5 from the bar.
                            if (selectedBlock.ibaBuranie && selectedBlock.ostatne && selectedBlock.name == "Fuel Canister" &&
                                    GetComponent<Stats>().onBoat && GetComponent<Stats>().boat.id == 2) {
                                Boat[] boats = FindObjectsOfType<Boat>();
                                foreach (Boat b in boats) {
                                    if (b.playerIsOnBoat) {
                                        float add = Mathf.Min(inventory.GetBar(), 105 - b.HP);
                                        b.HP += add;
                                        ((BaseBoat)b).SetHPBar();
                                        inventory.SetBar(add);
                                    }
                                }
                            } else if (ic > 0) {
                                if (!selectedBlock.ibaBuranie || selectedBlock.name == "Banana Sword") {
                                    inventory.RemoveItem(selectedBlock, false);
                                }
                                
                                Sound.Play(Sound.clip[ic == 2 ? 249 : 14], Sound.LISTENER.TV);
                            } else if (selectedBlock.boat) { 

                                // Boats are placed where the view ray meets water within 10 units.
                                // A zero result means no water was hit and hint 52 is shown.
                                Ray bRay = new Ray(hlava.transform.position, hlava.transform.forward);
                                Vector3i waterPos = MapRayIntersection.RaycastWater(map, bRay, 10);
                                if (waterPos != Vector3.zero) {
                                    Vector3 test_box_size = Vector3.one;
                                    Vector3 test_box_size2 = Vector3.one;
                                    bool extraTest = true;
                                    // The test centre is the water cell's centre moved one unit
                                    // along the player's forward, since test_box_size.z is still 1
                                    // here.
                                    Vector3 waterPosV = Vector3.one * 0.5f + waterPos + transform.forward * test_box_size.z;

                                    float ang = transform.rotation.eulerAngles.y;
                                    Quaternion qut = Quaternion.Euler(0, ang, 0);
                                    // Each boat type has a flat box checked on boatTestLayerMask
                                    // and a 3.4-high box on boatTestDepthlyLayerMask; type 0 also
                                    // checks a box ahead of its bow.
                                    switch (selectedBlock.boat_int) {
                                        case 0: //velka lodka
                                            test_box_size = new Vector3(1.85f, 0.25f, 3.4f);
                                            test_box_size2 = new Vector3(1.85f, 3.4f, 3.4f);
                                            extraTest = !Physics.CheckBox(waterPosV + qut * new Vector3(0, 2.815f, 1.92f), new Vector3(1.5f, 3f, 0.6f), qut, boatTestLayerMask);
                                            break;
                                        case 1: //mala lodka
                                            test_box_size = new Vector3(0.6f, 0.25f, 2.7f);
                                            test_box_size2 = new Vector3(0.6f, 3.4f, 2.7f);
                                            break;
                                        case 2: //heli
                                            test_box_size = new Vector3(1.7f, 0.25f, 2.55f);
                                            test_box_size2 = new Vector3(1.7f, 3.4f, 2.55f);
                                            break;
                                    }

                                    if (!BaseBoat.EndOfMap(waterPosV) && extraTest && !Physics.CheckBox(waterPosV, test_box_size, qut, boatTestLayerMask)
                                        && !Physics.CheckBox(waterPosV, test_box_size2, qut, boatTestDepthlyLayerMask)) { //aby nestavali v iny !!!!
                                        if (GameManager.survival) {
                                            // Boats spawn at height 20.8 facing the player's yaw.
                                            // Type 2 starts with 5 HP and the others with 100.
                                            BoatGenerator.instance.Spawn(selectedBlock.boat_int, new Vector3(waterPosV.x, 20.8f, waterPosV.z), ang,
                                                selectedBlock.boat_int == 2 ? 5 : 100, 0, false);
                                            inventory.RemoveItem(selectedBlock, false);
                                        } else {
                                            // In creative, spawning needs pocetBoat above 1 and
                                            // spends one from the shared counter instead of an
                                            // item.
                                            if (Inventory.pocetBoat > 1) {
                                                --Inventory.pocetBoat;
                                                Inventory.instance.SetBoat(Inventory.pocetBoat);
                                                BoatGenerator.instance.Spawn(selectedBlock.boat_int, new Vector3(waterPosV.x, 20.8f, waterPosV.z), ang,
                                                    selectedBlock.boat_int == 2 ? 5 : 100, 0, false);
                                            }
                                        }
                                    } else {
                                        HintManager.instance.ShowHint(51);
                                    }
                                } else {
                                    HintManager.instance.ShowHint(52);
                                }
                            } else if (selectedBlock.ostatne && selectedBlock.name == "World Map") {
                                print("World Map");
                                inventory.AddMap();
                                FindObjectOfType<Mapa>().Show(true, false);
                            } else if (selectedBlock.ostatne && selectedBlock.name == "Local Map") {
                                print("Local Map");
                                inventory.AddMap();
                                FindObjectOfType<Mapa>().Show(false, true);
                            } else if (selectedBlock.ostatne && selectedBlock.name == "Colored Local Map") {
                                print("Colored Local Map");
                                inventory.AddMap();
                                FindObjectOfType<Mapa>().Show(false, false);
                            } else if (selectedBlock.ostatne && selectedBlock.name == "Lantern") {
                                inventory.AddLanternBar();
                                LampasSvetlo();
                            } else if (selectedBlock.ostatne && selectedBlock.name == "Compass") {
                                inventory.AddCompass();
                                CompassOn();
                            } else if (selectedBlock.ostatne && selectedBlock.name == "Binocular" && GetComponent<CameraController>().mode == 0) {
                                inventory.AddBinocular();
                            } else if (selectedBlock.ostatne && selectedBlock.blockID >= 430 && selectedBlock.blockID <= 440 && MobGenerator.instance != null && Inventory.pocetAnimalsCretive > 1) {
                                RaycastHit rayhit;
                                int layer;
                                // The water layer (4) and the cave-floor layer (29) are only
                                // raycast against in survival or when the island wants water.
                                if (GameManager.survival || IslandGenerator.wantWater) {
                                    layer = 1 << 4 | 1 << 22 | 1 << 28 | 1 << 29;
                                } else {
                                    layer = 1 << 22 | 1 << 28;
                                }
                                if (Physics.Raycast(hlava.transform.position, hlava.transform.forward, out rayhit, distance, layer)) {
                                    // On a cave floor the hit surface must face up (dot above
                                    // 0.95) and half a unit above it must be free of mobs.
                                    if (rayhit.collider.gameObject.layer == 29) {//cave floor
                                        if (Vector3.Dot(rayhit.normal, rayhit.collider.transform.up) > 0.95f && 
                                            !Physics.CheckBox(rayhit.point + rayhit.collider.transform.up * 0.5f,
                                            Vector3.one * 0.35f, rayhit.collider.transform.rotation, mobLayerMask)) {
                                            --Inventory.pocetAnimalsCretive;
                                            Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
                                            MobGenerator.instance.SpawnCreative((int)selectedBlock.damage, rayhit.point.x, rayhit.point.y, rayhit.point.z, true);
                                        }
                                    } else if (rayhit.collider.gameObject.layer == 4) { //water
                                        bool inWave;
                                        Ceto.Ocean.Instance.QueryWaves(rayhit.point.x, rayhit.point.z, out inWave);
                                        // On calm water the creature spawns half a unit below the
                                        // hit point. Inside a wave the targeted cell is used
                                        // instead.
                                        if (!inWave) { //horizontalne
                                            if (Vector3.Dot(rayhit.normal, rayhit.collider.transform.up) > 0.95f && 
                                                !Physics.CheckBox(rayhit.point + rayhit.collider.transform.up * 0,
                                                Vector3.one * 0.35f, rayhit.collider.transform.rotation, mobLayerMask)) {
                                                --Inventory.pocetAnimalsCretive;
                                                Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
                                                MobGenerator.instance.SpawnCreative((int)selectedBlock.damage, rayhit.point.x, rayhit.point.y - 0.5f, rayhit.point.z, true);
                                            }
                                        } else { //vertikalne
                                            Vector3i? v3iblock3 = GetCursor(false);
                                            if (v3iblock3.HasValue && !Physics.CheckBox(((Vector3)v3iblock3.Value) + Vector3.one * 0.5f, Vector3.one * 0.35f, Quaternion.identity, mobLayerMask)) {
                                                --Inventory.pocetAnimalsCretive;
                                                Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
                                                MobGenerator.instance.SpawnCreative((int)selectedBlock.damage,
                                                    0.5f + v3iblock3.Value.x, v3iblock3.Value.y + 0.05f, 0.5f + v3iblock3.Value.z, true);
                                            }
                                        }
                                    } else {
                                        // On any other surface the creature spawns at the centre
                                        // of the cell in front of the hit block, 0.05 above its
                                        // floor.
                                        Vector3i? v3iblock3 = GetCursor(false);
                                        if (v3iblock3.HasValue && !Physics.CheckBox(((Vector3)v3iblock3.Value) + Vector3.one * 0.5f, Vector3.one * 0.35f, Quaternion.identity, mobLayerMask)) {
                                            --Inventory.pocetAnimalsCretive;
                                            Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
                                            MobGenerator.instance.SpawnCreative((int)selectedBlock.damage,
                                                0.5f + v3iblock3.Value.x, v3iblock3.Value.y + 0.05f, 0.5f + v3iblock3.Value.z, true);
                                        }
                                    }
                                }
                            } else if (selectedBlock.oblecenie) {
                                inventory.Armor();
                            }
                        }
                    }
                }
            }

        }

        // Reset before the block cursor update, which stores the distance to the hit block or 100
        // on a miss for the next frame's object raycast.
        dis = 100;

        if (!inventory.crafting) {
            if (!GameManager.mpl || GameManager.mpmode != 2) {
                Vector3i? v3iblock3 = GetCursor(true, out dis); //true = blok v ktorom je objekt
                cursor.SetActive(v3iblock3.HasValue);
                if (v3iblock3.HasValue) {
                    cursor.transform.position = ((Vector3)v3iblock3.Value) + Vector3.one / 2f;
                    Block bl = map.GetBlock(v3iblock3.Value).block;
                    // The cursor switches to the leaf material when the targeted block is a leaf.
                    cursor.GetComponent<Renderer>().material = bl && bl.IsLeaf() ? cursorLeafMat : cursorNormalMat;
                }
            }
        }

        // Releasing use stops the repeat timer and lets the rod update its reel state unless a
        // fish is being pulled.
        if (Options1.instance.CreateUse_KeyUp() || (start2 && !Options1.instance.CreateUse_Key())) {
            if (!tahamrybu)
                rod.CheckNavijak();
            cas2 = 0;
            start2 = false;
        }

        if (GameManager.survival) {

            // A fresh attack press in survival either starts a bow draw or starts charging the
            // rod.
            if (!Cursor.visible && Options1.instance.DestroyAttack_KeyDown() && !Options1.instance.DestroyAttack_KeyUp() && !GameState.IsPause && !inventory.crafting 
                && selectedBlock) {
                // A draw starts only when casTahaj is 0, the lantern is off, there is no zoom and
                // the player is neither in water nor swimming.
                if (!rodHeld && casTahaj == 0) { //bow
                    bool isBow = selectedBlock.name.EndsWith("Bow");
                    bool isArrow = selectedBlock.sip;
                    if (isBow || isArrow) {
                        if (!lampas.activeSelf && GetComponent<Dalekohlad>().zoomID == 0 && !GetComponent<Stats>().voVode && !motorSwiming.enabled) {
                            // FindBow returns 0 for no bow and 2 for an iron bow, which raises
                            // CasDamage by 30 percent.
                            int bow = inventory.FindBow(isBow);
                            if (bow != 0) {
                                int arrow = inventory.FindArrow(isArrow);
                                if (isArrow && selectedBlock == null) {
                                    poslednysip = true;
                                }
                                if (arrow != 0) {
                                    iron_bow = bow == 2;
                                    statistika.OnKeyDown("arrow");
                                    // The arrow is parented to the left arm at a fixed pose with
                                    // gravity off, so it follows the arm until release.
                                    GameObject arrowP = Instantiate(Arrow[arrow - 1]) as GameObject;
                                    arrowP.GetComponent<ArrowPlayerAttack>().build = this;
                                    arrowP.GetComponent<ArrowPlayerAttack>().inv = inventory;
                                    arrowP.GetComponent<Rigidbody>().useGravity = false;
                                    arrowP.name = "Arrow" + ArrowId;
                                    arrowP.transform.parent = armLeft.transform;
                                    arrowP.transform.localPosition = new Vector3(4.31f, 3.072f, 10.48f);
                                    arrowP.transform.localEulerAngles = new Vector3(355, 3, 0);
                                    transform.GetComponentInChildren<CamAnimation>().Shooting(0);
                                    newarrow = arrowP;
                                    ArrowId++;

                                    canShoot = true;
                                    Sound.Play(Sound.clip[129], "bowSound", Sound.LISTENER.GP);

                                    // The bar's maximum 0.5 matches the draw-time cap, so a full
                                    // bar means a full draw.
                                    powerBar.transform.position = inventory.GetPowerBarPos(isBow);
                                    powerBar.GetComponent<Bar>().max = 0.5f;
                                    powerBar.GetComponent<Bar>().SetVal(0f);
                                    powerBar.SetActive(true);
                                } else {
                                    canShoot = false;
                                }
                            } else {
                                canShoot = false;
                            }
                            
                        } else {
                            canShoot = false;
                        }
                    } else {
                        canShoot = false;
                    }

                } else if (!GetComponent<Stats>().voVode && !motorSwiming.enabled && rod.power == 0 && !rod.nahodene && !tahamrybu) {
                    // Rod charging starts only when the rod is idle (no power, not cast, no fish
                    // being pulled) and the player is not in water.
                    powerBar.transform.position = inventory.GetPowerBarPos();
                    powerBar.GetComponent<Bar>().max = maxRodPower;
                    powerBar.GetComponent<Bar>().SetVal(0f);
                    powerBar.SetActive(true);
                    rod.anim = true;
                    rodpower = 1;
                    mozemNahodit = true;
                }
            }

            // While a drawn arrow is held below height 20.7 in water, its third child is switched
            // off and ArrowPlayerAttack.changeProperty is set.
            if (canShoot && GetComponent<Stats>().voVode) {
                if (gameObject.transform.position.y < 20.7f && newarrow) {
                    newarrow.transform.GetChild(2).gameObject.SetActive(false);
                    newarrow.GetComponent<ArrowPlayerAttack>().changeProperty = true;
                }
            }



            // Holding attack with the rod adds one power per frame while inventory.SetBar(0.06f)
            // succeeds. From 1 it takes 64 frames to reach 65.
            if (!rodInUse && mozemNahodit && Options1.instance.DestroyAttack_Key() && !GameState.IsPause && !inventory.crafting) {
                if (selectedBlock && selectedBlock.blockID == 294 && !GetComponent<Stats>().voVode && !motorSwiming.enabled) {
                    if (rodpower > 0 && rodpower < maxRodPower) {
                        ++rodpower;
                        if (inventory.SetBar(0.06f)) {
                            powerBar.GetComponent<Bar>().SetVal(rodpower);
                            if (!powerBar.activeSelf)
                                powerBar.SetActive(true);
                        }  else {
                            powerBar.SetActive(false);
                        }
                    }
                } else {
                    // Switching away from the rod while charging cancels the charge and the rod's
                    // animation.
                    if (rodpower > 0) {
                        rodpower = 0;
                        powerBar.SetActive(false);
                        if (selectedBlock && selectedBlock.blockID == 294 && rod.anim) {
                            rod.anim = false;
                            rod.power = 0;
                        }
                    }
                }
            }

            //normal things
            if (!canShoot && rodpower == 0 && !rodHeld && go && !inventory.crafting) {
                // Creature attacks happen on a fresh press only, and only once per animHit window.
                if (!Cursor.visible && Options1.instance.DestroyAttack_KeyDown() && !Options1.instance.DestroyAttack_KeyUp()) {
                    if (animHit) {
                        float amount;
                        // Tool damage is taken from the item. Swords deal double and drain 0.03 of
                        // their bar, other tools drain 0.1. An empty hand or an arrow deals 1.
                        if (selectedBlock && !selectedBlock.sip) {
                            amount = selectedBlock.damage;

                            if (selectedBlock.ibaBuranie && !selectedBlock.ostatne && !selectedBlock.voda) {
                                if (selectedBlock.name.EndsWith("Sword")) { //meč
                                    amount *= 2f;
                                    inventory.SetBar(0.03f);
                                } else {
                                    inventory.SetBar(0.1f);
                                }
                            }

                        } else {
                            amount = 1;
                        }

                        if (selectedBlock && selectedBlock.name == "Pigaxe") { //kirkelnek lepsie zvuky
                            PlayPigaxe();
                        }

                        animHit = false;
                        Sound.Play(Sound.clip[248], go, 0.5f);


                        // Each tag maps to the component that takes the hit. Most use
                        // IDamegable.Hit with the player's position, a factor of 1 and a push of
                        // 1500.
                        if (go.transform.tag == "boat") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                        } else if (go.transform.tag == "mob" || go.transform.tag == "enemyTrap") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            // With petUpgrade 2 the pet joins attacks, except on a MobAIOld whose
                            // id is 8.
                            if (Inventory.petUpgrade == 2) {
                                MobAIOld m = go.GetComponent<MobAIOld>();
                                if (!m || m.id != 8) { //neutocim na svadobnu hroboku
                                    PetAI.instance.Attack(go, false);
                                }
                            }
                        } else if (go.transform.tag == "mobpart") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                        } else if (go.transform.tag == "enemy") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "enemy1") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);

                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "villager") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            // Villagers and trader0 are only attacked by the pet once
                            // VillagerAI.Utok is set.
                            if (Inventory.petUpgrade == 2 && VillagerAI.Utok) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "enemyNightBuilder1") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "enemyNightBuilder2") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "enemyNightBuilder3") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "enemyNightShooter") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "enemy2") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "shark") {
                            go.GetComponent<SharkAI>().Hit(amount, 1);
                        } else if (go.transform.tag == "eagle") {
                            // Hitting the eagle by hand clears EagleBow and asks the Steam stats
                            // to update.
                            SteamStatsAndAchievements.EagleBow = false;
                            steam.OnChangeSomething();
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                        } else if (go.transform.tag == "fish") {
                            go.GetComponent<FishAI>().Hit(amount, 1);
                        } else if (go.transform.tag == "SpiderMother") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "trader0") { //zabil : DDD
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2 && VillagerAI.Utok) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "trader1") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "trader2" || go.transform.tag == "trader3") { //chudaks
                            // trader2 and trader3 take the hit through the two-argument Hit, and
                            // the pet joins only once TraderAI18.Utok is set.
                            go.GetComponent<IDamegable>().Hit(amount, 1);
                            if (Inventory.petUpgrade == 2 && TraderAI18.Utok) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "builder16") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "shooter16") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "scorpion") { //chudaks
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                        } else if (go.transform.tag == "ScorpionMother") { //chudaks
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "monkey") { //chudaks
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "squid") {
                            go.GetComponent<SquidAI>().Hit(amount, 1);
                        } else if (go.transform.tag == "villagerO") { //zabil : DDD
                            go.GetComponent<VillagerOAI>().Hit(amount, 1);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "raya") {
                            go.GetComponent<RayaAI>().Hit(amount, 1);
                        } else if (go.transform.tag == "pancier" && !go.transform.parent.GetComponent<MobAIOld>().pancier) {
                            go.GetComponent<Animation>().Play("in");
                            go.transform.parent.GetComponent<MobAIOld>().InDaPancier = go.transform.parent.position;
                            go.transform.parent.GetComponent<MobAIOld>().pancier = true;
                        } else if (go.transform.tag == "Player" && (!GameManager.mpl || GameManager.mpmode != 2)) {
                            go.GetComponent<Stats>().HPMinus(amount, transform.position);
                        } else if (go.transform.tag == "aztecBuilder") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                // Aztec groups are only attacked by the pet once their island's
                                // alarm flag is set: Utok2 on island 47, Utok elsewhere.
                                if (island == 47 ? AztecAI.Utok2 : AztecAI.Utok) {
                                    PetAI.instance.Attack(go, false);
                                }
                            }
                        } else if (go.transform.tag == "aztecVillager") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                if (island == 47 ? AztecAI.Utok2 : AztecAI.Utok) {
                                    PetAI.instance.Attack(go, false);
                                }
                            }
                        } else if (go.transform.tag == "aztecArcher") {
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                if (island == 47 ? AztecAI.Utok2 : AztecAI.Utok) {
                                    PetAI.instance.Attack(go, false);
                                }
                            }
                        } else if (go.transform.tag == "aztecShaman" || go.transform.tag == "aztecTrader") {
                            go.GetComponent<AztecWomanTraderAI>().Hit(amount, 1);
                            if (Inventory.petUpgrade == 2) {
                                if (island == 47 ? AztecAI.Utok2 : AztecAI.Utok) {
                                    PetAI.instance.Attack(go, false);
                                }
                            }
                        } else if (go.transform.tag == "cannibalBoss") {
                            // Hitting the cannibal boss by hand sets BossIne for Steam.
                            SteamStatsAndAchievements.BossIne = true;
                            steam.OnChangeSomething();
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "gorilla") { //chudaks
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                PetAI.instance.Attack(go, false);
                            }
                        } else if (go.transform.tag == "xavier") { //chudaks
                            go.GetComponent<IDamegable>().Hit(amount, 1);
                        } else if (go.transform.tag == "bunny") { //chudaks
                            go.GetComponent<IDamegable>().Hit(amount, transform.position, 1, 1500f, 0.0f);
                            if (Inventory.petUpgrade == 2) {
                                // Bunnies on island 47 are only attacked by the pet after Utok2 is
                                // set.
                                if (island != 47 || AztecAI.Utok2) {
                                    PetAI.instance.Attack(go, false);
                                }
                            }
                        } else if (go.transform.tag == "kraken") { //chudaks
                            steam.OnChangeSomething();
                            go.GetComponent<KrakenAI>().Hit(amount, 1, false);
                        }
                    }
                    //to zababa hrac rukou
                    transform.GetComponentInChildren<CamAnimation>().Craft();

                }
                // Whenever a creature is under the crosshair in survival, the block cursor is
                // hidden, any dig is saved and the frame ends, so blocks behind the creature are
                // not dug.
                cursor.SetActive(false);
                if (puklina.activeSelf) {
                    if (canPuk())
                        HPToByte();
                    if (canPuk2()) {
                        Chunk chunk = Map.instance.grid.Get(WorldPosition.ToChunkPosition(v3iblock.Value));
                        if (chunk != null) {
                            chunk.GetChunkRendererInstance().SetDirtyPuklina();
                        }
                    }
                    v3iblock = new Vector3i(-1, -1, -1);
                    puklina.SetActive(false);
                }
                return;
            }
        } else {
            // In creative a click on a creature kills it through KillOnHit and ends the frame.
            if (go != null && !inventory.crafting && 
                !Cursor.visible && Options1.instance.DestroyAttack_KeyDown() && !Options1.instance.DestroyAttack_KeyUp()) {
                if (animHit) {
                    animHit = false;
                    Sound.Play(Sound.clip[248], go, 0.5f);

                    IDamegable dmgbl = go.GetComponent<IDamegable>();
                    if (dmgbl != null) {
                        dmgbl.KillOnHit(0, transform.position, 1, 1500f, 0);
                    }
                }
                return;
            }
        }

        //strielanie
        if (GameManager.survival && !rodHeld && !inventory.crafting &&
        Options1.instance.DestroyAttack_Key() && !GameState.IsPause) {
            // poslednysip keeps the draw going even if the selected item changes during the draw.
            if ((selectedBlock && (selectedBlock.name.EndsWith("Bow") || selectedBlock.sip)) || poslednysip) {
                if (canShoot && newarrow && !siZlomil) {
                    if (!powerBar.activeSelf)
                        powerBar.SetActive(true);
                    // For the first 0.2 s of the draw the arrow slides back along its axis at one
                    // unit per second, 0.2 units in all.
                    if (casTahaj < 0.5f) {
                        casTahaj += Time.deltaTime;
                        powerBar.GetComponent<Bar>().SetVal(casTahaj);
                        if (casTahaj < 0.2f) {
                            newarrow.transform.position -= newarrow.transform.TransformDirection(Vector3.forward) * 1f * Time.deltaTime;
                        }
                    } else { //zamieraj
                        // After a full draw, aim assist runs when autoaim is on or the use key is
                        // held. Otherwise any locked target is dropped.
                        if (Options1.instance.autoaim || Options1.instance.CreateUse_Key()) {
                            if (otherPlayer != null) {
                                float distanceA = Vector3.Distance(otherPlayer.position, newarrow.transform.position);
                                if (distanceA < 60) {
                                    Vector2 ddd = new Vector2(newarrow.transform.parent.forward.x, newarrow.transform.parent.forward.z); //smer hraca
                                    Vector3 onother = otherPlayer.TransformDirection(otherPlayer.GetComponent<CharacterInputController>().direction);
                                    // The other player's predicted position is its position plus
                                    // its input direction scaled by distance / 7.5. At 30 units
                                    // the lead is four times the direction vector.
                                    Vector2 onother1 = distanceA / 7.5f * new Vector2(onother.x, onother.z); //distancia od hraca a smer hraca
                                    Vector2 player = new Vector2(otherPlayer.position.x + onother1.x , otherPlayer.position.z + onother1.y); //miesto kde sa prvdepodopne pohne
                                    Vector2 arrow = new Vector2(newarrow.transform.position.x, newarrow.transform.position.z); //pozicia sipu
                                    Vector2 dir = player - arrow; //smerovy vektor , kde sa muze pohnut

                                    // If the prediction is within 20 degrees of the view,
                                    // MouseLook turns toward it by that angle. The sign comes from
                                    // the 2D cross product. Farther off, general target search
                                    // takes over.
                                    float a = Vector2.Angle(ddd, dir);
                                    if (a < 20) {//player, otherplayer
                                        bool left = (-ddd.x * dir.y + ddd.y * dir.x) > 0.0f;

                                        GetComponent<MouseLook>().SetDAngle(left ? a : -a);
                                    } else {
                                        AimTarget(newarrow.transform);
                                    }
                                } else {
                                    AimTarget(newarrow.transform);
                                }
                            } else {
                                AimTarget(newarrow.transform);
                            }
                        } else {
                            if (aimTarget != null)
                                aimTarget = null;
                        }
                    }

                    // Both arms copy krk's rotation while drawing, so the arrow points where the
                    // head looks.
                    Transform tr1 = armLeft.transform;
                    Quaternion ary = krk.transform.rotation;
                    armRight.transform.rotation = ary;
                    tr1.rotation = ary;

                    // Holding the draw drains 0.02 of the bow or arrow bar each frame.
                    inventory.SetBar(0.02f, true, selectedBlock && selectedBlock.name.EndsWith("Bow"));
                }
            }
        }

        // Digging runs only with a hidden mouse cursor, no bow draw, no rod charge or rod in hand,
        // and no crafting screen.
        if (!Cursor.visible && !canShoot && rodpower == 0 && !rodHeld && !inventory.crafting) { 
            if ((Options1.instance.DestroyAttack_Key() && GameManager.survival) || (Options1.instance.DestroyAttack_Key() &&
            !GameManager.survival && cas > 1) || (Options1.instance.DestroyAttack_KeyDown() && !GameManager.survival && cas < 1)) {
                // Creative destruction repeats every 0.05 s once the key has been held a second,
                // in the same way as cas2 does for use.
                if (!GameManager.survival && cas > 1)
                    cas = 0.95f;
                Vector3i? v3iblock2 = GetCursor(true);
                start = true;
                if (v3iblock2.HasValue) {
                    Block bl = map.GetBlock(v3iblock2.Value).block;
                    blockd = map.GetBlock(v3iblock2.Value);
                    if (bl) {

                        if (animHit) {
                            animHit = false;
                            Sound.Play(Sound.clip[0], 0.5f, Sound.LISTENER.GP);
                            if (GameManager.survival) {
                                // Swinging with a tool below the block's drop damage rumbles at 20
                                // per missing damage point, at least 1. Minimum 2 with damage 1
                                // gives 20.
                                float dif = bl.minDamageNaVypadnutie - (selectedBlock ? selectedBlock.damage : 1);
                                if (dif > 0) {
                                    GetComponent<Stats>().PlayRumble(Mathf.Max(1, (int)(dif * 20f)), false);
                                }
                            }
                        }
                        transform.GetComponentInChildren<CamAnimation>().Craft();
                        if (GameManager.survival) {
                            // A new target cell starts a fresh dig. When the overlay applies,
                            // puknutie is rebuilt from the stored data, e.g. hp 3 and data 10 give
                            // (3 - 10 / 5) / 0.75 + 0.2 = 1.53, so stage 1.
                            if (v3iblock != v3iblock2) {
                                lastselectedBlock = selectedBlock;
                                v3iblock = v3iblock2;
                                time = 0;
                                if (canPuk())
                                    puknutie = blockd.data > 0 ? (int)((blockd.block.hp - blockd.data / (mojeBity / blockd.block.hp)) / 
                                        (blockd.block.hp / pukTex) + 0.2f) : 0;
                                // Only ground, cube, ladder and wood blocks that canBeDamaged show
                                // the puklina object. Other blocks are dug without it.
                                if (bl.canBeDamaged) {
                                    if (bl is GroundBlock || bl is CubeBlock || bl is LadderBlock || bl is WoodBlock) {
                                        if (bl.blockID == 510 || bl.blockID == 511) {//spadena granatova zaba
                                            HintManager.instance.ShowHint(60);
                                        }

                                        puklinaTexId = 0;
                                        desatinka = bl.hp / puklinaTex.Length;
                                        puklina.transform.position = (Vector3)v3iblock2 + Vector3.one / 2f;
                                        puklina.GetComponent<Renderer>().material.mainTexture = puklinaTex[puklinaTexId];

                                        // Particle colours are sampled from the icon away from a
                                        // one-eighth border. A 64-pixel icon samples from 8 to 55.
                                        int xx = bl.icon.width;
                                        int xx2 = xx / 8;
                                        int xx3 = xx - xx2;
                                        (sparkss.GetComponent<ParticleRenderer>().materials[0].mainTexture as Texture2D).SetPixels(bl.icon.GetPixels(
                                                    UnityEngine.Random.Range(xx2, xx3), UnityEngine.Random.Range(xx2, xx3), 2, 2));
                                        (sparkss.GetComponent<ParticleRenderer>().materials[0].mainTexture as Texture2D).Apply(false);
                                        (sparkss2.GetComponent<ParticleRenderer>().materials[0].mainTexture as Texture2D).SetPixels(bl.icon.GetPixels(
                                                    UnityEngine.Random.Range(xx2, xx3), UnityEngine.Random.Range(xx2, xx3), 2, 2));
                                        (sparkss2.GetComponent<ParticleRenderer>().materials[0].mainTexture as Texture2D).Apply(false);
                                        puklina.SetActive(true);
                                    } else {
                                        puklina.SetActive(false);
                                    }
                                } else {
                                    puklina.SetActive(false);
                                }
                            } else {
                                // Changing the held item on the same cell saves the progress and
                                // clears the target, so the next frame restarts the dig with the
                                // new tool.
                                if (lastselectedBlock != selectedBlock) {
                                    if (canPuk())
                                        HPToByte();
                                    if (canPuk2()) {
                                        Chunk chunk = Map.instance.grid.Get(WorldPosition.ToChunkPosition(v3iblock.Value));
                                        if (chunk != null) {
                                            chunk.GetChunkRendererInstance().SetDirtyPuklina();
                                        }
                                    }
                                    v3iblock = new Vector3i(-1, -1, -1);
                                    puklina.SetActive(false);
                                } else {
                                    if (bl.canBeDamaged) {
                                        // Shells, oysters and clams: an open one breaks after 0.1
                                        // and drops with pravdepZiskaniaNovehoItemu, while a
                                        // closed one takes its full hp and drops nothing.
                                        if (bl is GameObjectBlock && (bl.name.Contains("Shell") || bl.name.Contains("Oyster") || bl.name.Contains("Clam"))) { //lastura
                                            if (shell) {
                                                pradepodobnost = -1;
                                                hp = 0.10f;
                                                if (GameObject.Find(bl.name + "#" + v3iblock2.Value.x + "#" + v3iblock2.Value.y + "#" + v3iblock2.Value.z).
                                                    GetComponent<Open>().IsOpen) {
                                                    pradepodobnost = bl.pravdepZiskaniaNovehoItemu;
                                                }
                                                else {
                                                    hp = bl.hp;
                                                }
                                                shell = false;
                                            }
                                            if (time >= hp) {
                                                if (Options1.instance.smallcubes && CutCube.createCutCube != null) { //robi cutcubes !!!
                                                    CutCube.createCutCube((Vector3)v3iblock2.Value + Vector3.one * 0.5f, bl.name);
                                                }
                                                if (UnityEngine.Random.value <= pradepodobnost) {
                                                    // The drop also needs the tool's damage to reach the
                                                    // block's minDamageNaVypadnutie.
                                                    if (bl.minDamageNaVypadnutie <= (selectedBlock ? selectedBlock.damage : 1)) {
                                                        GameObject smallCube = Instantiate(_smallCube, ((Vector3)v3iblock2) +
                                                            new Vector3(0.25f * UnityEngine.Random.Range(1, 4), 0.25f, 0.25f * UnityEngine.Random.Range(1, 4)),
                                                            new Quaternion(0f, 0f, 0f, 0f)) as GameObject;
                                                        if (bl.newItem) {
                                                            smallCube.GetComponent<SmallCubeCollision>().block = bl.newItem;
                                                        } else {
                                                            smallCube.GetComponent<SmallCubeCollision>().block = bl;
                                                        }
                                                        // With petId other than 1 and no pet upgrade, the
                                                        // pet is sent after the dropped item.
                                                        if (Inventory.petId != 1 && Inventory.petUpgrade == 0) {
                                                            inventory.PetZaBananom(Inventory.petId, smallCube);
                                                        }
                                                    }
                                                }
                                                time = 0;
                                                puklina.SetActive(false);

                                                MapBuilder.SetBlockAndRebuild(map, (Vector3i)v3iblock2, prazdny);
                                                if (GameManager.survival) {
                                                    statistika.OnKeyDown("buranie");
                                                }
                                                StartCoroutine(CheckForAddingWater(true, (Vector3i)v3iblock2, map));
                                            } else {
                                                // Blocks without canPuklina show progress only
                                                // through the puklina object's texture, and only for
                                                // ground and cube blocks.
                                                if (bl.canPuklina == false) {
                                                    if (bl is GroundBlock || bl is CubeBlock) {
                                                        if ((int)(time / desatinka) != puklinaTexId) {
                                                            puklinaTexId = (int)(time / desatinka);
                                                            puklina.GetComponent<Renderer>().material.mainTexture = puklinaTex[puklinaTexId];
                                                        }
                                                    }
                                                }
                                                float dmg = 1;
                                                if (selectedBlock && !selectedBlock.sip) {
                                                    dmg = selectedBlock.damage;

                                                    if (selectedBlock.ibaBuranie && !selectedBlock.ostatne && !selectedBlock.voda) {
                                                        inventory.SetBar(0.001f * bl.hp);
                                                    }
                                                }
                                                // Damage accumulates as seconds times tool damage,
                                                // so damage 2 breaks a block in half the time.
                                                time += Time.deltaTime * dmg;
                                            }
                                        } else if (time >= (blockd.data > 0 ? blockd.data / mojeBity * bl.hp : bl.hp)) { 
                                            // A partly damaged block breaks once time reaches data
                                            // / 15 times hp (data 10 and hp 3 give 2). The drop
                                            // chance is scaled by newItemProbability clamped to 11
                                            // and divided by 11, which grows only with hits strong
                                            // enough to set nip.
                                            float graphPr = blockd.data == 0 ? 1 : Mathf.Clamp((int)blockd.newItemProbability, 0, 11) / 11f;
                                            float pr = UnityEngine.Random.value;
                                        
                                            if (Options1.instance.smallcubes && CutCube.createCutCube != null) { //robi cutcubes !!!
                                                    CutCube.createCutCube((Vector3)v3iblock2.Value + Vector3.one * 0.5f, bl.name);
                                                }
                                            // A draw above graphPr drops nothing, and with an
                                            // empty hand or a damage-1 tool hint 6 is shown.
                                            if (pr <= graphPr) {
                                                
                                                if (pr <= bl.pravdepZiskaniaNovehoItemu * graphPr) {
                                                    


                                                    Block blockPom;
                                                    // Breaking the upper half of a door drops the item
                                                    // of the block below it.
                                                    if (bl.name == "Door Up") {
                                                        blockPom = map.GetBlock(v3iblock2.Value - Vector3i.up).block;
                                                    } else {
                                                        blockPom = bl;
                                                    }

                                                    GameObject smallCube = Instantiate(_smallCube, ((Vector3)v3iblock2) +
                                                        new Vector3(0.25f * UnityEngine.Random.Range(1, 4), 0.25f, 0.25f * UnityEngine.Random.Range(1, 4)),
                                                        new Quaternion(0f, 0f, 0f, 0f)) as GameObject;

                                                    
                                                    if (blockPom.newItem) {
                                                        smallCube.GetComponent<SmallCubeCollision>().block = blockPom.newItem;

                                                    } else {
                                                        smallCube.GetComponent<SmallCubeCollision>().block = blockPom;
                                                    }
                                                    if (Inventory.petId != 1 && Inventory.petUpgrade == 0) {
                                                        inventory.PetZaBananom(Inventory.petId, smallCube);
                                                    }
                                                }
                                            } else {
                                                if ((selectedBlock ? selectedBlock.damage : 1) == 1) {
                                                    HintManager.instance.ShowHint(6);
                                                }
                                            }
                                            // Only a chest whose object is marked moja counts as
                                            // the player's own and does not alarm guards.
                                            bool vlastnaTruhla = false;
                                            if (bl.name == "Chest") {
                                                GameObject chestn = GameObject.Find("chest" + v3iblock2.Value.x + "," + v3iblock2.Value.y + "," + v3iblock2.Value.z);
                                                if (chestn)
                                                    vlastnaTruhla = chestn.GetComponent<Chest>().moja;
                                            }
                                            // Breaking crops, valuable blocks, unowned chests or
                                            // anything inside a StrazcaTrigger area raises that
                                            // island's alarm flag. The hint and VillagerSlot
                                            // conditions differ by island as written.
                                            if (island == 8) {
                                                if (bl.name == "Wheat" || bl.name == "Gold Block" || bl.name == "Sapphire Block" ||
                                                    (bl.name == "Chest" && !vlastnaTruhla || transform.GetComponentInChildren<StrazcaTrigger>().GetStrazca() && Prefs.GetString("VillagerSlotT" + GameManager.slot, Prefs.GetString("VillagerSlot" + GameManager.slot, string.Empty)) != "vyhubeny")) {
                                                    if (!HintManager.instance.ShowHint(24) && !VillagerAI.Utok) {
                                                        VillagerAI.Utok = true;
                                                        FindObjectOfType<VillagerGenerator>().Spawn(true);
                                                    }
                                                }
                                            }
                                            if (island == 16) {
                                                if ((bl.name == "Chest" && !vlastnaTruhla) || transform.GetComponentInChildren<StrazcaTrigger>().GetStrazca() && !HintManager.instance.ShowHint(33)) {
                                                    if (!TraderAI16.Utok) {
                                                        TraderAI16.Utok = true;
                                                    }
                                                }
                                            }
                                            if (island == 18 || island == 42) {
                                                if (bl.name == "Wheat" || (bl.name == "Chest" && !vlastnaTruhla || bl.name == "Gold Block" || bl.name == "Emerald Block" ||
                                                    transform.GetComponentInChildren<StrazcaTrigger>().GetStrazca() && !HintManager.instance.ShowHint(38))) {
                                                    if (!TraderAI18.Utok) {
                                                        TraderAI18.Utok = true;
                                                    }
                                                }
                                            }
                                            if (island == 44 || island == 45) {
                                                if (bl.name == "Corn Plant" || bl.name == "Wheat" || bl.name == "Gold Block" || bl.name == "Sapphire Block" ||
                                                    (bl.name == "Chest" && !vlastnaTruhla || transform.GetComponentInChildren<StrazcaTrigger>().GetStrazca())) {
                                                    if (!HintManager.instance.ShowHint(46) && !AztecAI.Utok) {
                                                        AztecAI.Utok = true;
                                                    }
                                                }

                                            }
                                            if (island == 47) {
                                                if (bl.name == "Corn Plant" || bl.name == "Wheat" || bl.name == "Gold Block" || bl.name == "Sapphire Block" || bl.name == "Emerald Block" || bl.name == "Ruby Block" ||
                                                    (bl.name == "Chest" && !vlastnaTruhla || transform.GetComponentInChildren<StrazcaTrigger>().GetStrazca())) {
                                                    if (!HintManager.instance.ShowHint(47) && !AztecAI.Utok2) {
                                                        AztecAI.Utok2 = true;
                                                    }
                                                }

                                            }
                                            if (bl.name.Contains("Explosive Block")) {
                                                Sound.Play(Sound.clip[128], (Vector3)v3iblock2 + Vector3.one / 2f);
                                            }
                                            time = 0;
                                            puklina.SetActive(false);

                                            if (selectedBlock && selectedBlock.name == "Pigaxe") { //kirkelnek lepsie zvuky
                                                PlayPigaxe();
                                            }

                                            // Glass blocks play one of two breaking sounds at
                                            // random, except Mazikiri.
                                            if (bl is GlassBlock || bl.IsGlass()) {
                                                if (bl.name != "Mazikiri") {
                                                    Sound.Play(Sound.clip[UnityEngine.Random.value > 0.5f ? 232 : 223], (Vector3)v3iblock2 + Vector3.one / 2f);
                                                }
                                            }
                                            // Partner halves are cleared together with the block.
                                            // Upper halves clear the cell below, doors and stone
                                            // lamps clear above, F halves clear at
                                            // +ToVector(direction) and beds or coffee tables at
                                            // -ToVector(direction), mirroring placement.
                                            if (bl.name.EndsWith("Up")) { 
                                                MapBuilder.SetBlockAndRebuild(map, (Vector3i)v3iblock2 - Vector3i.up, prazdny);
                                            } else if (bl.IsDoor() || bl.IsStoneLamp()) {
                                                MapBuilder.SetBlockAndRebuild(map, (Vector3i)v3iblock2 + Vector3i.up, prazdny);
                                            } else if (bl.name == "BedF" || bl.name == "CoffeeF") {
                                                MapBuilder.SetBlockAndRebuild(map, (Vector3i)v3iblock2 + ToVector(blockd.direction), prazdny);
                                            } else if (bl.IsBed() || bl.IsCoffeeTable()) {
                                                MapBuilder.SetBlockAndRebuild(map, (Vector3i)v3iblock2 - ToVector(blockd.direction), prazdny);
                                            } else if (bl.name == "Mine Trap") {
                                                // Breaking a Mine Trap sets the static
                                                // MineTrapOn.playerGPS flag.
                                                MineTrapOn.playerGPS = true;
                                            }

                                            MapBuilder.SetBlockAndRebuild(map, (Vector3i)v3iblock2, prazdny);
                                            if (GameManager.survival) {
                                                statistika.OnKeyDown("buranie");
                                            }
                                            // Dropping the snapshot keeps a later flush from
                                            // writing old damage into the now empty cell.
                                            blockd = prazdny;
                                            StartCoroutine(CheckForAddingWater(true, (Vector3i)v3iblock2, map));

                                        } else {
                                            // The block is not broken yet: progress is shown and
                                            // tool wear is charged.
                                            if (bl.canPuklina == false) {
                                                if (bl is GroundBlock || bl is CubeBlock) {
                                                    
                                                    if ((int)(time / desatinka) != puklinaTexId) {
                                                        puklinaTexId = (int)(time / desatinka);
                                                        puklina.GetComponent<Renderer>().material.mainTexture = puklinaTex[puklinaTexId];
                                                    }
                                                }
                                            }
                                            if (selectedBlock && selectedBlock.ibaBuranie && !selectedBlock.ostatne && !selectedBlock.voda) {
                                                inventory.SetBar(0.001f * bl.hp);
                                            }
                                            // selectedDamage applies the tool/material factors and
                                            // also refreshes nip for this block.
                                            float dmg = selectedDamage(bl);
                                            time += Time.deltaTime * dmg;
                                            // Overlay blocks move to the next crack stage when the
                                            // projected data falls below 15 - 15 / pukTex * (stage
                                            // + 1). With hp 3, data 15 and stage 0 that happens
                                            // once time passes 0.6.
                                            if (canPuk()) {
                                                if (puknutie + 1 < pukTex && (int)(blockd.data - time * (mojeBity / blockd.block.hp)) < mojeBity - (mojeBity / pukTex * (puknutie + 1))) {
                                                    PuknutieZmena(blockd.data > 0);
                                                }
                                            } else {
                                                // Other blocks get damage written straight into
                                                // data. 0 counts as 15 and each whole point lost is
                                                // saved at once. hp 3 loses a point every 0.2 of
                                                // time. At 1 or below, time is set to hp so the
                                                // block breaks next frame.
                                                int ct = blockd.data == 0 ? 15 : blockd.data; //data
                                                int cs = (int)(time * (mojeBity / blockd.block.hp));
                                                if (cs != 0) {
                                                    int result = (blockd.data == 0 ? 15 : blockd.data) - cs;
                                                    blockd.data = (byte)Mathf.Max(1, result);
                                                    blockd.newItemProbability += (byte)(ct - blockd.data);
                                                    Map.instance.SetBlock((Vector3i)v3iblock, blockd);
                                                    if (result <= 1) {
                                                        time = bl.hp;
                                                    } else {
                                                        time = 0;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        } else if (bl.canBeDamaged) {
                            // Creative destruction is instant and clears partner halves the same
                            // way survival does.
                            if (bl.name.EndsWith("Up")) {
                                MapBuilder.SetBlockAndRebuild(map, (Vector3i)v3iblock2 - Vector3i.up, prazdny);
                            } else if (bl.IsDoor() || bl.IsStoneLamp()) {
                                MapBuilder.SetBlockAndRebuild(map, (Vector3i)v3iblock2 + Vector3i.up, prazdny);
                            } else if (bl.name == "BedF" || bl.name == "CoffeeF") {
                                MapBuilder.SetBlockAndRebuild(map, (Vector3i)v3iblock2 + ToVector(blockd.direction), prazdny);
                            } else if (bl.IsBed() || bl.IsCoffeeTable()) {
                                MapBuilder.SetBlockAndRebuild(map, (Vector3i)v3iblock2 - ToVector(blockd.direction), prazdny);
                            } 
                            else if (bl.name.EndsWith("Spawn Block")) {
                                // Breaking a spawn block gives back one to the matching shared
                                // counter and updates every Inventory in the scene.
                                ++Inventory.pocetSpawn;
                                Inventory[] ys = FindObjectsOfType<Inventory>();
                                foreach (Inventory y in ys) {
                                    y.SetSpawn(Inventory.pocetSpawn);
                                }
                            }
                            else if (bl.name == "Spawn Player 1") {
                                ++Inventory.pocetSpawnGP;
                                Inventory[] ys = FindObjectsOfType<Inventory>();
                                foreach (Inventory y in ys) {
                                    y.SetSpawnGP(Inventory.pocetSpawnGP);
                                }
                            } else if (bl.name == "Spawn Player 2") {
                                ++Inventory.pocetSpawnTV;
                                Inventory[] ys = FindObjectsOfType<Inventory>();
                                foreach (Inventory y in ys) {
                                    y.SetSpawnTV(Inventory.pocetSpawnTV);
                                }
                            }

                            MapBuilder.SetBlockAndRebuild(map, (Vector3i)v3iblock2, prazdny);
                            if (GameManager.survival) {
                                statistika.OnKeyDown("buranie");
                            }

                            StartCoroutine(CheckForAddingWater(true, (Vector3i)v3iblock2, map));
                        }

                    } else {
                        // With no block under the cursor, or an empty cell, the dig is saved and
                        // cleared.
                        if (canPuk())
                            HPToByte();
                        if (canPuk2()) {
                            Chunk chunk = Map.instance.grid.Get(WorldPosition.ToChunkPosition(v3iblock.Value));
                            if (chunk != null) {
                                chunk.GetChunkRendererInstance().SetDirtyPuklina();
                            }
                        }
                        v3iblock = new Vector3i(-1, -1, -1);
                        puklina.SetActive(false);
                    }
                } else {
                    if (canPuk())
                        HPToByte();
                    if (canPuk2()) {
                        Chunk chunk = Map.instance.grid.Get(WorldPosition.ToChunkPosition(v3iblock.Value));
                        if (chunk != null) {
                            chunk.GetChunkRendererInstance().SetDirtyPuklina();
                        }
                    }
                    v3iblock = new Vector3i(-1, -1, -1);
                    puklina.SetActive(false);
                }
            }
        }

        //vypustanie sipu z luku
        if (!rodInUse) {
            // Releasing attack fires a drawn arrow or ends a dig. siZlomil forces the arrow branch
            // even without a release.
            if (((Options1.instance.DestroyAttack_KeyUp() && !inventory.crafting && !GameState.IsPause)) || siZlomil) {

                if (GameManager.survival && canShoot && newarrow) {
                    // The aim is taken from the left arm's forward before the arrow is unparented.
                    Vector3 aimDir = newarrow.transform.parent.forward;
                    newarrow.transform.parent = null;

                    ArrowPlayerAttack arrowPl = newarrow.GetComponent<ArrowPlayerAttack>();
                    // The hit-test ray starts 0.875 arrow lengths behind the tip and is one arrow
                    // length long.
                    arrowPl.ray = new Ray(newarrow.transform.position - aimDir * arrowPl.scale * 0.875f, 
                        aimDir * arrowPl.scale);

                    // Launch speed is draw time * 82 + 0.5: a full 0.5 s draw gives 41.5 and the
                    // 0.1 minimum gives 8.7.
                    casTahaj = Mathf.Max(casTahaj, 0.1f);
                    casTahaj2 = casTahaj;
                    newarrow.transform.GetComponent<Rigidbody>().isKinematic = false;
                    newarrow.transform.GetComponent<Rigidbody>().velocity = aimDir * (casTahaj * 82 + 0.5f);
                    newarrow.transform.GetComponent<Rigidbody>().useGravity = true;
                    // A constant upward force of 6 counters part of gravity on the flight.
                    newarrow.transform.GetComponent<ConstantForce>().force = new Vector3(0, 6, 0);
                    casTahaj = 0;
                    if (ArrowId > 100)
                        ArrowId = 0;

                    transform.GetComponentInChildren<CamAnimation>().Shooting(1);
                    // When siZlomil is set, the bow or arrow item is removed as the shot goes.
                    if (siZlomil) {
                        inventory.RemoveItem(selectedBlock && selectedBlock.name.EndsWith("Bow")); //bow or not bow
                    }
                    canShoot = false;
                    siZlomil = false;
                    poslednysip = false;

                    // Every object tagged bowSound, started at draw time, is destroyed before the
                    // release sound plays.
                    GameObject[] snds = null;
                    snds = GameObject.FindGameObjectsWithTag("bowSound");
                    for (int l = 0; l < snds.Length; ++l) {
                        Destroy(snds[l]);
                    }
                    Sound.Play(Sound.clip[130], Sound.LISTENER.GP);

                    powerBar.SetActive(false);

                    aimTarget = null;

                } else if (!siZlomil) {
                    // Without an arrow to fire, the release ends the dig: damage is saved and all
                    // dig timers and the texture index are reset.
                    if (canPuk())
                        HPToByte();
                    if (canPuk2()) {
                        Chunk chunk = Map.instance.grid.Get(WorldPosition.ToChunkPosition(v3iblock.Value));
                        if (chunk != null) {
                            chunk.GetChunkRendererInstance().SetDirtyPuklina();
                        }
                    }
                    v3iblock = new Vector3i(-1, -1, -1);
                    time = 0;
                    cas = 0;
                    start = false;
                    puklinaTexId = 0;
                    puklina.SetActive(false);
                }
                // Lets the next press work out the shell chance again.
                shell = true;

                // Releasing attack while charging the rod hands the charge to rod.power and ends
                // the charge.
                if (GameManager.survival && rodpower > 0 && !inventory.crafting && selectedBlock && selectedBlock.blockID == 294) {
                    rod.anim = false;
                    rod.power = rodpower;
                    rodpower = 0;
                    powerBar.SetActive(false);
                    mozemNahodit = false;
                } 
            }
        }
    }

    /// <summary>
    /// Tests a 0.9 x 1.9 x 0.9 box half a cell beside the door, along x when p1 is false and along
    /// z when it is true. The sign comes from dir XOR p2: dir true with p2 false gives -0.5.
    /// </summary>
    bool DoorBlocked(GameObject door, bool dir, bool p1, bool p2) {
        return Physics.CheckBox(door.transform.position + new Vector3(
            p1 ? 0 : (dir ^ p2 ? -0.5f : 0.5f), 0.5f,
            p1 ? (dir ^ p2 ? -0.5f : 0.5f) : 0), new Vector3(0.45f, 0.95f, 0.45f),
            Quaternion.identity, doorOpenLayerMask);
    }

    /// <summary>
    /// In debug creative, grows trees[strom] on top of the targeted block, then recomputes sunlight
    /// and rebuilds the map.
    /// </summary>
    void GenerateTrees(Map map) {
        if (!GameManager.survival && GameManager.debug) {
            Vector3i? v3iblock2 = GetCursor(true);
            if (v3iblock2.HasValue) {
                VoxelTree tree = trees[strom];

                tree.Generate(map, v3iblock2.Value + Vector3i.up);

                //relight
                MapLightComputer.ComputeSunLight(SunLightmap.instance, map);

                //rebuild
                MapBuilder.Build(map);
            }
        }
    }

    private int strom;
    public VoxelTree[] trees;
    /// <summary>
    /// In debug creative, shows the name for strom values 0 to 9 and, while VypinacGUI.vypni is
    /// set, a slider for velkost from 1 to 30.
    /// </summary>
    void OnGUI() {
        if (!GameManager.survival && GameManager.debug) {
            if (!GameInitializer.generatingMap) {
                if (strom == 0)
                    GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width / 7, Screen.height / 10), "Acacia");
                if (strom == 1)
                    GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width / 7, Screen.height / 10), "Banana");
                if (strom == 2)
                    GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width / 7, Screen.height / 10), "Cashew");
                if (strom == 3)
                    GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width / 7, Screen.height / 10), "Ebony");
                if (strom == 4)
                    GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width / 7, Screen.height / 10), "Meranti");
                if (strom == 5)
                    GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width / 7, Screen.height / 10), "Mango");
                if (strom == 6)
                    GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width / 7, Screen.height / 10), "Oak");
                if (strom == 7)
                    GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width / 7, Screen.height / 10), "Coconut");
                if (strom == 8)
                    GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width / 7, Screen.height / 10), "Kracok Maly");
                if (strom == 9)
                    GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width / 7, Screen.height / 10), "Kracok Velky");
            }

            if (VypinacGUI.vypni) {
                if (!GameInitializer.generatingMap)
                    velkost = GUI.VerticalSlider(new Rect(Screen.width * 0.85f, Screen.height * 0.4f, Screen.width * 0.05f, Screen.height * 0.3f), velkost, 1, 30);
            }
        }
    }

    /// <summary>
    /// In play mode the editor draws a red sphere where the voxel ray within 10 units meets the
    /// map.
    /// </summary>
    void OnDrawGizmos() {
        if (!Application.isPlaying)
            return;
        Map map = Map.instance;
        Ray ray = new Ray(hlava.transform.position, hlava.transform.forward);
        float hitdist = 10;
        if (MapRayIntersection.Raycast(map, ray, ref hitdist)) {
            Vector3 hit = ray.GetPoint(hitdist);
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(hit, .1f);
        }
    }
    public void LampasSvetlo() {
        LampasSvetlo(!lampas.activeSelf);
    }
    /// <summary>
    /// Switching on or off sets the sound, both lantern emitters, the lantern object, the camera's
    /// lantern pose and the inventory's lantern state together.
    /// </summary>
    public void LampasSvetlo(bool onoff) {
        if (onoff) {
            Sound.Play(Sound.clip[131], Sound.LISTENER.GP);
            ParticleSystem.EmissionModule em = lampas_center.emission;
            em.enabled = true;
            em = lampas_light.emission;
            em.enabled = true;
        } else {
            Sound.Play(Sound.clip[132], Sound.LISTENER.GP);
            ParticleSystem.EmissionModule em = lampas_center.emission;
            em.enabled = false;
            em = lampas_light.emission;
            em.enabled = false;
        }
        lampas.SetActive(onoff);
        transform.GetComponentInChildren<CamAnimation>().Lantern(onoff);
        inventory.LanternChar(onoff);
    }
    public bool IsLampasSvetloOn() {
        return lampas.activeSelf;
    }

    /// <summary>
    /// Flips the shared flag and makes this player's compass object match it.
    /// </summary>
    public void CompassOn() {
        compassOn = !compassOn;
        compass.SetActive(compassOn);
    }

    /// <summary>
    /// Arrow damage from the saved draw time: a full 0.5 s draw gives 1.0, or 1.3 with an iron bow.
    /// </summary>
    public float CasDamage() {
        return casTahaj2 * (iron_bow ? 2.6f : 2);
    } 

    /// <summary>
    /// Target locked by aim assist, cleared on every shot and whenever the target leaves range or
    /// angle.
    /// </summary>
    public Transform aimTarget;
    Vector3 aimTargetDir;
    Transform otherPlayer;

    bool iron_bow = false;

    /// <summary>
    /// The first call finds a target through AutoAimController. Later calls lead it by how far it
    /// moved since the last aim, scaled by its distance, and turn the view when the predicted spot
    /// is within 20 degrees.
    /// </summary>
    public void AimTarget(Transform player) {
        if (aimTarget == null) {
            aimTarget = AutoAimController.FindTarget(player);

            if (aimTarget != null) {
                aimTargetDir = aimTarget.position;
                movA = Vector2.zero;
            }
        } else {
            float distanceA = Vector3.Distance(aimTarget.position, player.position); //vzdialenost sipu a hraca
            if (distanceA < 60) {


                Vector2 ddd = new Vector2(player.parent.forward.x, player.parent.forward.z); //smer hraca
                // aimTargetDir holds the target's position at the last aim, so this is its
                // movement since then.
                Vector3 onother1 = aimTarget.position - aimTargetDir;

                Vector2 onother = distanceA * new Vector2(onother1.x, onother1.z); //distancia od sipu a smer hraca
                // A lead of zero, or one more than 1.9 times the stored lead on both axes, is
                // replaced by the stored lead. Any other lead becomes the new stored value.
                if (onother == Vector2.zero ||  movA != Vector2.zero && Mathf.Abs(movA.x * 1.9f) < Mathf.Abs(onother.x) && Mathf.Abs(movA.y * 1.9f) < Mathf.Abs(onother.y)) {
                    onother = movA;
                } else {
                    movA = onother;
                }
                Vector2 targetPos = new Vector2(aimTarget.position.x + onother.x, aimTarget.position.z + onother.y); //miesto kde sa prvdepodopne pohne
                Vector2 arrow = new Vector2(player.position.x, player.position.z); //pozicia sipu
                Vector2 dir = targetPos - arrow; //smerovy vektor , kde sa muze pohnut

                float a = Vector2.Angle(ddd, dir);
                // Only small corrections are made. A target more than 20 degrees off, or more than
                // 60 units away, is dropped.
                if (a < 20) {//player, otherplayer
                    bool left = (-ddd.x * dir.y + ddd.y * dir.x) > 0.0f;

                    GetComponent<MouseLook>().SetDAngle(left ? a : -a);

                    aimTargetDir = aimTarget.position;
                } else {
                    aimTarget = null;
                }
            } else {
                aimTarget = null;
            }
        }
    }

    /// <summary>
    /// Last accepted lead for AimTarget, reset when a new target is found.
    /// </summary>
    Vector2 movA;

    /// <summary>
    /// Fires a drawn arrow and hands over a rod charge after a pause. It uses the same speed and
    /// reset steps as the release in Update and falls back to the arrow's own forward if it is no
    /// longer parented.
    /// </summary>
    public void PoPauzeVystrel() {
        if (GameManager.survival) {
            if (canShoot && newarrow && casTahaj > 0) {
                Vector3 aimDir = newarrow.transform.parent ? newarrow.transform.parent.forward : newarrow.transform.forward;
                newarrow.transform.parent = null;
                casTahaj = Mathf.Max(casTahaj, 0.1f);
                casTahaj2 = casTahaj;
                newarrow.transform.GetComponent<Rigidbody>().isKinematic = false;
                newarrow.transform.GetComponent<Rigidbody>().velocity = aimDir * (casTahaj * 82 + 0.5f);

                newarrow.transform.GetComponent<Rigidbody>().useGravity = true;
                newarrow.transform.GetComponent<ConstantForce>().force = new Vector3(0, 6, 0);

                casTahaj = 0;
                if (ArrowId > 100)
                    ArrowId = 0;

                transform.GetComponentInChildren<CamAnimation>().Shooting(1);
                if (siZlomil) {
                    inventory.RemoveItem(selectedBlock && selectedBlock.name.EndsWith("Bow")); //bow or not bow
                }
                canShoot = false;
                siZlomil = false;
                poslednysip = false;
    
                GameObject[] snds = null;
                snds = GameObject.FindGameObjectsWithTag("bowSound");
                for (int l = 0; l < snds.Length; ++l) {
                    Destroy(snds[l]);
                }
                Sound.Play(Sound.clip[130], Sound.LISTENER.GP);

                powerBar.SetActive(false);

                aimTarget = null;
            }

            if (rodpower > 0 && !inventory.crafting && selectedBlock && selectedBlock.blockID == 294) {
                rod.anim = false;
                rod.power = rodpower;
                rodpower = 0;
                powerBar.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Turns accumulated time into stored data points, where 0 means untouched and 15 points make a
    /// full block. From data 0 with hp 3 and time 1: 5 * (3 - 1) = 10, so data 11. From data 11
    /// with time 0.6: 11 - 3 = 8, so data 9.
    /// </summary>
    void HPToByte() {
        // Without accumulated time the map is untouched, but blockd and time are still reset.
        if (time > 0) {
            if (blockd.data > 0) {
                int result = (int)(blockd.data - time * (mojeBity / blockd.block.hp));
                if (result < 0) {
                    result = 0;
                    print("\n\n!!! HP<0 !!!\n\n");
                }
                if (nip) {
                    blockd.newItemProbability += (byte)(blockd.data - (result + 1));
                }
                // A result of 16 or more is not written, so data stays within the 4-bit range.
                if (result < 16f)
                    blockd.data = (byte)(result + 1);
            } else {
                int result = (int)((mojeBity / blockd.block.hp) * (blockd.block.hp - time));
                if (result < 0) {
                    result = 0;
                    print("\n\n!!! HP<0 !!!\n\n");
                }
                if (nip) {
                    blockd.newItemProbability = (byte)(15 - (byte)(result + 1));
                }
                if (result < 16f)
                    blockd.data = (byte)(result + 1);
            }
            Map.instance.SetBlock((Vector3i)v3iblock, blockd); //tu uloz ! 
        }
        // Every flush ends with an empty snapshot and zero time, so callers only need to reset
        // v3iblock.
        blockd = prazdny;
        time = 0;
    }

    /// <summary>
    /// Saves mid-dig progress like HPToByte. When mozem is true and data changed, it marks the
    /// chunk's cracks for redraw, recomputes the stage and restarts time, so time counts only
    /// damage not yet saved.
    /// </summary>
    void PuknutieZmena(bool mozem) { 
        bool nie = false;
        if (blockd.data > 0) {
            byte data = blockd.data;
            int result = (int)(blockd.data - time * (mojeBity / blockd.block.hp));
            if (nip) {
                blockd.newItemProbability += (byte)(blockd.data - (result + 1));
            }
            if (result < 16f)
                blockd.data = (byte)(result + 1);

            // An unchanged data value means no new crack stage, so no redraw or time reset
            // follows.
            if (data == blockd.data)
                nie = true;
        } else {
            int result = (int)((mojeBity / blockd.block.hp) * (blockd.block.hp - time));

            if (nip) {
                blockd.newItemProbability = (byte)(15 - (byte)(result + 1));
            }
            if (result < 16f)
                blockd.data = (byte)(result + 1);
        }
        Map.instance.SetBlock((Vector3i)v3iblock, blockd); //tu uloz ! 
        if (mozem && !nie) {
            Chunk chunk = Map.instance.grid.Get(WorldPosition.ToChunkPosition(v3iblock.Value));
            if (chunk != null) {
                chunk.GetChunkRendererInstance().SetDirtyPuklina();
            }
            // Stage uses the formula from the start of a dig. From data 0 it falls to 1.
            puknutie = blockd.data > 0 ? (int)((blockd.block.hp - blockd.data / (mojeBity / blockd.block.hp)) / 
                                        (blockd.block.hp / pukTex) + 0.2f) : 1;
            time = 0;
        }
    }


    /// <summary>
    /// Takes one data point off the targeted block per call, setting an untouched block to 14. At
    /// data 1 or below the block breaks: the crafting screen closes and an item may drop. Data 2
    /// becomes 1, and the next call breaks it.
    /// </summary>
    internal void PuknutieZmenaInventory() {
        // GetCursor(true) must have a value here, since converting a null Vector3i? throws.
        DataBlock blockd = Map.instance.GetBlock((Vector3i)GetCursor(true));
        bool nie = false;
        if (blockd.data > 0) {
            int result = blockd.data - 1;
            if (result <= 0){
                inventory.OpenCrafting(-1);
                if (Options1.instance.smallcubes && CutCube.createCutCube != null) { //robi cutcubes !!!
                    CutCube.createCutCube((Vector3)GetCursor(true) + Vector3.one * 0.5f, blockd.block.name);
                }
                if (UnityEngine.Random.value <= blockd.block.pravdepZiskaniaNovehoItemu) {
                    GameObject smallCube = Instantiate(_smallCube, ((Vector3)GetCursor(true)) +
                                new Vector3(0.25f * UnityEngine.Random.Range(1, 4), 0.25f, 0.25f * UnityEngine.Random.Range(1, 4)),
                                new Quaternion(0f, 0f, 0f, 0f)) as GameObject;
                    if (blockd.block.newItem) {
                        smallCube.GetComponent<SmallCubeCollision>().block = blockd.block.newItem;
                    } else {
                        smallCube.GetComponent<SmallCubeCollision>().block = blockd.block;
                    }
                }
                MapBuilder.SetBlockAndRebuild(Map.instance, (Vector3i)GetCursor(true), prazdny);
                return;
            } else {
                if (result < 16)
                    blockd.data = (byte)result;
            }
            nie = true;
        } else {
            blockd.data = 14;
        }
        Map.instance.SetBlock((Vector3i)GetCursor(true), blockd);
        if (nie) {
            Chunk chunk = Map.instance.grid.Get(WorldPosition.ToChunkPosition(GetCursor(true).Value));
            if (chunk != null) {
                chunk.GetChunkRendererInstance().SetDirtyPuklina();
            }
        }
        return;
    }

    /// <summary>
    /// The crack overlay is used only for canPuklina blocks, and with an item only when its damage
    /// is at most twice the block's hp. hp 1 against damage 3 skips it. The call also updates nip.
    /// </summary>
    bool canPuk() {
        if (selectedBlock) {
            return blockd.block && blockd.block.canPuklina && selectedDamage(blockd.block) <= (blockd.block.hp * 2);
        } else {
            return blockd.block && blockd.block.canPuklina;
        }
    }
    /// <summary>
    /// Same block test without the damage limit. It decides whether a chunk's crack overlay needs a
    /// redraw.
    /// </summary>
    bool canPuk2() {
        return blockd.block && blockd.block.canPuklina;
    }
    /// <summary>
    /// Item damage with material factors: axes deal 1.5x on wood and 0.3x on blocks and ores,
    /// pickaxes the reverse, swords 0.1x on both. EndsWith is case-sensitive, so "Pickaxe" is not
    /// treated as an axe.
    /// </summary>
    float selectedDamage(Block block) {
        float dmg = 1f;
        if (selectedBlock && !selectedBlock.sip) {
            dmg = selectedBlock.damage;

            if (selectedBlock.name.EndsWith("Axe")) {
                if (block.IsWood()) {
                    dmg *= 1.5f;
                } else if (block.name.Contains("Block") || block.name.Contains("Ore")) {
                    dmg *= 0.3f;
                }
            } 
            if (selectedBlock.name.EndsWith("Pickaxe")) {
                if (block.name.Contains("Block") || block.name.Contains("Ore")) {
                    dmg *= 1.5f;
                } else if (block.IsWood()) {
                    dmg *= 0.3f;
                }
            }
            if (selectedBlock.name.EndsWith("Sword")) {
                if (block.name.Contains("Block") || block.name.Contains("Ore")) {
                    dmg *= 0.1f;
                } else if (block.IsWood()) {
                    dmg *= 0.1f;
                }
            }                  
        }
        // Sets nip as a side effect, so callers that rely on it must call this first for the
        // current block.
        nip = dmg >= block.minDamageNaVypadnutie;
        return dmg;
    }

    /// <summary>
    /// Crack stage of the current dig, from 0 to pukTex - 1, used to decide when PuknutieZmena runs
    /// next.
    /// </summary>
    int puknutie;

    /// <summary>
    /// Layers hit by the object raycast in GetCursor().
    /// </summary>
    public LayerMask hitMask;

    /// <summary>
    /// The local player's Builder, set in Awake.
    /// </summary>
    public static Builder instance;

    public LayerMask boatTestLayerMask;
    public LayerMask mobLayerMask;
    public LayerMask terrainLayerMask;
    /// <summary>
    /// Built in Start from mobLayerMask and terrainLayerMask without the ObjectPart layer.
    /// </summary>
    LayerMask doorOpenLayerMask;
    /// <summary>
    /// Data points per full block HP, the scale used everywhere in digging.
    /// </summary>
    public const float mojeBity = 15f;

    /// <summary>
    /// Number of crack stages a block passes through, used to split 15 data points into bands: 3.75
    /// points each with 4.
    /// </summary>
    public static int pukTex = 4;

    /// <summary>
    /// Highest rod charge. One is added per frame while charging.
    /// </summary>
    const float maxRodPower = 65f;
    public LayerMask boatTestDepthlyLayerMask;

    SteamStatsAndAchievements steam;

    /// <summary>
    /// Starts the return of both arms to their rest rotation.
    /// </summary>
    public void ArmDown() {
        armAnimId = 0;
    }
    /// <summary>
    /// Raising waits a random 70 to 139 counter steps first. Lowering starts at once.
    /// </summary>
    public void ArmRightUpDown(bool up) {
        armAnimId2 = up ? 1 : 2;
        if (up)
            armAnimId2c = UnityEngine.Random.Range(70, 140);
    }

    /// <summary>
    /// Gets a value save in the logical grid near the Player 
    /// </summary>
    /// <param name="inside"></param>
    /// <returns></returns>
    public Vector3i? GetCursor(bool inside) {
        // Split-screen mode 2 has no block cursor.
        if (GameManager.mpl && GameManager.mpmode == 2) {
            return null;
        }

        Map map = Map.instance;
        Ray ray = new Ray(hlava.transform.position, hlava.transform.forward);
        Vector3i inBlock, outBlock;

        // inBlock is the solid cell hit and outBlock is the empty cell the ray passed through just
        // before it, i.e. where a new block goes.
        bool hit = MapRayIntersection.Raycast(map, ray, distance, out inBlock, out outBlock);
        if (hit) {
            if (!inside) {
                Block block = map.GetBlock(inBlock).block;
                // When placing block 388 onto another 388, the target moves to the empty cell
                // above, unless the ray came from below, or else to the empty cell below.
                if (block.blockID == 388/*Morska zaba*/ && selectedBlock == block) {
                    if (outBlock != inBlock + Vector3i.down && map.GetBlock(inBlock + Vector3i.up).blockID == 0) { //shift maze me on up
                        return inBlock + Vector3i.up;
                    } else if (map.GetBlock(inBlock + Vector3i.down).blockID == 0) { //shift maze me on Down
                        return inBlock + Vector3i.down;
                    }
                }
            }
            // inside true targets the hit block for digging and use. false targets the
            // neighbouring cell for placing.
            return inside ? inBlock : outBlock;
        } else {
            return null;
        }
    }

    /// <summary>
    /// Gets a value save in the logical grid near the Player 
    /// </summary>
    /// <param name="inside"></param>
    /// <returns></returns>
    public Vector3i? GetCursor(bool inside, out float d) {
        // Same ray as the overload above, also returning the hit distance, but without the mode-2
        // exit or the 388 shift.
        Map map = Map.instance;
        Ray ray = new Ray(hlava.transform.position, hlava.transform.forward);
        Vector3i inBlock, outBlock;
        float dist;

        bool hit = MapRayIntersection.Raycast(map, ray, distance, out inBlock, out outBlock, out dist);
        if (hit) {
            d = dist;
            return inside ? inBlock : outBlock;
        } else {
            // 100 on a miss matches the value Update resets dis to.
            d = 100;
            return null;
        }
    }

    /// <summary>
    /// Gets a gameObject near the Player 
    /// </summary>
    public GameObject GetCursor() {
        // Returns the tagged creature or object under the crosshair, or null.
        Vector3 playerPos = hlava.transform.position;
        Ray ray = new Ray(playerPos, hlava.transform.forward);
        RaycastHit hit;

        bool isHit = Physics.Raycast(ray, out hit, distance, hitMask);
        if (isHit) {
            // A physics hit behind the nearest block is ignored, so blocks hide creatures.
            if (hit.distance < dis) {
                // An object named Stit2 is returned whatever its tag.
                if (hit.collider.gameObject.name == "Stit2") {
                    return hit.collider.gameObject;
                }
                switch(hit.transform.tag) {
                    case "boat":
                    case "mob":
                    case "mobpart":
                    case "enemy":
                    case "enemy1":
                    case "enemy2":
                    case "villager":
                    case "enemyNightBuilder1":
                    case "enemyNightBuilder2":
                    case "enemyNightBuilder3":
                    case "enemyNightShooter":
                    case "enemyTrap":
                    case "shark":
                    case "eagle":
                    case "fish":
                    case "SpiderMother":
                    case "trader0":
                    case "trader1":
                    case "trader2":
                    case "trader3":
                    case "builder16":
                    case "shooter16":
                    case "scorpion":
                    case "ScorpionMother":
                    case "pancier":
                    case "squid":
                    case "villagerO":
                    case "raya":
                    case "monkey":
                    case "mojaOpica":
                    case "aztecBuilder":
                    case "aztecVillager":
                    case "aztecArcher":
                    case "aztecShaman":
                    case "aztecTrader":
                    case "cannibalBoss":
                    case "gorilla":
                    case "bunny":
                    case "xavier":
                    case "kraken":
                    case "krakenNo":
                        return hit.transform.gameObject;
                    // A player can only be targeted outside split-screen mode 2.
                    case "Player":
                        if (!GameManager.mpl || GameManager.mpmode != 2) {
                            return hit.transform.gameObject;
                        }
                        break;
                }
                return null;
            } else {
                return null;
            }
        } else {
            return null;
        }
    }

    /// <summary>
    /// Picks the dominant horizontal axis, with z winning ties and 0 counting as positive. (1, 0,
    /// 1) gives FORWARD and (-2, 0, 1) gives LEFT.
    /// </summary>
    static BlockDirection GetDirection(Vector3 dir) {
        if (Mathf.Abs(dir.z) >= Mathf.Abs(dir.x)) {
            if (dir.z >= 0)
                return BlockDirection.FORWARD;
            return BlockDirection.BACKWARD;
        } else {
            if (dir.x >= 0)
                return BlockDirection.RIGHT;
            return BlockDirection.LEFT;
        }
    }

    /// <summary>
    /// Public entry for other components to start the water check on this Builder.
    /// </summary>
    public void CorontineCheckForAddingWater(bool ft, Vector3i pos, Map map) {
        StartCoroutine(CheckForAddingWater(ft, pos, map));
    }

    /// <summary>
    /// With ft true, fills pos if it is at height 20 or below and any of its six neighbours holds
    /// fluid. With ft false, tries to fill all six neighbours, so water spreads cell by cell.
    /// </summary>
    public IEnumerator CheckForAddingWater(bool ft, Vector3i pos, Map map) {
        // Each step waits 0.01 to 0.1 s, so the spread takes several frames.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.1f));
        if (ft) {
            if (pos.y <= 20) {
                if (IsBlockFluid(map, pos + Vector3i.up) || IsBlockFluid(map, pos + Vector3i.down) || IsBlockFluid(map, pos + Vector3i.left) || 
                    IsBlockFluid(map, pos + Vector3i.right) || IsBlockFluid(map, pos + Vector3i.forward) || IsBlockFluid(map, pos + Vector3i.back)) {
                    AddWaterIfPossible(map, pos);
                }
            }
        } else {
            AddWaterIfPossible(map, pos + Vector3i.up);
            AddWaterIfPossible(map, pos + Vector3i.down);
            AddWaterIfPossible(map, pos + Vector3i.left);
            AddWaterIfPossible(map, pos + Vector3i.right);
            AddWaterIfPossible(map, pos + Vector3i.forward);
            AddWaterIfPossible(map, pos + Vector3i.back);
        }
    }

    /// <summary>
    /// Fills a cell inside the map at height 20 or below. Empty, cross, leaf and the listed block
    /// IDs become water and spread further. Other invisible blocks only get their water flag and
    /// then spread.
    /// </summary>
    void AddWaterIfPossible(Map map, Vector3i pos) {
        if (pos.x >= 0 && pos.x <= Map.size - 1 && pos.z >= 0 && pos.z <= Map.size - 1 && pos.y <= 20) {
            DataBlock db = map.GetBlock(pos);
            // Cells that already hold fluid or water stop the spread, which ends the recursion.
            if (db.IsFluid() || db.water) {
                return;
            }
            bool b = db.IsEmpty() || db.block is CrossBlock || db.BlockID == 15 || db.BlockID == 63 || db.BlockID == 509 || db.BlockID == 423 //tree pinus trava
                || db.BlockID == 59; //LEAV !!!!!
            bool b2 = !b && db.IsInVisible();

            if (b) {
                this.AddWater(pos, map);
            }

            // Blocks 324 and 325 never get the flag changed. Block 216 gets it only on the local
            // copy, so nothing is saved.
            if (db.water != b2 && db.blockID != 324 && db.blockID != 325) { //pomphouse stones to sa samo hadze ked buranie
                db.water = b2;
                if (db.blockID != 216)
                    map.SetBlock(pos, db);
                if (b2) {
                    this.AddWater(pos, map);
                }
            }
        }
    }

    /// <summary>
    /// Zalievac.list holds every queued cell, so each cell starts at most one spreading coroutine
    /// while it is in the list.
    /// </summary>
    void AddWater(Vector3i pos, Map map) {
        if (!Zalievac.list.Contains(pos)) {
            Zalievac.list.Add(pos);
            StartCoroutine(CheckForAddingWater(false, pos, map));
        }
    }

    void OnDestroy() {
        Debug.Log("Builder destroy on " + name);
    }

    /// <summary>
    /// Cells above height 20 never count as fluid. Cells outside the map count as fluid in survival
    /// or when the island wants water, so water flows in from the map edge.
    /// </summary>
    bool IsBlockFluid(Map map, Vector3i pos) {
        if (pos.y > 20) {
            return false;
        }

        if (pos.x < 0 || pos.x > Map.size - 1 || pos.z < 0 || pos.z > Map.size - 1) {
            return GameManager.survival || IslandGenerator.wantWater;
        }
        DataBlock db = map.GetBlock(pos);
        return db.IsFluid() || db.water;
    }

    /// <summary>
    /// Only one "pigaxe" sound plays at a time, found by tag.
    /// </summary>
    void PlayPigaxe() {
        if (!GameObject.FindGameObjectWithTag("pigaxe"))
            Sound.Play(Sound.clip[19], gameObject, "pigaxe");
    }

    /// <summary>
    /// Seconds left of the Puffer effect, shared by every Builder.
    /// </summary>
    public static float hlavaTimer = 0;

    /// <summary>
    /// Sets the global pitch to 0.7 with the effect on or under water, otherwise 0.75 + min(HP, 20)
    /// / 80 (HP 20 gives 1.0, HP 0 gives 0.75). Motor sounds are scaled by
    /// BaseMotorBoat.motorSoundTime and hint sounds are left alone.
    /// </summary>
    public void NastavZvukyVelkeHlavy(bool on) {
        float h = Mathf.Clamp(GetComponent<Stats>().HP, 0, 20) / 80f;
        float p = AmIUnderWater() || on ? 0.7f : 0.75f + h;
        Sound.pitchtv = p;
        Sound.pitch = p;
        AudioSource[] audio = FindObjectsOfType<AudioSource>();
        for (int i = 0; i < audio.Length; ++i) {
            if (audio[i].gameObject.tag == "mbSound") {
                audio[i].pitch = Sound.pitch * BaseMotorBoat.motorSoundTime;
            } else if (audio[i].gameObject.tag != "hintSound") {
                audio[i].pitch = Sound.pitch;
            }
        }
    }

    bool AmIUnderWater() {
        return motorSwiming.enabled && motorSwiming.IAmUnderWater;
    }

    /// <summary>
    /// True when the player and door face within 90 degrees of each other, wrapping at 360: 350
    /// against 10 gives 340, so true.
    /// </summary>
    bool CalculateDoorDir(int playerAngle, int doorAngle) {
        float n = Mathf.Abs(playerAngle - doorAngle);
        return n < 90 || n > 270;
    }

    /// <summary>
    /// Offset to the neighbouring door cell by the door's Y angle: exactly 0, 90 and 180 are
    /// mapped, and any other value, 270 included, gives (0, 0, -1).
    /// </summary>
    Vector3i NeighborDoor(int angle) {
        if (angle == 0)
            return new Vector3i(-1, 0, 0);
        if (angle == 90)
            return new Vector3i(0, 0, 1);
        if (angle == 180)
            return new Vector3i(1, 0, 0);
        return new Vector3i(0, 0, -1);
    }

    /// <summary>
    /// Unit offset for a block direction, or zero for any value not listed.
    /// </summary>
    static Vector3i ToVector(BlockDirection dir) {
        if (dir == BlockDirection.LEFT) {
            return Vector3i.left;
        } else if (dir == BlockDirection.RIGHT) {
            return Vector3i.right;
        } else if (dir == BlockDirection.BACKWARD) {
            return Vector3i.back;
        } else if (dir == BlockDirection.FORWARD) {
            return Vector3i.forward;
        }
        return Vector3i.zero;
    }
}
