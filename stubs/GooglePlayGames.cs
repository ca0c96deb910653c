// Stand-in for the Google Play Games plug-in and Unity's Social API (not the real services).
// Sign-in answers with the player's choice at the account picker (AcceptSignIn, yes unless the
// host or a test says no). Once signed in, reported scores (best per board) and achievement
// progress are kept and the callbacks get true; before that they get false.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    /// <summary>Only the type that IClientImpl names.</summary>
    public class PlatformConfiguration { }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool AcceptSignIn = true;
        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; private set; }

        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public int signInRequests;

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Instance = Instance ?? new PlayGamesPlatform();
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        internal static void Forget()
        {
            Instance = null;
            UnityEngine.Social.Active = null;
            AcceptSignIn = true;
        }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            signInRequests++;
            authenticated = AcceptSignIn;
            Console.WriteLine("Google Play: sign-in " + (authenticated ? "accepted" : "declined"));
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
                scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated)
                achievements[achievementID] = Math.Max(progress, achievements.GetValueOrDefault(achievementID));
            callback(authenticated);
        }

        public void ShowLeaderboardUI(string board) =>
            Console.WriteLine($"Google Play: leaderboard {board}, best {scores.GetValueOrDefault(board)}");

        public void ShowAchievementsUI() =>
            Console.WriteLine("Google Play: achievements " + string.Join(", ", achievements.Keys));
    }
}
