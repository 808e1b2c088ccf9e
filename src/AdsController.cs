/*
 * Keeps a single ad controller alive across scene loads that shows a bottom banner as soon as one
 * loads and keeps an interstitial ready for other code to show. Each ad carries a status that
 * request methods only leave from Sleep. A load failure sets it back to Sleep and retries after 30
 * seconds. Closing an interstitial resets it and requests the next one at once. Other code shows
 * interstitials through the static entry, which allows at most one per interval.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdsController : MonoBehaviour
{
    private static readonly bool TEST_ADS = false;
    private static readonly String ADMOB_APP_ID = "ca-app-pub-0000000000000000~0000000000";
    private static readonly String ADMOB_BANNER_ID = "ca-app-pub-0000000000000000/0000000000";
    private static readonly String ADMOB_INTERSTITIAL_ID = "ca-app-pub-0000000000000000/0000000001";
    /// <summary>
    /// Minimum seconds of Time.time between two shown interstitials.
    /// </summary>
    private static readonly float INTERSTITIAL_SHOWING_INTERVAL = 30f;

    /// <summary>
    /// The first instance to wake; later copies destroy themselves, and the static show method
    /// reaches the ads through this reference.
    /// </summary>
    private static AdsController singleObject;

    private BannerView bannerView;
    private InterstitialAd interstitial;

    /// <summary>
    /// The banner goes Sleep, Loading, Showing; the interstitial goes Sleep, Loading, Loaded,
    /// Showing and back to Sleep once closed.
    /// </summary>
    private enum AdStatus
    {
        Sleep,
        Loading,
        Loaded,
        Showing
    }

    private AdStatus bannerStatus = AdStatus.Sleep;
    private AdStatus interstitialStatus = AdStatus.Sleep;
    /// <summary>
    /// Starts at 0, so no interstitial shows before Time.time reaches 30 seconds: one loaded at 12
    /// seconds is refused because 12 - 0 &lt; 30.
    /// </summary>
    private float lastShowInterstitialTime;

    public void Awake()
    {
        if (singleObject != null)
        {
            // A copy from loading the scene again goes before its Start can request more ads.
            Destroy(gameObject);
            return;
        }

        singleObject = this;

        MobileAds.Initialize(ADMOB_APP_ID);

        // Only the first instance reaches this, so the SDK is initialised once and the ads and
        // their handlers outlive scene changes.
        DontDestroyOnLoad(this);
    }

    public void Start()
    {
        // The null checks keep a repeated Start from creating second ad objects or subscribing the
        // handlers twice.
        if (bannerView == null)
        {
            bannerView = new BannerView(ADMOB_BANNER_ID, AdSize.Banner, AdPosition.Bottom);

            bannerView.OnAdLoaded += HandlebannerLoaded;
            bannerView.OnAdFailedToLoad += HandleBannerFailedToLoad;
        }

        if (interstitial == null)
        {
            interstitial = new InterstitialAd(ADMOB_INTERSTITIAL_ID);

            interstitial.OnAdLoaded += HandleInterstitialLoaded;
            interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            interstitial.OnAdClosed += HandleOnInterstitialAdClosed;
        }

        // Requests go out after the handlers are attached, so no load result arrives unhandled.
        RequestBanner();
        RequestInterstitial();
    }

    private void RequestBanner()
    {
        // Any status but Sleep means an ad is loading, loaded or on screen, so extra calls such as
        // a delayed retry do nothing.
        if (bannerStatus != AdStatus.Sleep)
        {
            return;
        }

        Debug.Log("AdsController： Request Banner Ads");

        bannerStatus = AdStatus.Loading;

        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    private void RequestInterstitial()
    {
        if (interstitialStatus != AdStatus.Sleep)
        {
            return;
        }

        Debug.Log("AdsController： Request Interstitial Ads");

        interstitialStatus = AdStatus.Loading;

        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public bool ShowInterstitialAds()
    {
        // Refuses, with no side effects, unless an interstitial is loaded and the interval has
        // passed since the last show.
        if (interstitialStatus != AdStatus.Loaded || Time.time - lastShowInterstitialTime < INTERSTITIAL_SHOWING_INTERVAL)
        {
            return false;
        }

        Debug.Log("AdsController： Show Interstitial Ads");

        lastShowInterstitialTime = Time.time;
        interstitial.Show();

        // Showing blocks both further shows and new requests until the close handler resets it.
        interstitialStatus = AdStatus.Showing;

        return true;
    }

    public static bool ShowInterstitialAdsStatic()
    {
        // Gives false when no controller has woken yet.
        if (singleObject == null)
        {
            return false;
        }

        return singleObject.ShowInterstitialAds();
    }

    private void HandlebannerLoaded(object sender, EventArgs args)
    {
        Debug.Log("AdsController： Banner Ads Loaded");
        bannerView.Show();
        // Showing keeps RequestBanner from loading again, so one loaded banner stays up.
        bannerStatus = AdStatus.Showing;
    }

    private void HandleBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("AdsController： Banner failed to load: " + args.Message);

        bannerStatus = AdStatus.Sleep;
        // Status must be Sleep before this delayed call by method name, or the retry would stop at
        // its guard.
        Invoke("RequestBanner", 30f);
    }

    private void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        interstitialStatus = AdStatus.Loaded;
        Debug.Log("AdsController： Interstitial ads loaded");
    }

    private void HandleOnInterstitialAdClosed(object sender, EventArgs args)
    {
        Debug.Log("AdsController： Interstitial ads closed");
        interstitialStatus = AdStatus.Sleep;

        // Requests the next one straight after closing, so one can be loaded before the next show.
        RequestInterstitial();
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("AdsController： Interstitial failed to load: " + args.Message);

        interstitialStatus = AdStatus.Sleep;
        Invoke("RequestInterstitial", 30f);
    }
}
