/// <summary>
/// The game data: cars, and seasons of levels with their saved progress.
/// </summary>
public class DataLoader
{
	public static DataCar[] cars = {
		new DataCar(0, "STREET FOX", "D", 0, 1, 180, 260, 4.2f, 3.2f, 5.5f, 8f, 120, 200),
		new DataCar(1, "THUNDER GT", "C", 8000, 1, 200, 290, 3.9f, 2.9f, 6f, 9f, 140, 220),
		new DataCar(2, "VIPER R", "B", 60, 2, 220, 320, 3.5f, 2.5f, 6.5f, 10f, 150, 250),
		new DataCar(3, "PHANTOM X", "A", 150, 2, 240, 350, 3.2f, 2f, 7f, 11f, 170, 280)
	};
	private const int LEVEL_COUNT = 4;
	private static int[] starNeed = { 0, 6, 8 };
	private static string[,] sectionName = {
		{ "DOWNTOWN", "HARBOR", "BRIDGE", "TUNNEL" },
		{ "DUNES", "CANYON", "OASIS", "MESA" },
		{ "PEAK", "GLACIER", "PINES", "LAKE" }
	};

	/// <summary>
	/// Built afresh on each read, with the progress saved in GamePreferences, so it always shows
	/// the saved state.
	/// </summary>
	public static DataSeason[] mapSeasons
	{
		get
		{
			DataSeason[] seasons = new DataSeason[starNeed.Length];
			for (int s = 0; s < seasons.Length; s++)
			{
				DataSeason season = new DataSeason();
				season.star_need = starNeed[s];
				season.count = LEVEL_COUNT;
				season.levels = new DataLevel[LEVEL_COUNT];
				for (int l = 0; l < LEVEL_COUNT; l++)
				{
					DataLevel level = new DataLevel();
					level.keyIndex = s * LEVEL_COUNT + l + 1;
					level.map_scene_id = s + 1;
					level.map_scene_section = l + 1;
					level.sceneName = "Scene" + (s + 1) + "_" + (l + 1);
					level.sceneSectionName = sectionName[s, l];
					level.race_type = l % 3;
					level.is_reverse = l % 2 == 1;
					level.taskList = new DataTask[] { new DataTask(0, 3), new DataTask(0, 1), new DataTask(1, 120 + 15 * l) };
					level.taskCount = level.taskList.Length;
					GamePreferences.Instance.LoadLevel(level);
					season.levels[l] = level;
					season.star_got_all += level.star_get;
				}
				seasons[s] = season;
			}
			return seasons;
		}
	}

	public static string GetTaskDesp(DataTask task)
	{
		if (task.type == 1)
			return "Finish within " + task.value + "s";
		return task.value == 1 ? "Finish 1st" : "Finish in top " + task.value;
	}

	// The achievement screen is not in the project: there is nothing to collect.
	public static void UpdateAchievementStatus()
	{
	}

	public static bool HasAchievementNotCollected()
	{
		return false;
	}
}
