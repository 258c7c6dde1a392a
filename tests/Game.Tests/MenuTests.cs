/*
 * Builds the settings panel, the language screen and the new-game parts of the main menu by hand
 * inside EngineHost.Build, then drives them with clicks, control values and key presses. The
 * checks read Options1, PlayerPrefs, GetName and the generated Map. The settings tests apply, call
 * EngineHost.Reset and build the same scene again, so the rebuilt Options1 and controls show what
 * Apply stored and none of the unapplied edits. The new-game tests share BuildMainMenu; their
 * builders set the startButton field that each test clicks, and StepUntilGame waits for the "Game"
 * marker scene.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using Ceto;
using Tenkoku.Core;
using Xunit;

// The menus as the game joins them: the settings menu over Options1, the language screen with
// GetName, the new survival game through its intro, and the new creative game from its buttons
// through IslandGenerator and MenuManager.
public class MenuTests : GameTest
{
	// --- settings ---

	class SettingsScene
	{
		/// <summary>
		/// The handles the tests need after building: the panel with its controls and the three
		/// buttons wired to SettingsMenu.
		/// </summary>
		public SettingsMenuLoadSave load;
		public Button apply, defaults, back;
	}

	/// <summary>
	/// Keyed by SettingsMenuLoadSave field name. BuildSettings looks up every SettingsSlider field
	/// here, so a slider field with no entry makes the build throw KeyNotFoundException.
	/// </summary>
	static readonly Dictionary<string, (float min, float max)> sliderRanges = new Dictionary<string, (float, float)>
	{
		{ "lookSpeed", (1, 10) }, { "creativeFlySpeed", (1, 10) }, { "skyCloudQuality", (0, 10) }, { "skyCloudDetail", (0, 10) },
		{ "gamma", (-10, 10) }, { "music", (0, 100) }, { "sfx", (0, 100) },
	};

	// The menu scene: Options1 with its settings and the objects its setters drive, and the settings
	// panel with one control for each field of SettingsMenuLoadSave, wired as the scene wires them.
	static SettingsScene BuildSettings()
	{
		var scene = new SettingsScene();
		EngineHost.Build(() =>
		{
			Options1 options = Make<Options1>("Options");
			var presets = new[]
			{
				new SettingsSave.GraphicPreset { name = "Low", textureQuality = 0, antiAliasing = 0, shadowResolution = 0, shadowDistance = 0, waterResolution = 0, waterQuality = 0, skyCloudQuality = 2, skyCloudDetail = 2 },
				new SettingsSave.GraphicPreset { name = "High", textureQuality = 3, antiAliasing = 3, shadowResolution = 2, shadowDistance = 3, waterResolution = 2, waterQuality = 2, skyCloudQuality = 7, skyCloudDetail = 6, skyUseTemporalyAntialiasing = true },
			};
			// Index 0 is Low and index 1 is High. After Default, the expected texturesQuality of 3
			// matches High's textureQuality, and 1920 x 1080 is the resolution the dropdown first
			// shows.
			options.daffaultSettings = new SettingsSave { graphicPresets = presets, screenWidth = 1920, screenHeight = 1080 };
			options.actualSettings = new SettingsSave { graphicPresets = new SettingsSave.GraphicPreset[1] };
			options.postProcessingProfile = new PostProcessingProfile();
			options.tenkokuModule = options.gameObject.AddComponent<TenkokuModule>();
			options.projectGrid = options.gameObject.AddComponent<ProjectedGrid>();
			options.waveSpectrum = options.gameObject.AddComponent<WaveSpectrum>();

			SettingsMenuLoadSave load = Make<SettingsMenuLoadSave>("Settings");
			// DeclaredOnly skips inherited fields, so only the panel's own controls are made. Each
			// control is a child named after its field. A field of any type not tested below gets
			// a SettingsKeyBox, and SetValue throws ArgumentException if that type doesn't fit the
			// field.
			foreach (FieldInfo f in typeof(SettingsMenuLoadSave).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				Component control;
				if (f.FieldType == typeof(SettingsCheckBox))
				{
					SettingsCheckBox c = Make<SettingsCheckBox>(f.Name, load.transform);
					c.toggle = c.gameObject.AddComponent<Toggle>();
					control = c;
				}
				else if (f.FieldType == typeof(SettingsSlider))
				{
					SettingsSlider c = Make<SettingsSlider>(f.Name, load.transform);
					c.slider = c.gameObject.AddComponent<Slider>();
					// Whole numbers keep every value the tests assign, such as 8, 35 or -4,
					// exactly as set.
					c.slider.wholeNumbers = true;
					c.slider.minValue = sliderRanges[f.Name].min;
					c.slider.maxValue = sliderRanges[f.Name].max;
					// The text the slider's value is written into: "8" after lookSpeed is set to
					// 8, "35" for music after the restart.
					c.valueText = Make<Text>("Value", c.transform);
					control = c;
				}
				else if (f.FieldType == typeof(SettingsDropdownItem))
				{
					SettingsDropdownItem c = Make<SettingsDropdownItem>(f.Name, load.transform);
					c.dropDown = c.gameObject.AddComponent<Dropdown>();
					// Six options give every dropdown the indices 0 to 5, which covers the values
					// the tests set: 1 for texture quality and 2 for resolution.
					c.dropDown.AddOptions(new List<string> { "0", "1", "2", "3", "4", "5" });
					control = c;
				}
				else
				{
					control = Make<SettingsKeyBox>(f.Name, load.transform);
				}
				f.SetValue(load, control);
			}
			// SettingsMenu sits on the panel's own object, so Back's hiding of that object can be
			// seen through load.gameObject.activeSelf.
			SettingsMenu menu = load.gameObject.AddComponent<SettingsMenu>();
			menu.settingsMenuLoadSave = load;
			scene.load = load;
			scene.apply = Scenes.Button("btn_apply", null, menu.Apply);
			scene.defaults = Scenes.Button("btn_default", null, menu.Default);
			scene.back = Scenes.Button("btn_back", null, menu.Back);
		});
		// The first assertions read the controls only after this frame.
		EngineHost.Step();
		return scene;
	}

	[Fact]
	public void AppliedSettingsAreReadBackAfterARestartAndDefaultsRestoreThem()
	{
		SettingsScene menu = BuildSettings();
		// The starting values are autoAim on, look speed 5, music 70 and the 1920 X 1080
		// resolution.
		Assert.True(menu.load.autoAim.toggle.isOn);
		Assert.Equal(5, menu.load.lookSpeed.slider.value);
		Assert.Equal(70, menu.load.music.slider.value);
		Assert.Equal("1920 X 1080", menu.load.resolution.dropDown.options[menu.load.resolution.dropDown.value].text);

		// The player edits the controls, then applies.
		EngineHost.Click(menu.load.invertX.toggle.gameObject);
		EngineHost.Click(menu.load.autoAim.toggle.gameObject);
		menu.load.lookSpeed.slider.value = 8;
		menu.load.music.slider.value = 35;
		menu.load.gamma.slider.value = -4;
		menu.load.texturesQuality.dropDown.value = 1;
		menu.load.resolution.dropDown.value = 2;
		// The key box is clicked, then K is held for one frame and released; after the restart
		// moveUp is K.
		EngineHost.Click(menu.load.moveUp.gameObject);
		EngineHost.Step();
		Input.SetKey(KeyCode.K, true);
		EngineHost.Step();
		Input.SetKey(KeyCode.K, false);
		Assert.Equal("8", menu.load.lookSpeed.valueText.text);
		EngineHost.Click(menu.apply.gameObject);
		// Apply stores the settings but leaves the panel open.
		Assert.True(SettingsMenu.settungsIsActive);

		// Reset followed by a rebuild stands for a restart of the game.
		EngineHost.Reset();
		menu = BuildSettings();
		Options1 o = Options1.instance;
		// Here the UI values arrive converted: music 35 of 0-100 becomes 0.35, resolution option 2
		// becomes 1600 x 900, and texture option 1 becomes 1.
		Assert.Equal((true, false, 8, 0.35f, -4, 1, 1600, 900, KeyCode.K), (o.invertlook, o.autoaim, o.sensitivity, o.MusicSound, o.gamma, o.texturesQuality, o.screenWidth, o.screenHeight, o.actualSettings.moveUp));
		Assert.Equal((true, false, 8f, 35f, -4f, 1, 2, KeyCode.K), (menu.load.invertX.toggle.isOn, menu.load.autoAim.toggle.isOn, menu.load.lookSpeed.slider.value,
			menu.load.music.slider.value, menu.load.gamma.slider.value, menu.load.texturesQuality.dropDown.value, menu.load.resolution.dropDown.value, menu.load.moveUp.tempValue));
		Assert.Equal("35", menu.load.music.valueText.text);
		// The restored controls equal the applied settings, so nothing counts as unsaved.
		Assert.False(menu.load.IsNotSavedSettings());

		// Default and then Apply are followed by another restart, so the defaults must survive a
		// reload too.
		EngineHost.Click(menu.defaults.gameObject);
		EngineHost.Click(menu.apply.gameObject);
		EngineHost.Reset();
		menu = BuildSettings();
		o = Options1.instance;
		// Defaults take the graphic preset that defaultGraphicPressetIndex names; the screen size stays.
		Assert.Equal((false, true, 5, 0.7f, 0, 3, 1600, KeyCode.W), (o.invertlook, o.autoaim, o.sensitivity, o.MusicSound, o.gamma, o.texturesQuality, o.screenWidth, o.actualSettings.moveUp));
		Assert.Equal((false, true, 5f, 70f, 3, KeyCode.W), (menu.load.invertX.toggle.isOn, menu.load.autoAim.toggle.isOn, menu.load.lookSpeed.slider.value,
			menu.load.music.slider.value, menu.load.texturesQuality.dropDown.value, menu.load.moveUp.tempValue));
		// After the restart the controls still match the defaults.
		Assert.False(menu.load.IsNotDeffaultISettingsInUI());
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void LeavingWithoutApplyingGoesBackToTheAppliedSettings()
	{
		SettingsScene menu = BuildSettings();
		// The applied state for this test is sfx 20 with invertY on.
		menu.load.sfx.slider.value = 20;
		EngineHost.Click(menu.load.invertY.toggle.gameObject);
		EngineHost.Click(menu.apply.gameObject);

		// Defaults write straight into Options1, and an edit is only in the control until applied.
		EngineHost.Click(menu.defaults.gameObject);
		menu.load.lookSpeed.slider.value = 2;
		Assert.Equal(0.7f, Options1.instance.SfxSound);
		// Only lookSpeed, set to 2 and not applied, differs from the stored settings.
		Assert.True(menu.load.IsNotSavedSettings());

		// Back hides the panel and returns both Options1 and the controls to the last applied
		// values. Sfx 20 becomes 0.2, and the invertY control feeds invertlookx.
		EngineHost.Click(menu.back.gameObject);
		Assert.False(menu.load.gameObject.activeSelf);
		Assert.False(SettingsMenu.settungsIsActive);
		Assert.Equal((0.2f, true, 5), (Options1.instance.SfxSound, Options1.instance.invertlookx, Options1.instance.sensitivity));
		Assert.Equal((20f, true, 5f), (menu.load.sfx.slider.value, menu.load.invertY.toggle.isOn, menu.load.lookSpeed.slider.value));
		Assert.False(menu.load.IsNotSavedSettings());
	}

	// --- language ---

	[Fact]
	public void TextsAnswerInTheLanguageChosenOnTheLanguageScreen()
	{
		EngineHost.Build(() => Make<TextData>("TextData"));
		EngineHost.Step();

		LanguageSelectControl screen = null;
		TextLanguage title = null;
		EngineHost.Build(() =>
		{
			screen = Make<LanguageSelectControl>("LanguageSelect");
			Button confirm = Scenes.Button("btn_confirm", null, screen.OnClickConfirm);
			// The label child of confirm carries ButonLanguage with "apply", which makes the
			// button read "Apply" and then "Übernehmen".
			confirm.transform.GetChild(0).gameObject.AddComponent<ButonLanguage>().buttonName = "apply";
			screen.confirm = confirm.gameObject;
			title = Make<TextLanguage>("title");
			title.gameObject.AddComponent<Text>();
			title.textName = "selectlanguage";
			screen.languages = new GameObject[9];
			for (int i = 0; i < 9; i++)
			{
				// A copy of the counter is needed because C# shares one for-loop variable across
				// all iterations; capturing i directly would make every button pass 9.
				int id = i;
				Button b = Scenes.Button("lang" + i, null, () => screen.OnClickLangugage(id));
				b.gameObject.AddComponent<ButtonControlExtension>();
				screen.languages[i] = b.gameObject;
			}
		});
		EngineHost.Step();
		Text confirmText = screen.confirm.GetComponentInChildren<Text>();
		Assert.Equal(GameManager.LANGUAGE.ANG, GameManager.language);
		Assert.Equal(("Apply", "Select language"), (confirmText.text, title.GetComponent<Text>().text));

		// The language buttons are indexed by the LANGUAGE enum's values.
		EngineHost.Click(screen.languages[(int)GameManager.LANGUAGE.DE]);
		Assert.Equal(("Übernehmen", "Sprache wählen"), (confirmText.text, title.GetComponent<Text>().text));
		Assert.Equal(("Tag", "Nein"), (GetName.GetText("day"), GetName.GetBtn("no")));
		// The chosen language's button becomes disabled.
		Assert.False(screen.languages[(int)GameManager.LANGUAGE.DE].GetComponent<Button>().interactable);
		// A text missing in a language is shown in English, an unknown key as itself.
		Assert.Equal(("Coming soon", "nokey"), (GetName.GetBtn("comingsoon"), GetName.GetText("nokey")));

		EngineHost.Click(screen.languages[(int)GameManager.LANGUAGE.SK]);
		Assert.Equal("Deň", GetName.GetText("day"));
		EngineHost.Click(screen.confirm);
		// Confirm stores the choice under "Language" as the enum's int value.
		Assert.Equal((int)GameManager.LANGUAGE.SK, PlayerPrefs.GetInt("Language"));
		Assert.Empty(EngineHost.errors);
	}

	// --- new games ---

	Button startButton;

	// The main menu's part of a new game: MenuManager with its BlockSet prefab, the map object with
	// its light maps and the loading screen; "Game" is registered as a marker scene.
	static void BuildMainMenu()
	{
		// Loading "Game" creates GameSceneLoaded, the object that StepUntilGame looks for.
		EngineHost.RegisterScene("Game", () => new GameObject("GameSceneLoaded"));
		EngineHost.Build(() =>
		{
			// These are the block names the tests read back from the map: grass on top, sand under
			// the sea, water as the fluid.
			BlockSet set = MakeBlockSet(new CubeBlock { name = "Stone Block" }, new GroundBlock { name = "Dirt Block" }, new GroundBlock { name = "Grass Block" },
				new GroundBlock { name = "Sand Block" }, new FluidBlock { name = "Water" });
			EngineHost.MakePrefab(set.gameObject);

			MenuManager manager = Make<MenuManager>("MenuManager");
			manager._blockSetPrefab = set;
			new GameObject("Map", typeof(SunLightmap), typeof(GlowLightmap));

			PWscreen pw = Make<PWscreen>("PleaseWait");
			pw.pleaseWaitText = new GameObject("text");
			pw.craftingScreenBackground = new GameObject("crafting");
			pw.controlsScreen = new GameObject("controls");
			pw.videoScreen = new GameObject("video");
			pw.returnScreen = new GameObject("return");
			// The loading screen starts hidden; the survival test checks that it stays hidden
			// while the intro plays.
			pw.gameObject.SetActive(false);
			LerpMainMenuCameraPosition.pwInstance = pw;
		});
	}

	[Fact]
	public void NewSurvivalGamePlaysTheIntroThenStartsLoadingTheStartIsland()
	{
		BuildSettings();
		BuildMainMenu();
		GameObject intro = null;
		EngineHost.Build(() =>
		{
			OnClickLoadNewSurvivalGame newGame = Make<OnClickLoadNewSurvivalGame>("btn_newgame");
			newGame.menu = new GameObject("MainMenu");
			newGame.continueButton = Make<Button>("btn_continue");
			// The continue button starts disabled.
			newGame.continueButton.interactable = false;
			newGame.introPlayer = Make<IntroPlayer>("Intro");
			intro = newGame.introPlayer.videoScreen = new GameObject("IntroVideo");
			intro.SetActive(false);
			startButton = Scenes.Button("btn_start", null, newGame.OnClick);
		});
		EngineHost.Step();
		// Survival is cleared and CheaterTest is set here so that the values checked after the
		// start come from the new game: true and 0.
		GameManager.survival = false;
		Prefs.SetInt("CheaterTest", 3);

		EngineHost.Click(startButton.gameObject);
		// After three frames the intro is playing and the loading screen is still hidden.
		EngineHost.Step(3);
		Assert.True(intro.activeSelf);
		Assert.False(LerpMainMenuCameraPosition.pwInstance.gameObject.activeSelf);

		// A key skips the intro; the loading screen then starts the new map.
		Input.SetKey(KeyCode.Space, true);
		EngineHost.Step();
		Assert.False(intro.activeSelf);
		Assert.True(LerpMainMenuCameraPosition.pwInstance.craftingScreenBackground.activeSelf);
		// A new survival game ends up with survival true, PWscreen.newgame false, slot "55" and
		// island 11.
		Assert.Equal((true, false, "55", 11, 0), (GameManager.survival, PWscreen.newgame, GameManager.slot, GameManager.GetIslandID(), Prefs.GetInt("CheaterTest")));
		Assert.True(MenuManager.loadnew);
		Assert.NotNull(BlockSet.instance);
		Assert.Empty(EngineHost.errors);
	}

	// The new creative game's buttons on the main menu.
	IslandGenerator BuildCreativeMenu(bool flat, bool water = true, int height = 0)
	{
		IslandGenerator island = null;
		BuildMainMenu();
		EngineHost.Build(() =>
		{
			island = Make<IslandGenerator>("IslandGenerator");
			island.voda = water;
			if (flat)
			{
				OnClickCretiveStartGameFlat start = Make<OnClickCretiveStartGameFlat>("btn_flat");
				start.iSland = island;
				start.terrainHeight = Make<SettingsSlider>("terrainHeight");
				start.terrainHeight.slider = start.terrainHeight.gameObject.AddComponent<Slider>();
				// The height slider runs up to 60; the flat test uses 12.
				start.terrainHeight.slider.maxValue = 60;
				start.terrainHeight.slider.value = height;
				startButton = Scenes.Button("btn_start", null, start.OnClick);
			}
			else
			{
				OnClickCretiveStartGame start = Make<OnClickCretiveStartGame>("btn_island");
				start.iSland = island;
				startButton = Scenes.Button("btn_start", null, start.OnClick);
			}
		});
		EngineHost.Step();
		return island;
	}

	static string TopName(Map map, int x, int z)
	{
		// GetMaxY gives the highest block of column x, z, so this names the column's top block.
		return map.GetBlock(x, map.GetMaxY(x, z), z).block.name;
	}

	// Runs the loader's frames until it has loaded "Game".
	static void StepUntilGame()
	{
		// The 200-frame limit makes a loader that never reaches "Game" fail at the assert instead
		// of looping forever.
		for (int i = 0; i < 200 && !GameObject.Find("GameSceneLoaded"); i++)
			EngineHost.Step();
		Assert.NotNull(GameObject.Find("GameSceneLoaded"));
	}

	[Fact]
	public void NewCreativeIslandHasLandAboveTheSeaAndWaterUpToItsLevel()
	{
		BuildCreativeMenu(false);
		EngineHost.Click(startButton.gameObject);

		Map map = Map.instance;
		// A water island has a sea level of 20.7, and the blocks fill the sea up to y 20.
		Assert.Equal((true, 20.7f, false), (IslandGenerator.wantWater, IslandGenerator.levelOfWater, GameManager.survival));
		Assert.True(LerpMainMenuCameraPosition.pwInstance.controlsScreen.activeSelf);
		// The middle of the map is grassy land well above the sea; the corners are sea up to height 20.
		Assert.True(map.GetMaxY(160, 160) > 25);
		Assert.Equal("Grass Block", TopName(map, 160, 160));
		foreach (Vector3i corner in new[] { new Vector3i(2, 0, 2), new Vector3i(317, 0, 317) })
		{
			Assert.True(map.GetBlock(corner.x, 20, corner.z).IsFluid());
			Assert.True(map.GetBlock(corner.x, 21, corner.z).IsEmpty());
			// Sand lies under the corners' water at y 3.
			Assert.Equal("Sand Block", map.GetBlock(corner.x, 3, corner.z).block.name);
		}

		StepUntilGame();
		// The map generated in the menu is the same object after "Game" loads.
		Assert.Same(map, Map.instance);
		// An island counts as flat terrain 0.
		Assert.Equal(0, GameState.flatTerrain);
		Assert.NotNull(map.GetComponent<RuntimeBuilder>());
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void IslandWithoutWaterHasNoSea()
	{
		BuildCreativeMenu(false, false);
		EngineHost.Click(startButton.gameObject);

		Map map = Map.instance;
		Assert.Equal((false, 0f), (IslandGenerator.wantWater, IslandGenerator.levelOfWater));
		Assert.True(map.GetMaxY(160, 160) > 25);
		// Without water the corner columns stay below 20 and have nothing at y 20.
		Assert.True(map.GetMaxY(2, 2) < 20);
		Assert.True(map.GetBlock(2, 20, 2).IsEmpty());
	}

	[Fact]
	public void FlatTerrainLiesAtTheChosenHeightWithoutWater()
	{
		IslandGenerator island = BuildCreativeMenu(true, true, 12);
		EngineHost.Click(startButton.gameObject);

		Map map = Map.instance;
		// Flat terrain turns water off even though the builder set voda to true. The water level
		// becomes the height minus one: 12 gives 11.
		Assert.Equal((false, 11f, false), (IslandGenerator.wantWater, IslandGenerator.levelOfWater, island.voda));
		foreach (Vector3i column in new[] { new Vector3i(0, 0, 0), new Vector3i(160, 0, 160), new Vector3i(319, 0, 5) })
		{
			Assert.Equal(12, map.GetMaxY(column.x, column.z));
			Assert.Equal("Grass Block", TopName(map, column.x, column.z));
		}
		// IsFlatTerrain returns the common top height, 12 here.
		Assert.Equal(12, GeneratePngMap.IsFlatTerrain(map));

		// The loader finds the flat height in the map, as the slot has none saved.
		StepUntilGame();
		// The loaded game's flat height is the 12 found in the map.
		Assert.Equal(12, GameState.flatTerrain);
		Assert.Empty(EngineHost.errors);
	}
}
