/*
 * Moves moveTarget from path[0] to path[1], blending position and rotation by a linear 0-to-1
 * interpolator, and runs the onFinished delegates once when it completes. Reset starts a new run
 * and needs Awake to have created the interpolator first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveTween : MonoBehaviour
{
	private Interpolator interpolator;

	private Transform[] path;

	public GameObject moveTarget;

	private bool isFinishedCalled;

	private List<EventDelegate> onFinished = new List<EventDelegate>();

	private void Awake()
	{
		interpolator = Interpolator.CREATE(Interpolator.EaseType.Linear, 0f, 1f, 0.0001f);
		if (moveTarget == null)
		{
			moveTarget = gameObject;
		}
	}

	public void Reset(Transform[] path, float time, float speed)
	{
		this.path = path;
		interpolator.Init(0f, 1f, time);
		isFinishedCalled = false;
	}

	public void SetOnFinished(EventDelegate del)
	{
		EventDelegate.Set(onFinished, del);
	}

	private void Update()
	{
		// Needs at least two path entries; any entries after path[1] are ignored.
		if (moveTarget != null && path != null && path.Length >= 2 && path[0] != null && path[1] != null)
		{
			interpolator.Update(Time.deltaTime);
			float progress = interpolator.Get();
			moveTarget.transform.position = Vector3.Lerp(path[0].position, path[1].position, progress);
			moveTarget.transform.rotation = Quaternion.Lerp(path[0].rotation, path[1].rotation, progress);
			if (interpolator.IsCompleted() && !isFinishedCalled)
			{
				isFinishedCalled = true;
				EventDelegate.Execute(onFinished);
			}
		}
	}
}
