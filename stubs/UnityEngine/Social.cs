// Stand-in for Unity's Social API: a local platform that signs the player in and keeps reports in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The platform in use: the local one until another is activated.</summary>
        public static ISocialPlatform Active { get; set; } = new Local();

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        bool underage { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    /// <summary>The local player: signs in at once.</summary>
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; set; }
        public string userName { get; set; } = "Local User";
        public string id { get; set; } = "0";
        public bool underage { get; set; }

        public virtual void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }
    }

    /// <summary>The local platform: reports are kept in memory and answered at once.</summary>
    public class Local : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public virtual ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>Keeps the highest progress of each achievement; fails without a signed-in user.</summary>
        public virtual void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = localUser.authenticated && achievementID != null;
            if (ok)
            {
                double old;
                achievements[achievementID] = achievements.TryGetValue(achievementID, out old) ? Math.Max(old, progress) : progress;
            }
            callback?.Invoke(ok);
        }

        /// <summary>Keeps the best score of each board; fails without a signed-in user.</summary>
        public virtual void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = localUser.authenticated && board != null;
            if (ok)
            {
                long old;
                scores[board] = scores.TryGetValue(board, out old) ? Math.Max(old, score) : score;
            }
            callback?.Invoke(ok);
        }

        public virtual void ShowAchievementsUI()
        {
            Debug.Log("Achievements: " + (achievements.Count == 0 ? "none"
                : string.Join(", ", achievements.Select(a => a.Key + " " + a.Value))));
        }

        public virtual void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards: " + (scores.Count == 0 ? "none"
                : string.Join(", ", scores.Select(s => s.Key + " " + s.Value))));
        }
    }
}
