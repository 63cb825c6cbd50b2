/*
 * Records each car's start position and rotation in Start, before the loading state opens, so
 * StartGame can put every car back there with its race time cleared and its rank set by array
 * order. Pausing stops time and opens the pause state; resuming, starting and leaving set the time
 * scale back to 1.
 */
using UnityEngine;

/// <summary>
/// Race scene controller. UIStateManager.RunFunction reaches GamePause, GameResume, StartGame and
/// LeaveGameScene.
/// </summary>
public class GameScene : MonoBehaviour
{
	public static int playerRank = 1;
	public XCarController[] cars;
	private Vector3[] startPositions;
	private Quaternion[] startRotations;

	private void Start()
	{
		startPositions = new Vector3[cars.Length];
		startRotations = new Quaternion[cars.Length];
		for (int i = 0; i < cars.Length; i++)
		{
			startPositions[i] = cars[i].transform.position;
			startRotations[i] = cars[i].transform.rotation;
		}
		Singleton<UIStateManager>.Instance.GoNext(UIGameLoading.StateName, new object[0]);
	}

	public void GamePause()
	{
		Time.timeScale = 0f;
		Singleton<UIStateManager>.Instance.GoNext(UIGamePause.StateName, new object[0]);
	}

	public void GameResume()
	{
		Time.timeScale = 1f;
	}

	public void StartGame()
	{
		Time.timeScale = 1f;
		for (int i = 0; i < cars.Length; i++)
		{
			cars[i].transform.position = startPositions[i];
			cars[i].transform.rotation = startRotations[i];
			cars[i].timeGameTime = 0f;
			cars[i].currentRank = i + 1;
		}
		// Restarting while already running keeps the current state instead of entering it again.
		if (!(Singleton<UIStateManager>.Instance.currentState is UIGameRunning))
		{
			Singleton<UIStateManager>.Instance.GoNext(UIGameRunning.StateName, new object[0]);
		}
	}

	public void LeaveGameScene()
	{
		Time.timeScale = 1f;
	}
}
