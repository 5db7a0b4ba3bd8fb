// Stand-in for Unity Ads (UnityEngine.Advertisements): every ad "plays" at once to its end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public enum DebugLevel { NONE, ERROR, WARNING, INFO, DEBUG }

        public static DebugLevel debugLevel;
        public static bool isSupported { get { return true; } }
        static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("Unity Ads: initialised for game " + gameId);
        }

        /// <summary>Ready once initialised.</summary>
        public static bool IsReady()
        {
            return initialized;
        }

        /// <summary>Reports the ad as played to its end (ShowResult.Finished).</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: showing an ad (" + (placementId ?? "default placement") + "), watched to the end");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
