/*
 * Controls the online match setup panel. On enable it checks the game client connection, resets
 * the bot flag, shows coins and the current stake, and applies the default toggles and a banner
 * ad. Toggle callbacks write player count and game mode into DB. The plus and minus buttons step
 * through paired entry and prize tables and set DB.betCoins. OnPlay opens the match panel only for
 * two players with enough coins. OnDisable clears two toggles, so the next enable falls back to
 * the defaults.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelection : MonoBehaviour {
	[Header("Toggles")]
	public Toggle toggle1;
	[Header("Toggles")]
	public Toggle toggle2;

    [Header("Toggles")]
    public Toggle toggleClassic;

    [Header("Toggles")]
    public Toggle toggleQuick;
    [Header("CoinsText")]
    public Text entryText;
    public Text winText;
    public Text coinsText;
    /// <summary>
    /// Both tables have 12 entries indexed by count, which the add and sub buttons keep between 0
    /// and 11; each prize is 1.9 times its entry, e.g. a 500 entry pays 950.
    /// </summary>
    public int[] entryCoins = new int[] { 500, 1000, 5000, 10000, 50000, 100000, 500000, 1000000, 5000000, 10000000, 100000000, 1000000000 };
    public int[] winCoins = new int[] { 950, 1900, 9500, 19000, 95000, 190000, 950000, 1900000, 9500000, 19000000, 190000000, 1900000000 };
    private int count;
    public GameObject startButton;
    private bool isActive;
    public GameObject matchPanel;
    void OnEnable () {
        // A client that is connected but not ready gets Connect called directly; a disconnected
        // one goes through the lobby's ConnectToServer.
        if (Lobby.Instance.myGameClient != null && Lobby.Instance.myGameClient.loadBalancingPeer != null) {
            if (!Lobby.Instance.myGameClient.IsConnectedAndReady) {
                if (Lobby.Instance.myGameClient.IsConnected) {
                    Lobby.Instance.myGameClient.Connect();
                }
                else {
                    Lobby.Instance.ConnectToServer();
                }
            }
        }
        else {
            Lobby.Instance.myGameClient.Connect();
        }
        DB.Instance.isBot = false;
        coinsText.text = DB.Instance.coins.ToString();
        entryText.text = entryCoins[count].ToString();
        winText.text = winCoins[count].ToString();
        if (!toggle2.isOn) {  //set the default toggle
            toggle1.isOn = true;
        }

        if (!toggleQuick.isOn) {  //set the default toggle
            toggleClassic.isOn = true;
        }

        if (DB.Instance.canShowAds) {
            AdsHelper.Instance.ShowBannerAd();
        }
        MenuController.Instance.startButtonOnline.GetComponent<Button>().interactable = true;

    }
    void OnDisable () {
        toggle2.isOn = false;
        toggleQuick.isOn = false;
            }

    /// <summary>
    /// Toggle callbacks also fire with false for the toggle being switched off, so only the true
    /// call updates DB.
    /// </summary>
    public void OnP2 (bool On) {
        if (On) {
            DB.Instance.playerCount = (int)GameController.PlayerCount.TWOPLAYERS;
        }
    }

    public void OnP4 (bool On) {
        if (On) {
            DB.Instance.playerCount = (int)GameController.PlayerCount.FOURPLAYERS;
        }
    }

    public void OnPlay() {
        if (DB.Instance.playerCount == (int)GameController.PlayerCount.TWOPLAYERS) {
            SoundManager.PlaySFX("button");
            // betCoins is set only by the add and sub buttons; without enough coins the press just
            // plays the sound.
            if (DB.Instance.coins >= DB.Instance.betCoins) {
                MenuController.Instance.startButtonOnline.GetComponent<Button>().interactable = false;
                matchPanel.SetActive(true);
            }
        }
        else {
            AdsHelper.Instance.ShowAlert("ERROR", "Rooms are full please try two player mode");
        }
    }

    public void OnBack() {
        SoundManager.PlaySFX("button");
        if (DB.Instance.canShowAds) {
            AdsHelper.Instance.RemoveBannerAd();
        }
        gameObject.SetActive(false);
    }
    public void OnAddButton()
    {
        SoundManager.PlaySFX("button");
        if(count == 11)
        {
            return;
        }
        else
        {
            count++;
            DB.Instance.betCoins = entryCoins[count];
            entryText.text = entryCoins[count].ToString();
            winText.text = winCoins[count].ToString();
            // After incrementing, count is at least 1, so every step up disables the start button
            // and labels it Coming Soon; only a return to 0 in OnSubButton restores it.
            if (count != 0)
            {
               
               MenuController.Instance.startButtonOnline.GetComponent<Button>().interactable = false;
                MenuController.Instance.startButtonOnline.transform.GetChild(0).GetComponent<Text>().text = "Coming Soon";
            }
        }
    }

    public void OnSubButton()
    {
        SoundManager.PlaySFX("button");
        if(count == 0)
        {
            return;
        }
        else
        {
            count--;
            DB.Instance.betCoins = entryCoins[count];
            entryText.text = entryCoins[count].ToString();
            winText.text = winCoins[count].ToString();
            if (count == 0)
            {
                MenuController.Instance.startButtonOnline.GetComponent<Button>().interactable = true;
                MenuController.Instance.startButtonOnline.transform.GetChild(0).GetComponent<Text>().text = "Start";
            }
        }
    }
    public void OnClassicMode(bool On)
    {
        
        if (On)
        {
            // gameMode and GameMode hold the same choice as an int and a string: 0 for classic, 1
            // for quick.
            DB.Instance.gameMode = 0;
            DB.Instance.GameMode = "0";
        }
    }
    public void OnQuickMode(bool On)
    {
        if (On)
        {
            DB.Instance.gameMode = 1;
            DB.Instance.GameMode = "1";
        }
    }
}
