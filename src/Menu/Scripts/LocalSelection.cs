/*
 * Sets up a same-device match. Player count and game mode toggles write to DB, a rotate button
 * cycles playerColor with a matching animation, and Play copies the typed names into
 * DB.PlayerNameDB before loading Gameplay. Two-player matches use name fields and PlayerNameDB
 * slots 0 and 2, with fields 1 and 3 disabled. Empty fields fall back to playerNameDefault.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LocalSelection : MonoBehaviour
{
    public Toggle toggle1, toggle2, toggleClassic, toggleQuick;
    public GameObject playerRotateAnim;
    public int count;
    public InputField playerName1,playerName2, playerName3, playerName4;
    public InputField[] playerName;
    public string[] playerNameDefault;

    /// <summary>
    /// Each opening resets the colour to 0 and the rotation counter, and turns the animator off so
    /// the rotation clip starts only on the first press.
    /// </summary>
    void OnEnable()
    {
        DB.Instance.isBot = false;
        DB.Instance.playerColor = 0;
        count = 0;
        playerRotateAnim.gameObject.GetComponent<Animator>().enabled = false;
        if (DB.Instance.canShowAds == true)
        {
            AdsHelper.Instance.ShowBannerAd();
        }
        if (toggle2.isOn == false)
        {
            toggle1.isOn = true;
        }
        if (toggleQuick.isOn == false)
        {
            toggleClassic.isOn = true;
        }
    }
    void OnDisable()
    {
        toggle2.isOn = false;
        toggleQuick.isOn = false;
    }
    

    public void OnP2(bool On)
    {
        if (On)
        {
            DB.Instance.playerCount = (int)GameController.PlayerCount.TWOPLAYERS;
            playerInputs();
        }
    }
    public void OnP4(bool On)
    {
        if (On)
        {
            DB.Instance.playerCount = (int)GameController.PlayerCount.FOURPLAYERS;
            playerInputs();
        }
    }

    public void OnPlay()
    {
        SoundManager.PlaySFX("button");
        // Names are copied only when DB.gamesType is LOCALMULTIPLAYER; the local game counter
        // increments in every case.
        if (DB.Instance.gamesType == (int)GameController.GameType.LOCALMULTIPLAYER)
        {
            if (DB.Instance.playerCount == (int)GameController.PlayerCount.TWOPLAYERS)
            {
                DB.Instance.PlayerNameDB[0] = playerName[0].text;
                DB.Instance.PlayerNameDB[2] = playerName[2].text;
                player2NameEmpty();
            }
            else
            {
                DB.Instance.PlayerNameDB[0] = playerName[0].text;
                DB.Instance.PlayerNameDB[1] = playerName[1].text;
                DB.Instance.PlayerNameDB[2] = playerName[2].text;
                DB.Instance.PlayerNameDB[3] = playerName[3].text;
                player4NameEmpty();
            }
        }
        DB.Instance.localGameCount++;
        SceneManager.LoadScene("Gameplay");
    }
    public void OnRotatePlayerSelection()
    {
        SoundManager.PlaySFX("button");
        // count walks from 1 to 4 and wraps, giving playerColor 3, 2, 1, 0 in turn. Example: from
        // count 3, a press reaches case 4, sets colour 0 and resets count to 0, so the next press
        // plays the first clip with colour 3 again. The animator is switched on only in case 1 and
        // stays on after that.
        count++;
        switch (count)
        {
            case 1:
                playerRotateAnim.gameObject.GetComponent<Animator>().enabled = true;
                playerRotateAnim.gameObject.GetComponent<Animator>().Play("PlayersSelection", 0);
                DB.Instance.playerColor = 3;
                break;
            case 2:
                playerRotateAnim.gameObject.GetComponent<Animator>().Play("PlayersSelection2", 0);
                DB.Instance.playerColor = 2;
                break;
            case 3:
                playerRotateAnim.gameObject.GetComponent<Animator>().Play("PlayersSelection3", 0);
                DB.Instance.playerColor = 1;
                break;
            case 4:
                playerRotateAnim.gameObject.GetComponent<Animator>().Play("PlayersSelection4", 0);
                DB.Instance.playerColor = 0;
                count = 0;
                break;
        }
    }

    
    public void OnBack()
    {
        SoundManager.PlaySFX("button");
        if(DB.Instance.canShowAds ==true)
        {
            AdsHelper.Instance.RemoveBannerAd();
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Two-player mode locks fields 1 and 3, matching the slots OnPlay copies; four-player mode
    /// unlocks all four.
    /// </summary>
    void playerInputs()
    {
        if(DB.Instance.playerCount == (int)GameController.PlayerCount.TWOPLAYERS)
        {
            playerName[0].interactable = true;
            playerName[1].interactable = false;
            playerName[2].interactable = true;
            playerName[3].interactable = false;
        }
        else
        {
            playerName[0].interactable = true;
            playerName[1].interactable = true;
            playerName[2].interactable = true;
            playerName[3].interactable = true;
        }
    }
    /// <summary>
    /// Runs after the copy in OnPlay and overwrites each empty name i with playerNameDefault[i], so
    /// it needs at least four defaults.
    /// </summary>
    void player4NameEmpty()
    {
        for (int i = 0; i < 4; i++)
        {
            if (playerName[i].text == "")
            {
                DB.Instance.PlayerNameDB[i] = playerNameDefault[i];
            }
        }   
    }
    /// <summary>
    /// The third field, slot 2, falls back to playerNameDefault[1], so the two-player defaults sit
    /// in the first two entries.
    /// </summary>
    void player2NameEmpty()
    {
        if(playerName[0].text == "")
        {
            DB.Instance.PlayerNameDB[0] = playerNameDefault[0];
        }
        if(playerName[2].text == "")
        {
            DB.Instance.PlayerNameDB[2] = playerNameDefault[1];
        }
    }

    public void OnClassicMode(bool On)
    {
        if (On)
        {
            DB.Instance.gameMode = 0;
        }
    }
    public void OnQuickMode(bool On)
    {
        if (On)
        {
            DB.Instance.gameMode = 1;
        }
    }
}
