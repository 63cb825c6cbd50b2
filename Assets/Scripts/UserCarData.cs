using System;
using UnityEngine;

/// <summary>
/// A car as the player has it: owned or not, and its four parts (0 engine, 1 suspension,
/// 2 transmission, 3 nitro) at levels 0 to MAX_LEVEL, each raised by a timed upgrade. The state
/// lives in GamePreferences, so every read is current.
/// </summary>
public class UserCarData
{
	public const int MAX_LEVEL = 5;
	public int carIndex;
	public bool owned;
	private DataCar car;

	public UserCarData(int carIndex)
	{
		this.carIndex = carIndex;
		car = DataLoader.cars[carIndex];
		owned = GamePreferences.Instance.IsCarOwned(carIndex);
	}

	public int BuyType
	{
		get { return car.buyType; }
	}

	public DataCar GetCarData()
	{
		return car;
	}

	public int GetCurrentLevel(int part)
	{
		return GamePreferences.Instance.GetCarPartLevel(carIndex, part);
	}

	public int GetEngineLevel()
	{
		return GetCurrentLevel(0);
	}

	public int GetSuspensionLevel()
	{
		return GetCurrentLevel(1);
	}

	public int GetTransmissionLevel()
	{
		return GetCurrentLevel(2);
	}

	public int GetNitroLevel()
	{
		return GetCurrentLevel(3);
	}

	// Engine and transmission together drive top speed and acceleration: 0 to 10 levels.
	private int DriveLevel(int more)
	{
		return Math.Min(GetEngineLevel() + GetTransmissionLevel() + more, 2 * MAX_LEVEL);
	}

	private int SpeedAt(int drive)
	{
		return (int)Mathf.Lerp(car.topSpeed, car.topSpeedMax, drive / (2f * MAX_LEVEL));
	}

	private float AccelAt(int drive)
	{
		return (float)Math.Round(Mathf.Lerp(car.accelTime, car.accelTimeMax, drive / (2f * MAX_LEVEL)), 1);
	}

	private float NitroAt(int level)
	{
		return (float)Math.Round(Mathf.Lerp(car.nitro, car.nitroMax, Math.Min(level, MAX_LEVEL) / (float)MAX_LEVEL), 1);
	}

	private int ControlAt(int level)
	{
		return (int)Mathf.Lerp(car.control, car.controlMax, Math.Min(level, MAX_LEVEL) / (float)MAX_LEVEL);
	}

	public int TopSpeed { get { return SpeedAt(DriveLevel(0)); } }
	public int TopSpeedNext { get { return SpeedAt(DriveLevel(1)); } }
	public int TopSpeedMax { get { return car.topSpeedMax; } }
	public float MaxAccelTime { get { return AccelAt(DriveLevel(0)); } }
	public float MaxAccelTimeNext { get { return AccelAt(DriveLevel(1)); } }
	public float MaxAccelTimeMax { get { return car.accelTimeMax; } }
	public float NitroAcceleration { get { return NitroAt(GetNitroLevel()); } }
	public float NitroAccelerationNext { get { return NitroAt(GetNitroLevel() + 1); } }
	public float NitroAccelerationMax { get { return car.nitroMax; } }
	public int ControlScore { get { return ControlAt(GetSuspensionLevel()); } }
	public int ControlScoreNext { get { return ControlAt(GetSuspensionLevel() + 1); } }
	public int ControlScoreMax { get { return car.controlMax; } }

	// The first three levels cost coins, the last two gold; both grow with the level and the car.
	public int GetUpgradePriceType(int part)
	{
		return GetCurrentLevel(part) < 3 ? MONEY_TYPE.TYPE_COIN : MONEY_TYPE.TYPE_GOLD;
	}

	public int GetUpgradePrice(int part)
	{
		int level = GetCurrentLevel(part);
		return level < 3 ? 400 * (level + 1) * (carIndex + 1) : 5 * (level - 1) * (carIndex + 1);
	}

	// Seconds an upgrade of the part's current level takes: 5 minutes a level.
	private long GetUpgradeDuration(int part)
	{
		return 300 * (GetCurrentLevel(part) + 1);
	}

	public void Upgrade(int part, long startTime)
	{
		GamePreferences.Instance.SetUpgradeStart(carIndex, part, startTime);
	}

	/// <summary>
	/// Seconds left of the part's running upgrade; 0 when none runs, below 0 once it is done.
	/// </summary>
	public long GetUpgradeTime(int part)
	{
		long start = GamePreferences.Instance.GetUpgradeStart(carIndex, part);
		if (start == 0)
			return 0;
		long left = start + GetUpgradeDuration(part) - Utils.GetTimeNow();
		return left > 0 ? left : -1;
	}

	public void UpgradeFinished(int part)
	{
		GamePreferences.Instance.SetUpgradeStart(carIndex, part, 0);
		GamePreferences.Instance.SetCarPartLevel(carIndex, part, Math.Min(GetCurrentLevel(part) + 1, MAX_LEVEL));
	}
}
