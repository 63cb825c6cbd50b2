/*
 * Special-offer dialog. Init loads the stored offer index and its image, and dismisses at once
 * when the index is -1. Update refreshes the countdown label every frame, and the buy button
 * dismisses the dialog before starting billing for the matching gift item.
 */
using UnityEngine;

public class DialogPromote : Dialog, OnButtonClickListener
{
	public GameObject buttonCancel;

	public GameObject buttonBuy;

	public UITexture textureSpecialOffer;

	public UILabel textCountingDown;

	/// <summary>
	/// Static, so the value is shared by all instances and stays set after the dialog closes.
	/// </summary>
	public static int specialOfferIndex;

	public static string DialogName = "DialogPromote";

	public override string Key()
	{
		return DialogName;
	}

	public override void Awake()
	{
		base.Awake();
		GameHelper.InitButtonClickListener(buttonCancel, 11, this);
		GameHelper.InitButtonClickListener(buttonBuy, 12, this);
	}

	public override void Init(int panelDepth)
	{
		base.Init(panelDepth);
		specialOfferIndex = GamePreferences.Instance.GetSpecialOfferIndex();
		if (specialOfferIndex == -1)
		{
			Dismiss();
			return;
		}
		textureSpecialOffer.mainTexture = (Texture2D)Resources.Load("image/SpecialOffer" + specialOfferIndex, typeof(Texture2D));
	}

	private void Update()
	{
		if (textCountingDown != null)
		{
			textCountingDown.text = Utils.FormatTimeWithHour(GamePreferences.Instance.GetSpecialOfferTime(specialOfferIndex));
		}
	}

	public void OnButtonClick(string buttonName, int buttonId)
	{
		switch (buttonId)
		{
		case 11:
			Dismiss();
			break;
		case 12:
			Dismiss();
			Platform.Billing("gift" + specialOfferIndex);
			break;
		}
	}
}
