using System.Collections.Generic;
using Tenkoku.Core;
using UnityEngine;
using Xunit;

// The night enemies as EnemyGenerator joins them: its prefabs, spawn by id, the save string and its load.
public class EnemyTests : GameTest
{
	EnemyGenerator gen;

	public EnemyTests()
	{
		GameManager.survival = true;
		GameManager.slot = "1";
		GameManager.islandPos = new Vector2i(4, 5); // island 9: ordinary night waves
		// While the map is generated the enemies stand idle, as at a load; the generator works on.
		GameInitializer.generatingMap = true;
		BuildWorld();
	}

	// The game scene's part that the night enemies find, and the generator with one prefab per id.
	void BuildWorld()
	{
		EngineHost.Build(() =>
		{
			new GameObject("Player").tag = "Player";
			new GameObject("Tenkoku").AddComponent<TenkokuModule>();
			new GameObject("DayNight").AddComponent<DayNight>();
			new GameObject("NightEnemyManager").AddComponent<NightEnemyManager>();
			MakeBlockSet(new FluidBlock { name = "Water" });
			gen = new GameObject("EnemyGenerator").AddComponent<EnemyGenerator>();
			GameObject turtle = Enemy<EnemyAI, Otacanie1>("enemy", "Zelva");
			gen.enemy = new[] {
				turtle,
				Enemy<EnemyBuilderNight1AI, Otacanie2Night1>("enemyNightBuilder1", "Ork"),
				Enemy<EnemyShooterNightAI, Otacanie20NightS>("enemyNightShooter", "Gorila"),
				Enemy<EnemyBuilderNight2AI, Otacanie2Night2>("enemyNightBuilder2", "Aztecka"),
				Enemy<EnemyBuilderNight3AI, Otacanie2Night3>("enemyNightBuilder3", "Bunny"),
				Enemy<EnemyShooterNightAI, Otacanie20NightS>("enemyNightShooter", "Gorila2"),
				Enemy<EnemyAI, Otacanie1>("enemy", "Zelva2"),
				Enemy<EnemyNightBossAI, OtacanieNightBoss>("cannibalBoss", "Boss"),
				Enemy<EnemyAI, Otacanie1>("enemy", "Zelva3"),
			};
			turtle.GetComponent<EnemyAI>().respawn = true;
		});
		EngineHost.Step();
	}

