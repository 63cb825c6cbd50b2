/*
 * Plays a dialog's child Animation clips forward when the object is enabled and backward on
 * Dismiss. About 0.19 s of real time after Dismiss, it deactivates the whole object and runs the
 * registered onFinished delegates. Timing uses realtimeSinceStartup so that a zero timeScale does
 * not hold up closing, and Update steps the clips by hand when timeScale is near zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogDismissListener : MonoBehaviour
{
	private const float DIALOG_DISMISS_DURATION = 0.19f;
	private bool dismiss;
	private float startTime;
	private Animation[] childAnimations;
	/// <summary>
	/// EventDelegate.Set clears this list before adding, so only the latest delegate passed to
	/// SetOnFinished is kept.
	/// </summary>
	private List<EventDelegate> onFinished = new List<EventDelegate>();
	
	private void Awake()
	{
		childAnimations = transform.GetComponentsInChildren<Animation>();
	}
	
	public void SetOnFinished(EventDelegate del)
	{
		EventDelegate.Set(onFinished, del);
	}
	
	private void OnEnable()
	{
		dismiss = false;
		if (childAnimations == null)
		{
			childAnimations = transform.GetComponentsInChildren<Animation>();
		}
		for (int i = 0; i < childAnimations.Length; i++)
		{
			foreach (AnimationState animationState in childAnimations[i])
			{
				animationState.speed = 1f;
				// Resetting to speed 1 at time 0 makes a dialog that was reopened after a reverse
				// play start forward from the beginning.
				animationState.time = 0f;
			}
			childAnimations[i].Play();
		}
		Debug.Log("========= dialog on enable" + name);
	}
	
	public bool IsDismissing()
	{
		return dismiss;
	}
	
	public void Dismiss()
	{
		if (dismiss)
		{
			return;
		}
		// The flag stays true until the next OnEnable, so Update keeps checking the timeout and
		// IsDismissing reports true.
		dismiss = true;
		startTime = Time.realtimeSinceStartup;
		if (childAnimations == null)
		{
			childAnimations = transform.GetComponentsInChildren<Animation>();
		}
		for (int i = 0; i < childAnimations.Length; i++)
		{
			foreach (AnimationState animationState in childAnimations[i])
			{
				animationState.speed = -1f;
				// With speed -1 starting at the clip's length, the clip runs from its end back to
				// 0.
				animationState.time = animationState.length;
			}
			childAnimations[i].Play();
		}
	}
	
	private void Update()
	{
		// With timeScale below 0.1 the clips barely advance, so they are stepped by real delta
		// time in their own direction and sampled by hand.
		if (childAnimations != null && Time.timeScale < 0.1f)
		{
			for (int i = 0; i < childAnimations.Length; i++)
			{
				if (childAnimations[i].isPlaying)
				{
					AnimationClip clip = childAnimations[i].clip;
					if (clip != null)
					{
						AnimationState state = childAnimations[i][clip.name];
						// Example: with speed -1 and a real delta of 0.02 s, the state time drops
						// by 0.02 before Sample applies the pose.
						state.time += RealTime.deltaTime * state.speed;
						childAnimations[i].Sample();
					}
				}
			}
		}
		if (!dismiss)
		{
			return;
		}
		if (Time.realtimeSinceStartup - startTime > DIALOG_DISMISS_DURATION)
		{
			// Deactivating the object stops Update, so the onFinished delegates run once per
			// dismissal.
			gameObject.SetActiveRecursively(false);
			EventDelegate.Execute(onFinished);
		}
	}
}
