// "Main Menu": the language screen, the main menu and its survival and creative menus, the loading
// screen and the loader (MenuManager) that builds the island and loads "Game".
using Ceto;
using Tenkoku.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public static partial class Scenes
{
	// Sky, sea, settings, sound and text: what every scene of the game starts with.
	static void Common()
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
		});
		Add<TextData>(Obj("TextData"));
		Add<Sound>(Obj("Sound"), s =>
		{
			s._audio = Prefab("AudioSource", typeof(AudioSource)).GetComponent<AudioSource>();
			s._clipNames = new string[252];
			for (int i = 0; i < s._clipNames.Length; i++) s._clipNames[i] = "sfx" + i;
		});
		Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		Obj("EventSystem").AddComponent<EventSystem>();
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

		// Language: the confirm button stores the choice and opens the main menu.
		Add<TextLanguage>(Obj("LanguageText", language.transform), t => { t.textName = "language"; t.gameObject.AddComponent<Text>(); });
		LanguageSelectControl select = Add<LanguageSelectControl>(language);
		Button confirm = Button("btn_language_confirm", language.transform, select.OnClickConfirm, Show(language, false), Show(main, true));
		Add<ButonLanguage>(confirm.transform.GetChild(0).gameObject, b => b.buttonName = "confirm");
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
		Button("btn_new_survival_no", question.transform, Show(question, false), Show(survival, true));
		Button("btn_survival_back", survival.transform, Show(survival, false), Show(main, true), lerp.SetMainMenuPosition);

		// Creative: a new island, flat terrain, or a saved slot.
		OnClickCretiveStartGame start = Add<OnClickCretiveStartGame>(Obj("NewCreative", creative.transform), c => c.iSland = island);
		Button("btn_new_creative", creative.transform, start.OnClick);
		GameObject height = Obj("FlatHeight", creative.transform);
		Slider slider = height.AddComponent<Slider>();
		slider.minValue = 1f; slider.maxValue = 60f; slider.value = 10f;
		SettingsSlider flatHeight = Add<SettingsSlider>(height, s => s.slider = slider);
		OnClickCretiveStartGameFlat flat = Add<OnClickCretiveStartGameFlat>(Obj("NewFlat", creative.transform), c => { c.iSland = island; c.terrainHeight = flatHeight; });
		Button("btn_new_flat", creative.transform, flat.OnClick);
		for (int slot = 1; slot <= 4; slot++)
		{
			int s = slot;
			Button b = Button("btn_creative_slot" + slot, creative.transform);
			OnClickLoadCreative c = Add<OnClickLoadCreative>(b.gameObject, l => { l.saveSlot = s; l.textUI = b.GetComponentInChildren<Text>(); });
			b.onClick.AddListener(c.OnClick);
		}
		Button("btn_creative_back", creative.transform, Show(creative, false), Show(main, true), lerp.SetMainMenuPosition);

		lerp.mainMenuPosition = Obj("MainMenuView").transform;
		lerp.startNewGamePosition = Obj("NewGameView").transform;
		lerp.crateveGamePosition = Obj("CreativeView").transform;
		lerp.rankingMenuPosition = Obj("RankingView").transform;
	}
}
