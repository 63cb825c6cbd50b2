/*
 * Abstract base for NGUI dialogs that are identified by the name returned from Key. Awake fetches
 * or adds the DialogDismissListener and UIPanel it depends on, and Init sets the panel depth.
 * Dismiss starts the listener's closing animation once and tells UIStateManager to drop the dialog
 * by its key. A subclass that overrides Awake must call base.Awake before it uses these fields.
 */
using UnityEngine;

[RequireComponent(typeof(DialogDismissListener))]
[RequireComponent(typeof(UIPanel))]
public abstract class Dialog : MonoBehaviour
{
	protected DialogDismissListener dialogDismissListener;
	protected UIPanel uiPanel;
	
	/// <summary>
	/// The name passed to UIStateManager.DismissDialog when the dialog closes.
	/// </summary>
	public abstract string Key();
	
	public bool isCancellable = true;
	
	public virtual void Awake()
	{
		dialogDismissListener = GetComponent<DialogDismissListener>();
		if (dialogDismissListener == null)
		{
			dialogDismissListener = gameObject.AddComponent<DialogDismissListener>();
		}
		uiPanel = GetComponent<UIPanel>();
		if (uiPanel == null)
		{
			uiPanel = gameObject.AddComponent<UIPanel>();
		}
	}
	
	public void SetOnFinished(EventDelegate del)
	{
		dialogDismissListener.SetOnFinished(del);
	}
	
	public bool IsDismissing()
	{
		return dialogDismissListener.IsDismissing();
	}
	
	public virtual void Dismiss()
	{
		// This guard means repeated Dismiss calls notify UIStateManager only once per closing.
		if (!dialogDismissListener.IsDismissing())
		{
			// If the listener was disabled, enabling it first runs its OnEnable, which resets it
			// and plays the clips forward; Dismiss then reverses them.
			dialogDismissListener.enabled = true;
			dialogDismissListener.Dismiss();
			Singleton<UIStateManager>.Instance.DismissDialog(Key());
		}
	}
	
	public virtual void Init(int panelDepth)
	{
		uiPanel.depth = panelDepth;
		// SetDirty makes NGUI rebuild the panel so the new depth takes effect.
		uiPanel.SetDirty();
	}
}
