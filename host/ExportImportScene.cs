// The creative maps' export and import in the main menu: a button of the creative menu opens the
// panel with the four slots, the export and import buttons (through the file browser) and the
// message boxes that tell how it went.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ExportImport(Transform canvas, GameObject creative)
	{
		GameObject panel = Obj("ExportImportMenu", canvas, null, false);
		ImportExportMap map = Add<ImportExportMap>(panel);
		foreach (string box in new[] { "importSucessfull", "importFailed", "exportSucessfull", "exportFailed" })
		{
			GameObject b = Obj(box, panel.transform, null, false);
			Button("btn_ok", b.transform, Show(b, false));
			typeof(ImportExportMap).GetField(box).SetValue(map, b);
		}
		Button export = Button("btn_map_export", panel.transform, map.OnClickExport), import = Button("btn_map_import", panel.transform, map.OnClickImport);
		export.interactable = import.interactable = false;
		// The chosen slot's previews.
		Transform preview = Obj("MapPreview", panel.transform).transform;
		RawImage mapImage = Obj("MapImage", preview).AddComponent<RawImage>(), screenShot = Obj("ScreenShot", preview).AddComponent<RawImage>();
		for (int slot = 1; slot <= 4; slot++)
		{
			int s = slot;
			Button b = Button("btn_map_slot" + slot, panel.transform);
			Add<SelectableButtonControlExtension>(b.gameObject);
			OnClickExportImportMapSlot c = Add<OnClickExportImportMapSlot>(b.gameObject, o =>
			{
				o.saveSlot = s; o.textUI = b.GetComponentInChildren<Text>(true); o.mapImage = mapImage; o.screenShootImage = screenShot;
				o.importButton = import; o.exportButton = export; o.importExportMap = map;
			});
			b.onClick.AddListener(c.OnClick);
		}
		Button("btn_export_import", creative.transform, Show(creative, false), Show(panel, true));
		Button("btn_export_import_back", panel.transform, Show(panel, false), Show(creative, true));
	}
}
