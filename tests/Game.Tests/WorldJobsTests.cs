using System;
using System.Linq;
using Tenkoku.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The world jobs (pets, boats, fishing, day and night, weather) on the host's "Game" scene.
public abstract class WorldJobsTest : HostGameTest
{
	protected static void StepUntil(Func<bool> done, int max = 5000)
	{
		for (int i = 0; i < max && !done(); i++) EngineHost.Step();
		Assert.True(done());
	}

	protected static void Save() => GameState.instance.Save(GameManager.slot, string.Empty);
}

// Day and night: the sky's clock runs, DayNight follows it each game minute and switches the night
// spawns on; the day and the time go into the slot and come back.
public class WorldJobsDayNightTests : WorldJobsTest
{
	TenkokuModule sky;

	public WorldJobsDayNightTests() => GameManager.slot = "1";

	new void LoadGame(string items = "")
	{
		base.LoadGame(items);
		sky = Object.FindObjectOfType<TenkokuModule>();
	}

	[Fact]
	public void TheClockRunsIntoANewDayThatIsSavedAndLoaded()
	{
		Prefs.SetInt("DaySlot1", 2);
		Prefs.SetString("TimeSurvivalSlot1", "59#23");
		LoadGame();
		Assert.Equal(2, DayNight.instance.GetDays());

		EngineHost.Step(150); // 60 game seconds a real second, 50 frames a second
		Assert.Equal(3, DayNight.instance.GetDays());
		Assert.Equal(1f, DayNight.Cas);
		Save();

		Reload();
		Assert.Equal(3, DayNight.instance.GetDays());
		Assert.Equal(1f, DayNight.instance.GetTime());
		Assert.Empty(EngineHost.errors);
	}

	// At 20:00 the night spawns come on and the cannibal counts of every island are dropped, once a
	// night: the morning turns the spawns off and arms the next night's reset.
	[Fact]
	public void TheNightTurnsTheSpawnsOnOnceANightAndTheMorningOff()
	{
		Prefs.SetString("TimeSurvivalSlot1", "58#19");
		LoadGame();
		EnemyGenerator gen = Object.FindObjectOfType<EnemyGenerator>();
		Prefs.SetInt("PocetKanibalov45", 7);
		EngineHost.Step(60);
		Assert.False(EnemyGenerator.canspawn);
		Assert.True(Prefs.HasKey("PocetKanibalov45"));

		StepUntil(() => DayNight.Cas == 1200);
		Assert.True(EnemyGenerator.canspawn);
		Assert.True(gen.enabled);
		Assert.False(Prefs.HasKey("PocetKanibalov45"));

		// Back at 20:00 the same night (the cheat keys move the clock) nothing is dropped again.
		Prefs.SetInt("PocetKanibalov45", 7);
		sky.currentHour = 19; sky.currentMinute = 59;
		StepUntil(() => DayNight.Cas == 1200);
		Assert.True(Prefs.HasKey("PocetKanibalov45"));

		sky.currentHour = 4; sky.currentMinute = 40;
		StepUntil(() => DayNight.Cas == 281);
		Assert.False(EnemyGenerator.canspawn);
		sky.currentHour = 19; sky.currentMinute = 59;
		StepUntil(() => DayNight.Cas == 1200);
		Assert.False(Prefs.HasKey("PocetKanibalov45"));
		Assert.Empty(EngineHost.errors);
	}
}

// Weather: the sky's weather runs out and the next one is drawn (rain by rainChance), blending
// from the last; the weather's name goes into the slot and comes back.
public class WorldJobsWeatherTests : WorldJobsTest
{
	static TenkokuModule Sky => Object.FindObjectOfType<TenkokuModule>();
	static TenkokuWeatherControl Weather => TenkokuWeatherControl.instance;

