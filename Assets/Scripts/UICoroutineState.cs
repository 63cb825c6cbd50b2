/// <summary>
/// A state with an out-animation: the next state enters animTime real seconds after PreExit.
/// </summary>
public abstract class UICoroutineState : UIState
{
	public float animTime = 0.25f;
}
