// A plain stand-in for the mobile ad SDK: only what AdsController and the SDK's interfaces name.
// No ad network is reached: a load raises OnAdLoaded with a blank ad, and a shown interstitial
// raises OnAdClosed on the next frame, as if it were dismissed at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);
        public void Show() { }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);

        public void Show()
        {
            var dismiss = new GameObject("[Interstitial]").AddComponent<Dismiss>();
            dismiss.ad = this;
            UnityEngine.Object.DontDestroyOnLoad(dismiss);
        }

        /// <summary>Closes the ad on the frame after it is shown.</summary>
        class Dismiss : MonoBehaviour
        {
            internal InterstitialAd ad;

            void Update()
            {
                Destroy(gameObject);
                ad.OnAdClosed?.Invoke(ad, EventArgs.Empty);
            }
        }
    }
}
