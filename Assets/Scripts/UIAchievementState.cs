/// <summary>
/// The achievement screen; only what other screens call is here.
/// </summary>
public class UIAchievementState : UINormalState
{
	public static new string StateName = "UIAchievementState";

	public override string Key()
	{
		return StateName;
	}
}
