/*
 * Builds the garage, loading and race scenes in code: Register maps scene names to builders, Boot
 * loads the garage, and each builder makes a controller, a UI root and the states and dialogs
 * under it. Helpers create a named child GameObject and return the component they added, so calls
 * nest: Label(Button(c, "buttonBuy"), "textCoin") puts a label under a button. Fields are assigned
 * directly, except the car stat rows, which Stats sets by name through reflection.
 */
using UnityEngine;

/// <summary>
/// The scenes as the scene files hold them: only the objects, components and named children the
/// scripts look up, with their public fields wired. Builders run inside Host.Build, so Awake waits
/// until a scene is complete; states and dialogs stay inactive until entered or shown.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene(GameHelper.SCENE_GARAGE, Garage);
		Host.RegisterScene(GameHelper.SCENE_LOADING, Loading);
		// Only levels in DataLoader.mapSeasons at this moment get a builder, and every one of them
		// shares Race, whatever its scene name.
		foreach (DataSeason season in DataLoader.mapSeasons)
		{
			foreach (DataLevel level in season.levels)
			{
				Host.RegisterScene(level.sceneName, Race);
			}
		}
	}

	/// <summary>
	/// The first scene: the SDK's callback objects (they keep themselves across loads), then the garage.
	/// </summary>
	public static void Boot()
	{
		// Skipped when the callback objects already exist, so a second Boot adds no duplicates.
		if (AdPayCallback.Instance == null)
		{
			new GameObject("AdPayCallback").AddComponent<AdPayCallback>();
			new GameObject("AdVedioCallBack").AddComponent<AdVedioCallBack>();
		}
		Application.LoadLevel(GameHelper.SCENE_GARAGE);
	}

	public static void Loading()
	{
		new GameObject("SceneLoading").AddComponent<SceneLoading>();
	}

	public static void Garage()
	{
		// SceneMainMenu is both the controller Root hands to UIStateManager as sceneController and
		// the parent of the car models.
		SceneMainMenu scene = new GameObject("SceneMainMenu").AddComponent<SceneMainMenu>();
		// One model per car index, 0 to MAX_CAR_COUNT - 1, each a child with a Renderer and a
		// ShaderReaderNew.
		scene.carModels = new GameObject[Var.MAX_CAR_COUNT];
		for (int i = 0; i < scene.carModels.Length; i++)
		{
			scene.carModels[i] = Add<Renderer>(scene, "car" + i).gameObject;
			scene.carModels[i].AddComponent<ShaderReaderNew>();
		}
		// UIStateManager files every UIState and Dialog under this root by Key() when it wakes, so
		// every state and dialog below must be a child of ui.
		Transform ui = Root(scene);

		// The object name is for the hierarchy only: the manager finds this state by Key(), so
		// "UIMainMenu" need not match it.
		UIMainMenuState menu = State<UIMainMenuState>(ui, "UIMainMenu");
		Transform c = Container(menu);
		// Button names are what the click listener reports to UIEventManager, so screen handlers
		// match on these exact strings.
		Button(c, "btModeCareer");
		Button(c, "btShop");
		Button(c, "btUpgrade");
		Button(c, "btPaint");
		Button(c, "CarShop");
		menu.textCarName = Label(c, "textCarName");
		menu.textCarRank = Label(c, "textCarRank");
		menu.moreGameNotice = Sprite(Button(c, "btMoreGame"), "notice").gameObject;
		menu.buttonFreeVideo = Button(c, "btFreeGold");
		menu.specialOffer = Button(c, "btSpecialOffer").gameObject;
		menu.textTimeCountingDown = Label(menu.specialOffer.transform, "textTime");

		UIModeCareerState career = State<UIModeCareerState>(ui, "UIModeCareer");
		Container(career);
		career.seasonCurrent = new UISprite[5];
		// The mission panel is built at the scene root, outside ui, and handed to Host.Prefab; the
		// career screen reaches it only through missionPanelPrefab.
		GameObject panel = new GameObject("missionPanel");
		Transform title = Node(panel.transform, "ui_careertitle_bg");
		Button(title, "btSeasonPre");
		Button(title, "btSeasonNext");
		Label(title, "name");
		Label(title, "starGot");
		for (int i = 0; i < 5; i++)
		{
			Sprite(title, "bar" + i);
		}
		Add<UIGrid>(Add<UIPanel>(panel.transform, "PanelClip"), "Grid");
		Label(panel.transform, "textSeasonInfo");
		Label(Button(panel.transform, "buttonBuy"), "textCoin");
		Host.Prefab(panel);
		career.missionPanelPrefab = panel;
		// Button(null, ...) puts the mission item at the scene root too, since Add passes a null
		// parent through to Node.
		Transform item = Button(null, "btMissionDetail").transform;
		Sprite(item, "bg");
		Sprite(item, "raceType");
		Label(Sprite(item, "title"), "Label");
		Label(item, "textLevel");
		Label(item, "textRaceType");
		Label(item, "textSceneName");
		Sprite(item, "rank");
		Sprite(item, "mask");
		Label(Sprite(item, "lock"), "textLock");
		Transform stars = Node(item, "stars");
		for (int i = 1; i < 4; i++)
		{
			Sprite(stars, "star" + i);
		}
		DownloadProgress progress = item.gameObject.AddComponent<DownloadProgress>();
		Transform download = Node(item, "textDownload");
		progress.progressSprite = Sprite(download, "progress");
		progress.textPercentage = Label(download, "textPercentage");
		progress.progressCircle = Sprite(download, "progressCircle").transform;
		Host.Prefab(item.gameObject);
		career.btMissionDetailPrefab = item.gameObject;

		// Shop adds the shop and achievement states; Race calls it as well, so both scenes have
		// them.
		Shop(ui);

		UICarShopState carShop = State<UICarShopState>(ui, "UICarShop");
		c = Container(carShop);
		// Stats sets fields by name, so UICarShopState must declare public fields with exactly
		// those names or Field throws.
		Stats(carShop, c);
		carShop.buttonPre = Button(carShop, "btPre").gameObject;
		carShop.buttonNext = Button(carShop, "btNext").gameObject;
		carShop.priceContainer = Node(c, "price").gameObject;
		carShop.carPriceType = Sprite(carShop.priceContainer.transform, "priceType");
		carShop.carPrice = Label(carShop.priceContainer.transform, "carPrice");
		carShop.carPriceA = Label(carShop.priceContainer.transform, "carPriceA");
		carShop.carPriceB = Label(carShop.priceContainer.transform, "carPriceB");
		carShop.buttonBuy = Button(c, "btBuy").gameObject;
		carShop.buttonEquip = Button(c, "btEquip").gameObject;
		carShop.buttonEquipText = Label(carShop.buttonEquip.transform, "Label");
		carShop.buttonUpgrade = Button(c, "btUpgrade").gameObject;
		carShop.buttonPaint1 = Button(c, "btPaint1").gameObject;
		carShop.buttonPaint2 = Button(c, "btPaint2").gameObject;
		Button(c, "UICarShop");

		UICarUpgradeState upgrade = State<UICarUpgradeState>(ui, "UICarUpgrade");
		c = Container(upgrade);
		Stats(upgrade, c);
		upgrade.buttonFreeVideo = Button(c, "btFreeGold");
		// The parts get their own Container under a "parts" node, apart from the stats Container;
		// Container accepts any Component, a Transform included.
		Transform parts = Container(Node(upgrade.transform, "parts"));
		// Four rows, part0 to part3, one for each part number 0 to 3 that UserCarData keeps levels
		// for.
		upgrade.carParts = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			// Rows and speed-up buttons are made with Btn, so they carry no ButtonClickListener.
			Transform part = Btn(parts, "part" + i).transform;
			Transform speedup = Btn(part, "buttonSpeedup").transform;
			Label(speedup, "Label");
			Sprite(speedup, "Sprite");
			Label(part, "level");
			Label(part, "time");
			upgrade.carParts[i] = part;
		}

		UIViewCarState view = State<UIViewCarState>(ui, "UIViewCar");
		Button(view, "showColorPalette");
		view.colorPalette = Node(view.transform, "colorPalette").gameObject;
		// Paint indices start at 1 and stop at the first index ShaderDataNewManager has no
		// parameter for, so a gap ends the palette early and a missing index 1 leaves it empty.
		for (int i = 1; ShaderDataNewManager.Instance.HaveShaderParameter(i); i++)
		{
			// buttonId carries the paint index: btColor3 has buttonId 3, which UIViewCarState
			// passes on as the ChangeColor argument.
			Button(view.colorPalette.transform, "btColor" + i).GetComponent<ButtonClickListener>().buttonId = i;
		}

		Settings(ui);
		Rate(ui);
		Promote(ui);
		DialogExit exit = Dlg<DialogExit>(ui, "DialogExit");
		// Label's third argument sets the starting text; labels built without it start empty.
		exit.title = Label(exit, "title", "EXIT GAME?").gameObject;
		exit.buttonExit = Btn(exit, "btExit").gameObject;
		exit.buttonMoreGame = Btn(exit, "btExitMoreGame").gameObject;
		exit.buttonCancel = Btn(exit, "btExitCancel").gameObject;
		DailyBonusManager bonus = Dlg<DailyBonusManager>(ui, "DialogDailyBonus");
		bonus.buttonClose = Btn(bonus, "btBonusClose").gameObject;
		bonus.buttonBonus = new Transform[7];
		for (int i = 0; i < 7; i++)
		{
			Transform day = Node(bonus.transform, "day" + (i + 1));
			Sprite(day, "bg");
			Sprite(day, "bg2");
			Sprite(day, "image");
			Label(day, "title");
			Label(day, "price");
			Btn(day, "button");
			bonus.buttonBonus[i] = day;
		}
		DialogDemo demo = Dlg<DialogDemo>(ui, "DialogDemo");
		demo.buttonClose = Btn(demo, "btDemoClose");
	}

	public static void Race()
	{
		// GameScene is the race's controller, so RunFunction messages from the race screens reach
		// it through sceneController.
		GameScene scene = new GameObject("GameScene").AddComponent<GameScene>();
		// Four cars: index 0 is the player, 1 to 3 are AI, each starting at rank i + 1 and 3 units
		// apart on x, so car2 is rank 3 at x 6.
		scene.cars = new XCarController[4];
		for (int i = 0; i < scene.cars.Length; i++)
		{
			XCarController car = Add<XCarController>(null, "car" + i);
			car.playerId = i;
			car.isAICar = i > 0;
			car.playerName = i == 0 ? "YOU" : "AI " + i;
			car.currentRank = i + 1;
			car.transform.position = new Vector3(i * 3f, 0f, 0f);
			scene.cars[i] = car;
		}
		Camera main = Add<Camera>(null, "Main Camera");
		main.tag = "MainCamera";
		main.transform.position = new Vector3(0f, 3f, -10f);

		ArrowCollection arrows = Add<ArrowCollection>(null, "Arrows");
		// Two plain arrows and one animated arrow whose Animation gets a looping clip, registered
		// under the clip's own name.
		arrows.arrowNormalArray = new GameObject[] { Add<Renderer>(arrows, "arrow0").gameObject, Add<Renderer>(arrows, "arrow1").gameObject };
		arrows.arrowAnimationArray = new Animation[] { Add<Animation>(arrows, "arrowAnimated") };
		arrows.arrowAnimationArray[0].gameObject.AddComponent<Renderer>();
		arrows.arrowAnimationArray[0].AddClip(new AnimationClip { name = "zhishiUVReverse", wrapMode = WrapMode.Loop }, "zhishiUVReverse");
		FXManager fx = Add<FXManager>(null, "FXManager");
		fx.stikeObjectPooling = Pool(fx, "spark");
		fx.carDestroyPooling = Pool(fx, "explosion");
		fx.nosParticleBluePooling = Pool(fx, "NOSBlue");
		fx.nosParticleYellowPooling = Pool(fx, "NOSYellow");
		fx.particleSpeedLine = Add<ParticleSystem>(fx, "speedLine");
		Add<GUITexture>(null, "vignette").gameObject.AddComponent<GUITextureColor>().color = new Color(1f, 1f, 1f, 0.5f);
		Add<DontDestroyed>(null, "DontDestroyed");

		Transform ui = Root(scene);
		// The loading state needs only its tap-to-start button; the running and destroy states get
		// no children.
		Button(State<UIGameLoading>(ui, "UIGameLoading"), "btTapToStart");
		State<UIGameRunning>(ui, "UIGameRunning");
		State<UIDestroySelf>(ui, "UIDestroySelf");

		UIGamePause pause = State<UIGamePause>(ui, "UIGamePause");
		Transform c = Container(pause);
		pause.buttonResume = Button(c, "btPauseResume");
		pause.buttonRestart = Button(c, "btPauseRestart");
		pause.buttonQuit = Button(c, "btPauseQuit");
		pause.buttonMusic = Button(c, "btMusic");
		pause.buttonSound = Button(c, "btSound");
		pause.buttonDirectionGuide = Button(c, "btDirection");
		pause.buttonControl0 = Button(c, "btControl0");
		pause.buttonControl1 = Button(c, "btControl1");
		Sprite(pause.buttonControl0, "Sprite");
		Sprite(pause.buttonControl1, "Sprite");
		pause.textTask = new UILabel[3];
		pause.spriteTaskStar = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			pause.textTask[i] = Label(c, "task" + i);
			pause.spriteTaskStar[i] = Sprite(pause.textTask[i], "star").gameObject;
		}

		UIGameOver over = State<UIGameOver>(ui, "UIGameOver");
		// Six rows, player0 to player5, more than the four cars built above; each has number,
		// name, time and background children.
		over.playerRanks = new GameObject[6];
		for (int i = 0; i < over.playerRanks.Length; i++)
		{
			Transform row = Add<UIWidget>(over, "player" + i).transform;
			Label(row, "no");
			Label(row, "name");
			Label(row, "time");
			Sprite(row, "bg");
			over.playerRanks[i] = row.gameObject;
		}
		over.spriteRank = Sprite(over, "spriteRank");
		over.spriteRaceType = Sprite(over, "spriteRaceType");
		over.textTask = new UILabel[3];
		over.spriteStar = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			over.textTask[i] = Label(over, "task" + i);
			over.spriteStar[i] = Sprite(over.textTask[i], "star");
		}
		over.spriteRewardCoin = Sprite(over, "spriteRewardCoin");
		over.textRewardCoin = Label(over, "textRewardCoin");
		over.spriteRewardGold = Sprite(over, "spriteRewardGold");
		over.textRewardGold = Label(over, "textRewardGold");
		// UIGameOver keeps each button's UISprite, which Btn put on the same GameObject as the
		// UIButton.
		over.buttonRetry = Button(over, "btGameRetry").GetComponent<UISprite>();
		over.buttonNext = Button(over, "btGameNext").GetComponent<UISprite>();
		over.buttonMenu = Button(over, "btGameMenu").GetComponent<UISprite>();
		over.buttonSpecialOffer = Button(over, "btSpecialOffer").GetComponent<UISprite>();
		over.textSpecialTimeCounting = Label(over.buttonSpecialOffer, "textTime");
		over.buttonFreeVideo = Button(over, "btFreeGold");
		Button(over, "btGameStore");

		Shop(ui);
		Settings(ui);
		Rate(ui);
		Promote(ui);

		// CarRanker is a UI child, not a state, with an orthographic camera and one hidden rank
		// sprite per car.
		CarRanker ranker = Add<CarRanker>(ui, "CarRanker");
		ranker.uiCamera3D = Add<Camera>(ranker, "Camera");
		ranker.uiCamera3D.orthographic = true;
		// Sized from scene.cars, so a different car count above still gives one marker per car.
		ranker.carRank = new UISprite[scene.cars.Length];
		for (int i = 0; i < ranker.carRank.Length; i++)
		{
			ranker.carRank[i] = Sprite(ranker, "carRank" + i);
			ranker.carRank[i].gameObject.SetActive(false);
		}
		WarnDirection warn = Add<WarnDirection>(ui, "WarnDirection");
		warn.directionWarning = Sprite(warn, "directionWarning").gameObject;
		warn.directionWarning.SetActive(false);
		XTextureButton nitro = Add<XTextureButton>(ui, "btNitro");
		nitro.gameObject.AddComponent<UITexture>();
		nitro.children = new UIWidget[] { Sprite(nitro, "icon") };
	}

	/// <summary>
	/// The screens the top bar's coin, gold and achievement buttons open.
	/// </summary>
	private static void Shop(Transform ui)
	{
		UIShopState shop = State<UIShopState>(ui, "UIShop");
		Transform c = Container(shop);
		// Six shop items, buttonShop0 to buttonShop5, each with an image sprite and a count label.
		shop.buttonShop = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			shop.buttonShop[i] = Button(c, "buttonShop" + i).transform;
			Sprite(shop.buttonShop[i], "image");
			Label(shop.buttonShop[i], "count");
		}
		State<UIAchievementState>(ui, "UIAchievement");
	}

	private static void Settings(Transform ui)
	{
		DialogSettings d = Dlg<DialogSettings>(ui, "DialogSetting");
		d.buttonMusic = Btn(d, "btSettingMusic");
		d.buttonSound = Btn(d, "btSettingSound");
		d.buttonNotification = Btn(d, "btSettingNotification");
		d.buttonDirectionGuide = Btn(d, "btSettingDirection");
		d.buttonCredits = Btn(d, "btSettingCredits");
		d.buttonControl0 = Btn(d, "btSettingControl0");
		d.buttonControl1 = Btn(d, "btSettingControl1");
		d.buttonClose = Btn(d, "btSettingClose");
		Sprite(d.buttonControl0, "Sprite");
		Sprite(d.buttonControl1, "Sprite");
	}

	private static void Rate(Transform ui)
	{
		DialogRate d = Dlg<DialogRate>(ui, "DialogRate");
		d.buttonRate = Btn(d, "btRate");
		d.buttonClose = Btn(d, "btRateClose");
	}

	private static void Promote(Transform ui)
	{
		DialogPromote d = Dlg<DialogPromote>(ui, "DialogPromote");
		d.textureSpecialOffer = Add<UITexture>(d, "textureSpecialOffer");
		d.textCountingDown = Label(d, "textCountingDown");
		d.buttonBuy = Btn(d, "btPromoteBuy").gameObject;
		d.buttonCancel = Btn(d, "btPromoteCancel").gameObject;
	}

	/// <summary>
	/// The UI root: state and event managers, and the top bar.
	/// </summary>
	private static Transform Root(Component controller)
	{
		GameObject ui = new GameObject("UI");
		// Both managers share this GameObject, and each wakes as the Singleton instance for its
		// type, so a newly loaded scene's managers replace the last scene's.
		ui.AddComponent<UIStateManager>().sceneController = controller.gameObject;
		ui.AddComponent<UIEventManager>();
		// Both managers look up this TopBar with GetComponentInChildren when they wake, so it must
		// stay under ui.
		UITopBar bar = Add<UITopBar>(ui.transform, "TopBar");
		bar.textCoin = Label(TopButton(bar, "ui_TopMenu_Coin"), "textCoin").gameObject.AddComponent<CoinAdder>();
		bar.textGold = Label(TopButton(bar, "ui_TopMenu_Gold"), "textGold").gameObject.AddComponent<CoinAdder>();
		bar.achievementNotCollected = Sprite(TopButton(bar, "ui_TopMenu_Achievement"), "notice").gameObject;
		bar.buttonSetting = TopButton(bar, "ui_TopMenu_Setting").gameObject;
		bar.buttonBack = TopButton(bar, "btBack").gameObject;
		bar.buttonMainMenu = TopButton(bar, "btTopbarMenu").gameObject;
		bar.namePlayer = Node(bar.transform, "namePlayer").gameObject;
		bar.textNamePlayer = Label(bar.namePlayer.transform, "text", "PLAYER");
		bar.nameState = Node(bar.transform, "nameState").gameObject;
		bar.textNameState = Label(bar.nameState.transform, "text");
		return ui.transform;
	}

	/// <summary>
	/// The stat rows both car screens carry, set by field name as a scene file does.
	/// </summary>
	private static void Stats(Component state, Transform parent)
	{
		Field(state, "carName", Label(parent, "carName"));
		Field(state, "carRank", Label(parent, "carRank"));
		Field(state, "carTotal", Label(parent, "carTotal"));
		// Names are built from strings: carParametera to carParameterd for values and, for bars,
		// e.g. carParameterProcessb1 for row b, bar 1.
		foreach (char k in "abcd")
		{
			Transform row = Node(parent, "stat" + k);
			Field(state, "carParameter" + k, Label(row, "value"));
			for (int j = 0; j < 3; j++)
			{
				Field(state, "carParameterProcess" + k + j, Sprite(row, "bar" + j));
			}
		}
	}

	private static void Field(object target, string name, object value)
	{
		// GetField sees public fields only; a missing name gives null, so SetValue throws, and a
		// value of the wrong type throws too.
		target.GetType().GetField(name).SetValue(target, value);
	}

	private static T State<T>(Transform ui, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = ui;
		// Deactivated before AddComponent, so the component's Awake waits until the object is
		// first activated; UIStateManager still finds it through GetComponentsInChildren(true).
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	private static T Dlg<T>(Transform ui, string name) where T : Dialog
	{
		return State<T>(ui, name);
	}

	/// <summary>
	/// A "Container" child with the Animation the states play in and out.
	/// </summary>
	private static Transform Container(Component state)
	{
		return Add<Animation>(state, "Container").transform;
	}

	private static Transform Node(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.transform;
	}

	private static T Add<T>(Component parent, string name) where T : Component
	{
		// A null parent component is passed on as a null Transform, which is how prefabs and race
		// objects end up at the root.
		return Node(parent == null ? null : parent.transform, name).gameObject.AddComponent<T>();
	}

	private static UILabel Label(Component parent, string name, string text = "")
	{
		UILabel label = Add<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	private static UISprite Sprite(Component parent, string name)
	{
		UISprite sprite = Add<UISprite>(parent, name);
		// spriteName is set to the object name, so bar0 shows the sprite "bar0".
		sprite.spriteName = name;
		return sprite;
	}

	/// <summary>
	/// A button whose owner wires its click listener (GameHelper.InitButtonClickListener).
	/// </summary>
	private static UIButton Btn(Component parent, string name)
	{
		// Every button is a UISprite and a UIButton on one GameObject, which is why
		// GetComponent<UISprite> on a button's object finds its sprite.
		return Sprite(parent, name).gameObject.AddComponent<UIButton>();
	}

	/// <summary>
	/// A plain button: its click goes to UIEventManager by name.
	/// </summary>
	private static UIButton Button(Component parent, string name)
	{
		UIButton button = Btn(parent, name);
		button.gameObject.AddComponent<ButtonClickListener>();
		return button;
	}

	private static UISprite TopButton(Component bar, string name)
	{
		UISprite sprite = Sprite(bar, name);
		sprite.gameObject.AddComponent<UITopButton>();
		return sprite;
	}

	private static ObjectPooling Pool(Component fx, string name)
	{
		ObjectPooling pool = Add<ObjectPooling>(fx, name);
		// The prefab is a separate root object of the same name, not a child of the pool, and goes
		// to Host.Prefab.
		pool.prefab = Add<ParticleSystem>(null, name).gameObject;
		Host.Prefab(pool.prefab);
		return pool;
	}
}
