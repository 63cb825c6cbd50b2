using System;
using UnityEngine;

/// <summary>
/// The player's saved state, kept in PlayerPrefs; every read goes to PlayerPrefs, so it is always
/// current.
/// </summary>
public class GamePreferences
{
	private static GamePreferences instance;
	public static int TutorialStep = -1;
	// Told (delta, animate) whenever that currency changes.
	public Action<int, bool> coinAddListener, goldAddListener;

	public static GamePreferences Instance
	{
		get
		{
			if (instance == null)
				instance = new GamePreferences();
			return instance;
		}
	}

	public static bool HasInstance()
	{
		return instance != null;
	}

	public static string Today()
	{
		return DateTime.Now.ToString("yyyyMMdd");
	}

	private static bool GetBool(string key, bool def)
	{
		return PlayerPrefs.GetInt(key, def ? 1 : 0) == 1;
	}

	private static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	private static long GetLong(string key)
	{
		return long.Parse(PlayerPrefs.GetString(key, "0"));
	}

	private static void SetLong(string key, long value)
	{
		PlayerPrefs.SetString(key, "" + value);
	}

	public void Update()
	{
		int index = GetSpecialOfferIndex();
		if (index != -1 && GetSpecialOfferTime(index) <= 0)
			EndSpecialOffer();
	}

	public int GetMoney(int type)
	{
		return PlayerPrefs.GetInt("Money" + type, type == MONEY_TYPE.TYPE_COIN ? Var.START_COIN : Var.START_GOLD);
	}

	public void SaveMoney(int type, int delta)
	{
		PlayerPrefs.SetInt("Money" + type, GetMoney(type) + delta);
		Action<int, bool> listener = type == MONEY_TYPE.TYPE_COIN ? coinAddListener : goldAddListener;
		if (listener != null)
			listener(delta, true);
	}

	public bool IsMusicOn
	{
		get { return GetBool("MusicOn", true); }
		set { SetBool("MusicOn", value); }
	}

	public bool IsSoundOn
	{
		get { return GetBool("SoundOn", true); }
		set { SetBool("SoundOn", value); }
	}

	public bool IsDirectionArrowShow
	{
		get { return GetBool("DirectionArrow", true); }
		set { SetBool("DirectionArrow", value); }
	}

	public int ControlType
	{
		get { return PlayerPrefs.GetInt("ControlType", 0); }
		set { PlayerPrefs.SetInt("ControlType", value); }
	}

	public bool IsRated
	{
		get { return GetBool("Rated", false); }
		set { SetBool("Rated", value); }
	}

	public bool IsMoreGameClicked
	{
		get { return GetBool("MoreGameClicked", false); }
		set { SetBool("MoreGameClicked", value); }
	}

	// The tutorial guide is not in the project, so its flags start off.
	public bool TutorialMenu
	{
		get { return GetBool("TutorialMenu", false); }
		set { SetBool("TutorialMenu", value); }
	}

	public bool TutorialGame0
	{
		get { return GetBool("TutorialGame0", false); }
		set { SetBool("TutorialGame0", value); }
	}

	public bool TutorialReward
	{
		get { return GetBool("TutorialReward", false); }
		set { SetBool("TutorialReward", value); }
	}

	// A new player owns car 0 and has it equipped.
	public bool IsCarOwned(int carIndex)
	{
		return GetBool("CarOwned" + carIndex, carIndex == 0);
	}

	public void BuyCar(int carIndex)
	{
		SetBool("CarOwned" + carIndex, true);
	}

	public UserCarData GetUserCarData(int carIndex)
	{
		return IsCarOwned(carIndex) ? new UserCarData(carIndex) : null;
	}

	public int UserCarIndex
	{
		get { return PlayerPrefs.GetInt("UserCarIndex", 0); }
		set { PlayerPrefs.SetInt("UserCarIndex", value); }
	}

