/*
 * Sets the GUITexture's color on Awake, in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUITextureColor : MonoBehaviour
{
	public Color color;

	private void Awake()
	{
		guiTexture.color = color;
	}
}
