using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

// Online play through Photon: connects, makes or finds the room and leaves it; its client does the rest.
public class Lobby : MonoBehaviour
{
    private static Lobby instance;
    public LudoClient myGameClient = new LudoClient();

    /// <summary>
    /// Made on first use and kept across scene loads, so the one client and its connection last for
    /// the whole run.
    /// </summary>
    public static Lobby Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject lobby = new GameObject("Lobby");
                DontDestroyOnLoad(lobby);
                instance = lobby.AddComponent<Lobby>();
            }
            return instance;
        }
    }

    void Update()
    {
        myGameClient.Service();                                             //Photon's messages are handled here
    }

    void OnDestroy()
    {
        // The connection closes with this object, and scene loads never destroy it.
        myGameClient.Disconnect();
    }

    public void ConnectToServer()
    {
        myGameClient.Connect();
    }

    /*Private room with a new 6 digit code, or a random match in an open room of the same size*/
    public void NewGameMsg(bool isPrivate)
    {
        // Set before the request, since the name goes with the join; the other players look up
        // this player's record by it.
        myGameClient.NickName = PlayerRecordId();
        if (isPrivate)
        {
            // The int overload of Random.Range excludes its upper bound, so codes run from 100000
            // to 999999 and always have six digits.
            DB.Instance.RoomId = Random.Range(100000, 1000000);
            // Not visible, so random matchmaking never puts a stranger in it; friends come in by
            // the code through JoinRoomById.
            myGameClient.OpCreateRoom(DB.Instance.RoomId.ToString(), new RoomOptions { MaxPlayers = (byte)DB.Instance.playerCount, IsVisible = false });
        }
        else
        {
            // Matches only rooms with the same MaxPlayers. When none is open, OnOperationResponse
            // creates one.
            myGameClient.OpJoinRandomRoom((byte)DB.Instance.playerCount);
        }
    }

    public void JoinRoomById(string roomId)
    {
        myGameClient.NickName = PlayerRecordId();
        myGameClient.OpJoinRoom(roomId);
    }

    public void AbandonGameMsg()
    {
        myGameClient.OpLeaveRoom();
    }

    /*The id of the player's record on the store server: the others read the name from it*/
    string PlayerRecordId()
    {
        return DB.Instance.FBLogin ? FacebookManager.Instance.facebookId : SystemInfo.deviceUniqueIdentifier;
    }
}

// The game's Photon client: whose turn it is, the board's moves as room properties, chat as events.
public class LudoClient : LoadBalancingClient
{
    /// <summary>
    /// A custom event code; Photon keeps the codes from 200 up for its own events.
    /// </summary>
    const byte ChatEvent = 1;

    public int PlayerIdToMakeThisTurn
    {
        get
        {
            if (CurrentRoom == null)
                return 0;
            object turn;
            // Until someone sets "turn", the lowest actor number plays first. The cast needs the
            // property to be stored as an int.
            return CurrentRoom.CustomProperties.TryGetValue("turn", out turn) ? (int)turn : CurrentRoom.Players.Keys.Min();
        }
    }

    /// <summary>
    /// With no room the turn is 0, which no player has, because Photon numbers actors from 1.
    /// </summary>
    public bool IsMyTurn { get { return PlayerIdToMakeThisTurn == LocalPlayer.ID; } }

    /*The next player in the room by actor number, after the last one the first*/
    public void HandoverTurnToNextPlayer()
    {
        if (CurrentRoom == null)
            return;
        int turn = PlayerIdToMakeThisTurn;
        int[] ids = CurrentRoom.Players.Keys.OrderBy(id => id).ToArray();
        // Actor numbers are positive, so 0 means no one follows. With actors 1, 2 and 4, turn 2
        // gives 4, and turn 4 gives 0, which wraps to 1.
        int next = ids.FirstOrDefault(id => id > turn);
        CurrentRoom.SetCustomProperties(new Hashtable { { "turn", next > 0 ? next : ids[0] } });
    }

    /// <summary>
    /// true shares the board's cards data, which makes the others call PerformPvPActions; false
    /// shares only the starting card ids.
    /// </summary>
    public void SaveBoardToProperties(bool boardData)
    {
        if (CurrentRoom == null)
            return;
        if (boardData)
            CurrentRoom.SetCustomProperties(new Hashtable { { "cards", Board.Instance.cardsData } });
        else
            CurrentRoom.SetCustomProperties(new Hashtable { { "ids", Board.Instance.initialCardsIds } });
    }

    public void SendChatMessage(string message)
    {
        // The others get this as the CustomData of a ChatEvent, and OnEvent casts it to string, so
        // only strings may be sent.
        OpRaiseEvent(ChatEvent, message);
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        base.OnOperationResponse(operationResponse);                                    //The client's own handling: state, room and players
        if (operationResponse.ReturnCode != 0)
        {
            Debug.Log("Photon: " + operationResponse.DebugMessage);
            if (operationResponse.OperationCode == OperationCode.JoinRandomGame)          //No open room: make one the next player finds
                OpCreateRoom(null, new RoomOptions { MaxPlayers = (byte)DB.Instance.playerCount });
            else if (operationResponse.OperationCode == OperationCode.JoinGame)            //No open room with a free place has that code
                MenuController.Instance.friendsWaiting.SetActive(false);
        }
        else if (CurrentRoom != null && operationResponse.OperationCode != OperationCode.Leave)
        {
            OnRoomFilling();
        }
    }

    public override void OnEvent(EventData photonEvent)
    {
        base.OnEvent(photonEvent);
        switch (photonEvent.Code)
        {
            case EventCode.Join:
                // Each client counts the players itself, so every one of them sees the room fill.
                OnRoomFilling();
                break;
            case EventCode.Leave:
                if (GameObject.Find("GameController") != null)                              //The other player left the game
                    GameController.Instance.disconnectPanel.SetActive(true);
                break;
            case EventCode.PropertiesChanged:
                // Only the changed keys are here. ids is applied before cards, so when both arrive
                // in one event the board has its ids before PerformPvPActions runs.
                Hashtable props = (Hashtable)photonEvent[ParameterCode.Properties];
                if (props.ContainsKey("ids"))
                    Board.Instance.initialCardsIds = (string)props["ids"];
                if (props.ContainsKey("cards"))
                {
                    Board.Instance.cardsData = (string)props["cards"];
                    Board.Instance.PerformPvPActions();
                }
                break;
            case ChatEvent:
                Board.Instance.ShowMessage((string)photonEvent.CustomData);
                break;
        }
    }

    /*When the room is full the match is made: names from the store server, the friends' Start button*/
    void OnRoomFilling()
    {
        // This runs on every create, join and Join event, and does nothing until every seat is
        // taken.
        if (CurrentRoom.PlayerCount < CurrentRoom.MaxPlayers)
            return;
        DB.Instance.isTimer = false;
        MenuController.Instance.PlayerOnlineData();
        PlayerMatch match = Object.FindObjectOfType<PlayerMatch>();
        if (match != null)
            match.startButton.GetComponent<Button>().interactable = true;
    }
}
