// Stand-in for the Unity engine: only the members that the game's scripts call.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        public void StartCoroutine(string methodName)
        {
            Engine.Start(this, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.Stop(this, methodName);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed in this stub; in Unity it gives the application's configured identifier.
        /// </summary>
        public static string bundleIdentifier
        {
            get { return "com.example.game"; }
        }
    }

    public static class Social
    {
        /// <summary>
        /// Null until set, so Social calls throw before Activate; Unity supplies a default
        /// platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}

namespace UnityEngine.UI
{
}

namespace UnityEngine.Assertions
{
}
