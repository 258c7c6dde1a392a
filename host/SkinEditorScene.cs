// "SkinEditorPS4", the skin editor that opens over the main menu: the model in the player's texture
// (painted by DrawCursor, turned and zoomed by ModelControl), the tools (palette, colour slots, undo,
// redo, PNG import and export through the file browser), and the menu (SkinMenuCursor, key Escape)
// with saving into a slot, the load menu of the preset and the saved skins, and the way back.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static void SkinEditor()
	{
		Material actual = Skin("actual", true);
		GameObject editor = Obj("SkinEditor");
		Transform root = editor.transform;
		SkinEditorMenu menu = Add<SkinEditorMenu>(editor, m =>
		{
			m.actualMaterial = actual;
			m.defaulMaterials = Enumerable.Range(1, 10).Select(i => Skin("default" + i, true)).ToArray();
			m.customMaterials = Enumerable.Range(1, 4).Select(i => Skin("custom" + i, false)).ToArray();
		});
		Add<LoadCustomSkins>(editor, l => l.skinEditorMenu = menu);
		Obj("SkinEditorCamera", root).AddComponent<Camera>();

		// The model: each part renders the player's material; the motor zooms to the part that
		// ModelControl picks (keys Q, E).
		Transform character = Obj("Character", root).transform;
		GameObject[] part = new[] { "head", "body", "rightHand", "leftHand", "rightLeg", "leftLeg" }.Select(p =>
		{
			GameObject go = Obj(p, character);
			go.AddComponent<MeshRenderer>().sharedMaterial = actual;
			go.AddComponent<MeshCollider>();
			return go;
		}).ToArray();
		ModelControlMotor motor = Add<ModelControlMotor>(Obj("ModelControlMotor", root), m =>
		{
			m.characterTransform = character;
			(m.headObject, m.bodyObject, m.rightHandObject, m.leftHandObject, m.rightLegObject, m.leftLegObject) = (part[0], part[1], part[2], part[3], part[4], part[5]);
		});
		GameObject modelControl = Obj("ModelControl", root);
		ModelControl view = Add<ModelControl>(modelControl, c =>
		{
			c.modelControlMotor = motor;
			c.selectors = Enumerable.Range(0, 8).Select(i => Obj("View" + i, modelControl.transform)).ToArray();
		});

		// The tools: palette (a click on it picks the colour), saturation and RGB sliders, eight colour
		// slots, undo and redo.
		Transform tools = Obj("SkinTools", root).transform;
		GameObject image = Obj("Palette", tools);
		image.AddComponent<RawImage>();
		PalleteControl palette = Add<PalleteControl>(image, p =>
		{
			p.proceduralPalleteGenerator = Add<ProceduralPalleteGenerator>(image);
			p.paleteImageRectTransform = image.AddComponent<RectTransform>();
			p.sSlider = SkinSlider("SkinSaturation", tools, 100f, p.UpdateSaturationFromSliders);
			p.rSlider = SkinSlider("SkinRed", tools, 255f, p.UpdateRGBFromSliders);
			p.gSlider = SkinSlider("SkinGreen", tools, 255f, p.UpdateRGBFromSliders);
			p.bSlider = SkinSlider("SkinBlue", tools, 255f, p.UpdateRGBFromSliders);
			UnityAction[] set = { p.SetColor0, p.SetColor1, p.SetColor2, p.SetColor3, p.SetColor4, p.SetColor5, p.SetColor6, p.SetColor7 };
			Color[] colors = { Color.black, Color.white, Color.red, Color.green, Color.blue, Color.yellow, new Color(0f, 1f, 1f), new Color(1f, 0f, 1f) };
			for (int i = 0; i < 8; i++)
			{
				Image slot = p.collorsButtons[i] = Obj("btn_skin_color" + i, tools).AddComponent<Image>();
				slot.color = colors[i];
				Obj("Selected", slot.transform, null, i == 0);
				slot.gameObject.AddComponent<Button>().onClick.AddListener(set[i]);
			}
		});
		UndoRedoSkinEditor undo = Add<UndoRedoSkinEditor>(editor, u => u.characterMaterial = actual);
		undo.undoButton = Button("btn_skin_undo", tools, undo.Undo);
		undo.rendoButton = Button("btn_skin_redo", tools, undo.Redo);
		DrawCursor draw = Add<DrawCursor>(Obj("DrawCursor", root), d =>
		{
			d.uiCamera = d.characterCamera = root.Find("SkinEditorCamera").GetComponent<Camera>();
			d.palleteControl = palette;
			d.modelControlMotor = motor;
		});

		// Import and export of the skin as a PNG; painting and turning are off until the message is
		// closed.
		UnityAction resume = () => { draw.enabled = true; motor.enabled = true; };
		ImportExportSkin files = Add<ImportExportSkin>(Obj("ImportExportSkin", root), f =>
		{
			f.characterMaterial = actual;
			f.undoRendo = undo;
			f.modelControlMotor = motor;
			f.drawCursor = draw;
			f.leaveAllChanges = Obj("LeaveAllChanges", root, null, false);
			Button("btn_skin_import_yes", f.leaveAllChanges.transform, Show(f.leaveAllChanges, false), f.StartImort);
			Button("btn_skin_import_no", f.leaveAllChanges.transform, Show(f.leaveAllChanges, false), resume);
			f.importSucessfull = SkinMessage("ImportSucessfull", root, resume);
			f.importFailed = SkinMessage("ImportFailed", root, resume);
			f.exportSucessfull = SkinMessage("ExportSucessfull", root, resume);
			f.exportFailed = SkinMessage("ExportFailed", root, resume);
		});
		Button("btn_skin_import", tools, files.OnClickImport);
		Button("btn_skin_export", tools, files.OnClickExport);

		// The menu (the right panel): save, load, back to painting, exit; the arrows move its cursor.
		GameObject right = Obj("SkinMenu", root, null, false), ui = Obj("SkinLoadMenu", root, null, false), models = Obj("SkinModels", root, null, false);
		SkinMenuCursor cursor = Add<SkinMenuCursor>(Obj("SkinMenuCursor", root), c =>
		{
			c.menu = new[] { right };
			c.loadMenu = new[] { ui, models };
			c.enableDisableOnMenuObjects = new Object[] { tools.gameObject, draw, view };
		});
		Button("btn_skin_menu", tools, cursor.EnableMenu);
		GameObject savePanel = Obj("SkinSavePanel", root, null, false), saveGraphic = Obj("SkinSaveGraphic", root, null, false);
		Button[] entries =
		{
			Button("btn_skin_save", right.transform, Show(savePanel, true), Show(saveGraphic, true)),
			Button("btn_skin_load", right.transform, Show(right, false), cursor.EnableLoadMenu),
			Button("btn_skin_back", right.transform, cursor.DisableMenu),
			Button("btn_skin_exit", right.transform),
		};
		cursor.cursors = entries.Select(b => Obj("Cursor", b.transform)).ToArray();
		GameObject exitQuestion = Obj("ExitSkinQuestion", root, null, false);
		OnClickExitSkinEditor exit = Add<OnClickExitSkinEditor>(entries[3].gameObject, e =>
		{
			e.skinEditorMenu = menu; e.undoRedoSkinEditor = undo; e.rightMenu = right; e.messageBox = exitQuestion;
		});
		entries[3].onClick.AddListener(exit.Exit);
		Button("btn_skin_exit_yes", exitQuestion.transform, menu.HideMenu);
		Button("btn_skin_exit_no", exitQuestion.transform, Show(exitQuestion, false), Show(right, true));

		// Saving: a slot button of the save panel, the question when the slot holds a skin, and the
		// message.
		GameObject saved = SkinMessage("SkinSaved", root), question = Obj("OverrideSkinSave", root, null, false);
		Button yes = Button("btn_skin_override_yes", question.transform);
		OnClickYesOverrideSkinSave overrideSave = Add<OnClickYesOverrideSkinSave>(yes.gameObject);
		yes.onClick.AddListener(overrideSave.OnClick);
		Button("btn_skin_override_no", question.transform, Show(question, false));
		for (int socket = 1; socket <= 4; socket++)
		{
			int s = socket;
			Button b = Button("btn_skin_save" + socket, savePanel.transform);
			OnClickSaveSkin save = Add<OnClickSaveSkin>(b.gameObject, o =>
			{
				o.socket = s; o.skinEditorMenu = menu; o.onClickYesOverrideSkinSave = overrideSave;
				o.savePanel = savePanel; o.saveGraphic = saveGraphic; o.MessageBoxSkinWasSaved = saved; o.MessageBoxOverrideSave = question;
			});
			b.onClick.AddListener(save.OnClick);
		}
		Button("btn_skin_save_back", savePanel.transform, Show(savePanel, false), Show(saveGraphic, false));

		// The load menu: the preset skins (ids 0..9) and the saved slots (ids 10..13), the question
		// when there are strokes, keys X and the arrows.
		GameObject yesCancel = Obj("LoadSkinQuestion", root, null, false);
		LoadSkin load = Add<LoadSkin>(yesCancel, l => { l.skinEditorMenu = menu; l.materials = menu.defaulMaterials.Concat(menu.customMaterials).ToArray(); });
		Button("btn_skin_load_yes", yesCancel.transform, load.Load, Show(yesCancel, false), Show(models, false), Show(right, true));
		Button("btn_skin_load_no", yesCancel.transform, Show(yesCancel, false), Show(ui, true));
		SkinLoadMenuControl grid = Add<SkinLoadMenuControl>(ui, g =>
		{
			g.maxX = 7; g.maxY = 2; g.materials = load.materials;
			g.skinEditorMenu = menu; g.skinMenuCursor = cursor;
			g.cursor = new GameObject[load.materials.Length];
		});
		for (int id = 0; id < load.materials.Length; id++)
		{
			int i = id;
			Button b = Button(id < 10 ? "btn_skin_template" + id : "btn_skin_slot" + (id - 9), ui.transform);
			grid.cursor[id] = Obj("Cursor", b.transform);
			OnSelectSkin select = Add<OnSelectSkin>(b.gameObject, o =>
			{
				o.skinID = i; o.undoRedoSkinEditor = undo; o.myButton = b;
				o.yesCancel = yesCancel; o.rightPanel = right; o.models = models; o.ui = ui;
			});
			b.onClick.AddListener(select.OnClick);
		}
		Button("btn_skin_load_back", ui.transform, cursor.DisableLoadMenu);
	}

	static Material Skin(string name, bool texture) => new Material { name = name, mainTexture = texture ? new Texture2D(128, 128) { name = name } : null };

	static Slider SkinSlider(string name, Transform parent, float max, UnityAction changed)
	{
		Slider s = Obj(name, parent).AddComponent<Slider>();
		s.maxValue = max;
		s.wholeNumbers = true;
		s.onValueChanged.AddListener(v => changed());
		return s;
	}

	// A message box, hidden, closed by its button btn_skin_ok.
	static GameObject SkinMessage(string name, Transform parent, params UnityAction[] onClose)
	{
		GameObject box = Obj(name, parent, null, false);
		Button("btn_skin_ok", box.transform, onClose.Prepend(Show(box, false)).ToArray());
		return box;
	}
}
