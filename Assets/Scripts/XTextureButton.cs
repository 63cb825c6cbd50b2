/*
 * Gives press feedback on a texture button: pressing turns the texture and its child widgets white
 * and scales the button to 1.1, and releasing turns them grey at normal scale.
 */
using UnityEngine;

public class XTextureButton : MonoBehaviour
{
	public UITexture xSprite;

	public UIWidget[] children;

	private void Awake()
	{
		if (xSprite == null)
		{
			xSprite = GetComponent<UITexture>();
		}
	}

	public void OnPress(bool isPressed)
	{
		if (children != null)
		{
			for (int i = 0; i < children.Length; i++)
			{
				children[i].color = (isPressed ? Color.white : Color.grey);
			}
		}
		if (xSprite != null)
		{
			xSprite.color = (isPressed ? Color.white : Color.grey);
		}
		transform.localScale = (isPressed ? Vector3.one * 1.1f : Vector3.one);
	}
}
