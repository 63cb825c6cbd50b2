/*
 * Runs a UI state whose view is shown, hooked to button events and animated in on Enter. PreExit
 * hides the top bar and plays the same center animation outward. Exit deactivates the view and
 * removes the button listener.
 */
using UnityEngine;

public class UIDemoState : UICoroutineState
{
    public static string StateName = "UIDemoState";

    Animation containerAnimation;

    public void OnButtonClick(string buttonName, int buttonId)
    {
        Debug.Log("onbuttonclick:" + buttonName + " id:" + buttonId);
    }

    public override string Key()
    {
        return StateName;
    }

    public override void Enter(UIState preState, bool isBack, params object[] objects)
    {
        // The Container's Animation is looked up once and cached, so later entries and PreExit
        // reuse it without searching again.
        if (containerAnimation == null)
        {
            containerAnimation = transform.Find("Container").GetComponent<Animation>();
        }

        NGUITools.SetActive(gameObject, true);
        Singleton<UIEventManager>.Instance.RegisterListener(OnButtonClick);
        GameHelper.PlayUICenterInOutAnimation(containerAnimation, true, isBack);
    }

    public override void PreExit(UIState nextState, bool isBack, params object[] objects)
    {
        Singleton<UIStateManager>.Instance.ShowTopBarAnimation(false);
        GameHelper.PlayUICenterInOutAnimation(containerAnimation, false, isBack);
    }

    public override void Exit(UIState nextState, bool isBack, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        Singleton<UIEventManager>.Instance.UnRegisterListener(OnButtonClick);
    }

}
