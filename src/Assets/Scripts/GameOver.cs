/*
 * Drives the end-of-match screen. When enabled, it closes the disconnect panel, shows the coin
 * total, lays out two- or four-player rows, fills each ranked row with a name and picture, and
 * credits points, coins and win counters into DB before saving. Finishing order comes from
 * GameController.playerWin, whose entry at rank i is the slot index of the player who finished
 * there. Names and sprites are staged by slot in playerNamesTemp and playerImgstemp, then
 * reordered by GameOverData. For PVP games the lobby receives an abandon message a tenth of a
 * second later.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public Text coinsText;

    public GameObject player1, player2, player3, player4;
    public GameObject[] rewards;
    public TextMeshProUGUI[] playerNames;
    public string[] playerNamesTemp;
    public TextMeshProUGUI[] playerresults;
    public GameObject[] Medals;
    public Sprite[] playerImgstemp;
    public Image[] playerImage;

   
    void OnEnable()
    {
        GameController.Instance.disconnectPanel.SetActive(false);
        
        if (DB.Instance.canShowAds == true)
        {
            AdsHelper.Instance.ShowRewardedVideo(null, true);
        }
        GameController.Instance.gameStart = false;
        coinsText.text = DB.Instance.coins.ToString();
        // Deferred by 0.1 s through Invoke, so LobbyDisConnect runs after this enable has
        // finished; the string must match the method name exactly.
        Invoke("LobbyDisConnect", 0.1f);
        // Two-player matches hide the third and fourth rows and show only the first reward for
        // PVP. Four-player matches replace the first two result texts with medals and show two
        // rewards, matching the two ranks that earn coins in nameDisplay.
        if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
        {
            player3.SetActive(false);
            player4.SetActive(false);
            if (GameController.Instance.gameType == GameController.GameType.PVP)
            {
                rewards[0].SetActive(true);
            }
        }
        else
        {
            playerresults[0].enabled = false;
            playerresults[1].enabled = false;
            Medals[0].SetActive(true);
            Medals[1].SetActive(true);
            if (GameController.Instance.gameType == GameController.GameType.PVP)
            {
                rewards[0].SetActive(true);
                rewards[1].SetActive(true);
            }
        }

        // nameDisplay must run before isBot is cleared on the next line, because its VSCOMPUTER
        // branch reads isBot to choose the bot's names and rewards.
        nameDisplay();
        DB.Instance.isBot = false;
        GameController.Instance.ProBar();
    }
    
    void LobbyDisConnect()
    {
        if (GameController.Instance.gameType == GameController.GameType.PVP)
        {
            Lobby.Instance.AbandonGameMsg();
        }
    }

    public void OnHome()
    {
        SoundManager.PlaySFX("button");
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Records in DB which mode the match came from, then returns to Menu. The flags are localGO,
    /// computerGO, onlineGO for RoomType "1", or friendsGO for RoomType "0". Any other game type
    /// with a different RoomType sets no flag.
    /// </summary>
    public void OnRestart()
    {
        SoundManager.PlaySFX("button");
        if ((GameController.Instance.gameType == GameController.GameType.LOCALMULTIPLAYER))
        {
            DB.Instance.localGO = true;
        }
        else if ((GameController.Instance.gameType == GameController.GameType.VSCOMPUTER))
        {
            DB.Instance.computerGO = true;
        }
        else
        {
            if ((DB.Instance.RoomType == "1"))
            {
                DB.Instance.onlineGO = true;
            }
            else if ((DB.Instance.RoomType == "0"))
            {
                DB.Instance.friendsGO = true;
            }
        }
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Stages names and sprites by slot, calls GameOverData to order them by finish, then credits
    /// the result. Each branch gives 50 points for first place and 10 otherwise, except four-player
    /// online second place, which earns 30 points and 650 coins. First place against a bot or
    /// online also adds 950 coins and counts through OnlinewinCounts.
    /// </summary>
    void nameDisplay()
    {
        if (GameController.Instance.gameType == GameController.GameType.LOCALMULTIPLAYER)
        {
            if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
            {
                // Local two-player names come from PlayerNameDB slots 0 and 2, which
                // LocalSelection fills for that mode, but they are staged in slots 0 and 1 here.
                playerNamesTemp[0] = DB.Instance.PlayerNameDB[0];
                playerNamesTemp[1] = DB.Instance.PlayerNameDB[2];
                playerImgstemp[0] = GameController.Instance.profImageGame[DB.Instance.ProImageCount];
                playerImgstemp[1] = GameController.Instance.LocalImage;
                GameOverData();
            }
            else
            {
                playerNamesTemp[0] = DB.Instance.PlayerNameDB[0];
                playerNamesTemp[1] = DB.Instance.PlayerNameDB[1];
                playerNamesTemp[2] = DB.Instance.PlayerNameDB[2];
                playerNamesTemp[3] = DB.Instance.PlayerNameDB[3];
                playerImgstemp[0] = GameController.Instance.profImageGame[DB.Instance.ProImageCount];
                playerImgstemp[1] = GameController.Instance.LocalImage;
                playerImgstemp[2] = GameController.Instance.LocalImage;
                playerImgstemp[3] = GameController.Instance.LocalImage;
                GameOverData();
            }
            // playerWin[0] == 0 means slot 0, the one given the profile image, finished first.
            if (GameController.Instance.playerWin[0]==0)
            {
                DB.Instance.localWinCount++;
                DB.Instance.playerPoints += 50;
            }

            else
            {
                DB.Instance.playerPoints += 10;
            }
            DB.Instance.SaveData();
        }
        else if (GameController.Instance.gameType == GameController.GameType.VSCOMPUTER)
        {
            if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
            {
                // With isBot set, the opponent shows GameController's playerName3 text and
                // botImages[botCount], and the local player shows playerNameOnline. A win is then
                // credited through OnlinewinCounts with 950 coins rather than through
                // computerWinCount.
                if (DB.Instance.isBot == true)
                {
                    playerNamesTemp[0] = DB.Instance.playerNameOnline;
                    playerNamesTemp[1] = GameController.Instance.playerName3.text;
                    playerImgstemp[0] = GameController.Instance.profImageGame[DB.Instance.ProImageCount];
                    playerImgstemp[1] = GameController.Instance.botImages[GameController.Instance.botCount];

                }
                else
                {
                    playerNamesTemp[0] = "You";
                    playerNamesTemp[1] = "Computer 1";
                    playerImgstemp[0] = GameController.Instance.profImageGame[DB.Instance.ProImageCount];
                    playerImgstemp[1] = GameController.Instance.ComputerImage;
                }
                
                
                GameOverData();
            }
            else
            {
                playerNamesTemp[0] = "You";
                playerNamesTemp[1] = "Computer 1";
                playerNamesTemp[2] = "Computer 2";
                playerNamesTemp[3] = "Computer 3";
                playerImgstemp[0] = GameController.Instance.profImageGame[DB.Instance.ProImageCount];
                playerImgstemp[1] = GameController.Instance.ComputerImage;
                playerImgstemp[2] = GameController.Instance.ComputerImage;
                playerImgstemp[3] = GameController.Instance.ComputerImage;
                GameOverData();

            }

            if (GameController.Instance.playerWin[0] == 0)
            {
                if (DB.Instance.isBot == true)
                {
                    OnlinewinCounts();
                    DB.Instance.playerPoints += 50;
                    DB.Instance.coins += 950;
                    coinsText.text = DB.Instance.coins.ToString();
                }
                else
                {
                    DB.Instance.computerWinCount++;
                    DB.Instance.playerPoints += 50;
                }
                
            }

            else
            {
                if (DB.Instance.isBot == true)
                {
                    DB.Instance.playerPoints += 10;
                }
                else
                {
                    DB.Instance.playerPoints += 10;
                }
                
            }
            DB.Instance.SaveData();
        }
        else
        {
            if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
            {
                // In online two-player games, a local client with ID 1 takes slot 0 and any other
                // ID takes slot 1. The opponent's name fills the remaining slot, and the profile
                // sprite goes to the local slot.
                if (Lobby.Instance.myGameClient.LocalPlayer.ID == 1)
                {
                    playerNamesTemp[0] = DB.Instance.playerNameOnline;
                    playerNamesTemp[1] = DB.Instance.oppPlayerName[0];
                }
                else
                {
                    playerNamesTemp[1] = DB.Instance.playerNameOnline;
                    playerNamesTemp[0] = DB.Instance.oppPlayerName[0];
                }
                playerImgstemp[Lobby.Instance.myGameClient.LocalPlayer.ID == 1 ? 0 : 1] =  GameController.Instance.profImageGame[DB.Instance.ProImageCount];
            }
            else
            {
                playerNamesTemp[0] = DB.Instance.playerNameOnline;
                playerNamesTemp[1] = "Player 2";
                playerNamesTemp[2] = "Player 3";
                playerNamesTemp[3] = "Player 4";
                playerImgstemp[0] = GameController.Instance.profImageGame[DB.Instance.ProImageCount];
            }
            GameOverData();

            if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
            {
                // roomPlayerId is 1-based while playerWin holds 0-based slots, hence the minus
                // one. Example: roomPlayerId 2 with playerWin[0] equal to 1 means this player won.
                if ((GameController.Instance.roomPlayerId-1) == GameController.Instance.playerWin[0])
                {
                    OnlinewinCounts();
                    DB.Instance.playerPoints += 50;
                    DB.Instance.coins += 950;
                    coinsText.text = DB.Instance.coins.ToString();
                }
                else
                {
                    DB.Instance.playerPoints += 10;
                }
            }
            else
            {
                int playerIndex = GameController.Instance.roomPlayerId - 1;

                if (playerIndex == GameController.Instance.playerWin[0])
                {
                    OnlinewinCounts();
                    DB.Instance.playerPoints += 50;
                    DB.Instance.coins += 950;
                    coinsText.text = DB.Instance.coins.ToString();
                }
                else if
                (playerIndex == GameController.Instance.playerWin[1])
                {
                    OnlinewinCounts();
                    DB.Instance.playerPoints += 30;
                    DB.Instance.coins += 650;
                    coinsText.text = DB.Instance.coins.ToString();
                }
                else if
                    (playerIndex == GameController.Instance.playerWin[2])
                {
                    DB.Instance.playerPoints += 10;
                }
                else
                {
                    DB.Instance.playerPoints += 10;
                }
            }
            // Online results are saved both locally and to the server through DB; the local and
            // computer branches only call SaveData.
            DB.Instance.SaveData();
            DB.Instance.SaveServerData();

        }
    }
    
    /// <summary>
    /// Row i shows the slot that finished at rank i. Example: playerWin [2, 0, 3, 1] puts slot 2's
    /// name and sprite in the first row and slot 1's in the last. playerNames and playerImage need
    /// at least playerWin.Count entries, and the staged arrays must cover every slot index listed.
    /// </summary>
    public void GameOverData()
    {
        for (int i = 0; i < GameController.Instance.playerWin.Count; i++)
        {

            playerNames[i].text = playerNamesTemp[GameController.Instance.playerWin[i]];
            playerImage[i].sprite = playerImgstemp[GameController.Instance.playerWin[i]];
        }
    }

    /// <summary>
    /// RoomType "1" counts as an online win and "0" as a friends win; any other value changes no
    /// counter.
    /// </summary>
    void OnlinewinCounts()
    {
        if (DB.Instance.RoomType == "1")
        {
            DB.Instance.onlineWinCount++;
        }
        else if (DB.Instance.RoomType == "0")
        {
            DB.Instance.friendsWinCount++;
        }
    }
}
