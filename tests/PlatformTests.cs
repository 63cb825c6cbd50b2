/*
 * Covers the daily bonus, paid shop packs, rewarded videos, and the rate, exit and promote
 * dialogs. Purchases succeed only once Adunion4Unity.Instance.answerPaid is set; before that, paid
 * items credit nothing. Late answers sent with Host.SendMessageLater check that a payment or video
 * callback acts only once. Balances are read by money type from GamePreferences.
 */
using UnityEngine;
using Xunit;

// Platform's bonus, packs, videos and dialogs through the SDK stand-in.
public class PlatformTests
{
	static int Money(int type)
	{
		// MONEY_TYPE values are passed here as plain ints.
		return GamePreferences.Instance.GetMoney(type);
	}

	[Fact]
	public void DailyBonusClaimsTodayOnceThenNextDay()
	{
		TestGame.Start(0, true);
		Assert.True(TestGame.Shown("DialogDailyBonus/day1/button"));
		Assert.False(TestGame.Shown("DialogDailyBonus/day2/button"));
		Assert.Equal("BG_day1now", Host.Find("day1/bg").GetComponent<UISprite>().spriteName);
		int coin = Money(MONEY_TYPE.TYPE_COIN);
		TestGame.Click("day1/button");
		// Day 1 pays 200 coin and then refuses a second click. GetBonusCount returns -1 once
		// today's bonus is taken.
		Assert.Equal(coin + 200, Money(MONEY_TYPE.TYPE_COIN));
		Assert.False(Host.Click("day1/button"));
		Assert.Equal(-1, Platform.GetBonusCount());
		TestGame.Click("btBonusClose");
		Assert.False(TestGame.Shown("DialogDailyBonus"));
		// Tomorrow, in a new run: day 2 is offered and pays its own reward.
		PlayerPrefs.SetString("BonusDate", "20000101");
		// A past BonusDate together with clearing isShowingDailyBonus lets the dialog show again
		// on return to the menu.
		GameHelper.isShowingDailyBonus = false;
		TestGame.Click("btModeCareer");
		TestGame.Back();
		Assert.Equal("BG_day1get", Host.Find("day1/bg").GetComponent<UISprite>().spriteName);
		Assert.False(TestGame.Shown("DialogDailyBonus/day1/button"));
		TestGame.Click("day2/button");
		// Day 1 is marked taken, and day 2 pays 300, bringing the total to 500 over the start.
		Assert.Equal(coin + 500, Money(MONEY_TYPE.TYPE_COIN));
		Assert.Equal(1, Platform.GetBonusAlreadyGot());
	}

	[Fact]
	public void ShopPacksCreditOnlyWhenPaidAndOnce()
	{
		TestGame.Start();
		TestGame.Click("ui_TopMenu_Coin");
		Assert.Equal(UIShopState.StateName, TestGame.State());
		int coin = Money(MONEY_TYPE.TYPE_COIN);
		int gold = Money(MONEY_TYPE.TYPE_GOLD);
		TestGame.Click("btShopCoin0");
		// answerPaid is still false, so the pack credits nothing.
		Assert.Equal(coin, Money(MONEY_TYPE.TYPE_COIN));
		Adunion4Unity.Instance.answerPaid = true;
		TestGame.Click("btShopCoin5");
		Assert.Equal(coin + 100000, Money(MONEY_TYPE.TYPE_COIN));
		// A second paid answer finds no callback.
		Host.SendMessageLater("AdPayCallback", "handleResult", "1,9,coin1");
		// The late answer finds no callback, so the coin balance stays at +100000.
		Host.Step();
		Assert.Equal(coin + 100000, Money(MONEY_TYPE.TYPE_COIN));
		TestGame.Click("ui_TopMenu_Gold");
		TestGame.Click("btShopGold2");
		// Gold pack 2 adds 130 gold and leaves coins alone.
		Assert.Equal(gold + 130, Money(MONEY_TYPE.TYPE_GOLD));
		Assert.Equal(coin + 100000, Money(MONEY_TYPE.TYPE_COIN));
	}

	[Fact]
	public void UpgradeFreeVideoFinishesOneUpgradeOncePerDay()
	{
		TestGame.Start();
		TestGame.Click("btUpgrade");
		Assert.Equal(UICarUpgradeState.StateName, TestGame.State());
		// The free-video button appears only while an upgrade runs.
		Assert.False(TestGame.Shown("UICarUpgrade/Container/btFreeGold"));
		TestGame.Click("part0");
		TestGame.Click("part0/buttonSpeedup");
		UserCarData car = GamePreferences.Instance.GetUserCarData(0);
		Assert.True(car.GetUpgradeTime(0) > 0);
		TestGame.Click("UICarUpgrade/Container/btFreeGold");
		// Watching the video finishes the running upgrade at once: time 0, level 1, and the button
		// hides.
		Assert.Equal(0, car.GetUpgradeTime(0));
		Assert.Equal(1, car.GetCurrentLevel(0));
		Assert.False(TestGame.Shown("UICarUpgrade/Container/btFreeGold"));
		// Counted for today: back on the screen, a new upgrade gets no video.
		TestGame.Back();
		TestGame.Click("btUpgrade");
		TestGame.Click("part1");
		TestGame.Click("part1/buttonSpeedup");
		Assert.True(car.GetUpgradeTime(1) > 0);
		Assert.False(TestGame.Shown("UICarUpgrade/Container/btFreeGold"));
		// A second video answer finds no callback.
		Host.SendMessageLater("AdVedioCallBack", "handleResult", "1");
		Host.Run(0.5f);
		// The day's video is used, so the late answer leaves the new upgrade running.
		Assert.True(car.GetUpgradeTime(1) > 0);
	}

