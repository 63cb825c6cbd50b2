/// <summary>
/// The car view and paint screen; only what other screens call is here.
/// </summary>
public class UIViewCarState : UINormalState
{
	public static new string StateName = "UIViewCarState";

	/// <summary>
	/// True when the screen opens on the colour palette (the top bar stays shown).
	/// </summary>
	public static bool IsShowColorPaletteFirst;

	public override string Key()
	{
		return StateName;
	}
}
