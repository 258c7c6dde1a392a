using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Export and import of a creative save slot through the file browser. A ".map" file holds the
/// slot's prefs entries (without the slot number) and its chunk files; importing reads the whole
/// file, then writes them under the chosen slot. The slot button that chose the slot is released
/// afterwards, and on a cancel.
/// </summary>
public class ImportExportMap : MonoBehaviour
{
	public int slot;
	public OnClickExportImportMapSlot onClickExportImportMapSlot;
	public Sprite fileIcon;

	[Header("MesssgeBoxes")]
	public GameObject importSucessfull;
	public GameObject importFailed;
	public GameObject exportSucessfull;
	public GameObject exportFailed;

	// The creative slot's keys as GameState.Save writes them, by type.
	static readonly string[] intKeys = { "SaveCreativeIdSlot", "flatTerrain", "pocetTNT", "pocetBoat", "pocetAnimalsCretive", "pocetSpawn", "pocetSpawnGP", "pocetSpawnTV", "dskeyold", "isWater" };
	static readonly string[] floatKeys = { "PosXCreativeSlot", "PosYCreativeSlot", "PosZCreativeSlot", "RotYCreativeSlot", "RotXCreativeSlot", "levelOfwater" };
	static readonly string[] stringKeys = { "SaveCreativeDateSlot", "TimeCreativeSlot", "WeatherCreativeSlot", "creativemap", "screenshot", "MobsCreativeSlot", "ZalievacCreativeSlot", "InventoryCreativeSlot", "BoatsCreativeSlot", "BoatCreativeSlot" };

	public void OnClickImport()
	{
		FileBrowser.OpenFileDialog(GetName.GetBtn("import"), string.Empty, "*.map", ImportMap, fileIcon);
	}

	public void OnClickExport()
	{
		string txt = GetName.GetBtn("export");
		FileBrowser.SaveFileDialog(txt, string.Empty, "Map_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm"), "*.map", ExportMap, fileIcon, txt.ToUpper());
	}

	static string ChunkFile(int slot, int id)
	{
		return Application.persistentDataPath + "/" + GameManager.playerID + "_CL_C_" + slot + "_" + id + ".sf";
	}

	void ExportMap(string path)
	{
		if (path == string.Empty)
		{
			onClickExportImportMapSlot.UnForceSelect();
			return;
		}
		try
		{
			using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
			{
				foreach (string key in intKeys)
					writer.Write(Prefs.GetInt(key + slot, 0));
				foreach (string key in floatKeys)
					writer.Write(Prefs.GetFloat(key + slot, 0f));
				foreach (string key in stringKeys)
					writer.Write(Prefs.GetString(key + slot, string.Empty));
				// The id key holds the last chunk file's number.
				for (int id = 0; id <= Prefs.GetInt("SaveCreativeIdSlot" + slot, -1); id++)
				{
					byte[] chunk = File.ReadAllBytes(ChunkFile(slot, id));
					writer.Write(chunk.Length);
					writer.Write(chunk);
				}
			}
			exportSucessfull.SetActive(true);
		}
		catch (Exception)
		{
			exportFailed.SetActive(true);
		}
		onClickExportImportMapSlot.UnForceSelect();
	}

	void ImportMap(string path)
	{
		if (path == string.Empty)
		{
			onClickExportImportMapSlot.UnForceSelect();
			return;
		}
		try
		{
			// The whole file is read before the slot is written, so a file that is no map leaves it as it was.
			int[] ints = new int[intKeys.Length];
			float[] floats = new float[floatKeys.Length];
			string[] strings = new string[stringKeys.Length];
			List<byte[]> chunks = new List<byte[]>();
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
			{
				for (int i = 0; i < ints.Length; i++)
					ints[i] = reader.ReadInt32();
				for (int i = 0; i < floats.Length; i++)
					floats[i] = reader.ReadSingle();
				for (int i = 0; i < strings.Length; i++)
					strings[i] = reader.ReadString();
				// ints[0], the id key, holds the last chunk file's number.
				for (int id = 0; id <= ints[0]; id++)
				{
					int length = reader.ReadInt32();
					chunks.Add(reader.ReadBytes(length));
					// ReadBytes returns short, without throwing, where the file ends inside a chunk.
					if (chunks[id].Length < length)
						throw new EndOfStreamException();
				}
			}
			for (int i = 0; i < ints.Length; i++)
				Prefs.SetInt(intKeys[i] + slot, ints[i]);
			for (int i = 0; i < floats.Length; i++)
				Prefs.SetFloat(floatKeys[i] + slot, floats[i]);
			for (int i = 0; i < strings.Length; i++)
				Prefs.SetString(stringKeys[i] + slot, strings[i]);
			for (int id = 0; id < chunks.Count; id++)
				File.WriteAllBytes(ChunkFile(slot, id), chunks[id]);
			SaveWiiU.Save();
			importSucessfull.SetActive(true);
		}
		catch (Exception)
		{
			importFailed.SetActive(true);
		}
		onClickExportImportMapSlot.Reload();
		onClickExportImportMapSlot.UnForceSelect();
	}
}
