/*
 * Runs the car-upgrade screen for the car at SceneMainMenu.carIndex: one row per part with its
 * level and an upgrade or speed-up button, plus stat bars that preview the next level of the
 * selected part. Selecting a part or starting an upgrade calls Click, which redraws every row and
 * bar. Update ticks running upgrade timers every frame, finishes expired ones and applies a
 * watched reward video when the static unityAdsClicked flag is raised. Clicks arrive through
 * OnButtonClick using button ids built in Awake. The hasUpgrade field tracks whether a timed
 * upgrade is running, and it controls both the upgrade prices and the free-video button.
 */
using DG.Tweening;
using UnityEngine;
using System;

public class UICarUpgradeState : UICoroutineState, OnButtonClickListener
{
	/// <summary>
	/// Full stat-bar width on this screen; the ranges match the shop screen but are scaled to 194
	/// pixels.
	/// </summary>
	private const float PROGRESS_WIDTH = 194f;
	public static new string StateName = "UICarUpgradeState";
	public UILabel carName;
	public UILabel carRank;
	public UILabel carTotal;
	public UILabel carParametera;
	public UILabel carParameterb;
	public UILabel carParameterc;
	public UILabel carParameterd;
	public UISprite carParameterProcessa0;
	public UISprite carParameterProcessa1;
	public UISprite carParameterProcessa2;
	public UISprite carParameterProcessb0;
	public UISprite carParameterProcessb1;
	public UISprite carParameterProcessb2;
	public UISprite carParameterProcessc0;
	public UISprite carParameterProcessc1;
	public UISprite carParameterProcessc2;
	public UISprite carParameterProcessd0;
	public UISprite carParameterProcessd1;
	public UISprite carParameterProcessd2;
	public Transform[] carParts;
	private UILabel[] carPartsLevel;
	private UILabel[] carPartsUpgradeTime;
	private Transform[] carPartsSpeedUp;
	private UILabel[] carPartsUpgradePrice;
	private UISprite[] carPartsUpgradePriceType;
	public UIButton buttonFreeVideo;
	/// <summary>
	/// The selected part row; -1 means no row is selected.
	/// </summary>
	private int partIndex;
	/// <summary>
	/// Scratch value that each method overwrites with the remaining time of the part it is
	/// checking: positive while running, zero when idle, negative once expired.
	/// </summary>
	private long upgradeTime;
	private bool hasUpgrade;
	/// <summary>
	/// Static flag raised from outside this class; Update consumes it to finish a running upgrade
	/// for free.
	/// </summary>
	public static bool unityAdsClicked = false;
	private bool freeVideoUsedToday = false;

	private UserCarData data;
	private DataCar carData;
	private Animation containerAnimation;
	private Animation partContainerAnimation;

	void Awake()
	{
		if (carParts == null)
			return;
		// Builds parallel arrays, one entry per part, from each part's child objects. Index i in
		// every array refers to the same part.
		carPartsLevel = new UILabel[carParts.Length];
		carPartsUpgradeTime = new UILabel[carParts.Length];
		carPartsSpeedUp = new Transform[carParts.Length];
		carPartsUpgradePrice = new UILabel[carParts.Length];
		carPartsUpgradePriceType = new UISprite[carParts.Length];
		for (int i = 0; i < carParts.Length; i++) {
			carPartsSpeedUp [i] = carParts [i].Find ("buttonSpeedup");
			carPartsLevel [i] = carParts [i].Find ("level").GetComponent<UILabel> ();
			carPartsUpgradeTime [i] = carParts [i].Find ("time").GetComponent<UILabel> ();
			carPartsUpgradePrice [i] = carPartsSpeedUp [i].Find ("Label").GetComponent<UILabel> ();
			carPartsUpgradePriceType [i] = carPartsSpeedUp [i].Find ("Sprite").GetComponent<UISprite> ();
			// Row buttons get ids 1000+i (select the part) and speed-up buttons get 2000+i (start
			// or speed up an upgrade). OnButtonClick accepts 100 ids in each range.
			GameHelper.InitButtonClickListener (carParts [i], 1000 + i, this);
			GameHelper.InitButtonClickListener (carPartsSpeedUp [i], 2000 + i, this);
		}
	}

