// Stand-in for the Google Play Games plug-in (sign-in and leaderboards).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly User user = new User();
        readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public ILocalUser localUser => user;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = instance ??= new PlayGamesPlatform();
            Debug.Log("[PlayGames] Activate()");
            return instance;
        }

        /// <summary>Keeps the best score a board; fails when not signed in.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            // Scores live only in this object's memory; nothing is posted online as the real
            // plug-in does.
            if (ok && (!best.TryGetValue(board, out long old) || score > old)) best[board] = score;
            Debug.Log($"[PlayGames] ReportScore({score}, {board}) {(ok ? "ok" : "not signed in")}");
            callback?.Invoke(ok);
        }

        public void ShowLeaderboardUI(string board)
        {
            string shown = board != null && best.TryGetValue(board, out long score) ? score.ToString() : "none";
            Debug.Log($"[PlayGames] ShowLeaderboardUI({board}) best={shown}");
        }

        class User : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                // Signs in at once and always succeeds, with no account or network, unlike the
                // real plug-in.
                authenticated = true;
                Debug.Log("[PlayGames] Authenticate() signed in");
                callback?.Invoke(true);
            }
        }
    }
}
