using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // Client interface for a mobile ad loader.
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Called when a custom native template ad is loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Called when an ad fails to load.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Starts a load. Success or failure is reported through the events above.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
