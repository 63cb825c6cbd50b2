using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, as a new run: the engine reset, the game's per-run statics
/// back to their start values, the scenes registered and booted.
/// </summary>
public static class TestGame
{
	// Without the bonus, today's daily bonus is already claimed, so its dialog stays shut.
	public static void Start(int stateMenu = 0, bool bonus = false)
	{
		Host.Reset();
		// A new run has a new GamePreferences; the last run's top bar is gone without OnDestroy.
		GamePreferences.Instance.coinAddListener = GamePreferences.Instance.goldAddListener = null;
		GamePreferences.TutorialStep = -1;
		if (!bonus)
		{
			Platform.SetBonusCount();
		}
		GameHelper.isShowingDailyBonus = false;
		GameHelper.SCENE_NEXT = GameHelper.SCENE_GARAGE;
		GameHelper.STATE_MENU = stateMenu;
		UIModeCareerState.seasonIndex = -1;
		UICarShopState.carIndexShow = 0;
		UICarUpgradeState.unityAdsClicked = false;
		SceneMainMenu.carIndex = -1;
		SceneMainMenu.IsCarReady = false;
		ItemManager.isGameWin = false;
		ItemManager.totalRewardCoin = ItemManager.totalRewardGold = 0;
		ItemManager.gameWinTimes = ItemManager.gameLoseTimes = 0;
		ItemManager.Instance.dataLevel = null;
		ItemManager.taskCompletedNew = new bool[3];
		MusicManager.isMusicOn = true;
		Scenes.Register();
		Scenes.Boot();
		Host.Run(1f);
	}

	public static void Click(string name)
	{
		Assert.True(Host.Click(name), "nothing active is named " + name);
		Host.Run(0.5f);
	}

	public static void Back()
	{
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.5f);
	}

	public static string State()
	{
		return Singleton<UIStateManager>.Instance.currentState.Key();
	}

	public static string Text(string path)
	{
		return Host.Find(path).GetComponent<UILabel>().text;
	}

	public static bool Shown(string name)
	{
		return Host.Find(name) != null;
	}
}
