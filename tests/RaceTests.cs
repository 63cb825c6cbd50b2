/*
 * xUnit tests that play the game through TestGame and Host, and check scenes, UI states, labels
 * and game statics. Each test starts a new run with TestGame.Start, clicks objects by name, steps
 * frames and asserts on what is shown. Race takes a run from the loading scene to a running race.
 * Finish fills in a race result and enters the results state, which the game-over tests then let
 * animate. NewShaderData drops the paint-data singleton so the next access reloads it, and the
 * paint test restores the file path and resource root before dropping it again, so later tests
 * read the original data.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Host.Find returns null when nothing has the name, so a missing object fails the test on the
	/// GetComponent call.
	/// </summary>
	static T Get<T>(string name) where T : Component
	{
		return Host.Find(name).GetComponent<T>();
	}

	// A new run racing the level: the loading scene, the race scene, a tap to start.
	static GameScene Race(int season, int level)
	{
		TestGame.Start();
		// The level is chosen before the loading scene is entered. Its scene is "Scene" + (season
		// + 1) + "_" + (level + 1), so Race(1, 2) races Scene2_3.
		ItemManager.Instance.StartLevel(season, level);
		Application.LoadLevel(GameHelper.SCENE_LOADING);
		// Half a second lets the loading state bring up btTapToStart.
		Host.Run(0.5f);
		TestGame.Click("btTapToStart");
		return Get<GameScene>("GameScene");
	}

	[Fact]
	public void StartTurnsTypedCommandsIntoTouches()
	{
		TestGame.Start();
		TextReader input = Console.In;
		TextWriter output = Console.Out;
		StringWriter printed = new StringWriter();
		// "wait soon" has no number and prints the usage message. The first "click nothing" prints
		// the not-found message, which splits the output into before and after. "show" prints the
		// object tree with label texts. Input stops at "quit".
		Console.SetIn(new StringReader("wait soon\nclick nothing\nclick btModeCareer\nshow\nquit\nclick nothing\n"));
		Console.SetOut(printed);
		try
		{
			Program.Main();
		}
		finally
		{
			Console.SetIn(input);
			Console.SetOut(output);
		}
		// Exactly two parts means the message was printed once, so the second "click nothing"
		// after quit never ran.
		string[] shown = printed.ToString().Split("nothing enabled to click is named so");
		// The click after quit is never read.
		Assert.Equal(2, shown.Length);
		Assert.Contains("wait takes a number of seconds", shown[0]);
		Assert.Contains("btModeCareer", shown[0]);
		// Before the career click, the season title is not in the output yet.
		Assert.DoesNotContain("SEASON 1", shown[0]);
		Assert.Contains("nameState/text \"STAGE\"", shown[1]);
		Assert.Contains("ui_careertitle_bg/name \"SEASON 1 : CITY\"", shown[1]);
	}

	[Fact]
	public void LevelLoadsThroughLoadingAndRunsOnTap()
	{
		TestGame.Start(1);
		Assert.True(Host.Click("ui_mission_0"));
		// Each Step is one frame: the loading scene comes first, and the level scene follows on
		// the next frame.
		Host.Step();
		Assert.Equal(GameHelper.SCENE_LOADING, Application.loadedLevelName);
		Host.Step();
		Assert.Equal("Scene1_1", Application.loadedLevelName);
		Host.Run(0.5f);
		Assert.Equal(UIGameLoading.StateName, TestGame.State());
		TestGame.Click("btTapToStart");
		Assert.Equal(UIGameRunning.StateName, TestGame.State());
		Assert.False(TestGame.Shown("btTapToStart"));
	}

	[Fact]
	public void BackPausesAndPauseButtonsWork()
	{
		GameScene scene = Race(1, 2);
		TestGame.Back();
		Assert.Equal(UIGamePause.StateName, TestGame.State());
		Assert.Equal(0f, Time.timeScale);
		// The pause panel lists the level's tasks; task 0 of season 1, level 2 is a top-3 finish,
		// and its star stays hidden until the task is done.
		Assert.Equal("Finish in top 3", TestGame.Text("UIGamePause/Container/task0"));
		Assert.False(TestGame.Shown("task0/star"));
		TestGame.Click("btMusic");
		Assert.False(GamePreferences.Instance.IsMusicOn);
		Assert.False(MusicManager.isMusicOn);
		Assert.Equal("BT_off", Get<UIButton>("btMusic").normalSprite);
		TestGame.Click("btMusic");
		Assert.True(MusicManager.isMusicOn);
		// Sound off leaves the music alone.
		TestGame.Click("btSound");
		Assert.False(GamePreferences.Instance.IsSoundOn);
		Assert.True(MusicManager.isMusicOn);
		TestGame.Click("btDirection");
		Assert.Equal("BT_off", Get<UIButton>("btDirection").normalSprite);
		TestGame.Click("btControl1");
		Assert.Equal(UIConfig.ControlType1, GamePreferences.Instance.ControlType);
		Assert.True(TestGame.Shown("btControl1/Sprite"));
		Assert.False(TestGame.Shown("btControl0/Sprite"));
		TestGame.Click("btPauseResume");
		Assert.Equal(UIGameRunning.StateName, TestGame.State());
		Assert.Equal(1f, Time.timeScale);
		// Car 0 is moved and re-ranked so the restart below can be seen to reset it to the origin
		// and rank 1.
		scene.cars[0].transform.position = new Vector3(50f, 0f, 0f);
		scene.cars[0].currentRank = 4;
		TestGame.Back();
		TestGame.Click("btPauseRestart");
		Assert.Equal(UIGameRunning.StateName, TestGame.State());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(Vector3.zero, scene.cars[0].transform.position);
		Assert.Equal(1, scene.cars[0].currentRank);
		TestGame.Back();
		TestGame.Click("btPauseQuit");
		Assert.Equal(GameHelper.SCENE_GARAGE, Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(UIModeCareerState.StateName, TestGame.State());
		// Quitting from season index 1 opens the career screen on that season, titled "SEASON 2".
		Assert.StartsWith("SEASON 2", TestGame.Text("ui_careertitle_bg/name"));
	}

	// The race ends with the player second (car i finishes rank ranks[i], 80 + rank + 0.4567 s);
	// the results screen is entered and its animations run out.
	static void Finish(GameScene scene, bool win)
	{
		// Car i gets rank ranks[i], so car 0 (the player) is second and car 2 wins. Time is
		// 80.4567 + rank: the winner's 81.4567 s shows as "01:21.456", with the fourth digit
		// dropped.
		int[] ranks = { 2, 3, 1, 4 };
		for (int i = 0; i < ranks.Length; i++)
		{
			scene.cars[i].currentRank = ranks[i];
			scene.cars[i].timeGameTime = 80.4567f + ranks[i];
		}
		// The player's rank is set on its own, apart from the cars' ranks.
		GameScene.playerRank = 2;
		ItemManager.isGameWin = win;
		ItemManager.taskCompletedNew = new bool[] { true, false, false };
		// Tasks 0 and 2 are done in the level data and task 1 is not, so only stars 0 and 2 can
		// light.
		ItemManager.Instance.dataLevel.taskList[0].isCompleted = true;
		ItemManager.Instance.dataLevel.taskList[2].isCompleted = true;
		ItemManager.totalRewardCoin = 300;
		ItemManager.totalRewardGold = 1;
		// The panel gets the car list before its state is entered, since entering the state builds
		// the rows.
		Host.Find("UI").transform.Find("UIGameOver").GetComponent<UIGameOver>().SetPlayerCarList(scene.cars);
		Singleton<UIStateManager>.Instance.GoNext(UIGameOver.StateName, new object[0]);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void GameOverListsResultsAndCountsCoins(bool win)
	{
		Finish(Race(0, 2), win);
		Host.Step();
		// On the first frame the buttons are still hidden; they show once the animations end.
		Assert.False(TestGame.Shown("btGameRetry"));
		string coins = "";
		// The coin label is recorded on each of 90 frames to capture the count-up.
		for (int i = 0; i < 90; i++)
		{
			Host.Step();
			coins += TestGame.Text("textRewardCoin") + " ";
		}
		// Rows are ordered by rank: row 0 is car 2 ("AI 2"), and row 3 is the fourth-placed car at
		// 84.4567 s, shown as "01:24.456".
		Assert.Equal("AI 2", TestGame.Text("player0/name"));
		Assert.Equal("01:21.456", TestGame.Text("player0/time"));
		Assert.Equal("YOU", TestGame.Text("player1/name"));
		Assert.Equal("2", TestGame.Text("player1/no"));
		Assert.Equal("BG_BlueGradient", Get<UISprite>("player1/bg").spriteName);
		Assert.Equal("01:24.456", TestGame.Text("player3/time"));
		Assert.False(TestGame.Shown("player4"));
		Assert.Equal("Number2", Get<UISprite>("spriteRank").spriteName);
		Assert.Equal("Finish within 150s", TestGame.Text("UIGameOver/task2"));
		// Completed tasks get stars only on a win.
		Assert.Equal(win, TestGame.Shown("task0/star"));
		Assert.False(TestGame.Shown("task1/star"));
		Assert.Equal(win, TestGame.Shown("task2/star"));
		Assert.Equal("+1", TestGame.Text("textRewardGold"));
		Assert.True(TestGame.Shown("btGameRetry"));
		Assert.Equal(win, TestGame.Shown("btGameNext"));
		Assert.Equal(!win, TestGame.Shown("btGameMenu"));
		Assert.Equal(!win, TestGame.Shown("UIGameOver/btSpecialOffer"));
		if (win)
		{
			// The coins sit at +0, climb through +60 and +108 to +298, and then hold at +300.
			Assert.Matches("^(\\+0 )+\\+60 \\+108 .*\\+298 (\\+300 )+$", coins);
		}
	}

	/// <summary>
	/// The rows show that next from a season's last level (3) loads the next season only when all
	/// its stars are saved; otherwise it opens the career screen on that season index. A
	/// careerSeason of -1 skips the season check.
	/// </summary>
	[Theory]
	[InlineData("btGameNext", 0, 1, false, "Scene1_3", "UIGameLoading", -1)]
	[InlineData("btGameNext", 0, 3, true, "Scene2_1", "UIGameLoading", -1)]
	[InlineData("btGameNext", 0, 3, false, "SceneMainMenu", "UIModeCareerState", 1)]
	[InlineData("btGameNext", 2, 3, false, "SceneMainMenu", "UIModeCareerState", 2)]
	[InlineData("btGameRetry", 1, 2, false, "Scene2_3", "UIGameRunning", -1)]
	[InlineData("btGameMenu", 1, 2, false, "SceneMainMenu", "UIModeCareerState", 1)]
	[InlineData("btGameStore", 1, 2, false, "SceneMainMenu", "UICarShopState", -1)]
	public void GameOverButtonsGoWhereTheirCodeSays(string button, int season, int level, bool stars, string scene, string state, int careerSeason)
	{
		GameScene race = Race(season, level);
		// Stars: every task of the season done, saved as the player's progress.
		for (int i = 0; stars && i < 12; i++)
		{
			// The keys give four levels of three tasks per season. Season 0 writes Level1Task0
			// through Level4Task2, and season 2 writes Level9 through Level12.
			PlayerPrefs.SetInt("Level" + (i / 3 + season * 4 + 1) + "Task" + i % 3, 1);
		}
		// The menu button shows after a loss; the others are clicked after a win.
		Finish(race, button != "btGameMenu");
		// Three seconds let the results animations finish so the buttons are shown.
		Host.Run(3f);
		TestGame.Click(button);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(state, TestGame.State());
		if (careerSeason >= 0)
		{
			Assert.Equal(careerSeason, UIModeCareerState.seasonIndex);
		}
		// Retry stays in the same scene and resets car 0's rank and time.
		if (state == UIGameRunning.StateName)
		{
			Assert.Equal(1, race.cars[0].currentRank);
			Assert.Equal(0f, race.cars[0].timeGameTime);
		}
	}

	[Fact]
	public void DestroySelfRestartsTheRace()
	{
		GameScene scene = Race(0, 0);
		scene.cars[1].transform.position = new Vector3(9f, 9f, 9f);
		scene.cars[1].timeGameTime = 12f;
		Singleton<UIStateManager>.Instance.GoNext(UIDestroySelf.StateName, new object[0]);
		Host.Step();
		Assert.Equal(UIGameRunning.StateName, TestGame.State());
		// A restart puts car 1 on its start at x = 3, while car 0's start is the origin.
		Assert.Equal(new Vector3(3f, 0f, 0f), scene.cars[1].transform.position);
		Assert.Equal(0f, scene.cars[1].timeGameTime);
	}

	// The manager is a process-wide singleton with a private constructor: dropping it makes the
	// next Instance load the data afresh.
	static void NewShaderData()
	{
		// The static field is cleared by reflection, so the next Instance builds a new manager.
		typeof(ShaderDataNewManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void PaintLoadsReadsBackAndSaves()
	{
		TestGame.Start();
		GameObject car = Get<SceneMainMenu>("SceneMainMenu").carModels[0];
		Material material = car.GetComponent<Renderer>().material;
		ShaderDataNewManager data = ShaderDataNewManager.Instance;
		ShaderParametersNew two = data.GetShaderParameter(2);
		// At the start, car model 0 is painted with paint 1.
		Assert.Equal(data.GetShaderParameter(1).mainColor, material.GetColor("_Color"));
		ShaderReaderNew reader = car.GetComponent<ShaderReaderNew>();
		reader.SetColorIndex(2, true);
		ShaderParametersNew paint = reader.GetParameters();
		Assert.Equal(2, paint.index);
		Assert.Equal(two.mainColor, paint.mainColor);
		Assert.Equal(two.specOffset, paint.specOffset);
		Assert.Equal(two.shlightingScale, paint.shlightingScale);
		string path = ShaderDataNewManager.filePath, root = Resources.root;
		try
		{
			// Saved to this run's folder, then read back from there by a fresh manager.
			ShaderDataNewManager.filePath = Path.Combine(Application.persistentDataPath, "shaderDataNew.txt");
			// Indexes up to 4 are taken, so the first free index is 5.
			paint.index = data.GetAvailableColorIndex();
			Assert.Equal(5, paint.index);
			paint.mainColor = new Color(0.25f, 0.5f, 0.75f, 1f);
			data.SaveParameter(paint);
			// Saving a new index uses it up, so 6 is next. Saving the same index again updates it
			// in place and adds none.
			Assert.Equal(6, data.GetAvailableColorIndex());
			paint.rimPower = 4.5f;
			data.SaveParameter(paint);
			Assert.Equal(6, data.GetAvailableColorIndex());
			// The fresh manager reads the saved file from this run's folder.
			Resources.root = Application.persistentDataPath;
			NewShaderData();
			data = ShaderDataNewManager.Instance;
			Assert.Equal(6, data.GetAvailableColorIndex());
			Assert.Equal(4.5f, data.GetShaderParameter(5).rimPower);
			// Entries that were not saved keep their loaded values.
			Assert.Equal(two.specOffset, data.GetShaderParameter(2).specOffset);
			reader.SetColorIndex(5, true);
			Assert.Equal(paint.mainColor, material.GetColor("_Color"));
		}
		finally
		{
			// The originals are restored and the singleton dropped again so later tests load the
			// shipped data.
			ShaderDataNewManager.filePath = path;
			Resources.root = root;
			NewShaderData();
		}
	}
}
