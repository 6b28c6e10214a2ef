/*
 * Keeps one board object alive across scene loads and turns multiplayer moves into a
 * comma-separated string and back. SaveData packs an event code, a dice value, pointerId, the
 * zero-based player whose turn it is and pointerToMove into cardsData, then hands it to the lobby
 * client. PerformPvPActions splits cardsData in that same field order and dispatches on the first
 * field to GameController. pointerId and pointerToMove feed both directions, so a received message
 * overwrites the local values.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Board : MonoBehaviour
{
    public string initialCardsIds { get; set; }
    public string cardsData { get; set; }
    private static Board instance;

    public int diceNumber;
    public int pointerId;
    public int pointerToMove;
    public enum GameEvents { PASSSTURN = 3 }
    public static Board Instance
    {
        get
        {
            // Found lazily by GameObject name, so the scene must hold an object called "Board"
            // with this component before first access.
            if (instance == null)
            {
                instance = GameObject.Find("Board").GetComponent<Board>();
            }

            return instance;
        }
    }

    private void Awake()
    {
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }

        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }



    public void InitializeCardIds()
    {
        // Appends six ids from 0 to 49, since Range excludes its int maximum. Each id gets a
        // trailing comma, and earlier content is kept.
        for (int i = 0; i < 6; i++)
        {
            int randomId = UnityEngine.Random.Range(0, 50);
            initialCardsIds += randomId.ToString() + ",";
        }
    }

    public void PerformPvPActions()
    {
        string[] multiplayerEvent = cardsData.Split(',');
        int eventToPerform = int.Parse(multiplayerEvent[0]);
        int lastDiceNumber = int.Parse(multiplayerEvent[1]);
        pointerId = int.Parse(multiplayerEvent[2]);
        int opponentPlayerId = int.Parse(multiplayerEvent[3]);
        pointerToMove = int.Parse(multiplayerEvent[4]);

        // All five fields are parsed before the switch, so every message needs five integers even
        // when its event uses fewer. Example: "2,4,0,1,3" moves pointer 3 of player 1 by 4 steps.
        switch (eventToPerform)
        {
            case 1:
                GameController.Instance.PerformDiceActionForPvP(lastDiceNumber);
                break;
            case 2:
                StartCoroutine( GameController.Instance.allPlayers[opponentPlayerId].pointers[pointerToMove].MovingPointer(lastDiceNumber,false));
                break;
            case (int)GameEvents.PASSSTURN:
                GameController.Instance.ChangeTurn();
                break;
            case 4:
                GameController.Instance.allPlayers[pointerId].pointers[pointerToMove].MoveToOutSide();
                break;
            case 5:
                SceneManager.LoadScene("GamePlay");
                break;
        }
    }

    public void ShowMessage(string data)
    {
        string[] message = data.Split(',');
        // Data is "index,text" with a one-based index into chatMessages; any text after a second
        // comma is dropped.
        int index = int.Parse(message[0]);
        string textMessage = message[1];
        GameController.Instance.chatMessages[index - 1].gameObject.SetActive(true);
        GameController.Instance.chatMessages[index - 1].text = textMessage;

    }
    public void SaveData(int id, int diceId)
    {
        // The client's turn id is one-based and is stored zero-based, so the receiver can index
        // allPlayers with it directly.
        int playerId = Lobby.Instance.myGameClient.PlayerIdToMakeThisTurn - 1;
        cardsData = id.ToString() + "," + diceId.ToString() + "," + pointerId.ToString() + "," + playerId.ToString() + "," + pointerToMove.ToString();
        if (Lobby.Instance.myGameClient != null)
        {
            Lobby.Instance.myGameClient.SaveBoardToProperties(true);
        }

    }
    public void SaveOpponentCharId()
    {
        if (Lobby.Instance.myGameClient != null)
        {
            Lobby.Instance.myGameClient.SaveBoardToProperties(false);
        }
    }
    public void ShowChars()
    {
    }
}
