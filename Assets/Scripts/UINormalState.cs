/// <summary>
/// A state that is left at once: PreExit, Exit and the next Enter run in the same call.
/// </summary>
public abstract class UINormalState : UIState
{
}
