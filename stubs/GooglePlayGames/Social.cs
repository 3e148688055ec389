/*
 * Stand-in for UnityEngine.Social as the Google Play Games sign-in serves it: Authenticate signs in
 * the start's local player (PlayGamesPlatform.PlayerId and PlayerName) on a later frame; it fails
 * with no id or with the network off. The UI calls only print a line.
 */
using System;
using GooglePlayGames;

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.LocalUser localUser { get; } = new SocialPlatforms.LocalUser();

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("achievements: " + PlayGamesPlatform.Achievements.Count + " reported");
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("leaderboards: " + PlayGamesPlatform.Scores.Count + " scores reported");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }
        public string id { get; private set; }
        public string userName { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            Engine.Post(() =>
            {
                if (PlayGamesPlatform.PlayerId != null && Application.internetReachability != NetworkReachability.NotReachable)
                {
                    authenticated = true;
                    id = PlayGamesPlatform.PlayerId;
                    userName = PlayGamesPlatform.PlayerName;
                }
                callback(authenticated);
            });
        }

        internal void SignOut()
        {
            authenticated = false;
            id = userName = null;
        }
    }
}
