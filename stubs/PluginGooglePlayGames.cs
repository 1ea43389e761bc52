// Stand-in for the Google Play Games plug-in, written for this project: no sign-in service. Activate
// makes it Social.Active, sign-in succeeds, ReportScore keeps the best score of each board, and
// ShowLeaderboardUI logs the board.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
    public class PlayGamesPlatform : ISocialPlatform {
        class LocalUser : ILocalUser {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback) {
                authenticated = true;
                callback(true);
            }
        }

        static PlayGamesPlatform instance;
        readonly LocalUser user = new LocalUser();
        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public ILocalUser localUser { get { return user; } }

        public static PlayGamesPlatform Activate() {
            if (instance == null) instance = new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            if (!user.authenticated) {
                callback(false);
                return;
            }
            long best;
            if (!bestScores.TryGetValue(board, out best) || score > best) bestScores[board] = score;
            callback(true);
        }

        public void ShowLeaderboardUI(string board) {
            long best;
            bestScores.TryGetValue(board, out best);
            Debug.Log("Leaderboard " + board + ": best " + best);
        }
    }
}
