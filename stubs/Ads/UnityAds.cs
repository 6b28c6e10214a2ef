// Stand-in for Unity Ads (UnityEngine.Advertisements), the video ad service of AdsHelper:
// placements are ready once initialized, and a shown video reports that it played to the end; nothing is drawn.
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
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode = false) { isInitialized = !string.IsNullOrEmpty(gameId); }

        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            if (isInitialized) Debug.Log("UnityAds: " + placementId + " shown");
            showOptions?.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
