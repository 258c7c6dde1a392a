// The other scenes: the loading scene between islands, and the additive menus (new creative
// island, skin editor, ranking, file browser) that open over the main menu.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Between islands: the loader, its lightmaps and the loading screen.
	static void SurvivalSector()
	{
		Common();
		GameObject map = Obj("Map");
		Add<SunLightmap>(map);
		Add<GlowLightmap>(map);
		Add<MenuManager>(Obj("MenuManager"), m => { m._blockSetPrefab = Blocks.Prefab; m._musle = Blocks.Musle; });
		Add<PWscreen>(Obj("PWscreen"));
		Add<OnLoadSurvivalSector>(Obj("SectorLoad"));
	}

	// The new creative island: its generator, the preview that the mouse moves and zooms, and the
	// start buttons (with or without water, or flat at the slider's height).
	static void NewCreative(Transform menu, IslandGenerator island)
	{
		NewCreativeMap map = Add<NewCreativeMap>(Obj("Preview", menu), m => { m.iSland = island; m.preview = m.gameObject.AddComponent<RawImage>(); });
		Add<MouseNewCreativeMapControl>(map.gameObject, m => m.newCreativeMap = map);
		OnClickCretiveStartGame start = Add<OnClickCretiveStartGame>(Obj("NewCreative", menu), c => c.iSland = island);
		Button("btn_new_creative", menu, start.OnClick);
		Toggle water = Obj("tgl_water", menu).AddComponent<Toggle>();
		water.isOn = true;
		water.onValueChanged.AddListener(on => island.voda = on);
		GameObject height = Obj("FlatHeight", menu);
		Slider slider = height.AddComponent<Slider>();
		slider.minValue = 1f; slider.maxValue = 60f; slider.value = 10f;
		SettingsSlider flatHeight = Add<SettingsSlider>(height, s => s.slider = slider);
		OnClickCretiveStartGameFlat flat = Add<OnClickCretiveStartGameFlat>(Obj("NewFlat", menu), c => { c.iSland = island; c.terrainHeight = flatHeight; });
		Button("btn_new_flat", menu, flat.OnClick);
	}

	static void CreativeNewGameMenu()
	{
		Transform menu = Obj("CreativeNewGame").transform;
		NewCreative(menu, Add<IslandGenerator>(Obj("IslandGenerator", menu)));
		Add<NewCreativeMenuControl>(menu.gameObject, c => c.uiButtons = new[] { GameObject.Find("btn_new_creative") });
	}

	// The skin editor: the player's texture with undo, saving into a skin slot, and the way back.
	static void SkinEditor()
	{
		Material actual = Skin("actual");
		GameObject editor = Obj("SkinEditor");
		SkinEditorMenu menu = Add<SkinEditorMenu>(editor, m =>
		{
			m.actualMaterial = actual;
			m.defaulMaterials = new[] { Skin("default1"), Skin("default2") };
			m.customMaterials = new[] { Skin("custom1"), Skin("custom2"), Skin("custom3"), Skin("custom4") };
		});
		UndoRedoSkinEditor undo = Add<UndoRedoSkinEditor>(editor, u => u.characterMaterial = actual);
		OnClickExitSkinEditor exit = Add<OnClickExitSkinEditor>(Obj("Exit", editor.transform), e => { e.skinEditorMenu = menu; e.undoRedoSkinEditor = undo; });
		Button("btn_skin_exit", editor.transform, exit.Exit);
		for (int socket = 1; socket <= 4; socket++)
		{
			int s = socket;
			Button b = Button("btn_skin_save" + socket, editor.transform);
			OnClickSaveSkin save = Add<OnClickSaveSkin>(b.gameObject, o =>
			{
				o.socket = s; o.skinEditorMenu = menu;
				o.onClickYesOverrideSkinSave = Add<OnClickYesOverrideSkinSave>(Obj("btn_skin_override" + s, b.transform, null, false));
			});
			b.onClick.AddListener(save.OnClick);
		}
	}

	static Material Skin(string name) => new Material { name = name, mainTexture = new Texture2D(128, 128) { name = name } };

	static void Ranking()
	{
		Add<RankingTable>(Obj("RankingTable"), r => r.canvas = Obj("RankingCanvas", null).AddComponent<RectTransform>().gameObject);
		SteamLeaderboards boards = Add<SteamLeaderboards>(Obj("Leaderboards"));
		boards.backButton = Button("btn_ranking_back", boards.transform, boards.Back);
		boards.upButton = Button("btn_ranking_up", boards.transform, boards.Up);
		boards.downButton = Button("btn_ranking_down", boards.transform, boards.Down);
		boards.friendButton = Button("btn_ranking_friends", boards.transform, boards.Friend);
		Add<RankingControls>(boards.gameObject);
	}

	static void FileBrowserScene()
	{
		FileBrowser browser = Add<FileBrowser>(Obj("FileBrowser"));
		Button("btn_file_cancel", browser.transform, browser.OnCancel);
		browser.saveButton = Button("btn_file_save", browser.transform, browser.OnClickSave);
	}
}
