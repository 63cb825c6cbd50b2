public enum Sound
{
	multi_button
}

public enum SoundConfig
{
	BUTTON_OTHER = 1
}

public class UIConfig
{
	// GamePreferences.ControlType values.
	public const int ControlType0 = 0;
	public const int ControlType1 = 1;
}

/// <summary>
/// GameHelper.STATE_MENU values.
/// </summary>
public enum UIStatesConfig
{
	MODE_MENU = 1
}

public class AdsConfig
{
	/// <summary>
	/// Video spaces for Platform.ShowUnityAds; the same numbers as UnityAdsFeature.
	/// </summary>
	public enum AdSpace
	{
		GetGold = 2,
		GameOver = 3
	}
}

/// <summary>
/// What a video shown by Platform.ShowUnityAds(feature) is for.
/// </summary>
public class UnityAdsFeature
{
	public const int UpgradeFinish = 1;
	public const int GetGold = 2;
	public const int GameOver = 3;
	public const int RewardTripletOrMore = 4;
	public const int HasTicker = 5;
}

public class MONEY_TYPE
{
	public const int TYPE_COIN = 1;
	public const int TYPE_GOLD = 2;
}

public class DataConfig
{
	public const int LEVEL_TASK_NUM = 3;
}
