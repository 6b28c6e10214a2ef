/*
 * Shows one of two help pages, classic or quick, chosen by a pair of toggles, and shows a banner
 * ad while open when DB allows ads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HelpTutorial : MonoBehaviour
{
    public Toggle toggle1, toggle2;

    public GameObject[] modes;

    void  OnEnable()
    {
        if (DB.Instance.canShowAds == true)
        {
            AdsHelper.Instance.ShowBannerAd();
        }

        // OnDisable clears toggle2, so each reopening selects toggle1 again.
        if(toggle2.isOn == false)
        {
            toggle1.isOn = true;
        }
    }
    void OnDisable()
    {
        toggle2.isOn = false;
    }
    /// <summary>
    /// Only the event where the toggle turns on acts; the page switches when the newly selected
    /// toggle reports true.
    /// </summary>
    public void OnClassicHelp(bool On)
    {
        if (On)
        {
            modes[0].SetActive(true);
            modes[1].SetActive(false);
        }
    }
    public void OnQuickHelp(bool On)
    {
        if (On)
        {
            modes[1].SetActive(true);
            modes[0].SetActive(false);
        }
    }
    public void OnClose()
    {
        SoundManager.PlaySFX("button");
        if (DB.Instance.canShowAds == true)
        {
            AdsHelper.Instance.RemoveBannerAd();
        }
        gameObject.SetActive(false);
    }
}
