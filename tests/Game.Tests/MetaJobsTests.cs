using System;
using System.Linq;
using System.Reflection;
using Steamworks;
using Tenkoku.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scene pieces shared by the skin editor, ranking, achievement and tower-defence tests.
static class Meta
{
	public static Texture2D Solid(int size, Color c)
	{
		Texture2D t = new Texture2D(size, size);
		t.SetPixels(Enumerable.Repeat(c, size * size).ToArray());
		return t;
	}

	// What Sound.Start leaves: the clip table and the source that each sound copies.
	public static void Sounds()
	{
		Sound.clip = new AudioClip[200];
		Sound.audio = EngineHost.MakePrefab(new GameObject("sound_as")).AddComponent<AudioSource>();
	}
}

// The skin editor scene ("SkinEditorPS4"): strokes on the character texture with their undo history,
// the save slots (base64 PNG under "CustomSkin{n}") and the editor that loads a slot back.
public class MetaSkinEditorTests : GameTest
{
	static readonly Color preset = new Color(1f, 0f, 0f, 1f);

	class Editor
	{
		public SkinEditorMenu menu;
		public UndoRedoSkinEditor undo;
		public OnClickSaveSkin save;
		public OnClickYesOverrideSkinSave yes;
		public OnSelectSkin select;
		public Texture2D Skin => (Texture2D)menu.actualMaterial.mainTexture;
	}

	static Editor BuildEditor()
	{
		Editor e = new Editor();
		EngineHost.Build(() =>
		{
			e.menu = Make<SkinEditorMenu>("SkinEditorMenu");
			e.menu.actualMaterial = new Material();
			e.menu.defaulMaterials = new[] { new Material { mainTexture = Meta.Solid(4, preset) } };
			e.menu.customMaterials = new[] { new Material(), new Material(), new Material() };
			e.undo = Make<UndoRedoSkinEditor>("UndoRedo");
			e.undo.characterMaterial = e.menu.actualMaterial;
			e.undo.undoButton = Make<Button>("Undo");
			e.undo.rendoButton = Make<Button>("Redo");
			e.yes = Make<OnClickYesOverrideSkinSave>("Yes");
			e.save = Make<OnClickSaveSkin>("Slot1");
			e.save.skinEditorMenu = e.menu;
			e.save.socket = 1;
			e.save.savePanel = Scenes.Obj("SavePanel");
			e.save.saveGraphic = Scenes.Obj("SaveGraphic");
			e.save.MessageBoxSkinWasSaved = Scenes.Obj("Saved", null, null, false);
			e.save.MessageBoxOverrideSave = Scenes.Obj("Override", null, null, false);
			e.save.onClickYesOverrideSkinSave = e.yes;
			LoadSkin load = Make<LoadSkin>("YesCancel", null, false);
			load.skinEditorMenu = e.menu;
			// Indexed by skin id: presets first, the custom slots from 10.
			load.materials = new Material[13];
			load.materials[10] = e.menu.customMaterials[0];
			e.select = Make<OnSelectSkin>("SkinButton10");
			e.select.skinID = 10;
			e.select.undoRedoSkinEditor = e.undo;
			e.select.yesCancel = load.gameObject;
			e.select.rightPanel = Scenes.Obj("RightPanel", null, null, false);
			e.select.models = Scenes.Obj("Models");
			e.select.ui = Scenes.Obj("UI");
			e.select.myButton = e.select.gameObject.AddComponent<Button>();
		});
		EngineHost.Step();
		return e;
	}

	// One pixel as DrawCursor paints it: the snapshot first, then the pixel.
	static void Stroke(Texture2D skin, int x, int y, Color c)
	{
		UndoRedoSkinEditor.instance.Write();
		skin.SetPixel(x, y, c);
		skin.Apply();
	}

