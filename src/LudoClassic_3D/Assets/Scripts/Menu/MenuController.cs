/*
 * Drives the main menu: on start it sets the profile sprite from stored settings and may show an
 * interstitial ad, and it offers the entry points into play. JoinBot charges the bet to the DB
 * coins, switches the stored game type to versus computer, saves locally and to the server, then
 * loads the gameplay scene after a delay; if the client is connected and in a room, it closes that
 * room first. For online rooms, PlayerOnlineData clears the opponent name list and starts one
 * RequestData coroutine per other seat. Each reply yields a name of at most eight characters that
 * is written into playerNamesOnline, either directly for two players or through Load4PlayerNames,
 * whose count field picks the next slot. When RoomType is "1", the last name to arrive schedules
 * StartGameplay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MiniJSON;

public class MenuController : MonoBehaviour {

    private static MenuController instance;                     //Menu Controller instance
    /// <summary>
    /// Lazily resolved singleton: the first read finds a scene object named exactly
    /// "MenuController" and caches its component, so that object must be active in the loaded scene
    /// before anything reads Instance.
    /// </summary>
    public static MenuController Instance
    {
        get
        {
            if (instance == null)
                instance = GameObject.Find("MenuController").GetComponent<MenuController>();
            return instance;
        }
    }
    /// <summary>
    /// Indexed by DB.Instance.ProImageCount; slot 0 is overwritten with the Facebook picture when
    /// one is available, so later readers of slot 0 get that picture.
    /// </summary>
    public Sprite[] profImage;
    public Text CoinCountMenu, CoinCountStore, PlayerNameMenu;
    public Image profImgmenu;                                   //Profile image
    public GameObject startButton;
    public GameObject FBLogin;
    public GameObject FBLogout;
    public GameObject StorePanel;
    public GameObject NoAdsStore;
    public GameObject backWaitingPanel;                         //Backbutton for searching panel
    public GameObject startButtonOnline;
    public Text[] playerNamesOnline;
    public GameObject FbWait, friendsWaiting;
    /// <summary>
    /// Number of opponent names received so far in four-player mode; Load4PlayerNames uses it to
    /// pick the playerNamesOnline slot, and PlayerOnlineData resets it.
    /// </summary>
    int count;
    public GameObject tutorialPanel;

    /*Asigns everything*/
    void Start () {
        playerDetails();                                //loads the default data from database

        // ExitInterAd is cleared before the ad is shown, so returning to the menu again shows no
        // further ad until the flag is set once more.
        if (DB.Instance.canShowAds && DB.Instance.ExitInterAd)      //Check for network connection and to show ad when twenty consecutive games played in dialog box
        {
            DB.Instance.ExitInterAd = false;
            AdsHelper.Instance.ShowInterstitial();                 //Show ad
        }
        
	}

    /*Intentional start game*/
    public void JoinBot()
    {
        // All three branches apply the same bet deduction, bot setup and saves; only the connected
        // branch with a current room first closes and hides the room and sends the abandon
        // message, so nobody else can join the game being left.
        if (Lobby.Instance.myGameClient.IsConnectedAndReady && Lobby.Instance.myGameClient.IsConnected)                        //Checks if connected to Server
        {
            if (Lobby.Instance.myGameClient.CurrentRoom != null)                //check if it is in a room
            {
                Lobby.Instance.myGameClient.CurrentRoom.IsOpen = false;         //Disconnect other players
                Lobby.Instance.myGameClient.CurrentRoom.IsVisible = false;      //make the room invisible to other players
                Lobby.Instance.AbandonGameMsg();                                //Destroy the room
                // Example: 500 coins with betCoins 100 leaves 400, and both SaveData and
                // SaveServerData then store the new balance.
                DB.Instance.coins = DB.Instance.coins - DB.Instance.betCoins;   //Deducts Coins
                DB.Instance.gamesType = (int)GameController.GameType.VSCOMPUTER;    //Sets game type to versus computer
                DB.Instance.playerColor = 0;                                    //Player color
                DB.Instance.isBot = true;                                       //bot is set to true. As local 2 is not possible
                DB.Instance.SaveData();                                         //Saves data in local database
                DB.Instance.SaveServerData();                                   //Saves data in server
                // Invoke looks the method up by name and runs it 1.5 seconds later, so the string
                // must stay identical to LoadScene or the scene is never loaded.
                Invoke("LoadScene", 1.5f);
            }
            else
            {
                DB.Instance.coins = DB.Instance.coins - DB.Instance.betCoins;
                DB.Instance.gamesType = (int)GameController.GameType.VSCOMPUTER;
                DB.Instance.playerColor = 0;
                DB.Instance.isBot = true;
                DB.Instance.SaveData();
                DB.Instance.SaveServerData();
                Invoke("LoadScene", 1.5f);
            }
        }
        else
        {
            DB.Instance.coins = DB.Instance.coins - DB.Instance.betCoins;
            DB.Instance.gamesType = (int)GameController.GameType.VSCOMPUTER;
            DB.Instance.playerColor = 0;
            DB.Instance.isBot = true;
            DB.Instance.SaveData();
            DB.Instance.SaveServerData();
            Invoke("LoadScene", 1.5f);
        }
    }

    /*Load the scene*/
    public void LoadScene()
    {
        SceneManager.LoadScene("gameplay");
    }

    /*Loads the data from local database*/
    void playerDetails()
    {
        // With a Facebook login and index 0, a downloaded picture replaces profImage[0] and is
        // centred at (0,0). If that picture is still null, the built-in slot 0 sprite is used and
        // the position is left alone. Every other case uses the indexed built-in sprite, shifted
        // to (0,-9).
        if (DB.Instance.FBLogin)                                                                   //If facebook login was done
        {
            if (DB.Instance.ProImageCount == 0)
            {
                if (FacebookManager.Instance.ProfilePic != null)
                {                                                                                  //Extra Check
                    profImage[0] = FacebookManager.Instance.ProfilePic;
                    profImgmenu.sprite = FacebookManager.Instance.ProfilePic;
                    profImgmenu.transform.localPosition = new Vector2(0, 0);
                }
                else
                {
                    profImgmenu.sprite = Instance.profImage[DB.Instance.ProImageCount];
                }
            }
            else
            {
                profImgmenu.sprite = Instance.profImage[DB.Instance.ProImageCount];
                profImgmenu.transform.localPosition = new Vector2(0, -9);
            }           
        }
        else
        {
            profImgmenu.sprite = Instance.profImage[DB.Instance.ProImageCount];
            profImgmenu.transform.localPosition = new Vector2(0, -9);
        }
        DB.Instance.SaveData();
    }

    /*OnStore clicked from the menu panel*/
    public void OnStore()
    {
        StorePanel.SetActive(true);
    }

    /*Get player names in online*/
    public void PlayerOnlineData()
    {
        // Clearing the list and resetting count first makes names land at indices 0, 1, 2 in the
        // order the replies arrive, not in seat order.
        DB.Instance.oppPlayerName.Clear();
        count = 0;
        Dictionary<int, ExitGames.Client.Photon.LoadBalancing.Player> activePlayers = Lobby.Instance.myGameClient.CurrentRoom.Players;
        // The player dictionary must hold keys 1 and 2, or 1 to 4 in four-player mode; indexing a
        // missing key throws.
        if (DB.Instance.playerCount == (int)GameController.PlayerCount.TWOPLAYERS)                               //If two player mode got selected 
        {
            ExitGames.Client.Photon.LoadBalancing.Player player1 = activePlayers[1];
            ExitGames.Client.Photon.LoadBalancing.Player player2 = activePlayers[2];
            // In two-player mode the opponent is whichever of IDs 1 and 2 is not the local player.
            if (Lobby.Instance.myGameClient.LocalPlayer.ID == 1)
            {
                StartCoroutine(RequestData(2));
            }
            else
            {
                StartCoroutine(RequestData(1));
            }
        }
        else                                                                                                    //If four players mode got selected 
        {
            ExitGames.Client.Photon.LoadBalancing.Player player1 = activePlayers[1];
            ExitGames.Client.Photon.LoadBalancing.Player player2 = activePlayers[2];
            ExitGames.Client.Photon.LoadBalancing.Player player3 = activePlayers[3];
            ExitGames.Client.Photon.LoadBalancing.Player player4 = activePlayers[4];
            Load4Players();
        }
    }

    /*Get the players id*/
    IEnumerator RequestData(int n)
    {
        Dictionary<int, ExitGames.Client.Photon.LoadBalancing.Player> activePlayers = Lobby.Instance.myGameClient.CurrentRoom.Players;
        // The opponent's NickName is appended to the request path as the lookup key, and the yield
        // suspends the coroutine until the download finishes.
        string url = "https://ludogame.example/api/store/get/" + activePlayers[n].NickName;                                     //Fetch guest data from server using the players id
        WWW www = new WWW(url);
        yield return www;
        // When the request fails, nothing is added and count does not advance, so in four-player
        // mode the start that Load4PlayerNames makes on its third call does not happen.
        if (www.error == null)
        {
            var record = Json.Deserialize(www.text) as Dictionary<string, object>;
            // The reply must be a JSON object holding "guestName"; indexing a missing key throws.
            string aName = Convert.ToString(record["guestName"]);                    //Get the name of the players
            if (DB.Instance.playerCount == (int)GameController.PlayerCount.TWOPLAYERS)
            {
                // Names longer than seven characters keep their first eight: "Alexander" (9)
                // becomes "Alexande", while an eight-character name passes through whole.
                if (aName.Length > 7)
                {
                    DB.Instance.oppPlayerName.Add(aName.Substring(0, 8));       //Store the name of the players and concat them
                    playerNamesOnline[0].text = DB.Instance.oppPlayerName[0];
                }
                else
                {
                    DB.Instance.oppPlayerName.Add(aName);
                    playerNamesOnline[0].text = DB.Instance.oppPlayerName[0];
                }
                // Only RoomType "1" starts the match automatically here, half a second after the
                // opponent's name is shown; other room types do not start from this method.
                if (DB.Instance.RoomType=="1")
                {
                    Invoke("StartGameplay",0.5f); 
                }
            }
            else
            {
                Load4PlayerNames(aName);
            }
        }
    }
    /*Start the gameplay */
    void StartGameplay()
    {
        SceneManager.LoadScene("GamePlay");
    }

    /*OnHelp Clicked*/
    public void OnHelp()
    {
        tutorialPanel.SetActive(true);
    }

    /// <summary>
    /// Requests the three seats other than the local ID; the coroutines run side by side, so their
    /// replies can arrive in any order. An ID outside 1 to 4 matches no case and requests nothing.
    /// </summary>
    public void Load4Players()
    {
        switch (Lobby.Instance.myGameClient.LocalPlayer.ID)
        {
            case 1:
                {
                    StartCoroutine(RequestData(2));
                    StartCoroutine(RequestData(3));
                    StartCoroutine(RequestData(4));
                    break;
                }
            case 2:
                {
                    StartCoroutine(RequestData(1));
                    StartCoroutine(RequestData(3));
                    StartCoroutine(RequestData(4));
                    break;
                }
            case 3:
                {
                    StartCoroutine(RequestData(1));
                    StartCoroutine(RequestData(2));
                    StartCoroutine(RequestData(4));
                    break;
                }
            case 4:
                {
                    StartCoroutine(RequestData(1));
                    StartCoroutine(RequestData(2));
                    StartCoroutine(RequestData(3));
                    break;
                }
        }
        
    }

    /// <summary>
    /// Fills slots by arrival order: count 0 writes slot 0, count 1 slot 1, any later call slot 2,
    /// and only that last branch can auto-start a RoomType "1" match. Example: replies "Sam",
    /// "Christopher", "Lee" show "Sam", "Christop", "Lee".
    /// </summary>
    public void Load4PlayerNames(string playerName)
    {
        if (count==0)
        {
            if (playerName.Length > 7)
            {
                DB.Instance.oppPlayerName.Add(playerName.Substring(0, 8));       //Store the name of the players and concat them
                playerNamesOnline[0].text = DB.Instance.oppPlayerName[0];
            }
            else
            {
                DB.Instance.oppPlayerName.Add(playerName);
                playerNamesOnline[0].text = DB.Instance.oppPlayerName[0];
            }
        }
        else if (count==1)
        {
            if (playerName.Length > 7)
            {
                DB.Instance.oppPlayerName.Add(playerName.Substring(0, 8));       //Store the name of the players and concat them
                playerNamesOnline[1].text = DB.Instance.oppPlayerName[1];
            }
            else
            {
                DB.Instance.oppPlayerName.Add(playerName);
                playerNamesOnline[1].text = DB.Instance.oppPlayerName[1];
            }
        }
        else
        {
            if (playerName.Length > 7)
            {
                DB.Instance.oppPlayerName.Add(playerName.Substring(0, 8));       //Store the name of the players and concat them
                playerNamesOnline[2].text = DB.Instance.oppPlayerName[2];
            }
            else
            {
                DB.Instance.oppPlayerName.Add(playerName);
                playerNamesOnline[2].text = DB.Instance.oppPlayerName[2];
            }
            if (DB.Instance.RoomType == "1")
            {
                Invoke("StartGameplay", 0.5f);
            }
        }
        // count advances on every call, so PlayerOnlineData must reset it before a new room's
        // names arrive, or names land in the wrong slots.
        count++;
    }

}   //End
