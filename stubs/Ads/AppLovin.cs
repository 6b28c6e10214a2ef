// Stand-in for the AppLovin Unity plugin (class AppLovin), the ad service AdsHelper and FBAds fall back on:
// the SDK initializes, a banner shows until hidden, interstitials are always ready; nothing is drawn.
using UnityEngine;

public class AppLovin
{
    public const string AD_POSITION_CENTER = "center", AD_POSITION_BOTTOM = "bottom";
    static bool initialized, bannerShown;

    public static void InitializeSdk() { initialized = true; }

    public static void ShowAd(string xPosition, string yPosition)
    {
        if (!initialized) return;
        bannerShown = true;
        Debug.Log("AppLovin: banner shown at " + yPosition + " " + xPosition);
    }

    public static void HideAd()
    {
        if (!bannerShown) return;
        bannerShown = false;
        Debug.Log("AppLovin: banner hidden");
    }

    public static void ShowInterstitial()
    {
        if (initialized) Debug.Log("AppLovin: interstitial shown");
    }
}
