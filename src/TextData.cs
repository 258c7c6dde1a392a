/*
 * Loads line-based text tables from Resources into static string arrays when the component starts.
 * Each asset is split on newline, so each line becomes one array entry. The first five assets are
 * unloaded after splitting.
 */
using UnityEngine;

public class TextData : MonoBehaviour
{
	
	//Loguru
	public static string[] vlastnostiItemov;
    public static string[] btnNames;
    public static string[] textNames;
    public static string[] hintTexts;
    public static string[] craftingBookTexts;

    //WaveBattle
    public static string[] waveIsland70;
    public static string[] waveIsland71;
    public static string[] waveIsland72;
    public static string[] waveIsland73;
    public static string[] waveIsland74;

    void Start()
    {
		// Every asset here must exist. The as cast yields null for a missing asset, and reading
		// .text would then throw.
		var loguru = Resources.Load("TextData/VlastnostiItemov", typeof(TextAsset)) as TextAsset;
		// Split('\n') keeps any carriage return at the end of a line, and a trailing newline adds
		// an empty last entry. For example, "a\nb\n" gives three entries.
		vlastnostiItemov = loguru.text.Split('\n');
		// Unloading frees only the TextAsset. The split strings are separate objects and stay in
		// the array.
		Resources.UnloadAsset(loguru);

        var customBtns = Resources.Load("TextData/BtnNames", typeof(TextAsset)) as TextAsset;
        btnNames = customBtns.text.Split('\n');
        Resources.UnloadAsset(customBtns);

        var customText = Resources.Load("TextData/TextNames", typeof(TextAsset)) as TextAsset;
        textNames = customText.text.Split('\n');
        Resources.UnloadAsset(customText);

        var hintText = Resources.Load("TextData/HintTexts", typeof(TextAsset)) as TextAsset;
        hintTexts = hintText.text.Split('\n');
        Resources.UnloadAsset(hintText);

        var cbText = Resources.Load("TextData/CraftingBookTexts", typeof(TextAsset)) as TextAsset;
        craftingBookTexts = cbText.text.Split('\n');
        Resources.UnloadAsset(cbText);

        // The wave tables are read inline and their assets are not unloaded.
        waveIsland70 = (Resources.Load("TextData/WaveIsland70", typeof(TextAsset)) as TextAsset).text.Split('\n');
        waveIsland71 = (Resources.Load("TextData/WaveIsland71", typeof(TextAsset)) as TextAsset).text.Split('\n');
        waveIsland72 = (Resources.Load("TextData/WaveIsland72", typeof(TextAsset)) as TextAsset).text.Split('\n');
        waveIsland73 = (Resources.Load("TextData/WaveIsland73", typeof(TextAsset)) as TextAsset).text.Split('\n');
        waveIsland74 = (Resources.Load("TextData/WaveIsland74", typeof(TextAsset)) as TextAsset).text.Split('\n');
    }
}
