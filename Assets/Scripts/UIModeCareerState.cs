/*
 * Drives two menu screens of a UI state machine: a career screen that pages through seasons and
 * lays out a grid of level buttons, and a shop screen that lists six coin or gold packs. Both
 * screens register OnButtonClick with UIEventManager in Enter, remove it in Exit, and act on the
 * name of the clicked button. For each season shown, the career screen builds a whole new mission
 * panel and looks up its widgets inside it. It then fills the grid from DataLoader.mapSeasons and
 * GamePreferences, and starts scene downloads for levels that need them. Its buy button spends
 * gold to unlock a season, and when gold is short it opens the shop set to gold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIModeCareerState : UICoroutineState
{
    /// <summary>
    /// Key() returns this name, and GoNextState and GoNext take these StateName values to pick a
    /// screen.
    /// </summary>
    public static string StateName = "UIModeCareerState";

    /// <summary>
    /// This is static, so the chosen season is kept after the screen is left. A value of -1, or any
    /// other out-of-range value, makes ShowSeason fall back to season 0. The top bar's menu button
    /// sets it from ItemManager.seasonIndex.
    /// </summary>
    public static int seasonIndex = -1;

    public GameObject btMissionPrefab;

    public GameObject btMissionDetailPrefab;

    public GameObject missionPanelPrefab;

    private Transform container;

    private Animation containerAnimation;

    /// <summary>
    /// 任务列表当前panel
    /// </summary>
    [HideInInspector]
    public Transform missionPanel;

    /// <summary>
    /// 任务列表上一panel
    /// </summary>
    [HideInInspector]
    public Transform missionPanelOld;

    [HideInInspector]
    public GameObject btSeasonPre;

    [HideInInspector]
    public GameObject btSeasonNext;

    [HideInInspector]
    public UILabel textStarCount;

    [HideInInspector]
    public GameObject btUnlockBuy;

    [HideInInspector]
    public UILabel textUnlockPrice;

    [HideInInspector]
    public UILabel seasonText;

    /// <summary>
    /// Season page markers, taken from bar0 to bar4 of each new panel, so the array needs at least
    /// five slots. The marker for the current season gets the selected sprite.
    /// </summary>
    [HideInInspector]
    public UISprite[] seasonCurrent;

    private UIPanel missionPanelClip;

    private UIGrid missionPanelGrid;

    /// <summary>
    /// shows the stars needed while the current season is locked
    /// </summary>
    private UILabel textSeasonInfo;

    /// <summary>
    /// Copied from DataLoader.mapSeasons.Length on each Enter, and used as the bound for paging and
    /// for the marker layout.
    /// </summary>
    private int seasonCount;

    private DataSeason mDataSeason;

    /// <summary>
    /// Gold price that RefreshLevelItem computes for a locked season; the buttonBuy case reads it.
    /// </summary>
    private int countUnlockPrice;

    /// <summary>
    /// Level buttons of the current panel. GetLevelItem searches this list by name to find the item
    /// a click came from.
    /// </summary>
    private List<GameObject> missionDetailList = new List<GameObject>();

    public override string Key()
    {
        return StateName;
    }

    /// <summary>
    /// Finds the container and its Animation only on the first entry, then shows the stored season
    /// without a slide and plays the centre-in animation.
    /// </summary>
    public override void Enter(UIState preState, bool isBack, params object[] objects)
    {
        if (containerAnimation == null)
        {
            // 动画相关
            container = transform.Find("Container");
            containerAnimation = container.GetComponent<Animation>();
        }

        NGUITools.SetActive(gameObject, true);

        seasonCount = DataLoader.mapSeasons.Length;
        ShowSeason(seasonIndex, false, false);


        GameHelper.PlayUICenterInOutAnimation(containerAnimation, true, isBack);

        // Registered here and removed in Exit, so clicks reach this screen only between Enter and
        // Exit.
        Singleton<UIEventManager>.Instance.RegisterListener(OnButtonClick);

        Platform.ShowFeatureView();
    }

    /// <summary>
    /// Starts the centre-out animation while the screen is still active; Exit deactivates it later.
    /// </summary>
    public override void PreExit(UIState nextState, bool isBack, params object[] objects)
    {
        Singleton<UIStateManager>.Instance.ShowTopBarAnimation(false);
        GameHelper.PlayUICenterInOutAnimation(containerAnimation, false, isBack);
    }

    public override void Exit(UIState nextState, bool isBack, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);

        Platform.HideFeatureView();

        Singleton<UIEventManager>.Instance.UnRegisterListener(OnButtonClick);
    }

    /// <summary>
    /// Escape goes back when there is a previous state, and otherwise goes to the main menu.
    /// </summary>
    public override void HandleKeyUp(KeyCode keyCode)
    {
        if (keyCode == KeyCode.Escape)
        {
            SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press);

            if (PreState != null)
            {
                BackState(null);
            }
            else
            {
                GoNextState(UIMainMenuState.StateName);
            }
        }
    }

    /// <summary>
    /// Looks up every widget reference inside the current missionPanel by path. It must run after
    /// each new panel is created, because the earlier references belong to the panel being removed.
    /// </summary>
    private void AssignGameObject()
    {
        btSeasonPre = missionPanel.FindChild("ui_careertitle_bg/btSeasonPre").gameObject;
        btSeasonNext = missionPanel.FindChild("ui_careertitle_bg/btSeasonNext").gameObject;
        missionPanelClip = missionPanel.FindChild("PanelClip").GetComponent<UIPanel>();
        textSeasonInfo = missionPanel.FindChild("textSeasonInfo").GetComponent<UILabel>();
        missionPanelGrid = missionPanel.FindChild("PanelClip/Grid").GetComponent<UIGrid>();
        seasonText = missionPanel.FindChild("ui_careertitle_bg/name").GetComponent<UILabel>();
        textStarCount = missionPanel.FindChild("ui_careertitle_bg/starGot").GetComponent<UILabel>();

        textUnlockPrice = missionPanel.FindChild("buttonBuy/textCoin").GetComponent<UILabel>();
        btUnlockBuy = missionPanel.FindChild("buttonBuy").gameObject;

        for (int i = 0; i < 5; i++)
        {
            seasonCurrent[i] = missionPanel.FindChild("ui_careertitle_bg/bar" + i).GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// Makes the clip panel refresh its widgets every frame while one exists.
    /// </summary>
    public void Update()
    {
        if (missionPanelClip)
        {
            missionPanelClip.Invalidate(true);
        }
    }

    public void OnButtonClick(string buttonName, int buttonId)
    {
        Debug.Log("uimode careerstate - on button click: " + buttonName + "  " + buttonId);

        // RefreshLevelItem names level items ui_mission_<index>, and the item's
        // ButtonClickListener supplies that same index as buttonId.
        if (buttonName.Contains("ui_mission_"))
        {
            SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press);

            GameObject itemGB = GetLevelItem(buttonName);
            if (itemGB == null)
            {
                return;
            }

            // A click on a level whose scene download is enabled and not yet finished is ignored.
            DownloadProgress progress = itemGB.GetComponent<DownloadProgress>();
            if (progress.enabled && !progress.isDownloadOver)
            {
                return;
            }

            // 进入具体某场比赛
            ItemManager.Instance.StartLevel(UIModeCareerState.seasonIndex, buttonId);

            // StartLevel records the season and level before the loading scene is loaded.
            Application.LoadLevel(GameHelper.SCENE_LOADING);

            return;
        }

        switch (buttonName)
        {
            case "btBack":
                // When a previous state exists, btBack does nothing in this handler.
                if (PreState == null)
                {
                    GoNextState(UIMainMenuState.StateName);
                }
                break;
            case "btSeasonPre":
                SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press);
                // Moves one season back or forward. ShowSeason turns any out-of-range index into
                // 0, the paging buttons are hidden at the ends, and the third argument sets the
                // slide direction.
                ShowSeason(UIModeCareerState.seasonIndex - 1, true, false);
                break;
            case "btSeasonNext":
                SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press);
                ShowSeason(UIModeCareerState.seasonIndex + 1, true, true);
                break;
            case "buttonBuy":
                // Example: with a price of 12 and 15 gold, SaveMoney takes 12 as a negative amount
                // and the season is marked unlocked. The grid is then filled again, so
                // RefreshLevelItem now takes its unlocked branch.
                if (GamePreferences.Instance.GetMoney(MONEY_TYPE.TYPE_GOLD) >= countUnlockPrice)
                {
                    GamePreferences.Instance.SaveMoney(MONEY_TYPE.TYPE_GOLD, -countUnlockPrice);

                    GamePreferences.Instance.SetSeasonUnlocked(seasonIndex);

                    RecycleLevelItems();
                    RefreshLevelItem();
                }
                else
                {
                    // When gold is short, the shop opens on its gold tab.
                    UIShopState.SHOP_TYPE = MONEY_TYPE.TYPE_GOLD;
                    GoNextState(UIShopState.StateName);
                }
                break;
        }
    }

    /// <summary>
    /// Rebuilds the season view. It creates a fresh panel, slides it in against the previous one or
    /// removes the previous one at once, looks up widgets again, updates the title and markers, and
    /// then fills the levels.
    /// </summary>
    void ShowSeason(int seasonIndex, bool showAnimation, bool isLeft)
    {
        // The parameter hides the static field. Any bad index, including the initial -1, becomes
        // season 0 before it is stored.
        if (seasonIndex < 0 || seasonIndex >= seasonCount)
        {
            Debug.Log("uimodecareerstate show season: " + seasonIndex + "  " + DataLoader.mapSeasons.Length);
            seasonIndex = 0;
        }
        UIModeCareerState.seasonIndex = seasonIndex;
        mDataSeason = DataLoader.mapSeasons[seasonIndex];

        // A panel still sliding out from a tap within the last 0.2 s goes now.
        DestroyOld();
        // The current panel becomes the old one; a new panel is instantiated each time instead of
        // being reused.
        missionPanelOld = missionPanel;
        missionPanel = GameHelper.CreateGameObject(missionPanelPrefab, container, "missionPanel").transform;
        // y = -8 is where the panel rests; the slide tweens below move only x.
        missionPanel.localPosition = new Vector3(0, -3 - 5, 0);
        if (showAnimation && missionPanelOld != null)
        {
            const float TIME = 0.2f;
            const int INTERVAL = 800;
            Vector3 vMid = missionPanelOld.localPosition;
            // Example: isLeft is true for the next season and gives v = (-800,0,0). The old panel
            // moves from vMid to vMid-800 while the new one moves from vMid+800 to vMid, both over
            // 0.2 s.
            Vector3 v = new Vector3(isLeft ? -INTERVAL : INTERVAL, 0, 0);
            TweenPosition.Begin(missionPanelOld.gameObject, TIME, vMid, vMid + v);
            TweenPosition.Begin(missionPanel.gameObject, TIME, vMid - v, vMid);
            // The old panel is destroyed 0.21 s from now, just after the 0.2 s tween ends.
            Invoke("DestroyOld", TIME + 0.01f);
        }
        else if (missionPanelOld != null)
        {
            // recycle the level items;
            RecycleLevelItems();
            // Without animation, the previous panel is removed immediately.
            DestroyOld();
        }

        AssignGameObject();

        // Seasons are shown numbered from 1, and Var.seasonName must have an entry for this index.
        seasonText.text = "SEASON " + (seasonIndex + 1) + " : " + Var.seasonName[seasonIndex];
        textStarCount.text = "" + mDataSeason.star_got_all;


        // 初始化各竞赛赛季tag信息
        int leftOffset = -(seasonCount * 18) + 18;
        const float RACE_TAG_OFFSET_Y = -14;
        // Markers sit 36 units apart and are centred on x = 0. With 3 seasons the offset is -36,
        // which gives x = -36, 0 and 36.
        for (int a = 0; a < seasonCurrent.Length; a++)
        {
            seasonCurrent[a].spriteName = "ICON_MissionGroupunSelected";
            seasonCurrent[a].transform.localPosition = new Vector3(a * 36 + leftOffset, RACE_TAG_OFFSET_Y, 0);
        }
        // This requires seasonIndex to be below seasonCurrent.Length.
        seasonCurrent[seasonIndex].spriteName = "ICON_MissionGroupSelected";

        // 删除后面赛季tag信息
        for (int a = seasonCount; a < seasonCurrent.Length; a++)
        {
            // Markers past the season count are hidden.
            GameHelper.SetActive(seasonCurrent[a].gameObject, false);
        }

        // Previous is hidden on the first season and next on the last; with one season both are
        // hidden.
        GameHelper.SetActive(btSeasonPre, seasonIndex != 0);
        GameHelper.SetActive(btSeasonNext, seasonIndex != seasonCount - 1);

        RefreshLevelItem();
    }

    /// <summary>
    /// Shows either the unlock offer or the level grid for mDataSeason. A season after the first
    /// stays locked while it is not marked unlocked and needs more stars than the previous season
    /// has collected.
    /// </summary>
    void RefreshLevelItem()
    {
        bool unlocked = GamePreferences.Instance.GetSeasonUnlocked(seasonIndex);
        if (seasonIndex > 0 && !unlocked && mDataSeason.star_need > DataLoader.mapSeasons[seasonIndex - 1].star_got_all)
        {
            int diff = mDataSeason.star_need - DataLoader.mapSeasons[seasonIndex - 1].star_got_all;
            // The price is two gold per missing star: needing 30 with 24 collected gives diff 6
            // and a price of 12.
            countUnlockPrice = diff * 2;

            textUnlockPrice.text = "x" + countUnlockPrice;
            textSeasonInfo.text = mDataSeason.star_need + "      to unlock!";

            GameHelper.SetActive(btUnlockBuy, true);
            GameHelper.SetActive(textSeasonInfo, true);
            GameHelper.SetActive(missionPanelClip, false);
        }
        else
        {
            GameHelper.SetActive(btUnlockBuy, false);
            GameHelper.SetActive(textSeasonInfo, false);
            GameHelper.SetActive(missionPanelClip, true);

            // add new items
            missionDetailList.Clear();
            // Each level gets a flag for AddLevelItem: 0 means finished, 1 means playable next,
            // and 2 means locked.
            bool forceDownload = false;
            int flagLevelUnlock = 0;
            DataLevel dataLevel;
            for (int i = 0; i < mDataSeason.count; i++)
            {
                dataLevel = mDataSeason.levels[i];
                forceDownload = false;
                if (dataLevel.finished)
                {
                    flagLevelUnlock = 0;

                }
                else if (i == 0 && !dataLevel.finished)
                {
                    // The first level is playable even when unfinished.
                    flagLevelUnlock = 1;

                }
                else if (i > 0 && mDataSeason.levels[i - 1].finished)
                {
                    // A level whose previous level is finished is playable, and the clip panel
                    // springs toward it.
                    flagLevelUnlock = 1;
                    // implement spring panel when new level unlock
                    // not work when is first level unlock
                    const int LEVEL_ITEM_WIDTH = 164;
                    // Each item is 164 units wide and the result is clamped to [-2584, 0]. For i =
                    // 3 the target x is -328; for i = 1 it is 0.
                    float positionX = Mathf.Clamp(-LEVEL_ITEM_WIDTH * (i - 1), -2584, 0);
                    SpringPanel.Begin(missionPanelClip.gameObject, new Vector3(positionX, 0, 0), 6);
                }
                else
                {
                    // A locked level. If the level two back is finished, this level comes right
                    // after the next playable one, and its scene download is allowed anyway.
                    flagLevelUnlock = 2;
                    //如果前面两个已完成则强行下载
                    if (i > 1 && mDataSeason.levels[i - 2].finished)
                    {
                        forceDownload = true;
                    }
                }
                // UNLOCK_ALL_LEVELS shows every level as finished and playable.
                if (Var.UNLOCK_ALL_LEVELS)
                {
                    flagLevelUnlock = 0;
                }

                // A new item is instantiated for each level on every refresh.
                GameObject itemGB = AllocLevelItem();
                AddLevelItem(itemGB, dataLevel, "ui_mission_" + i, flagLevelUnlock, i, forceDownload);
                missionDetailList.Add(itemGB);
            }
            // Asks the grid to lay out the new children and the clip panel to rebuild.
            missionPanelGrid.repositionNow = true;
            missionPanelClip.SetDirty();
        }
    }

    /// <summary>
    /// Matches names one by one through missionDetailList and returns null when no item has that
    /// name.
    /// </summary>
    GameObject GetLevelItem(string itemName)
    {
        GameObject item;
        for (int i = 0; i < missionDetailList.Count; i++)
        {
            item = missionDetailList[i];
            if (item.name.Equals(itemName))
            {
                return item;
            }
        }
        return null;
    }

    GameObject AllocLevelItem()
    {
        // The name is only a placeholder; AddLevelItem renames the item to ui_mission_<index>.
        return GameHelper.CreateGameObject(btMissionDetailPrefab, missionPanelGrid.transform, "111");
    }

    /// <summary>
    /// Only empties missionDetailList.
    /// </summary>
    void RecycleLevelItems()
    {
        missionDetailList.Clear();
    }

    /// <summary>
    /// Public so Invoke can call it by name after the slide. It does nothing when missionPanelOld
    /// is already null, which happens when ShowSeason ran it again before the delayed call fired.
    /// </summary>
    public void DestroyOld()
    {
        if (missionPanelOld != null)
        {
            Destroy(missionPanelOld.gameObject);
            missionPanelOld = null;
        }
    }
    /// <summary>
    /// Fills one level button from its DataLevel: its name and id for click routing, its art, a
    /// rank badge chosen by flag, and its stars. It also sets the download state, which decides
    /// whether the stars and scene name or the download label are shown.
    /// </summary>
    void AddLevelItem(GameObject gb, DataLevel data, string name, int flag, int levelIndex, bool forceDownload)
    {
        Debug.Log("add item: " + data.map_scene_id + "  " + data.map_scene_section);
        GameHelper.SetActive(gb, true);
        gb.name = name;

        gb.transform.parent = missionPanelGrid.transform;
        NGUITools.SetActive(gb, true);
        gb.GetComponent<ButtonClickListener>().buttonId = levelIndex;

        Transform tTag = gb.transform.FindChild("raceType");
        Transform tBg = gb.transform.FindChild("bg");
        Transform tRank = gb.transform.FindChild("title/Label");
        Transform tTitle = gb.transform.FindChild("title");
        Transform tRaceType = gb.transform.FindChild("textRaceType");
        Transform tSceneName = gb.transform.FindChild("textSceneName");
        Transform tMask = gb.transform.FindChild("mask");
        Transform tLock = gb.transform.FindChild("lock");

        GameHelper.ChangeSpriteName(tBg.gameObject, "BG_Scene_" + data.map_scene_id, false);
        GameHelper.ChangeSpriteName(tTag.gameObject, "ICON_MatchType" + data.race_type, false);
        tSceneName.GetComponent<UILabel>().text = data.sceneSectionName;
        tRaceType.GetComponent<UILabel>().text = Var.GetRaceName(data.race_type);

        UILabel textLevel = gb.transform.FindChild("textLevel").GetComponent<UILabel>();
        textLevel.text = "" + (levelIndex + 1);

        UISprite rankSprite = gb.transform.FindChild("rank").GetComponent<UISprite>();

        // downloadable
        bool canDownload = false;
        // Finished or all-unlocked level. Ranks 1-3 get a medal title and a rank sprite with the
        // race type hidden, ranks 4-6 get "<n>th", and any other rank, such as 0, shows NEW.
        if (flag == 0)
        {
            // update rank image and rank title content(change ST nd rd th to others)
            if (data.rank == 1)
            {
                tRank.GetComponent<UILabel>().text = "1st";
                GameHelper.ChangeSpriteName(tTitle.gameObject, "BG_Mission_Gold", false);
                GameHelper.ChangeSpriteName(rankSprite.gameObject, "rank1", false);
                GameHelper.SetActive(rankSprite, true);
                GameHelper.SetActive(tRaceType, false);
            }
            else if (data.rank == 2)
            {
                tRank.GetComponent<UILabel>().text = "2nd";
                GameHelper.ChangeSpriteName(tTitle.gameObject, "BG_Mission_Silver", false);
                GameHelper.ChangeSpriteName(rankSprite.gameObject, "rank2", false);
                GameHelper.SetActive(rankSprite, true);
                GameHelper.SetActive(tRaceType, false);
            }
            else if (data.rank == 3)
            {
                tRank.GetComponent<UILabel>().text = "3rd";
                GameHelper.ChangeSpriteName(tTitle.gameObject, "BG_Mission_Copper", false);
                GameHelper.ChangeSpriteName(rankSprite.gameObject, "rank3", false);
                GameHelper.SetActive(rankSprite, true);
                GameHelper.SetActive(tRaceType, false);
            }
            else if (data.rank <= 6 && data.rank > 3)
            {
                // Example: rank 5 shows "5th" with the normal title.
                tRank.GetComponent<UILabel>().text = data.rank + "th";
                GameHelper.ChangeSpriteName(tTitle.gameObject, "BG_Mission_Normal", false);
                GameHelper.SetActive(rankSprite, false);
                GameHelper.SetActive(tRaceType, true);
            }
            else
            {
                tRank.GetComponent<UILabel>().text = "NEW";
                GameHelper.ChangeSpriteName(tTitle.gameObject, "BG_Mission_New", false);
                GameHelper.SetActive(rankSprite, false);
                GameHelper.SetActive(tRaceType, true);
            }

            GameHelper.SetActive(tMask, false);
            GameHelper.SetActive(tLock, false);
            GameHelper.EnableButton(gb, true);
            canDownload = true;
        }
        else if (flag == 1)
        {
            // A level that is playable next gets the NEW title, is enabled, and has no rank
            // sprite.
            tRank.GetComponent<UILabel>().text = "NEW";
            GameHelper.ChangeSpriteName(tTitle.gameObject, "BG_Mission_New", false);
            GameHelper.SetActive(tMask, false);
            GameHelper.SetActive(tLock, false);
            GameHelper.EnableButton(gb, true);
            GameHelper.SetActive(rankSprite, false);
            canDownload = true;
        }
        else
        {
            // A locked item downloads only when forceDownload was set.
            canDownload = forceDownload;

            tRank.GetComponent<UILabel>().text = "LOCKED";
            GameHelper.EnableButton(gb, false);
            GameHelper.SetActive(tMask, true);

            GameHelper.SetActive(tLock, true);
            GameHelper.SetActive(tRaceType, false);
            GameHelper.SetActive(tTag, false);
            GameHelper.SetActive(rankSprite, false);
            UILabel textLock = tLock.FindChild("textLock").GetComponent<UILabel>();
            textLock.text = "LOCKED";
        }


        // update stars
        GameObject[] starArray = new GameObject[3];
        // Star i is filled when star_get >= i. With star_get 2, star1 and star2 are filled and
        // star3 stays empty.
        for (int i = 1; i < 4; i++)
        {
            starArray[i - 1] = gb.transform.FindChild("stars/star" + i).gameObject;
            GameHelper.ChangeSpriteName(starArray[i - 1], data.star_get < i ? "ICON_Nostar" : "ICON_Star", false);
        }

        // downloadable ? hide stars and sceneName : show stars and sceneName
        bool localSceneExist = false;
        DownloadProgress progress = gb.GetComponent<DownloadProgress>();

        // Desktop players and editors, and builds with server download turned off, never download.
        if (Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            !Var.DOWNLOAD_FromServer)
        {
            canDownload = false;
        }

        // A scene that is not local and whose asset record has not finished downloading starts a
        // download, and the progress component is given the stars. With no asset record, or a
        // finished one, the scene counts as present.
        if (!Var.IsSceneLocal(data.sceneName) && canDownload)
        {
            AssetBase asset = AssetManager.Instance.GetAsset(data.sceneName);
            if (asset != null && (!asset.IsDownloadSuccess))
            {
                progress.enabled = true;
                progress.isDownloadOver = false;
                progress.starArray = starArray;
                progress.isStopped = false;
                if (progress)
                {
                    progress.downloadItem = asset;
                }

                Singleton<DownloadManager>.Instance.Download(asset);

                localSceneExist = false;
            }
            else
            {
                progress.enabled = false;

                localSceneExist = true;
            }
        }
        else
        {
            progress.enabled = false;

            localSceneExist = true;
        }

        Transform tDownload = gb.transform.FindChild("textDownload");
        // The stars and scene name show only when the scene is available; otherwise textDownload
        // shows.
        GameHelper.SetActive(starArray, localSceneExist);
        GameHelper.SetActive(tSceneName, localSceneExist);
        GameHelper.SetActive(tDownload.gameObject, !localSceneExist);
    }

}

/// <summary>
/// Shop screen with six pack buttons. Their names, counts and icons are rewritten for the coin or
/// gold type stored in SHOP_TYPE.
/// </summary>
public class UIShopState : UICoroutineState
{

    /// <summary>
    /// Offsets into Platform.coinSkus and Platform.coinCount: coin packs use entries 0-5 and gold
    /// packs use entries 6-11.
    /// </summary>
    private const int BASE_COIN = 0;
    private const int BASE_GOLD = 6;

    /// <summary>
    /// Callers set this before entering, as the career buy button and the top bar do.
    /// </summary>
    public static int SHOP_TYPE;

    private Animation containerAnimation;

    /// <summary>
    /// Needs at least six entries, each with "image" and "count" children.
    /// </summary>
    public Transform[] buttonShop;
    private UISprite[] coinImages = new UISprite[6];
    private UILabel[] coinCounts = new UILabel[6];

    public static string StateName = "UIShopState";

    public override string Key()
    {
        return StateName;
    }

    public override void Enter(UIState preState, bool isBack, params object[] objects)
    {
        if (containerAnimation == null)
        {
            Transform container = transform.Find("Container");
            containerAnimation = container.GetComponent<Animation>();
        }

        NGUITools.SetActive(gameObject, true);

        Init();

        GameHelper.PlayUICenterInOutAnimation(containerAnimation, true, isBack);

        Singleton<UIEventManager>.Instance.RegisterListener(OnButtonClick);
    }

    public override void PreExit(UIState nextState, bool isBack, params object[] objects)
    {
        Singleton<UIStateManager>.Instance.ShowTopBarAnimation(false);
        GameHelper.PlayUICenterInOutAnimation(containerAnimation, false, isBack);
    }

    public override void Exit(UIState nextState, bool isBack, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);

        Singleton<UIEventManager>.Instance.UnRegisterListener(OnButtonClick);
    }

    /// <summary>
    /// Caches the image and count widgets of the six buttons; it is skipped when buttonShop is not
    /// assigned.
    /// </summary>
    private void Awake()
    {
        if (buttonShop == null)
        {
            return;
        }
        for (int i = 0; i < 6; i++)
        {
            coinImages[i] = buttonShop[i].Find("image").GetComponent<UISprite>();
            coinCounts[i] = buttonShop[i].Find("count").GetComponent<UILabel>();
        }
    }

    public void OnButtonClick(string buttonName, int buttonId)
    {
        Debug.Log("uishop state: " + buttonName);

        if (buttonName.Contains("btShopCoin"))
        {
            SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press);

            // The index comes from the last character of the name Init assigned. btShopCoin3 gives
            // sku index 3, and btShopGold3 gives 6 + 3 = 9.
            buttonId = Utils.parseInt(buttonName.Substring(buttonName.Length - 1));
            Platform.Billing(Platform.coinSkus[BASE_COIN + buttonId]);
        }
        else if (buttonName.Contains("btShopGold"))
        {
            SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press);

            buttonId = Utils.parseInt(buttonName.Substring(buttonName.Length - 1));
            Platform.Billing(Platform.coinSkus[BASE_GOLD + buttonId]);
        }
        else
        {
            switch (buttonName)
            {
                case "ui_TopMenu_Coin":
                    if(SHOP_TYPE != MONEY_TYPE.TYPE_COIN)
                    {
                        SHOP_TYPE = MONEY_TYPE.TYPE_COIN;
                        // Switching tabs replays the out and in animations in a coroutine hosted
                        // on UIEventManager.
                        Singleton<UIEventManager>.Instance.StartCoroutine(ChangeMoneyType());
                    }
                    break;
                case "ui_TopMenu_Gold":
                    if (SHOP_TYPE != MONEY_TYPE.TYPE_GOLD)
                    {
                        SHOP_TYPE = MONEY_TYPE.TYPE_GOLD;
                        Singleton<UIEventManager>.Instance.StartCoroutine(ChangeMoneyType());
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Plays the out-animation and waits animTime of real time, which Time.timeScale does not
    /// affect. It then shows the top bar and re-enters, which runs Init for the new SHOP_TYPE.
    /// </summary>
    IEnumerator ChangeMoneyType()
    {
        PreExit(null, false);
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + animTime)
        {
            yield return null;
        }
        Singleton<UIStateManager>.Instance.ShowTopBarAnimation(true);
        Enter(null, false);
    }

    private void Init()
    {
        // Caches the widgets here if Awake did not fill them.
        if (coinCounts[0] == null)
        {
            Awake();
        }
        if (SHOP_TYPE == MONEY_TYPE.TYPE_COIN)
        {
            for (int i = 0; i < 6; i++)
            {
                // The new name is what makes OnButtonClick treat the button as a coin pack or a
                // gold pack.
                buttonShop[i].name = "btShopCoin" + i;
                coinCounts[i].text = "" + Platform.coinCount[BASE_COIN + i];
                coinImages[i].spriteName = "ICON_silverCoins_" + (i+1);
            }
        }
        else
        {
            for (int i = 0; i < 6; i++)
            {
                buttonShop[i].name = "btShopGold" + i;
                coinCounts[i].text = "" + Platform.coinCount[BASE_GOLD + i];
                coinImages[i].spriteName = "ICON_goldCoins_" + (i + 1);
            }
        }
    }
}
