using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Waiting panel for an online match. A code-share room waits for a friend to join; other rooms
/// count down 30 s, then fall back to a bot game.
/// </summary>
public class PlayerMatch : MonoBehaviour {

    public Text player1Text;
    public Image player1Image;
    public Text player2Text;
    public Image player2Image;
    public Text timerText;
    public GameObject[] players;
    public GameObject startButton;
    public GameObject codeShare;
    public GameObject joinText;
    public Text myname;
    public GameObject timerObj;
    public float temp;

    void OnEnable()                                                             //When the game gets activated
    {
        // Cleared each time the panel opens. JoinBot sets it again if the countdown falls back to
        // a bot.
        DB.Instance.isBot = false;                                              //Bot is nullify
        player1Image.sprite = MenuController.Instance.profImage[DB.Instance.ProImageCount];
        // Room type "0" creates a room whose code is shown and can be shared. The start button
        // stays disabled until a player joins.
        if (DB.Instance.RoomType=="0")
        {
            DB.Instance.isTimer = false;
            codeShare.SetActive(true);
            joinText.SetActive(true);
            timerObj.SetActive(false);
            startButton.SetActive(true);
            startButton.GetComponent<Button>().interactable = false;                        //Unible interaction untill a player joins
            MenuController.Instance.backWaitingPanel.transform.GetComponent<Button>().interactable = true;
            if (Lobby.Instance.myGameClient.IsConnectedAndReady)
            {
                Lobby.Instance.NewGameMsg(true);                                            //creates new room based on Properties
            }
            // Shows whatever RoomId holds right after NewGameMsg is called.
            codeShare.transform.GetChild(0).gameObject.GetComponent<Text>().text = DB.Instance.RoomId.ToString();      //5 Digit unique code

        }
        else
        {
            codeShare.SetActive(false);
            joinText.SetActive(false);
            timerObj.SetActive(true);
            startButton.SetActive(false);
            MenuController.Instance.backWaitingPanel.transform.GetComponent<Button>().interactable = true;
            DB.Instance.isTimer = true;
            // Countdown length in seconds. FixedUpdate counts it down and starts a bot game when
            // it reaches zero.
            temp = 30;
            if (Lobby.Instance.myGameClient.IsConnectedAndReady)
            {
                Lobby.Instance.NewGameMsg(false);
            }
        }
        if (DB.Instance.playerCount == (int)GameController.PlayerCount.TWOPLAYERS)          //2 player mode
        {
            // In two-player mode only seats 0 and 2 are shown.
            players[1].SetActive(false);
            players[3].SetActive(false);
        }       
        else
        {
            players[1].SetActive(true);
            players[3].SetActive(true);
        }
        myname.text = DB.Instance.playerNameOnline.ToString();                      //Sets player held name
        // Runs after both branches, so the back button always ends up disabled here, overriding
        // the earlier setting.
        MenuController.Instance.backWaitingPanel.GetComponent<Button>().interactable = false;
    }

    public void OnBack()                                                            //When back button get clicked
    {
    }

    void InvokeBack()
    {
        
    }

    public void OnMatch()
    {
       
    }

    private void FixedUpdate()                                                      //Starts playing with bots one the time ends
    {
        if (DB.Instance.isTimer)
        {
            timerText.text = GetTime(temp);
            if (temp>0)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the countdown
                // follows game time.
                temp -= Time.deltaTime;
                if (temp<=0)
                {
                    // Cleared before JoinBot, so the bet is deducted and the bot game started only
                    // once.
                    DB.Instance.isTimer = false;                                  
                    MenuController.Instance.JoinBot();
                }
            }
        }
    }

    public string GetTime(float time)                                               //Time fetch
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds(time);
        // Seconds are truncated: 29.7 s shows "00:29", and the display reads "00:00" only once
        // under one second remains.
        return string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
    }

    public void OnExit()                                                            //When exits from the match
    {
        if (Lobby.Instance.myGameClient.CurrentRoom != null && Lobby.Instance.myGameClient.CurrentRoom.PlayerCount>0)              //If any player is in the room
        {
            Lobby.Instance.myGameClient.CurrentRoom.IsOpen = false;                 //Disconnection of all players
            Lobby.Instance.myGameClient.CurrentRoom.IsVisible = false;              //Room is made invisible to other players
            Lobby.Instance.AbandonGameMsg();                                        //Destroy the lobby
        }
        if (DB.Instance.gamesType==(int)GameController.GameType.PVP)
        {
            MenuController.Instance.startButtonOnline.GetComponent<Button>().interactable = true;
        }
        MenuController.Instance.backWaitingPanel.transform.GetComponent<Button>().interactable = false;
        this.gameObject.SetActive(false);                                           //sets the code share object as false 
    }

    public void OnStart()                                                           //When starts by clicking the start button
    {
        SceneManager.LoadScene("GamePlay");                                         //Start the Gameplay scene
        // LoadScene finishes in the next frame, so this call still runs in the current scene.
        Board.Instance.SaveData(5, 0);                                              //Saves the startgame data in database setting turn to Player1 and gameevent to startgame
    }
    public void ShareContent()
    {
        NativeShare share = new NativeShare();                                                                  //Native share option
        share.SetSubject("LUDO FRIENDS");                                                                       //Sets share subject
        // The room code is included so the friend can type it in to join.
        share.SetText("LUDO FRIENDS \n" +                                                                       //Text to be shared
            "Come and play Ludo Friends with me! \n" +
            "Install Link: https://install.example/ludo \n" +
            "Enter room name : " + DB.Instance.RoomId + " and start the game!");        
        share.Share();
    }
}   //End
