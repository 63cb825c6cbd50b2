using System;
using System.Collections.Generic;
using UnityEngine;

// Runs actions queued from any thread on the main thread, in the next frame's Update.
public class Loom : MonoBehaviour
{
	private static Loom instance;

	private static List<Action> queued = new List<Action>();

	private List<Action> running = new List<Action>();

	public static void Initialize()
	{
		if (instance == null)
		{
			instance = new GameObject("Loom").AddComponent<Loom>();
			DontDestroyOnLoad(instance.gameObject);
		}
	}

	public static void QueueOnMainThread(Action action)
	{
		lock (queued)
		{
			queued.Add(action);
		}
	}

	private void Update()
	{
		lock (queued)
		{
			running.AddRange(queued);
			queued.Clear();
		}
		for (int i = 0; i < running.Count; i++)
		{
			running[i]();
		}
		running.Clear();
	}
}
