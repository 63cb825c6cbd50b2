/*
 * Drives the race-result screen. SetPlayerCarList must be called before Enter, because Init fills
 * the ranking rows from those cars and returns early when they are null. On a fresh entry Init
 * chains tweens (rows, rank badge, new stars, rewards) by adding up a shared delay. Invoke then
 * runs StartCounting, which reveals the buttons, updates the win/lose counters that can open a
 * promote dialog, and sets isCounting so that Update counts the coin label up to
 * ItemManager.totalRewardCoin. Going back skips the animation and places everything directly,
 * while button clicks lead to scene loads, retry, store, ads or the special-offer dialog.
 */
using DG.Tweening;
using UnityEngine;

public class UIGameOver : UICoroutineState {
    /// <summary>
    /// Counts of accumulated losses or wins that, when a special offer exists, open the promote
    /// dialog in StartCounting. The counter is reduced by the pattern, not reset, so any surplus
    /// carries over.
    /// </summary>
    private const int GameLosePattern = 3;
    private const int GameWinPattern = 10;
    public static string StateName = "UIGameOver";

    public GameObject[] playerRanks;
    public UISprite spriteRank;
    public UISprite spriteRaceType;
    public UISprite spriteRewardCoin;
    public UISprite spriteRewardGold;
    public UILabel textRewardCoin;
    public UILabel textRewardGold;
    public UISprite[] spriteStar;
    public UILabel[] textTask;
    public UISprite buttonRetry;
    public UISprite buttonNext;
    public UISprite buttonMenu;
    public UISprite buttonSpecialOffer;
    public UILabel textSpecialTimeCounting;
    public UIButton buttonFreeVideo;

    /// <summary>
    /// Supplied through SetPlayerCarList. Init reads currentRank, name, id and race time from each
    /// car.
    /// </summary>
    private XCarController[] playerCarList;
    /// <summary>
    /// -1 means no special offer. Init sets it, and UpdateSpecialOfferTime refreshes it every
    /// frame.
    /// </summary>
    private int specialOfferIndex;
    /// <summary>
    /// True when a rating or promote dialog was opened during this visit. It suppresses the small
    /// full-screen ad in StartCounting.
    /// </summary>
    private bool isShowRating;
    /// <summary>
    /// Set when the free-gold video is requested. It keeps the video button hidden on a back-entry,
    /// and StartCounting clears it.
    /// </summary>
    private bool unityAdsCollected;
    /// <summary>
    /// isCounting gates Update's coin count-up, and rewardCoin is the value currently shown in
    /// textRewardCoin.
    /// </summary>
    private bool isCounting;
    private int rewardCoin;

    public void SetPlayerCarList(XCarController[] playerCarList) {
        this.playerCarList = playerCarList;
    }

