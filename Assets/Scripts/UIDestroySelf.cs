/// <summary>
/// A UI state whose Enter only asks the state manager to run StartGame with -1 and null. It
/// registers no listener, shows nothing itself, and its Exit does nothing.
/// </summary>
public class UIDestroySelf : UINormalState
{
    public static string StateName = "UIDestroySelf";
    public UILabel textDestroy;

    public void OnButtonClick(string buttonName, int buttonId)
    {

    }

    public override string Key()
    {
        return StateName;
    }

    public override void Enter(UIState preState, bool isBack, params object[] objects)
    {
        Singleton<UIStateManager>.Instance.RunFunction("StartGame", -1, null);
    }

    public override void Exit(UIState nextState, bool isBack, params object[] objects)
    {
    }
}
