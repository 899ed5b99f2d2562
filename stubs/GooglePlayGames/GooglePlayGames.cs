// Stand-in for the Play Games plug-in: only the members that SocialAndroid calls. There is no
// account service here: sign-in signs in a local player, scores and achievement progress are kept
// in memory, and the Play Games screens are written through Debug.Log.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled = false;

        public static PlayGamesPlatform Instance { get; private set; }

        internal readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        internal readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        private bool authenticated = false;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (DebugLogEnabled)
            {
                Debug.Log("Play Games: local player signed in");
            }
            // The callback always gets true here, whereas the real Play Games sign-in can report
            // failure to it.
            callback(true);
        }

        public bool IsAuthenticated()
        {
            return authenticated;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
            {
                scores[board] = score;
            }
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double value, Action<bool> callback)
        {
            if (authenticated)
            {
                progress[achievementID] = value;
            }
            callback(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards:" + List(scores));
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Achievements:" + List(progress));
        }

        private static string List<T>(Dictionary<string, T> kept)
        {
            string text = "";
            foreach (KeyValuePair<string, T> pair in kept)
            {
                text += " " + pair.Key + "=" + pair.Value;
            }
            return text;
        }
    }
}
