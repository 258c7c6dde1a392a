using System.IO;

using UnityEngine;

public static class IOUtils {
	public static readonly string savesPath = Application.dataPath + "/Saves/";

    public static string[] GetSaves()
    {
        // Directory.GetFiles throws DirectoryNotFoundException until Save has created the folder.
        return Directory.GetFiles(savesPath, "*.map");
    }

    public static string GetNewName()
    {
        // The number follows the count of .map files; two existing saves give "3.map".
        int index = GetSaves().Length + 1;
        string file = index + ".map";
        return file;
    }

    public static void Save(string file, byte[] bytes)
    {
        Directory.CreateDirectory(savesPath);
        File.WriteAllBytes(savesPath + file, bytes);
    }
}
