/*
 * Drives the garage screens end to end. Each test begins with TestGame.Start, seeds the
 * PlayerPrefs keys the game reads (part levels, upgrade start times, career progress) and moves
 * through screens with clicks and back presses. It then checks labels and sprites against car data
 * from DataLoader and balances from GamePreferences. Money is changed with SaveMoney, which takes
 * a signed amount, so passing minus the balance empties it.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The garage screens: car shop, upgrade, career and the top bar's balances.
/// </summary>
public class GarageTests
{
	/// <summary>
	/// Reads the stored balance rather than the top bar label, so checks do not depend on the bar's
	/// counting animation.
	/// </summary>
	static int Coin()
	{
		return GamePreferences.Instance.GetMoney(MONEY_TYPE.TYPE_COIN);
	}

	static int Gold()
	{
		return GamePreferences.Instance.GetMoney(MONEY_TYPE.TYPE_GOLD);
	}

	/// <summary>
	/// The stat checks compare the width of a bar's filled sprite with the width of its full
	/// sprite.
	/// </summary>
	static int Width(string path)
	{
		return Host.Find(path).GetComponent<UISprite>().width;
	}

	static string Sprite(string path)
	{
		return Host.Find(path).GetComponent<UISprite>().spriteName;
	}

	// Each car's name, rank, price and stat bars, unupgraded and with every part at level 5.
	[Theory]
	[InlineData(0)]
	[InlineData(5)]
	public void GarageShowsEveryCar(int partLevel)
	{
		TestGame.Start();
		// Seeds all four parts of every car under keys "CarPart{car}_{part}" before the shop
		// opens. For example, car 2 part 3 becomes "CarPart2_3".
		for (int car = 0; car < Var.MAX_CAR_COUNT; car++)
		{
			for (int part = 0; part < 4; part++)
			{
				PlayerPrefs.SetInt("CarPart" + car + "_" + part, partLevel);
			}
		}
		TestGame.Click("btShop");
		Assert.Equal(UICarShopState.StateName, TestGame.State());
		for (int car = 0; car < Var.MAX_CAR_COUNT; car++)
		{
			DataCar data = DataLoader.cars[car];
			Assert.Equal(data.carName, TestGame.Text("UICarShop/Container/carName"));
			Assert.Equal(data.carLevel, TestGame.Text("UICarShop/Container/carRank"));
			// The counter is one-based: car 0 reads "1/" followed by MAX_CAR_COUNT.
			Assert.Equal(car + 1 + "/" + Var.MAX_CAR_COUNT, TestGame.Text("UICarShop/Container/carTotal"));
			// Car 0 is owned at start, so only the other pages offer a buy button with a price. A
			// buyType of 1 means the coin icon; any other value means the gold icon.
			Assert.Equal(car > 0, TestGame.Shown("UICarShop/Container/btBuy"));
			if (car > 0)
			{
				Assert.Equal("" + data.buyPrice, TestGame.Text("price/carPrice"));
				Assert.Equal(data.buyType == 1 ? "ICON_Coin" : "ICON_Gold", Sprite("price/priceType"));
			}
			// The four characters pick the stat widgets stata to statd.
			foreach (char k in "abcd")
			{
				int now = Width("UICarShop/Container/stat" + k + "/bar2");
				int max = Width("UICarShop/Container/stat" + k + "/bar0");
				// The filled width lies between 1 and the full width, and the full width is at
				// most 210. At part level 5 every bar is full.
				Assert.InRange(now, 1, max);
				Assert.InRange(max, 1, 210);
				if (partLevel == 5)
				{
					Assert.Equal(max, now);
				}
			}
			// Paging past the last car wraps back to car 0, which the check after the loop relies
			// on.
			TestGame.Click("btNext");
		}
		Assert.Equal(DataLoader.cars[0].carName, TestGame.Text("UICarShop/Container/carName"));
	}

	// Too little money opens the shop on the car's currency and charges nothing; enough
	// charges it, owns and equips the car; EQUIP turns to RACING, and RACING goes racing.
	[Fact]
	public void BuyAndEquipCar()
	{
		TestGame.Start();
		TestGame.Click("btShop");
		TestGame.Click("btNext");
		// Car 1 costs more coin than the start balance, so buying it opens the coin shop and
		// charges nothing.
		TestGame.Click("btBuy");
		Assert.Equal(UIShopState.StateName, TestGame.State());
		Assert.Equal(MONEY_TYPE.TYPE_COIN, UIShopState.SHOP_TYPE);
		Assert.Equal(Var.START_COIN, Coin());
		TestGame.Back();
		TestGame.Click("btNext");
		TestGame.Click("btBuy");
		// Car 2 is priced in gold, also beyond the start gold, and has no car data until it is
		// bought.
		Assert.Equal(MONEY_TYPE.TYPE_GOLD, UIShopState.SHOP_TYPE);
		Assert.Equal(Var.START_GOLD, Gold());
		Assert.Null(GamePreferences.Instance.GetUserCarData(2));
		TestGame.Back();
		TestGame.Click("btPre");
		// Adds 3500 coin. Since 500 is left after the purchase, car 1 costs START_COIN + 3000.
		GamePreferences.Instance.SaveMoney(MONEY_TYPE.TYPE_COIN, 3500);
		TestGame.Click("btBuy");
		Assert.Equal(UICarShopState.StateName, TestGame.State());
		Assert.Equal(500, Coin());
		Assert.True(GamePreferences.Instance.GetUserCarData(1).owned);
		// Buying also equips the car, so the button reads RACING and the top bar shows 500 without
		// waiting.
		Assert.Equal(1, ItemManager.Instance.GetUser().GetCarIndex());
		Assert.False(TestGame.Shown("UICarShop/Container/btBuy"));
		Assert.Equal("RACING", TestGame.Text("btEquip/Label"));
		Assert.Equal("500", TestGame.Text("ui_TopMenu_Coin/textCoin"));
		// Car 0 is owned but no longer equipped, so the button reads EQUIP. The first click equips
		// it and the second opens career.
		TestGame.Click("btPre");
		Assert.Equal("EQUIP", TestGame.Text("btEquip/Label"));
		TestGame.Click("btEquip");
		Assert.Equal("RACING", TestGame.Text("btEquip/Label"));
		Assert.Equal(0, GamePreferences.Instance.UserCarIndex);
		TestGame.Click("btEquip");
		Assert.Equal(UIModeCareerState.StateName, TestGame.State());
	}

	// Start (charged), countdown with a falling speed-up price, speed-up with gold, the gold
	// shop when gold is short, expiry while the screen is closed, LEVEL MAX at 5 (on screen too).
	[Fact]
	public void UpgradeParts()
	{
		TestGame.Start();
		// Upgrade start times are stored as strings of this clock, so moving a start back makes an
		// upgrade look further along.
		long now = Utils.GetTimeNow();
		PlayerPrefs.SetInt("CarPart0_0", 2);
		PlayerPrefs.SetInt("CarPart0_3", 4);
		// The part 3 upgrade began 100000 earlier, so opening the screen completes it, and level 5
		// shows LEVEL MAX with no button.
		PlayerPrefs.SetString("CarUpgrade0_3", "" + (now - 100000));
		TestGame.Click("btUpgrade");
		Assert.Equal(UICarUpgradeState.StateName, TestGame.State());
		Assert.Equal("LEVEL MAX", TestGame.Text("part3/level"));
		Assert.False(TestGame.Shown("part3/buttonSpeedup"));
		TestGame.Click("part0");
		Assert.Equal("UPGRADE  [ffffff]1200[-]", TestGame.Text("part0/buttonSpeedup/Label"));
		// Starts the engine upgrade for 1200 coin. While it runs, the gold speed-up price falls: 3
		// at the start, and 2 once the start is moved 400 back.
		TestGame.Click("part0/buttonSpeedup");
		Assert.Equal(Var.START_COIN - 1200, Coin());
		Assert.Equal("SPEEDUP   [ffffff]3[-]", TestGame.Text("part0/buttonSpeedup/Label"));
		Assert.StartsWith("00:1", TestGame.Text("part0/time"));
		PlayerPrefs.SetString("CarUpgrade0_0", "" + (now - 400));
		Host.Step();
		Assert.Equal("SPEEDUP   [ffffff]2[-]", TestGame.Text("part0/buttonSpeedup/Label"));
		TestGame.Click("part0/buttonSpeedup");
		Assert.Equal(Var.START_GOLD - 2, Gold());
		Assert.Equal(3, GamePreferences.Instance.GetUserCarData(0).GetEngineLevel());
		// The label is one above the stored level: stored 3 reads LEVEL 4.
		Assert.Equal("LEVEL 4", TestGame.Text("part0/level"));
		TestGame.Click("part1");
		TestGame.Click("part1/buttonSpeedup");
		// The total spent is 1600 after the engine's 1200, so part 1 cost 400.
		Assert.Equal(Var.START_COIN - 1600, Coin());
		GamePreferences.Instance.SaveMoney(MONEY_TYPE.TYPE_GOLD, -Gold());
		TestGame.Click("part1/buttonSpeedup");
		Assert.Equal(UIShopState.StateName, TestGame.State());
		Assert.Equal(MONEY_TYPE.TYPE_GOLD, UIShopState.SHOP_TYPE);
		// This upgrade expires while the gold shop covers the screen. Returning completes it,
		// shows stored level 1 as LEVEL 2 and clears the upgrade time to 0.
		PlayerPrefs.SetString("CarUpgrade0_1", "" + (now - 301));
		TestGame.Back();
		Assert.Equal(UICarUpgradeState.StateName, TestGame.State());
		Assert.Equal(1, GamePreferences.Instance.GetUserCarData(0).GetSuspensionLevel());
		Assert.Equal("LEVEL 2", TestGame.Text("part1/level"));
		Assert.Equal(0, GamePreferences.Instance.GetUserCarData(0).GetUpgradeTime(1));
		PlayerPrefs.SetInt("CarPart0_2", 4);
		// The last upgrade is still running 1400 after its start and finished 1600 after, so its
		// length lies between the two.
		PlayerPrefs.SetString("CarUpgrade0_2", "" + (now - 1400));
		TestGame.Click("part2");
		Assert.True(TestGame.Shown("part2/buttonSpeedup"));
		PlayerPrefs.SetString("CarUpgrade0_2", "" + (now - 1600));
		Host.Step();
		Assert.Equal("LEVEL MAX", TestGame.Text("part2/level"));
		Assert.False(TestGame.Shown("part2/buttonSpeedup"));
	}

	static ShaderParametersNew Paint()
	{
		// Reads the paint of the car model at SceneMainMenu.carIndex, the car on show.
		return Host.Find("SceneMainMenu").GetComponent<SceneMainMenu>().carModels[SceneMainMenu.carIndex].GetComponent<ShaderReaderNew>().GetParameters();
	}

	// The palette paints the garage car, and the paint stays with it through a race; a touch on the
	// car opens it alone, and showColorPalette brings up the palette.
	[Fact]
	public void PaintStaysWithTheCar()
	{
		TestGame.Start();
		Color two = ShaderDataNewManager.Instance.GetShaderParameter(2).mainColor;
		// The palette colour must differ from the starting paint, or the later equality checks
		// would prove nothing.
		Assert.NotEqual(two, Paint().mainColor);
		TestGame.Click("btPaint");
		TestGame.Click("btColor2");
		TestGame.Back();
		Assert.Equal(UIMainMenuState.StateName, TestGame.State());
		Assert.Equal(two, Paint().mainColor);
		// A trip into a race and out through pause and quit must leave the garage car painted.
		TestGame.Click("btModeCareer");
		TestGame.Click("ui_mission_0");
		TestGame.Click("btTapToStart");
		TestGame.Back();
		TestGame.Click("btPauseQuit");
		Host.Run(1f);
		TestGame.Back();
		Assert.Equal(two, Paint().mainColor);
		TestGame.Click("btShop");
		TestGame.Click("Container/UICarShop");
		Assert.Equal(UIViewCarState.StateName, TestGame.State());
		Assert.False(TestGame.Shown("TopBar") || TestGame.Shown("btColor1"));
		TestGame.Click("showColorPalette");
		Assert.True(TestGame.Shown("btColor1"));
	}

	// Levels by saved progress, a locked season's price (2 gold a missing star), buying it
	// (or the gold shop when short), a playable level starts the race.
	[Fact]
	public void CareerSeasonsAndLevels()
	{
		TestGame.Start();
		// Level1 keys drive the first card, ui_mission_0. Rank 2 reads "2nd", and the two tasks
		// done give 2 stars, leaving star3 unlit.
		PlayerPrefs.SetInt("Level1Finished", 1);
		PlayerPrefs.SetInt("Level1Rank", 2);
		PlayerPrefs.SetInt("Level1Task0", 1);
		PlayerPrefs.SetInt("Level1Task2", 1);
		TestGame.Click("btModeCareer");
		Assert.Equal("2", TestGame.Text("ui_careertitle_bg/starGot"));
		Assert.Equal("2nd", TestGame.Text("ui_mission_0/title/Label"));
		Assert.Equal("ICON_Star", Sprite("ui_mission_0/stars/star2"));
		Assert.Equal("ICON_Nostar", Sprite("ui_mission_0/stars/star3"));
		Assert.Equal("NEW", TestGame.Text("ui_mission_1/title/Label"));
		Assert.Equal("LOCKED", TestGame.Text("ui_mission_2/title/Label"));
		// Host.Click returns false here because the locked card refuses the click.
		Assert.False(Host.Click("ui_mission_2"));
		TestGame.Click("btSeasonNext");
		// A price of x8 at 2 gold per missing star means 4 stars short.
		Assert.Equal("x8", TestGame.Text("buttonBuy/textCoin"));
		Assert.False(TestGame.Shown("ui_mission_0"));
		// Leaves 5 gold, short of 8, so buying opens the gold shop.
		GamePreferences.Instance.SaveMoney(MONEY_TYPE.TYPE_GOLD, -25);
		TestGame.Click("buttonBuy");
		Assert.Equal(UIShopState.StateName, TestGame.State());
		Assert.Equal(5, Gold());
		TestGame.Back();
		// Adding 3 gives exactly 8, so the purchase leaves 0.
		GamePreferences.Instance.SaveMoney(MONEY_TYPE.TYPE_GOLD, 3);
		Var.DOWNLOAD_FromServer = false;
		try
		{
			TestGame.Click("buttonBuy");
		}
		finally
		{
			// Restores the static even if the click throws, so later tests see the usual setting.
			Var.DOWNLOAD_FromServer = true;
		}
		Assert.Equal(0, Gold());
		Assert.True(GamePreferences.Instance.GetSeasonUnlocked(1));
		Assert.False(TestGame.Shown("buttonBuy"));
		Assert.Equal("NEW", TestGame.Text("ui_mission_0/title/Label"));
		TestGame.Click("btSeasonPre");
		// Card 1 of season 0 is level index 1, whose scene name counts from one; the click loads
		// it at once.
		TestGame.Click("ui_mission_1");
		Assert.Equal(0, ItemManager.seasonIndex);
		Assert.Equal(1, ItemManager.levelIndex);
		Assert.Equal("Scene1_2", ItemManager.Instance.dataLevel.sceneName);
		Assert.Equal("Scene1_2", Application.loadedLevelName);
	}

	// The top bar counts to each new balance, and a reloaded garage's bar still follows.
	[Fact]
	public void TopBarFollowsSaveMoney()
	{
		TestGame.Start();
		Assert.Equal("" + Var.START_COIN, TestGame.Text("ui_TopMenu_Coin/textCoin"));
		GamePreferences.Instance.SaveMoney(MONEY_TYPE.TYPE_COIN, 300);
		Host.Run(0.2f);
		// The label counts up: 0.2 s after adding 300 it lies strictly between the old and new
		// balances, and it reaches the new one by 0.6 s.
		Assert.InRange(int.Parse(TestGame.Text("ui_TopMenu_Coin/textCoin")), Var.START_COIN + 1, Var.START_COIN + 299);
		Host.Run(0.4f);
		Assert.Equal("" + (Var.START_COIN + 300), TestGame.Text("ui_TopMenu_Coin/textCoin"));
		// A reloaded garage builds a new top bar that still starts from the stored balance and
		// follows later changes.
		Application.LoadLevel(GameHelper.SCENE_GARAGE);
		Host.Run(0.5f);
		GamePreferences.Instance.SaveMoney(MONEY_TYPE.TYPE_GOLD, -7);
		Host.Run(0.6f);
		Assert.Equal("" + (Var.START_GOLD - 7), TestGame.Text("ui_TopMenu_Gold/textGold"));
		Assert.Equal("" + (Var.START_COIN + 300), TestGame.Text("ui_TopMenu_Coin/textCoin"));
	}
}
