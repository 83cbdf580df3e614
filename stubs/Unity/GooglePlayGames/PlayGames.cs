// Replaces Google Play Games: a platform on which nobody is signed in; sign-in and achievements answer failure.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class Achievement
    {
        public string Id { get; set; }
        public bool IsUnlocked { get; set; }
        public bool IsIncremental { get; set; }
        public int CurrentSteps { get; set; }
        public int TotalSteps { get; set; }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform _instance;
        public static PlayGamesPlatform Instance => _instance ??= new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }
        public void SignOut() { }
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) => callback?.Invoke(false);
        // no achievement is known while not signed in
        public BasicApi.Achievement GetAchievement(string achievementID) => null;
    }
}