	/// <summary>
	/// Redraws every part row for the given selection, then the four stat bars. Passing -1 selects
	/// nothing, so rows show only their level or a running timer.
	/// </summary>
	private void Click(int partIndex) {
		Debug.Log ("click hasUpgrade; "+hasUpgrade);
		this.partIndex = partIndex;
		for (int i = 0; i < carParts.Length; i++) {
			int level = data.GetCurrentLevel (i);
			// A maxed part shows LEVEL MAX with no buttons. In the tutorial, maxing part 0 jumps
			// the tutorial to step 18.
			if (level >= UserCarData.MAX_LEVEL) {
				carPartsLevel[i].text = "LEVEL MAX";
				GameHelper.SetActive(carPartsLevel[i], true);
				GameHelper.SetActive(carPartsSpeedUp[i].gameObject, false);
				GameHelper.SetActive(carPartsUpgradeTime[i], false);
				if(i==0 && GamePreferences.Instance.TutorialMenu){
					GamePreferences.TutorialStep = 18;
					Singleton<UIStateManager>.Instance.RunFunction("Tutorial", -1);
				}
				continue;
			}
			else{
				// Non-max rows show the level the next upgrade reaches: current level 2 reads
				// "LEVEL 3".
				carPartsLevel[i].text = "LEVEL " + (data.GetCurrentLevel(i) + 1);
			}
			if (i == this.partIndex) {
				GameHelper.SetActive(carPartsLevel[i], false);
				GameHelper.SetActive(carPartsSpeedUp[i].gameObject, true);
				upgradeTime = data.GetUpgradeTime(i) ;
				// For the selected part, there are three cases. A running timer offers a gold
				// speed-up. With no upgrade running it offers the price, with NGUI colour tags
				// making it red when unaffordable. While another part is upgrading it shows only
				// the level, so one upgrade runs at a time.
				if (upgradeTime > 0) {
					GameHelper.SetActive(carPartsUpgradeTime[i], true);
					carPartsUpgradePriceType[i].spriteName = "ICON_Gold";
					carPartsUpgradePrice[i].text = "SPEEDUP";
				} else if (!hasUpgrade){
					GameHelper.SetActive(carPartsUpgradeTime[i], false);
					int price = data.GetUpgradePrice(i);
					int priceType = data.GetUpgradePriceType(i);
					carPartsUpgradePriceType[i].spriteName = priceType == MONEY_TYPE.TYPE_COIN ? "ICON_Coin" : "ICON_Gold";
					if(GamePreferences.Instance.GetMoney(priceType) < price)
						carPartsUpgradePrice[i].text = "UPGRADE  [ff0000]" + price +"[-]" ;
					else
						carPartsUpgradePrice[i].text = "UPGRADE  [ffffff]" + price + "[-]" ;
				} else {
					GameHelper.SetActive(carPartsLevel[i], true);
					GameHelper.SetActive(carPartsUpgradeTime[i], false);
					GameHelper.SetActive(carPartsSpeedUp[i].gameObject, false);
				}
			} else {
				// Unselected parts show their speed-up button only while their own timer runs.
				upgradeTime = data.GetUpgradeTime(i) ;
				if (upgradeTime > 0) {
					GameHelper.SetActive(carPartsLevel[i], false);
					GameHelper.SetActive(carPartsSpeedUp[i].gameObject, true);
					GameHelper.SetActive(carPartsUpgradeTime[i], true);
					carPartsUpgradePrice[i].text = "SPEEDUP";
				} else {
					GameHelper.SetActive(carPartsLevel[i], true);
					GameHelper.SetActive(carPartsUpgradeTime[i], false);
					GameHelper.SetActive(carPartsSpeedUp[i].gameObject, false);
				}
			}
		}
		carName.text = carData.carName;
		carRank.text = carData.carLevel;
        carTotal.text = "" + (carData.index + 1) + "/" + Var.MAX_CAR_COUNT;
		carParametera.text = data.TopSpeed + "km/h";
		carParameterProcessa2.width = (int)(PROGRESS_WIDTH * (data.TopSpeed - 150f) / 200);
		carParameterProcessa0.width = (int)(PROGRESS_WIDTH * (data.TopSpeedMax - 150) / 200f);
		// Parts 0 and 2 preview top speed and acceleration, part 3 previews nitro, and part 1
		// previews control. A preview (slot 1) appears only for the selected part while it can
		// still level up.
		if (partIndex == 0 || partIndex == 2) {
			if (data.GetEngineLevel () < UserCarData.MAX_LEVEL || data.GetTransmissionLevel () < UserCarData.MAX_LEVEL) {
				carParameterProcessa1.width = (int)(PROGRESS_WIDTH * (data.TopSpeedNext - 150f) / 200f);
				GameHelper.SetActive(carParameterProcessa1, true);
			} else {
				GameHelper.SetActive(carParameterProcessa1, false);	
			}
		} else {
			GameHelper.SetActive(carParameterProcessa1, false);
		}
		carParameterb.text = data.MaxAccelTime +"s";
		carParameterProcessb2.width = (int)(PROGRESS_WIDTH * (1- (data.MaxAccelTime - 2f) / 2.5f));
		carParameterProcessb0.width = (int)(PROGRESS_WIDTH * (1-(data.MaxAccelTimeMax - 2f) / 2.5f));
		if (partIndex == 0 || partIndex == 2) {
			if (data.GetEngineLevel () < UserCarData.MAX_LEVEL || data.GetTransmissionLevel () < UserCarData.MAX_LEVEL) {
				// As on the shop screen, acceleration time is reversed: a next time of 3 s gives
				// 194 * (1 - 1 / 2.5) = 116 px.
				carParameterProcessb1.width = (int)(PROGRESS_WIDTH * (1f-(data.MaxAccelTimeNext - 2f) / 2.5f));
				GameHelper.SetActive(carParameterProcessb1, true);
			} else {
				GameHelper.SetActive(carParameterProcessb1, false);	
			}
		} else {
			GameHelper.SetActive(carParameterProcessb1, false);
		}
		carParameterc.text = data.NitroAcceleration +"G";
		carParameterProcessc2.width = (int)(PROGRESS_WIDTH * (data.NitroAcceleration - 5f) / 6f);
		carParameterProcessc0.width = (int)(PROGRESS_WIDTH * (data.NitroAccelerationMax - 5f) / 6f);
		if (partIndex == 3 && data.GetNitroLevel() < UserCarData.MAX_LEVEL) {
			carParameterProcessc1.width = (int)(PROGRESS_WIDTH * (data.NitroAccelerationNext - 5f) / 6f);
			GameHelper.SetActive(carParameterProcessc1, true);
		} else {
			GameHelper.SetActive(carParameterProcessc1, false);	
		}
		carParameterd.text = "" + data.ControlScore;
		carParameterProcessd2.width = (int)(PROGRESS_WIDTH * (data.ControlScore - 100f) / 180f);
		carParameterProcessd0.width = (int)(PROGRESS_WIDTH * (data.ControlScoreMax - 100f) / 180f);
		if (partIndex == 1 && data.GetSuspensionLevel() < UserCarData.MAX_LEVEL) {
			carParameterProcessd1.width = (int)(PROGRESS_WIDTH * (data.ControlScoreNext - 100f) / 180f);
			GameHelper.SetActive(carParameterProcessd1, true);
		} else {
			GameHelper.SetActive(carParameterProcessd1, false);	
		}

		if (hasUpgrade) {
			GameHelper.SetActive (buttonFreeVideo, true);
		}
	}

