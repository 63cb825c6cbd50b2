/*
 * Shows progress for one AssetBase by polling it every frame. The fill and the percentage follow
 * downloadProgress, and the circle spins while isStopped is false. Clearing downloadItem ends the
 * polling, either on failure, which shows "Error", or once progress is full and the asset reports
 * success, which swaps the widgets for the stars.
 */
using UnityEngine;

public class DownloadProgress : MonoBehaviour
{
	private float angle;

	public float speed = 2f;

	public Transform progressCircle;

	public UISprite progressSprite;

	public UILabel textPercentage;

	public GameObject[] starArray;

	public AssetBase downloadItem;

	public bool isDownloadOver;

	public bool isStopped = true;

	private void Update()
	{
		if (downloadItem == null)
		{
			return;
		}
		float progress = Mathf.Clamp01(downloadItem.downloadProgress);
		if (progressSprite != null)
		{
			progressSprite.fillAmount = progress;
		}
		if (progressCircle != null && !isStopped)
		{
			// The step is per frame, not per second, so the spin gets faster as the frame rate
			// rises.
			angle -= speed;
			progressCircle.localEulerAngles = new Vector3(0f, 0f, angle);
		}
		textPercentage.text = string.Format("{0:F0}%", progress * 100f);
		if (downloadItem.errorCode == ErrorCode.Failed)
		{
			downloadItem = null;
			isStopped = true;
			isDownloadOver = false;
			textPercentage.text = "Error";
		}
		else if (progress >= 1f && downloadItem.IsDownloadSuccess)
		{
			downloadItem = null;
			isDownloadOver = true;
			GameHelper.SetActive(progressSprite, false);
			GameHelper.SetActive(textPercentage, false);
			GameHelper.SetActive(progressCircle, false);
			for (int i = 0; i < starArray.Length; i++)
			{
				GameHelper.SetActive(starArray[i], true);
			}
		}
	}
}
