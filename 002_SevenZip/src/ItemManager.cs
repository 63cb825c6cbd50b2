using System;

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
	public static bool[] taskCompletedNew = new bool[3];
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

	/// <summary>
	/// Records the race just ended: a top-3 finish wins; a win completes the tasks it meets (a star
	/// each) and finishes the level. Pays coins by rank and a gold for each new star.
	/// </summary>
	public void FinishLevel(int rank, float raceTime)
	{
		isGameWin = rank <= 3;
		totalRewardCoin = (isGameWin ? 500 - 100 * rank : 50) * (seasonIndex + 1);
		totalRewardGold = 0;
		for (int i = 0; i < dataLevel.taskCount; i++)
		{
			DataTask task = dataLevel.taskList[i];
			taskCompletedNew[i] = isGameWin && !task.isCompleted && (task.type == 0 ? rank <= task.value : raceTime <= task.value);
			if (taskCompletedNew[i])
			{
				task.isCompleted = true;
				dataLevel.star_get++;
				totalRewardGold++;
			}
		}
		if (isGameWin)
		{
			dataLevel.finished = true;
			GamePreferences.Instance.MaxLevelFinished = Math.Max(GamePreferences.Instance.MaxLevelFinished, seasonIndex * 1000 + levelIndex);
		}
		if (dataLevel.rank == 0 || rank < dataLevel.rank)
			dataLevel.rank = rank;
		GamePreferences.Instance.SaveLevel(dataLevel);
		GamePreferences.Instance.SaveMoney(MONEY_TYPE.TYPE_COIN, totalRewardCoin);
		GamePreferences.Instance.SaveMoney(MONEY_TYPE.TYPE_GOLD, totalRewardGold);
	}

	// Gold to finish an upgrade at once: 1 for each started 5 minutes left.
	public static int TimeToGold(long seconds)
	{
		return (int)((seconds + 299) / 300);
	}
}