    public void OnButtonClick(string buttonName, int buttonId) {
        // During the menu tutorial on the level with keyIndex 2, every button, whatever its name,
        // leaves for the garage with STATE_MENU 0.
        if (GamePreferences.Instance.TutorialMenu && ItemManager.Instance.dataLevel.keyIndex == 2) {
            SoundManager.PlaySound(Sound.multi_button);
            Singleton<UIStateManager>.Instance.RunFunction("LeaveGameScene");
            GameHelper.SCENE_NEXT = GameHelper.SCENE_GARAGE;
            GameHelper.STATE_MENU = 0;
            UIModeCareerState.seasonIndex = ItemManager.seasonIndex;
            Platform.HideFeatureView();
            Application.LoadLevel(GameHelper.SCENE_LOADING);
            return;
        }
        switch (buttonName) {
        case "btGameNext":
            SoundManager.PlaySound(Sound.multi_button);            
            int seasonIndex = ItemManager.seasonIndex;
            // Example: a season with 5 levels and levelIndex 4 gives 5, which is >= 5, so play
            // moves on to level 0 of the next season.
            int levelIndex = ItemManager.levelIndex + 1;
            Platform.HideFeatureView();
            Platform.ShowUnityAds(UnityAdsFeature.HasTicker);
            if (levelIndex >= DataLoader.mapSeasons[seasonIndex].levels.Length) {
                seasonIndex++;
                levelIndex = 0;
                // Past the last season there is no next level, so the player returns to the menu
                // showing the final season.
                if (seasonIndex >= DataLoader.mapSeasons.Length) {
                    Singleton<UIStateManager>.Instance.RunFunction("LeaveGameScene");
                    GameHelper.SCENE_NEXT = GameHelper.SCENE_GARAGE;
                    GameHelper.STATE_MENU = (int)UIStatesConfig.MODE_MENU;
                    UIModeCareerState.seasonIndex = seasonIndex - 1;
                    Application.LoadLevel(GameHelper.SCENE_LOADING);
                    return;
                }
                // The next season stays locked while its star_need exceeds the stars collected in
                // the previous season. The menu then opens on that locked season instead of
                // starting a level.
                if (DataLoader.mapSeasons[seasonIndex].star_need > DataLoader.mapSeasons[seasonIndex - 1].star_got_all) {
                    Singleton<UIStateManager>.Instance.RunFunction("LeaveGameScene");
                    GameHelper.SCENE_NEXT = GameHelper.SCENE_GARAGE;
                    GameHelper.STATE_MENU = (int)UIStatesConfig.MODE_MENU;
                    UIModeCareerState.seasonIndex = seasonIndex;
                    Application.LoadLevel(GameHelper.SCENE_LOADING);
                    return;                
                }
            }
            // In the ordinary case the next level is prepared and the loading scene is loaded.
            ItemManager.Instance.StartLevel(seasonIndex, levelIndex);            
            Application.LoadLevel(GameHelper.SCENE_LOADING);
            break;
        case "btFreeGold":
            // The reward video is requested, and VideoCallback is registered so the button hides
            // once the video finishes.
            Platform.ShowUnityAds(UnityAdsFeature.RewardTripletOrMore);
            unityAdsCollected = true;
            AdVedioCallBack.Instance.SetCallback1(VideoCallback);
            break;
        case "btGameRetry":
            SoundManager.PlaySound(Sound.multi_button);
            // Retry switches back to the running state and restarts the race through StartGame
            // without reloading a scene.
            GoNextState(UIGameRunning.StateName);
            Platform.HideFeatureView();
            Singleton<UIStateManager>.Instance.RunFunction("StartGame", -1, null);
            break;
        case "btGameMenu":
            SoundManager.PlaySound(Sound.multi_button);
            Singleton<UIStateManager>.Instance.RunFunction("LeaveGameScene");
            GameHelper.SCENE_NEXT = GameHelper.SCENE_GARAGE;
            GameHelper.STATE_MENU = (int)UIStatesConfig.MODE_MENU;
            UIModeCareerState.seasonIndex = ItemManager.seasonIndex;
            Platform.HideFeatureView();
            Application.LoadLevel(GameHelper.SCENE_LOADING);
            break;
        case "btGameStore":
            SoundManager.PlaySound(Sound.multi_button);
            // The garage opens with the user's current car as the shown car.
            UICarShopState.carIndexShow = GamePreferences.Instance.UserCarIndex;
            SceneMainMenu.carIndex = UICarShopState.carIndexShow;
            GameHelper.SCENE_NEXT = GameHelper.SCENE_GARAGE;
            GameHelper.STATE_MENU = 2;
            Application.LoadLevel(GameHelper.SCENE_LOADING);
            break;
		case "btSpecialOffer":
			SoundManager.PlaySound(Sound.multi_button);
			// LeaveGameScene runs before the branch, so it also runs when only the promote dialog
			// is shown.
			Singleton<UIStateManager>.Instance.RunFunction("LeaveGameScene");
			int specialIndex = GamePreferences.Instance.GetSpecialOfferIndex();
			if (specialIndex != -1) {
				Singleton<UIStateManager>.Instance.ShowDialog(DialogPromote.DialogName);
			} else {
				UICarShopState.carIndexShow = GamePreferences.Instance.UserCarIndex;
				Debug.Log("special car index:  " + specialIndex);
				SceneMainMenu.carIndex = UICarShopState.carIndexShow;
				GameHelper.SCENE_NEXT = GameHelper.SCENE_GARAGE;
				GameHelper.STATE_MENU = 2;
				Application.LoadLevel(GameHelper.SCENE_LOADING);
			}
			break;
        }
    }

