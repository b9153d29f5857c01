using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Banner, interstitial and rewarded video. Each ad is loaded at start and loaded again after it
/// has been closed. The banner stays hidden until ShowBanner.
/// </summary>
public class AdmobManager : MonoBehaviour
{
	public static AdmobManager instance = null;

	public string bannerId;
	public string interstitialId;
	public string rewardedVideoId;

	public int rewardCoins = 100;

	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);

			Init();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Init()
	{
		bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd(new AdRequest.Builder().Build());
		bannerView.Hide();

		interstitial = new InterstitialAd(interstitialId);
		interstitial.OnAdClosed += HandleInterstitialClosed;
		interstitial.LoadAd(new AdRequest.Builder().Build());

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoId);
	}

	public void ShowBanner()
	{
		bannerView.Show();
	}

	public void HideBanner()
	{
		bannerView.Hide();
	}

	public void ShowInterstitial()
	{
		interstitial.Show();
	}

	public void TryShowFullscreenAd()
	{
		if (interstitial.IsLoaded())
		{
			ShowInterstitial();
		}
	}

	public void ShowVideoRewarded()
	{
		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
		}
	}

	public bool IsLoadVideoRewarded()
	{
		return rewardBasedVideo.IsLoaded();
	}

	/// <summary>
	/// The rewarded button is offered only while a video is ready.
	/// </summary>
	public bool NeedShowRewardedButton()
	{
		return IsLoadVideoRewarded();
	}

	void HandleInterstitialClosed(object sender, EventArgs args)
	{
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoId);
	}

	/// <summary>
	/// Pays rewardCoins, whatever the ad's own reward says; ButtonRewarded calls it with nulls.
	/// </summary>
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		PlayerManager.instance.IncCoins(rewardCoins);

		GameOverMenu gameOverMenu = FindObjectOfType<GameOverMenu>();
		if (gameOverMenu)
		{
			gameOverMenu.ShowRewardCoins(rewardCoins);
		}
	}
}
