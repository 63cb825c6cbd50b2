using UnityEngine;

/// <summary>
/// A race car, as the HUD and the results read it.
/// </summary>
public class XCarController : MonoBehaviour
{
	public bool isAICar;
	public int playerId;
	public string playerName;
	public int currentRank;
	public float timeGameTime;

	/// <summary>
	/// Where the rank marker floats: 2 units above the car.
	/// </summary>
	public Vector3 GetCarRankPos()
	{
		return transform.position + new Vector3(0f, 2f, 0f);
	}
}
