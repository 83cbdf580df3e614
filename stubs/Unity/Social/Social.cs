// Stand-in for the engine: UnityEngine.SocialPlatforms; nobody is signed in, so sign-in, scores and achievements answer failure.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        DateTime lastReportedDate { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    // a user who is not signed in; signing in answers false
    public class LocalUser : ILocalUser
    {
        public bool authenticated => false;
        public string userName => "";
        public string id => "";
        public Texture2D image => null;
        /// <summary>
        /// Signing in always answers false here, whereas Unity's built-in local platform signs in a
        /// test user and answers true.
        /// </summary>
        public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
    }

    // the platform used until another is made active
    public class Local : ISocialPlatform
    {
        public ILocalUser localUser { get; } = new LocalUser();
        public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
        public void LoadAchievements(Action<IAchievement[]> callback) => callback?.Invoke(new IAchievement[0]);
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static Social() => Engine.Resetting += () => Active = new Local();
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}
