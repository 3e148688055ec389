/*
 * Stand-in for the AdColony SDK: Configure completes on a later frame for the given zones while the
 * network is on; an interstitial request for a configured zone is answered with an ad for it; ShowAd
 * opens the ad, closes it a frame later and uses it up (Expired).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationPortrait, AdColonyOrientationLandscape, AdColonyOrientationAll }

    public class AppOptions
    {
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
        public bool ShowPrePopup;
        public bool ShowPostPopup;
    }

    public class Zone
    {
        public string Identifier;
    }

    public class InterstitialAd
    {
        public string ZoneId { get; internal set; }
        public bool Expired { get; internal set; }
    }

    public static class Ads
    {
        static readonly HashSet<string> _zones = new HashSet<string>();

        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
#pragma warning disable CS0067 // the stand-in's ads never time out
        public static event Action<InterstitialAd> OnExpiring;
#pragma warning restore CS0067
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;

        static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

        /// <summary>
        /// This stub ignores appId and options, unlike the AdColony SDK, which uses the app id to
        /// set up its ad service.
        /// </summary>
        public static void Configure(string appId, AppOptions options, string[] zoneIds)
        {
            Engine.Post(() =>
            {
                if (!Online) return;
                var zones = new List<Zone>();
                foreach (string id in zoneIds)
                {
                    _zones.Add(id);
                    zones.Add(new Zone { Identifier = id });
                }
                OnConfigurationCompleted?.Invoke(zones);
            });
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions options)
        {
            Engine.Post(() =>
            {
                if (Online && _zones.Contains(zoneId)) OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
            });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            if (ad.Expired) return;
            ad.Expired = true;
            Engine.Post(() =>
            {
                OnOpened?.Invoke(ad);
                Engine.Post(() => OnClosed?.Invoke(ad));
            });
        }

        public static void Reset() { _zones.Clear(); }
    }
}
