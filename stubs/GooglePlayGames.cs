// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): no service is
// reached. Sign-in succeeds unless a test refuses it; scores are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public static bool DebugLogEnabled;
        /// <summary>Only a test sets this: sign-in is refused.</summary>
        public static bool RefuseSignIn;

        readonly LocalUser user = new LocalUser();
        readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public ILocalUser localUser => user;

        /// <summary>
        /// The configuration is dropped here; the real plug-in keeps it and builds its client from
        /// it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
        public static void Activate() => Social.Active = Instance;

        public ILeaderboard CreateLeaderboard() => new Leaderboard { platform = this };

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated) { callback(false); return; }
            if (!best.TryGetValue(board, out long old) || score > old) best[board] = score;
            callback(true);
        }

        public void ShowLeaderboardUI(string board)
        {
            best.TryGetValue(board, out long score);
            // Prints the stored best score to the console, where the real plug-in opens the Play
            // Games leaderboard screen.
            Console.WriteLine("Leaderboard " + board + ": " + user.id + " " + score);
        }

        class LocalUser : ILocalUser
        {
            public string id => authenticated ? "player" : "0";
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = !RefuseSignIn;
                callback(authenticated);
            }
        }

        class Score : IScore
        {
            public long value { get; set; }
        }

        class Leaderboard : ILeaderboard
        {
            public PlayGamesPlatform platform;
            public string id { get; set; }
            public IScore localUserScore { get; private set; }
            /// <summary>
            /// The user IDs are ignored in this stub, so LoadScores reads only the local player's
            /// stored score.
            /// </summary>
            public void SetUserFilter(string[] userIDs) { }
            public void LoadScores(Action<bool> callback)
            {
                platform.best.TryGetValue(id, out long score);
                localUserScore = new Score { value = score };
                callback(platform.user.authenticated);
            }
        }
    }
}
