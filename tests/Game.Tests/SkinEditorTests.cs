/*
 * Each test drives the skin editor as a user would: it clicks scene objects found by name and
 * steps the engine a frame after each click so the next dialog exists. Stroke stands in for a
 * paint stroke by taking an undo snapshot and then setting one pixel (5, 6) on the model's
 * texture. Saved decodes a slot's PNG from Prefs to read that same pixel back. The state shared
 * across steps is Prefs, where slots persist through EngineHost.Reset, and the editor's material
 * texture, which Skin re-reads on every access.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The skin editor ("SkinEditorPS4") opened from the main menu of the host's scenes: colours,
// templates, strokes with undo and redo, the save slots ("CustomSkin{n}", base64 PNG) and loading
// them back after reopening the editor and after a restart.
public class SkinEditorTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for every fact, so each test starts with the editor already
	/// open.
	/// </summary>
	public SkinEditorTests() => Open();

	/// <summary>
	/// Also called after EngineHost.Reset to stand in for a fresh start; the two steps let the menu
	/// scene finish loading before its buttons are looked up.
	/// </summary>
	static void Open()
	{
		Scenes.Register();
		SceneManager.LoadScene("Main Menu");
		EngineHost.Step(2);
		Click("btn_language_confirm");
		Click("btn_skin_editor");
	}

	/// <summary>
	/// The names are clicked in order, and the frame after each one shows the objects the next name
	/// needs, as in menu, then load, then slot.
	/// </summary>
	static void Click(params string[] names)
	{
		foreach (string name in names)
		{
			GameObject go = GameObject.Find(name);
			Assert.True(go != null, name);
			EngineHost.Click(go);
			EngineHost.Step();
		}
	}

	// The file browser's row of a file, named after its path.
	static void ClickRow(string path)
	{
		// Rows are matched by exact name, because a full path holds separators that
		// GameObject.Find would read as a hierarchy path; First throws when no row exists.
		EngineHost.Click(UnityEngine.Object.FindObjectsOfType<GameObject>().First(g => g.name == path));
		EngineHost.Step();
	}

	static bool Shown(string name) => GameObject.Find(name) != null;
	static SkinEditorMenu Menu => UnityEngine.Object.FindObjectOfType<SkinEditorMenu>();
	static Texture2D Skin => (Texture2D)Menu.actualMaterial.mainTexture;

	// What DrawCursor.DrawOnModel does once the raycast hits the model: a snapshot, then the pixel.
	static void Stroke(Color c)
	{
		// The snapshot must come before SetPixel, or undo would restore the painted pixel; Apply
		// makes the change visible to later GetPixel reads through Skin.
		Texture2D skin = (Texture2D)GameObject.Find("Character/head").GetComponent<Renderer>().sharedMaterial.mainTexture;
		UndoRedoSkinEditor.instance.Write();
		skin.SetPixel(5, 6, c);
		skin.Apply();
	}

	static Color Saved(int slot)
	{
		Texture2D t = new Texture2D(1, 1);
		t.LoadImage(Convert.FromBase64String(Prefs.GetString("CustomSkin" + slot)));
		return t.GetPixel(5, 6);
	}

	[Fact]
	public void TheChosenColourIsPaintedAndTheButtonsUndoAndRedoTheStroke()
	{
		Color before = Skin.GetPixel(5, 6);
		// Before any stroke there is nothing to undo.
		Assert.False(Menu.transform.Find("SkinTools/btn_skin_undo").GetComponent<UnityEngine.UI.Button>().interactable);
		Click("btn_skin_color2");
		PalleteControl palette = UnityEngine.Object.FindObjectOfType<PalleteControl>();
		Assert.Equal(Color.red, (Color)palette.palleteCollor.Color);
		// A click here is expected to select palette position (0.5, 0.75) and recolour button 2,
		// the one chosen just above.
		Input.SetMousePosition(new Vector3(0f, 25f, 0f));
		Click("Palette");
		Assert.Equal(new Vector2(0.5f, 0.75f), palette.palleteCollor.PalletePosition);
		Assert.Equal(palette.palleteCollor.Color, (Color32)palette.collorsButtons[2].color);

		Stroke(palette.palleteCollor.Color);
		Click("btn_skin_undo");
		Assert.Equal(before, Skin.GetPixel(5, 6));
		Click("btn_skin_redo");
		Assert.Equal((Color)palette.palleteCollor.Color, Skin.GetPixel(5, 6));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void SlotsAskBeforeOverwritingAndLoadAfterReopeningAndRestart()
	{
		// A template: preset 3 (its art stands in), loaded as a copy.
		Texture2D preset = (Texture2D)Menu.defaulMaterials[3].mainTexture;
		// Marking the preset makes the loaded copy recognisable; NotSame then proves the editor
		// did not reuse the preset's texture.
		preset.SetPixel(5, 6, Color.yellow);
		Click("btn_skin_menu", "btn_skin_load", "btn_skin_template3");
		Assert.Equal(Color.yellow, Skin.GetPixel(5, 6));
		Assert.NotSame(preset, Skin);
		Assert.True(Shown("SkinMenu"));

		Click("btn_skin_save", "btn_skin_save1", "btn_skin_ok");
		Assert.Equal(Color.yellow, Saved(1));
		Stroke(Color.green);
		Click("btn_skin_save", "btn_skin_save2", "btn_skin_ok");
		Assert.Equal(Color.green, Saved(2));

		Stroke(Color.blue);
		// Slot 1 is already filled, so saving there asks first, and "no" leaves the yellow pixel
		// stored.
		Click("btn_skin_save", "btn_skin_save1");
		Assert.True(Shown("OverrideSkinSave"));
		Click("btn_skin_override_no");
		Assert.Equal(Color.yellow, Saved(1));
		Click("btn_skin_save", "btn_skin_save1", "btn_skin_override_yes");
		Assert.True(Shown("SkinSaved"));
		Assert.Equal(Color.blue, Saved(1));
		Click("btn_skin_ok");

		// The strokes are not undone yet: leaving asks first.
		Click("btn_skin_exit");
		Assert.True(Shown("ExitSkinQuestion"));
		Click("btn_skin_exit_yes");
		// A null Menu means the editor's component was destroyed on exit.
		Assert.True(Menu == null && Shown("MainMenu"));
		Click("btn_skin_editor", "btn_skin_menu", "btn_skin_load", "btn_skin_slot1");
		Assert.Equal(Color.blue, Skin.GetPixel(5, 6));

		// Prefs outlive the reset, so slot 2 still holds green.
		EngineHost.Reset();
		Open();
		Click("btn_skin_menu", "btn_skin_load", "btn_skin_slot2");
		Assert.Equal(Color.green, Skin.GetPixel(5, 6));
		Click("btn_skin_save", "btn_skin_save1");
		Assert.True(Shown("OverrideSkinSave"));
		// Slot 3 is empty, so no overwrite question appears.
		Click("btn_skin_override_no", "btn_skin_save", "btn_skin_save3");
		Assert.False(Shown("OverrideSkinSave"));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void APngOf128IsImportedAndTheSkinExportedThroughTheFileBrowser()
	{
		string dir = dataPath + Path.DirectorySeparatorChar;
		// This points the file browser at the test's data directory.
		PlayerPrefs.SetString("SaveDirectory", dir);
		Texture2D png = new Texture2D(128, 128);
		png.SetPixel(5, 6, Color.green);
		File.WriteAllBytes(dir + "skin.png", png.EncodeToPNG());
		File.WriteAllBytes(dir + "small.png", new Texture2D(64, 64).EncodeToPNG());
		Texture2D skin = Skin;

		// Another size is refused and the skin stays.
		Click("btn_skin_import");
		ClickRow(dir + "small.png");
		Click("btn_file_open_yes");
		Assert.True(Shown("ImportFailed"));
		Click("btn_skin_ok");

		Click("btn_skin_import");
		ClickRow(dir + "skin.png");
		Click("btn_file_open_yes");
		Assert.True(Shown("ImportSucessfull"));
		// Import copies pixels into the existing texture instead of swapping it.
		Assert.Same(skin, Skin);
		Assert.Equal(png.GetPixels(), Skin.GetPixels());
		Click("btn_skin_ok");
		Assert.True(UnityEngine.Object.FindObjectOfType<DrawCursor>().enabled);

		Click("btn_skin_export");
		// The name is typed without an extension; the export is read back from out.png.
		GameObject.Find("inp_file_name").GetComponent<UnityEngine.UI.InputField>().text = "out";
		Click("btn_file_save");
		Assert.True(Shown("ExportSucessfull"));
		Texture2D exported = new Texture2D(1, 1);
		exported.LoadImage(File.ReadAllBytes(dir + "out.png"));
		Assert.Equal(png.GetPixels(), exported.GetPixels());
		Assert.Empty(EngineHost.errors);
	}
}
