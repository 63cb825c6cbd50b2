/*
 * Shows a seven-slot daily reward dialog and pays out the current day's reward when its claim
 * button is pressed. Awake caches each slot's child widgets and fills in the day number, amount
 * and coin icon from Var's reward tables. Init runs ShowDailyBonus, which reads the pending day
 * from Platform and paints every slot through SetBg. OnButtonClick either closes the dialog or
 * credits the reward, advances the platform counter and sets bonusIndex to -1, so a second press
 * pays nothing. Dismiss turns the top bar animation back on after ShowDailyBonus hid it.
 */
using UnityEngine;

public class DailyBonusManager : Dialog, OnButtonClickListener
{
	/// <summary>
	/// Day states passed to SetBg: claimed, claimable now, still to come.
	/// </summary>
	private const int CLAIMED = 0;
	private const int CLAIMING = 1;
	private const int TOCLAIM = 2;
	public static string DialogName = "DialogDailyBonus";
	public GameObject buttonClose;
	public Transform[] buttonBonus;
	/// <summary>
	/// Set from buttonBonus.Length; every per-day array below has this length, and slot i is day i
	/// + 1.
	/// </summary>
	private int dayCount;
	private UILabel[] dayTitle;
	private UILabel[] dayPrice;
	private UISprite[] dayImage;
	private UISprite[] dayBgImage;
	private UIButton[] buttonClaim;
	/// <summary>
	/// Slot of the reward claimable now, 0 to 6, or -1 when nothing is pending or it was already
	/// claimed while this dialog was open.
	/// </summary>
	private int bonusIndex;
	
	public override void Awake()
	{
		base.Awake();
		// The close button uses id 100, outside the day ids 0 to dayCount - 1, so OnButtonClick
		// can tell the two kinds apart.
		GameHelper.InitButtonClickListener(buttonClose, 100, this);
		dayCount = buttonBonus.Length;
		dayImage = new UISprite[dayCount];
		dayPrice = new UILabel[dayCount];
		dayTitle = new UILabel[dayCount];
		buttonClaim = new UIButton[dayCount];
		dayBgImage = new UISprite[dayCount];
		for (int i = 0; i < dayCount; i++)
		{
			// A missing slot is skipped and its entries in the cached arrays stay null.
			if (buttonBonus[i] == null)
			{
				continue;
			}
			UISprite image = buttonBonus[i].FindChild("image").GetComponent<UISprite>();
			dayImage[i] = buttonBonus[i].FindChild("bg").GetComponent<UISprite>();
			dayBgImage[i] = buttonBonus[i].FindChild("bg2").GetComponent<UISprite>();
			dayPrice[i] = buttonBonus[i].FindChild("price").GetComponent<UILabel>();
			dayTitle[i] = buttonBonus[i].FindChild("title").GetComponent<UILabel>();
			buttonClaim[i] = buttonBonus[i].FindChild("button").GetComponent<UIButton>();
			dayTitle[i].text = "DAY " + (i + 1);
			// Var.dailyReward and Var.dailyRewardType are indexed by slot, so they need at least
			// dayCount entries.
			dayPrice[i].text = string.Empty + Var.dailyReward[i];
			// A coin reward shows silver coins; any other type shows gold.
			image.spriteName = ((Var.dailyRewardType[i] != MONEY_TYPE.TYPE_COIN) ? "ICON_goldCoins_2" : "ICON_silverCoins_1");
			// Each claim button reports its slot index as buttonId.
			GameHelper.InitButtonClickListener(buttonClaim[i], i, this);
		}
		isCancellable = false;
	}
	
	public override string Key()
	{
		return DialogName;
	}
	
	public override void Init(int panelDepth)
	{
		base.Init(panelDepth);
		ShowDailyBonus();
	}
	