	[Fact]
	public void RainStartsWhenTheWeatherRunsOutIsSavedAndStops()
	{
		LoadGame();
		Assert.False(WeatherStructure.isRaining);
		Assert.Equal(0f, Sky.weather_RainAmt);

		Weather.rainChance = 1f;
		StepUntil(() => Sky.weather_RainAmt > 0f);
		Assert.True(WeatherStructure.isRaining);
		Save();
		Assert.Equal("RainWeather", Prefs.GetString("WeatherSurvivalSlot6"));

		Reload();
		EngineHost.Step();
		Assert.True(WeatherStructure.isRaining);
		// The scene's rain draws its amount from 0.5 to 1; a loaded rain has it at once.
		Assert.InRange(Sky.weather_RainAmt, 0.5f, 1f);
		Assert.Equal(Sky.weather_RainAmt, DayNight.rainIntesity);

		Weather.rainChance = 0f;
		StepUntil(() => !WeatherStructure.isRaining);
		Assert.Equal(0f, Sky.weather_RainAmt);
		Assert.Equal("NormalWeather", Weather.GetTenkokuWeather());
		Assert.Empty(EngineHost.errors);
	}

	// The next weather blends from where the last one ended over its whole period.
	[Fact]
	public void RainFadesOutOverTheNextWeathersPeriod()
	{
		Prefs.SetString("WeatherSurvivalSlot6", "RainWeather");
		// A rain of 0.8 and a fair weather of 600 s, set on the scene's weathers as it loads.
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			Weather.weathers[1].rainAmountAvg = new Vector2(0.8f, 0.8f);
			Weather.weathers[0].startPeriod = Weather.weathers[0].endPeriod = 600;
		};
		LoadGame();
		Weather.rainChance = 0f;
		StepUntil(() => Sky.weather_RainAmt < 0.8f);
		StepUntil(() => Sky.weather_RainAmt <= 0.4f);
		Assert.Equal(0.4f, Sky.weather_RainAmt, 2);
		Assert.True(WeatherStructure.isRaining);
		StepUntil(() => Sky.weather_RainAmt == 0f);
	}
}

// Boats: BoatGenerator launches and restores them; the player boards when the boat's trigger takes
// the player's collider, paddles with the sail keys and gets off when the trigger lets go;
// damage and wear take HP, a wreck puts everyone off.
public class WorldJobsBoatTests : WorldJobsTest
{
	void LoadBoats() => LoadGame();

	T Launch<T>(int id, Vector3 pos, float angle) where T : BaseBoat
	{
		BoatGenerator.instance.Spawn(id, pos, angle, id == 2 ? 5 : 100, 0, false);
		EngineHost.Step();
		return Object.FindObjectOfType<T>();
	}

	void Board(BaseBoat boat)
	{
		player.transform.position = boat.transform.position + Vector3.up * 0.3f;
		player.transform.rotation = boat.transform.rotation;
		boat.SendMessage("OnTriggerEnter", player.GetComponent<CapsuleCollider>());
	}

	[Fact]
	public void ThePlayerBoardsPaddlesGetsOffAndTheBoatIsSavedWhereItIs()
	{
		LoadBoats();
		BaseCanoe canoe = Launch<BaseCanoe>(1, new Vector3(110.5f, 20.8f, 100.5f), 90f);
		Stats stats = player.GetComponent<Stats>();

		Board(canoe);
		EngineHost.Step();
		Assert.Same(canoe.transform, player.transform.parent);
		Assert.Same(canoe, stats.boat);
		Assert.IsType<CharacterColliderBoat>(player.GetComponent<CharacterMotor>().character);

		// A stroke on the right paddle (once the boat has levelled out) drives the canoe forward
		// (east) and turns it left.
		EngineHost.Step(50);
		Press(KeyCode.RightArrow, 30);
		Assert.True(canoe.GetComponent<Rigidbody>().velocity.x > 0.1f);
		Assert.True(canoe.transform.eulerAngles.y < 90f);
		Assert.True(canoe.HP < 100f);

		canoe.SendMessage("OnTriggerExit", player.GetComponent<CapsuleCollider>());
		Assert.Null(player.transform.parent);
		Assert.Equal((false, false), (stats.onBoat, canoe.playerIsOnBoat));
		Assert.IsNotType<CharacterColliderBoat>(player.GetComponent<CharacterMotor>().character);

		canoe.transform.position = new Vector3(120f, 20.8f, 104f);
		float yaw = canoe.transform.eulerAngles.y, hp = canoe.HP;
		Save();
		Reload();
		BaseCanoe loaded = Object.FindObjectOfType<BaseCanoe>();
		Assert.Equal((new Vector3(120f, 20.8f, 104f), yaw, hp), (loaded.transform.position, loaded.transform.eulerAngles.y, loaded.HP));
		Assert.Empty(EngineHost.errors);
	}

