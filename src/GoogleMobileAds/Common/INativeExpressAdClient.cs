/*
 * Internal contract for a platform native express ad client: create the view either at a preset
 * AdPosition or at x/y coordinates, load it with a request, then show, hide or destroy it, while
 * load, failure, open, close and leave-app events report progress.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // An interface for receiving events from a native express ad.
    internal interface INativeExpressAdClient
    {
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        void LoadAd(AdRequest request);

        void ShowNativeExpressAdView();

        void HideNativeExpressAdView();

        void DestroyNativeExpressAdView();
    }
}
