/*
 * Configures a match against the computer. Toggles write player count, colour index and game mode
 * into DB, and Play counts the game and loads Gameplay, which reads those settings from DB.
 * Opening the panel shows a banner ad when DB allows it and clears isBot. OnDisable unchecks the
 * non-default toggles, so the next OnEnable re-selects the defaults.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ComputerSelection : MonoBehaviour
{
    [Header("Toggles")]
    public Toggle toggle1;
    public Toggle toggle2;
    [Header("Color Toggles")]
    public Toggle colorToggle1;
    public Toggle colorToggle2;
    public Toggle colorToggle3;
    public Toggle colorToggle4;
    [Header("Color Toggles")]
    public Toggle classicToggle;
    public Toggle QuickTogle;

    public void OnEnable()
    {


        if (DB.Instance.canShowAds == true)
        {
            AdsHelper.Instance.ShowBannerAd();
        }
        DB.Instance.isBot = false;

        if (toggle2.isOn == false)
        {
            toggle1.isOn = true;
        }
        // Because OnDisable unchecks colour toggles 2 to 4, reopening the panel after it was
        // hidden re-checks the first colour.
        if((colorToggle2.isOn == false) || (colorToggle3.isOn == false) || (colorToggle4.isOn == false))
        {
            colorToggle1.isOn = true;
        }
        if(QuickTogle.isOn == false)
        {
            classicToggle.isOn = true;
        }
    }
    void OnDisable()
    {
        toggle2.isOn = false;
        colorToggle2.isOn = false;
        colorToggle3.isOn = false;
        colorToggle4.isOn = false;
        QuickTogle.isOn = false;
    }

    /// <summary>
    /// Colour toggles 1 to 4 map to playerColor 0 to 3. Each handler changes the colour only when
    /// its toggle turns on, but the click sound plays for both events.
    /// </summary>
    public void OnColor1(bool On)
    {
        SoundManager.PlaySFX("button");
        if (On)
        {
            DB.Instance.playerColor = 0;
        }
    }
    public void OnColor2(bool On)
    {
        SoundManager.PlaySFX("button");
        if (On)
        {
            DB.Instance.playerColor = 1;
        }
    }
    public void OnColor3(bool On)
    {
        SoundManager.PlaySFX("button");
        if (On)
        {
            DB.Instance.playerColor = 2;
        }
    }
    public void OnColor4(bool On)
    {
        SoundManager.PlaySFX("button");
        if (On)
        {
            DB.Instance.playerColor = 3;
        }
    }

    public void OnP2(bool On)
    {
        SoundManager.PlaySFX("button");
        if (On)
        {
            DB.Instance.playerCount = (int)GameController.PlayerCount.TWOPLAYERS;
        }
    }
    public void OnP4(bool On)
    {
        if (On)
        {
            SoundManager.PlaySFX("button");
            DB.Instance.playerCount = (int)GameController.PlayerCount.FOURPLAYERS;
        }
    }

    /// <summary>
    /// Only the counter changes here; the toggle handlers have already written every match setting
    /// to DB.
    /// </summary>
    public void OnPlay()
    {
        SoundManager.PlaySFX("button");
        DB.Instance.computerGameCount++;
        SceneManager.LoadScene("Gameplay");
    }
    public void OnBack()
    {
        SoundManager.PlaySFX("button");
        if (DB.Instance.canShowAds == true)
        {
            AdsHelper.Instance.RemoveBannerAd();
        }

        gameObject.SetActive(false);
    }
    /// <summary>
    /// The Store prefab is loaded from Resources and parented to the scene object named CanvasTop,
    /// keeping its local layout.
    /// </summary>
    public void OnStore()
    {
        SoundManager.PlaySFX("button");
        GameObject storePanel = Instantiate(Resources.Load("Prefabs/Store") as GameObject);
        storePanel.transform.SetParent(GameObject.Find("CanvasTop").transform, false);
    }

    public void OnClassicMode(bool On)
    {
        if (On)
        {
            SoundManager.PlaySFX("button");
            DB.Instance.gameMode = 0;
        }
    }
    public void OnQuickMode(bool On)
    {
        if (On)
        {
            SoundManager.PlaySFX("button");
            DB.Instance.gameMode = 1;
        }
    }
}
