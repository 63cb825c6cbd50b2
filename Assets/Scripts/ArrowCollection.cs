/*
 * Switches the track arrows between two directions by shifting the main texture offset of each
 * arrow material. Awake applies the level's is_reverse flag once, and any call that matches the
 * current direction changes nothing.
 */
using UnityEngine;

public class ArrowCollection : MonoBehaviour
{
	public GameObject[] arrowNormalArray;

	public Animation[] arrowAnimationArray;

	private bool directionFlag;

	private static Vector2 texOffset = new Vector2(0f, 0.5f);

	private void Awake()
	{
		directionFlag = false;
		if (ItemManager.Instance.dataLevel != null)
		{
			SetArrowDirection(ItemManager.Instance.dataLevel.is_reverse);
		}
	}

	public void SetArrowDirection(bool antiClockwise)
	{
		if (antiClockwise == directionFlag)
		{
			return;
		}
		// Each actual change adds 0.5 to the V offset, so the shifts add up: going reversed and
		// back again leaves the offset 1.0 higher than at the start.
		directionFlag = !directionFlag;
		for (int i = 0; i < arrowNormalArray.Length; i++)
		{
			if (arrowNormalArray[i] != null && arrowNormalArray[i].renderer != null)
			{
				Vector2 textureOffset = arrowNormalArray[i].renderer.material.GetTextureOffset("_MainTex");
				arrowNormalArray[i].renderer.material.SetTextureOffset("_MainTex", textureOffset + texOffset);
			}
		}
		for (int j = 0; j < arrowAnimationArray.Length; j++)
		{
			if (arrowAnimationArray[j] != null && arrowAnimationArray[j].renderer != null)
			{
				arrowAnimationArray[j].Play("zhishiUVReverse");
				Vector2 textureOffset = arrowAnimationArray[j].renderer.material.GetTextureOffset("_MainTex");
				arrowAnimationArray[j].renderer.material.SetTextureOffset("_MainTex", textureOffset + texOffset);
			}
		}
	}
}
