/*
 * Places a rank badge over each AI car that is on screen. UpdateRank projects the car's rank point
 * through the main camera into the 3D UI camera and scales the badge by its distance from that
 * camera, while SetCarListCount and HideAll switch badges on or off directly.
 */
using UnityEngine;

public class CarRanker : MonoBehaviour
{
	public UISprite[] carRank;

	public Camera uiCamera3D;

	private Vector3 screenPosition;

	private float scale;

	public void SetCarListCount(int count)
	{
		for (int i = 0; i < carRank.Length; i++)
		{
			GameHelper.SetActive(carRank[i], i < count);
		}
	}

	public void HideAll()
	{
		for (int i = 0; i < carRank.Length; i++)
		{
			GameHelper.SetActive(carRank[i], false);
		}
	}

	public void UpdateRank(XCarController[] cars, PlayerRankInfo[] carRankInfo)
	{
		if (Camera.main == null)
		{
			return;
		}
		Vector3 position = Camera.main.transform.position;
		for (int i = 0; i < cars.Length; i++)
		{
			// Badge i follows the car given by carRankInfo[i].playerId, not cars[i]; carRankInfo
			// and carRank need at least cars.Length entries.
			XCarController xCarController = cars[carRankInfo[i].playerId];
			if (xCarController == null || !xCarController.isAICar)
			{
				GameHelper.SetActive(carRank[i], false);
				continue;
			}
			screenPosition = Camera.main.WorldToScreenPoint(xCarController.GetCarRankPos());
			// A negative z means the point lies behind the camera, so its projected x and y are
			// not drawn.
			if (screenPosition.z < 0f)
			{
				GameHelper.SetActive(carRank[i], false);
				continue;
			}
			GameHelper.SetActive(carRank[i], true);
			carRank[i].transform.position = uiCamera3D.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0f));
			scale = Vector3.Distance(position, xCarController.transform.position);
			scale = Utils.ClampScale(scale, 0f, 80f, 1f, 0.2f);
			carRank[i].transform.localScale = new Vector3(scale, scale, scale);
		}
	}
}