	// The boat takes damage times its damageReduction; at 0 HP it is wrecked and puts the player
	// off first. A boat tipped over 45 degrees puts everyone off and sinks 10 HP a second.
	[Fact]
	public void HitsWreckTheBoatAndAFlippedBoatPutsThePlayerOff()
	{
		LoadBoats();
		BaseCanoe canoe = Launch<BaseCanoe>(1, new Vector3(110.5f, 20.8f, 100.5f), 0f);
		Stats stats = player.GetComponent<Stats>();
		Board(canoe);
		canoe.Hit(300f, 1);
		Assert.Equal(70f, canoe.HP, 3);

		canoe.transform.rotation = Quaternion.Euler(0f, 0f, 60f);
		EngineHost.Step(50);
		Assert.Null(player.transform.parent);
		Assert.False(stats.onBoat);
		Assert.Equal(60f, canoe.HP, 0);

		Board(canoe);
		canoe.transform.rotation = Quaternion.identity;
		canoe.Hit(700f, 1);
		EngineHost.Step();
		Assert.True(canoe == null);
		Assert.Null(player.transform.parent);
		Assert.False(stats.onBoat);
		Assert.IsNotType<CharacterColliderBoat>(player.GetComponent<CharacterMotor>().character);

		Assert.Empty(EngineHost.errors);
	}

	// A wreck puts every animal riding along off before the boat goes.
	[Fact]
	public void AWreckedCanoePutsEveryAnimalOff()
	{
		LoadGame();
		BaseCanoe canoe = Launch<BaseCanoe>(1, new Vector3(110.5f, 20.8f, 100.5f), 0f);
		MobGenerator.instance.Spawn(1, true, canoe.transform.position, false);
		MobGenerator.instance.Spawn(1, true, canoe.transform.position, false);
		MobAIOld[] riders = Object.FindObjectsOfType<MobAIOld>();
		foreach (MobAIOld rider in riders) canoe.SendMessage("OnTriggerEnter", rider.GetComponent<CapsuleCollider>());
		Assert.Equal(2, canoe.items.transform.childCount);

		canoe.Hit(1000f, 0);
		EngineHost.Step();
		Assert.True(canoe == null);
		foreach (MobAIOld rider in riders)
			Assert.True(rider != null && rider.transform.parent == null && !rider.isOnBoat);
		Assert.Empty(EngineHost.errors);
	}

	// A boat that rams another at speed 15 head on: the other takes the full (capped) blow less its
	// own reduction, this one a quarter of it; the same contact within 5 frames and a bump under
	// speed 10 do nothing.
	[Fact]
	public void RammingABoatDamagesBothButABumpDoesNot()
	{
		LoadBoats();
		BaseCanoe a = Launch<BaseCanoe>(1, new Vector3(110.5f, 20.8f, 100.5f), 0f);
		BaseWoodenRaft b = Launch<BaseWoodenRaft>(0, new Vector3(110.5f, 20.8f, 104.5f), 0f);
		b.GetComponent<Rigidbody>().mass = 100f;
		a.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 15f);
		Collision hit = new Collision { collider = b.GetComponent<Collider>(), relativeVelocity = new Vector3(0f, 0f, 15f) };

		a.SendMessage("OnCollisionEnter", hit);
		a.SendMessage("OnCollisionEnter", hit);
		Assert.Equal(95f, b.HP, 3);
		Assert.Equal(100f - 31.25f * 0.1f, a.HP, 3);

