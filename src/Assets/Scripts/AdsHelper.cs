using System;
using UnityEngine;

// Banner, interstitial and rewarded video ads, and the game's alerts. (Skeleton: the ads work fills it.)
public class AdsHelper : MonoBehaviour
{
    private static AdsHelper instance;

    public static AdsHelper Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject ads = new GameObject("AdsHelper");
                DontDestroyOnLoad(ads);
                instance = ads.AddComponent<AdsHelper>();
            }
            return instance;
        }
    }

    public void ShowBannerAd() { }
    public void RemoveBannerAd() { }
    public void ApplovinBanner() { }
    public void ShowInterstitial() { }
    public void ShowRewardedVideo(Action onRewarded = null, bool doubleReward = false) { }
    public void ShowAlert(string title, string message, Action onConfirm = null) { }
    public void GeneralAlert(string title, string message, Action onConfirm) { }
}