	/// <summary>
	/// Runs each frame. Idle parts are skipped; running parts get a fresh countdown and speed-up
	/// price; expired parts are finished and their row is reset.
	/// </summary>
	private void Update() {
		for (int i = 0; i < carParts.Length; i++) {
			int level = data.GetCurrentLevel (i);
			upgradeTime = data.GetUpgradeTime(i);
			if(upgradeTime == 0){
				continue;
			}
			if (upgradeTime > 0) {
				// The speed-up cost is recomputed from the remaining time each frame, so it falls
				// as the timer runs. It is shown in red when the player's gold is short.
				int price = ItemManager.TimeToGold(upgradeTime);
				carPartsUpgradeTime[i].text = "" + Utils.FormatTimeWithHour(upgradeTime);
				if(price > GamePreferences.Instance.GetMoney(MONEY_TYPE.TYPE_GOLD))
					carPartsUpgradePrice[i].text = "SPEEDUP   [ff0000]" + price +"[-]" ;
				else
					carPartsUpgradePrice[i].text = "SPEEDUP   [ffffff]" + price + "[-]" ;
				// The first running part seen consumes the video reward: the flag is cleared, that
				// upgrade completes, the video is marked as used today, and Click(-1) redraws
				// everything.
				if (unityAdsClicked) {
					unityAdsClicked = false;
					freeVideoUsedToday = true;
					GameHelper.SetActive(buttonFreeVideo, false);
					data.UpgradeFinished (i);
					hasUpgrade = false;
                    if (GamePreferences.Instance.TutorialMenu){
						GamePreferences.TutorialStep = 18;
						Singleton<UIStateManager>.Instance.RunFunction("Tutorial", -1);
					}
					Click(-1);
				}
			} else {
                if (GamePreferences.Instance.TutorialMenu){
					GamePreferences.TutorialStep = 18;
					Singleton<UIStateManager>.Instance.RunFunction("Tutorial", -1);
				}
				// A negative time means the timer ran out, so the upgrade is applied and the row
				// returns to its level label.
				data.UpgradeFinished (i);
				GameHelper.SetActive (carPartsUpgradeTime [i], false);
				level = data.GetCurrentLevel (i);
				hasUpgrade = false;
				if (level >= UserCarData.MAX_LEVEL) {
					carPartsLevel[i].text = "LEVEL MAX";
				} else {
					carPartsLevel[i].text = "LEVEL "+ (data.GetCurrentLevel (i) + 1);
				}
				GameHelper.SetActive(carPartsLevel[i], true);
				GameHelper.SetActive(carPartsSpeedUp[i].gameObject, false);
				continue;
			}
		}
		// The video button shows only when today's use is unspent, an upgrade is running and an ad
		// is ready. Update calls SetFreeVideoButtonState every frame while the button is active.
		GameHelper.SetActive (buttonFreeVideo, !freeVideoUsedToday && hasUpgrade && Platform.IsUnityAdsReady());
		if (buttonFreeVideo.gameObject.active) {
			SetFreeVideoButtonState(true, false);
		}
	}