		EngineHost.Step(6);
		a.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 9f);
		a.SendMessage("OnCollisionEnter", new Collision { collider = b.GetComponent<Collider>(), relativeVelocity = new Vector3(0f, 0f, 9f) });
		Assert.Equal(95f, b.HP, 3);
		Assert.Empty(EngineHost.errors);
	}

	// A motor boat takes the player once through either of its triggers and lets go when the last
	// one does. Launched with 5 HP of fuel its motor is cut; fuelled, one press shifts a gear and
	// the boat keeps going until the next.
	[Fact]
	public void AMotorBoatBoardsThroughItsTriggersAndRunsOnFuelInGears()
	{
		LoadBoats();
		BaseMotorBoat boat = Launch<BaseMotorBoat>(2, new Vector3(110.5f, 20.8f, 100.5f), 0f);
		Collider body = player.GetComponent<CapsuleCollider>();
		player.transform.position = boat.transform.position + Vector3.up * 0.3f;
		boat.boatTriggers[0].SendMessage("OnTriggerEnter", body);
		boat.boatTriggers[1].SendMessage("OnTriggerEnter", body);
		Assert.Same(boat.transform, player.transform.parent);
		EngineHost.Step(50);

		Press(KeyCode.UpArrow);
		EngineHost.Step(10);
		Assert.Equal(Vector3.zero, boat.GetComponent<Rigidbody>().velocity);

		boat.HP += 50f;
		Press(KeyCode.UpArrow);
		EngineHost.Step(10);
		float speed = boat.GetComponent<Rigidbody>().velocity.z;
		EngineHost.Step(10);
		Assert.True(boat.GetComponent<Rigidbody>().velocity.z > speed);
		Assert.True(boat.HP < 55f);
		Press(KeyCode.DownArrow);
		speed = boat.GetComponent<Rigidbody>().velocity.z;
		EngineHost.Step(10);
		Assert.True(boat.GetComponent<Rigidbody>().velocity.z < speed);

		boat.boatTriggers[0].SendMessage("OnTriggerExit", body);
		Assert.Same(boat.transform, player.transform.parent);
		boat.boatTriggers[1].SendMessage("OnTriggerExit", body);
		Assert.Null(player.transform.parent);
		Assert.False(player.GetComponent<Stats>().onBoat);
		Assert.Empty(EngineHost.errors);
	}
}

// Pets: food dropped on an animal tames it (PetAI.Follow); the pet follows the player, food heals
// it and lengthens its time; MobGenerator saves it with the slot and brings it back tamed.
public class WorldJobsPetTests : WorldJobsTest
{
	static MobAIOld Pet => Inventory.opica.GetComponent<MobAIOld>();

	// The player on the sand, the sea west of him.
	void LoadPets()
	{
		LoadGame();
		player.transform.position = new Vector3(86.5f, 21f, 237.5f);
	}

	// Food dropped on the animal (as Builder drops it), which its trigger takes on the item's
	// turn among the dropped items (SmallCubeCollision.SomNaRade).
	void Feed(string food, GameObject animal)
	{
		GameObject item = Object.Instantiate(builder._smallCube, animal.transform.position, Quaternion.identity);
		item.GetComponent<SmallCubeCollision>().block = B(food);
		EngineHost.Step();
		StepUntil(() => { if (item) item.SendMessage("OnTriggerStay", animal.GetComponent<CapsuleCollider>()); return item == null; }, 50);
	}

	float Distance(GameObject a) => Vector3.Distance(a.transform.position, player.transform.position);

	// A wild animal of id 1 (the one that bread tames) that MobGenerator spawns at pos.
	static GameObject Wild(Vector3 pos)
	{
		MobGenerator.instance.Spawn(1, true, pos, false);
		MobAIOld[] all = Object.FindObjectsOfType<MobAIOld>();
		EngineHost.Step();
		return all[all.Length - 1].gameObject;
	}

