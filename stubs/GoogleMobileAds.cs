// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no ad network is reached. A banner
// prints what a user would see when shown or hidden; no interstitial ever loads.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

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

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            Console.WriteLine("Banner shown");
        }

        public void Hide()
        {
            Console.WriteLine("Banner hidden");
        }

        public void Destroy()
        {
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
            Console.WriteLine("Interstitial shown");
            if (OnAdClosed != null) {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
        }
    }
}
