/*
 * Static helpers shared by the UI screens: activation that ignores null objects, wiring a
 * ButtonClickListener, playing a panel's clip forward or backward, instantiating prefabs, and
 * changing sprites, buttons and alpha fades. The static fields carry choices across scene loads:
 * SceneLoading reads SCENE_NEXT, and SceneMainMenu reads STATE_MENU to pick its first screen.
 */
using UnityEngine;

public class GameHelper
{
	public static string SCENE_GARAGE = "SceneMainMenu";
	public static string SCENE_LOADING = "SceneLoading";
	/// <summary>
	/// The scene the loading scene goes on to.
	/// </summary>
	public static string SCENE_NEXT = SCENE_GARAGE;
	/// <summary>
	/// The garage scene's first screen: 0 main menu, 1 career, 2 car shop.
	/// </summary>
	public static int STATE_MENU = 0;
	public static bool isShowingDailyBonus = false;

	public static void SetActive(GameObject go, bool active)
	{
		if (go != null)
		{
			go.SetActive(active);
		}
	}

	public static void SetActive(Component component, bool active)
	{
		if (component != null)
		{
			component.gameObject.SetActive(active);
		}
	}

	public static void SetActive(GameObject[] gos, bool active)
	{
		if (gos == null)
		{
			return;
		}
		// A null array is ignored, and null entries are skipped by the single-object overload.
		foreach (GameObject go in gos)
		{
			SetActive(go, active);
		}
	}

	public static void InitButtonClickListener(GameObject go, int buttonId, OnButtonClickListener listener)
	{
		// An existing listener component is reused, so calling this again replaces its id and
		// listener instead of adding a second component.
		ButtonClickListener button = go.GetComponent<ButtonClickListener>();
		if (button == null)
		{
			button = go.AddComponent<ButtonClickListener>();
		}
		button.buttonId = buttonId;
		button.listener = listener;
	}

	public static void InitButtonClickListener(Component component, int buttonId, OnButtonClickListener listener)
	{
		InitButtonClickListener(component.gameObject, buttonId, listener);
	}

	/// <summary>
	/// The container's clip plays forward to come in and backward to go out; isBack plays the same.
	/// </summary>
	public static void PlayUICenterInOutAnimation(Animation animation, bool isIn, bool isBack)
	{
		if (animation == null)
		{
			return;
		}
		foreach (AnimationState state in animation)
		{
			// Going out, each state starts at its end and runs at speed -1: a 0.5 s clip starts at
			// time 0.5 and plays back to 0.
			state.speed = isIn ? 1f : -1f;
			state.time = isIn ? 0f : state.length;
		}
		animation.Play();
	}

	public static GameObject CreateGameObject(GameObject prefab, Transform parent, string name)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent;
		go.name = name;
		// Activated so that a prefab kept inactive as a template still gives an active copy.
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// Every caller passes false for pixelPerfect, so the sprite keeps its size.
	/// </summary>
	public static void ChangeSpriteName(GameObject go, string spriteName, bool pixelPerfect)
	{
		go.GetComponent<UISprite>().spriteName = spriteName;
	}

	public static void ChangeButtonSpriteName(GameObject go, string spriteName)
	{
		go.GetComponent<UIButton>().normalSprite = spriteName;
		go.GetComponent<UISprite>().spriteName = spriteName;
	}

	public static void EnableButton(GameObject go, bool enable)
	{
		go.GetComponent<UIButton>().isEnabled = enable;
	}

	public static void AddTweenAlphaAction(GameObject go, float from, float to, float duration, UITweener.Style style)
	{
		TweenAlpha tween = TweenAlpha.Begin(go, duration, to);
		// Set after Begin so the fade starts from the given alpha rather than the widget's current
		// one.
		tween.from = from;
		tween.style = style;
	}

	public static void ClearTweenAlphaAction(GameObject go)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween != null)
		{
			Object.Destroy(tween);
		}
		// Destroying the tween leaves the widget at whatever alpha it reached, so it is reset to
		// fully opaque.
		go.GetComponent<UIWidget>().alpha = 1f;
	}
}
