using UnityEngine;

/// <summary>
/// Base for dialogs. Key identifies the dialog to UIStateManager, and the closing animation and
/// timing are handed to DialogDismissListener.
/// </summary>
[RequireComponent(typeof(DialogDismissListener))]
[RequireComponent(typeof(UIPanel))]
public abstract class Dialog : MonoBehaviour
{
	protected DialogDismissListener dialogDismissListener;
	protected UIPanel uiPanel;
	
	public abstract string Key();
	
	public bool isCancellable = true;
	
	/// <summary>
	/// Both components are fetched, or added if missing, so subclasses can use them after
	/// base.Awake().
	/// </summary>
	public virtual void Awake()
	{
		this.dialogDismissListener = base.GetComponent<DialogDismissListener>();
		if (this.dialogDismissListener == null)
		{
			this.dialogDismissListener = base.gameObject.AddComponent<DialogDismissListener>();
		}
		this.uiPanel = base.GetComponent<UIPanel>();
		if (this.uiPanel == null)
		{
			this.uiPanel = base.gameObject.AddComponent<UIPanel>();
		}
	}
	
	public void SetOnFinished(EventDelegate del)
	{
		this.dialogDismissListener.SetOnFinished(del);
	}
	
	public bool IsDismissing()
	{
		return this.dialogDismissListener.IsDismissing();
	}
	
	public virtual void Dismiss()
	{
		// The guard means a repeated Dismiss, such as a double tap, notifies UIStateManager only
		// once.
		if (!dialogDismissListener.IsDismissing())
		{
			// The listener must be enabled for its Update to run the close timer.
			dialogDismissListener.enabled = true;
			dialogDismissListener.Dismiss();
			Singleton<UIStateManager>.Instance.DismissDialog(Key());
		}
	}
	
	public virtual void Init(int panelDepth)
	{
		uiPanel.depth = panelDepth;
		uiPanel.SetDirty();
	}
}
