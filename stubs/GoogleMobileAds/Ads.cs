// Stand-in for the Google Mobile Ads SDK: no ad network is reached. Loading makes an ad ready,
// showing prints a line and uses the ad up. Compiled into the game assembly, beside the SDK's
// AdPosition enum in src/GoogleMobileAds.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class Reward : EventArgs
	{
	}

	public class BannerView
	{
		private string adUnitId;
		private bool isLoaded;
		private bool isShown;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			isLoaded = true;
		}

		public void Show()
		{
			if (isLoaded && !isShown)
			{
				isShown = true;
				Debug.Log("Ad: banner " + adUnitId + " shown");
			}
		}

		public void Hide()
		{
			if (isShown)
			{
				isShown = false;
				Debug.Log("Ad: banner " + adUnitId + " hidden");
			}
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdClosed;

		private string adUnitId;
		private bool isLoaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			isLoaded = true;
		}

		public bool IsLoaded()
		{
			return isLoaded;
		}

		/// <summary>
		/// Nothing happens unless an ad is loaded. The shown ad is closed at once.
		/// </summary>
		public void Show()
		{
			if (!isLoaded)
			{
				return;
			}

			isLoaded = false;
			Debug.Log("Ad: interstitial " + adUnitId + " shown");

			if (OnAdClosed != null)
			{
				OnAdClosed(this, EventArgs.Empty);
			}
		}
	}

	public class RewardBasedVideoAd
	{
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		private string adUnitId;
		private bool isLoaded;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			isLoaded = true;
		}

		public bool IsLoaded()
		{
			return isLoaded;
		}

		/// <summary>
		/// The video plays to its end at once: the reward is raised, then the close.
		/// </summary>
		public void Show()
		{
			if (!isLoaded)
			{
				return;
			}

			isLoaded = false;
			Debug.Log("Ad: rewarded video " + adUnitId + " shown");

			// Handlers of destroyed objects are skipped: such a manager is gone in a real game.
			foreach (EventHandler<Reward> handler in OnAdRewarded?.GetInvocationList() ?? new Delegate[0])
			{
				if (!(handler.Target is UnityEngine.Object target) || target)
				{
					handler(this, new Reward());
				}
			}
			if (OnAdClosed != null)
			{
				OnAdClosed(this, EventArgs.Empty);
			}
		}
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}
}
