// Stand-in for the Google Play Games plug-in's platform (GooglePlayGames.PlayGamesPlatform). There is no sign-in or
// games service here: the player's achievements and leaderboard scores are kept in memory on this device
// (increments add up, unlocks stay, a leaderboard keeps the best score), and the saved games live in
// InMemorySavedGameClient (GooglePlayGamesSavedGame.cs).
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly Dictionary<string, int> steps = new Dictionary<string, int>();
        readonly HashSet<string> unlocked = new HashSet<string>();
        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly InMemorySavedGameClient savedGame = new InMemorySavedGameClient();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        /// <summary>Makes Play Games the active social platform (Social.Active).</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public ISavedGameClient SavedGame
        {
            get { return savedGame; }
        }

        /// <summary>Adds steps to an incremental achievement; the service refuses zero or negative steps.</summary>
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            bool ok = !string.IsNullOrEmpty(achievementID) && steps > 0;
            if (ok)
                this.steps[achievementID] = GetSteps(achievementID) + steps;
            if (callback != null)
                callback(ok);
        }

        public void UnlockAchievement(string achievementID, Action<bool> callback)
        {
            bool ok = !string.IsNullOrEmpty(achievementID);
            if (ok)
                unlocked.Add(achievementID);
            if (callback != null)
                callback(ok);
        }

        /// <summary>Posts a score; the leaderboard keeps the player's best (highest) one.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = !string.IsNullOrEmpty(board);
            if (ok && (!bestScores.ContainsKey(board) || score > bestScores[board]))
                bestScores[board] = score;
            if (callback != null)
                callback(ok);
        }

        // Host side: what the service holds, and a fresh service.

        public int GetSteps(string achievementID)
        {
            int n;
            steps.TryGetValue(achievementID, out n);
            return n;
        }

        public bool IsUnlocked(string achievementID)
        {
            return unlocked.Contains(achievementID);
        }

        /// <summary>The best score posted to a leaderboard, or null when none was.</summary>
        public long? GetBestScore(string board)
        {
            long score;
            return bestScores.TryGetValue(board, out score) ? score : (long?)null;
        }

        public static void Reset()
        {
            if (instance != null && Social.Active == instance)
                Social.Active = null;
            instance = null;
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public string userName { get; set; } = "Player";
    }
}
