// Stand-in for the Unity engine: the SystemLanguage values that the game names, with Unity's numbers.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		Chinese = 6, English = 10, German = 15, Japanese = 22, Russian = 30, Slovak = 32, Spanish = 34,
		ChineseSimplified = 40, ChineseTraditional = 41
	}
}
