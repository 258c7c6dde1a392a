using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The creative map export and import of the main menu's creative menu, through the file browser
// scene: the map of slot 1 goes to a ".map" file and comes back into slot 2.
public class ExportImportTests : GameTest
{
	public ExportImportTests()
	{
		Scenes.Register();
		SceneManager.LoadScene("Main Menu");
		EngineHost.Step(2);
		Click("btn_language_confirm");
	}

	// A key a character, as the host's "type" step.
	static void Type(string name, string text)
	{
		InputField field = GameObject.Find(name).GetComponent<InputField>();
		for (int i = 0; i < text.Length; i++) field.text = (i == 0 ? "" : field.text) + text[i];
	}

	// From the drive list down to dir, one directory row at a time.
	static void Browse(string dir)
	{
		string row = "/";
		Click(row);
		foreach (string part in dir.Split('/', StringSplitOptions.RemoveEmptyEntries))
			Click(row += part + "/");
	}

	void OpenSlot(int slot, string button)
	{
		Click("btn_creative");
		Click("btn_export_import");
		Click("btn_map_slot" + slot);
		Click(button);
	}

	[Fact]
	public void CreativeMapIsExportedToAFileAndImportedIntoAnotherSlot()
	{
		Click("btn_creative");
		Click("btn_new_creative");
		Play();
		Vector3i stone = new Vector3i(165, Map.instance.GetMaxY(165, 160) + 1, 160);
		Assert.True(MapBuilder.SetBlockAndRebuild(Map.instance, stone, new DataBlock(BlockSet.instance.FindBlock("Stone Block"))));
		SaveToMainMenu();

		OpenSlot(1, "btn_map_export");
		Browse(dataPath);
		Type("inp_file_name", "island.1");
		Click("btn_file_save");
		string file = Path.Combine(dataPath, "island1.map");
		Assert.True(File.Exists(file));
		Click("exportSucessfull/btn_ok");
		Click("btn_map_slot2");
		Click("btn_map_import");
		Click(file);
		Click("btn_file_open_yes");
		Assert.NotNull(GameObject.Find("importSucessfull"));
		Assert.Equal(Prefs.GetString("SaveCreativeDateSlot1"), GameObject.Find("btn_map_slot2").GetComponentInChildren<Text>().text);
		Click("btn_export_import_back");
		Click("btn_creative_slot2");
		Play();
		Assert.Equal("2", GameManager.slot);
		Assert.Equal("Stone Block", Map.instance.GetBlock(stone).block.name);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void CancelInTheFileBrowserChangesNothing()
	{
		Prefs.SetString("SaveCreativeDateSlot1", "taken");
		OpenSlot(1, "btn_map_export");
		Browse(dataPath);
		Type("inp_file_name", "island");
		Click("btn_file_cancel");
		Assert.Null(GameObject.Find("FileBrowser"));
		Assert.Empty(Directory.GetFiles(dataPath, "*.map"));
		Assert.Null(GameObject.Find("exportSucessfull"));
		Assert.False(GameObject.Find("btn_map_slot1").GetComponent<OnClickExportImportMapSlot>().forcedSelect);

		Click("btn_map_slot2");
		Click("btn_map_import");
		Click("btn_file_cancel");
		Assert.Null(GameObject.Find("FileBrowser"));
		Assert.Equal("", Prefs.GetString("SaveCreativeDateSlot2", ""));
		Assert.Null(GameObject.Find("importSucessfull"));
		Assert.Null(GameObject.Find("importFailed"));
		Assert.False(GameObject.Find("btn_map_slot2").GetComponent<OnClickExportImportMapSlot>().forcedSelect);
		Assert.Empty(EngineHost.errors);
	}

	// A text file, and the slot's own map cut inside its last chunk, imported into the saved slot
	// fail and leave it as it was: it loads.
	[Fact]
	public void FileThatIsNoMapOrIsCutIsNotImported()
	{
		Click("btn_creative");
		Click("btn_new_creative");
		Play();
		SaveToMainMenu();
		int id = Prefs.GetInt("SaveCreativeIdSlot1");

		File.WriteAllText(Path.Combine(dataPath, "broken.map"), "no map");
		OpenSlot(1, "btn_map_export");
		Browse(dataPath);
		Type("inp_file_name", "island");
		Click("btn_file_save");
		Click("exportSucessfull/btn_ok");
		byte[] map = File.ReadAllBytes(Path.Combine(dataPath, "island.map"));
		File.WriteAllBytes(Path.Combine(dataPath, "cut.map"), map[..^10]);
		foreach (string file in new[] { "broken.map", "cut.map" })
		{
			Click("btn_map_slot1");
			Click("btn_map_import");
			Click(Path.Combine(dataPath, file));
			Click("btn_file_open_yes");
			Assert.NotNull(GameObject.Find("importFailed"));
			Assert.Null(GameObject.Find("importSucessfull"));
			Click("importFailed/btn_ok");
		}
		Assert.Equal(id, Prefs.GetInt("SaveCreativeIdSlot1"));
		Click("btn_export_import_back");
		Click("btn_creative_slot1");
		Play();
		Assert.Empty(EngineHost.errors);
	}
}