	[Fact]
	public void BreadTamesAChickenThatFollowsIsHealedAndComesBackWithTheSave()
	{
		LoadPets();
		GameObject chicken = Wild(new Vector3(100.5f, 21f, 237.5f));

		Feed("Bread", chicken);
		Assert.Same(chicken, Inventory.opica);
		Assert.Equal(("mojaOpica", 1, true, "Pet Chickenx1"), (chicken.tag, Inventory.petId, Pet.follow, Slot(inv, 48)));
		Assert.Equal(1250f, Inventory.opicaTime, 0);

		float far = Distance(chicken);
		EngineHost.Step(150);
		Assert.True(Distance(chicken) < far - 3f);

		// The scene's animals have 20 HP; bread heals a quarter of it.
		Pet.Hit(10f, 1);
		Assert.Equal(10f, Pet.HP);
		float time = Inventory.opicaTime;
		Feed("Bread", chicken);
		Assert.Equal(15f, Pet.HP);
		Assert.Equal(time + 1250f, Inventory.opicaTime, 0);

		Save();
		Reload();
		EngineHost.Step();
		Assert.Equal(("mojaOpica", 1, true, 15f), (Inventory.opica.tag, Inventory.petId, Pet.follow, Pet.HP));
		Assert.Empty(EngineHost.errors);
	}

	// A pet hurt by an enemy's tenth of a blow has HP with a fraction; it comes back with it.
	[Fact]
	public void APetWithAFractionOfHPComesBackWithTheSave()
	{
		LoadPets();
		GameObject chicken = Wild(new Vector3(90.5f, 21f, 237.5f));
		Feed("Bread", chicken);
		Object.FindObjectOfType<PetAI>().Hit(Inventory.petId, chicken, 2.5f, 1);
		Assert.Equal(17.5f, Pet.HP);

		Save();
		Reload();
		EngineHost.Step();
		Assert.Equal("mojaOpica", Inventory.opica.tag);
		Assert.Equal(17.5f, Pet.HP);
		Assert.Empty(EngineHost.errors);
	}

	// One pet at a time: food on another animal is eaten but tames nothing. When the pet's time
	// runs out it goes wild, its slot empties and the next animal can be tamed.
	[Fact]
	public void OnePetAtATimeAndItGoesWildWhenItsTimeRunsOut()
	{
		LoadPets();
		GameObject first = Wild(new Vector3(86.5f, 21f, 241.5f));
		GameObject second = Wild(new Vector3(86.5f, 21f, 233.5f));
		Feed("Bread", first);
		Feed("Bread", second);
		Assert.Equal("mob", second.tag);
		Assert.Same(first, Inventory.opica);

		Inventory.opicaTime = 0.5f;
		EngineHost.Step(30);
		Assert.Equal(("mob", false, "-"), (first.tag, first.GetComponent<MobAIOld>().follow, Slot(inv, 48)));
		Assert.Null(Inventory.opica);

		Feed("Bread", second);
		Assert.Same(second, Inventory.opica);
		Assert.Equal("Pet Chickenx1", Slot(inv, 48));
		Assert.Empty(EngineHost.errors);
	}
}

// Fishing: the attack key charges the rod (Builder) and casts the float (Rod); the float lands on
// water and waits (Plavak); a fish that swims into it bites, the use key pulls it in and the
// caught fish drops as an item that goes into the inventory.
public class WorldJobsFishingTests : WorldJobsTest
{
	readonly SettingsSave keys = new SettingsSave();

	// The player on the shore facing the sea (west of x 85) with the rod.
	void LoadFishing()
	{
		LoadGame("0#Fishing Rod#1#100");
		Aim(new Vector3(86.5f, 21f, 237.5f), new Vector3(80.5f, 22.6f, 237.5f));
		EngineHost.Step();
	}

	string Slot(int i) => Items(inv)[i].block ? Items(inv)[i].block.name : null;

	// Charges the rod with the attack key and lets go: the float is thrown (by the rod's next Update).
	Plavak Cast()
	{
		Input.SetKey(keys.destroyAttack, true);
		EngineHost.Step(20);
		Input.SetKey(keys.destroyAttack, false);
		EngineHost.Step(2);
		return player.GetComponent<Builder>().rod.plavak.GetComponent<Plavak>();
	}

