using UnityEngine;

/// <summary>
/// One screen of a scene, found by Key() through UIStateManager. By default a state shows its
/// GameObject on Enter, hides it on Exit and goes back on the back key.
/// </summary>
public abstract class UIState : MonoBehaviour
{
	public static string StateName = "UIState";

	/// <summary>
	/// The screen this one was entered from; going back keeps it unchanged.
	/// </summary>
	[HideInInspector]
	public UIState PreState;

	public abstract string Key();

	public virtual void Enter(UIState preState, bool isBack, params object[] objects)
	{
		NGUITools.SetActive(gameObject, true);
	}

	public virtual void PreExit(UIState nextState, bool isBack, params object[] objects)
	{
	}

	public virtual void Exit(UIState nextState, bool isBack, params object[] objects)
	{
		NGUITools.SetActive(gameObject, false);
	}

	public virtual void HandleKeyUp(KeyCode keyCode)
	{
		BackState();
	}

	public void GoNextState(string name, params object[] objects)
	{
		Singleton<UIStateManager>.Instance.GoNext(name, objects);
	}

	public void BackState(params object[] objects)
	{
		if (PreState != null)
		{
			Singleton<UIStateManager>.Instance.GoNext(PreState.Key(), objects, true);
		}
	}
}
