// Stand-in for the Voxel Busters native plugins (game services, rate my app): no platform service is
// reached. Sign-in succeeds; scores and achievement progress are kept in memory and listed by the UI
// calls; the steps each achievement needs come from a table that a run fills, as a services console
// would; every callback is called.
using System;
using System.Collections.Generic;
using System.Linq;
using VoxelBusters.NativePlugins;

public static class NPBinding
{
    public static readonly GameServices GameServices = new GameServices();
    public static readonly Utility Utility = new Utility();
}

namespace VoxelBusters.NativePlugins
{
    public enum eLeaderboardTimeScope { TODAY, WEEK, ALL_TIME }

    public class LocalUser
    {
        public bool IsAuthenticated { get; private set; }

        public void Authenticate(Action<bool, string> onCompletion) => SetAuthenticated(true, onCompletion);

        public void SignOut(Action<bool, string> onCompletion) => SetAuthenticated(false, onCompletion);

        void SetAuthenticated(bool value, Action<bool, string> onCompletion)
        {
            IsAuthenticated = value;
            Console.WriteLine("GameServices: signed " + (value ? "in" : "out"));
            onCompletion(true, null);
        }
    }

    public class GameServices
    {
        public readonly LocalUser LocalUser = new LocalUser();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, int> steps = new Dictionary<string, int>();
        public readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        /// <summary>
        /// Always true in this stub, whatever the device supports, whereas the plugin reports
        /// whether the platform's game service can be used.
        /// </summary>
        public bool IsAvailable() => true;

        public void ReportScoreWithGlobalID(string id, long score, Action<bool, string> onCompletion)
        {
            scores[id] = score;
            Console.WriteLine($"GameServices: {id} score {score}");
            onCompletion(true, null);
        }

        public void ShowLeaderboardUIWithGlobalID(string id, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
        {
            Console.WriteLine($"GameServices: leaderboard {id} ({timeScope}): {scores.GetValueOrDefault(id)}");
            onCompletion(null);
        }

        public int GetNoOfStepsForCompletingAchievement(string id) => steps.GetValueOrDefault(id);

        public void ReportProgressWithGlobalID(string id, double percent, Action<bool, string> onCompletion)
        {
            progress[id] = percent;
            Console.WriteLine($"GameServices: {id} progress {percent}%");
            onCompletion(true, null);
        }

        public void ShowAchievementsUI(Action<string> onCompletion)
        {
            Console.WriteLine("GameServices: achievements " + string.Join(", ", progress.Select(p => $"{p.Key} {p.Value}%")));
            onCompletion(null);
        }
    }

    public class Utility
    {
        public readonly RateMyApp RateMyApp = new RateMyApp();
    }

    public class RateMyApp
    {
        public void AskForReviewNow() => Console.WriteLine("RateMyApp: review asked");
    }
}