	public void ShowDailyBonus()
	{
		// -1 means nothing to claim; any other value is a running day count that is reduced modulo
		// 7 to a slot.
		bonusIndex = Platform.GetBonusCount();
		GameHelper.isShowingDailyBonus = true;
		Debug.Log("---bonus dialog init: " + bonusIndex);
		if (bonusIndex == -1)
		{
			// Example: 9 days already claimed gives 9 % 7 = 2, so slots 0 to 2 show claimed and
			// slots 3 to 6 show still to come.
			int dayAlreadyGot = Platform.GetBonusAlreadyGot() % 7;
			for (int i = 0; i < buttonBonus.Length; i++)
			{
				SetBg(dayImage[i], dayBgImage[i], i, (i > dayAlreadyGot) ? TOCLAIM : CLAIMED);
				GameHelper.SetActive(buttonClaim[i], false);
			}
		}
		else
		{
			// Example: a count of 8 gives slot 1, so slot 0 shows claimed, slot 1 is claimable and
			// slots 2 to 6 are still to come.
			bonusIndex %= 7;
			// The top bar animation stays hidden only while a reward is on offer; Dismiss shows it
			// again.
			Singleton<UIStateManager>.Instance.ShowTopBarAnimation(false);
			SetBg(dayImage[bonusIndex], dayBgImage[bonusIndex], bonusIndex, CLAIMING);
			GameHelper.SetActive(buttonClaim[bonusIndex], true);
			for (int i = 0; i < buttonBonus.Length;i++)
			{
				if (i == bonusIndex)
				{
					continue;
				}
				// The current slot is skipped above, so in practice only slots after it get
				// TOCLAIM.
				SetBg(dayImage[i], dayBgImage[i], i, (i >= bonusIndex) ? TOCLAIM : CLAIMED);
				GameHelper.SetActive(buttonClaim[i], false);
			}
		}
	}
	
	/// <summary>
	/// Day 1 has no upcoming art, so any unclaimed status shows its "now" look. Day 7 has its own
	/// sprites; the other days share the day-2 set.
	/// </summary>
	private void SetBg(UISprite sprite, UISprite sprite2, int index, int status)
	{
		if (index == 0)
		{
			sprite.spriteName = ((status != CLAIMED) ? "BG_day1now" : "BG_day1get");
			sprite2.spriteName = ((status != CLAIMED) ? "BG_2" : "BG_1");
		}
		else if (index == 6)
		{
			if (status == CLAIMED)
			{
				sprite.spriteName = "BG_day7get";
				sprite2.spriteName = "BG_1";
				return;
			}
			sprite.spriteName = ((status != CLAIMING) ? "BG_day7" : "BG_day7now");
			sprite2.spriteName = ((status != CLAIMING) ? "BG_3" : "BG_2");
		}
		else
		{
			// For days 2 to 6, CLAIMED maps to BG_day2get/BG_1, CLAIMING to BG_day2now/BG_2 and
			// TOCLAIM to BG_day2/BG_3.
			sprite.spriteName = ((status != CLAIMED) ? ((status != CLAIMING) ? "BG_day2" : "BG_day2now") : "BG_day2get");
			sprite2.spriteName = (status != CLAIMED) ? ((status != CLAIMING) ? "BG_3" : "BG_2") : "BG_1";
		}
	}
	
	public void OnButtonClick(string buttonName, int buttonId)
	{
		Debug.Log("on button click: " + buttonId);
		if (buttonId == 100)
		{
			SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press, true, false);
			Dismiss();
			return;
		}
		// The reward paid is the one at bonusIndex, not at buttonId. Requiring bonusIndex >= 0
		// means a press after claiming, or when nothing was pending, pays nothing.
		if (buttonId >= 0 && buttonId < dayCount && bonusIndex >= 0)
		{
			Platform.FlurryLogEventMap("View", "daily_bonus", string.Empty + bonusIndex);
			SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press, true, false);
			GameHelper.SetActive(buttonClaim[bonusIndex], false);
			// The money is saved before Platform.SetBonusCount advances the stored counter.
			GamePreferences.Instance.SaveMoney(Var.dailyRewardType[bonusIndex], Var.dailyReward[bonusIndex]);
			Platform.SetBonusCount();
			SetBg(dayImage[bonusIndex], dayBgImage[bonusIndex], bonusIndex, CLAIMED);
			// Once this is reset, any further day press in the same dialog fails the guard above.
			bonusIndex = -1;
		}
	}
	
	public override void Dismiss()
	{
		base.Dismiss();
		Singleton<UIStateManager>.Instance.ShowTopBarAnimation(true);
	}
}
