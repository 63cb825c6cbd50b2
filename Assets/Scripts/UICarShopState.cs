/*
 * Drives the car-shop screen, which pages through cars one at a time and shows the chosen car's
 * stats, price and the buttons that fit whether it is owned. ChangeCar is the central refresh:
 * Enter, the paging coroutine, equipping and buying all end by calling it, so the labels, bars and
 * buttons always reflect the saved data. The static carIndexShow keeps the last shown car between
 * visits. Enter registers OnButtonClick with the UIEventManager, and Exit unregisters it, so
 * clicks reach this state only while it is active.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class UICarShopState : UICoroutineState
{
	/// <summary>
	/// Full pixel width of a stat bar; each bar maps a stat range onto 0..210 pixels.
	/// </summary>
	private const float PROGRESS_WIDTH = 210f;
	public static new string StateName = "UICarShopState";
	public static int CAR_SHOP_STATE = 0;
	public GameObject buttonPre;
	public GameObject buttonNext;
	public UILabel carName;
	public UILabel carRank;
	public UILabel carTotal;
	public UILabel carPrice;
	public UILabel carPriceA;
	public UILabel carPriceB;
	public UILabel buttonEquipText;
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
	public UISprite carPriceType;
	public GameObject priceContainer;
	public GameObject buttonEquip;
	public GameObject buttonPaint1;
	public GameObject buttonUpgrade;
	public GameObject buttonBuy;
	public GameObject buttonPaint2;

	private Animation containerAnimation;
	private UserCarData data;
	private DataCar carData;
    private int carIndex;
	/// <summary>
	/// Static, so the car last shown is kept when the state is left and is shown again by Enter.
	/// </summary>
	public static int carIndexShow = 0;


	private void ChangeCar(int carIndex)
	{
		// A negative index leaves the screen unchanged instead of loading data.
		if (carIndex < 0)
			return;
		this.carIndex = carIndex;
		carIndexShow = carIndex;
		// A car with no saved entry gets a fresh UserCarData, so unowned cars still have stats and
		// a price to show.
		data = GamePreferences.Instance.GetUserCarData (carIndex);
		if (data == null) {
			data = new UserCarData (carIndex);
			carData = data.GetCarData ();
		} else {
			carData = data.GetCarData ();
		}

		if (data.owned) {
			NGUITools.SetActive(buttonBuy,false);
			NGUITools.SetActive(priceContainer, false);
			NGUITools.SetActive(buttonPaint2, false);
			NGUITools.SetActive(buttonUpgrade, true);
			NGUITools.SetActive(buttonPaint1, true);
			NGUITools.SetActive(buttonEquip, true);
			// Among owned cars, the one the user currently drives reads RACING; any other reads
			// EQUIP.
			if (ItemManager.Instance.GetUser ().GetCarIndex () == carIndex) {
				buttonEquipText.text = "RACING";
			} else {
				buttonEquipText.text = "EQUIP";
			}
		} else {
			NGUITools.SetActive(buttonBuy, true);
			NGUITools.SetActive(priceContainer, true);
			NGUITools.SetActive(buttonPaint2, true);
			NGUITools.SetActive(buttonUpgrade, false);
			NGUITools.SetActive(buttonPaint1, false);
			NGUITools.SetActive(buttonEquip, false);
		}

		carName.text = carData.carName;
		carRank.text = carData.carLevel;

		// The price is refreshed only for unowned cars, because the price container is hidden for
		// owned ones.
		if (!data.owned) {
			carPrice.text = "" + carData.buyPrice;
			carPrice.color = Color.white;
			GameHelper.SetActive(carPrice, true);
			GameHelper.SetActive(carPriceA, false);
			GameHelper.SetActive(carPriceB, false);
		}
		// The index is zero-based, so car index 0 shows as "1/MAX_CAR_COUNT".
		carTotal.text = "" + (carData.index + 1) + "/" + Var.MAX_CAR_COUNT;
		carPriceType.spriteName = carData.buyType == MONEY_TYPE.TYPE_COIN ? "ICON_Coin" : "ICON_Gold";
		
		// Each stat has a current bar (slot 2) and a maximum bar (slot 0). The next-level preview
		// (slot 1) is hidden on this screen. Top speed maps 150..350 km/h onto the width: 250 km/h
		// gives 210 * 100 / 200 = 105 px.
		carParametera.text = data.TopSpeed + "km/h";
		carParameterProcessa2.width = (int) (PROGRESS_WIDTH * (data.TopSpeed - 150f) / 200);
		carParameterProcessa0.width = (int) (PROGRESS_WIDTH * (data.TopSpeedMax - 150) / 200f);
		GameHelper.SetActive(carParameterProcessa1, false);
		carParameterb.text = data.MaxAccelTime + "s";
		// Acceleration time is reversed so that a shorter time gives a longer bar across 2..4.5 s:
		// 3 s gives 210 * (1 - 1 / 2.5) = 126 px.
		carParameterProcessb2.width = (int) (PROGRESS_WIDTH * (1 - (data.MaxAccelTime - 2f) / 2.5f));
		carParameterProcessb0.width = (int) (PROGRESS_WIDTH * (1 -(data.MaxAccelTimeMax - 2f) / 2.5f));
		GameHelper.SetActive(carParameterProcessb1, false);
		carParameterc.text = data.NitroAcceleration + "G";
		// Nitro maps 5..11 G; 8 G gives 210 * 3 / 6 = 105 px.
		carParameterProcessc2.width = (int) (PROGRESS_WIDTH * (data.NitroAcceleration - 5f) / 6f);
		carParameterProcessc0.width = (int) (PROGRESS_WIDTH * (data.NitroAccelerationMax - 5f)/ 6f);
		GameHelper.SetActive(carParameterProcessc1, false);
		carParameterd.text = "" + data.ControlScore;
		// The control score maps 100..280; 190 gives 210 * 90 / 180 = 105 px.
		carParameterProcessd2.width = (int) (PROGRESS_WIDTH * (data.ControlScore - 100f) / 180f);
		carParameterProcessd0.width = (int) (PROGRESS_WIDTH * (data.ControlScoreMax - 100f) / 180f);
		GameHelper.SetActive(carParameterProcessd1, false);
	}
	
	/// <summary>
	/// Hides the container, loads the car at SceneMainMenu.carIndex while it is hidden, waits
	/// animTime, then plays the container back in.
	/// </summary>
	IEnumerator PlayAnimation()
	{
		GameHelper.PlayUICenterInOutAnimation (containerAnimation, false, false);
		// Reads SceneMainMenu.carIndex rather than a parameter, so it shows whatever index that
		// field holds after the "ChangeCar" function run just before it.
		this.ChangeCar (SceneMainMenu.carIndex);
		yield return new WaitForSeconds (animTime);
		GameHelper.PlayUICenterInOutAnimation (containerAnimation, true, true);
	}

	public void OnButtonClick(string buttonName, int buttonId)
	{
		switch (buttonName)
		{
		case "btPre":
			SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press, true, false);
			// The step of -1 or 1 goes through the UIStateManager "ChangeCar" function. The
			// coroutine below then reloads the panel from SceneMainMenu.carIndex.
			Singleton<UIStateManager>.Instance.RunFunction("ChangeCar", -1, null);
			// The coroutine runs on the UIEventManager singleton, so it belongs to that object
			// rather than to this state's GameObject.
			Singleton<UIEventManager>.Instance.StartCoroutine(PlayAnimation());
			break;
		case "btNext":
			SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press, true, false);
			Singleton<UIStateManager>.Instance.RunFunction("ChangeCar", 1, null);
			Singleton<UIEventManager>.Instance.StartCoroutine(PlayAnimation());
			break;
		case "btPaint1":
		case "btPaint2":
			// The paint, view, upgrade, equip and buy actions are ignored until SceneMainMenu
			// reports the car is ready.
			if (SceneMainMenu.IsCarReady) {
				SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press, true, false);
				UIViewCarState.IsShowColorPaletteFirst = true;
				GoNextState (UIViewCarState.StateName, null);
			}
			break;

		case "UICarShop":
			if (SceneMainMenu.IsCarReady) {
				SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press, true, false);
				UIViewCarState.IsShowColorPaletteFirst = false;
				GoNextState (UIViewCarState.StateName, null);
			}
			break;

		case "btUpgrade":
			if (SceneMainMenu.IsCarReady) {
				SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press, true, false);
				GoNextState (UICarUpgradeState.StateName, null);
				if (GamePreferences.Instance.TutorialMenu){
					GamePreferences.TutorialStep++;
					Singleton<UIStateManager>.Instance.RunFunction("Tutorial", -1);
				}
			}
			break;

		case "btEquip":
			if (SceneMainMenu.IsCarReady) {
				SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press, true, false);
				// Pressing the button on the car already equipped (labelled RACING) moves on to
				// career mode. On any other car it equips that car, and ChangeCar relabels the
				// button RACING.
				if (ItemManager.Instance.GetUser ().GetCarIndex () == carIndex) {
					SceneMainMenu.carIndex = carIndexShow;
					GoNextState (UIModeCareerState.StateName);
				} else {
					ItemManager.Instance.GetUser ().SetCarIndex (carIndex);
					ChangeCar (carIndex);
				}
			}
			break;

		case "btBuy":
			if (SceneMainMenu.IsCarReady) {
				SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press, true, false);
				if (data != null) {
					int needMoney = carData.buyPrice;
					// If the player lacks the car's currency, they are sent to the shop for that
					// currency type. Otherwise the car is paid for, marked bought, equipped,
					// redrawn and counted for achievements.
					if (GamePreferences.Instance.GetMoney (data.BuyType) < needMoney) {
						UIShopState.SHOP_TYPE = data.BuyType;
						GoNextState (UIShopState.StateName);
					} else {
						Platform.FlurryLogEventMap ("store", "Car_purchase", carData.carCode);
						if (needMoney != carData.buyPrice) {
							Platform.FlurryLogEventMap ("LTO", "LTO_success", carData.carCode);
							Platform.FlurryLogEventMap ("LTO", "LTO_Level(season*1000+level)", "" + GamePreferences.Instance.MaxLevelFinished);
						}
						// The price is deducted before BuyCar records ownership. After that,
						// ChangeCar swaps the buy and price controls for the owned set.
						GamePreferences.Instance.SaveMoney (data.BuyType, -needMoney); 
						GamePreferences.Instance.BuyCar (carIndex);
						ItemManager.Instance.GetUser ().SetCarIndex (carIndex);
						ChangeCar (carIndex);
						DataLoader.UpdateAchievementStatus ();
					}
				}
			} 
			break;
		}
	}
		
	public override string Key()
	{
		return StateName;
	}

	public override void Enter(UIState preState, bool isBack, params object[] objects)
	{
		// Looks up the animation once and caches it for the later in and out animations.
		if (containerAnimation == null)
			containerAnimation = transform.FindChild ("Container").GetComponent<Animation> ();
		GameHelper.PlayUICenterInOutAnimation (containerAnimation, true, true);
		NGUITools.SetActive(buttonPre, true);
		NGUITools.SetActive(buttonNext, true);
		NGUITools.SetActive(gameObject, true);
		// Outside the menu tutorial, any alpha tween on the upgrade button is removed and the
		// button is set fully opaque.
		if(buttonUpgrade!=null && !GamePreferences.Instance.TutorialMenu){
			TweenAlpha ta = buttonUpgrade.GetComponent<TweenAlpha>();
			if(ta){
				Destroy(ta);
			}
			buttonUpgrade.GetComponent<UIWidget>().alpha = 1f;
		}
		// The panel shows the remembered carIndexShow, and the same index is passed to "ShowCar"
		// so the displayed model matches.
		ChangeCar (carIndexShow);
		Singleton<UIStateManager>.Instance.RunFunction("ShowCar", carIndexShow, null);
		Singleton<UIEventManager>.Instance.RegisterListener(OnButtonClick);
	}
	
	public override void PreExit(UIState nextState, bool isBack, params object[] objects)
	{
		// Starts the outward animation ahead of Exit, which then deactivates the object.
		Singleton<UIStateManager>.Instance.ShowTopBarAnimation(false);
		GameHelper.PlayUICenterInOutAnimation (containerAnimation, false, false);
	}
	
	public override void Exit(UIState nextState, bool isBack, params object[] objects)
	{
		NGUITools.SetActive(buttonPre, false);
		NGUITools.SetActive(buttonNext, false);
		NGUITools.SetActive(gameObject, false);
		Singleton<UIEventManager>.Instance.UnRegisterListener(OnButtonClick);
	}
	
	public override void HandleKeyUp(KeyCode keyCode)
	{
		// Back is blocked while the menu tutorial runs. Otherwise Escape returns to the previous
		// state, or to the main menu if there is none.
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