	GameObject Fish(Vector3 pos)
	{
		Object.FindObjectOfType<FishGenerator>().Spawn(0, 0, pos);
		EngineHost.Step();
		// The one just spawned, not one of the generator's own.
		FishAI[] fish = Object.FindObjectsOfType<FishAI>();
		System.Array.Sort(fish, (a, b) => (a.transform.position - pos).sqrMagnitude.CompareTo((b.transform.position - pos).sqrMagnitude));
		return fish[0].gameObject;
	}

	[Fact]
	public void ACastFloatHooksAFishThatIsPulledInAndGoesIntoTheInventory()
	{
		LoadFishing();
		Rod rod = player.GetComponent<Builder>().rod;
		Assert.Equal("Fishing Rod", Slot(0));

		Plavak plavak = Cast();
		Assert.True(rod.nahodene);
		Assert.True(rod.plavak.GetComponent<Rigidbody>().velocity.x < 0f);

		// The float flies (the physics' part) and comes down on the water.
		plavak.transform.position = new Vector3(80.5f, 20.6f, 237.5f);
		EngineHost.Step();
		Assert.False(plavak.hod);
		Assert.Equal(20.85f, plavak.transform.position.y, 3);

		GameObject fish = Fish(new Vector3(80f, 20.3f, 237.5f));
		plavak.SendMessage("OnTriggerEnter", fish.GetComponent<Collider>());
		Assert.True(plavak.rybaNaHacku);

		Input.SetKey(keys.createUseAutoAim, true);
		EngineHost.Step();
		Input.SetKey(keys.createUseAutoAim, false);
		Assert.True(plavak == null);
		StepUntil(() => fish == null, 200);
		EngineHost.Step();

		SmallCubeCollision caught = Object.FindObjectOfType<SmallCubeCollision>();
		Assert.Equal("Raw Sailfish", caught.name);
		StepUntil(() => { caught.SendMessage("OnTriggerStay", player.GetComponent<Collider>()); return caught == null; }, 50);
		Assert.Contains("Raw Sailfish", new[] { Slot(1), Slot(2), Slot(3) });
		Assert.False(rod.nahodene);
		Assert.Empty(EngineHost.errors);
	}

	// A float that comes down on land, or flies into a block, is gone and the cast ends; the rod
	// can be cast again.
	[Fact]
	public void AFloatOnLandOrInABlockEndsTheCast()
	{
		LoadFishing();
		Rod rod = player.GetComponent<Builder>().rod;
		Plavak plavak = Cast();
		plavak.transform.position = new Vector3(90.5f, 20.6f, 237.5f);
		EngineHost.Step();
		Assert.True(plavak == null);
		Assert.False(rod.nahodene);

		map.SetBlock(new Vector3i(88, 22, 240), new DataBlock(B("Cobblestone")));
		plavak = Cast();
		Assert.True(rod.nahodene);
		plavak.transform.position = new Vector3(88.5f, 22.5f, 240.5f);
		EngineHost.Step();
		Assert.True(plavak == null);
		Assert.False(rod.nahodene);
		Assert.Empty(EngineHost.errors);
	}

	// A hooked fish that is not pulled within its bite (10 to 15 s) gets away; the use key then
	// reels the empty float in and the cast ends at the player.
	[Fact]
	public void AFishGetsAwayAfterItsBiteAndTheEmptyFloatIsReeledIn()
	{
		LoadFishing();
		Rod rod = player.GetComponent<Builder>().rod;
		Plavak plavak = Cast();
		plavak.transform.position = new Vector3(80.5f, 20.6f, 237.5f);
		EngineHost.Step();
		GameObject fish = Fish(new Vector3(80f, 20.3f, 237.5f));
		plavak.SendMessage("OnTriggerEnter", fish.GetComponent<Collider>());
		// The fish stays where it bit: the test island has no sea bed to stop its dive (physics is plain).
		fish.GetComponent<FishAI>().enabled = false;
		// The frames run faster than the clock, which AntiHack takes for a speed hack (30 HP each
		// time): the bite's 15 s would kill the player when the clock's second is past 10.
		player.GetComponent<AntiHack>().enabled = false;
		EngineHost.Step(499);
		Assert.True(plavak.rybaNaHacku);
		EngineHost.Step(260);
		Assert.Equal((false, null), (plavak.rybaNaHacku, plavak.ryba));

		Input.SetKey(keys.createUseAutoAim, true);
		StepUntil(() => plavak == null, 200);
		Input.SetKey(keys.createUseAutoAim, false);
		EngineHost.Step();
		Assert.False(rod.nahodene);
		Assert.True(fish != null);
		Assert.Empty(EngineHost.errors);
	}
}