	[Fact]
	public void GameOverDoubleRewardVideoPaysOnceAndHides()
	{
		TestGame.Start();
		ItemManager.Instance.StartLevel(0, 0);
		Application.LoadLevel(ItemManager.Instance.dataLevel.sceneName);
		Host.Run(1f);
		GameScene scene = Host.Find("GameScene").GetComponent<GameScene>();
		foreach (XCarController car in scene.cars)
		{
			// Finish times of 60 plus rank keep the cars' times in rank order.
			car.timeGameTime = 60f + car.currentRank;
		}
		UIGameOver over = Host.Find("UI").transform.Find("UIGameOver").GetComponent<UIGameOver>();
		over.SetPlayerCarList(scene.cars);
		ItemManager.isGameWin = true;
		ItemManager.totalRewardCoin = 400;
		ItemManager.totalRewardGold = 2;
		Singleton<UIStateManager>.Instance.GoNext(UIGameOver.StateName, new object[0]);
		// Waits 4 s so the game-over screen is settled before the button is clicked.
		Host.Run(4f);
		int coin = Money(MONEY_TYPE.TYPE_COIN);
		int gold = Money(MONEY_TYPE.TYPE_GOLD);
		TestGame.Click("UIGameOver/btFreeGold");
		// The video pays the race reward again (400 coin and 2 gold), hides its button and counts
		// one RewardTripletOrMore video for today.
		Assert.Equal(coin + 400, Money(MONEY_TYPE.TYPE_COIN));
		Assert.Equal(gold + 2, Money(MONEY_TYPE.TYPE_GOLD));
		Assert.False(TestGame.Shown("UIGameOver/btFreeGold"));
		Assert.Equal(1, GamePreferences.Instance.GetFreeVideoTimesToday(UnityAdsFeature.RewardTripletOrMore));
	}

	[Fact]
	public void RateAndExitDialogsDoWhatTheirButtonsSay()
	{
		TestGame.Start();
		Singleton<UIStateManager>.Instance.ShowDialog(DialogRate.DialogName);
		Host.Run(0.5f);
		TestGame.Click("btRateClose");
		Assert.False(TestGame.Shown("DialogRate"));
		// Closing does not rate; only btRate sets IsRated.
		Assert.False(GamePreferences.Instance.IsRated);
		Singleton<UIStateManager>.Instance.ShowDialog(DialogRate.DialogName);
		Host.Run(0.5f);
		TestGame.Click("btRate");
		Assert.False(TestGame.Shown("DialogRate"));
		Assert.True(GamePreferences.Instance.IsRated);

		TestGame.Back();
		Assert.True(TestGame.Shown("DialogExit"));
		TestGame.Click("btExitCancel");
		Assert.False(TestGame.Shown("DialogExit"));
		// Cancel closes the exit dialog without quitting; btExit quits.
		Assert.False(Host.HasQuit);
		TestGame.Click("btMoreGame");
		Assert.True(GamePreferences.Instance.IsMoreGameClicked);
		Assert.False(TestGame.Shown("btMoreGame/notice"));
		TestGame.Back();
		TestGame.Click("btExit");
		Assert.True(Host.HasQuit);
	}

	[Fact]
	public void PromoteDialogShowsOfferBuysGiftAndDismissesWithoutOffer()
	{
		TestGame.Start();
		TestGame.Click("btSpecialOffer");
		Assert.True(TestGame.Shown("DialogPromote"));
		Assert.Equal("SpecialOffer1", Host.Find("textureSpecialOffer").GetComponent<UITexture>().mainTexture.name);
		// The countdown's first field reads 23 or 24.
		Assert.Matches("^2[34]:[0-5][0-9]:[0-5][0-9]$", TestGame.Text("textCountingDown"));
		TestGame.Click("btPromoteCancel");
		Assert.False(TestGame.Shown("DialogPromote"));
		TestGame.Click("btSpecialOffer");
		TestGame.Click("btPromoteBuy");
		// An unpaid buy grants nothing. A paid buy grants car 1, closes the dialog and ends the
		// offer at index -1.
		Assert.Null(GamePreferences.Instance.GetUserCarData(1));
		Adunion4Unity.Instance.answerPaid = true;
		TestGame.Click("btSpecialOffer");
		TestGame.Click("btPromoteBuy");
		Assert.False(TestGame.Shown("DialogPromote"));
		Assert.NotNull(GamePreferences.Instance.GetUserCarData(1));
		Assert.Equal(-1, GamePreferences.Instance.GetSpecialOfferIndex());
		Singleton<UIStateManager>.Instance.ShowDialog(DialogPromote.DialogName);
		Host.Run(0.5f);
		// With no offer left, the promote dialog hides itself when shown.
		Assert.False(TestGame.Shown("DialogPromote"));
	}
}