	public void SetFreeVideoButtonState(bool touchable, bool force)
	{
		if (buttonFreeVideo == null)
			return;
		// Acts only when forced, or when the wanted state differs from the button's current
		// disabled state. Repeated calls from Update therefore start the pulse tween only once,
		// when the button comes out of disabled.
		if (force || touchable == (buttonFreeVideo.state == UIButtonColor.State.Disabled)) {
			if (touchable) {
				buttonFreeVideo.isEnabled = true;
				GameHelper.ChangeButtonSpriteName (buttonFreeVideo.gameObject, "BT_VideoFinish");
				buttonFreeVideo.transform.localScale = Vector3.one;				
				// The pulse scales between 1 and 0.9 every half second and loops until DOKill
				// stops it in the disabled branch.
				buttonFreeVideo.transform.DOScale (new Vector3 (0.9f, 0.9f, 0.9f), 0.5f).SetLoops(-1, LoopType.Yoyo);
			} else {
				buttonFreeVideo.isEnabled = false;
				GameHelper.ChangeButtonSpriteName (buttonFreeVideo.gameObject, "BT_VideoFinish_gray");
				buttonFreeVideo.transform.DOKill();						
			}
		}
	}

	public void OnButtonClick(string buttonName, int buttonId)
	{
		Debug.Log ("onbuttonclick:" + buttonName + " id:" + buttonId);
		// The free-gold button plays the upgrade reward video. Its result comes back through
		// unityAdsClicked, which Update checks.
		if (!Utils.isNull (buttonName) && buttonName.Equals ("btFreeGold")) {
			Platform.ShowUnityAds(UnityAdsFeature.UpgradeFinish);
			return;
		}

		if (buttonId >= 1000 && buttonId < 1100)
		{
            // In the tutorial, selecting a part advances the tutorial by one step.
            if (GamePreferences.Instance.TutorialMenu){
				GamePreferences.TutorialStep++;
				Singleton<UIStateManager>.Instance.RunFunction("Tutorial", -1);
			}
			Click (buttonId - 1000);
		} else if (buttonId >= 2000 && buttonId < 2100) {
			// A speed-up charges gold based on the time left. A start charges the
			// part's own price and currency.
			int i = buttonId - 2000;
			upgradeTime = data.GetUpgradeTime(i) ;
			if (upgradeTime > 0) {
				int price = ItemManager.TimeToGold(upgradeTime);
				if (GamePreferences.Instance.GetMoney(MONEY_TYPE.TYPE_GOLD) >= price) {
					GamePreferences.Instance.SaveMoney (MONEY_TYPE.TYPE_GOLD, -price);
					data.UpgradeFinished (i);
					hasUpgrade = false;
                    if (GamePreferences.Instance.TutorialMenu){
						GamePreferences.TutorialStep = 18;
						Singleton<UIStateManager>.Instance.RunFunction("Tutorial", -1);
					}
					Click (-1);
				} else {
					// Running out of gold mid-tutorial ends the tutorial before opening the gold
					// shop.
					if(GamePreferences.Instance.TutorialMenu){
						GamePreferences.Instance.TutorialMenu = false;
						GamePreferences.TutorialStep = -1;
					    Singleton<UIStateManager>.Instance.RunFunction("Tutorial", -1);
					}
					UIShopState.SHOP_TYPE = MONEY_TYPE.TYPE_GOLD;
					GoNextState (UIShopState.StateName);
				}
			} else if (upgradeTime == 0) {
				int priceType = data.GetUpgradePriceType(i);
				int price = data.GetUpgradePrice(i);
				if (GamePreferences.Instance.GetMoney (priceType) < price) {
					UIShopState.SHOP_TYPE = priceType;
					GoNextState(UIShopState.StateName);
					if (GamePreferences.Instance.TutorialMenu){
						GamePreferences.Instance.TutorialMenu = false;
						GamePreferences.TutorialStep = -1;
						Singleton<UIStateManager>.Instance.RunFunction("Tutorial", -1);
					}
				} else {
					// The analytics entry records car code, part index and level before payment
					// and Upgrade, so it logs the level the part is upgraded from.
					Platform.FlurryLogEventMap ("store", "Car_upgrade", data.GetCarData ().carCode + "-" + i + "-" + data.GetCurrentLevel (i));
					GamePreferences.Instance.SaveMoney (priceType, -price);
					// Upgrade receives the current time, and the timer is measured from that
					// moment. hasUpgrade is set afterwards, which blocks other parts from starting
					// an upgrade.
					data.Upgrade (buttonId - 2000, Utils.GetTimeNow());
					Click (buttonId - 2000);
					hasUpgrade = true;
					if(GamePreferences.Instance.TutorialMenu){
						GamePreferences.TutorialStep++;
						Singleton<UIStateManager>.Instance.RunFunction("Tutorial", -1);
					}
				}
			}
		}
	}


	
	public override string Key()
	{
		return StateName;
	}

