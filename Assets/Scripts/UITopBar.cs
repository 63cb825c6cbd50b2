/*
 * Top bar for the menu screens. It keeps the coin and gold counters in step with GamePreferences,
 * chooses which of its parts to show for each UI state, slides in and out, and turns top-menu
 * button names into state changes, scene loads or dialogs. The counters subscribe to the add
 * events in Awake and unsubscribe in OnDestroy. ChangeState sets visibility and the title, then
 * replays the in-slide.
 */
using UnityEngine;

public class UITopBar : MonoBehaviour
{
    public CoinAdder textCoin;
    public CoinAdder textGold;
    public GameObject buttonBack;
    public GameObject buttonMainMenu;
    public GameObject buttonSetting;
    public GameObject namePlayer;
    public UILabel textNamePlayer;
    public GameObject nameState;
    public UILabel textNameState;
    public GameObject achievementNotCollected;

    private void Awake()
    {
        // Each added amount is passed on to the counters, which must be assigned before Awake
        // runs.
        GamePreferences.Instance.coinAddListener += textCoin.AddMoney;
        GamePreferences.Instance.goldAddListener += textGold.AddMoney;
    }
    private void OnDestroy()
    {
        // Checks HasInstance first, so teardown does not reach GamePreferences.Instance when no
        // instance exists.
        if (GamePreferences.HasInstance())
        {
            GamePreferences.Instance.coinAddListener -= textCoin.AddMoney;
            GamePreferences.Instance.goldAddListener -= textGold.AddMoney;
        }
    }
    private void Start()
    {
        // Seeds the counters with the balances held at start; later changes arrive through the
        // listeners.
        textCoin.AddMoney(GamePreferences.Instance.GetMoney(MONEY_TYPE.TYPE_COIN), false);
        textGold.AddMoney(GamePreferences.Instance.GetMoney(MONEY_TYPE.TYPE_GOLD), false);
    }

    private void Update()
    {
        // GamePreferences is updated once per frame from here.
        GamePreferences.Instance.Update();
        // The achievement badge shows only while the bar is active and an uncollected achievement
        // exists.
        GameHelper.SetActive(achievementNotCollected, gameObject.active && DataLoader.HasAchievementNotCollected());
    }

    public void ChangeState(UIState state)
    {
        // The order of checks matters. Viewing a car without palette-first hides the bar, but when
        // IsShowColorPaletteFirst is true the state falls through to the last branch, which shows
        // the back button.
        if (state is UIViewCarState && !UIViewCarState.IsShowColorPaletteFirst)
        {
            GameHelper.SetActive(gameObject, false);
        }
        else if (state is UIMainMenuState)
        {
            GameHelper.SetActive(gameObject, true);
            GameHelper.SetActive(namePlayer, true);
            GameHelper.SetActive(nameState, false);
            GameHelper.SetActive(buttonBack, false);
            GameHelper.SetActive(buttonMainMenu, false);
        }
        else if (state is UIGameOver || state is UIGamePause)
        {
            GameHelper.SetActive(gameObject, true);
            GameHelper.SetActive(namePlayer, false);
            GameHelper.SetActive(nameState, true);
            GameHelper.SetActive(buttonBack, false);
            GameHelper.SetActive(buttonMainMenu, true);
        }
        else if (state is UIGameRunning || state is UIGameLoading)
        {
            GameHelper.SetActive(gameObject, false);
        }
        else
        {
            GameHelper.SetActive(gameObject, true);
            GameHelper.SetActive(namePlayer, false);
            GameHelper.SetActive(nameState, true);
            GameHelper.SetActive(buttonBack, true);
            GameHelper.SetActive(buttonMainMenu, false);
        }

        ChangeStateName(state);

        PlayAnimation(true);
    }

    public void ChangeStateName(UIState state)
    {
        if (state is UIGameOver)
        {
            textNameState.text = "GAME OVER";
        }
        else if (state is UIGamePause)
        {
            textNameState.text = "GAME PAUSE";
        }
        else if (state is UIViewCarState || state is UIShopState || state is UICarShopState)
        {
            textNameState.text = "STORE";
        }
        else if (state is UICarUpgradeState)
        {
            textNameState.text = "UPGRADE";
        }
        else if (state is UIModeCareerState)
        {
            textNameState.text = "STAGE";
        }
    }

    public void PlayAnimation(bool isIn)
    {
        // Slides to y = 0 when coming in, or to y = 80 when going out, over 0.25 s.
        // ignoreTimeScale keeps the slide moving while Time.timeScale is 0.
        TweenPosition.Begin(gameObject, 0.25f, isIn ? Vector3.zero : new Vector3(0, 80, 0)).ignoreTimeScale = true;
    }

    public void OnButtonClick(string buttonName, int buttonId)
    {
        // Every top-bar click hides the platform feature view first.
        Platform.HideFeatureView();

        switch (buttonName)
        {
            case "ui_TopMenu_Coin":
                SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press);
                UIShopState.SHOP_TYPE = MONEY_TYPE.TYPE_COIN;
                Singleton<UIStateManager>.Instance.GoNext(UIShopState.StateName, new object[0]);
                break;
            case "ui_TopMenu_Gold":
                SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press);
                UIShopState.SHOP_TYPE = MONEY_TYPE.TYPE_GOLD;
                Singleton<UIStateManager>.Instance.GoNext(UIShopState.StateName, new object[0]);
                break;
            case "ui_TopMenu_Achievement":
                SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press);
                Singleton<UIStateManager>.Instance.GoNext(UIAchievementState.StateName, new object[0]);
                break;
            case "btBack":
                SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press);
                // Back is applied to whichever state is current.
                Singleton<UIStateManager>.Instance.currentState.BackState(null);
                break;
            case "btTopbarMenu":
                SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press);
                GamePreferences.Instance.TutorialGame0 = false;
                Singleton<UIStateManager>.Instance.RunFunction("LeaveGameScene");
                GameHelper.SCENE_NEXT = GameHelper.SCENE_GARAGE;
                GameHelper.STATE_MENU = 0;

                // Passes the season that was played to the career screen, so it reopens on that
                // season.
                UIModeCareerState.seasonIndex = ItemManager.seasonIndex;
                Application.LoadLevel(GameHelper.SCENE_LOADING);
                Platform.ShowUnityAds((int)AdsConfig.AdSpace.GameOver);
                break;

            case "showColorPalette":
                SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press);
                if (UIViewCarState.IsShowColorPaletteFirst)
                {
                    // Here buttonBack's active flag stands for the bar's visibility. A visible bar
                    // is hidden; a hidden bar is shown with the back button and state title.
                    if (buttonBack.active)
                    {
                        GameHelper.SetActive(gameObject, false);
                    }
                    else
                    {
                        NGUITools.SetActive(gameObject, true);
                        NGUITools.SetActive(namePlayer, false);
                        NGUITools.SetActive(buttonMainMenu, false);
                        NGUITools.SetActive(nameState, true);
                        NGUITools.SetActive(buttonBack, true);
                    }
                }

                break;
            case "ui_TopMenu_Setting":
                SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press);
                // The bar slides out before the settings dialog opens.
                PlayAnimation(false);
                Singleton<UIStateManager>.Instance.ShowDialog(DialogSettings.DialogName);
                break;

        }
    }
}