    /// <summary>
    /// Applies a change only when force is set or the requested state differs from the button's
    /// current one. With touchable true and the button disabled, true == true, so the button is
    /// enabled. With touchable true and the button already enabled, nothing happens. This lets
    /// Update call it every frame without restarting the tween.
    /// </summary>
    public void SetFreeVideoButtonState(bool touchable, bool force) {
        if (buttonFreeVideo == null) {
            return;
        }
        if (force || touchable == (buttonFreeVideo.state == UIButtonColor.State.Disabled)) {
            if (touchable) {
                buttonFreeVideo.isEnabled = true;
                GameHelper.ChangeButtonSpriteName(buttonFreeVideo.gameObject, "BT_doublerewards");
                // Scale is reset before the endless yoyo between 1 and 0.9, so the pulse always
                // starts from full size. DOKill below stops it.
                buttonFreeVideo.transform.localScale = Vector3.one;
                buttonFreeVideo.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.5f).SetLoops(-1, LoopType.Yoyo);
            } else {
                buttonFreeVideo.isEnabled = false;
                GameHelper.ChangeButtonSpriteName(buttonFreeVideo.gameObject, "BT_doublerewards_gray");
                buttonFreeVideo.transform.DOKill(false);
            }
        }
    }

    public override string Key() {
        return StateName;
    }

    public override void Enter(UIState preState, bool isBack, params object[] objects) {
        Adunion4Unity.Instance.ShowFullScreenAd("16");
        NGUITools.SetActive(gameObject, true);
        Singleton<UIEventManager>.Instance.RegisterListener(OnButtonClick);

        // The rating dialog appears at most once, on the level with keyIndex 2. IsRated is set
        // before the dialog is shown, and isShowRating then suppresses the small ad.
        if (!GamePreferences.Instance.IsRated && ItemManager.Instance.dataLevel.keyIndex==2)
        {
            GamePreferences.Instance.IsRated = true;
            isShowRating = true;
            Singleton<UIStateManager>.Instance.ShowDialog(DialogRate.DialogName);
        }
        else
        {
            isShowRating = false;
        }     

        // The intro animation runs only on a fresh entry, not when coming back to this screen.
        Init(!isBack);
        // The video button starts disabled, and Update enables it once an ad reports ready.
        SetFreeVideoButtonState(false, true);
    }

    public override void PreExit(UIState nextState, bool isBack, params object[] objects) {
        Singleton<UIStateManager>.Instance.ShowTopBarAnimation(false);
    }

    public override void Exit(UIState nextState, bool isBack, params object[] objects) {
        NGUITools.SetActive(gameObject, false);
        Singleton<UIEventManager>.Instance.UnRegisterListener(OnButtonClick);
    }

    /// <summary>
    /// Any released key acts like the menu button.
    /// </summary>
    public override void HandleKeyUp(KeyCode keyCode) {
        OnButtonClick("btGameMenu", -1);
    }

    private void Init(bool showAnimation) {
        if (playerRanks == null || playerCarList == null) {
            return;
        }
        // Every row is hidden first, and only the first carCount rows are shown again below.
        for (int i = 0; i < playerRanks.Length; i++) {
            GameHelper.SetActive(playerRanks[i], false);
        }
        // The offer button's sprite carries the offer index, or index 0 when there is no offer, in
        // which case the countdown label is hidden.
        specialOfferIndex = GamePreferences.Instance.GetSpecialOfferIndex();
        if (specialOfferIndex == -1) {
            GameHelper.SetActive(textSpecialTimeCounting, false);
            GameHelper.ChangeButtonSpriteName(buttonSpecialOffer.gameObject, "UI_SpecialOffer0");
        } else {
            Platform.FlurryLogEventMap("LTO", "LTO_show", "carIndex=" + specialOfferIndex);
			GameHelper.ChangeButtonSpriteName(buttonSpecialOffer.gameObject, "UI_SpecialOffer" + specialOfferIndex);
        }
        int carCount = playerCarList.Length;
        // Slot i is filled with the car whose currentRank is i+1. If no car holds a rank,
        // playerCar stays null and the next lines throw.
        for (int i = 0; i < carCount; i++) {
            XCarController playerCar = null;
            for (int j =0;j<carCount;j++)
            {
                if (playerCarList[j].currentRank==i+1)
                {
                    playerCar = playerCarList[j];
                    break;
                }
            }
            Transform row = playerRanks[i].transform;
            float timeGameTime = playerCar.timeGameTime;
            UILabel name = row.FindChild("name").GetComponent<UILabel>();
            UILabel time = row.FindChild("time").GetComponent<UILabel>();
            UILabel number = row.FindChild("no").GetComponent<UILabel>();
            UISprite background = row.FindChild("bg").GetComponent<UISprite>();
            // The car with playerId 0 gets the blue row and all others get orange.
            background.spriteName = (playerCar.playerId == 0) ? "BG_BlueGradient" : "BG_OrangeGradient";
            number.text = string.Empty + (i + 1);
            name.text = playerCar.playerName;
            // Seconds and milliseconds are formatted separately. For 75.25 s,
            // FormatTimeWithMinute(75) is followed by "." and 75250 % 1000 = 250, giving "250"; 5
            // ms would pad to "005".
            time.text = Utils.FormatTimeWithMinute((int)timeGameTime) + "." + string.Format("{0:d3}", (int)(timeGameTime * 1000) % 1000);
        }

        DataLevel dataLevel = ItemManager.Instance.dataLevel;
        spriteRank.spriteName = "Number" + GameScene.playerRank;
        spriteRaceType.spriteName = "ICON_MatchType" + dataLevel.race_type;
        // Loops over LEVEL_TASK_NUM, so textTask and taskList need at least that many entries.
        for (int i = 0; i < DataConfig.LEVEL_TASK_NUM; i++) {
            textTask[i].text = DataLoader.GetTaskDesp(dataLevel.taskList[i]);
        }

        if (showAnimation) {
            // delayOutside records when the previous group of tweens ends, so each later group
            // starts after it.
            float delayBase = 0.0f;
            float delayTime = 0.2f;
            float delayOutside = 0f;
            for (int i = 0; i < carCount; i++) {
                GameHelper.SetActive(playerRanks[i], true);
                UIWidget widget = playerRanks[i].GetComponent<UIWidget>();
                widget.alpha = 0.0f;
                // Rows start 0.05 s apart and fade and slide in over 0.2 s to y = 125 - 36*i. For
                // i = 2 the row starts after 0.1 s and moves from y -300 to 53. With 4 cars the
                // chain ends at 0.15 + 0.2 = 0.35 s.
                delayBase = i * 0.05f;
                TweenAlpha tweenAlpha = TweenAlpha.Begin(playerRanks[i], delayTime, 1.0f);
                tweenAlpha.delay = delayBase;
                Vector3 from = new Vector3(-372f, -200 - i * 50, 0);
                Vector3 to = new Vector3(-372f, 125 - 36 * i, 0);
                playerRanks[i].transform.localPosition = from;
                TweenPosition tweenPosition = TweenPosition.Begin(playerRanks[i], delayTime, to);
                tweenPosition.delay = delayBase;
                delayOutside = delayBase + delayTime;
            }
            delayTime = 0.3f;
            // The rank badge starts at double size and shrinks while fading in over 0.3 s after
            // the rows, which pushes the chain 0.3 s further.
            spriteRank.alpha = 0.0f;
            spriteRank.transform.localScale = new Vector3(2f, 2f, 2f);
            TweenAlpha.Begin(spriteRank.gameObject, delayTime, 1f).delay = delayOutside;
            TweenScale.Begin(spriteRank.gameObject, delayTime, Vector3.one).delay = delayOutside;
            delayOutside += delayTime;
            delayTime = 0.3f;
            // Stars show only for completed tasks after a win. Only newly completed ones animate,
            // and each of them adds 0.4 s to the chain.
            for (int i = 0; i < dataLevel.taskCount; i++) {
                if (!ItemManager.isGameWin || !dataLevel.taskList[i].isCompleted) {
                    GameHelper.SetActive(spriteStar[i], false);
                } else {
                    GameHelper.SetActive(spriteStar[i], true);
                    if (ItemManager.taskCompletedNew[i]) {
                        spriteStar[i].alpha = 0f;
                        spriteStar[i].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                        TweenAlpha.Begin(spriteStar[i].gameObject, delayTime, 1.0f).delay = delayOutside;
                        TweenScale.Begin(spriteStar[i].gameObject, delayTime, Vector3.one).delay = delayOutside;
                        delayOutside += delayTime + 0.1f;
                    }
                }
            }

            // The buttons stay hidden until StartCounting reveals them at the end of the chain.
            GameHelper.SetActive(buttonRetry, false);
            GameHelper.SetActive(buttonNext, false);
            GameHelper.SetActive(buttonMenu, false);
            GameHelper.SetActive(buttonSpecialOffer, false);

            delayTime = 0.2f;
            // The coin reward fades in after the stars. Its number is written by Update's
            // count-up, not here.
            GameHelper.SetActive(textRewardCoin, true);
            GameHelper.SetActive(spriteRewardCoin, true);
            if (textRewardCoin != null) {
                textRewardCoin.alpha = 0f;
                TweenAlpha.Begin(textRewardCoin.gameObject, delayTime, 1.0f).delay = delayOutside;
            }
            if (spriteRewardCoin != null) {
                spriteRewardCoin.alpha = 0f;
                TweenAlpha.Begin(spriteRewardCoin.gameObject, delayTime, 1.0f).delay = delayOutside;
            }
            // Gold is shown only when it is nonzero and the label exists, and its text is set at
            // once without counting.
            if (ItemManager.totalRewardGold != 0 && textRewardGold != null) {
                GameHelper.SetActive(textRewardGold, true);
                GameHelper.SetActive(spriteRewardGold, true);
                textRewardGold.alpha = 0f;
                spriteRewardGold.alpha = 0f;
                TweenAlpha.Begin(textRewardGold.gameObject, delayTime, 1.0f).delay = delayOutside;
                TweenAlpha.Begin(spriteRewardGold.gameObject, delayTime, 1.0f).delay = delayOutside;
                textRewardGold.text = "+" + ItemManager.totalRewardGold;
            }else {
                GameHelper.SetActive(textRewardGold, false);
                GameHelper.SetActive(spriteRewardGold, false);
            }

            // The count restarts from 0, and Unity's Invoke calls StartCounting once the whole
            // chain has finished.
            isCounting = false;
            rewardCoin = 0;
            Invoke("StartCounting", delayOutside);
        } else {
            // A back-entry places rows at their final slots with no tweens. rewardCoin is not
            // reset here, so on a win Update continues counting from its previous value.
            for (int i = 0; i < carCount; i++) {
                GameHelper.SetActive(playerRanks[i], true);
                playerRanks[i].transform.localPosition = new Vector3(-372f, 125 - 36 * i, 0);
            }
            GameHelper.SetActive(buttonRetry, true);
            if (ItemManager.isGameWin) {
                GameHelper.SetActive(buttonNext, true);
                isCounting = true;
            } else {
                GameHelper.SetActive(buttonMenu, true);
                isCounting = false;
            }
            // The special-offer button appears only after a loss while an offer exists; otherwise
            // the feature view is shown.
            if (!ItemManager.isGameWin && specialOfferIndex != -1) {
                GameHelper.SetActive(buttonSpecialOffer, true);
            } else {
                GameHelper.SetActive(buttonSpecialOffer, false);
                Platform.ShowFeatureView();
            }
            // The video button is shown only if no video was requested, fewer than 3 have been
            // watched today, and the race paid some coins or gold.
            GameHelper.SetActive(buttonFreeVideo, !unityAdsCollected && GamePreferences.Instance.GetFreeVideoTimesToday(UnityAdsFeature.RewardTripletOrMore) < 3 && (ItemManager.totalRewardGold > 0 || ItemManager.totalRewardCoin > 0));
        }
    }

    /// <summary>
    /// Runs once per animated entry, after the intro chain. It fades the buttons in over 0.5 s and
    /// starts the coin count on a win.
    /// </summary>
    private void StartCounting() {
        unityAdsCollected = false;
        float delayTime = 0.5f;
        buttonRetry.alpha = 0.0f;
        buttonNext.alpha = 0.0f;
        buttonMenu.alpha = 0.0f;
        buttonSpecialOffer.alpha = 0.0f;
        GameHelper.SetActive(buttonRetry, true);
        TweenAlpha.Begin(buttonRetry.gameObject, delayTime, 1.0f);
        // Win and loss totals are incremented only here, so back-entries do not count.
        if (ItemManager.isGameWin) {
            ItemManager.gameWinTimes++;
            GameHelper.SetActive(buttonNext, true);
            TweenAlpha.Begin(buttonNext.gameObject, delayTime, 1f);
            isCounting = true;
        } else {
            ItemManager.gameLoseTimes++;
            GameHelper.SetActive(buttonMenu, true);
            TweenAlpha.Begin(buttonMenu.gameObject, delayTime, 1f);
            isCounting = false;
        }
        if (!ItemManager.isGameWin && specialOfferIndex != -1) {
            GameHelper.SetActive(buttonSpecialOffer, true);
            TweenAlpha.Begin(buttonSpecialOffer.gameObject, delayTime, 1f);
        } else {
            GameHelper.SetActive(buttonSpecialOffer, false);
            Platform.ShowFeatureView();
        }

        Debug.Log("=========gameover: " + GamePreferences.TutorialStep + "  " + specialOfferIndex + "  " + ItemManager.gameLoseTimes + "  " + ItemManager.gameWinTimes);
        // Losses are checked before wins, so a single call opens at most one promote dialog.
        // Example: on the third loss the counter goes from 3 to 0 and the dialog opens.
        if (specialOfferIndex != -1) {
            if (ItemManager.gameLoseTimes >= GameLosePattern) {
                ItemManager.gameLoseTimes -= GameLosePattern;
                Singleton<UIStateManager>.Instance.ShowDialog(DialogPromote.DialogName);
                isShowRating = true;
            } else if (ItemManager.gameWinTimes >= GameWinPattern) {
                ItemManager.gameWinTimes -= GameWinPattern;
                Singleton<UIStateManager>.Instance.ShowDialog(DialogPromote.DialogName);
                isShowRating = true;
            }
        }
        // The small ad is skipped when a rating or promote dialog opened during this visit.
        if (GamePreferences.Instance.IsRated && !isShowRating) {
            //显示小广告
            Platform.ShowFullScreenSmall();
        }
        Debug.Log("=====unityads double times: " + GamePreferences.Instance.GetFreeVideoTimesToday(UnityAdsFeature.RewardTripletOrMore));
        // This is the same visibility rule as in Init, without the unityAdsCollected test, because
        // that flag was cleared above.
        if (GamePreferences.Instance.GetFreeVideoTimesToday(UnityAdsFeature.RewardTripletOrMore) < 3 && (ItemManager.totalRewardGold > 0 || ItemManager.totalRewardCoin > 0)) {
            GameHelper.SetActive(buttonFreeVideo, true);
        } else {
            GameHelper.SetActive(buttonFreeVideo, false);
        }

        // At tutorial step 4 the Next button pulses its alpha; otherwise any pulsing on it is
        // cleared.
        if (GamePreferences.TutorialStep == 4) {
            GameHelper.AddTweenAlphaAction(buttonNext.gameObject, 0, 1f, 0.2f, UITweener.Style.PingPong);
        } else {
            GameHelper.ClearTweenAlphaAction(buttonNext.gameObject);
        }

        // On the level with keyIndex 2, before the reward tutorial is done, tutorial step 11 is
        // started.
        if (ItemManager.Instance.dataLevel.keyIndex == 2 && !GamePreferences.Instance.TutorialReward) {
            GamePreferences.TutorialStep = 11;
            Singleton<UIStateManager>.Instance.RunFunction("Tutorial", -1, null);
        }
    }

    /// <summary>
    /// Called every frame from Update. Once specialOfferIndex is -1 it returns at once, so only
    /// Init can pick up an offer that appears later. When the index changes to -1 the countdown
    /// hides; a new index is logged and changes the sprite. The label then shows the remaining time
    /// for the current offer.
    /// </summary>
    private void UpdateSpecialOfferTime() {
        if (buttonSpecialOffer == null || specialOfferIndex == -1) {
            return;
        }
		
        int index = GamePreferences.Instance.GetSpecialOfferIndex();
        if (index != specialOfferIndex) {
            specialOfferIndex = index;
            if (index == -1) {
                GameHelper.SetActive(textSpecialTimeCounting, false);
                return;
            }
            Platform.FlurryLogEventMap("LTO", "LTO_show", "carIndex=" + specialOfferIndex);
			GameHelper.ChangeButtonSpriteName(buttonSpecialOffer.gameObject, "UI_SpecialOffer" + specialOfferIndex);
        }

        if (textSpecialTimeCounting != null) {
            textSpecialTimeCounting.text = Utils.FormatTimeWithHour(GamePreferences.Instance.GetSpecialOfferTime(specialOfferIndex));
        }
    }

    public void Update() {
        UpdateSpecialOfferTime();
        // Counts the label up each frame while isCounting. Example: with a total of 200, steps of
        // lack/5 give 0, 40, 72, and so on until lack is 40 or less, after which it rises by 2 per
        // frame. The clamp stops overshoot when lack is 1.
        if (isCounting && rewardCoin != ItemManager.totalRewardCoin) {
            if (rewardCoin < ItemManager.totalRewardCoin) {
                int lack = ItemManager.totalRewardCoin - rewardCoin;
                if (lack > 40) {
                    rewardCoin += lack / 5;
                }else {
                    rewardCoin += 2;
                }
            }
            if (rewardCoin > ItemManager.totalRewardCoin) {
                rewardCoin = ItemManager.totalRewardCoin;
            }
        }
        if (textRewardCoin != null) {
            textRewardCoin.text = "+" + rewardCoin;
        }
        // Button readiness is polled every frame, and SetFreeVideoButtonState acts only when the
        // state actually changes.
        if (buttonFreeVideo.gameObject.active) {
            if (Platform.IsUnityAdsReady()) {
                SetFreeVideoButtonState(true, false);
            } else {
                SetFreeVideoButtonState(false, false);
            }
        }
    }

    /// <summary>
    /// Registered by btFreeGold. It hides the video button and disables it, which also stops its
    /// pulse tween.
    /// </summary>
    public void VideoCallback() {
        GameHelper.SetActive(buttonFreeVideo, false);
        SetFreeVideoButtonState(false, false);
    }
}
