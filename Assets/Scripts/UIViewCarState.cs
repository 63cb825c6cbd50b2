using UnityEngine;

/// <summary>
/// The car view and paint screen: the garage car alone, or with the colour palette, whose buttons
/// ("btColor" with the paint's shaderDataNew index as buttonId) paint the car shown.
/// </summary>
public class UIViewCarState : UINormalState
{
	public static new string StateName = "UIViewCarState";

	/// <summary>
	/// True when the screen opens on the colour palette (the top bar stays shown).
	/// </summary>
	public static bool IsShowColorPaletteFirst;

	public GameObject colorPalette;

	public override string Key()
	{
		return StateName;
	}

	public override void Enter(UIState preState, bool isBack, params object[] objects)
	{
		base.Enter(preState, isBack, objects);
		GameHelper.SetActive(colorPalette, IsShowColorPaletteFirst);
		Singleton<UIEventManager>.Instance.RegisterListener(OnButtonClick);
	}

	public override void Exit(UIState nextState, bool isBack, params object[] objects)
	{
		base.Exit(nextState, isBack, objects);
		Singleton<UIEventManager>.Instance.UnRegisterListener(OnButtonClick);
	}

	public void OnButtonClick(string buttonName, int buttonId)
	{
		if (buttonName == "showColorPalette")
		{
			GameHelper.SetActive(colorPalette, !colorPalette.activeSelf);
		}
		else if (buttonName.StartsWith("btColor"))
		{
			SoundManager.PlaySound((int)SoundConfig.BUTTON_OTHER);
			Singleton<UIStateManager>.Instance.RunFunction("ChangeColor", buttonId);
		}
	}
}