	public int GetCarPartLevel(int carIndex, int part)
	{
		return PlayerPrefs.GetInt("CarPart" + carIndex + "_" + part, 0);
	}

	public void SetCarPartLevel(int carIndex, int part, int level)
	{
		PlayerPrefs.SetInt("CarPart" + carIndex + "_" + part, level);
	}

	// The paint (shaderDataNew index) the car wears; ShaderReaderNew's own 1 until one is chosen.
	public int GetCarColor(int carIndex)
	{
		return PlayerPrefs.GetInt("CarColor" + carIndex, 1);
	}

	public void SetCarColor(int carIndex, int colorIndex)
	{
		PlayerPrefs.SetInt("CarColor" + carIndex, colorIndex);
	}

	// Start time (Utils.GetTimeNow) of the part's running upgrade, 0 when none runs.
	public long GetUpgradeStart(int carIndex, int part)
	{
		return GetLong("CarUpgrade" + carIndex + "_" + part);
	}

	public void SetUpgradeStart(int carIndex, int part, long time)
	{
		SetLong("CarUpgrade" + carIndex + "_" + part, time);
	}

	// The best level won, as season * 1000 + level; -1 before the first win.
	public int MaxLevelFinished
	{
		get { return PlayerPrefs.GetInt("MaxLevelFinished", -1); }
	}

	// The season last raced in.
	public int SeasonIndex
	{
		get { return PlayerPrefs.GetInt("SeasonIndex", 0); }
		set { PlayerPrefs.SetInt("SeasonIndex", value); }
	}

	public bool GetSeasonUnlocked(int seasonIndex)
	{
		return GetBool("SeasonUnlocked" + seasonIndex, false);
	}

	public void SetSeasonUnlocked(int seasonIndex)
	{
		SetBool("SeasonUnlocked" + seasonIndex, true);
	}

	public void LoadLevel(DataLevel level)
	{
		string key = "Level" + level.keyIndex;
		level.finished = GetBool(key + "Finished", false);
		level.rank = PlayerPrefs.GetInt(key + "Rank", 0);
		level.star_get = 0;
		for (int i = 0; i < level.taskCount; i++)
		{
			level.taskList[i].isCompleted = GetBool(key + "Task" + i, false);
			if (level.taskList[i].isCompleted)
				level.star_get++;
		}
	}

	public int GetFreeVideoTimesToday(int feature)
	{
		if (PlayerPrefs.GetString("VideoDate" + feature, "") != Today())
			return 0;
		return PlayerPrefs.GetInt("VideoTimes" + feature, 0);
	}

	public void AddFreeVideoTimesToday(int feature)
	{
		PlayerPrefs.SetInt("VideoTimes" + feature, GetFreeVideoTimesToday(feature) + 1);
		PlayerPrefs.SetString("VideoDate" + feature, Today());
	}

	public int GetDownloadVersion(string name)
	{
		return PlayerPrefs.GetInt("DownloadVersion" + name, 0);
	}

	public void SetDownloadVersion(string name, int version)
	{
		PlayerPrefs.SetInt("DownloadVersion" + name, version);
	}

	/// <summary>
	/// The running offer (the index of the car it offers), -1 when none runs. A new player's first
	/// run opens offer 1 for Var.SPECIAL_OFFER_TIME.
	/// </summary>
	public int GetSpecialOfferIndex()
	{
		if (PlayerPrefs.GetInt("OfferIndex", 0) == 0)
		{
			PlayerPrefs.SetInt("OfferIndex", 1);
			SetLong("OfferStart", Utils.GetTimeNow());
		}
		return PlayerPrefs.GetInt("OfferIndex", 0);
	}

	// Seconds left of the offer.
	public long GetSpecialOfferTime(int index)
	{
		return Math.Max(GetLong("OfferStart") + Var.SPECIAL_OFFER_TIME - Utils.GetTimeNow(), 0);
	}

	public void EndSpecialOffer()
	{
		PlayerPrefs.SetInt("OfferIndex", -1);
	}
}
