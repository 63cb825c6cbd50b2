/*
 * Drives the main menu screen. Entering shows the equipped car and hooks OnButtonClick into the
 * shared UI event manager until Exit unhooks it. Update keeps the limited-time offer countdown and
 * the free video button in step with the platform. Button names then pick the next state and
 * advance the tutorial.
 */
using UnityEngine;
using DG.Tweening;

public class UIMainMenuState : UICoroutineState
{
	#region values
	public static string StateName = "UIMainMenu";
	
	/// <summary>
	/// Last offer index seen. It starts at 0, and once it becomes -1 the countdown stops updating
	/// for the rest of this object's life.
	/// </summary>
	private int specialOfferIndex = 0;
	private Animation containerAnimation;
	#region ui values
	public UILabel textCarName;
	public UILabel textCarRank;
	public UILabel textTimeCountingDown;
	public GameObject specialOffer;
	public GameObject mask;
	public GameObject moreGameNotice;
	public UIButton buttonFreeVideo;
	#endregion
	#endregion
	
	#region override function 
	public override string Key() {
		return StateName;
	}
	/// <summary>
	/// Re-reads the offer, but logs and resprites only when the index changes. For example, if the
	/// stored index is 0 and prefs now return 3, it logs the show event, sets the sprite to
	/// UI_SpecialOffer3, then writes offer 3's remaining time into the countdown label.
	/// </summary>
	void UpdateSpecialOfferTime() {
		if (specialOfferIndex == -1) {
			return;
		}
		// 判断特价车的时间
		int index = GamePreferences.Instance.GetSpecialOfferIndex();
		if (index != specialOfferIndex) {
			specialOfferIndex = index;
			if (index == -1) {
				GameHelper.SetActive(textTimeCountingDown, false);
				return;
			}
			// 刷新这个默认车型的特价车
			Platform.FlurryLogEventMap("LTO", "LTO_show", "carIndex=" + specialOfferIndex);
			GameHelper.ChangeButtonSpriteName(specialOffer, "UI_SpecialOffer"+specialOfferIndex);
		}
		
		textTimeCountingDown.text = Utils.FormatTimeWithHour (GamePreferences.Instance.GetSpecialOfferTime(specialOfferIndex));
	}
	/// <summary>
	/// Polls ad readiness on every call with force false, so the free video button only changes
	/// when readiness flips.
	/// </summary>
	public void Update() {
		UpdateSpecialOfferTime();

		if (Platform.IsUnityAdsReady ()) {
			SetFreeVideoButtonState (true, false);
		} else {
			SetFreeVideoButtonState (false, false);
		}
	}

	// 当touchable is true时并force为false时，按钮变为touchable；
	// 当touchable is false时,force为false, 则按钮变化为unTouchable;否则不变
	public void SetFreeVideoButtonState(bool touchable, bool force) {
		if (buttonFreeVideo == null) {
			return;
		}
		// True only when the requested state differs from the current one: touchable while
		// Disabled, or not touchable while enabled. This stops repeated calls from restarting the
		// tween.
		if (force || touchable == (buttonFreeVideo.state == UIButtonColor.State.Disabled)) {
			if (touchable) {
				buttonFreeVideo.isEnabled = true;
				GameHelper.ChangeButtonSpriteName (buttonFreeVideo.gameObject, "BT_VideoFree");
				// Scale is reset before the tween so it starts from full size; -1 loops keep the
				// yoyo between 1 and 0.9 running until DOKill stops it.
				buttonFreeVideo.transform.localScale = Vector3.one;
				buttonFreeVideo.transform.DOScale (new Vector3 (0.9f, 0.9f, 0.9f), 0.5f).SetLoops(-1, LoopType.Yoyo);
			} else {
				buttonFreeVideo.isEnabled = false;
				GameHelper.ChangeButtonSpriteName (buttonFreeVideo.gameObject, "BT_VideoFree_gray");
				buttonFreeVideo.transform.DOKill();
			}
		}
	}
	
