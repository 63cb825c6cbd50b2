/*
 * Shows a direction warning that blinks every 0.2 seconds while isShowing is true.
 * ShowDirectionWarning acts only when the state changes, while ShowDirectionWarningForce always
 * resets visibility, blink phase and timer.
 */
using UnityEngine;

public class WarnDirection : MonoBehaviour
{
	[HideInInspector]
	public bool isShowing;

	[HideInInspector]
	public bool isFlicker;

	public GameObject directionWarning;

	private float timeDelta = 0.2f;

	public void ShowDirectionWarningForce(bool isShow)
	{
		isShowing = isShow;
		GameHelper.SetActive(directionWarning, isShow);
		isFlicker = true;
		timeDelta = 0.2f;
	}

	public void ShowDirectionWarning(bool isShow)
	{
		if (isShow != isShowing)
		{
			isShowing = isShow;
			GameHelper.SetActive(directionWarning, isShow);
			isFlicker = true;
			timeDelta = 0.2f;
		}
	}

	private void Update()
	{
		// Once hidden, Update stops toggling, so the warning stays off.
		if (isShowing)
		{
			timeDelta -= Time.deltaTime;
			if (timeDelta < 0f)
			{
				timeDelta = 0.2f;
				isFlicker = !isFlicker;
				GameHelper.SetActive(directionWarning, isFlicker);
			}
		}
	}
}
