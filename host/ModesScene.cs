// The split-screen modes: the main menu's mode screen (deathmatch and tag on a creative slot's map,
// tower defence on islands 70 to 74, the last tower-defence result) and what the "Game" scene holds
// for them: the two players, their halves of the HUD, the tower-defence waves and their paths.
using Multiplayer;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The mode screen, opened from the main menu; the result of the last tower-defence game and the
	// islands' records stay on the menu, where TDStatistics finds them as it wakes with the main
	// menu's panel (after the language screen, so TextData has loaded the texts).
	static void Modes(Transform canvas, GameObject main, LerpMainMenuCameraPosition lerp)
	{
		GameObject modes = Obj("ModesMenu", canvas, null, false);
		Button("btn_modes", main.transform, Show(main, false), Show(modes, true), lerp.SetCreativeGamePosition);
		// A creative slot's buttons carry their OnClickLoadMultiplayer, which turns them off while the
		// slot holds no save; the toggles set the modes' options through one of them.
		OnClickLoadMultiplayer options = null;
		for (int slot = 1; slot <= 4; slot++)
		{
			int s = slot;
			options = SlotButton("btn_deathmatch_slot" + s, modes.transform, l => { l.mode = 1; l.saveSlot = s; });
			SlotButton("btn_tag_slot" + s, modes.transform, l => { l.mode = MultiplayerModes.TAG; l.saveSlot = s; });
		}
		Obj("tgl_animals", modes.transform).AddComponent<Toggle>().onValueChanged.AddListener(options.SetAnimals);
		Obj("tgl_enemies", modes.transform).AddComponent<Toggle>().onValueChanged.AddListener(options.SetEnemies);
		Transform records = Obj("TowerDefenceRecords", canvas).transform;
		for (int id = 70; id <= 74; id++)
		{
			int i = id;
			Button("btn_tower_defence" + i, modes.transform, Add<OnClickLoadMultiplayer>(Obj("TowerDefence" + i, modes.transform), l => { l.mode = MultiplayerModes.tower_defence; l.island = i; }).OnClick);
			Label("record" + i, records);
		}
		Button("btn_modes_back", modes.transform, Show(modes, false), Show(main, true), lerp.SetMainMenuPosition);
		// The result box: its third child shows the text.
		GameObject result = Prefab("TDResult");
		for (int i = 0; i < 3; i++) Obj("line" + i, result.transform).AddComponent<GUIText>();
		Add<TDStatistics>(Obj("TDStatistics", main.transform), t => t.GOText = result);
	}

	static OnClickLoadMultiplayer SlotButton(string name, Transform parent, System.Action<OnClickLoadMultiplayer> set)
	{
		Button b = Button(name, parent);
		OnClickLoadMultiplayer load = Add(b.gameObject, set);
		b.onClick.AddListener(load.OnClick);
		return load;
	}

	// "Player1" and "Player2" built as "Player" (Inventory keeps the players of the mode) with their
	// halves of the HUD, and tower defence: the generator, its enemies and their paths.
	static void Modes(GameObject trader)
	{
		Add<Mapa1>(Obj("Mapa1", Obj("statsObjs1").transform));
		Add<Mapa2>(Obj("Mapa2", Obj("statsObjs2").transform));
		Player("Player1", trader);
		Player("Player2", trader);

		GameObject generator = Obj("TowerDefenceGenerator");
		Label("UpdateText", generator.transform);
		GameObject ohlasovac = Prefab("ohlasovac");
		ohlasovac.AddComponent<GUIText>();
		built.Add(ohlasovac.AddComponent<UpdateText>());
		GameObject spider = Mob("Small Spider", "mob", typeof(MobAIOld), typeof(Otacanie), "String");
		Wire(spider.GetComponent<MobAIOld>(), "id", 3);
		Add<TowerDefenceGenerator>(generator, g =>
		{
			g.ohlasovac = ohlasovac;
			// The bosses are enemies 7, 11, 13, 14 and 15 (Spawn gives them the path's Sledovac); the
			// Spider Mother (7) is the last wave of each island, her death the win.
			g.enemies = new[] { spider, Mob("Small Scorpion", "scorpion", typeof(ScorpionAI), typeof(OtacanieScorpion), "Scorpion Meat"),
				Mob("Cannibal", "enemy", typeof(EnemyAI), typeof(Otacanie1)), null, null, null, null, Mob("Spider Mother", "SpiderMother", typeof(SpiderMotherAI)) };
		});
		// Each island's paths run from its spawn points (as TowerDefenceGenerator has them) to the
		// tower in the middle of the island.
		Path(70, new Vector2(157f, 184f), new Vector2(178f, 152f));
		Path(71, new Vector2(160f, 206f), new Vector2(160f, 206f));
		Path(72, new Vector2(168f, 147f));
		Path(73, new Vector2(108f, 160f), new Vector2(118f, 196f), new Vector2(108f, 160f), new Vector2(212f, 160f), new Vector2(202f, 124f), new Vector2(212f, 160f));
		Path(74, new Vector2(160f, 104.5f), new Vector2(160f, 104.5f), new Vector2(140f, 110f), new Vector2(182f, 110f));
	}

	static void Path(int island, params Vector2[] spawns)
	{
		Transform paths = Obj("Paths" + island).transform;
		for (int i = 0; i < spawns.Length; i++)
		{
			Vector2 s = spawns[i];
			Path("Cesta" + island + i, paths, new Vector3(s.x, 0f, s.y), new Vector3((s.x + 168f) / 2f, 0f, (s.y + 168f) / 2f), new Vector3(168f, 0f, 168f));
		}
	}

	// A path that iTweenPath.GetPath finds by its name.
	static void Path(string name, Transform parent, params Vector3[] nodes)
	{
		iTweenPath p = Obj(name, parent).AddComponent<iTweenPath>();
		p.pathName = name;
		p.nodes.AddRange(nodes);
	}
}
