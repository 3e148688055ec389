/*
 * Keeps one Google Mobile Ads interstitial loaded and shows it on demand. Start makes the first
 * request, and each close destroys the used ad and requests a new one, so a loaded ad is normally
 * waiting for the next show.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class ADMob : MonoBehaviour
{
    public static ADMob instnace;
    private static string _admob_android_interstitial_id = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
    private static string _admob_ios_interstitial_id = "YOUR_ADMOB_IOS_INTERSTITIAL_ID";
    private InterstitialAd _interstitialAd;

    public OptionManager _optionManager;
    public int _adMobRate = 100;

    public void Start()
    {
        RequestInterstitialAd();
    }

    private void RequestInterstitialAd()
    {
        string interstitialKey = string.Empty;

        interstitialKey = _admob_android_interstitial_id;

        _interstitialAd = new InterstitialAd(interstitialKey);
        AdRequest request = new AdRequest.Builder().Build();
        _interstitialAd.LoadAd(request);
        // The close handler is attached to each new InterstitialAd object, because the previous
        // object is destroyed when it closes.
        _interstitialAd.OnAdClosed += HandleOnInterstitialAdClosed;
    }

    public void HandleOnInterstitialAdClosed(object sender, System.EventArgs args)
    {
        _interstitialAd.Destroy();
        RequestInterstitialAd();
    }

    public void ShowInterstitialAd()
    {
        // When nothing is loaded yet, the call destroys the unloaded ad, starts a new request and
        // shows nothing. The caller gets no signal that nothing was shown.
        if (!_interstitialAd.IsLoaded())
        {
            _interstitialAd.Destroy();
            RequestInterstitialAd();
            return;
        }

        _interstitialAd.Show();
    }
}
