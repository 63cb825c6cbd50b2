using UnityEngine;
using Xunit;

public class MenuTests
{
	static UIStateManager Ui()
	{
		return Singleton<UIStateManager>.Instance;
	}

	// Each main-menu button reaches its screen with the top bar's layout and title; the bar's back
	// returns to the menu, whose back key opens the exit dialog.
	[Theory]
	[InlineData("btModeCareer", "UIModeCareerState", "STAGE")]
	[InlineData("btShop", "UICarShopState", "STORE")]
	[InlineData("btUpgrade", "UICarUpgradeState", "UPGRADE")]
	[InlineData("btPaint", "UIViewCarState", "STORE")]
	public void MenuButtonsReachTheirStatesAndBack(string button, string state, string title)
	{
		TestGame.Start();
		Assert.Equal(UIMainMenuState.StateName, TestGame.State());
		Assert.True(TestGame.Shown("TopBar/namePlayer") && !TestGame.Shown("TopBar/nameState") && !TestGame.Shown("TopBar/btBack"));
		TestGame.Click(button);
		Assert.Equal(state, TestGame.State());
		Assert.Equal(title, TestGame.Text("TopBar/nameState/text"));
		Assert.True(!TestGame.Shown("TopBar/namePlayer") && TestGame.Shown("TopBar/btBack"));
		TestGame.Click("btBack");
		Assert.Equal(UIMainMenuState.StateName, TestGame.State());
		Assert.True(TestGame.Shown("TopBar/namePlayer") && !TestGame.Shown("TopBar/btBack"));
		Assert.False(TestGame.Shown("DialogExit"));
		TestGame.Back();
		Assert.True(TestGame.Shown("DialogExit"));
	}

	// BackState returns to the screen before and keeps the history; a coroutine state's successor
	// enters after its out-animation, a normal state's at once; RunFunction reaches the scene.
	[Fact]
	public void BackStateKeepsHistory()
	{
		TestGame.Start();
		TestGame.Click("btShop");
		TestGame.Click("btUpgrade");
		TestGame.Back();
		Assert.Equal(UICarShopState.StateName, TestGame.State());
		TestGame.Click("btNext");
		Assert.Equal(1, SceneMainMenu.carIndex);
		Assert.True(Host.Click("Container/UICarShop"));
		Host.Run(0.2f);
		Assert.Equal(UICarShopState.StateName, TestGame.State());
		Host.Run(0.1f);
		Assert.Equal(UIViewCarState.StateName, TestGame.State());
		Assert.False(TestGame.Shown("TopBar"));
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.Equal(UICarShopState.StateName, TestGame.State());
		TestGame.Back();
		Assert.Equal(UIMainMenuState.StateName, TestGame.State());
	}

	// A dialog over another gets the higher depth; back dismisses a cancellable one only, and the
	// daily bonus (shown once a run while unclaimed) keeps the state's back key from acting.
	[Fact]
	public void DialogDepthAndBackOnDailyBonus()
	{
		TestGame.Start(0, true);
		Assert.True(TestGame.Shown("DialogDailyBonus"));
		TestGame.Click("ui_TopMenu_Setting");
		Assert.Equal(80f, Host.Find("TopBar").transform.localPosition.y, 1);
		Assert.True(Host.Find("DialogSetting").GetComponent<UIPanel>().depth > Host.Find("DialogDailyBonus").GetComponent<UIPanel>().depth);
		TestGame.Back();
		Assert.False(TestGame.Shown("DialogSetting"));
		TestGame.Back();
		Assert.True(TestGame.Shown("DialogDailyBonus"));
		Assert.False(TestGame.Shown("DialogExit"));
		TestGame.Click("btBonusClose");
		Assert.False(TestGame.Shown("DialogDailyBonus"));
		Assert.Equal(0f, Host.Find("TopBar").transform.localPosition.y, 1);
		// Once a run: unclaimed, it stays shut when the menu is entered again.
		TestGame.Click("btModeCareer");
		TestGame.Click("btBack");
		Assert.False(TestGame.Shown("DialogDailyBonus"));
	}

