using System.IO;

using UnityEngine;

public static class IOUtils {
	public static readonly string savesPath = Application.dataPath + "/Saves/";

    public static string[] GetSaves()
    {
        // Directory.GetFiles throws DirectoryNotFoundException until Save has created the folder.
        if (!Directory.Exists(savesPath))
            return new string[0];
        return Directory.GetFiles(savesPath, "*.map");
    }

    public static string GetNewName()
    {
        // The number starts after the count of .map files and skips names already taken; saves "1.map" and "2.map" give "3.map".
        int index = GetSaves().Length + 1;
        while (File.Exists(savesPath + index + ".map"))
            index++;
        string file = index + ".map";
        return file;
    }

    public static void Save(string file, byte[] bytes)
    {
        Directory.CreateDirectory(savesPath);
        File.WriteAllBytes(savesPath + file, bytes);
    }
}
