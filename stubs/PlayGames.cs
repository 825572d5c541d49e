// Stand-in for Google Play Games and UnityEngine.Social: sign-in succeeds for a local player,
// each leaderboard keeps its best score in memory, and the leaderboard UI prints the scores.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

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
    public static class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
        }

        /// <summary>
        /// Does nothing here; in the Play Games plugin, Activate makes Play Games the platform
        /// behind Social.
        /// </summary>
        public static void Activate()
        {
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!best.TryGetValue(board, out long old) || score > old)
                best[board] = score;
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (var board in best)
                Console.WriteLine("Leaderboard " + board.Key + ": " + board.Value);
        }
    }
}
