using UnityEngine;

public class UIGamePause : UICoroutineState {
	public static string StateName = "UIGamePause";
	#region values
	public UIButton buttonMusic;
	public UIButton buttonSound;
	public UIButton buttonDirectionGuide;
	public UIButton buttonControl0;
	public UIButton buttonControl1;
	public UIButton buttonResume;
	public UIButton buttonRestart;
	public UIButton buttonQuit;
	
	public UILabel[] textTask;
	public GameObject[] spriteTaskStar;
	// 控制栏sprite
	private Transform spriteControl0;
	private Transform spriteControl1;
	
	private Transform container;
	private Animation containerAnimation;
	#endregion
	
	#region button click
	public void OnButtonClick(string buttonName, int buttonId) {
		switch(buttonName){
		case "btPauseRestart":
			SoundManager.PlaySound((int)SoundConfig.BUTTON_OTHER);
			GoNextState(UIGameRunning.StateName);
			Singleton<UIStateManager>.Instance.RunFunction("GameResume");
			Singleton<UIStateManager>.Instance.RunFunction("StartGame");
			break;
		case "btPauseResume":
			SoundManager.PlaySound((int)SoundConfig.BUTTON_OTHER);
			Singleton<UIStateManager>.Instance.RunFunction("GameResume");
			GoNextState(UIGameRunning.StateName);
			break;
		case "btPauseQuit":
			SoundManager.PlaySound((int)SoundConfig.BUTTON_OTHER);
			Singleton<UIStateManager>.Instance.RunFunction("LeaveGameScene");
			GamePreferences.Instance.TutorialGame0 = false;
			
			GameHelper.SCENE_NEXT = GameHelper.SCENE_GARAGE;
			GameHelper.STATE_MENU = (int)UIStatesConfig.MODE_MENU;
			UIModeCareerState.seasonIndex = ItemManager.seasonIndex;
			Application.LoadLevel(GameHelper.SCENE_LOADING);
			Platform.ShowUnityAds ((int)AdsConfig.AdSpace.GameOver);
			
			
			break;
		case "btMusic":
			GamePreferences.Instance.IsMusicOn = !GamePreferences.Instance.IsMusicOn;
			MusicManager.SetMusicOn(GamePreferences.Instance.IsMusicOn);
			ResetButtonStatus();
			break;
		case "btSound":
			GamePreferences.Instance.IsSoundOn = !GamePreferences.Instance.IsSoundOn;
			ResetButtonStatus();
			break;
		case "btDirection":
			GamePreferences.Instance.IsDirectionArrowShow = !GamePreferences.Instance.IsDirectionArrowShow;
			ResetButtonStatus();
			break;
		case "btControl0":
			{
				int controlType = GamePreferences.Instance.ControlType;
				if (controlType != UIConfig.ControlType0) {
					GamePreferences.Instance.ControlType = UIConfig.ControlType0;
					ResetButtonStatus();
				}
				break;
			}
		case "btControl1":
			{
				int controlType = GamePreferences.Instance.ControlType;
				if (controlType != UIConfig.ControlType1) {
					GamePreferences.Instance.ControlType = UIConfig.ControlType1;
					ResetButtonStatus();
				}
				break;
			}
		default:
			break;
		}
	}
	#endregion
	
	#region function
	
	void ShowTaskInfo() {
		DataLevel level = ItemManager.Instance.dataLevel;
		if (level == null) {
			for (int i = 0; i < textTask.Length; ++i) {
				GameHelper.SetActive(textTask[i], false);
			}
			return;
		}
		for (int i = 0; i < DataConfig.LEVEL_TASK_NUM; ++i) {
			textTask[i].text = DataLoader.GetTaskDesp(level.taskList[i]);
			GameHelper.SetActive(spriteTaskStar[i], level.taskList[i].isCompleted);
		}
	}
	#endregion
	
	#region override function
	public override string Key() {
		return StateName;
	}
	public override void Enter(UIState preState, bool isBack, params object[] objects) {

	    #if UNITY_ANDROID
	        Adunion4Unity.Instance.ShowFullScreenAd("15");
	    #endif
		
		NGUITools.SetActive(gameObject, true);
		if (containerAnimation == null) {
			container = transform.Find("Container");
			containerAnimation = container.GetComponent<Animation>();
		}
		Platform.ShowFeatureView();
		ShowTaskInfo();
		ResetButtonStatus();
		GameHelper.PlayUICenterInOutAnimation(containerAnimation, true, isBack);
		
		Singleton<UIEventManager>.Instance.RegisterListener(OnButtonClick);
	}
	public override void PreExit(UIState nextState, bool isBack, params object[] objects) {
		Singleton<UIStateManager>.Instance.ShowTopBarAnimation(false);

		GameHelper.PlayUICenterInOutAnimation(containerAnimation, false, isBack);
	}
	
	public override void Exit(UIState nextState, bool isBack, params object[] objects) {
		Platform.HideFeatureView ();
		gameObject.SetActive(false);
		
		Singleton<UIEventManager>.Instance.UnRegisterListener(OnButtonClick);
	}
	public override void HandleKeyUp (KeyCode keyCode) {
		OnButtonClick("btPauseResume", -1);
	}
	#endregion
	
	#region private function
	void ResetButtonStatus() {
		GamePreferences pref = GamePreferences.Instance;
		SetOnOrOff(buttonMusic, "BT_on", "BT_off", pref.IsMusicOn);
		SetOnOrOff(buttonSound, "BT_on", "BT_off", pref.IsSoundOn);
		SetOnOrOff(buttonDirectionGuide, "BT_on", "BT_off", pref.IsDirectionArrowShow);
		if (spriteControl0 == null) {
			spriteControl0 = buttonControl0.transform.FindChild("Sprite");
			spriteControl1 = buttonControl1.transform.FindChild("Sprite");
		}
		
		if (pref.ControlType == UIConfig.ControlType0) {
			GameHelper.SetActive(spriteControl0, true);
			GameHelper.SetActive(spriteControl1, false);
		} else if (pref.ControlType == UIConfig.ControlType1) {
			GameHelper.SetActive(spriteControl0, false);
			GameHelper.SetActive(spriteControl1, true);
		}
	}
	void SetOnOrOff(UIButton button, string onSprite, string offSprite, bool onOrOff) {
		if (onOrOff) {
			button.normalSprite = onSprite;
			button.pressedSprite = onSprite;
			button.hoverSprite = onSprite;
		} else {
			button.normalSprite = offSprite;
			button.pressedSprite = offSprite;
			button.hoverSprite = offSprite;
		}
	}
	#endregion
}
