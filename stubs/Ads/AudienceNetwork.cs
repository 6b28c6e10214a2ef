// Stand-in for Facebook's Audience Network SDK (AudienceNetwork, AudienceNetwork.Utility), the ad service FBAds uses:
// loads succeed (unless a test's own call sets AdView.loadError) and shows report back through the callbacks; nothing is drawn.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize { BANNER_HEIGHT_50 }
    public enum AdPosition { TOP }

    public sealed class AdView : IDisposable
    {
        public static string loadError;     // a test's own call: the next banner loads fail with this error
        public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
        public Action<string> AdViewDidFailWithError;
        public readonly string placementId;
        GameObject handler;
        bool loaded, disposed;

        public AdView(string placementId, AdSize size) { this.placementId = placementId; }
        public void Register(GameObject gameObject) { handler = gameObject; }
        /// <summary>
        /// The load callback runs before LoadAd returns, unlike Audience Network, which loads over
        /// the network and calls back later.
        /// </summary>
        public void LoadAd()
        {
            if (disposed || handler == null) return;
            // Only banners read loadError; interstitial loads here always succeed.
            if (loadError != null) { AdViewDidFailWithError?.Invoke(loadError); return; }
            loaded = true;
            AdViewDidLoad?.Invoke();
        }
        public bool IsValid() { return loaded && !disposed; }
        public bool Show(AdPosition position)
        {
            if (!IsValid()) return false;
            Debug.Log("AudienceNetwork: banner " + placementId + " shown at " + position);
            AdViewWillLogImpression?.Invoke();
            return true;
        }
        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (loaded) Debug.Log("AudienceNetwork: banner " + placementId + " removed");
        }
        public static implicit operator bool(AdView adView) { return adView != null && !adView.disposed; }
    }

    public sealed class InterstitialAd : IDisposable
    {
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick, InterstitialAdDidClose, interstitialAdActivityDestroyed;
        public Action<string> InterstitialAdDidFailWithError;
        public readonly string placementId;
        GameObject handler;
        bool loaded, disposed;

        public InterstitialAd(string placementId) { this.placementId = placementId; }
        public void Register(GameObject gameObject) { handler = gameObject; }
        public void LoadAd()
        {
            if (disposed || handler == null) return;
            loaded = true;
            // As with banners, the load callback fires within LoadAd rather than later from the
            // network.
            InterstitialAdDidLoad?.Invoke();
        }
        public bool IsValid() { return loaded && !disposed; }
        // The ad covers the screen until the player closes it: here it is closed at once.
        public bool Show()
        {
            if (!IsValid()) return false;
            loaded = false;
            Debug.Log("AudienceNetwork: interstitial " + placementId + " shown");
            InterstitialAdWillLogImpression?.Invoke();
            InterstitialAdDidClose?.Invoke();
            return true;
        }
        public void Dispose() { disposed = true; }
    }
}

namespace AudienceNetwork.Utility
{
    public static class AdUtility
    {
        static bool initialized;
        public static bool IsInitialized() { return initialized; }
        public static void Initialize() { initialized = true; }
    }
}
