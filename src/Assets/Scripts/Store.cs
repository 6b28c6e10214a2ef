/*
 * Runs the store panel. On enable it shows the coin count and offers the no-ads purchase only
 * while canShowAds is true, hiding the banner in that case. Each pack, no-ads and restore button
 * plays the click sound and passes the request on to the Purchaser singleton.
 */
using UnityEngine;

public class Store : MonoBehaviour
{
    void OnEnable()
    {
        MenuController.Instance.CoinCountStore.text = DB.Instance.coins.ToString();
        if (DB.Instance.canShowAds)
        {
            AdsHelper.Instance.RemoveBannerAd();
            MenuController.Instance.NoAdsStore.SetActive(true);
        }
        else
        {
            MenuController.Instance.NoAdsStore.SetActive(false);
        }
    }
    public void OnExit()
    {
        SoundManager.PlaySFX("button");
        gameObject.SetActive(false);
    }

    public void OnPack1()
    {
        SoundManager.PlaySFX("button");
        Purchaser.Instance.BuyStarterPackConsumable();
    }

    public void OnPack2()
    {
        SoundManager.PlaySFX("button");
        Purchaser.Instance.BuyValuePackConsumable();
    }

    public void OnPack3()
    {
        SoundManager.PlaySFX("button");
        Purchaser.Instance.BuyProPackConsumable();
    }

    public void OnPack4()
    {
        SoundManager.PlaySFX("button");
        Purchaser.Instance.BuyMegaPackConsumable();
    }

    public void OnNoAds()
    {
        SoundManager.PlaySFX("button");
        Purchaser.Instance.BuyNoAdsNonConsumable();
    }
    public void OnRestore()
    {
        SoundManager.PlaySFX("button");
        Purchaser.Instance.RestorePurchases();

    }
}
