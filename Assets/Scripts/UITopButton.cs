/*
 * Gives press feedback and forwards clicks for a top-bar button. Pressing swaps its sprite and
 * darkens its widgets, and a click sends the object's name and buttonId to UIEventManager.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class UITopButton : MonoBehaviour
{
    private UISprite sprite;

    private string spriteName;

    private UIWidget[] widgets;

    public int buttonId = -1;

    private void Awake()
    {
        sprite = GetComponent<UISprite>();
        spriteName = sprite.spriteName;
    }

    private void Start()
    {
        widgets = GetComponentsInChildren<UIWidget>();
    }

    public void OnPress(bool isPressed)
    {
        sprite.spriteName = isPressed ? "unknown" : spriteName;
        // Widgets whose name contains "ignore" keep their colour.
        for (int i = 0; i < widgets.Length; i++)
        {
            if (widgets[i].name.Contains("ignore"))
            {
                continue;
            }
            widgets[i].color = isPressed ? Color.black : Var.buttonDefaultColor;
        }
    }

    private void OnClick()
    {
        Singleton<UIEventManager>.Instance.HandleEvent(gameObject.name, buttonId);
    }
}
