/*
 * Spawns the animals for the current island once play begins, and turns living animals and the pet
 * into strings that it can later read back. Start fills a set of arrays indexed by prefab id: two
 * anchor points, a target count, a scatter radius and a starting height. It first sets defaults,
 * then applies island overrides in survival, and it also reads any saved mob and pet strings from
 * Prefs. Update then runs one spawning pass and turns itself off, either restoring saved mobs and
 * topping them up to the target count or spawning fresh ones. GetMobs, GetMobsCreative and GetPet
 * write comma-joined "id#flag#x#y#z" records, the same shape that the restore paths split on ','
 * and '#'.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class MobGenerator : MonoBehaviour {
	/// <summary>
	/// Prefab per mob id. Every other per-id array is sized from this in Start, so an id is only
	/// valid below mob.Length.
	/// </summary>
	public GameObject[] mob;
	public static GameObject lodka = null;
	/// <summary>
	/// First anchor per id. Its x is world x and its y is world z, as Spawn uses them.
	/// </summary>
	Vector2[] fpos;
	/// <summary>
	/// Second anchor per id, read the same way as fpos. Spawn picks it when isfpos is false.
	/// </summary>
	Vector2[] spos;
	/// <summary>
	/// Target number of living mobs per id on this island. Islands with no override keep 0 and get
	/// no fresh spawns.
	/// </summary>
	public int[] count;
	/// <summary>
	/// Half-width of the square scatter around an anchor. 0 puts every mob on the anchor's block.
	/// </summary>
	float[] radius;
	/// <summary>
	/// Starting height handed to Map.GetHigherEmptyY when the spawn height is searched. Defaults to
	/// 21.
	/// </summary>
	int[] vyska;
	/// <summary>
	/// Tag given to each new mob. It steps 0,1,…,30 and then wraps back to 0, and every Spawn and
	/// SpawnCreative overload shares it.
	/// </summary>
	int magicNumber = 0;
	/// <summary>
	/// Multiplier on the number of random creative spawns that Update makes for slot "999": it
	/// spawns up to creativeOnOff*14 mobs.
	/// </summary>
	public static int creativeOnOff;
	/// <summary>
	/// Candidate creative positions, with x as world x and y as world z. Update removes each one
	/// after using it, so no two mobs share a spot.
	/// </summary>
	public static List<Vector2> list;
	/// <summary>
	/// Positions that SpawnNewInCreative picks from at random. Unlike list, entries are not
	/// removed, so they can be reused.
	/// </summary>
	public static Vector2[] creativePositions;
	/// <summary>
	/// Per-id tally of mobs restored from a saved string. The top-up loops subtract it from count
	/// so restored mobs are not spawned twice.
	/// </summary>
	int[] mojeCount;
	/// <summary>
	/// Advances by 60 on each survival Spawn and wraps by subtracting 166. For example it goes 0,
	/// 60, 120, 180→14.
	/// </summary>
	int sequenceNumber= 0;
	/// <summary>
	/// Saved mob records read in Start and used by Update. They are cleared after restoring. The
	/// literal "vyhubeny" means spawn no mobs.
	/// </summary>
	string loadMobsStr = "";
	/// <summary>
	/// Saved pet record read in Start and used once by Update, then cleared.
	/// </summary>
	string loadPetStr = "";
	public static MobGenerator instance;

	
	// Use this for initialization
	void Start () {
		// Publishes this component through the static instance and resets state that other scripts
		// keep across scenes, so that a new island starts clean.
		instance = this;
		RagdollControl.ragdollCounter = 0;
		list = new List<Vector2>();
		magicNumber = 0;
		// The arrays are created here rather than in field initialisers because their size depends
		// on the inspector-set mob array.
		fpos = new Vector2[mob.Length];
		spos = new Vector2[mob.Length];
		count = new int[mob.Length];
		mojeCount = new int[mob.Length];
		radius = new float[mob.Length];
		vyska = new int[mob.Length];
		// Defaults apply to every id: no mobs, a scatter of 6 blocks, and height 21. The island
		// cases below overwrite only the ids they use.
		for(int i = 0; i<mob.Length; i++){
			count[i] = 0;
			mojeCount[i] = 0;
			radius[i] = 6;
			vyska[i] = 21;
		}
		PetAI.mozesFollow = true;
		// Island overrides apply only in survival. In creative every count stays 0 unless saved
		// data exists.
		if(GameManager.survival){
			switch (GameManager.GetIslandID()) {
			case 6://morsky tulen
				// Both anchors sit on the same point with radius 0, so all five land on the single
				// block (137.5, y, 137.5).
				fpos[3] = spos[3] = new Vector2(137f, 137f);
				radius[3] = 0;
				count[3] = 5;
				break;
			case 7://rybar
				fpos[1] = new Vector2(107f, 182f);
				spos[1] = new Vector2(81f, 89f);
				count[1] = 2;
				break;
			case 8://babik
				// When the preference equals "1" nothing is set, so this island keeps all counts
				// at 0 and spawns no fresh mobs.
				if(GameManager.survival && Prefs.GetString("Zachod") == "1"){
				}else if(GameManager.survival && Prefs.GetString("Zachod") != "1"){
					fpos[0] = new Vector2(158f, 230f);
					fpos[1] = new Vector2(157f, 219f);
					spos[0] = new Vector2(158f, 230f);
					spos[1] = new Vector2(157f, 219f);
					count[0] = 3;
					count[1] = 3;
					radius[0] = 0;
					radius[1] = 0;
				}
				break;
			case 9://mlok
				fpos[1] = new Vector2 (145f, 62f);//kde zdrzia leva
				fpos[2] = new Vector2 (90f, 98f);//kde zdrzia volove
				fpos[4] = new Vector2 (166f, 206f);//kde zdrzia macka
				spos[1] = new Vector2 (90f, 98f);//kde sa spawnu leva
				spos[2] = new Vector2 (166f, 206f);//kde sa spawni volove
				spos[4] = new Vector2 (145f, 62f);//kde sa spawni macka
				count[1] = 7;//lve
				count[2] = 1;//vol
				count[4] = 2;//macky
				break;
			case 10://bizon
				fpos[1] = new Vector2 (180f, 170f);//lev
				fpos[2] = new Vector2 (98f, 148f);//vol
				fpos[4] = new Vector2 (98f, 148f);//machor
				spos[1] = new Vector2 (98f, 148f);//lev
				spos[2] = new Vector2 (180f, 170f);//vol
				spos[4] = new Vector2 (180f, 170f);//machor
				count[1] = 4;//lve
				count[2] = 2;//vol
				count[4] = 5;//machor
				break;
			case 11://kiska
				fpos[1] = new Vector2 (90f, 115f);//lev
				fpos[2] = new Vector2 (165f, 120f);//vol
				fpos[4] = new Vector2 (166f, 154f);//machor
				spos[1] = new Vector2 (166f, 154f);//lev
				spos[2] = new Vector2 (90f, 115f);//vol
				spos[4] = new Vector2 (165f, 120f);//machor
				count[1] = 5;//lve
				count[2] = 2;//vol
				count[4] = 2;//machor
				break;
			// Island 60 copies the island 11 layout, but only when DeathMatch.animals is on.
			// Otherwise the counts stay at 0.
			case 60:
				if(DeathMatch.animals){
					fpos[1] = new Vector2 (90f, 115f);//lev
					fpos[2] = new Vector2 (165f, 120f);//vol
					fpos[4] = new Vector2 (166f, 154f);//machor
					spos[1] = new Vector2 (166f, 154f);//lev
					spos[2] = new Vector2 (90f, 115f);//vol
					spos[4] = new Vector2 (165f, 120f);//machor
					count[1] = 5;//lve
					count[2] = 2;//vol
					count[4] = 2;//machor
				}
				break;
			case 12://kamzik
				fpos[1] = new Vector2 (115f, 95f);//lev
				fpos[2] = new Vector2 (90f, 85f);//vol
				fpos[4] = new Vector2 (202f, 131f);//machor
				spos[1] = new Vector2 (90f, 85f);//lev
				spos[2] = new Vector2 (202f, 131f);//vol
				spos[4] = new Vector2 (115f, 95f);//machor
				count[1] = 2;//lve
				count[2] = 2;//vol
				count[4] = 4;//machor
				break;
			case 13://argali
				fpos[1] = new Vector2 (188f, 195f);//lev
				fpos[2] = new Vector2 (89f, 138f);//vol
				fpos[4] = new Vector2 (189f, 233f);//machor
				spos[1] = new Vector2 (189f, 233f);//lev
				spos[2] = new Vector2 (188f, 195f);//vol
				spos[4] = new Vector2 (89f, 138f);//machor
				count[1] = 7;//lve
				count[2] = 2;//vol
				count[4] = 4;//machor
				break;
			case 18://zeriav
				fpos[8] = new Vector2 (126f, 88f);//opice
				spos[8] = new Vector2 (126f, 88f);//opice
				radius[8] = 1;
				count[8] = 4;
				break;
			case 19://zeriav
				fpos[8] = new Vector2 (220f, 186f);//opice
				spos[8] = new Vector2 (116f, 68f);//opice
				count[8] = 8;
				break;
			case 20://zemna opica
				fpos[5] = new Vector2 (125f, 130f);//zemna opica machor
				spos[5] = new Vector2 (125f, 130f);//zemna opica machor
				// A radius of 45 around (125,130) scatters x and z across roughly 80 to 170. The
				// higher vyska makes the height search start higher.
				radius[5] = 45f;
				vyska[5] = 23;
				count[5] = 12;
				break;
			case 24://zemna opica
				fpos[5] = new Vector2 (125f, 115f);//zemna opica machor
				spos[5] = new Vector2 (125f, 115f);//zemna opica machor
				radius[5] = 4f;
				vyska[5] = 31;
				count[5] = 7;
				break;
			case 25://zemna opica
				fpos[5] = new Vector2 (120f, 120f);//zemna opica machor
				spos[5] = new Vector2 (120f, 120f);//zemna opica machor
				radius[5] = 40f;
				vyska[5] = 28;
				count[5] = 13;
				break;
			case 26://pustovnik
				fpos[3] = new Vector2 (149f, 101f);
				spos[3] = new Vector2 (87f, 152f);
				count[3] = 11;
				break;
			case 27://puebla
				fpos[2] = new Vector2 (103f, 150f);//volove
				spos[2] = new Vector2 (190f, 156f);
				count[2] = 4;
				fpos[4] = new Vector2 (103f, 150f);//skorpiony
				spos[4] = new Vector2 (190f, 156f);
				count[4] = 6;
				fpos[8] = new Vector2 (93f, 248f);//opice
				spos[8] = new Vector2 (140f, 131f);
				count[8] = 2;
				break;
			case 28://camel
				fpos[7] = new Vector2 (150f, 150f);//skorpion
				spos[7] = new Vector2 (150f, 150f);
				count[7] = 12;
				break;
			case 29://jaguar
				fpos[2] = new Vector2 (150f, 136f);//volove
				spos[2] = new Vector2 (162f, 83f);
				count[2] = 4;
				fpos[4] = new Vector2 (150f, 136f);//skorpiony
				spos[4] = new Vector2 (162f, 83f);
				count[4] = 6;
				fpos[8] = new Vector2 (103f, 152f);//opice
				spos[8] = new Vector2 (193f, 182f);
				count[8] = 3;
				break;
			case 30://iguana
				fpos[2] = new Vector2 (172f, 174f);//volove
				spos[2] = new Vector2 (155f, 93f);
				vyska[2] = 24;
				count[2] = 6;
				fpos[4] = new Vector2 (172f, 174f);//skorpiony
				spos[4] = new Vector2 (155f, 93f);
				vyska[4] = 24;
				count[4] = 6;
				break;
			case 31://bizon
				fpos[1] = new Vector2 (133f, 168f);//lev
				spos[1] = new Vector2 (161f, 107f);
				count[1] = 6;
				fpos[2] = new Vector2 (86f, 201f);//vol
				spos[2] = new Vector2 (217f, 123f);
				count[2] = 4;
				fpos[4] = new Vector2 (206f, 166f);//machor
				spos[4] = new Vector2 (118f, 194f);
				count[4] = 4;
				fpos[8] = new Vector2 (221f, 202f);//opice
				spos[8] = new Vector2 (156f, 152f);
				count[8] = 3;
				break;
			case 32://tucan
				fpos[1] = new Vector2 (181f, 100f);//lev
				spos[1] = new Vector2 (83f, 170f);
				count[1] = 10;
				fpos[8] = new Vector2 (164f, 158f);//opice
				spos[8] = new Vector2 (83f, 102f);
				count[8] = 2;
				break;
			case 33://puma
				fpos[8] = new Vector2 (162f, 116f);//nasa opica
				spos[8] = new Vector2 (90f, 99f);
				count[8] = 8;
				break;
			case 34://jelen
				fpos[1] = new Vector2 (190f, 139f);//lev
				spos[1] = new Vector2 (151f, 178f);
				count[1] = 4;
				//volom
				fpos[2] = new Vector2 (190f, 139f);//vol
				spos[2] = new Vector2 (151f, 178f);
				count[2] = 4;
				//skorpionom
				fpos[4] = new Vector2 (190f, 139f);//skorp
				spos[4] = new Vector2 (151f, 178f);
				count[4] = 3;
				//maxi opicou
				fpos[8] = new Vector2 (176f, 100f);
				spos[8] = new Vector2 (191f, 166f);
				count[8] = 2;
				break;
			case 36://avocet
				fpos[1] = new Vector2 (230f, 166f);
				spos[1] = new Vector2 (150f, 118f);
				count[1] = 6;
				//skorpionom
				fpos[4] = new Vector2 (76f, 205f);//skorp
				spos[4] = new Vector2 (194f, 160f);
				count[4] = 4;
				break;
			case 37://jetty
				//monkey
				fpos[8] = new Vector2 (187f, 164f);
				spos[8] = new Vector2 (68f, 180f);
				count[8] = 9;
				break;
			case 39://zeriav
				fpos[1] = new Vector2 (190f, 145f);
				spos[1] = new Vector2 (134f, 100f);
				count[1] = 6;
				// These lines assign id 1 a second time, so only the later anchors and the count
				// of 5 take effect for id 1.
				fpos[1] = new Vector2 (187f, 117f);//opice
				spos[1] = new Vector2 (174f, 184f);
				count[1] = 5;
				break;
			case 42://ziaf
				fpos[8] = new Vector2 (174f, 156f);//opice
				spos[8] = new Vector2 (174f, 156f);//opice
				count[8] = 10;
				break;
			case 43://mrhac
				fpos[10] = new Vector2 (220f, 155f);//gorily
				spos[10] = new Vector2 (127f, 65f);//gorily
				count[10] = 10;
				break;
			case 46://rabka
				fpos[7] = new Vector2 (100f, 160f);//skorpion
				spos[7] = new Vector2 (160f, 160f);
				count[7] = 15;
				fpos[11] = new Vector2 (160f, 160f);//bunny
				spos[11] = new Vector2 (100f, 160f);
				count[11] = 15;
				break;
			case 47://svrab
				fpos[0] = new Vector2 (40f, 15f);//kazigurumi lode
				spos[0] = new Vector2 (40f, 15f);
				count[0] = 6;
				radius[0] = 2;

				fpos[1] = new Vector2 (145f, 103f);//opice
				spos[1] = new Vector2 (145f, 103f);
				count[1] = 5;
				radius[1] = 2;

				fpos[11] = new Vector2 (12f, 11f);//bunny
				spos[11] = new Vector2 (12f, 11f);
				count[11] = 10;
				radius[11] = 2;

				fpos[12] = new Vector2 (12f, 11f);//volove
				spos[12] = new Vector2 (12f, 11f);
				count[12] = 1;
				radius[12] = 2;

				fpos[13] = new Vector2 (37f, 94f);//skorpion
				spos[13] = new Vector2 (37f, 94f);
				count[13] = 5;
				radius[13] = 2;
				break;
			case 48://beer
				// Half-block anchor with radius 0. Spawn later replaces the height of id 14 with a
				// fixed 16.
				fpos[14] = new Vector2 (159.5f, 160.5f);//roid
				spos[14] = new Vector2 (159.5f, 160.5f);
				count[14] = 1;
				radius[14] = 0;
				break;
			case 49://algae
				fpos[9] = new Vector2 (130f, 70f);//opice
				spos[9] = new Vector2 (220f, 160f);
				count[9] = 10;
				break;
			case 65:
			case 66:
			case 67:
			case 68:
			case 69:
				if(DeathMatch.animals){
					// Islands 65 to 69 map to creative slot keys 1 to 5. For example island 67
					// reads "MobsCreativeSlot3". Saved data wins over the default layout below.
					if(Prefs.GetString("MobsCreativeSlot"+(GameManager.GetIslandID()-64), "") != ""){
						loadMobsStr = Prefs.GetString("MobsCreativeSlot"+(GameManager.GetIslandID()-64), "");
					}else{
						fpos[1] = new Vector2 (150f, 150f);//lev
						fpos[2] = new Vector2 (150f, 150f);//vol
						fpos[4] = new Vector2 (150f, 150f);//machor
						spos[1] = new Vector2 (150f, 150f);
						spos[2] = new Vector2 (150f, 150f);
						spos[4] = new Vector2 (150f, 150f);
						count[1] = 5;//lve
						count[2] = 2;//vol
						count[4] = 2;//machor
						// A radius of 50 around (150,150) spreads these mobs over x and z from 100
						// to 200.
						radius[1] = 50;
						radius[2] = 50;
						radius[4] = 50;
					}
				}
				break;
			}
		}
		// This runs after the island switch, so in survival without multiplayer the slot's saved
		// mobs replace any string chosen above. In multiplayer survival nothing is loaded.
		if(!GameManager.survival || !GameManager.mpl){
			if(GameManager.survival){
				// The key ending in "T" is tried first. The key without it is the fallback, and an
				// empty string means no save exists.
				loadMobsStr = Prefs.GetString("MobsSlotT"+GameManager.slot, Prefs.GetString("MobsSlot"+GameManager.slot, ""));
				loadPetStr = Prefs.GetString("PetSlotT"+GameManager.slot, Prefs.GetString("PetSlot"+GameManager.slot, ""));
			}else{
				// In creative, a slot with no saved string leaves loadMobsStr empty. Update then
				// falls through to fresh spawning with all counts 0.
				loadMobsStr = Prefs.GetString("MobsCreativeSlot"+GameManager.slot, "");
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Creative slot "999" skips saved data. It places up to creativeOnOff*14 random mobs on
		// the positions in list, and stops early once list is empty.
		if(!GameManager.survival && GameManager.slot == "999"){
			for(int g = 0; g<MobGenerator.creativeOnOff*14; g++){
				if(list.Count > 0){
					int index = Random.Range(0, list.Count);
					int neco = Random.Range(0,mob.Length-1);
					// Ids 6 and 7 are remapped to 8, and ids 12 and 14 to 0, so random creative
					// spawns never produce those four ids.
					if(neco == 7 || neco == 6){//skorpiony a vosy
						neco = 8;
					}
					if(neco == 12 || neco == 14){
						neco = 0;
					}
					SpawnCreative(neco, list[index].x, list[index].y, false);
					list.RemoveAt(index);
				}
			}
			// Disables itself even when list was empty, so this random fill happens on the first
			// frame only.
			this.enabled = false;
		}else{
			// While paused or not yet playing, Update returns with the component still enabled and
			// tries again next frame. No spawning happens before play starts.
			if(GameState.IsPause || !GameState.IsPlaying) {
				return;
			}else{
				// The component is disabled before spawning, so the one-time restore and spawn
				// below cannot repeat on later frames.
				this.enabled = false;
				print("Start spawning...");

				//nacitam si mojeho ocmelka
				if(loadPetStr.Length > 0){
					// Pet record fields are: id, anchor flag, x, y, z, opicaTime, and optionally
					// an upgrade level and HP. These are parsed with the current culture, and
					// GetPet formats its floats without a fixed culture as well.
					string[] petStr = loadPetStr.Split('#');
					int petId = int.Parse(petStr[0]);
					Inventory.petId = petId;

					bool pos = int.Parse(petStr[1])==1;
					float x = float.Parse(petStr[2]);
					float y = float.Parse(petStr[3]);
					float z =  float.Parse(petStr[4]);
					Inventory.opicaTime = float.Parse(petStr[5]);
					// Records longer than six fields carry the upgrade and HP. The upgrade is
					// applied before the pet is created, and HP is passed to the HP-setting Spawn
					// overload.
					if(petStr.Length > 6){
						FindObjectOfType<Inventory>().UpgradePet(int.Parse(petStr[6]));
						float hp = float.Parse(petStr[7]);
						Spawn(petId, pos, new Vector3(x,y,z), true, hp);
					}else{
						Spawn(petId, pos, new Vector3(x,y,z), true);
					}
					loadPetStr = "";
				}

				if(loadMobsStr.Length > 0){
					// GetMobs writes this marker when the island 48 mob is gone. Returning here
					// skips all mob spawning, including the top-up, but the pet above has already
					// been restored.
					if(loadMobsStr == "vyhubeny"){
						return;
					}
					if(GameManager.survival){
						InitSpawnSurvivale();
					}else{
						InitSpawnCreative();
					}
				}else{
					// With no saved data, each id spawns count[g] fresh mobs. The first count/2 go
					// to fpos and the rest to spos; for example a count of 5 gives 2 at fpos and 3
					// at spos.
					for(int g = 0; g<mob.Length; g++){
						for(int i = 0; i<count[g]; i++){
							if(i < count[g]/2){
								Spawn(g, true);
							}else{
								Spawn(g, false);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Restores survival mobs from loadMobsStr, and then spawns enough fresh mobs to bring each id
	/// back up to its count.
	/// </summary>
	void InitSpawnSurvivale(){
		string[] mobsSplit = loadMobsStr.Split(',');
		for(int m = 0; m<mobsSplit.Length; m++){
			string[] mobStr = mobsSplit[m].Split('#');
			// Each record reads id#flag#x#y#z. The flag becomes the mob's anchor choice, and the
			// coordinates use invariant culture to match GetMobs.
			int id = int.Parse(mobStr[0]);
			bool pos = int.Parse(mobStr[1])==1;
			float x = float.Parse(mobStr[2], CultureInfo.InvariantCulture);
			float y = float.Parse(mobStr[3], CultureInfo.InvariantCulture);
			float z =  float.Parse(mobStr[4], CultureInfo.InvariantCulture);
			// Restored mobs keep their exact saved position instead of being scattered again, and
			// mojeCount records how many of each id came back.
			Spawn(id, pos, new Vector3(x,y,z), false);
			mojeCount[id]++;
		}
		
		for(int g = 0; g<mob.Length; g++){
			// Only the shortfall is spawned. For example, count 5 with 3 restored runs i over 0
			// and 1, both below 5/2=2, so both go to fpos. If more were restored than count,
			// nothing is spawned.
			for(int i = 0; i < count[g] - mojeCount[g]; i++){
				if(i < count[g]/2){
					Spawn(g, true);
				}else{
					Spawn(g, false);
				}
			}
		}
		loadMobsStr = "";
	}

	/// <summary>
	/// Creative counterpart of InitSpawnSurvivale. The second field is read as the spawner flag,
	/// and records go through SpawnCreative so that their saved height is kept.
	/// </summary>
	void InitSpawnCreative(){
		string[] mobsSplit = loadMobsStr.Split(',');
		for(int m = 0; m<mobsSplit.Length; m++){
			string[] mobStr = mobsSplit[m].Split('#');
			int id = int.Parse(mobStr[0]);
			// GetMobsCreative writes the spawner flag in this field rather than the anchor flag
			// used in survival saves.
			bool spawner = int.Parse(mobStr[1])==1;
			float x = float.Parse(mobStr[2], CultureInfo.InvariantCulture);
			float y = float.Parse(mobStr[3], CultureInfo.InvariantCulture);
			float z = float.Parse(mobStr[4], CultureInfo.InvariantCulture);
			SpawnCreative(id, x,y,z, spawner);
			mojeCount[id]++;
		}
		
		for(int g = 0; g<mob.Length; g++){
			for(int i = 0; i < count[g] - mojeCount[g]; i++){
				if(i < count[g]/2){
					Spawn(g, true);
				}else{
					Spawn(g, false);
				}
			}
		}
		loadMobsStr = "";
	}

	/// <summary>
	/// Adds one random creative mob at one of creativePositions. It does nothing when that array is
	/// null or empty.
	/// </summary>
	public void SpawnNewInCreative(){
		if(creativePositions != null && creativePositions.Length > 0){
			int indexPositions = Random.Range(0, creativePositions.Length-1);
			// Uses the same id remapping as the random fill in Update, so ids 6, 7, 12 and 14 are
			// replaced.
			int neco = Random.Range(0,mob.Length-1);
			if(neco == 7 || neco == 6){//skorpiony a vosy
				neco = 8;
			}
			if(neco == 12 || neco == 14){
				neco = 0;
			}
			SpawnCreative(neco, creativePositions[indexPositions].x, creativePositions[indexPositions].y, false);
		}
	}

	/// <summary>
	/// Spawns one mob of the given id near the chosen anchor, lands it on the terrain, tags it, and
	/// advances the shared counters.
	/// </summary>
	public void Spawn(int id, bool isfpos){
		//+ alebo - radius
		float tmp = Random.Range(-radius[id], radius[id]);
		
		// The x and z offsets are drawn separately, each in [-radius, radius]. With anchor
		// (98,148) and radius 6, x lands in 92 to 104 and z in 142 to 154.
		float posx = (isfpos?fpos[id].x:spos[id].x) + Random.Range(-radius[id],radius[id]);
		float posz = (isfpos?fpos[id].y:spos[id].y) + tmp;
		
		// Coordinates are truncated to block indices, and the mob stands one block above the
		// height that the map search returns from vyska.
		float posy = Map.instance.GetHigherEmptyY((int)posx, vyska[id], (int)posz)+1;

		// The per-id branches below use components that differ by id. Id 14 ignores the terrain
		// and is always placed at height 16.
		if(id ==14){//z oboch beerov spawnujem kraken na feeckovej pozicii s radiusom 0
			posy = 16;
		}

		Debug.Log("Spawn Mobic");

		//atup posz je podla y v mape
		GameObject g = Instantiate (mob [id], new Vector3 ((int)posx + 0.5f, posy, (int)posz+ 0.5f), new Quaternion (0, 0, 0,0)) as GameObject;
		g.transform.name = mob [id].transform.name;

		//nastavim mu jeho MagicNumber
		if(id == 14){
			g.GetComponent<KrakenAI>().id = id;
			g.GetComponent<KrakenAI>().magicNumber = magicNumber;
		}else if(id == 13){//bunny
			g.GetComponent<BunnyAI>().id = id;
			g.GetComponent<BunnyAI>().pos = isfpos;
			g.GetComponent<BunnyAI>().magicNumber = magicNumber;
		}else if(id == 10){//gorilla
			g.GetComponent<GorillaAI>().id = id;
			g.GetComponent<GorillaAI>().pos = isfpos;
			g.GetComponent<GorillaAI>().magicNumber = magicNumber;
		}else if(id == 7){//skorpion
			g.GetComponent<ScorpionAI>().id = id;
			g.GetComponent<ScorpionAI>().pos = isfpos;
			g.GetComponent<ScorpionAI>().magicNumber = magicNumber;
		}else if(id == 5){//monkey, zemna opica
			g.GetComponent<MonkeyAI>().id = id;
			g.GetComponent<MonkeyAI>().pos = isfpos;
			g.GetComponent<MonkeyAI>().magicNumber = magicNumber;
		}else{
			g.GetComponent<MobAIOld>().id = id;
			g.GetComponent<MobAIOld>().pos = isfpos;
			g.GetComponent<MobAIOld>().magicNumber = magicNumber;
		}

		// Wraps after 30. The mob spawned when the value is 30 gets 30, and the next one gets 0.
		if(magicNumber > 29){
			magicNumber = 0;
		}else{
			magicNumber++;
		}

		sequenceNumber += 60;
		if(sequenceNumber > 165){
			sequenceNumber = sequenceNumber-166;
		}
	}

	/// <summary>
	/// Spawns one more mob of the given id only while the island holds fewer living mobs than its
	/// configured count. A count of 0 blocks spawning entirely.
	/// </summary>
	public void TrySpawn(int id, bool fpos){
		GameObject[] all = null;

		if(id == 5){//zemna opica
			// Id 5 is counted by the "monkey" tag through IDamegable. Every other id is counted
			// among "mob"-tagged objects whose MobAIOld id matches.
			all = GameObject.FindGameObjectsWithTag ("monkey");
			if (all != null) {
				int count = 0;
				foreach (GameObject obj in all) {
					IDamegable mob = obj.GetComponent<IDamegable>();
					if(mob != null && !mob.Kaput){
						count++;
					}
				}
				if (count < this.count [id] && this.count[id] != 0) {
					Spawn (id, fpos);
				} else {
					print("!! vela mobov na ostrove !!");
				}
			}
		}else{
			all = GameObject.FindGameObjectsWithTag ("mob");
			int countId = 0;
			// Objects without MobAIOld, and dead ones, are not counted for this id.
			for(int i = 0; i<all.Length; i++){
				MobAIOld mob = all[i].GetComponent<MobAIOld>();
				if(mob && mob.id == id && !mob.kaput){
					countId++;
				}
			}
			if (countId <= this.count [id] && this.count[id] != 0) {
				Spawn (id, fpos);
			} else {
				print("!! vela mobov na ostrove !!");
				// On refusal, every "mob"-tagged object is logged with whether it counts as dead,
				// meaning it has no MobAIOld or has kaput set.
				foreach(GameObject obj in all){
					Debug.Log("-"+obj.name+" kaput = "+(!obj.GetComponent<MobAIOld>() || obj.GetComponent<MobAIOld>().kaput));
				}
			}
		}
		
	}

	/// <summary>
	/// Creative spawn on a column. It takes the highest occupied block there from Map.GetMaxY and
	/// places the mob one block above it.
	/// </summary>
	public void SpawnCreative(int id, float x, float z, bool spawner){
		float posy = Map.instance.GetMaxY ((int)x, (int)z)+1;

		SpawnCreative(id, x,posy, z, spawner);
	}

	/// <summary>
	/// Places a creative mob at a given height without scattering. Only x and z are snapped to
	/// block centres, and the spawner flag is stored on the mob's AI so that GetMobsCreative can
	/// save it.
	/// </summary>
	public void SpawnCreative(int id, float x, float y, float z, bool spawner){
		
		Debug.Log ("Spawn Mobic In Creative on position x = "+x+", y = "+y+", z = "+z+", spawner = "+spawner);
		
		GameObject g = Instantiate (mob [id], new Vector3 ((int)x + 0.5f, y, (int)z+ 0.5f), new Quaternion (0, 0, 0,0)) as GameObject;
		g.transform.name = mob [id].transform.name;
		
		//nastavim mu jeho MagicNumber
		if(id == 13){//bunny
			g.GetComponent<BunnyAI>().id = id;
			g.GetComponent<BunnyAI>().magicNumber = magicNumber;
			g.GetComponent<BunnyAI>().spawner = spawner;

		}else if(id == 10){//gorilla
			g.GetComponent<GorillaAI>().id = id;
			g.GetComponent<GorillaAI>().magicNumber = magicNumber;
			g.GetComponent<GorillaAI>().spawner = spawner;

		}else if(id == 7){//skorpion
			g.GetComponent<ScorpionAI>().id = id;
			g.GetComponent<ScorpionAI>().magicNumber = magicNumber;
			g.GetComponent<ScorpionAI>().spawner = spawner;

		}else if(id == 5){//monkey, zemna opica
			g.GetComponent<MonkeyAI>().id = id;
			g.GetComponent<MonkeyAI>().magicNumber = magicNumber;
			g.GetComponent<MonkeyAI>().spawner = spawner;
		}else{
			g.GetComponent<MobAIOld>().id = id;
			g.GetComponent<MobAIOld>().magicNumber = magicNumber;
			g.GetComponent<MobAIOld>().spawner = spawner;

		}
		
		if(magicNumber > 29){
			magicNumber = 0;
		}else{
			magicNumber++;
		}
	}
	
	//mozem opicu spawnut s datou pozuciou a esli je mojaOpica = tak ju aj algoritmom sparuju s mojim ocmelkom
	public void Spawn(int id, bool isfpos, Vector3 pos, bool mojaOpica){
		
		print("spawn: "+mob [id].transform.name+(isfpos?" -fpos":" -spos")+"       pos:"+pos);
		Debug.Log("Spawn Mobic");

		//atup posz je podla y v mape
		GameObject g = Instantiate (mob [id], pos , new Quaternion (0, 0, 0,0)) as GameObject;
		g.transform.name = mob [id].transform.name;
		
		//nastavim mu jeho MagicNumber
		if(id == 14){
			g.GetComponent<KrakenAI>().id = id;
			g.GetComponent<KrakenAI>().magicNumber = magicNumber;
		}else if(id == 13){//bunny
			g.GetComponent<BunnyAI>().id = id;
			g.GetComponent<BunnyAI>().pos = isfpos;
			g.GetComponent<BunnyAI>().magicNumber = magicNumber;
		}else if(id == 10){//gorilla
			g.GetComponent<GorillaAI>().id = id;
			g.GetComponent<GorillaAI>().pos = isfpos;
			g.GetComponent<GorillaAI>().magicNumber = magicNumber;
		}else if(id == 7){//skorpion
			g.GetComponent<ScorpionAI>().id = id;
			g.GetComponent<ScorpionAI>().pos = isfpos;
			g.GetComponent<ScorpionAI>().magicNumber = magicNumber;
		}else if(id == 5){//monkey, zemna opica
			g.GetComponent<MonkeyAI>().id = id;
			g.GetComponent<MonkeyAI>().pos = isfpos;
			g.GetComponent<MonkeyAI>().magicNumber = magicNumber;
			// The pet is wired up only in the MonkeyAI and MobAIOld branches. For ids 7, 10, 13
			// and 14, mojaOpica has no effect.
			if(mojaOpica){
				PetAI.mozesFollow = true;
				Inventory.opica = g.gameObject;
				// The monkey branch passes the fixed id 5 to Follow, and the MobAIOld branch
				// passes the mob's own id.
				FindObjectOfType<PetAI>().Follow(5,g,true,false);
			}
		}else{
			g.GetComponent<MobAIOld>().id = id;
			g.GetComponent<MobAIOld>().pos = isfpos;
			g.GetComponent<MobAIOld>().magicNumber = magicNumber;
			if(mojaOpica){
				PetAI.mozesFollow = true;
				Inventory.opica = g.gameObject;
				FindObjectOfType<PetAI>().Follow(id,g,true,false);
			}
		}
		
		if(magicNumber > 29){
			magicNumber = 0;
		}else{
			magicNumber++;
		}
		
		sequenceNumber += 60;
		if(sequenceNumber > 165){
			sequenceNumber = sequenceNumber-166;
		}
	}

	//mozem opicu spawnut s datou pozuciou a esli je mojaOpica = tak ju aj algoritmom sparuju s mojim ocmelkom
	public void Spawn(int id, bool isfpos, Vector3 pos, bool mojaOpica, float hp){
		
		print("spawn: "+mob [id].transform.name+(isfpos?" -fpos":" -spos")+"       pos:"+pos);
		Debug.Log("Spawn Mobic");
		
		//atup posz je podla y v mape
		GameObject g = Instantiate (mob [id], pos , new Quaternion (0, 0, 0,0)) as GameObject;
		g.transform.name = mob [id].transform.name;
		
		//nastavim mu jeho MagicNumber
		if(id == 5){//monkey, zemna opica
			g.GetComponent<MonkeyAI>().id = id;
			g.GetComponent<MonkeyAI>().HP = hp;
			g.GetComponent<MonkeyAI>().pos = isfpos;
			g.GetComponent<MonkeyAI>().magicNumber = magicNumber;
			if(mojaOpica){
				PetAI.mozesFollow = true;
				Inventory.opica = g.gameObject;
				FindObjectOfType<PetAI>().Follow(5,g,true,false);
			}
		}else{
			g.GetComponent<MobAIOld>().id = id;
			g.GetComponent<MobAIOld>().HP = hp;
			g.GetComponent<MobAIOld>().pos = isfpos;
			g.GetComponent<MobAIOld>().magicNumber = magicNumber;
			if(mojaOpica){
				PetAI.mozesFollow = true;
				Inventory.opica = g.gameObject;
				FindObjectOfType<PetAI>().Follow(id,g,true,false);
			}
		}
		
		if(magicNumber > 29){
			magicNumber = 0;
		}else{
			magicNumber++;
		}
	}
	
	/// <summary>
	/// Saves living survival mobs as comma-joined id#anchor#x#y#z records, with coordinates in
	/// invariant culture, which InitSpawnSurvivale reads back.
	/// </summary>
	public string GetMobs(){
		string res = "";

		// On island 48 only the object tagged "kraken" is saved, with the anchor flag fixed at 0.
		// If it is missing or kaput, the marker "vyhubeny" is returned instead, and that marker
		// stops all respawning on the next load.
		if(GameManager.GetIslandID() == 48){
			GameObject gg = null;
			gg = GameObject.FindGameObjectWithTag("kraken");
			if(gg && !gg.GetComponent<KrakenAI>().kaput){
				res = gg.GetComponent<KrakenAI>().id+"#0#"+gg.transform.position.x.ToString(CultureInfo.InvariantCulture)+"#"+gg.transform.position.y.ToString(CultureInfo.InvariantCulture)+"#"+gg.transform.position.z.ToString(CultureInfo.InvariantCulture);
			}else{
				return "vyhubeny";
			}
		}else{
			
			GameObject[] all = null;
			all = GameObject.FindGameObjectsWithTag ("mob");
			
			GameObject[] monkeys = null;
			monkeys = GameObject.FindGameObjectsWithTag ("monkey");
			
			GameObject[] scorpions = null;
			scorpions = GameObject.FindGameObjectsWithTag ("scorpion");
			
			GameObject[] gorillas = null;
			gorillas = GameObject.FindGameObjectsWithTag ("gorilla");
			
			GameObject[] bunnies = null;
			bunnies = GameObject.FindGameObjectsWithTag ("bunny");
			
			// Each tag has its own AI type, so there are five separate loops. A comma goes before
			// every record except the first.
			for (int i = 0; i < all.Length; i++) {
				// The check on the array element skips destroyed objects. Dead mobs with kaput set
				// are left out, so only living mobs are restored.
				if(all[i] && !all[i].GetComponent<MobAIOld>().kaput){
					if(res.Length > 0){
						res+=",";
					}
					string tmp = res;
					res = tmp+all[i].GetComponent<MobAIOld>().id+"#"+(all[i].GetComponent<MobAIOld>().pos?"1":"0")+"#" +all[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#" + all[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#" + all[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
					
				}
			}
			for (int i = 0; i < monkeys.Length; i++) {
				if(monkeys[i] && !monkeys[i].GetComponent<MonkeyAI>().kaput){
					if(res.Length > 0){
						res+=",";
					}
					string tmp = res;
					res = tmp+monkeys[i].GetComponent<MonkeyAI>().id+"#"+(monkeys[i].GetComponent<MonkeyAI>().pos?"1":"0")+"#" +monkeys[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#" + monkeys[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#" + monkeys[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
					
				}
			}
			for (int i = 0; i < scorpions.Length; i++) {
				if(scorpions[i] && !scorpions[i].GetComponent<ScorpionAI>().kaput){
					if(res.Length > 0){
						res+=",";
					}
					string tmp = res;
					res = tmp+scorpions[i].GetComponent<ScorpionAI>().id+"#"+(scorpions[i].GetComponent<ScorpionAI>().pos?"1":"0")+"#" +scorpions[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#" + scorpions[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#" + scorpions[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
					
				}
			}
			for (int i = 0; i < gorillas.Length; i++) {
				if(gorillas[i] && !gorillas[i].GetComponent<GorillaAI>().kaput){
					if(res.Length > 0){
						res+=",";
					}
					string tmp = res;
					res = tmp+gorillas[i].GetComponent<GorillaAI>().id+"#"+(gorillas[i].GetComponent<GorillaAI>().pos?"1":"0")+"#" +gorillas[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#" + gorillas[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#" + gorillas[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
					
				}
			}
			for (int i = 0; i < bunnies.Length; i++) {
				if(bunnies[i] && !bunnies[i].GetComponent<BunnyAI>().kaput){
					if(res.Length > 0){
						res+=",";
					}
					string tmp = res;
					res = tmp+bunnies[i].GetComponent<BunnyAI>().id+"#"+(bunnies[i].GetComponent<BunnyAI>().pos?"1":"0")+"#" +bunnies[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#" + bunnies[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#" + bunnies[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
					
				}
			}
		}
		
		return res;
	}
	
	/// <summary>
	/// Creative version of GetMobs. It records the spawner flag in the second field instead of the
	/// anchor flag, and it has no island 48 special case.
	/// </summary>
	public string GetMobsCreative(){
		string res = "";
		
		GameObject[] all = null;
		all = GameObject.FindGameObjectsWithTag ("mob");
		
		GameObject[] monkeys = null;
		monkeys = GameObject.FindGameObjectsWithTag ("monkey");
		
		GameObject[] scorpions = null;
		scorpions = GameObject.FindGameObjectsWithTag ("scorpion");
		
		GameObject[] gorillas = null;
		gorillas = GameObject.FindGameObjectsWithTag ("gorilla");
		
		GameObject[] bunnies = null;
		bunnies = GameObject.FindGameObjectsWithTag ("bunny");
		
		MobAIOld mob = null;
		
		for (int i = 0; i < all.Length; i++) {
			if(all[i]){
				mob = all[i].GetComponent<MobAIOld>();
				if(!mob.kaput){
					if(res.Length > 0){
						res+=",";
					}
					string tmp = res;
					res = tmp+mob.id+"#"+(mob.spawner?"1":"0")+"#" +all[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#" + all[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#" + all[i].transform.position.z.ToString(CultureInfo.InvariantCulture);

				}
			}
		}
		for (int i = 0; i < monkeys.Length; i++) {
			if(monkeys[i]){
				MonkeyAI monkey = monkeys[i].GetComponent<MonkeyAI>();
				if(!monkey.kaput){
					if(res.Length > 0){
						res+=",";
					}
					string tmp = res;
					res = tmp+monkey.id+"#"+(monkey.spawner?"1":"0")+"#" +monkeys[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#" + monkeys[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#" + monkeys[i].transform.position.z.ToString(CultureInfo.InvariantCulture);

				}
			}
		}
		for (int i = 0; i < scorpions.Length; i++) {
			if(scorpions[i]){
				ScorpionAI scorpion = scorpions[i].GetComponent<ScorpionAI>();
				if(!scorpion.kaput){
					if(res.Length > 0){
						res+=",";
					}
					string tmp = res;
					res = tmp+scorpion.id+"#"+(scorpion.spawner?"1":"0")+"#" +scorpions[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#" + scorpions[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#" + scorpions[i].transform.position.z.ToString(CultureInfo.InvariantCulture);

				}
			}
		}
		for (int i = 0; i < gorillas.Length; i++) {
			if(gorillas[i]){
				GorillaAI gorilla = gorillas[i].GetComponent<GorillaAI>();
				if(!gorilla.kaput){
					if(res.Length > 0){
						res+=",";
					}
					string tmp = res;
					res = tmp+gorilla.id+"#"+(gorilla.spawner?"1":"0")+"#" +gorillas[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#" + gorillas[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#" + gorillas[i].transform.position.z.ToString(CultureInfo.InvariantCulture);

				}
			}
		}
		for (int i = 0; i < bunnies.Length; i++) {
			if(bunnies[i]){
				BunnyAI bunny = bunnies[i].GetComponent<BunnyAI>();
				if(!bunny.kaput){
					if(res.Length > 0){
						res+=",";
					}
					string tmp = res;
					res = tmp+bunny.id+"#"+(bunny.spawner?"1":"0")+"#" +bunnies[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#" + bunnies[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#" + bunnies[i].transform.position.z.ToString(CultureInfo.InvariantCulture);

				}
			}
		}
		
		return res;
	}
	
	/// <summary>
	/// Saves the player's pet. When dir is "l", "r", "d" or "u", the pet's x or z is replaced by a
	/// point 6.5 blocks inside the opposite map edge; any other dir keeps its current position.
	/// </summary>
	public string GetPet(string dir){
		Vector3 change = Vector3.zero;
		if(dir == "l"){
			// For example, leaving through "l" writes x = Map.size-6.5, and leaving through "r"
			// writes x = 6.5. Only the axis that changes is overwritten, because each coordinate
			// uses change only when change is non-zero.
			change = new Vector3(Map.size-6.5f,0,0);
		}else if(dir == "r"){
			change = new Vector3(6.5f, 0,0);
		}else if(dir == "d"){
			change = new Vector3( 0, 0,Map.size-6.5f);
		}else if(dir == "u"){
			change = new Vector3(0, 0,6.5f);
		}
		
		string res = "";

		GameObject[] opica = null;
		opica = GameObject.FindGameObjectsWithTag ("mojaOpica");
		
		PetAI petAI = FindObjectOfType<PetAI>();

		for (int i = 0; i < opica.Length; i++) {
			if(opica[i]){
				if(res.Length > 0){
					res+=",";
				}
				if(opica[i].GetComponent<MonkeyAI>() && !opica[i].GetComponent<MonkeyAI>().kaput){
					MonkeyAI mobAI = opica[i].GetComponent<MonkeyAI>();
					string tmp = res;
					
					// Field order matches the pet parser in Update: id, anchor flag, x, y, z,
					// opicaTime, petUpgrade, HP. Floats here use the current culture, not the
					// invariant one.
					res = tmp+mobAI.id+"#"+(opica[i].GetComponent<MonkeyAI>().pos?"1":"0")+"#" + (change.x==0?opica[i].transform.position.x:change.x) +"#" + (change.y==0?opica[i].transform.position.y:change.y)+"#" + (change.z==0?opica[i].transform.position.z:change.z)
						+"#" + Inventory.opicaTime
						+"#" + Inventory.petUpgrade
						+"#" + opica[i].GetComponent<MonkeyAI>().HP;
				}else if(opica[i].GetComponent<MobAIOld>() && !opica[i].GetComponent<MobAIOld>().kaput){
					MobAIOld mobAI = opica[i].GetComponent<MobAIOld>();
					Transform parentOpica = opica[i].transform.root;

					Vector3 vec = change;
					// A pet riding a boat under the same root as Inventory keeps its offset from
					// that root. For example, with change.x 6.5 and an offset of 2 in x, the saved
					// x is 8.5.
					if(mobAI.isOnBoat && parentOpica == Inventory.instance.transform.root){
						Vector3 rozdO = opica[i].transform.position-parentOpica.position;
						vec = new Vector3(change.x + rozdO.x, opica[i].transform.position.y, change.z+rozdO.z);
					}


					string tmp = res;
					res = tmp+mobAI.id+"#"+(mobAI.pos?"1":"0")+"#" + (change.x==0?opica[i].transform.position.x:vec.x) +"#" + (change.y==0?opica[i].transform.position.y:vec.y)+"#" + (change.z==0?opica[i].transform.position.z:vec.z)
						+"#" + Inventory.opicaTime
						+"#" + Inventory.petUpgrade
						+"#" + mobAI.HP;
				}

			}
		}
		
		return res;
	}
}