// The sea of the host's "Game" scene: the rod's cast, a boat launched from the inventory, the
// floating chest.
public class HostWorldJobsTests : WorldJobsTest
{
	// The rod charged with the attack key and let go throws its float ahead; the charge wears it.
	[Fact]
	public void TheRodCastsItsFloat()
	{
		LoadGame("0#Fishing Rod#1#100");
		Aim(new Vector3(86.5f, 21f, 237.5f), new Vector3(80.5f, 21.5f, 237.5f));
		Press(new SettingsSave().destroyAttack, 30);
		EngineHost.Step();
		Assert.True(builder.rod.nahodene);
		Assert.NotNull(builder.rod.plavak.GetComponent<Plavak>());
		Assert.True(builder.rod.plavak.GetComponent<Rigidbody>().velocity.x < 0f);
		Assert.True(Items(inv)[0].hp < 100f);
		Assert.Empty(EngineHost.errors);
	}

	// A canoe used on the water within reach is launched there and saved with the boats.
	[Fact]
	public void ACanoeIsLaunchedOnTheWaterAndSaved()
	{
		LoadGame("0#Canoe#1#100");
		Aim(new Vector3(86.5f, 21f, 237.5f), new Vector3(82.5f, 20.9f, 237.5f));
		Press(new SettingsSave().createUseAutoAim);
		BaseCanoe canoe = Object.FindObjectOfType<BaseCanoe>();
		Assert.Equal(20.8f, canoe.transform.position.y);
		Assert.Equal("-", Slot(inv, 0));
		Assert.StartsWith("1#", BoatGenerator.instance.GetBoats());
		Assert.Empty(EngineHost.errors);
	}

	// The floating chest of a new game drifts far out at sea with its loot and is saved as
	// x#z#yaw#items.
	[Fact]
	public void TheFloatingChestDriftsAtSeaAndIsSaved()
	{
		LoadGame();
		FloatingChest chest = Object.FindObjectOfType<FloatingChest>();
		Assert.True(Vector3.Distance(chest.transform.position, player.transform.position) > 500f);
		string[] data = chest.GetData().Split('#');
		Assert.Equal(((int)chest.transform.position.x).ToString(), data[0].Split('.')[0]);
		Assert.NotEmpty(data[3]);
		Assert.Empty(EngineHost.errors);
	}

	// The saved chest, drifted to the shore and opened with the use key (the ray hits its
	// collider), drops its loot an item at a time and is gone, and with it from the save.
	[Fact]
	public void AFloatingChestOpenedWithTheUseKeyDropsItsLootAndLeavesTheSave()
	{
		Prefs.SetString("FloatingChestSlot" + GameManager.slot, "80#237#0#Iron Bar,3,0;Chest,1,0");
		LoadGame();
		FloatingChest chest = Object.FindObjectOfType<FloatingChest>();
		Physics.rayHit = ray => new RaycastHit { collider = chest.GetComponent<Collider>(), distance = 2f };
		Press(new SettingsSave().createUseAutoAim);
		Physics.rayHit = null;
		Assert.True(inv.craftingScreen.IsPageUnlocked(3));
		StepUntil(() => chest == null);
		Assert.Equal(new[] { "Chestx1", "Iron Barx3" }, Array.ConvertAll(Object.FindObjectsOfType<SmallCubeCollision>(), c => c.block.name + "x" + c.count).OrderBy(d => d));
		Save();
		Assert.Equal("", Prefs.GetString("FloatingChestSlot" + GameManager.slot));
		Assert.Empty(EngineHost.errors);
	}
}
