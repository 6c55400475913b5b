/*
 * Listeners that AdsController passes to the FairBid SDK. Banner, interstitial and completed
 * rewarded impressions are reported to AppsFlyerObject. Interstitial and rewarded shows call
 * SoundController.OnAds(true), and hides or failures call OnAds(false). Rewarded results go back
 * to AdsController.ResultVideoReward.
 */
using Telbetor;
using Fyber;

public class MyBannerListener : BannerListener
{
	public void OnError(string placementId, string error)
	{
	}

	public void OnLoad(string placementId)
	{

	}

	public void OnShow(string placementId, ImpressionData impressionData)
	{
		MonoSingleton<AppsFlyerObject>.Instance.AFAdsWatch("BANNER");
	}

	public void OnClick(string placementId)
	{
	}

	public void OnRequestStart(string placementId)
	{
	}
}
public class MyInterstitialListener : InterstitialListener
{
	public void OnShow(string placementId, ImpressionData impressionData)
	{
		MonoSingleton<SoundController>.Instance.OnAds(true);
		MonoSingleton<AppsFlyerObject>.Instance.AFAdsWatch("INTERSTITIAL");

	}

	public void OnClick(string placementId)
	{
	}

	public void OnHide(string placementId)
	{
		MonoSingleton<SoundController>.Instance.OnAds(false);
	}

	public void OnShowFailure(string placementId, ImpressionData impressionData)
	{
		MonoSingleton<SoundController>.Instance.OnAds(false);
	}

	public void OnAvailable(string placementId)
	{
	}

	public void OnUnavailable(string placementId)
	{
	}

	public void OnRequestStart(string placementId)
	{
	}
}

public class MyRewardedListener : RewardedListener
{
	public void OnShow(string placementId, ImpressionData impressionData)
	{
		MonoSingleton<SoundController>.Instance.OnAds(true);
	}

	public void OnClick(string placementId)
	{
	}

	public void OnHide(string placementId)
	{
		MonoSingleton<SoundController>.Instance.OnAds(false);
	}

	/// <summary>
	/// A failed rewarded show reports false, which reaches the GUI as a reward value of 0.
	/// </summary>
	public void OnShowFailure(string placementId, ImpressionData impressionData)
	{
		MonoSingleton<AdsController>.Instance.ResultVideoReward(false);
		MonoSingleton<SoundController>.Instance.OnAds(false);
	}

	public void OnAvailable(string placementId)
	{
	}

	public void OnUnavailable(string placementId)
	{
	}

	/// <summary>
	/// ResultVideoReward gets true whatever userRewarded holds, so every completion grants
	/// Reward.RewardValue.
	/// </summary>
	public void OnCompletion(string placementId, bool userRewarded)
	{
		MonoSingleton<AdsController>.Instance.ResultVideoReward(true);
		MonoSingleton<SoundController>.Instance.OnAds(false);
		MonoSingleton<AppsFlyerObject>.Instance.AFAdsWatch("REWARD_VIDEO");
	}

	public void OnRequestStart(string placementId)
	{
	}
}
