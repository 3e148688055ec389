/*
 * Stand-in for the Mobvista rewarded-video SDK: a requested video is ready on a later frame while the
 * network is on; showing it uses it up and ends, a frame later, with the closed event marked
 * converted. Showing with nothing ready raises the shown-failed event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MobvistaConfig
{
    public static void initialMVSDK(string appId, string apiKey) { }
}

public static class Mobvista
{
    static readonly HashSet<string> _ready = new HashSet<string>();

    public static void loadRewardedVideoPluginsForAdUnits(string[] adUnitIds) { }

    public static void requestRewardedVideo(string adUnitId)
    {
        Engine.Post(() =>
        {
            if (Application.internetReachability != NetworkReachability.NotReachable) _ready.Add(adUnitId);
        });
    }

    public static bool isVideoReadyToPlay(string adUnitId) { return _ready.Contains(adUnitId); }

    public static void showRewardedVideo(string adUnitId, string rewardId, string userId)
    {
        bool shown = _ready.Remove(adUnitId);
        Engine.Post(() =>
        {
            if (shown) MobvistaManager.Closed(new MobvistaManager.MVRewardData { converted = true });
            else MobvistaManager.ShownFailed(adUnitId);
        });
    }

    public static void Reset() { _ready.Clear(); }
}

public static class MobvistaManager
{
    public class MVRewardData
    {
        public bool converted;
    }

    public static event Action<string> onRewardedVideoShownFailedEvent;
    public static event Action<MVRewardData> onRewardedVideoClosedEvent;

    internal static void ShownFailed(string adUnitId) { onRewardedVideoShownFailedEvent?.Invoke(adUnitId); }
    internal static void Closed(MVRewardData data) { onRewardedVideoClosedEvent?.Invoke(data); }
}
