using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a scene's UI root: switches its screens (UIState), shows its dialogs over them and reads
/// the back key.
/// </summary>
public class UIStateManager : Singleton<UIStateManager>
{
	private const int DIALOG_DEPTH = 100;
	private const int DIALOG_DEPTH_STEP = 10;

	public GameObject sceneController;
	public UIState currentState;

	private Dictionary<string, UIState> states = new Dictionary<string, UIState>();
	private Dictionary<string, Dialog> dialogs = new Dictionary<string, Dialog>();
	// Open dialogs, the top-most last.
	private List<Dialog> openDialogs = new List<Dialog>();
	private UITopBar topBar;

	// The switch waiting for the out-animation: exiting has run PreExit, entering waits for Enter.
	private UIState exiting;
	private UIState entering;
	private bool enteringBack;
	private object[] enteringObjects;
	private int switchCount;

	protected override void Awake()
	{
		base.Awake();
		foreach (UIState state in GetComponentsInChildren<UIState>(true))
		{
			states[state.Key()] = state;
		}
		foreach (Dialog dialog in GetComponentsInChildren<Dialog>(true))
		{
			dialogs[dialog.Key()] = dialog;
		}
		topBar = GetComponentInChildren<UITopBar>(true);
	}

	private void Update()
	{
		if (!Input.GetKeyUp(KeyCode.Escape))
		{
			return;
		}
		if (openDialogs.Count > 0)
		{
			Dialog dialog = openDialogs[openDialogs.Count - 1];
			if (dialog.isCancellable)
			{
				dialog.Dismiss();
			}
		}
		else if (currentState != null)
		{
			currentState.HandleKeyUp(KeyCode.Escape);
		}
	}

	/// <summary>
	/// A switch still waiting for its out-animation is finished at once before a new one starts;
	/// going to the current state does nothing.
	/// </summary>
	public void GoNext(string name, object[] objects, bool isBack = false)
	{
		FinishSwitch();
		UIState next;
		if (!states.TryGetValue(name, out next))
		{
			Debug.Log("UIStateManager: no state " + name);
			return;
		}
		if (next == currentState)
		{
			return;
		}
		if (!isBack)
		{
			next.PreState = currentState;
		}
		exiting = currentState;
		entering = next;
		enteringBack = isBack;
		enteringObjects = objects;
		if (exiting == null)
		{
			FinishSwitch();
			return;
		}
		exiting.PreExit(next, isBack, objects);
		if (exiting is UICoroutineState)
		{
			StartCoroutine(FinishSwitchLater(++switchCount, ((UICoroutineState)exiting).animTime));
		}
		else
		{
			FinishSwitch();
		}
	}

	// Real time, so a paused game (timeScale 0) still switches.
	private IEnumerator FinishSwitchLater(int count, float time)
	{
		float end = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
		if (count == switchCount)
		{
			FinishSwitch();
		}
	}

	private void FinishSwitch()
	{
		if (entering == null)
		{
			return;
		}
		UIState pre = exiting;
		UIState next = entering;
		exiting = null;
		entering = null;
		if (pre != null)
		{
			pre.Exit(next, enteringBack, enteringObjects);
		}
		currentState = next;
		if (topBar != null)
		{
			topBar.ChangeState(next);
		}
		next.Enter(pre, enteringBack, enteringObjects);
	}

	public void ShowDialog(string name)
	{
		Dialog dialog;
		if (!dialogs.TryGetValue(name, out dialog))
		{
			Debug.Log("UIStateManager: no dialog " + name);
			return;
		}
		openDialogs.Remove(dialog);
		int depth = DIALOG_DEPTH;
		foreach (Dialog open in openDialogs)
		{
			depth = System.Math.Max(depth, open.GetComponent<UIPanel>().depth + DIALOG_DEPTH_STEP);
		}
		openDialogs.Add(dialog);
		// Shown again while its close runs: hidden first, so OnEnable opens it afresh.
		if (dialog.gameObject.active && dialog.IsDismissing())
		{
			dialog.gameObject.SetActiveRecursively(false);
		}
		// DialogDismissListener hides a dialog with SetActiveRecursively(false).
		dialog.gameObject.SetActiveRecursively(true);
		dialog.Init(depth);
	}

	/// <summary>
	/// Called by Dialog.Dismiss; the dialog hides itself when its close animation ends.
	/// </summary>
	public void DismissDialog(string name)
	{
		Dialog dialog;
		if (dialogs.TryGetValue(name, out dialog))
		{
			openDialogs.Remove(dialog);
		}
	}

	public void ShowTopBarAnimation(bool isIn)
	{
		if (topBar != null)
		{
			topBar.PlayAnimation(isIn);
		}
	}

	public void RunFunction(string name, int id = -1, object obj = null)
	{
		sceneController.SendMessage(name, id, SendMessageOptions.DontRequireReceiver);
	}
}
