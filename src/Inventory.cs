/*
 * Sets up each player's inventory interface: prefab references for inventory, crafting, furnace,
 * chest and cursor panels, worn gear and tools, plus per-player state for selection, dragging,
 * pets and the rain and time controls. Awake runs first: it registers the component under its
 * object name, makes the surviving local player the static instance, and destroys player objects
 * that the current mode (split screen or single player) does not use. Only a surviving object
 * instantiates its own copies of the panels. In split screen, it then moves those copies to that
 * player's layer and hides part of the crafting panel. Setting the static opica property from
 * anywhere replays the pet on/off notice through the instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Inventory : MonoBehaviour
{
    public GameObject _item;
    public GameObject _localInventory;
    public GameObject _localInventorySmall;
    public GameObject _localInventoryMedium;
    GameObject localInventory;
    public GameObject _localInventory0;
    GameObject localInventory0;
    public GameObject _localInventory1;
    GameObject localInventory1;
    public GameObject _localInventory2;
    GameObject localInventory2;
    public GameObject _craftingInventory;
    GameObject craftingInventory;
    public GameObject _craftingTable;
    GameObject craftingTable;
    public GameObject _furnace;
    GameObject furnace;
    public Vector3 furnacepos;
    public GameObject furnaceSmoke;
    GameObject chest;
    public GameObject trader;
    public GameObject _kos;
    GameObject kos;
    public GameObject _selector;
    GameObject selector;
    public GameObject _selector_2;
    GameObject selector_2;
    public GameObject _kurzor;
    GameObject kurzor;
    public bool crafting;

    public GameObject _selectedItemName;
    GameObject selectedItemName;

    public GameObject _page;
    GameObject page;
    public GameObject _sipka_l;
    GameObject sipka_l;
    public GameObject _sipka_r;
    GameObject sipka_r;

    public GameObject compass;

    public GameObject[] armorChest;
    public GameObject armorHead;
    public GameObject[] armorLeg;

    public Material armorChestMat;
    public Material armorHeadMatCutOff;
    public Material armorHeadMatTransparent;
    public Material armorLegMat;
    public Texture2D[] armorTextures;
    public GameObject backpack;
    public Material backpackMat;
    public Texture2D[] backpackTextures;
    public GameObject bow;
    public GameObject rod;
    public GameObject lanternChar;
    public GameObject hatchet;
    public GameObject pickaxe;
    public GameObject sword;
    public Material lanton;
    public Material lantoff;
    public Material bowMat;

    public GameObject _smallCube;

    public bool dead;

    int typ;

    string itemname = "item";

    string nacitajDoInventory = string.Empty;
    string nacitajChests = string.Empty;
    const int column = 10;
    const int row = 4;
    Vector2 offset = Vector2.zero;
    Item[] items;
    /// <summary>
    /// Field initializers run before Awake and read GameManager's static mode flags at that point.
    /// Split screen in mode 1 starts at slot 4, split screen in mode 2 at slot 3, and every other
    /// case at slot 0.
    /// </summary>
    int selectedItem = GameManager.mpl && GameManager.mpmode == 1 ? 4 : GameManager.mpl && GameManager.mpmode == 2 ? 3 : 0;
    int tmpSelectedItem;
    int lastSelectedItem;
    bool showlocalInventory = true;
    Builder builder;
    int sub = 1;
    int palivoSub = 1;
    Crafting craftingObj;
    Furnace furnaceObj;
    int[,] itemSub = new int[3, 3];
    GameObject movItem, movItemTmp;
    int bag;
    public static int crafting012;
    public bool bagInInv;
    float palivoTimer;
    public bool lastDefTool;
    bool click;
    string sinName = string.Empty;
    float sinTimer;
    bool koscl;
    int creativeAktStrana;
    int creativePocetStran = 11;
    float arrowdamage;
    public string selectedChestName;
    public string selectedCraftingTableName;
    public string selectedFurnaceName;
    int craftingBtn = -1;
    int setToolID = -1;
    public static bool mapIsInInv;
    GameObject lampas;
    int lampasId;
    public int binocularId;
    Texture2D[] ico;
    int bowPos = -1;
    int creativeSipkaCounter;
    bool playerGP;
    public static int petId;
    public static GameObject Opica;
    public Animation petOn;
    public static float opicaTime;
    public static int petUpgrade;
    int opicaDTime;

    /// <summary>
    /// Opica is the stored value; this property wraps it so that a real change announces itself.
    /// </summary>
    public static GameObject opica
    {
        get
        {
            return Opica;
        }
        // The notice plays only when the value actually changes and no map is being generated, so
        // reassigning the same pet is silent. A null value picks the "petOff" text key and
        // anything else picks "petOn". The setter reaches through the static instance, so a change
        // made outside map generation before any Awake has set instance has no panel to use. The
        // new value is stored in every case.
        set
        {
            if (Opica != value && !GameInitializer.generatingMap)
            {
                instance.petOn.Stop();
                instance.petOn.GetComponent<UpdateText>().UpdateName(GetName.GetText("pet" + (value == null ? "Off" : "On")));
                instance.petOn.Play();
            }
            Opica = value;
        }
    }
    public Texture2D[] petTex;

    public static int pocetTNT;
    public static int pocetBoat;
    public static int pocetAnimalsCretive;
    public static int pocetSpawn;
    public static int pocetSpawnGP;
    public static int pocetSpawnTV;

    void Awake()
    {
        // The local player (Player, or Player1 in split screen) becomes the static instance that the
        // opica setter and other static users rely on. instances.Add throws if two objects share a
        // name, so each player object needs a unique name.
        if (name == (GameManager.mpl ? "Player1" : "Player"))
            instance = this;
        instances.Add(name, this);
        counter = true;
        x_Draw_1 = 0;
        y_Draw_1 = 0;
        x_dif = 0;
        y_dif = 0;
        wantRain = false;
        bool removed = false;
        // Objects named Player or Player1 count as the GP player, and Player2 counts as the other
        // one. Since split screen destroys Player, Player1 ends up as the GP player there and
        // Player2 does not.
        playerGP = transform.name == "Player" || transform.name == "Player1";
        // Split screen keeps Player1 and Player2 and removes Player. Single player keeps Player
        // and removes Player1 and Player2 together with their stats objects. Player2 also has its
        // puklina2 object removed.
        if (GameManager.mpl)
        {
            if (transform.name == "Player")
            {
                removed = true;
                DestroyImmediate(GetComponent<Builder>().powerBar);
                gameObject.GetComponent<Stats>().DestroyGO();
                // DestroyImmediate on this object takes effect at once. The code after it only
                // reads the removed flag and the static scene, and never uses this component's
                // panels.
                DestroyImmediate(gameObject);
                DestroyImmediate(GameObject.Find("statsObjs"));
            }
        }
        else if (transform.name == "Player1")
        {
            removed = true;
            DestroyImmediate(GetComponent<Builder>().powerBar);
            gameObject.GetComponent<Stats>().DestroyGO();
            DestroyImmediate(gameObject);
            DestroyImmediate(GameObject.Find("statsObjs1"));
        }
        else if (transform.name == "Player2")
        {
            removed = true;
            DestroyImmediate(GetComponent<Builder>().powerBar);
            gameObject.GetComponent<Stats>().DestroyGO();
            DestroyImmediate(gameObject);
            DestroyImmediate(GameObject.Find("statsObjs2"));
            DestroyImmediate(GameObject.Find("puklina2"));
        }

        // Only the object that survived the removal step builds its own panel instances. A removed
        // object skips this block but still runs the lookups after it.
        if (!removed)
        {
            // The main inventory prefab depends on the mode: mode 1 uses the small layout, mode 2
            // the medium one, and single player the full one.
            if (GameManager.mpl && GameManager.mpmode == 1)
            {
                localInventory = Instantiate(_localInventorySmall);
            }
            else if (GameManager.mpl && GameManager.mpmode == 2)
            {
                localInventory = Instantiate(_localInventoryMedium);
            }
            else
            {
                localInventory = Instantiate(_localInventory);
            }
            localInventory0 = Instantiate(_localInventory0);
            localInventory1 = Instantiate(_localInventory1);
            localInventory2 = Instantiate(_localInventory2);
            craftingInventory = Instantiate(_craftingInventory);
            craftingTable = Instantiate(_craftingTable);
            furnace = Instantiate(_furnace);
            // The chest panel is a second instance of the same prefab as localInventory0. The two
            // are separate objects, so changes to one do not affect the other.
            chest = Instantiate(_localInventory0);
            kos = Instantiate(_kos);
            selector = Instantiate(_selector);
            selector_2 = Instantiate(_selector_2);
            kurzor = Instantiate(_kurzor);
            selectedItemName = Instantiate(_selectedItemName);
            page = Instantiate(_page);
            sipka_l = Instantiate(_sipka_l);
            sipka_r = Instantiate(_sipka_r);

            // Instantiate appends "(Clone)" to names. Only the GP player's arrow copies get the
            // plain names sipka_l and sipka_r, so two players never end up with arrows sharing
            // those names.
            if (playerGP)
            {
                sipka_l.transform.name = "sipka_l";
                sipka_r.transform.name = "sipka_r";
            }

            if (GameManager.mpl)
            {
                // Each split-screen player's panel copies go on their own layer: 9 for the GP
                // player and 8 for the other.
                SetLayer(localInventory, playerGP ? 9 : 8);
                SetLayer(localInventory0, playerGP ? 9 : 8);
                SetLayer(localInventory1, playerGP ? 9 : 8);
                SetLayer(localInventory2, playerGP ? 9 : 8);
                SetLayer(craftingInventory, playerGP ? 9 : 8);
                SetLayer(craftingTable, playerGP ? 9 : 8);
                SetLayer(furnace, playerGP ? 9 : 8);
                SetLayer(chest, playerGP ? 9 : 8);
                SetLayer(kos, playerGP ? 9 : 8);
                SetLayer(selector, playerGP ? 9 : 8);
                SetLayer(selector_2, playerGP ? 9 : 8);
                SetLayer(kurzor, playerGP ? 9 : 8);
                SetLayer(selectedItemName, playerGP ? 9 : 8);
                SetLayer(page, playerGP ? 9 : 8);
                SetLayer(sipka_l, playerGP ? 9 : 8);
                SetLayer(sipka_r, playerGP ? 9 : 8);

                // The name suffix tells the two players apart, for example "itemgp" for Player1
                // and "itemtv" for Player2.
                itemname += playerGP ? "gp" : "tv";

                // In split screen, the first three children of the crafting inventory start
                // inactive.
                for (int i = 0; i < 3; i++)
                {
                    craftingInventory.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

        // This lookup and the texture map below also run on objects that were just removed.
        steam = FindObjectOfType<SteamStatsAndAchievements>();

        // The map is rebuilt on each Awake from the serialized toolTextures array. Dictionary.Add
        // throws on a repeated Block, so each block may appear only once in that array.
        _toolTextures = new Dictionary<Block, Texture2D>();
        foreach (ToolTexture t in toolTextures)
        {
            _toolTextures.Add(t.block, t.texture);
        }
    }

    public bool mamPet;

    SteamStatsAndAchievements steam;

    public CraftingScreen craftingScreen;

    public ToolTexture[] toolTextures;
    /// <summary>
    /// Serializable lets the Unity inspector fill these block-to-texture pairs. Awake then copies
    /// them into _toolTextures for keyed lookup.
    /// </summary>
    [Serializable]
    public struct ToolTexture
    {
        public Block block;
        public Texture2D texture;
    }

    Dictionary<Block, Texture2D> _toolTextures;

    /// <summary>
    /// In split screen this is Player1 and in single player it is Player. It is assigned only in
    /// Awake, so code that reads it before any player has woken finds null.
    /// </summary>
    public static Inventory instance;

    public static GameObject mojaOpica;



    #region  Drag&Drop

    int splitTimer;
    Vector2 splitVec;
    /// <summary>
    /// Split-related counters (splitTimer, splitVec, split) sit beside this constant; the timing
    /// they use is fixed here at 20.
    /// </summary>
    const int splitTime = 20;
    bool split;
    float selectorTimer;
    float dropTimer;

    #endregion  Drag&Drop

    public GUITexture divingTex;
    public GUITexture divingTex2;

    #region Rain&Time

    public GameObject btnRain, btnFog;
    public GameObject btnHourPlus;
    public GameObject btnHourMinus;
    public GameObject btnMinutesPlus;
    public GameObject btnMinutesMinus;
    /// <summary>
    /// Awake resets wantRain, counter and the four draw offsets on every object, including ones it
    /// removes, so these rain and time controls never carry over values from the serialized object.
    /// </summary>
    bool wantRain;
    bool checkAxis;
    bool wantSlide;
    float timeMore;
    float timeLess;
    bool counter;
    float x_Draw_1, y_Draw_1, x_dif, y_dif;

    #endregion
}