	/// <summary>
	/// Loads the saved data for SceneMainMenu.carIndex, or makes fresh default data when the car
	/// has no saved entry.
	/// </summary>
	private void UpdateUserData(){
		data = GamePreferences.Instance.GetUserCarData (SceneMainMenu.carIndex);
		carData = null;
		if (data == null) {
			data = new UserCarData (SceneMainMenu.carIndex);
			carData = data.GetCarData ();
		} else {
			carData = data.GetCarData ();
		}
	}

	public override void Enter(UIState preState, bool isBack, params object[] objects)
	{
		NGUITools.SetActive(gameObject, true);
		if (containerAnimation == null) 
			containerAnimation = transform.Find ("Container").GetComponent<Animation> ();	
		if (partContainerAnimation == null) 
			partContainerAnimation = transform.Find ("parts/Container").GetComponent<Animation> ();		
		GameHelper.PlayUICenterInOutAnimation (containerAnimation, true, true);
		GameHelper.PlayUICenterInOutAnimation (partContainerAnimation, true, false);
		UpdateUserData ();
		hasUpgrade = false;
		// Checks parts 0 to 3 for a running timer, so hasUpgrade is correct before the first
		// redraw.
		for (int i = 0; i < 4; i++) {
			if(data.GetUpgradeTime(i) > 0){
				hasUpgrade = true;
				break;
			}
		}
		// The upgrade video is limited to one use per day.
		freeVideoUsedToday = GamePreferences.Instance.GetFreeVideoTimesToday(UnityAdsFeature.UpgradeFinish) >= 1;
		// Forces the video button into its disabled look. Update then re-enables it through the
		// non-forced path once the visibility conditions hold.
		SetFreeVideoButtonState (false, true);
		partIndex = -1;
		// Opens the screen with no part selected.
		Click (-1);
		Singleton<UIEventManager>.Instance.RegisterListener(OnButtonClick);
	}
	
	public override void PreExit(UIState nextState, bool isBack, params object[] objects)
	{
		Singleton<UIStateManager>.Instance.ShowTopBarAnimation(false);
		GameHelper.PlayUICenterInOutAnimation (containerAnimation, false, false);
		// Both containers animate out before Exit deactivates the object and unregisters the click
		// listener.
		GameHelper.PlayUICenterInOutAnimation (partContainerAnimation, false, true);
	}
	
	public override void Exit(UIState nextState, bool isBack, params object[] objects)
	{
		NGUITools.SetActive(gameObject, false);
		Singleton<UIEventManager>.Instance.UnRegisterListener(OnButtonClick);
	}
	
	public override void HandleKeyUp(KeyCode keyCode)
	{
		// Escape is ignored during the menu tutorial. Otherwise it goes back, or to the main menu
		// when there is no previous state.
		if (GamePreferences.Instance.TutorialMenu)
			return;

		if (keyCode == KeyCode.Escape)
		{
			SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press, true, false);
			if (PreState != null)
				BackState (null);
			else
				GoNextState (UIMainMenuState.StateName);
		}
	}
}