	// The older editor (CustomSkin) on Player1's model, which loads the slot Skin.actualSkin.
	static (CustomSkin custom, Texture2D tex) BuildCustomSkin(params Texture2D[] defaults)
	{
		CustomSkin custom = null;
		Texture2D tex = new Texture2D(1, 1);
		EngineHost.Build(() =>
		{
			GameObject player = Scenes.Obj("Player1");
			SkinnedMeshRenderer body = Make<SkinnedMeshRenderer>("body", player.transform);
			body.sharedMaterial = new Material { mainTexture = tex };
			Make<TextData>("TextData");
			custom = Make<CustomSkin>("CustomSkin");
			custom.skinR = new GUISkin();
			custom.skinG = new GUISkin();
			custom.skinB = new GUISkin();
			custom.color_mat = new Material();
			custom.ramcekPicker = Scenes.Obj("ramcekPicker");
			custom.ramcekZoom = Scenes.Obj("ramcekZoom");
			custom.information = Make<UpdateText>("information").gameObject;
			Scenes.Set(custom, "defaultTexture", defaults);
			Scenes.Set(custom, "customskinTex", new Texture2D(1, 1));
		});
		EngineHost.Step();
		return (custom, tex);
	}

	[Fact]
	public void PaintUndoRedoSaveAndLoadBack()
	{
		Editor e = BuildEditor();
		Texture2D skin = e.Skin;
		Assert.NotSame(e.menu.defaulMaterials[0].mainTexture, skin);
		Assert.Equal(preset, skin.GetPixel(1, 2));

		Stroke(skin, 1, 2, Color.blue);
		Assert.True(e.undo.undoButton.interactable);
		e.undo.Undo();
		Assert.Equal(preset, skin.GetPixel(1, 2));
		Assert.False(e.undo.undoButton.interactable);
		Assert.True(e.undo.rendoButton.interactable);
		e.undo.Redo();
		Assert.Equal(Color.blue, skin.GetPixel(1, 2));

		e.save.OnClick();
		Assert.True(e.save.MessageBoxSkinWasSaved.activeSelf);
		Assert.False(e.save.savePanel.activeSelf);
		Assert.Empty(EngineHost.errors);

		// A later run: the preferences come from their file, the editor paints the slot onto Player1.
		EngineHost.Reset();
		(CustomSkin custom, Texture2D tex) = BuildCustomSkin();
		Assert.Equal(4, tex.width);
		Assert.Equal(Color.blue, tex.GetPixel(1, 2));
		Assert.Equal(preset, tex.GetPixel(2, 2));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void AnOccupiedSlotIsOverwrittenOnlyThroughYesAndKeepsItsOwnCopy()
	{
		Editor e = BuildEditor();
		Stroke(e.Skin, 0, 0, Color.green);
		e.save.OnClick();
		Stroke(e.Skin, 0, 0, Color.white);
		Assert.Equal(Color.green, ((Texture2D)e.menu.customMaterials[0].mainTexture).GetPixel(0, 0));

		// The save button shown again finds the slot taken and asks first.
		e.save.gameObject.SetActive(false);
		e.save.MessageBoxSkinWasSaved.SetActive(false);
		e.save.gameObject.SetActive(true);
		e.save.OnClick();
		Assert.True(e.save.MessageBoxOverrideSave.activeSelf);
		Assert.False(e.save.MessageBoxSkinWasSaved.activeSelf);
		Texture2D stored = new Texture2D(1, 1);
		stored.LoadImage(Convert.FromBase64String(Prefs.GetString("CustomSkin1")));
		Assert.Equal(Color.green, stored.GetPixel(0, 0));

		e.yes.OnClick();
		Assert.False(e.save.MessageBoxOverrideSave.activeSelf);
		Assert.True(e.save.MessageBoxSkinWasSaved.activeSelf);
		stored.LoadImage(Convert.FromBase64String(Prefs.GetString("CustomSkin1")));
		Assert.Equal(Color.white, stored.GetPixel(0, 0));
	}

	[Fact]
	public void StrokeHistoryDropsRedoOnANewStrokeAndKeepsTheLastHundred()
	{
		Editor e = BuildEditor();
		Texture2D skin = e.Skin;
		Stroke(skin, 0, 0, Color.blue);
		e.undo.Undo();
		Stroke(skin, 0, 0, Color.green);
		Assert.False(e.undo.CaneRendo());
		Assert.False(e.undo.rendoButton.interactable);
		e.undo.Redo();
		Assert.Equal(Color.green, skin.GetPixel(0, 0));

		// A stroke that changed nothing withdraws its snapshot.
		e.undo.Undo();
		Stroke(skin, 0, 0, preset);
		e.undo.UndoWrite();
		Assert.False(e.undo.CaneUndo());
		Assert.False(e.undo.undoButton.interactable);

		// 101 strokes: the oldest snapshot (the preset) is dropped.
		for (int i = 0; i < 101; i++) Stroke(skin, 0, 0, new Color(0f, 0f, i / 255f, 1f));
		for (int i = 0; i < 101; i++) e.undo.Undo();
		Assert.Equal(new Color(0f, 0f, 0f, 1f), skin.GetPixel(0, 0));
	}

	[Fact]
	public void ChoosingASkinAsksFirstWhenThereAreStrokes()
	{
		Editor e = BuildEditor();
		// Skin 10 is custom slot 1: its button works only once that slot is saved.
		Assert.False(e.select.myButton.interactable);
		Stroke(e.Skin, 3, 3, Color.green);
		e.save.OnClick();
		e.select.gameObject.SetActive(false);
		e.select.gameObject.SetActive(true);
		Assert.True(e.select.myButton.interactable);

		Stroke(e.Skin, 3, 3, Color.white);
		e.select.OnClick();
		Assert.True(e.select.yesCancel.activeSelf);
		Assert.Equal(Color.white, e.Skin.GetPixel(3, 3));

		// Yes loads a copy of the slot and clears the history of the old skin.
		e.select.yesCancel.GetComponent<LoadSkin>().Load();
		Assert.Equal(Color.green, e.Skin.GetPixel(3, 3));
		Assert.NotSame(e.menu.customMaterials[0].mainTexture, e.Skin);
		Assert.False(e.undo.CaneUndo());
		e.select.yesCancel.SetActive(false);
		e.select.OnClick();
		Assert.False(e.select.yesCancel.activeSelf);
		Assert.True(e.select.rightPanel.activeSelf);
	}

	[Fact]
	public void ChangingTheSlotShowsItsSavedSkinOrItsPreset()
	{
		Texture2D saved = Meta.Solid(2, Color.green);
		Prefs.SetString("CustomSkin2", Convert.ToBase64String(saved.EncodeToPNG()));
		(CustomSkin custom, Texture2D tex) = BuildCustomSkin(Meta.Solid(2, Color.red), Meta.Solid(2, Color.blue), Meta.Solid(2, Color.white));
		Assert.Equal(Color.red, tex.GetPixel(0, 0));
		custom.ChangeSkinId();
		Assert.Equal(1, Skin.actualSkin);
		Assert.Equal(Color.green, tex.GetPixel(0, 0));
		custom.ChangeSkinId();
		Assert.Equal(Color.white, tex.GetPixel(0, 0));
		custom.ChangeSkinId();
		Assert.Equal(0, Skin.actualSkin);
		Assert.Equal(Color.red, tex.GetPixel(0, 0));

		// The older editor's save button stores the model's texture in the current slot.
		custom.StartCoroutine(custom.ApplyChanges());
		EngineHost.Step(10);
		Assert.Equal(Convert.ToBase64String(tex.EncodeToPNG()), Prefs.GetString("CustomSkin1"));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void PaletteSlotsKeepTheirColoursAndTheSlidersFollowTheSelectedSlot()
	{
		PalleteControl palette = null;
		EngineHost.Build(() =>
		{
			palette = Make<PalleteControl>("Palette");
			palette.gameObject.AddComponent<RawImage>();
			palette.gameObject.AddComponent<ProceduralPalleteGenerator>().width = 8;
			palette.GetComponent<ProceduralPalleteGenerator>().height = 8;
			palette.paleteImageRectTransform = Make<RectTransform>("Image");
			palette.paleteImageRectTransform.sizeDelta = new Vector2(200, 100);
			palette.palleteCursor = Scenes.Obj("Cursor").transform;
			Slider Slider(string n, float max) { Slider s = Make<Slider>(n); s.maxValue = max; s.wholeNumbers = true; return s; }
			palette.sSlider = Slider("S", 100);
			palette.rSlider = Slider("R", 255);
			palette.gSlider = Slider("G", 255);
			palette.bSlider = Slider("B", 255);
			palette.sValueText = Make<Text>("SText");
			palette.rValueText = Make<Text>("RText");
			palette.gValueText = Make<Text>("GText");
			palette.bValueText = Make<Text>("BText");
			for (int i = 0; i < 8; i++)
			{
				palette.collorsButtons[i] = Make<Image>("Colour" + i);
				palette.collorsButtons[i].color = Color.white;
				Scenes.Obj("Marker").transform.parent = palette.collorsButtons[i].transform;
			}
		});
		palette.SetColor(Color.red);
		Assert.Equal(255, palette.RedSlider);
		Assert.Equal(0, palette.GreenSlider);
		Assert.Equal("100", palette.sValueText.text);
		Assert.Equal(new Vector3(-100f, 0f, 0f), palette.palleteCursor.localPosition);
		Assert.Equal(Color.red, palette.collorsButtons[0].color);

		// Down from slot 0 wraps to slot 7, which kept its own colour; up comes back to red.
		palette.ActualCollorIndexDown();
		Assert.Equal(7, palette.ActualCollorIndex);
		Assert.True(palette.collorsButtons[7].transform.GetChild(0).gameObject.activeSelf);
		Assert.False(palette.collorsButtons[0].transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(255, palette.GreenSlider);
		palette.ActualCollorIndexUp();
		Assert.Equal(0, palette.ActualCollorIndex);
		Assert.Equal(0, palette.GreenSlider);

		// Grey has no hue: the saturation goes to 0 and the cursor keeps red's column.
		palette.gSlider.value = 128;
		palette.bSlider.value = 128;
		palette.rSlider.value = 128;
		palette.UpdateRGBFromSliders();
		Assert.Equal(0f, palette.SaturationSlider);
		Assert.Equal(-100f, palette.palleteCursor.localPosition.x);
	}
}

// The ranking scene over the local Steam: the saved score is uploaded to the "level" board and the
// table shows the downloaded rows.
public class MetaRankingTests : GameTest
{
	SteamLeaderboards boards;
	GameObject menuCanvas;

	public MetaRankingTests()
	{
		Meta.Sounds();
		EngineHost.RegisterScene("Ranking", () =>
		{
			Make<TextData>("TextData");
			RankingTable table = Make<RankingTable>("RankingTable");
			table.canvas = Make<RectTransform>("Canvas").gameObject;
			((RectTransform)table.canvas.transform).sizeDelta = new Vector2(1920, 1080);
			boards = Make<SteamLeaderboards>("SteamLeaderboards");
			boards.button = Make<ButonLanguage>("Friends");
			boards.button.buttonName = "ranking0";
			Make<Text>("Text", boards.button.transform);
			boards.upButton = Make<Button>("Up");
			boards.downButton = Make<Button>("Down");
			boards.friendButton = Make<Button>("Friend");
			boards.backButton = Make<Button>("Back");
			boards.upButton.interactable = boards.downButton.interactable = boards.friendButton.interactable = boards.backButton.interactable = false;
		});
	}

	static string[] Row(int i) => new[] { RankingTable.tRank[i], RankingTable.tNick[i], RankingTable.tScore[i], RankingTable.tScore2[i], RankingTable.tParam[i] }
		.Select(t => t.GetComponent<Text>().text).ToArray();

	void OpenFromMenu()
	{
		OnClickLoadRanking open = null;
		EngineHost.Build(() =>
		{
			menuCanvas = Scenes.Obj("MenuCanvas");
			open = Make<OnClickLoadRanking>("Ranking", menuCanvas.transform);
			open.menuCanvas = menuCanvas;
			open.infoBox = Scenes.Obj("RankingInfo", null, null, false);
		});
		open.Click();
		Assert.False(menuCanvas.activeSelf);
		EngineHost.Step(12);
	}

	[Fact]
	public void TheSavedScoreIsUploadedAndShownInTheTable()
	{
		// Score is level 1 at 23.4 %, Param the days: packed 1234 * 10000 + 56.
		Prefs.SetInt("Score", 1234);
		Prefs.SetInt("Param", 56);
		OpenFromMenu();
		string[] expected = { "1", Environment.UserName, "1", 23.4f + "%", "56" };
		Assert.Equal(expected, Row(0));
		Assert.Equal(expected, Row(RankingTable.rows));
		Assert.Equal("", Row(1)[1]);
		Assert.Equal("2", Row(1)[0]);
		Assert.True(boards.friendButton.interactable);

		// Escape leaves the ranking and the menu comes back.
		Press(KeyCode.Escape);
		Assert.True(menuCanvas.activeSelf);
		Assert.Null(UnityEngine.Object.FindObjectOfType<SteamLeaderboards>());
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void PagesAndTheFriendListWaitForTheirDownloadsAndStopAtTheEnds()
	{
		Prefs.SetInt("Score", 5000);
		EngineHost.Build(() => Scenes.Obj("Menu"));
		SteamLeaderboards.ShowLeaderBoard(null);
		EngineHost.Step();
		// Nothing downloaded yet: the buttons do nothing.
		boards.Down();
		boards.Friend();
		Assert.Equal("ranking0", boards.button.buttonName);
		Assert.False(boards.upButton.interactable);

		EngineHost.Step(12);
		for (int i = 0; i < 12; i++) boards.Down();
		Assert.False(boards.downButton.interactable);
		Assert.True(boards.upButton.interactable);
		Assert.Equal("181", Row(0)[0]);
		Assert.Equal("200", Row(RankingTable.rows - 1)[0]);
		Assert.Equal("5", Row(RankingTable.rows)[2]); // the player's own line stays
		boards.Up();
		Assert.True(boards.downButton.interactable);
		Assert.Equal("161", Row(0)[0]);

		// The friend list opens on its first page; friend rows are numbered by position.
		boards.Friend();
		Assert.Equal("ranking1", boards.button.buttonName);
		Assert.False(boards.upButton.interactable);
		Assert.True(boards.downButton.interactable);
		Assert.Equal(new[] { "1", Environment.UserName, "5", 0f + "%", "1" }, Row(0));
		for (int i = 0; i < 9; i++) boards.Up();
		Assert.False(boards.upButton.interactable);
		Assert.Empty(EngineHost.errors);
	}
}

// Achievements: Statistika's counters reach a threshold and SteamStatsAndAchievements sets the
// achievement on the local Steam.
public class MetaAchievementTests : GameTest
{
	// SteamStatsAndAchievements is internal to the game; its worn-armour names are set by the inventory.
	static readonly Type steamType = typeof(GameManager).Assembly.GetType("SteamStatsAndAchievements");
	static string[] Armor => (string[])steamType.GetField("Armor").GetValue(null);
	Statistika stat;
	GameObject player;

	public MetaAchievementTests()
	{
		GameManager.survival = true;
		GameManager.mpl = false;
		GameManager.islandPos = new Vector2i(3, 4);
		Meta.Sounds();
	}

	void BuildGame()
	{
		EngineHost.Build(() =>
		{
			DayNight.tenkokuModule = Make<TenkokuModule>("Tenkoku");
			new GameObject("SteamStatsAndAchievements").AddComponent(steamType);
			player = Scenes.Obj("Player");
			stat = Make<Statistika>("Statistika");
			// The level as Level.Start loads it; its HUD (the inventory) is not part of this scene.
			stat.level = stat.gameObject.AddComponent<Level>();
			stat.level.enabled = false;
			stat.level.level = 3;
		});
		EngineHost.Step(3);
	}

	[Fact]
	public void ABuyUnlocksTheFirstBuyAchievement()
	{
		BuildGame();
		Assert.False(Achieved("ACH_BUY_ONE_ITEM"));
		stat.OnBoughtItem();
		Assert.True(Achieved("ACH_BUY_ONE_ITEM"));
		Assert.False(Achieved("ACH_BUY_25_ITEMS"));
		Assert.False(Achieved("ACH_REACH_LEVEL_5"));
		Assert.Equal(GameManager.playerID, (ulong)SteamUser.GetSteamID());
		EngineHost.Step(2);
		Assert.Contains("achievement\tACH_BUY_ONE_ITEM", System.IO.File.ReadAllLines(System.IO.Path.Combine(dataPath, "SteamStandIn.txt")));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void ThresholdsCountFromTheirNumberAndAnimalsAddUp()
	{
		BuildGame();
		stat.pigKills = 60;
		stat.sharkKills = 39;
		stat.itemsBought = 23;
		stat.level.level = 4;
		stat.OnBoughtItem();
		Assert.True(Achieved("ACH_KILL_ONE_ANIMAL"));
		Assert.False(Achieved("ACH_KILL_100_ANIMALS"));
		Assert.False(Achieved("ACH_BUY_25_ITEMS"));
		Assert.False(Achieved("ACH_REACH_LEVEL_5"));
		stat.eagleKills = 1;
		stat.level.level = 5;
		stat.OnBoughtItem();
		Assert.True(Achieved("ACH_KILL_100_ANIMALS"));
		Assert.True(Achieved("ACH_BUY_25_ITEMS"));
		Assert.True(Achieved("ACH_REACH_LEVEL_5"));
		Assert.False(Achieved("ACH_KILL_25_EAGLES"));
	}

	[Fact]
	public void ArmourCountsOnlyWhenAllThreePiecesAreOfOneFamily()
	{
		BuildGame();
		Armor[0] = "Iron Helmet";
		Armor[1] = "Iron Chestplate";
		Armor[2] = "Leather Boots";
		stat.OnBoughtItem();
		Assert.False(Achieved("ACH_EQUIP_IRON_ARMOR"));
		Assert.False(Achieved("ACH_EQUIP_LEATHER_ARMOR"));
		// The first family in the list wins: "Light Iron" is iron.
		Armor[2] = "Light Iron Boots";
		stat.OnBoughtItem();
		Assert.True(Achieved("ACH_EQUIP_IRON_ARMOR"));
		Assert.False(Achieved("ACH_EQUIP_LIGHT_DIVING"));
	}

	[Fact]
	public void PlacesUnlockOnTheirIslandsAndNothingUnlocksOutsideSinglePlayerSurvival()
	{
		BuildGame();
		stat.itemsBought = 30;
		GameManager.mpl = true;
		stat.OnBoughtItem();
		GameManager.mpl = false;
		GameManager.survival = false;
		stat.OnBoughtItem();
		Assert.False(Achieved("ACH_BUY_ONE_ITEM"));
		// Nor are the stats, which only single-player survival fills, stored as zeros.
		string file = System.IO.Path.Combine(dataPath, "SteamStandIn.txt");
		Assert.False(System.IO.File.Exists(file) && System.IO.File.ReadAllText(file).Contains("stat\tSTAT_ANIMALS\t0"));

		GameManager.survival = true;
		GameManager.islandPos = new Vector2i(10, 5); // island 49, the hidden cave
		player.transform.position = new Vector3(177f, 56.5f, 78f);
		stat.OnBoughtItem();
		Assert.False(Achieved("ACH_FIND_HIDDEN_CAVE"));
		Assert.False(Achieved("ACH_FIND_NATIVES_ISLAND"));
		player.transform.position = new Vector3(177.9f, 56.5f, 76.1f);
		stat.OnBoughtItem();
		Assert.True(Achieved("ACH_FIND_HIDDEN_CAVE"));
		GameManager.islandPos = new Vector2i(4, 4); // island 8, the villagers
		stat.OnBoughtItem();
		Assert.True(Achieved("ACH_FIND_NATIVES_ISLAND"));
	}

	[Fact]
	public void TheCountersComeBackInTheirPlacesAfterASave()
	{
		BuildGame();
		int n = 1;
		foreach (FieldInfo f in typeof(Statistika).GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.FieldType == typeof(int) && f.Name != "timeInWaterBool") f.SetValue(stat, n++);
		stat.timeInWater = 2.5f;
		stat.SaveStatistika();

		EngineHost.Reset();
		BuildGame();
		n = 1;
		foreach (FieldInfo f in typeof(Statistika).GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.FieldType == typeof(int) && f.Name != "timeInWaterBool") Assert.Equal((f.Name, n++), (f.Name, (int)f.GetValue(stat)));
		Assert.Equal(2.5f, stat.timeInWater);
	}
}

// Tower defence (split screen, mode 2, islands 70-74): the generator runs the waves of its island's
// table, the end writes "TowerDefence{id}" and "TDWave{id}", and the menu's TDStatistics shows them.
public class MetaTowerDefenceTests : GameTest
{
	TowerDefenceGenerator gen;

	public MetaTowerDefenceTests()
	{
		GameManager.mpl = true;
		GameManager.mpmode = 2;
		GameManager.islandPos = new Vector2i(12, 0); // island 70
		GameInitializer.generatingMap = false;
		Skin.tv = 3;
		EngineHost.frameTime = 0.1f;
		Meta.Sounds();
	}

	static GameObject Label(string name, Transform parent = null)
	{
		GameObject go = Make<GUIText>(name, parent).gameObject;
		go.AddComponent<UpdateText>();
		return go;
	}

	static string Text(GameObject label) => label.GetComponent<GUIText>().text;

	// TextData loads the island's wave table (src/Resources/TextData/WaveIsland70.txt): a header, then
	// "seconds#count of enemy 0#count of enemy 1...", and the empty line after the last newline.
	void BuildGame()
	{
		EngineHost.Build(() =>
		{
			Make<TextData>("TextData");
			Map.Create();
			gen = Make<TowerDefenceGenerator>("TowerDefenceGenerator");
			Label("waveLabel", gen.transform);
			gen.enemies = new[] { "Boar", "Cannibal", "Spider" }.Select(n => EngineHost.MakePrefab(Scenes.Obj(n))).ToArray();
			gen.ohlasovac = EngineHost.MakePrefab(Label("ohlasovac"));
			// The game's music needs the whole game scene; its boss switch is all the waves use.
			Make<musicGame>("music").enabled = false;
			// The players' HUD and inventory are not part of this scene: their Stats only count kills.
			Make<Stats>("Player1").enabled = false;
			Make<Stats>("Player2").enabled = false;
		});
	}

	static int Spawned(string name) => UnityEngine.Object.FindObjectsOfType<MojaCesta>().Count(m => m.name == name);

	// The enemies of column c over all the table's waves.
	static int Total(int c) => TextData.waveIsland70.Skip(1).SkipLast(1).Sum(l => l.Split('#').Skip(c + 1).Select(int.Parse).FirstOrDefault());

	static TDStatistics BuildMenu()
	{
		TDStatistics stats = null;
		EngineHost.Build(() =>
		{
			GameObject box = Scenes.Obj("TDResult");
			for (int i = 0; i < 3; i++) Make<GUIText>("line" + i, box.transform);
			for (int i = 0; i < 5; i++) Label("record7" + i);
			stats = Make<TDStatistics>("TDStatistics");
			stats.GOText = EngineHost.MakePrefab(box);
		});
		EngineHost.Step();
		return stats;
	}

	static string ResultText() => GameObject.Find("TDResult(Clone)").transform.GetChild(2).GetComponent<GUIText>().text;

	[Fact]
	public void WavesSpawnAtTheTablesPaceAlongThePaths()
	{
		BuildGame();
		EngineHost.Step(195); // the first countdown: 20 s
		Assert.Equal("1 !", Text(gen.transform.GetChild(0).gameObject));
		EngineHost.Step(7);
		Assert.Equal("Wave : 1", Text(gen.transform.GetChild(0).gameObject));
		Assert.Equal(0, Spawned("Boar") + Spawned("Cannibal"));
		EngineHost.Step(300); // the first wave "20#2#2": an enemy every 5 s
		Assert.Equal((2, 2, 0), (Spawned("Boar"), Spawned("Cannibal"), Spawned("Spider")));
		Assert.All(UnityEngine.Object.FindObjectsOfType<MojaCesta>(), m => Assert.Matches("^Cesta70[01]$", m.cesta));
		Assert.Contains(GameObject.Find("Boar").transform.position, new[] { new Vector3(157f, 2f, 184f), new Vector3(178f, 2f, 152f) });
		// The next wave is announced in the last 5 s of its 50 s countdown.
		EngineHost.Step(420);
		Assert.Contains("Wave 2", UnityEngine.Object.FindObjectsOfType<GUIText>().Select(g => g.text));
		// The third wave spawns whole; the boss's wave comes after the next countdown.
		for (int i = 0; i < 1000 && gen.list[2].Count > 0; i++) EngineHost.Step(10);
		Assert.Equal("Wave : 3", Text(gen.transform.GetChild(0).gameObject));
		Assert.Equal((Total(0), Total(1), Total(2)), (Spawned("Boar"), Spawned("Cannibal"), Spawned("Spider")));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void AResultBelowTheRecordKeepsTheRecord()
	{
		Prefs.SetInt("TDWave70", 5);
		Prefs.SetInt("TDWave71", 1);
		BuildGame();
		EngineHost.Step(210);
		// The tower falls in the first wave (index 0).
		gen.End();
		Assert.Equal(5, Prefs.GetInt("TDWave70"));
		Assert.EndsWith("#0#", Prefs.GetString("TowerDefence70"));
		TDStatistics.prechod = true;

		EngineHost.Reset();
		BuildMenu();
		Assert.Contains("Highest wave :  0\n\n", ResultText());
		Assert.False(TDStatistics.jeRecord);
		Assert.Equal(GetName.GetText("recordText") + 5, Text(GameObject.Find("record70")));
		Assert.Equal("", Text(GameObject.Find("record71")));
	}
}
