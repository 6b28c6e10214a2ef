// Stand-in for Unity Ads (UnityEngine.Advertisements), the video ad service of AdsHelper:
// placements are ready once initialized, and a shown video reports that it played to the end; nothing is drawn.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool isInitialized;

        public static void Initialize(string gameId) { isInitialized = !string.IsNullOrEmpty(gameId); }

        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (isInitialized) Debug.Log("UnityAds: " + placementId + " shown");
            showOptions.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
