using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/*Ads over FBAds (Audience Network), AppLovin and Unity Ads, and the alert box of the game*/
public class AdsHelper : MonoBehaviour
{
    private static AdsHelper instance;
    public static AdsHelper Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject adsHelper = new GameObject("AdsHelper");
                DontDestroyOnLoad(adsHelper);
                instance = adsHelper.AddComponent<AdsHelper>();
            }
            return instance;
        }
    }

    public string unityAdsGameId = "1234567";
    public string rewardedPlacement = "rewardedVideo";
    public string videoPlacement = "video";

    [Header("Alert")]
    public GameObject alertPanel;
    public Text alertTitle, alertMessage;
    public GameObject alertCancel;
    private Action alertAction;

    void Awake()
    {
        instance = this;
        if (GameObject.Find("FBAds") == null)                       //FBAds lives in the first scene; bring it when the game starts elsewhere
        {
            new GameObject("FBAds").AddComponent<FBAds>();
        }
        AppLovin.InitializeSdk();
        Advertisement.Initialize(unityAdsGameId);

        alertPanel = new GameObject("Alert");                       //No scene holds the alert: it is made here and kept across scenes
        alertPanel.transform.SetParent(transform, false);
        alertTitle = NewText("AlertTitle", alertPanel, "");
        alertMessage = NewText("AlertMessage", alertPanel, "");
        NewButton("AlertOk", "OK", OnAlertOk);
        alertCancel = NewButton("AlertCancel", "Cancel", OnAlertCancel);
        alertPanel.SetActive(false);
    }

    Text NewText(string name, GameObject parent, string text)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent.transform, false);
        Text t = obj.AddComponent<Text>();
        t.text = text;
        return t;
    }

    GameObject NewButton(string name, string label, UnityEngine.Events.UnityAction onClick)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(alertPanel.transform, false);
        obj.AddComponent<Image>();
        obj.AddComponent<Button>().onClick.AddListener(onClick);
        NewText(name + "Label", obj, label);
        return obj;
    }

    /*Banner: Audience Network, AppLovin when it fails to load*/
    public void ShowBannerAd()
    {
        FBAds.Instance.ShowBanner();
    }

    public void RemoveBannerAd()
    {
        FBAds.Instance.OnDestroy();                                 //Disposes the Audience Network banner, or hides AppLovin's
    }

    public void ApplovinBanner()
    {
        AppLovin.ShowAd(AppLovin.AD_POSITION_CENTER, AppLovin.AD_POSITION_BOTTOM);
    }

    /*Interstitial: Audience Network when loaded, else AppLovin while the next one loads*/
    public void ShowInterstitial()
    {
        if (FBAds.Instance.isLoaded)
        {
            FBAds.Instance.ShowInterstitial();
        }
        else
        {
            AppLovin.ShowInterstitial();
            FBAds.Instance.RequestInterstitial();
        }
    }

    /*Unity Ads video: rewarded (onReward, or the daily reward's double when none) or, with video, a plain one without reward*/
    public void ShowRewardedVideo(Action onReward = null, bool video = false)
    {
        string placement = video ? videoPlacement : rewardedPlacement;
        if (!Advertisement.IsReady(placement))
            return;
        ShowOptions options = new ShowOptions();
        options.resultCallback = result =>
        {
            if (result != ShowResult.Finished || video)
                return;
            if (onReward != null)
                onReward();
            else
                DoubleDailyReward();
        };
        Advertisement.Show(placement, options);
    }

    void DoubleDailyReward()
    {
        DB.Instance.coins += Calendar.Instance.coins[(DB.Instance.calenderCount + 6) % 7];    //Calendar has already moved on to the next day
        DB.Instance.SaveData();
        DB.Instance.SaveServerData();
        Calendar.Instance.NoReward();                               //Collect animation and close
    }

    /*Alert: a message with OK (and Cancel when confirming runs an action)*/
    public void ShowAlert(string title, string message, Action onOk = null)
    {
        Alert(title, message, onOk, onOk != null);
    }

    public void GeneralAlert(string title, string message, Action onOk)
    {
        Alert(title, message, onOk, false);
    }

    void Alert(string title, string message, Action onOk, bool cancel)
    {
        alertTitle.text = title;
        alertMessage.text = message;
        alertAction = onOk;
        alertCancel.SetActive(cancel);
        alertPanel.SetActive(true);
    }

    public void OnAlertOk()
    {
        SoundManager.PlaySFX("button");
        alertPanel.SetActive(false);
        Action action = alertAction;
        alertAction = null;
        if (action != null)
            action();
    }

    public void OnAlertCancel()
    {
        SoundManager.PlaySFX("button");
        alertAction = null;
        alertPanel.SetActive(false);
    }
}
