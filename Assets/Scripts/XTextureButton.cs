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
				children[i].color = ((!isPressed) ? Color.grey : Color.white);
			}
		}
		if (xSprite != null)
		{
			xSprite.color = ((!isPressed) ? Color.grey : Color.white);
		}
		base.transform.localScale = ((!isPressed) ? Vector3.one : (Vector3.one * 1.1f));
	}
}
