/*
 * A loading-screen UI state. Enter shows its object and subscribes OnButtonClick to UI events, and
 * Exit hides it and unsubscribes. Any button click, whatever its name or id, moves to the
 * UIGameRunning state.
 */
using UnityEngine;

public class UIGameLoading : UINormalState
{
    public static string StateName = "UIGameLoading";

    public void OnButtonClick(string buttonName, int buttonId)
    {
        GoNextState(UIGameRunning.StateName);
    }

    public override string Key()
    {
        return StateName;
    }

    public override void Enter(UIState preState, bool isBack, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        Singleton<UIEventManager>.Instance.RegisterListener(OnButtonClick);
    }

    public override void Exit(UIState nextState, bool isBack, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        Singleton<UIEventManager>.Instance.UnRegisterListener(OnButtonClick);
    }
}
