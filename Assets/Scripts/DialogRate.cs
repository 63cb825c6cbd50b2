/*
 * Rating prompt with a close button and a rate button. Both play the click sound and dismiss the
 * dialog, and the rate button then calls Platform.Rating.
 */
using UnityEngine;

public class DialogRate : Dialog, OnButtonClickListener
{
	public static string DialogName = "DialogRate";
	public UIButton buttonClose;
	public UIButton buttonRate;
	
	public override string Key()
	{
		return DialogName;
	}
	
	public override void Awake()
	{
		base.Awake();
		// The ids 10001 and 10002 only have to match the cases in OnButtonClick.
		GameHelper.InitButtonClickListener(buttonClose, 10001, this);
		GameHelper.InitButtonClickListener(buttonRate, 10002, this);
	}
	
	public void OnButtonClick(string buttonName, int buttonId)
	{
		switch (buttonId)
		{
		case 10001:
			SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press, true, false);
			Dismiss();
			break;
		case 10002:
			SoundManager.PlaySound((int)SoundManager.SOUND_TYPE.Button_Press, true, false);
			Dismiss();
			Platform.Rating();
			break;
		}
	}
}
