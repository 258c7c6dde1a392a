/*
 * Drives the registered "Main Menu" scene through clicks and key presses, then checks which
 * objects are active, their labels, PlayerPrefs and console output. xUnit builds a new instance
 * for each test, so every test starts from the freshly loaded menu that the constructor leaves.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The main menu's jobs on the host's scenes: the back key, the language screen, credits and links,
// the friends ranking, graphic presets and sliders. (Saves after a restart: HostTests.)
public class MainMenuJobsTests : GameTest
{
	public MainMenuJobsTests()
	{
		Scenes.Register();
		SceneManager.LoadScene("Main Menu");
		// The first Find in each test runs only after these two frames.
		EngineHost.Step(2);
	}

	/// <summary>
	/// GameObject.Find returns active objects only, so this is false both for a hidden object and
	/// for a missing one.
	/// </summary>
	static bool Active(string name) => GameObject.Find(name) != null;

	/// <summary>
	/// Throws if the object is hidden or missing; otherwise it reads the first Text on the object
	/// or its children.
	/// </summary>
	static string Label(string name) => GameObject.Find(name).GetComponentInChildren<Text>().text;

	[Fact]
	public void BackKeyLeavesTheNewGameQuestionAndTheSurvivalAndCreativeMenus()
	{
		// Slot 1 gets a save before the menu is used; with it, the new-game button shows the
		// question that the first Escape must close.
		Prefs.SetString("SaveSurvivalDateSlot1", "saved");
		// Every test except the language one confirms the language screen before it uses the
		// menu's buttons.
		Click("btn_language_confirm");
		Click("btn_survival");
		Click("btn_new_survival");
		Assert.True(Active("btn_new_survival_yes"));
		Press(KeyCode.Escape);
		Assert.False(Active("btn_new_survival_yes"));
		Assert.True(Active("btn_continue"));
		// The second Escape goes up one more level, out of the survival menu and back to the main
		// buttons.
		Press(KeyCode.Escape);
		Assert.False(Active("btn_continue"));
		Click("btn_creative");
		Press(KeyCode.Escape);
		Assert.False(Active("btn_creative_slot1"));
		Assert.True(Active("btn_survival"));
	}

	[Fact]
	public void LanguageScreenShowsItsTitleAndConfirmInTheChosenLanguage()
	{
		// Before any choice the screen shows its English texts.
		Assert.Equal(("Select language", "Apply"), (Label("LanguageText"), Label("btn_language_confirm")));
		Click("btn_language_DE");
		Assert.Equal(("Sprache wählen", "Übernehmen"), (Label("LanguageText"), Label("btn_language_confirm")));
	}

	[Fact]
	public void CreditsOpenALinkAndCloseByTheBackButtonOrKey()
	{
		Click("btn_language_confirm");
		Click("btn_credits");
		Assert.False(Active("btn_survival"));
		// The link is seen only through the "OpenURL:" line it writes to the console, so
		// Console.Out is captured here; the finally block restores it even if the click throws.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { Click("btn_credits_link"); }
		finally { Console.SetOut(console); }
		Assert.Contains("OpenURL: https://", log.ToString());
		Click("btn_credits_back");
		Assert.False(Active("btn_credits_link"));
		Click("btn_credits");
		Press(KeyCode.Escape);
		Assert.False(Active("btn_credits_link"));
		Assert.True(Active("btn_survival"));
	}

	[Fact]
	public void FriendsRankingOpensWithThePlayersRow()
	{
		Prefs.SetInt("Score", 2500);
		Click("btn_language_confirm");
		Click("btn_ranking");
		// The ranking's buttons do nothing until its download finishes, and these frames let that
		// happen.
		EngineHost.Step(20);
		Click("btn_ranking_friends");
		// Once the friend list is showing, the same button offers the way back, labelled "Global".
		Assert.Equal("Global", Label("btn_ranking_friends"));
		// The score column shows "2" for the saved Score of 2500.
		Assert.Equal((Environment.UserName, "2"), (RankingTable.tNick[0].GetComponent<Text>().text, RankingTable.tScore[0].GetComponent<Text>().text));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void PresetAndSliderReachPlayerPrefsOnApply()
	{
		Click("btn_language_confirm");
		Click("btn_options");
		Button low = GameObject.Find("btn_settings_preset0").GetComponent<Button>(), high = GameObject.Find("btn_settings_preset1").GetComponent<Button>();
		Assert.Equal((true, false), (low.interactable, high.interactable)); // High is the preset in use
		Click("btn_settings_preset0");
		// Setting the slider alone leaves the stored music volume unchanged, as the next line
		// checks.
		InputScript.Run(new[] { "set Settings/music 40" });
		Assert.NotEqual(0.4f, PlayerPrefs.GetFloat("Settings/Sound/MusicSound"));
		Click("btn_settings_apply");
		Assert.Equal((1, 3, 3), (PlayerPrefs.GetInt("Settings/Graphic/WaterQuality"), PlayerPrefs.GetInt("Settings/Graphic/SkyCloudQuality"), PlayerPrefs.GetInt("Settings/Graphic/SkyCloudDetail")));
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("Settings/Sound/MusicSound"));
		// The applied preset is now Low, so its button is disabled and High's button is enabled.
		Assert.Equal((false, true), (low.interactable, high.interactable));
	}
}
