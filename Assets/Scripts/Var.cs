using UnityEngine;

/// <summary>
/// Game-wide flags and the small tables the screens read.
/// </summary>
public class Var
{
	public static bool DOWNLOAD_zip_file = true;
	public static bool DOWNLOAD_FromServer = true;
	public static bool UNLOCK_ALL_LEVELS = false;
	public const int MAX_CAR_COUNT = 4;
	public const int START_COIN = 5000;
	public const int START_GOLD = 30;
	// Gold given by the free gold video of the main menu.
	public const int VIDEO_GOLD = 5;
	// How long the first-run special offer lasts, in seconds.
	public const long SPECIAL_OFFER_TIME = 24 * 3600;
	public static Color buttonDefaultColor = Color.white;
	public static int[] dailyReward = { 200, 300, 3, 500, 800, 5, 10 };
	public static int[] dailyRewardType = { 1, 1, 2, 1, 1, 2, 2 };
	public static string[] seasonName = { "CITY", "DESERT", "SNOW" };
	private static string[] raceName = { "RACE", "KNOCKOUT", "TIME ATTACK" };

	public static string GetRaceName(int raceType)
	{
		return raceName[raceType];
	}

	/// <summary>
	/// The menu scenes and the first season's levels ship with the game; the other levels are downloaded.
	/// </summary>
	public static bool IsSceneLocal(string sceneName)
	{
		return sceneName.IndexOf('_') < 0 || sceneName.StartsWith("Scene1_");
	}
}
