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

	static void Ranking()
	{
		Add<RankingTable>(Obj("RankingTable"), r => r.canvas = Obj("RankingCanvas", null).AddComponent<RectTransform>().gameObject);
		SteamLeaderboards boards = Add<SteamLeaderboards>(Obj("Leaderboards"));
		boards.backButton = Button("btn_ranking_back", boards.transform, boards.Back);
		boards.upButton = Button("btn_ranking_up", boards.transform, boards.Up);
		boards.downButton = Button("btn_ranking_down", boards.transform, boards.Down);
		boards.friendButton = Button("btn_ranking_friends", boards.transform, boards.Friend);
		boards.button = Add<ButonLanguage>(boards.friendButton.gameObject, b => b.buttonName = "ranking0");
		Add<RankingControls>(boards.gameObject);
	}

	// The file browser over the caller's scene: a row for each drive, directory or file (made from
	// the filePanel prefab, named by the browser after its path), the open and save panels (the file
	// name, the new directory) and the questions before opening or overwriting a file.
	static void FileBrowserScene()
	{
		FileBrowser browser = Add<FileBrowser>(Obj("FileBrowser"));
		Transform t = browser.transform;
		Button("btn_file_cancel", t, browser.OnCancel);
		browser.browserPanel = Obj("BrowserPanel", t);
		browser.browserPanel.AddComponent<RectTransform>();
		browser.browserPanel.AddComponent<VerticalLayoutGroup>().spacing = 5f;
		GameObject row = Prefab("filePanel", typeof(RectTransform), typeof(UnityEngine.EventSystems.EventTrigger));
		row.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 30f);
		Add<FilePanel>(row, p => { p.images = new[] { Obj("Icon", row.transform).AddComponent<Image>() }; p.texts = new[] { Obj("Name", row.transform).AddComponent<Text>() }; });
		browser.filePanel = row;

		browser.openPanel = Obj("OpenPanel", t, null, false);
		browser.linkTextOpenFile = Obj("Path", browser.openPanel.transform).AddComponent<Text>();
		browser.savePanel = Obj("SavePanel", t, null, false);
		browser.linkTextSaveFile = Obj("Path", browser.savePanel.transform).AddComponent<Text>();
		browser.saveButton = Button("btn_file_save", browser.savePanel.transform, browser.OnClickSave);
		browser.saveButtonText = browser.saveButton.GetComponentInChildren<Text>(true);
		InputField name = browser.fileNameTextSaveFile = Obj("inp_file_name", browser.savePanel.transform).AddComponent<InputField>();
		FileNameFilter filter = Add<FileNameFilter>(name.gameObject, f => { f.inputField = name; f.submitButton = browser.saveButton; });
		name.onValueChanged.AddListener(s => filter.Check());
		name.onValueChanged.AddListener(s => browser.OnSaveNameChange());
		Button directory = Button("btn_file_new_directory", t, browser.OnClickCreateNewDirectory);
		directory.gameObject.SetActive(false);
		browser.createNewDirectory = directory.gameObject;
		browser.directoryName = Obj("inp_file_directory", directory.transform).AddComponent<InputField>();

		browser.overridePanel = Obj("OverridePanel", t, null, false);
		browser.overrideText = Obj("Text", browser.overridePanel.transform).AddComponent<Text>();
		Button("btn_file_override_yes", browser.overridePanel.transform, browser.OnOverrideFile);
		Button("btn_file_override_no", browser.overridePanel.transform, Show(browser.overridePanel, false));
		browser.openFilePanel = Obj("OpenFilePanel", t, null, false);
		browser.openFileText = Obj("Text", browser.openFilePanel.transform).AddComponent<Text>();
		browser.yesOpenFileButton = Button("btn_file_open_yes", browser.openFilePanel.transform);
		Button("btn_file_open_no", browser.openFilePanel.transform, Show(browser.openFilePanel, false));
	}
}
