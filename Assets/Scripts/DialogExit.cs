/*
 * Exit confirmation dialog with exit, more-games and cancel buttons. OnEnable picks one of two
 * layouts. If Platform reports the small full-screen view ready, it shows that view and moves the
 * buttons down; otherwise it uses the raised layout and shows the feature view and a full-screen
 * ad. When Platform signals that the full-screen view closed, MoveToPos slides everything back to
 * the raised layout.
 */
using UnityEngine;

public class DialogExit : Dialog, OnButtonClickListener
{
	public GameObject title;

	public GameObject buttonExit;

	public GameObject buttonMoreGame;

	public GameObject buttonCancel;

	private float spacingY;

	private float spacingX;

	public static string DialogName = "DialogExit";

	public override void Awake()
	{
		base.Awake();
		GameHelper.InitButtonClickListener(buttonExit, 10, this);
		GameHelper.InitButtonClickListener(buttonCancel, 11, this);
		GameHelper.InitButtonClickListener(buttonMoreGame, 12, this);
		// MoveToPos checks that the dialog is active and not dismissing, so this callback does
		// nothing while the dialog is hidden or closing.
		Platform.Instance.RegisterFullScreenExitClosedListener(MoveToPos);
	}

	public override string Key()
	{
		return DialogName;
	}

	private void OnEnable()
	{
		buttonMoreGame.SetActiveRecursively(false);
		if (Platform.IsFullScreenSmallReady())
		{
			Debug.Log("11111111111111");
			Platform.ShowFullScreenExitSmall();
			title.transform.localPosition = new Vector3(0f, spacingY, 0f);
			buttonExit.transform.localPosition = new Vector3(-spacingX, -spacingY, 0f);
			buttonMoreGame.transform.localPosition = new Vector3(0f, -spacingY, 0f);
			buttonCancel.transform.localPosition = new Vector3(spacingX, -spacingY, 0f);
			Platform.HideFeatureView();
			return;
		}
		Debug.Log("22222222222");
		title.transform.localPosition = new Vector3(0f, 100f, 0f);
		buttonExit.transform.localPosition = new Vector3(-spacingX, 0f, 0f);
		buttonMoreGame.transform.localPosition = new Vector3(0f, 0f, 0f);
		buttonCancel.transform.localPosition = new Vector3(spacingX, 0f, 0f);
		Platform.ShowFeatureView();
		Adunion4Unity.Instance.ShowFullScreenAd("17");
	}

	public void OnButtonClick(string buttonName, int buttonId)
	{
		switch (buttonId)
		{
		case 11:
			Platform.HideFullScreenSmall();
			Dismiss();
			break;
		case 10:
			Platform.SetNotificationAlarm();
			Application.Quit();
			break;
		case 12:
			Platform.ShowMoreGames();
			Dismiss();
			break;
		case 13:
			// While the small full-screen view is showing, this closes it and slides the layout
			// back instead of dismissing the dialog.
			if (Platform.IsFullScreenSmallShowing())
			{
				Platform.HideFullScreenSmall();
				MoveToPos();
			}
			else
			{
				Dismiss();
			}
			break;
		}
	}

	public override void Dismiss()
	{
		base.Dismiss();
		Platform.HideFeatureView();
	}

	public void MoveToPos()
	{
		if (gameObject.active && !IsDismissing())
		{
			// The targets match the layout OnEnable uses when no small view is ready, and each
			// tween takes 0.2 seconds.
			TweenPosition.Begin(title, 0.2f, new Vector3(0f, 100f, 0f));
			TweenPosition.Begin(buttonExit, 0.2f, new Vector3(-spacingX, 0f, 0f));
			TweenPosition.Begin(buttonMoreGame, 0.2f, new Vector3(0f, 0f, 0f));
			TweenPosition.Begin(buttonCancel, 0.2f, new Vector3(spacingX, 0f, 0f));
		}
	}
}
