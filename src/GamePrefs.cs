/// <summary>
/// The game's settings.
/// </summary>
public class GamePrefs {
	public static readonly GamePrefs instance = new GamePrefs();

	public int countLevels = 40;
	// The video offer opens by itself on every Nth saved-bug fail.
	public int failCountForVideo = 3;
	// The super-bug offer opens by itself on every Nth fail once the level count below is passed.
	public int failCountForSuperBug = 5;
	public int superBugConditionLevelCount = 5;

	public string URL_MORE_GAMES_GPLAY = "https://play.google.com/store/apps/developer?id=YOUR_DEVELOPER_ID";
	public string URL_GAME_GPLAY = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME";
}
