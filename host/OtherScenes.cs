public static partial class Scenes
{
	static void SurvivalSector() { }
	static void Game() { }
	static void CreativeNewGameMenu() { }
	static void SkinEditor() { }
	static void Ranking() { }
	static void FileBrowserScene() { }
}
