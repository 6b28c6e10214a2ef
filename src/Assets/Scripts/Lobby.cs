using UnityEngine;
using ExitGames.Client.Photon.LoadBalancing;

// Online play through Photon. (Skeleton: the online work fills it.)
public class Lobby : MonoBehaviour
{
    private static Lobby instance;
    public LudoClient myGameClient;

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

    public void ConnectToServer() { }
    public void NewGameMsg(bool isPrivate) { }
    public void JoinRoomById(string roomId) { }
    public void AbandonGameMsg() { }
}

// The game's Photon client: room, turns and the board's properties.
public class LudoClient : LoadBalancingClient
{
    public int PlayerIdToMakeThisTurn { get; set; }
    public bool IsMyTurn { get { return false; } }
    public void HandoverTurnToNextPlayer() { }
    public void SaveBoardToProperties(bool boardData) { }
    public void SendChatMessage(string message) { }
}
