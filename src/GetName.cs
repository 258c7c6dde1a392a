/// <summary>
/// Localized texts by key. A line of TextData.btnNames or textNames is the key followed by the text
/// in each language in GameManager.LANGUAGE order, all separated by '#'. A language with no text
/// falls back to English, an unknown key to the key itself.
/// </summary>
public static class GetName
{
	public static string GetText(string key)
	{
		return Find(TextData.textNames, key);
	}

	public static string GetBtn(string key)
	{
		return Find(TextData.btnNames, key);
	}

	private static string Find(string[] table, string key)
	{
		foreach (string line in table)
		{
			string[] texts = line.TrimEnd('\r').Split('#');
			if (texts[0] != key)
				continue;
			int language = (int)GameManager.language + 1;
			return language < texts.Length && texts[language] != string.Empty ? texts[language] : texts.Length > 1 ? texts[1] : key;
		}
		return key;
	}
}
