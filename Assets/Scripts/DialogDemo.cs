/*
 * Registers its close button after base.Awake sets up the panel and listener; a click calls the
 * inherited Dismiss, which reverses the open animation and notifies UIStateManager.
 */
using UnityEngine;

/// <summary>
/// Minimal dialog with a single close button, id 10001.
/// </summary>
public class DialogDemo : Dialog, OnButtonClickListener
{
	public static string DialogName = "DialogDemo";
	public UIButton buttonClose;
	
	public override string Key()
	{
		return DialogName;
	}
	
	public override void Awake()
	{
		base.Awake();
		GameHelper.InitButtonClickListener(buttonClose, 10001, this);
	}
	
	public override void Init(int panelDepth)
	{
		base.Init(panelDepth);
	}
	
	public void OnButtonClick(string buttonName, int buttonId)
	{
		// Ids other than 10001 are ignored.
		switch (buttonId)
		{
		case 10001:
			Dismiss();
			break;
		}
	}
}
