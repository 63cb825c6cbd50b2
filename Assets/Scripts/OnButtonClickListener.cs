/// <summary>
/// Receives ButtonClickListener clicks with the GameObject's name and its buttonId.
/// </summary>
public interface OnButtonClickListener
{
	void OnButtonClick(string buttonName, int buttonId);
}
