// Stand-in for the Unity Ads SDK: an ad shows at once (printed) and reports that it finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        static Advertisement()
        {
            Engine.OnReset += Reset;
        }

        static void Reset()
        {
            isInitialized = false;
        }

        public static void Initialize(string gameId)
        {
            Initialize(gameId, false);
        }

        public static void Initialize(string gameId, bool testMode)
        {
            if (isInitialized)
                return;
            isInitialized = true;
            Engine.Out("Ad: Unity Ads ready" + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static bool IsReady(string zoneId)
        {
            // The zone is ignored, so readiness depends only on initialization.
            return isInitialized;
        }

        public static void Show()
        {
            Engine.Out("Ad: Unity video shown");
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Engine.Out("Ad: Unity rewarded video shown" + (string.IsNullOrEmpty(zoneId) ? "" : " (" + zoneId + ")"));
            if (options != null && options.resultCallback != null)
                options.resultCallback(ShowResult.Finished);
        }
    }
}
