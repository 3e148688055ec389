/*
 * Stand-in for the Google Mobile Ads SDK: an interstitial loads on a later frame while the network
 * is on; Show plays it once, counts it, and raises OnAdClosed a frame later. A destroyed ad raises
 * nothing.
 */
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        bool _loaded;
        bool _destroyed;

        /// <summary>How many interstitials were shown in this run.</summary>
        public static int ShownCount { get; private set; }

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            Engine.Post(() => _loaded = !_destroyed && Application.internetReachability != NetworkReachability.NotReachable);
        }

        public bool IsLoaded() { return _loaded; }

        public void Show()
        {
            if (!_loaded || _destroyed) return;
            _loaded = false;
            ShownCount++;
            Engine.Post(() =>
            {
                if (!_destroyed) OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
            _destroyed = true;
            _loaded = false;
        }

        public static void Reset() { ShownCount = 0; }
    }
}
