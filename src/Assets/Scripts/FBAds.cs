/*
 * Keeps one persistent object that loads Audience Network banner and interstitial ads. Awake keeps
 * the first instance across scene loads, destroys later copies and initializes the ad SDK if it is
 * not yet initialized, and Start requests an interstitial at once. ShowInterstitial shows an
 * interstitial that has loaded and otherwise requests a new one. A banner that fails to load hands
 * over to AdsHelper's AppLovin banner.
 */
using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;
using AudienceNetwork.Utility;


public class FBAds : MonoBehaviour {

	public AdView adView;
	AdPosition currentAdViewPosition;
	[HideInInspector]
	public bool fbBanner;
	public InterstitialAd interstitialAd;

	[HideInInspector]
	public bool isLoaded;

    private bool didClose;
	private static FBAds instance;
	public static FBAds Instance {
		get {
			// If Awake has not run yet, the getter looks up a scene object named FBAds and takes
			// its FBAds component.
			if(instance == null) { instance = GameObject.Find("FBAds").GetComponent<FBAds>(); }
			return instance;
		}
	}


	void  Awake (){
		if(instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}else{
			// Destroy takes effect at the end of the frame, so the SDK check below still runs for
			// a copy being removed.
			Destroy (gameObject);
	} 
        //CHECK INITIALIZATION
        if (!AudienceNetwork.Utility.AdUtility.IsInitialized())
            AudienceNetwork.Utility.AdUtility.Initialize();
    }

	void Start () {
		RequestInterstitial();
	}



	public void RequestBanner()
	{
        // fbBanner stays false until this new banner loads, so OnDestroy disposes only a banner
        // that has loaded.
        fbBanner = false;
        if (adView)
            adView.Dispose();
        adView = new AdView("YOUR_BANNER_PLACEMENT_ID", AdSize.BANNER_HEIGHT_50);
		adView.Register(gameObject);
        adView.AdViewDidLoad = delegate ()
        {
            adView.Show(AdPosition.TOP);
            adView.IsValid();
			fbBanner = true;

		};
		// A failed load passes the banner slot to AdsHelper's ApplovinBanner.
		adView.AdViewDidFailWithError = delegate (string error)
        {
                        AdsHelper.Instance.ApplovinBanner();


		};
		adView.AdViewWillLogImpression = delegate ()
        {
        };
		adView.AdViewDidClick = delegate ()
        {
        };

        adView.LoadAd();

	}

	public void ShowBanner()
	{
		RequestBanner();
	}

	public void OnDestroy() {
		// If no Facebook banner has loaded, the AppLovin banner is hidden instead.
		if (adView && fbBanner)
		{
			fbBanner = false;
			adView.Dispose();
		}else{
			AppLovin.HideAd ();
		}
	}
     
	public void RequestInterstitial()
	{
		OnInterstitialDestroy();
		interstitialAd = new InterstitialAd("YOUR_INTERSTITIAL_PLACEMENT_ID");
		interstitialAd.Register(gameObject);

		interstitialAd.InterstitialAdDidLoad = delegate()
		{
			isLoaded = true;
            didClose = false;
		    interstitialAd.IsValid();
		};
		interstitialAd.InterstitialAdDidFailWithError = delegate(string error)
		{
		};
		interstitialAd.InterstitialAdWillLogImpression = delegate()
		{
		};
		interstitialAd.InterstitialAdDidClick = delegate()
		{
		};
        interstitialAd.InterstitialAdDidClose = delegate ()
        {
			didClose = true;

			if (interstitialAd != null)
			{
				interstitialAd.Dispose();
			}
        };
        interstitialAd.interstitialAdActivityDestroyed = delegate()
        {
        };
        interstitialAd.LoadAd();
	}

	public void ShowInterstitial()
	{
		if(isLoaded)
		{

			
            interstitialAd.Show();
			// Cleared so that the next call requests a fresh ad instead of showing this one again.
			isLoaded = false;

		}
		else
		{
			RequestInterstitial();
		}
	}



	public void OnInterstitialDestroy() {
		if (interstitialAd != null)
		{
			interstitialAd.Dispose();
		}
	}
}
