// "Main Menu": the language screen, the main menu and its survival and creative menus, the loading
// screen and the loader (MenuManager) that builds the island and loads "Game".
using System.Collections.Generic;
using System.Reflection;
using Ceto;
using Tenkoku.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public static partial class Scenes
{
	// Sky, sea, settings, sound and text: what every scene of the game starts with.
	static void Common(bool camera = true)
	{
		TenkokuModule sky = Obj("Tenkoku DynamicSky").AddComponent<TenkokuModule>();
		Add<TenkokuWeatherControl>(sky.gameObject, w => w.weathers = new[]
		{
			new WeatherStructure { weatherName = "NormalWeather", startPeriod = 600, endPeriod = 1200, cloudsCumulusAvg = new Vector2(0.2f, 0.5f), cloudSpeedAvg = new Vector2(0.1f, 0.3f), startFogAvg = new Vector2(150f, 150f), fogDistanceAvg = new Vector2(250f, 250f) },
			new WeatherStructure { weatherName = "RainWeather", startPeriod = 300, endPeriod = 600, overcastAmountAvg = new Vector2(0.6f, 1f), rainAmountAvg = new Vector2(0.5f, 1f), startFogAvg = new Vector2(60f, 100f), fogDistanceAvg = new Vector2(120f, 180f) },
		});
		GameObject sea = Obj("Ocean");
		sea.AddComponent<Ocean>().level = 20.7f;
		Add<Options1>(Obj("Options"), o =>
		{
			o.tenkokuModule = sky;
			o.postProcessingProfile = new PostProcessingProfile();
			o.projectGrid = sea.AddComponent<ProjectedGrid>();
			o.waveSpectrum = sea.AddComponent<WaveSpectrum>();
			SettingsSave.GraphicPreset low = new SettingsSave.GraphicPreset { name = "Low", waterQuality = 1, skyCloudQuality = 3, skyCloudDetail = 3 };
			SettingsSave.GraphicPreset high = new SettingsSave.GraphicPreset { name = "High", textureQuality = 3, antiAliasing = 2, shadowResolution = 2, shadowDistance = 3, waterResolution = 2, waterQuality = 2, skyCloudQuality = 6, skyCloudDetail = 6 };
			o.daffaultSettings = new SettingsSave { graphicPresets = new[] { low, high } };
			o.actualSettings = new SettingsSave { graphicPresets = new[] { high } };
			Set(o, "menuRight", KeyCode.RightArrow); Set(o, "menuLeft", KeyCode.LeftArrow);
			Set(o, "menuBack", KeyCode.Escape); Set(o, "pause", KeyCode.Escape);
		});
		Add<TextData>(Obj("TextData"));
		Add<Sound>(Obj("Sound"), s =>
		{
			s._audio = Prefab("AudioSource", typeof(AudioSource)).GetComponent<AudioSource>();
			// Up to clip 273, the highest that the game plays (the creatures' attack sound).
			s._clipNames = new string[274];
			for (int i = 0; i < s._clipNames.Length; i++) s._clipNames[i] = "sfx" + i;
		});
		if (camera) Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		Obj("EventSystem").AddComponent<EventSystem>();
	}

	static readonly Dictionary<string, (float min, float max)> sliders = new Dictionary<string, (float, float)>
	{
		{ "lookSpeed", (1, 10) }, { "creativeFlySpeed", (1, 10) }, { "skyCloudQuality", (0, 10) }, { "skyCloudDetail", (0, 10) },
		{ "gamma", (-10, 10) }, { "music", (0, 100) }, { "sfx", (0, 100) },
	};

	// The settings panel: a control for each setting of SettingsMenuLoadSave (named after it), and
	// the apply, default and back buttons. Hidden until opened.
	static GameObject Settings(Transform parent)
	{
		GameObject panel = Obj("Settings", parent, null, false);
		SettingsMenuLoadSave load = Add<SettingsMenuLoadSave>(panel);
		foreach (FieldInfo f in typeof(SettingsMenuLoadSave).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			GameObject go = Obj(f.Name, panel.transform);
			if (f.FieldType == typeof(SettingsCheckBox)) f.SetValue(load, Add<SettingsCheckBox>(go, c => c.toggle = go.AddComponent<Toggle>()));
			else if (f.FieldType == typeof(SettingsSlider))
				f.SetValue(load, Add<SettingsSlider>(go, c =>
				{
					c.slider = go.AddComponent<Slider>();
					c.slider.wholeNumbers = true;
					(c.slider.minValue, c.slider.maxValue) = sliders[f.Name];
				}));
			else if (f.FieldType == typeof(SettingsDropdownItem))
				f.SetValue(load, Add<SettingsDropdownItem>(go, c =>
				{
					c.dropDown = go.AddComponent<Dropdown>();
					c.dropDown.AddOptions(new List<string> { "0", "1", "2", "3", "4", "5" });
				}));
			else if (f.FieldType == typeof(SettingsKeyBox)) f.SetValue(load, Add<SettingsKeyBox>(go));
		}
		SettingsMenu menu = Add<SettingsMenu>(panel, m => m.settingsMenuLoadSave = load);
		Button("btn_settings_apply", panel.transform, menu.Apply);
		Button("btn_settings_default", panel.transform, menu.Default);
		Button("btn_settings_back", panel.transform, menu.Back);
		// The graphic presets of Options1 (Common: 0 Low, 1 High).
		for (int i = 0; i < 2; i++)
		{
			Button b = Button("btn_settings_preset" + i, panel.transform);
			Add<ButtonControlExtension>(b.gameObject);
			int id = i;
			b.onClick.AddListener(Add<LoadGraphicPrefabButton>(b.gameObject, p => { p.prefabIndex = id; p.settingsMenuLoadSave = load; }).OnClick);
		}
		return panel;
	}

	static void MainMenu()
	{
		Common();
		Add<musicMenu>(Obj("Music"), m => m.audio = Prefab("music", typeof(AudioSource)).GetComponent<AudioSource>());
		// The lightmaps live on "Map", which the loader turns into the map that goes on to "Game".
		GameObject map = Obj("Map");
		Add<SunLightmap>(map);
		Add<GlowLightmap>(map);
		Add<MenuManager>(Obj("MenuManager"), m => { m._blockSetPrefab = Blocks.Prefab; m._musle = Blocks.Musle; });
		IslandGenerator island = Add<IslandGenerator>(Obj("IslandGenerator"));
		// Sets GameManager.playerID, which names the save files, before a slot loads.
		built.Add(Obj("SteamStats").AddComponent(game.GetType("SteamStatsAndAchievements")));

		// The menu panels; the loading screen and the intro stay outside, shown while the menu hides.
		Transform canvas = Obj("Menu").transform, loading = Obj("Loading").transform;
		GameObject language = Obj("LanguageSelect", canvas), main = Obj("MainMenu", canvas, null, false);
		GameObject survival = Obj("SurvivalMenu", canvas, null, false), creative = Obj("CreativeMenu", canvas, null, false);

		// Loading screen and intro.
		PWscreen pw = Add<PWscreen>(Obj("PWscreen", loading, null, false));
		IntroPlayer intro = Add<IntroPlayer>(Obj("Intro", loading), i => i.videoScreen = Obj("Video", loading, null, false));
		LerpMainMenuCameraPosition lerp = Add<LerpMainMenuCameraPosition>(Obj("MenuCamera"), l =>
		{
			l.pleasWait = pw;
			l.movementCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			l.times = new[] { new Vector3(10f, 0f, 0f), new Vector3(17f, 30f, 0f), new Vector3(12f, 0f, 0f) };
		});

		// Language: the confirm button stores the choice and opens the main menu over this screen.
		Add<TextLanguage>(Obj("LanguageText", canvas), t => { t.textName = "selectlanguage"; t.gameObject.AddComponent<Text>(); });
		LanguageSelectControl select = Add<LanguageSelectControl>(language);
		Button confirm = Button("btn_language_confirm", language.transform, select.OnClickConfirm, Show(main, true));
		Add<ButonLanguage>(confirm.transform.GetChild(0).gameObject, b => b.buttonName = "apply");
		select.confirm = confirm.gameObject;
		select.languages = new GameObject[9];
		for (int i = 0; i < 9; i++)
		{
			int id = i;
			Button b = Button("btn_language_" + (GameManager.LANGUAGE)i, language.transform, () => select.OnClickLangugage(id));
			Add<ButtonControlExtension>(b.gameObject);
			select.languages[i] = b.gameObject;
		}

		// Main menu.
		Button("btn_survival", main.transform, Show(main, false), Show(survival, true), lerp.SetStartGamePosition);
		Button("btn_creative", main.transform, Show(main, false), Show(creative, true), lerp.SetCreativeGamePosition);
		OnClickSkinEditor skin = Add<OnClickSkinEditor>(Obj("SkinEditor", main.transform), s => s.enableObjects = new[] { main });
		Button("btn_skin_editor", main.transform, Show(main, false), skin.Click);
		OnClickLoadRanking ranking = Add<OnClickLoadRanking>(Obj("Ranking", main.transform), r => { r.menuCanvas = main; r.infoBox = Obj("RankingInfo", canvas, null, false); });
		Button("btn_ranking", main.transform, lerp.SetRankingMenuPosition, ranking.Click);
		GameObject settings = Settings(canvas);
		Button("btn_options", main.transform, Show(settings, true));
		// Credits: the back button (or the back key) closes them; a link opens its page.
		GameObject credits = Obj("Credits", canvas, null, false);
		Button("btn_credits", main.transform, Show(main, false), Show(credits, true));
		Add<OnClickBackCredits>(credits, c => c.backButton = Button("btn_credits_back", credits.transform, Show(credits, false), Show(main, true)));
		Button link = Button("btn_credits_link", credits.transform);
		link.onClick.AddListener(Add<OnClickLoadURL>(link.gameObject, u => u.URL_Link = "https://example.com/").OnClick);
		Modes(canvas, main, lerp);

		// Survival: a new game (asking first when a save exists) or the saved one.
		Button cont = Button("btn_continue", survival.transform);
		OnClickLoadSurvival load = Add<OnClickLoadSurvival>(cont.gameObject, l => l.saveSlot = 1);
		cont.onClick.AddListener(load.OnClick);
		GameObject question = Obj("NewGameQuestion", canvas, null, false);
		OnClickLoadNewSurvivalGame newGame = Add<OnClickLoadNewSurvivalGame>(Obj("NewSurvival", survival.transform), n =>
		{
			n.messgeBox = question; n.menu = canvas.gameObject; n.survivalMenu = survival; n.continueButton = cont; n.introPlayer = intro;
		});
		Button("btn_new_survival", survival.transform, newGame.OnClick);
		OnClickLoadNewSurvivalGameYes yes = Add<OnClickLoadNewSurvivalGameYes>(question, y => { y.menu = canvas.gameObject; y.introPlayer = intro; });
		Button("btn_new_survival_yes", question.transform, yes.OnClick);
		// Before the question's back key, so that the back key that shows this menu again does not leave it too.
		Add<MenuControl>(survival, m => m.uiBackButton = Button("btn_survival_back", survival.transform, Show(survival, false), Show(main, true), lerp.SetMainMenuPosition));
		Add<MessageBoxControl>(question, m => m.uiBackButton = Button("btn_new_survival_no", question.transform, Show(question, false), Show(survival, true)));

		// Creative: a new island, flat terrain, or a saved slot.
		NewCreative(creative.transform, island);
		for (int slot = 1; slot <= 4; slot++)
		{
			int s = slot;
			Button b = Button("btn_creative_slot" + slot, creative.transform);
			OnClickLoadCreative c = Add<OnClickLoadCreative>(b.gameObject, l => { l.saveSlot = s; l.textUI = b.GetComponentInChildren<Text>(true); });
			b.onClick.AddListener(c.OnClick);
		}
		ExportImport(canvas, creative);
		Add<MenuControl>(creative, m => m.uiBackButton = Button("btn_creative_back", creative.transform, Show(creative, false), Show(main, true), lerp.SetMainMenuPosition));

		lerp.mainMenuPosition = Obj("MainMenuView").transform;
		lerp.startNewGamePosition = Obj("NewGameView").transform;
		lerp.crateveGamePosition = Obj("CreativeView").transform;
		lerp.rankingMenuPosition = Obj("RankingView").transform;
	}
}
