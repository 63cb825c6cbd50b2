// Stand-in for the NGUI toolkit: only the members this game calls, doing the real work (drawing and touch are the host's).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public State state = State.Normal;
}

public class UIButton : UIButtonColor
{
	public string pressedSprite;
	public string hoverSprite;
	private string mNormalSprite;

	// Shown at once on the button's own sprite.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null)
			{
				sprite.spriteName = value;
			}
		}
	}

	public bool isEnabled
	{
		get { return state != State.Disabled; }
		// Only the state changes here, while NGUI's setter also switches the button's collider on
		// or off; Host.Click reads this state in its place.
		set { state = value ? State.Normal : State.Disabled; }
	}
}

public class UIPanel : MonoBehaviour
{
	public int depth;

	/// <summary>
	/// Both methods do nothing here, while NGUI's mark the panel's geometry for a rebuild.
	/// </summary>
	public void SetDirty()
	{
	}

	public void Invalidate(bool includeChildren)
	{
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool repositionNow;

	/// <summary>
	/// Lays out only active children, in child order, in one row spaced by cellWidth; NGUI's UIGrid
	/// also handles cellHeight, several rows, sorting and maxPerLine.
	/// </summary>
	private void Update()
	{
		if (!repositionNow)
		{
			return;
		}
		repositionNow = false;
		int x = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf)
			{
				t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
			}
		}
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	private float factor;
	private float waited;
	private float direction = 1f;

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.duration = duration;
		comp.style = Style.Once;
		comp.factor = 0f;
		comp.waited = 0f;
		comp.direction = 1f;
		comp.enabled = true;
		return comp;
	}

	private void Update()
	{
		float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		if (waited < delay)
		{
			waited += dt;
			return;
		}
		// Progress is linear here, while NGUI's UITweener shapes the factor by its method and
		// animation curve and calls its onFinished delegates when a Once tween ends.
		factor += duration > 0f ? direction * dt / duration : 1f;
		if (style == Style.Loop && factor > 1f)
		{
			factor -= (float)Math.Floor(factor);
		}
		else if (style == Style.PingPong && (factor > 1f || factor < 0f))
		{
			factor = factor > 1f ? 2f - factor : -factor;
			direction = -direction;
		}
		else if (style == Style.Once && factor >= 1f)
		{
			OnUpdate(1f);
			enabled = false;
			return;
		}
		OnUpdate(factor);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		return Begin(go, duration, go.transform.localPosition, pos);
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 from, Vector3 to)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = from;
		comp.to = to;
		go.transform.localPosition = from;
		return comp;
	}

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = go.GetComponent<UIWidget>().alpha;
		comp.to = alpha;
		return comp;
	}

	protected override void OnUpdate(float factor)
	{
		GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		return comp;
	}

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

// Eases the localPosition towards target, frame by frame, as a released scroll panel does.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	private void Update()
	{
		// Each millisecond closes strength/1000 of the gap.
		float f = 1f - (float)Math.Pow(1f - strength * 0.001f, Math.Min(RealTime.deltaTime, 1f) * 1000f);
		Vector3 pos = Vector3.Lerp(transform.localPosition, target, f);
		if (Vector3.Distance(pos, target) < 0.1f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
	}
}

public class EventDelegate
{
	public delegate void Callback();

	private Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		list.Clear();
		list.Add(del);
	}

	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			list[i].mCallback();
		}
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}
}

public static class RealTime
{
	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
}
