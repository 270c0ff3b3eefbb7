using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // An interface for receiving events for an AdLoader.
    internal interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Results arrive through the two events, not through a return value.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