	// A night enemy prefab: the AI on the body with its motors (off until the AI runs), its head
	// "hlava" with the sight triggers, the animated model and, for a shooter, the bow.
	static GameObject Enemy<TAI, THead>(string tag, string name) where TAI : Component where THead : Component
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.AddComponent<CharacterMotor>().enabled = false;
		go.AddComponent<CharacterMotorSwimming>().enabled = false;
		go.AddComponent<CapsuleCollider>();
		GameObject model = Child(go, "model", typeof(Animation));
		Child(go, "hlava", typeof(BoxCollider), typeof(MeshCollider), typeof(THead));
		Component ai = go.AddComponent<TAI>();
		if (ai is EnemyNightBossAI boss) {
			boss.HP = 100;
			boss.objWithAnim = model;
		} else if (ai is EnemyShooterAI shooter) {
			shooter.HP = 100;
			shooter.objWithAnim = model;
			shooter.luk = Child(go, "luk");
		}
		return EngineHost.MakePrefab(go);
	}

	// Each living (or respawning) night enemy by id, read back from the scene the way the save reads it.
	static Dictionary<int, Vector3> EnemiesById()
	{
		var found = new Dictionary<int, Vector3>();
		foreach (string tag in new[] { "enemy", "enemyNightBuilder1", "enemyNightBuilder2", "enemyNightBuilder3", "enemyNightShooter", "cannibalBoss" })
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag)) {
				int id = go.GetComponent<EnemyShooterNightAI>() ? go.GetComponent<EnemyShooterNightAI>().id : go.GetComponent<EnemyNightBossAI>().id;
				Assert.False(found.ContainsKey(id), "two enemies with id " + id);
				found[id] = go.transform.position;
			}
		return found;
	}

	[Fact]
	public void SpawnsANightEnemyForEachIdAndItsSaveBringsThemBack()
	{
		var spawned = new Dictionary<int, Vector3>();
		for (int id = 0; id < gen.enemy.Length; id++) {
			spawned[id] = new Vector3(100.5f + id, 21, 80.25f + 2 * id);
			gen.Spawn(id, spawned[id], false);
		}
		EngineHost.Step();
		// Each id sits on the AI that the generator looks for.
		Assert.Equal(spawned, EnemiesById());

		// The turtle walks off and is killed; with respawn set it is saved where it spawned.
		GameObject turtle = GameObject.Find("Zelva");
		turtle.transform.position += new Vector3(7, 0, -3);
		turtle.GetComponent<IDamegable>().Hit(1000, turtle.transform.position, 0, 1500);
		Assert.True(turtle.GetComponent<IDamegable>().Kaput);
		// The sixth enemy walks on before the save.
		GameObject.Find("Zelva2").transform.position = spawned[6] = new Vector3(60, 22.5f, 61);

		// The game's save of the night (GameState writes these keys), then a new start of the game.
		Prefs.SetString("EnemiesSlot" + GameManager.slot, gen.GetEnemies());
		Prefs.SetString("TimeSurvivalSlot" + GameManager.slot, "10#22");
		PlayerPrefs.Save();
		EngineHost.Reset();
		BuildWorld();

		// One saved enemy comes back each frame.
		EngineHost.Step(spawned.Count);
		Assert.Equal(spawned, EnemiesById());
		Assert.False(GameObject.Find("Zelva").GetComponent<EnemyAI>().kaput);
		Assert.False(gen.enabled);
		Assert.True(EngineHost.errors.Count == 0, string.Join("\n", EngineHost.errors));
	}

	[Fact]
	public void AHitTakesHpAndAKillAtZeroLeavesTheBossCampAlone()
	{
		EnemyGenerator.attackZone = true;
		gen.Spawn(0, new Vector3(50, 21, 50), false);
		GameObject turtle = GameObject.Find("Zelva");
		IDamegable ds = turtle.GetComponent<IDamegable>();
		EnemyAI ai = turtle.GetComponent<EnemyAI>();

		// A shark bite: no player's kill.
		ds.Hit(30, 0);
		Assert.Equal(70f, ai.HP);
		Assert.False(ds.Kaput);
		Assert.Equal(2, ai.typ); // a hit makes it chase

		ds.Hit(70, new Vector3(48, 21, 50), 0, 1500);
		Assert.True(ds.Kaput);
		// Only the boss's hits open its camp.
		Assert.True(EnemyGenerator.attackZone);
		// The body goes once its ragdoll lies still.
		EngineHost.Step(3);
		Assert.True(turtle == null);
		Assert.Empty(EngineHost.errors);
	}

	// A night point lit by a lamp with no brighter cell beside it gives no step away from the
	// light: the enemy goes to the next stored point, in the dark.
	[Fact]
	public void ANightEnemyAtALitPointWithNoBrighterNeighbourSpawnsAtTheNextPoint()
	{
		new GameObject("Map", typeof(GlowLightmap));
		Map.Create();
		LightComputerUtils.SetLight(GlowLightmap.instance.lightmap, new Vector3i(100, 0, 100), 5);
		EnemyGenerator.list = new List<Vector2> { new Vector2(100, 100), new Vector2(200, 200) };
		EnemyGenerator.canspawn = true;
		gen.Spawn(0);
		Assert.Equal(new Vector3(200, 2, 200), GameObject.Find("Zelva").transform.position);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void ATrapHoldsANightBuilderAndReleasesItThroughPasca()
	{
		gen.Spawn(1, new Vector3(50, 21, 50), false);
		GameObject ork = GameObject.Find("Ork");
		IDamegable ds = ork.GetComponent<IDamegable>();
		EnemyBuilderNight1AI ai = ork.GetComponent<EnemyBuilderNight1AI>();

		// Open.cs: a trap that has more uses left bites for 25 with player -1.
		ds.Hit(25, -1);
		Assert.True(ds.Pasca);
		Assert.Equal(0, ai.typ);
		// Leaving the trap clears it through IDamegable.
		ds.Pasca = false;
		Assert.False(ai.pasca);

		// The turtle is no builder: a trap only bites it.
		gen.Spawn(0, new Vector3(40, 21, 40), false);
		IDamegable turtle = GameObject.Find("Zelva").GetComponent<IDamegable>();
		turtle.Hit(25, -1);
		Assert.False(turtle.Pasca);
		Assert.Equal(2, GameObject.Find("Zelva").GetComponent<EnemyAI>().typ);
	}
}