	#region button click
	public void OnButtonClick(string buttonName, int buttonId) {
		Debug.Log("UIMainMenu onbuttonclick:" + buttonName);
		switch(buttonName){
		case "btModeCareer":
			SoundManager.PlaySound((int)SoundConfig.BUTTON_OTHER);
			Adunion4Unity.Instance.ShowFullScreenAd("11");
			UIModeCareerState.seasonIndex = GamePreferences.Instance.SeasonIndex;
			GoNextState(UIModeCareerState.StateName);
			// On the first menu tutorial pass, the step resets to -1 and the flag is cleared, so
			// later shop clicks no longer advance the tutorial step.
			if (GamePreferences.Instance.TutorialMenu) {
				GamePreferences.TutorialStep = -1;
				GamePreferences.Instance.TutorialMenu = false;
				Singleton<UIStateManager>.Instance.RunFunction("Tutorial");
			}
			break;
		case "btMoreGame":
			SoundManager.PlaySound((int)SoundConfig.BUTTON_OTHER);
			Platform.FlurryLogEventMap("View", "More_Game_click", "1");
			Platform.ShowMoreGames();
			GamePreferences.Instance.IsMoreGameClicked = true;
			GameHelper.SetActive(moreGameNotice, false);
			break;
		case "btFreeGold":
			Platform.ShowUnityAds((int)AdsConfig.AdSpace.GetGold);
			break;
		case "CarShop":// 从显示页点击
		case "btShop":// 主菜单点击
			// Shop, upgrade and paint clicks are ignored until the menu scene reports the car
			// ready. The shop opens on the car the scene currently shows.
			if (SceneMainMenu.IsCarReady) 
			{
				SoundManager.PlaySound((int)SoundConfig.BUTTON_OTHER);
				Adunion4Unity.Instance.ShowFullScreenAd("12");
    			UICarShopState.carIndexShow = SceneMainMenu.carIndex;
    			GoNextState(UICarShopState.StateName);
				if (GamePreferences.Instance.TutorialMenu) {
					GamePreferences.TutorialStep++;
					Singleton<UIStateManager>.Instance.RunFunction("Tutorial");
				}
			}
			break;
		case "btSpecialOffer":
			SoundManager.PlaySound((int)SoundConfig.BUTTON_OTHER);
			// The promote dialog opens only while an offer is live; with no offer (-1) the button
			// falls back to the car shop.
			int specialIndex = GamePreferences.Instance.GetSpecialOfferIndex();
			if (specialIndex != -1) {// LTO时间已过,没有则弹出，有则购买
				Singleton<UIStateManager>.Instance.ShowDialog(DialogPromote.DialogName);
			} else {
				UICarShopState.carIndexShow = SceneMainMenu.carIndex;
    			GoNextState(UICarShopState.StateName);
			}
			break;
		
		case "btUpgrade":
			if (SceneMainMenu.IsCarReady) 
			{
				SoundManager.PlaySound((int)SoundConfig.BUTTON_OTHER);
				Adunion4Unity.Instance.ShowFullScreenAd("13");
    			GoNextState(UICarUpgradeState.StateName);
			}
			break;
		case "btPaint":
			if (SceneMainMenu.IsCarReady) 
			{
				SoundManager.PlaySound((int)SoundConfig.BUTTON_OTHER);
				Adunion4Unity.Instance.ShowFullScreenAd("14");
    			UIViewCarState.IsShowColorPaletteFirst = true;
    			GoNextState(UIViewCarState.StateName, null);
			}
			break;
		default:
			break;
		}
	}
	#endregion
	
	
	public override void Enter(UIState preState, bool isBack, params object[] objects) {
		if (containerAnimation == null) {
			containerAnimation = transform.Find("Container").GetComponent<Animation>();
		}
		NGUITools.SetActive(gameObject, true);
		Singleton<UIEventManager>.Instance.RegisterListener(OnButtonClick);
		GameHelper.PlayUICenterInOutAnimation(containerAnimation, true, isBack);
		GameHelper.SetActive(moreGameNotice, !GamePreferences.Instance.IsMoreGameClicked);
		// The menu shows the equipped car, whichever car the shop showed last.
		int carIndex = ItemManager.Instance.GetUser().GetCarIndex();
		Singleton<UIStateManager>.Instance.RunFunction("ShowCar", carIndex);
		textCarName.text = DataLoader.cars[carIndex].carName;
		textCarRank.text = DataLoader.cars[carIndex].carLevel;
		// The daily bonus opens once a run, while today's bonus is unclaimed.
		if (!GameHelper.isShowingDailyBonus && Platform.GetBonusCount() != -1) {
			Singleton<UIStateManager>.Instance.ShowDialog(DailyBonusManager.DialogName);
		}
	}
	/// <summary>
	/// Any released key, whatever its code, opens the exit dialog.
	/// </summary>
	public override void HandleKeyUp(KeyCode keyCode) {
		Singleton<UIStateManager>.Instance.ShowDialog(DialogExit.DialogName);
	}
	public override void PreExit(UIState nextState, bool isBack, params object[] objects) {
		Singleton<UIStateManager>.Instance.ShowTopBarAnimation(false);
		// The top bar hides on every exit, but the container out-animation is skipped when moving
		// to the car shop or upgrade state.
		if (nextState is UICarShopState || nextState is UICarUpgradeState)	{
			
		} else {
			GameHelper.PlayUICenterInOutAnimation(containerAnimation , false, isBack);
		}
	}
	public override void Exit(UIState nextState, bool isBack, params object[] objects) {
		gameObject.SetActive(false);
		Singleton<UIEventManager>.Instance.UnRegisterListener(OnButtonClick);
	}
	#endregion
}
