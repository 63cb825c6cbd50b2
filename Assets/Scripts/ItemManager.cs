/// <summary>
/// The level being raced and its results.
/// </summary>
public class ItemManager
{
	public static ItemManager Instance = new ItemManager();
	public static int seasonIndex;
	public static int levelIndex;
	public static bool isGameWin;
	// Which tasks the last race completed for the first time.
	public static bool[] taskCompletedNew = new bool[DataConfig.LEVEL_TASK_NUM];
	public static int totalRewardCoin;
	public static int totalRewardGold;
	public static int gameWinTimes;
	public static int gameLoseTimes;
	public DataLevel dataLevel;
	private User user = new User();

	public class User
	{
		public int GetCarIndex()
		{
			return GamePreferences.Instance.UserCarIndex;
		}

		public void SetCarIndex(int carIndex)
		{
			GamePreferences.Instance.UserCarIndex = carIndex;
		}
	}

	public User GetUser()
	{
		return user;
	}

	public void StartLevel(int season, int level)
	{
		seasonIndex = season;
		levelIndex = level;
		dataLevel = DataLoader.mapSeasons[season].levels[level];
		GamePreferences.Instance.SeasonIndex = season;
		GameHelper.SCENE_NEXT = dataLevel.sceneName;
	}

	// Gold to finish an upgrade at once: 1 for each started 5 minutes left.
	public static int TimeToGold(long seconds)
	{
		return (int)((seconds + 299) / 300);
	}
}
