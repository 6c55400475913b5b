// Stand-in for EasyMobile's game services (leaderboards): sign-in succeeds unless a test sets LoginFailsInTest;
// reported scores are kept per board and the leaderboard screen prints them.
using System;
using System.Collections.Generic;

namespace EasyMobile
{
    public static class GameServices
    {
        public static event Action UserLoginSucceeded;
        public static event Action UserLoginFailed;
        public static bool LoginFailsInTest;

        private static readonly Dictionary<string, long> _best = new Dictionary<string, long>();

        public static void ManagedInit()
        {
            // Raises the sign-in event inside this call, whereas EasyMobile's sign-in completes
            // later, after the platform's game service answers.
            Console.WriteLine(LoginFailsInTest ? "[GameServices] sign-in failed" : "[GameServices] signed in");
            (LoginFailsInTest ? UserLoginFailed : UserLoginSucceeded)?.Invoke();
        }

        public static void ReportScore(long score, string leaderboardName)
        {
            Console.WriteLine("[Leaderboard] " + leaderboardName + ": score " + score + " reported");
            long best;
            if (!_best.TryGetValue(leaderboardName, out best) || score > best)
                _best[leaderboardName] = score;
        }

        public static void ShowLeaderboardUI()
        {
            string boards = "";
            foreach (KeyValuePair<string, long> board in _best)
                boards += " " + board.Key + "=" + board.Value;
            Console.WriteLine("[Leaderboard] shown:" + (boards == "" ? " no scores" : boards));
        }
    }
}
