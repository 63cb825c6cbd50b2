using UnityEngine;

/// <summary>
/// A plain button: a click goes to its own listener if it has one, else to UIEventManager by the
/// GameObject's name.
/// </summary>
public class ButtonClickListener : MonoBehaviour
{
	public int buttonId = -1;
	public OnButtonClickListener listener;

	private void OnClick()
	{
		if (listener != null)
		{
			listener.OnButtonClick(gameObject.name, buttonId);
		}
		else
		{
			Singleton<UIEventManager>.Instance.HandleEvent(gameObject.name, buttonId);
		}
	}
}
