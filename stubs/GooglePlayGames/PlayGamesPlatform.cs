/*
 * Stand-in for the Google Play Games plugin: the platform that signs in through UnityEngine.Social
 * (see Social.cs) and keeps the scores and achievements the game reports. The local player's id and
 * name are a setting of the start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly List<(string board, long score)> _scores = new List<(string, long)>();
        static readonly List<(string id, double progress)> _achievements = new List<(string, double)>();

        /// <summary>The local player that sign-in gives, set by the start; a null id makes sign-in fail.</summary>
        public static string PlayerId;
        public static string PlayerName;
        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static IReadOnlyList<(string board, long score)> Scores { get { return _scores; } }
        public static IReadOnlyList<(string id, double progress)> Achievements { get { return _achievements; } }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) { }

        public static PlayGamesPlatform Activate() { return Instance; }

        public static void Reset()
        {
            Social.localUser.SignOut();
            _scores.Clear();
            _achievements.Clear();
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            bool ok = Social.localUser.authenticated;
            if (ok) _achievements.Add((achievementId, progress));
            Engine.Post(() => callback?.Invoke(ok));
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = Social.localUser.authenticated;
            if (ok) _scores.Add((board, score));
            Engine.Post(() => callback?.Invoke(ok));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}
