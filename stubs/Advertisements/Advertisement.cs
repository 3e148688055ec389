/*
 * Stand-in for the Unity Ads SDK: ready once initialized while the network is on; Show plays the
 * video and reports Finished on a later frame (Failed when nothing was ready).
 */
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool _initialized;

        public static void Initialize(string gameId, bool testMode) { Engine.Post(() => _initialized = true); }

        public static bool IsReady(string placementId)
        {
            return _initialized && Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Engine.Post(() => options?.resultCallback?.Invoke(result));
        }

        public static void Reset() { _initialized = false; }
    }
}
