using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays child animations forward on enable and backward on dismiss. Then it deactivates the dialog
/// and runs the onFinished callbacks.
/// </summary>
public class DialogDismissListener : MonoBehaviour
{
	/// <summary>
	/// Measured in real seconds, so dismissal finishes even while Time.timeScale is zero.
	/// </summary>
	private const float DIALOG_DISMISS_DURATIONX = 0.19f;
	private bool dismiss;
	private float startTime;
	private Animation[] childAnimations;
	private List<EventDelegate> onFinished = new List<EventDelegate>();
	
	private void Awake()
	{
		this.childAnimations = base.transform.GetComponentsInChildren<Animation>();
	}
	
	public void SetOnFinished(EventDelegate del)
	{
		// NGUI's EventDelegate.Set replaces any earlier callbacks instead of adding to them.
		EventDelegate.Set(this.onFinished, del);
	}
	
	private void OnEnable()
	{
		// Re-enabling a dialog clears the flag so it can be dismissed again.
		this.dismiss = false;
		if (this.childAnimations == null)
		{
			this.childAnimations = base.transform.GetComponentsInChildren<Animation>();
		}
		for (int i = 0; i < this.childAnimations.Length; i++)
		{
			foreach (AnimationState animationState in this.childAnimations[i])
			{
				animationState.speed = 1f;
				animationState.time = 0f;
			}
			this.childAnimations[i].Play();
		}
		UnityEngine.Debug.Log("========= dialog on enable" + base.name);
	}
	
	public bool IsDismissing()
	{
		return this.dismiss;
	}
	
	public void Dismiss()
	{
		if (this.dismiss)
		{
			return;
		}
		this.dismiss = true;
		this.startTime = Time.realtimeSinceStartup;
		if (this.childAnimations == null)
		{
			this.childAnimations = base.transform.GetComponentsInChildren<Animation>();
		}
		for (int i = 0; i < this.childAnimations.Length; i++)
		{
			foreach (AnimationState animationState in this.childAnimations[i])
			{
				animationState.speed = -1f;
				// Starting at the clip end with speed -1 plays the opening animation in reverse.
				animationState.time = animationState.length;
			}
			this.childAnimations[i].Play();
		}
	}
	
	private void Update()
	{
		// With timeScale below 0.1 the clips barely advance, so they are stepped by real delta
		// time in their own direction and sampled by hand.
		if (this.childAnimations != null && Time.timeScale < 0.1f)
		{
			for (int i = 0; i < this.childAnimations.Length; i++)
			{
				if (this.childAnimations[i].isPlaying)
				{
					AnimationClip clip = this.childAnimations[i].clip;
					if (clip != null)
					{
						AnimationState state = this.childAnimations[i][clip.name];
						state.time += RealTime.deltaTime * state.speed;
						this.childAnimations[i].Sample();
					}
				}
			}
		}
		if (!this.dismiss)
		{
			return;
		}
		// Example: startTime 5.0 deactivates on the first frame after 5.19. Deactivation stops
		// Update, so callbacks run once.
		if (Time.realtimeSinceStartup - this.startTime > DIALOG_DISMISS_DURATIONX)
		{
			base.gameObject.SetActiveRecursively(false);
			EventDelegate.Execute(this.onFinished);
		}
	}
}
