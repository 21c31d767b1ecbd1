// Stand-in for the GameAnalytics SDK (progression events).
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus status, string p1) => Log(status, null, p1);
        public static void NewProgressionEvent(GAProgressionStatus status, string p1, string p2) => Log(status, null, p1, p2);
        public static void NewProgressionEvent(GAProgressionStatus status, string p1, string p2, string p3) => Log(status, null, p1, p2, p3);
        public static void NewProgressionEvent(GAProgressionStatus status, string p1, int score) => Log(status, score, p1);
        public static void NewProgressionEvent(GAProgressionStatus status, string p1, string p2, int score) => Log(status, score, p1, p2);
        public static void NewProgressionEvent(GAProgressionStatus status, string p1, string p2, string p3, int score) => Log(status, score, p1, p2, p3);

        /// <summary>
        /// Only writes a log line; unlike the real SDK, no event is queued or sent to the
        /// GameAnalytics servers.
        /// </summary>
        static void Log(GAProgressionStatus status, int? score, params string[] parts) =>
            UnityEngine.Debug.Log($"[GameAnalytics] {status} {string.Join(":", parts)}{(score.HasValue ? " " + score.Value : "")}");
    }
}
