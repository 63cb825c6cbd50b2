using System;
using UnityEngine;

/// <summary>
/// The game's bridge to the native ad/pay SDK (Adunion4Unity): packs and billing, rewarded videos,
/// the daily bonus, notifications and analytics.
/// </summary>
public class Platform
{
	public static Platform Instance = new Platform();
	// Six coin packs, then six gold packs.
	public static string[] coinSkus = { "coin1", "coin2", "coin3", "coin4", "coin5", "coin6", "gold1", "gold2", "gold3", "gold4", "gold5", "gold6" };
	public static int[] coinCount = { 1000, 3000, 6000, 15000, 40000, 100000, 20, 60, 130, 350, 800, 2000 };
	private Action fullScreenExitClosedListener;

	// For when the player closes the exit dialog's small full-screen advert, which the SDK
	// stand-in never shows.
	public void RegisterFullScreenExitClosedListener(Action listener)
	{
		fullScreenExitClosedListener = listener;
	}

	/// <summary>
	/// Pays through the SDK; a paid answer credits the pack, or for "gift" + n gives the offered
	/// car n and ends the offer.
	/// </summary>
	public static void Billing(string sku)
	{
		AdPayCallback.Instance.SetCallback(delegate(string paid)
		{
			if (paid.StartsWith("gift"))
			{
				GamePreferences.Instance.BuyCar(int.Parse(paid.Substring(4)));
				GamePreferences.Instance.EndSpecialOffer();
				return;
			}
			int i = Array.IndexOf(coinSkus, paid);
			GamePreferences.Instance.SaveMoney(i < 6 ? MONEY_TYPE.TYPE_COIN : MONEY_TYPE.TYPE_GOLD, coinCount[i]);
		});
		Adunion4Unity.Instance.Pay(sku);
	}

	/// <summary>
	/// Plays a rewarded video; once watched it is counted for today and gives the feature's
	/// reward: UpgradeFinish finishes a running upgrade, RewardTripletOrMore pays the race rewards once more,
	/// GetGold adds gold; the others are plain adverts.
	/// </summary>
	public static void ShowUnityAds(int feature)
	{
		AdVedioCallBack.Instance.SetCallback(delegate
		{
			GamePreferences.Instance.AddFreeVideoTimesToday(feature);
			if (feature == UnityAdsFeature.UpgradeFinish)
			{
				UICarUpgradeState.unityAdsClicked = true;
			}
			else if (feature == UnityAdsFeature.RewardTripletOrMore)
			{
				GamePreferences.Instance.SaveMoney(MONEY_TYPE.TYPE_COIN, ItemManager.totalRewardCoin);
				GamePreferences.Instance.SaveMoney(MONEY_TYPE.TYPE_GOLD, ItemManager.totalRewardGold);
			}
			else if (feature == UnityAdsFeature.GetGold)
			{
				GamePreferences.Instance.SaveMoney(MONEY_TYPE.TYPE_GOLD, Var.VIDEO_GOLD);
			}
		});
		Adunion4Unity.Instance.ShowVideo();
	}

	public static bool IsUnityAdsReady()
	{
		return Adunion4Unity.Instance.IsVideoReady();
	}

	/// <summary>
	/// The days of bonus claimed so far, or -1 once today's is claimed.
	/// </summary>
	public static int GetBonusCount()
	{
		if (PlayerPrefs.GetString("BonusDate", "") == GamePreferences.Today())
			return -1;
		return PlayerPrefs.GetInt("BonusCount", 0);
	}

	// Index of the last day claimed.
	public static int GetBonusAlreadyGot()
	{
		return PlayerPrefs.GetInt("BonusCount", 0) - 1;
	}

	// Claims today's bonus.
	public static void SetBonusCount()
	{
		PlayerPrefs.SetInt("BonusCount", PlayerPrefs.GetInt("BonusCount", 0) + 1);
		PlayerPrefs.SetString("BonusDate", GamePreferences.Today());
	}

	public static bool IsNotificationOn()
	{
		return PlayerPrefs.GetInt("Notification", 1) == 1;
	}

	public static void SetNotificationStatus(bool on)
	{
		PlayerPrefs.SetInt("Notification", on ? 1 : 0);
	}

	// Set on leaving the game: a reminder for tomorrow's bonus, when notifications are on.
	public static void SetNotificationAlarm()
	{
		if (IsNotificationOn())
			Debug.Log("Platform notification alarm set for tomorrow");
	}

	public static void FlurryLogEventMap(string name, string key, string value)
	{
		Debug.Log("Platform event " + name + " " + key + "=" + value);
		Adunion4Unity.Instance.LogEvent(name, key, value);
	}

	public static void Rating()
	{
		GamePreferences.Instance.IsRated = true;
		Adunion4Unity.Instance.Rate();
	}

	public static void ShowMoreGames()
	{
		Adunion4Unity.Instance.ShowMoreGames();
	}

	public static void ShowFeatureView()
	{
		Adunion4Unity.Instance.ShowFeatureView();
	}

	public static void HideFeatureView()
	{
		Adunion4Unity.Instance.HideFeatureView();
	}

	public static bool IsFullScreenSmallReady()
	{
		return Adunion4Unity.Instance.IsFullScreenSmallReady();
	}

	public static void ShowFullScreenExitSmall()
	{
		Adunion4Unity.Instance.ShowFullScreenSmall();
	}

	public static void ShowFullScreenSmall()
	{
		Adunion4Unity.Instance.ShowFullScreenSmall();
	}

	public static void HideFullScreenSmall()
	{
		Adunion4Unity.Instance.HideFullScreenSmall();
	}

	public static bool IsFullScreenSmallShowing()
	{
		return Adunion4Unity.Instance.IsFullScreenSmallShowing();
	}
}
