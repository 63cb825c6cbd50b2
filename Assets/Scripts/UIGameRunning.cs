/*
 * Marks the in-game running state: it has no UI to set up or tear down, and releasing any key asks
 * the state manager to run GamePause.
 */
using UnityEngine;

public class UIGameRunning : UINormalState
{
	#region values
	public static string StateName = "UIGameRunning";
	#endregion
	
	#region override function
	public override string Key() {
		return StateName;
	}
	public override void HandleKeyUp (KeyCode keyCode)
	{
		Singleton<UIStateManager>.Instance.RunFunction("GamePause", -1, null);
	}
	public override void Enter(UIState preState, bool isBack, params object[] objects) {
		
	}
	
	public override void Exit(UIState nextState, bool isBack, params object[] objects) {
		
	}
	
	#endregion
}
