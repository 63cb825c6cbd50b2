/*
 * Settings dialog that toggles music, sound, notifications and the direction arrow, and chooses
 * between two control types. Each press plays the click sound, changes the value stored in
 * GamePreferences or Platform, then calls ResetButtonStatus, which repaints every button from the
 * stored values rather than from any state of its own. Init also calls ResetButtonStatus, so the
 * dialog shows the current settings each time it opens.
 */
using UnityEngine;

public class DialogSettings : Dialog, OnButtonClickListener
{
	public static string DialogName = "DialogSetting";
	public UIButton buttonMusic;
	public UIButton buttonSound;
	public UIButton buttonNotification;
	public UIButton buttonDirectionGuide;
	public UIButton buttonCredits;
	public UIButton buttonControl0;
	public UIButton buttonControl1;
	public UIButton buttonClose;
	private Transform spriteControl0;
	private Transform spriteControl1;
	
	public override void Awake()
	{
		base.Awake();
		// Each control button's child "Sprite" marks whether that control type is selected.
		spriteControl0 = buttonControl0.transform.Find("Sprite");
		spriteControl1 = buttonControl1.transform.Find("Sprite");
		GameHelper.InitButtonClickListener(buttonMusic, 10, this);
		GameHelper.InitButtonClickListener(buttonSound, 11, this);
		GameHelper.InitButtonClickListener(buttonNotification, 12, this);
		GameHelper.InitButtonClickListener(buttonCredits, 13, this);
		GameHelper.InitButtonClickListener(buttonControl0, 14, this);
		GameHelper.InitButtonClickListener(buttonControl1, 15, this);
		GameHelper.InitButtonClickListener(buttonClose, 16, this);
		GameHelper.InitButtonClickListener(buttonDirectionGuide, 17, this);
	}
	
	public override string Key()
	{
		return DialogName;
	}
	
	public override void Init(int panelDepth)
	{
		base.Init(panelDepth);
		ResetButtonStatus();
	}
	
	private void ResetButtonStatus()
	{
		// The credits button is hidden every time the buttons are refreshed.
		GameHelper.SetActive(buttonCredits, false);
		GamePreferences instance = GamePreferences.Instance;
		SetOnOrOff(buttonMusic, "BT_on", "BT_off", instance.IsMusicOn);
		SetOnOrOff(buttonSound, "BT_on", "BT_off", instance.IsSoundOn);
		SetOnOrOff(buttonNotification, "BT_on", "BT_off", Platform.IsNotificationOn());
		SetOnOrOff(buttonDirectionGuide, "BT_on", "BT_off", instance.IsDirectionArrowShow);
		// If ControlType matches neither value, both markers are left as they were.
		if (instance.ControlType == UIConfig.ControlType0)
		{
			GameHelper.SetActive(spriteControl0, true);
			GameHelper.SetActive(spriteControl1, false);
		}
		else if (instance.ControlType == UIConfig.ControlType1)
		{
			GameHelper.SetActive(spriteControl0, false);
			GameHelper.SetActive(spriteControl1, true);
		}
	}
	
	public void OnButtonClick(string buttonName, int buttonId)
	{
		// The click sound plays for every id, including ids that match no case.
		SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press, true, false);
		switch (buttonId)
		{
		case 10:
			GamePreferences.Instance.IsMusicOn = !GamePreferences.Instance.IsMusicOn;
			// The music change is also passed to MusicManager straight away; the sound toggle is
			// only stored.
			MusicManager.SetMusicOn(GamePreferences.Instance.IsMusicOn);
			ResetButtonStatus();
			break;
		case 11:
			GamePreferences.Instance.IsSoundOn = !GamePreferences.Instance.IsSoundOn;
			ResetButtonStatus();
			break;
		case 12:
			Platform.SetNotificationStatus(!Platform.IsNotificationOn());
			ResetButtonStatus();
			break;
		case 14:
		{
			int controlType = GamePreferences.Instance.ControlType;
			// Pressing the control type that is already selected changes nothing beyond the click
			// sound.
			if (controlType != UIConfig.ControlType0)
			{
				GamePreferences.Instance.ControlType = UIConfig.ControlType0;
				ResetButtonStatus();
			}
			break;
		}
		case 15:
		{
			int controlType = GamePreferences.Instance.ControlType;
			if (controlType != UIConfig.ControlType1)
			{
				GamePreferences.Instance.ControlType = UIConfig.ControlType1;
				ResetButtonStatus();
			}
			break;
		}
		case 16:
			Dismiss();
			break;
		case 17:
			GamePreferences.Instance.IsDirectionArrowShow = !GamePreferences.Instance.IsDirectionArrowShow;
			ResetButtonStatus();
			break;
		}
	}
	
	private void SetOnOrOff(UIButton button, string onSprite, string offSprite, bool onOrOff)
	{
		// All three sprite states are set so the button keeps the same look when pressed or
		// hovered.
		if (onOrOff)
		{
			button.normalSprite = onSprite;
			button.pressedSprite = onSprite;
			button.hoverSprite = onSprite;
		}
		else
		{
			button.normalSprite = offSprite;
			button.pressedSprite = offSprite;
			button.hoverSprite = offSprite;
		}
	}
}
