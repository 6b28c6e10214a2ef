/*
 * Runs one seat's turn logic in a Ludo match. After a roll, PerformAction decides whether the turn
 * passes, a computer seat moves a token, or a human must choose one. It reads shared state on
 * GameController.Instance: dice count, game state, game type, player count, current turn and room
 * player ID. OnMyTurn and OnHandoveringTurn bracket a turn: they toggle the glow animation and,
 * through short coroutines, show or hide the dice and arrow of the seat whose turn it is. In
 * two-player games the second turn uses the PLAYER3 dice slot, and in PVP ArrowOnPvp shows the
 * current dice arrow only when that turn is the local seat's.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyPlayer : MonoBehaviour                                     //Each player holds this class
{
    public GameObject pointersHolder;
    /// <summary>
    /// The four tokens of this seat; every scan below walks all entries, so each must be assigned
    /// or the loops throw on a null element.
    /// </summary>
    public Pointer[] pointers = new Pointer[4];
    public Image dice;
    public Sprite defaultDice;

    /// <summary>
    /// Compared with GameController.Point.INSIDEZERO in PerformAction: when it matches and the roll
    /// is not 6, the turn passes without a move. This class only reads it.
    /// </summary>
    public int insidePointersCount = 0;                                   //Holds inside points state
    public int homePointerCount = 0;                                      //Holds home pointer state

    public GameObject glow;                                              //Glow
    public GameObject GlowAnim;                                          //Glow animation
    public GameObject arrowHighlight;                                    //Arrow highlight
    /// <summary>
    /// Compared with GameController.Player.PLAYER1 to tell the human seat from computer seats in
    /// versus-computer games.
    /// </summary>
    public int playerId;                                                 //Player id
    /// <summary>
    /// Captured from the glow image before a turn and written back in OnHandoveringTurn; turning
    /// off the Animator leaves the image in whatever colour the animation last set, and this
    /// restores it.
    /// </summary>
    public Color32 playerColor;                                          //Player color
    public Image fillBar;                                                //fill bar
    public GameController.PlayerPosition playerPos;                      //Player position local(tells the current game is local)

    private void Start()
    {
        playerColor = GlowAnim.transform.GetComponent<Image>().color;      //sets the player color
    }

    /// <summary>
    /// Five outcomes. A roll other than 6 with the count at INSIDEZERO passes the turn after 0.2 s.
    /// A computer seat with a 6 calls MovePtrToInside; on any other roll it calls MovePtr. A human
    /// roll other than 6 passes only when isPointerAvailable finds no movable token. A human 6
    /// passes only when isCanMove is false; otherwise the method returns with the turn still open.
    /// </summary>
    public void PerformAction()                                           //Action to be performed where ludo and local are different
    {
        if (GameController.Instance.currentDiceCount != 6 && insidePointersCount == (int)GameController.Point.INSIDEZERO)      //If all pointers are outside
        {
            GameController.Instance.gameState = GameController.GameState.DICEROLL;
            // Invoke reaches the private ChangeTurn below by name after 0.2 seconds, so the string
            // must match that method exactly.
            Invoke("ChangeTurn",0.2f);                                                                                        //Handovers turn to the next player
        }
        else
        {
            //computer move
            if (GameController.Instance.ISComputer && playerId != (int)GameController.Player.PLAYER1 && GameController.Instance.currentDiceCount == 6)
            {
                MovePtrToInside();                                                                //Insofar there are pointers inside
            }
            else if (GameController.Instance.ISComputer && playerId != (int)GameController.Player.PLAYER1)
            {
                MovePtr();                                                                       //All the pointers are outside
            }
            else if (GameController.Instance.currentDiceCount != 6)
            {
                isPointerAvailable();
            }
            else
            {
                if (!GameController.Instance.isCanMove)
                {
                    GameController.Instance.gameState = GameController.GameState.DICEROLL;
                    Invoke("ChangeTurn", 0.2f);
                }
            }
        }
    }

    /// <summary>
    /// In PVP, the network handover, the local turn change and the PASSSTURN save run in that
    /// order, and only when the game client exists; with a null client nothing happens, not even
    /// the local turn change.
    /// </summary>
    private void ChangeTurn()                                                                 //Handovers the turn to the nex player
    {
        if (GameController.Instance.gameType == GameController.GameType.PVP)                  //In case of online mode
        {
            if (Lobby.Instance.myGameClient != null)                                          //Checks the connection
            {
                Lobby.Instance.myGameClient.HandoverTurnToNextPlayer();                       //Handing over the turn to the next player
                GameController.Instance.ChangeTurn();
                Board.Instance.SaveData((int)Board.GameEvents.PASSSTURN, 0);               //Saving up the next players move data to the server
            }
        }                                                                                     //In case of local mode or versus computer
        else
        {
            GameController.Instance.ChangeTurn();                                             //Next players turn
        }
    }

    /// <summary>
    /// Collects every INSIDE token whose remaining distance covers the roll and moves one chosen at
    /// random. Example: remaining 10, 3 and 5 with a roll of 4 gives candidates 0 and 2. With no
    /// candidate it passes through GameController.ChangeTurn directly, without the PVP handover of
    /// the private ChangeTurn.
    /// </summary>
    private void MovePtr()                                                                    //For movement of those pointers outside to end
    {
        bool ptrMoved = false;
        List<int> movablePointers = new List<int>();

        for (int i = 0; i < pointers.Length; i++)
        {
            // totalPoints minus travelledPoints is the remaining distance; a token may not
            // overshoot, so remaining 3 with a roll of 4 is excluded and remaining 4 is allowed.
            if (pointers[i].pointerState == GameController.PointerState.INSIDE && (pointers[i].totalPoints - pointers[i].travelledPoints) >= GameController.Instance.currentDiceCount)
            {
                ptrMoved = true;
                movablePointers.Add(i);
            }
        }
        if (ptrMoved)
        {
            // The integer overload of Random.Range excludes its upper bound, so the index stays
            // within 0 to Count minus 1.
            pointers[movablePointers[Random.Range(0, movablePointers.Count)]].MovePointer();                                              //Computer moves ptrs
        }
        else
        {
            GameController.Instance.gameState = GameController.GameState.DICEROLL;
            GameController.Instance.ChangeTurn();                                             //Hands over the turn
        }
    }

    /// <summary>
    /// Applies the same remaining-distance test as MovePtr but moves the first qualifying token in
    /// array order instead of a random one.
    /// </summary>
    private void MovePtrById()
    {
        bool ptrMoved = false;
        for (int i = 0; i < pointers.Length; i++)
        {
            if (pointers[i].pointerState == GameController.PointerState.INSIDE && (pointers[i].totalPoints - pointers[i].travelledPoints) >= GameController.Instance.currentDiceCount)
            {
                pointers[i].MovePointer();
                ptrMoved = true;
                break;
            }
        }
        if (!ptrMoved)
        {
            GameController.Instance.gameState = GameController.GameState.DICEROLL;
            GameController.Instance.ChangeTurn();
        }
    }

    /*Checks wether any pointers are available to be moved*/
    public void isPointerAvailable()                                                          //Checks if any pointers available to be moved
    {
        // Only checks: if any INSIDE token can cover the roll it returns without moving anything.
        // Otherwise it passes the turn through the private ChangeTurn, which also makes the
        // network handover in PVP.
        bool ptrMoved = false;
        for (int i = 0; i < pointers.Length; i++)
        {
            if (pointers[i].pointerState == GameController.PointerState.INSIDE && (pointers[i].totalPoints - pointers[i].travelledPoints) >= GameController.Instance.currentDiceCount)
            {
                ptrMoved = true;
                break;
            }
        }
        if (!ptrMoved)
        {
            GameController.Instance.gameState = GameController.GameState.DICEROLL;            //Change the gameState
            ChangeTurn();                                                                     //Changes the turn
            
        }
    }

    /// <summary>
    /// On a computer seat's 6, moves the first OUTSIDE token in array order; states [INSIDE,
    /// OUTSIDE, OUTSIDE, INSIDE] move token 1. With no OUTSIDE token, it falls back to MovePtr, so
    /// the 6 is spent on an INSIDE token.
    /// </summary>
    private void MovePtrToInside()                                                            //For the movement of those pointers in home
    {
        bool ptrMoved = false;
        for (int i = 0; i < pointers.Length; i++)
        {
            if (pointers[i].pointerState == GameController.PointerState.OUTSIDE)
            {
                pointers[i].MovePointer();
                ptrMoved = true;
                break;
            }
        }
        if (!ptrMoved)
        {
            MovePtr();
        }
    }

    /// <summary>
    /// The dice set up later follows GameController.playerTurn, not this object's playerId, so the
    /// turn must be updated before this is called.
    /// </summary>
    public void OnMyTurn()                                                                     //When its my turn
    {
        dice.sprite = defaultDice;                                                              //Roll the dice for playing
        playerColor = GlowAnim.transform.GetComponent<Image>().color;                           //Current player color
        GlowAnim.transform.GetComponent<Animator>().enabled = true;                             //Glow of the current player turn
        StartCoroutine(dicedelayOn());
    }

    /// <summary>
    /// dicedelayOff reads playerTurn at once, before its first yield, so this must run while
    /// playerTurn still names the outgoing player; called after the turn changes, it would hide the
    /// incoming player's dice.
    /// </summary>
    public void OnHandoveringTurn()                                                             //Handovers the turn
    {
        GlowAnim.transform.GetComponent<Animator>().enabled = false;                            //Unglows the current player
        GlowAnim.transform.GetComponent<Image>().color = playerColor;                           
        StartCoroutine(dicedelayOff());                                                       //Dice off
    }

    /// <summary>
    /// The 0.2 second wait comes before playerTurn is read, so the dice shown belongs to whichever
    /// turn is current when the wait ends.
    /// </summary>
    IEnumerator dicedelayOn()                                                                  //Checks which player is currently playing
    {
        yield return new WaitForSeconds(0.2f);
        // For each turn, activates the dice holder, makes the dice button interactable and turns
        // off its Animator; child 1 of the holder is the arrow.
        switch (GameController.Instance.playerTurn)                                          //Checks the player turn
        {
            case GameController.Turn.PLAYER1:                                                //Dice on for player1
                {
                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER1].SetActive(true);
                    GameController.Instance.Dice[(int)GameController.Player.PLAYER1].GetComponent<Button>().interactable = true;
                    GameController.Instance.Dice[(int)GameController.Player.PLAYER1].transform.GetComponent<Animator>().enabled = false;
                    // Only the PLAYER1 turn shows its arrow directly in versus-computer games; the
                    // other turns do so only in local multiplayer, so versus-computer turns of
                    // other seats go through ArrowOnPvp and depend on roomPlayerId.
                    if (GameController.Instance.gameType == GameController.GameType.LOCALMULTIPLAYER || GameController.Instance.gameType == GameController.GameType.VSCOMPUTER)
                    {
                        GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER1].transform.GetChild(1).gameObject.SetActive(true);      //Arrow
                    }
                    else                                                                                                                            //If pvp is selected
                    {
                        ArrowOnPvp();
                    }
                    break;
                }
            case GameController.Turn.PLAYER2:                                                    //Player 2
                {
                    // In two-player games the second turn maps to the PLAYER3 dice slot, so the
                    // two players use opposite seats.
                    if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
                    {
                        GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].SetActive(true);
                        GameController.Instance.Dice[(int)GameController.Player.PLAYER3].GetComponent<Button>().interactable = true;
                        GameController.Instance.Dice[(int)GameController.Player.PLAYER3].transform.GetComponent<Animator>().enabled = false;
                        if (GameController.Instance.gameType == GameController.GameType.LOCALMULTIPLAYER)
                        {
                            GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].transform.GetChild(1).gameObject.SetActive(true);
                        }
                        else
                        {
                            ArrowOnPvp();                                                                                                               //Rotation of players in PVP
                        }
                    }
                    else
                    {
                        GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER2].SetActive(true);
                        GameController.Instance.Dice[(int)GameController.Player.PLAYER2].GetComponent<Button>().interactable = true;
                        GameController.Instance.Dice[(int)GameController.Player.PLAYER2].transform.GetComponent<Animator>().enabled = false;
                        if (GameController.Instance.gameType == GameController.GameType.LOCALMULTIPLAYER)
                        {
                            GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER2].transform.GetChild(1).gameObject.SetActive(true);
                        }
                        else
                        {
                            ArrowOnPvp();
                        }
                    }
                    break;
                }
            case GameController.Turn.PLAYER3:                                                //Player 3
                {
                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].SetActive(true);
                    GameController.Instance.Dice[(int)GameController.Player.PLAYER3].GetComponent<Button>().interactable = true;
                    GameController.Instance.Dice[(int)GameController.Player.PLAYER3].transform.GetComponent<Animator>().enabled = false;
                    if (GameController.Instance.gameType == GameController.GameType.LOCALMULTIPLAYER)
                    {
                        GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].transform.GetChild(1).gameObject.SetActive(true);
                    }
                    else
                    {
                        ArrowOnPvp();
                    }
                    break;
                }
            case GameController.Turn.PLAYER4:                                                //Player 4
                {
                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER4].SetActive(true);
                    GameController.Instance.Dice[(int)GameController.Player.PLAYER4].GetComponent<Button>().interactable = true;
                    GameController.Instance.Dice[(int)GameController.Player.PLAYER4].transform.GetComponent<Animator>().enabled = false;
                    if (GameController.Instance.gameType == GameController.GameType.LOCALMULTIPLAYER)
                    {
                        GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER4].transform.GetChild(1).gameObject.SetActive(true);
                    }
                    else
                    {
                        ArrowOnPvp();
                    }
                    break;
                }
            case GameController.Turn.NONE:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Turns the button off and hides the holder at once, then turns the button back on 0.2 seconds
    /// later while the holder stays hidden, so the dice is interactable the next time it is shown.
    /// </summary>
    IEnumerator dicedelayOff()                                                                //Same as previous just turns the player off
    {
        switch (GameController.Instance.playerTurn)                                           //Checks the current players turn
        {
            case GameController.Turn.PLAYER1:                                                 //Player 1
                {
                    GameController.Instance.Dice[(int)GameController.Player.PLAYER1].GetComponent<Button>().interactable = false;
                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER1].SetActive(false);
                    yield return new WaitForSeconds(0.2f);
                    GameController.Instance.Dice[(int)GameController.Player.PLAYER1].GetComponent<Button>().interactable = true;
                    break;
                }
            case GameController.Turn.PLAYER2:                                                 //Player 2
                {
                    // The same two-player mapping as dicedelayOn; both must stay in step so the
                    // dice hidden here is the one shown there.
                    if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
                    {
                        GameController.Instance.Dice[(int)GameController.Player.PLAYER3].GetComponent<Button>().interactable = false;
                        GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].SetActive(false);
                        yield return new WaitForSeconds(0.2f);
                        GameController.Instance.Dice[(int)GameController.Player.PLAYER3].GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        GameController.Instance.Dice[(int)GameController.Player.PLAYER2].GetComponent<Button>().interactable = false;
                        GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER2].SetActive(false);
                        yield return new WaitForSeconds(0.2f);
                        GameController.Instance.Dice[(int)GameController.Player.PLAYER2].GetComponent<Button>().interactable = true;
                    }
                    break;
                }
            case GameController.Turn.PLAYER3:                                                 //Player 3
                {
                    GameController.Instance.Dice[(int)GameController.Player.PLAYER3].GetComponent<Button>().interactable = false;
                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].SetActive(false);
                    yield return new WaitForSeconds(0.2f);
                    GameController.Instance.Dice[(int)GameController.Player.PLAYER3].GetComponent<Button>().interactable = true;
                    break;
                }
            case GameController.Turn.PLAYER4:                                                 //Player 4
                {
                    GameController.Instance.Dice[(int)GameController.Player.PLAYER4].GetComponent<Button>().interactable = false;
                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER4].SetActive(false);
                    yield return new WaitForSeconds(0.2f);
                    GameController.Instance.Dice[(int)GameController.Player.PLAYER4].GetComponent<Button>().interactable = true;
                    break;
                }
            case GameController.Turn.NONE:
                {
                    break;
                }
        }
    }
    /// <summary>
    /// For roomPlayerId 1 to 4, sets the arrow of the current turn's dice visible when that turn is
    /// the local seat and hidden otherwise; turn NONE or an ID outside 1 to 4 changes nothing.
    /// Example: roomPlayerId 2 in a two-player game shows the PLAYER3 dice arrow on turn PLAYER2
    /// and hides the PLAYER1 arrow on turn PLAYER1.
    /// </summary>
    void ArrowOnPvp()                                                                             //Rotation of players in PVP
    {
        switch (GameController.Instance.roomPlayerId)                                            //room player id
        {
            case 1:                                                                             
                {
                    switch (GameController.Instance.playerTurn)                                  //In case of player tuns
                    {
                        case GameController.Turn.NONE:
                            {
                                break;
                            }
                        case GameController.Turn.PLAYER1:
                            {
                                GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER1].transform.GetChild(1).gameObject.SetActive(true);
                                break;
                            }
                        case GameController.Turn.PLAYER2:
                            {
                                // The PLAYER2 turn again uses the PLAYER3 dice slot in two-player
                                // games, matching dicedelayOn.
                                if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
                                {
                                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].transform.GetChild(1).gameObject.SetActive(false);
                                }
                                else
                                {
                                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER2].transform.GetChild(1).gameObject.SetActive(false);
                                }
                                break;
                            }
                        case GameController.Turn.PLAYER3:
                            {
                                GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].transform.GetChild(1).gameObject.SetActive(false);
                                break;
                            }
                        case GameController.Turn.PLAYER4:
                            {
                                GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER4].transform.GetChild(1).gameObject.SetActive(false);
                                break;
                            }
                    }
                    break;
                }
            case 2:
                {
                    switch (GameController.Instance.playerTurn)
                    {
                        case GameController.Turn.NONE:
                            {
                                break;
                            }
                        case GameController.Turn.PLAYER1:
                            {
                                GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER1].transform.GetChild(1).gameObject.SetActive(false);
                                break;
                            }
                        case GameController.Turn.PLAYER2:
                            {
                                if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
                                {
                                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].transform.GetChild(1).gameObject.SetActive(true);
                                }
                                else
                                {
                                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER2].transform.GetChild(1).gameObject.SetActive(true);
                                }
                                break;
                            }
                        case GameController.Turn.PLAYER3:
                            {
                                GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].transform.GetChild(1).gameObject.SetActive(false);
                                break;
                            }
                        case GameController.Turn.PLAYER4:
                            {
                                GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER4].transform.GetChild(1).gameObject.SetActive(false);
                                break;
                            }
                    }
                    break;
                }
            case 3:
                {
                    switch (GameController.Instance.playerTurn)
                    {
                        case GameController.Turn.NONE:
                            {
                                break;
                            }
                        case GameController.Turn.PLAYER1:
                            {
                                GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER1].transform.GetChild(1).gameObject.SetActive(false);
                                break;
                            }
                        case GameController.Turn.PLAYER2:
                            {
                                if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
                                {
                                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].transform.GetChild(1).gameObject.SetActive(false);
                                }
                                else
                                {
                                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER2].transform.GetChild(1).gameObject.SetActive(false);
                                }
                                break;
                            }
                        case GameController.Turn.PLAYER3:
                            {
                                GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].transform.GetChild(1).gameObject.SetActive(true);
                                break;
                            }
                        case GameController.Turn.PLAYER4:
                            {
                                GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER4].transform.GetChild(1).gameObject.SetActive(false);
                                break;
                            }
                    }
                    break;
                }
            case 4:
                {
                    switch (GameController.Instance.playerTurn)
                    {
                        case GameController.Turn.NONE:
                            {
                                break;
                            }
                        case GameController.Turn.PLAYER1:
                            {
                                GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER1].transform.GetChild(1).gameObject.SetActive(false);
                                break;
                            }
                        case GameController.Turn.PLAYER2:
                            {
                                if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
                                {
                                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].transform.GetChild(1).gameObject.SetActive(false);
                                }
                                else
                                {
                                    GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER2].transform.GetChild(1).gameObject.SetActive(false);
                                }
                                break;
                            }
                        case GameController.Turn.PLAYER3:
                            {
                                GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER3].transform.GetChild(1).gameObject.SetActive(false);
                                break;
                            }
                        case GameController.Turn.PLAYER4:
                            {
                                // Only the room player's own turn turns its arrow on; every other
                                // branch here turns the arrow off.
                                GameController.Instance.PlayerDices[(int)GameController.Player.PLAYER4].transform.GetChild(1).gameObject.SetActive(true);
                                break;
                            }
                    }
                    break;
                }
        }
    }
}   //End
