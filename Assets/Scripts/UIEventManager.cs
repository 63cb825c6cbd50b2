using System;
using System.Collections.Generic;

/// <summary>
/// Hands each button event to the registered screens, then to the scene's top bar.
/// </summary>
public class UIEventManager : Singleton<UIEventManager>
{
	private List<Action<string, int>> listeners = new List<Action<string, int>>();
	private UITopBar topBar;

	protected override void Awake()
	{
		base.Awake();
		topBar = GetComponentInChildren<UITopBar>(true);
	}

	public void RegisterListener(Action<string, int> listener)
	{
		// A screen re-entered without Exit (UIShopState's currency switch) registers once only.
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public void UnRegisterListener(Action<string, int> listener)
	{
		listeners.Remove(listener);
	}

	public void HandleEvent(string name, int id)
	{
		// A listener may switch screens, which registers and unregisters others meanwhile.
		foreach (Action<string, int> listener in listeners.ToArray())
		{
			if (listeners.Contains(listener))
			{
				listener(name, id);
			}
		}
		if (topBar != null)
		{
			topBar.OnButtonClick(name, id);
		}
	}
}