	// Dismissed dialogs vanish after 0.19 s; the demo dialog closes on its button, the exit dialog
	// on the back key (and reopens on it), and its exit button quits.
	[Fact]
	public void DialogsDismissAfterTheirAnimation()
	{
		TestGame.Start();
		Ui().ShowDialog(DialogDemo.DialogName);
		Assert.True(Host.Click("btDemoClose"));
		Host.Run(0.15f);
		Assert.True(TestGame.Shown("DialogDemo"));
		Host.Run(0.1f);
		Assert.False(TestGame.Shown("DialogDemo"));
		TestGame.Back();
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.1f);
		// Shown again while it closes: it opens afresh and stays.
		TestGame.Back();
		Assert.True(TestGame.Shown("DialogExit"));
		TestGame.Back();
		Assert.False(TestGame.Shown("DialogExit"));
		Assert.Equal(UIMainMenuState.StateName, TestGame.State());
		TestGame.Back();
		TestGame.Click("btExit");
		Assert.True(Host.HasQuit);
	}

	// Each settings toggle changes its stored preference and the button's sprite.
	[Fact]
	public void SettingsTogglesStoreAndRedraw()
	{
		TestGame.Start();
		TestGame.Click("ui_TopMenu_Setting");
		GamePreferences p = GamePreferences.Instance;
		TestGame.Click("btSettingMusic");
		TestGame.Click("btSettingSound");
		TestGame.Click("btSettingNotification");
		TestGame.Click("btSettingDirection");
		Assert.False(p.IsMusicOn || MusicManager.isMusicOn || p.IsSoundOn || Platform.IsNotificationOn() || p.IsDirectionArrowShow);
		foreach (string b in new[] { "btSettingMusic", "btSettingSound", "btSettingNotification", "btSettingDirection" })
		{
			Assert.Equal("BT_off", Host.Find(b).GetComponent<UIButton>().normalSprite);
		}
		TestGame.Click("btSettingMusic");
		Assert.True(p.IsMusicOn && MusicManager.isMusicOn);
		Assert.Equal("BT_on", Host.Find("btSettingMusic").GetComponent<UIButton>().normalSprite);
		Assert.True(TestGame.Shown("btSettingControl0/Sprite") && !TestGame.Shown("btSettingControl1/Sprite"));
		TestGame.Click("btSettingControl1");
		Assert.Equal(1, p.ControlType);
		Assert.True(!TestGame.Shown("btSettingControl0/Sprite") && TestGame.Shown("btSettingControl1/Sprite"));
		TestGame.Click("btSettingControl0");
		Assert.Equal(0, p.ControlType);
		Assert.True(TestGame.Shown("btSettingControl0/Sprite"));
		TestGame.Click("btSettingClose");
		Assert.False(TestGame.Shown("DialogSetting"));
	}

	// The top bar's coin and gold buttons open the shop on that currency, the other one switches it
	// in place; the balances follow SaveMoney.
	[Fact]
	public void TopBarOpensShopOnCurrency()
	{
		TestGame.Start();
		Assert.Equal("" + Var.START_COIN, TestGame.Text("ui_TopMenu_Coin/textCoin"));
		TestGame.Click("ui_TopMenu_Gold");
		Assert.Equal(UIShopState.StateName, TestGame.State());
		Assert.Equal("STORE", TestGame.Text("TopBar/nameState/text"));
		Assert.Equal("" + Platform.coinCount[6], TestGame.Text("btShopGold0/count"));
		TestGame.Click("ui_TopMenu_Coin");
		Assert.Equal(UIShopState.StateName, TestGame.State());
		Assert.Equal("" + Platform.coinCount[0], TestGame.Text("btShopCoin0/count"));
		GamePreferences.Instance.SaveMoney(MONEY_TYPE.TYPE_COIN, 500);
		Host.Run(0.6f);
		Assert.Equal("" + (Var.START_COIN + 500), TestGame.Text("ui_TopMenu_Coin/textCoin"));
		TestGame.Click("btBack");
		TestGame.Click("ui_TopMenu_Achievement");
		Assert.Equal(UIAchievementState.StateName, TestGame.State());
	}

	// In a race the bar hides while loading and running, shows GAME PAUSE (back key, through
	// RunFunction) with the coin shop over it and GAME OVER with the menu button, which leaves for the garage; level key 2
	// asks for a rating.
	[Fact]
	public void TopBarInRace()
	{
		TestGame.Start();
		ItemManager.Instance.StartLevel(0, 1);
		Application.LoadLevel(GameHelper.SCENE_LOADING);
		Host.Run(1f);
		Assert.Equal(UIGameLoading.StateName, TestGame.State());
		Assert.False(TestGame.Shown("TopBar"));
		TestGame.Click("btTapToStart");
		TestGame.Back();
		Assert.Equal(UIGamePause.StateName, TestGame.State());
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("GAME PAUSE", TestGame.Text("TopBar/nameState/text"));
		TestGame.Click("ui_TopMenu_Coin");
		Assert.Equal(UIShopState.StateName, TestGame.State());
		TestGame.Back();
		Assert.Equal(UIGamePause.StateName, TestGame.State());
		Ui().GoNext(UIGameOver.StateName, new object[0]);
		Host.Run(0.5f);
		Assert.Equal("GAME OVER", TestGame.Text("TopBar/nameState/text"));
		Assert.True(TestGame.Shown("TopBar/btTopbarMenu") && !TestGame.Shown("TopBar/btBack") && !TestGame.Shown("TopBar/namePlayer"));
		Assert.True(TestGame.Shown("DialogRate"));
		TestGame.Click("btRate");
		Assert.True(GamePreferences.Instance.IsRated && !TestGame.Shown("DialogRate"));
		TestGame.Click("btTopbarMenu");
		Host.Run(1f);
		Assert.Equal(GameHelper.SCENE_GARAGE, Application.loadedLevelName);
		Assert.Equal(UIMainMenuState.StateName, TestGame.State());
		Assert.Equal(1f, Time.timeScale);
	}

	// More games hides its notice, in a new garage too; the special offer opens the promote dialog
	// while it runs, else the car shop; the free video gives gold; the menu shows the equipped car.
	[Fact]
	public void MenuMoreGamesOfferAndVideo()
	{
		TestGame.Start();
		TestGame.Click("btMoreGame");
		Assert.True(GamePreferences.Instance.IsMoreGameClicked);
		Assert.False(TestGame.Shown("btMoreGame/notice"));
		Assert.Equal("UI_SpecialOffer1", Host.Find("btSpecialOffer").GetComponent<UISprite>().spriteName);
		TestGame.Click("btSpecialOffer");
		Assert.True(TestGame.Shown("DialogPromote"));
		Assert.Matches("^(24:00|23:59):[0-5][0-9]$", TestGame.Text("textCountingDown"));
		TestGame.Click("btPromoteCancel");
		Assert.False(TestGame.Shown("DialogPromote"));
		int gold = GamePreferences.Instance.GetMoney(MONEY_TYPE.TYPE_GOLD);
		TestGame.Click("btFreeGold");
		Assert.Equal(gold + Var.VIDEO_GOLD, GamePreferences.Instance.GetMoney(MONEY_TYPE.TYPE_GOLD));
		GamePreferences.Instance.EndSpecialOffer();
		TestGame.Click("btSpecialOffer");
		Assert.Equal(UICarShopState.StateName, TestGame.State());
		TestGame.Click("btNext");
		TestGame.Back();
		Assert.Equal(0, SceneMainMenu.carIndex);
		Assert.Equal(DataLoader.cars[0].carName, TestGame.Text("textCarName"));
		Application.LoadLevel(GameHelper.SCENE_GARAGE);
		Host.Run(1f);
		Assert.False(TestGame.Shown("btMoreGame/notice"));
	}
}
