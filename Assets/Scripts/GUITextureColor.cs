using UnityEngine;

[ExecuteInEditMode]
public class GUITextureColor : MonoBehaviour
{
	public Color color;

	private void Awake()
	{
		base.guiTexture.color = color;
	}
}
