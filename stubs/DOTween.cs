// Stand-in for DOTween: the Transform scale tween with loops, and DOKill, doing the real work.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum LoopType { Restart, Yoyo }

	public class Tween
	{
		internal Transform target;
		internal Vector3 from;
		internal Vector3 to;
		internal float duration;
		internal float time;
		internal int loops = 1;
		internal LoopType loopType;
	}

	public class Tweener : Tween
	{
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			TweenRunner runner = target.GetComponent<TweenRunner>();
			if (runner == null)
			{
				runner = target.gameObject.AddComponent<TweenRunner>();
			}
			Tweener t = new Tweener();
			t.target = target;
			t.from = target.localScale;
			t.to = endValue;
			t.duration = duration;
			runner.tweens.Add(t);
			return t;
		}

		// Stops the target's tweens where they are, or at their end value when complete; returns how many.
		public static int DOKill(this Component target, bool complete = false)
		{
			TweenRunner runner = target.GetComponent<TweenRunner>();
			if (runner == null)
			{
				return 0;
			}
			int count = runner.tweens.Count;
			foreach (Tween t in runner.tweens)
			{
				if (complete)
				{
					t.target.localScale = t.to;
				}
			}
			runner.tweens.Clear();
			return count;
		}
	}

	public static class TweenSettingsExtensions
	{
		// loops -1: endless.
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}
	}

	// The hidden driver DOScale adds to the GameObject: moves its tweens on in scaled time each frame.
	public class TweenRunner : MonoBehaviour
	{
		internal List<Tween> tweens = new List<Tween>();

		private void Update()
		{
			for (int i = tweens.Count - 1; i >= 0; i--)
			{
				Tween t = tweens[i];
				t.time += Time.deltaTime;
				int n = t.loops < 0 ? int.MaxValue : Math.Max(t.loops, 1);
				double pos = Math.Min(t.time / (double)t.duration, n);
				int loop = (int)Math.Min(Math.Floor(pos), n - 1);
				float f = (float)(pos - loop);
				if (t.loopType == LoopType.Yoyo && loop % 2 == 1)
				{
					f = 1f - f;
				}
				t.target.localScale = Vector3.Lerp(t.from, t.to, f);
				if (pos >= n)
				{
					tweens.RemoveAt(i);
				}
			}
		}
	}
}
