/*
 * Runs one board game match in a Unity scene. Start reads the match settings from DB.Instance,
 * reorders allPlayers and rotates the board, dice and timer bars so the local player's colour sits
 * in the first seat, then fills in names and avatars. During play, OnDiceRoll or the FixedUpdate
 * turn timer puts a roll into currentDiceCount. CheckPointer then highlights, or for automatic
 * moves directly moves, the current seat's pieces, and ChangeTurn advances playerTurn, records
 * finishers in playerWin and hands over the glow and timer. Several steps are scheduled with
 * Invoke by method name, so renaming those methods stops them from running without a compile
 * error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using TMPro;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// Reached mostly through the static Instance property rather than by direct references, so exactly
/// one object named "GameController" with this component must exist in the scene.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Start casts DB.Instance.gamesType straight to this enum, so the declaration order is the
    /// stored format: 0 is VSCOMPUTER, 1 PVP, 2 LOCALMULTIPLAYER, 3 FRIENDS, 4 OFFLINE. Reordering
    /// the members changes what a saved number means.
    /// </summary>
    public enum GameType
    {
        VSCOMPUTER,
        PVP,
        LOCALMULTIPLAYER,
        FRIENDS,
        OFFLINE
    }

    /// <summary>
    /// The explicit values matter because Start casts DB.Instance.playerCount to this enum
    /// directly. A stored 2 or 4 maps to a named member; any other number gives an unnamed value
    /// that fails every TWOPLAYERS comparison and so takes the four-player branches.
    /// </summary>
    public enum PlayerCount
    {
        TWOPLAYERS = 2,
        FOURPLAYERS = 4
    }

    /// <summary>
    /// NONE occupies 0 so that (int)playerTurn - 1 yields the allPlayers index of the seat whose
    /// turn it is, for example PLAYER3 gives 3 - 1 = 2.
    /// </summary>
    public enum Turn
    {
        NONE,
        PLAYER1,
        PLAYER2,
        PLAYER3,
        PLAYER4
    }

    public enum PlayerPosition
    {
        BOTTOMLEFT,
        TOPLEFT,
        TOPRIGHT,
        BOTTOMRIGHT
    }

    /// <summary>
    /// CheckPointer reads this state: an OUTSIDE piece can be picked only on a roll of six, and an
    /// INSIDE piece only when its travelledPoints plus the roll stays at or below 57.
    /// </summary>
    public enum PointerState
    {
        OUTSIDE,
        ONHOME,
        INSIDE
    }

    public enum TileType
    {
        Home,
        General,
        Destination
    }

    public enum Point { INSIDEZERO }

    public enum Player { PLAYER1, PLAYER2, PLAYER3, PLAYER4 }

    /// <summary>
    /// OnDiceRoll does nothing unless the state is DICEROLL, and every roll path in this class
    /// switches it to POINTERMOVE.
    /// </summary>
    public enum GameState
    {
        NONE, DICEROLL, POINTERMOVE
    }

    /// <summary>
    /// Seat-ordered players. Start may reorder this list and, in two-player matches, shrink it to
    /// two entries, so after Start index 0 is the local or first player and index 1 the opponent in
    /// a two-player match.
    /// </summary>
    public List<MyPlayer> allPlayers = new List<MyPlayer>();

    public GameObject canvas;
    public GameObject playWithFirendsPanel;

    public Text result;
    public Text diceText;
    /// <summary>
    /// Dice objects indexed by screen seat 0 to 3. In two-player matches the opponent's die is at
    /// index 2, not 1, which is why the seat-mapping switches below special-case PLAYER2.
    /// </summary>
    public GameObject[] Dice;
    /// <summary>
    /// Per-seat dice panels whose child 1 is toggled by diceAnimations and PlayerDiceArrowOff;
    /// RotateBoard and OnChangeBoard permute this array together with Dice.
    /// </summary>
    public GameObject[] PlayerDices;
    public Sprite[] diceImg;
    public GameObject gsp;
    public Color[] ColorId;
    public GameObject gameOverPanel;
    public GameObject waitingPanel;
    public GameObject gameOverPanellocal;
    public GameObject arrowPlayer;
    public Vector2[] spacings;
    public int aa;
    public int bb;
    public int cc;
    public int dd;
    [HideInInspector]
    public GameObject[] turningTiles = new GameObject[4];
    /// <summary>
    /// Seconds left in the current turn. FixedUpdate counts it down, OnChangeTimer and
    /// OnEnableTimer reset it to 30, and the timeout action fires once when it first reaches zero
    /// or below.
    /// </summary>
    public float timer;
    /// <summary>
    /// Divisor for the turn bar: with tempTimer 30 and timer 7.5 the bar's fillAmount becomes 0.25.
    /// </summary>
    public int tempTimer;
    public Image[] fillBar;
    /// <summary>
    /// Per-seat rows whose children turn red one by one as the matching indicator counter rises;
    /// each row needs at least five children because counters reach 5.
    /// </summary>
    public GameObject[] dots;
    public Text roomName;
    public Text playerName;
    public Text playerId;
    public Text coinsText;
    public int roomPlayerId;
    public bool gameStart;
    /// <summary>
    /// Strike counters for the first seat and, in the following fields, the other seats. Each stops
    /// at 5, the count at which AutomaticLocalAction shows the game over panel.
    /// </summary>
    public int indicator;
    public int indicator1;
    public int indicator2;
    public int indicator3;

    /// <summary>
    /// Set by CheckPointer: true when at least one piece of the checked seat was highlighted as
    /// movable for the current roll.
    /// </summary>
    [HideInInspector]
    public bool isCanMove = false;
    /// <summary>
    /// True after a manual roll until the follow-up action runs. FixedUpdate uses it on timeout to
    /// choose between an automatic move (already rolled) and an automatic roll, and
    /// InvokingPerformAction skips its PvP move when it has been cleared.
    /// </summary>
    public bool isDiceRoll = false;
    /// <summary>
    /// One-shot flag read and cleared by CheckPointer; when set, CheckPointer moves the first
    /// eligible piece itself instead of waiting for a tap.
    /// </summary>
    public bool isAutomaticMove = false;

    /// <summary>
    /// Refilled from the "Tile" tag on every rotation, so tiles created after a rotation are not
    /// turned by it.
    /// </summary>
    private GameObject[] tilesRotate;
    [HideInInspector]
    public List<Text> chatMessages = new List<Text>();
    public TextMeshProUGUI[] playerResult;

    [HideInInspector]
    public GameType gameType = GameType.LOCALMULTIPLAYER;
    public GameObject[] playerChar = new GameObject[4];
    public TextMeshProUGUI playerName1;
    public TextMeshProUGUI playerName2;
    public TextMeshProUGUI playerName3;
    public TextMeshProUGUI playerName4;
    public Sprite[] profImageGame;
    public GameObject[] destinationArrows;
    public Sprite LocalImage;
    public Sprite ComputerImage;
    public GameObject rewardOnline;
    public Text rewardAmount;
    public Turn playerTurn;
    public GameState gameState;
    public PlayerCount playerCount = PlayerCount.TWOPLAYERS;
    [HideInInspector]
    public int diceRoll;
    /// <summary>
    /// Indexed like allPlayers. Gameover4Player writes 1 when all four pieces of a seat reach 57,
    /// and ChangeTurn then skips that seat.
    /// </summary>
    public int[] playerCheck = new int[4];
    /// <summary>
    /// Finishing order as allPlayers indices; every add is guarded by Contains, so an index appears
    /// at most once.
    /// </summary>
    public List<int> playerWin = new List<int>();
    public GameObject gameBoard, disconnectPanel;
    public Text waitingpanel;
    public GameObject playerLevels;
    public TextMeshProUGUI[] PlayerLevelCount;
    public Image SoundIcon;
    public Sprite[] SoundImages;

    [HideInInspector]
    public List<Sprite> botImages = new List<Sprite>();
    /// <summary>
    /// Index of the last randomly chosen bot avatar, 0 to 9.
    /// </summary>
    public int botCount;

    private static GameController instance;

    /// <summary>
    /// Current roll, 1 to 6, because UnityEngine.Random.Range with integers excludes the upper
    /// bound 7. diceoffAnimations uses it minus one as the diceImg index.
    /// </summary>
    public int currentDiceCount { get; set; }

    /// <summary>
    /// Lazily looks the controller up by object name and caches it. GameObject.Find returns null
    /// when no active object has that name, and GetComponent on null then throws, so this must not
    /// be used before the scene object exists.
    /// </summary>
    public static GameController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("GameController").GetComponent<GameController>();
            }

            return instance;
        }
    }

    /// <summary>
    /// True only for VSCOMPUTER; ChangeTurn uses it to schedule the computer's roll.
    /// </summary>
    public bool ISComputer
    {
        get
        {
            return gameType == GameType.VSCOMPUTER;
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        // When a DOTween host object exists, switching it off and on again makes Unity run its
        // components' OnDisable and OnEnable handlers; without one the step is skipped.
        var dotween = GameObject.Find("[DOTween]");
        if (dotween != null)
        {
            dotween.SetActive(false);
            dotween.SetActive(true);
        }

        coinsText.text = DB.Instance.coins.ToString();
        DB.Instance.isTimer = false;
        // Both casts rely on the stored numbers matching the enum layouts above.
        playerCount = (PlayerCount)DB.Instance.playerCount;
        gameType = (GameType)DB.Instance.gamesType;
        // Every match starts in DICEROLL on PLAYER1; seat rotation, not turn order, is what places
        // the local player first on screen.
        gameState = GameState.DICEROLL;
        playerTurn = Turn.PLAYER1;

        // In bot matches the turn timer must run from the first frame, so FixedUpdate is enabled
        // here; PvP matches get the same flag from LoadBoardData.
        if (DB.Instance.isBot)
        {
            Instance.gameStart = true;
        }
        if (gameType == GameType.PVP)
        {
            // ArrangeBoard has to run before LoadBoardData, because LoadBoardData calls
            // RotateBoard, whose two-player branch expects allPlayers already reduced to two
            // entries.
            ArrangeBoard();
            LoadBoardData();

            // RoomType is a string; "1" counts as an online game and "0" as a friends game, and
            // any other value increments neither counter, though the data is still saved.
            if (DB.Instance.RoomType == "1")
            {
                DB.Instance.onlineGameCount++;
            }
            else if (DB.Instance.RoomType == "0")
            {
                DB.Instance.friendsGameCount++;
            }

            DB.Instance.SaveData();
            // Reads the board's final z angle, so it must follow the rotation done in
            // LoadBoardData.
            arrowDestinPos();
        }
        else
        {
            // For non-PvP matches this single call does the seat reorder, two-player trimming and
            // rotation that ArrangeBoard and RotateBoard do for PvP.
            OnChangeBoard1();
        }

        // Slot 0 of the avatar list is replaced with the Facebook picture only when the player
        // logged in that way, chose avatar 0 and the picture has been loaded.
        if (DB.Instance.FBLogin && DB.Instance.ProImageCount == 0 && FacebookManager.Instance.ProfilePic != null)
        {
            profImageGame[0] = FacebookManager.Instance.ProfilePic;
        }

        PlayerNames();

        // The icon shows the on sprite only when both sound and music are on; one of them off
        // shows the off sprite.
        if (DB.Instance.isSoundOn && DB.Instance.isMusicOn)
        {
            SoundIcon.sprite = SoundImages[0];
        }
        else
        {
            SoundIcon.sprite = SoundImages[1];
        }

        coinsText.text = DB.Instance.coins.ToString();
    }

    /// <summary>
    /// Two-player PvP trimming. Removing index 1 and then index 2 drops the original entries 1 and
    /// 3: [0,1,2,3] becomes [0,2,3] and then [0,2]. The former seat 2 is now at index 1 and its
    /// four pieces are renumbered with id 2.
    /// </summary>
    private void ArrangeBoard()
    {
        if (playerCount == PlayerCount.TWOPLAYERS)
        {
            allPlayers[1].pointersHolder.SetActive(false);
            allPlayers[3].pointersHolder.SetActive(false);
            playerChar[1].SetActive(false);
            playerChar[3].SetActive(false);
            allPlayers.RemoveAt(1);
            allPlayers.RemoveAt(2);
            for (int i = 0; i < 4; i++)
            {
                allPlayers[1].pointers[i].id = 2;
            }
        }
    }



    /// <summary>
    /// Two-player 180-degree turn used by RotateBoard for room player 2. The board and every tile
    /// are turned by 180, the glow children likewise, then the timer bars, dice and dice panels of
    /// seats 0 and 2 are exchanged.
    /// </summary>
    public void OnChangeBoard()
    {
        gameBoard.GetComponent<RectTransform>().Rotate(0, 0, 180);
        allPlayers[0].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 180);
        allPlayers[1].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 180);
        this.tilesRotate = GameObject.FindGameObjectsWithTag("Tile");
        foreach (GameObject tilesR in tilesRotate)
        {
            tilesR.transform.GetComponent<RectTransform>().Rotate(0, 0, 180);
        }

        // All colours are read before any bar is recoloured; reading after the first assignment
        // would pick up the already changed colour of playerChar[2]'s bar.
        Image playerFillBar1 = playerChar[2].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

        Color playerColor1 = playerChar[0].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;
        Image playerFillBar2 = playerChar[0].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

        Color playerColor2 = playerChar[2].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;

        // The first player now drives the bar that sits at playerChar[2] but keeps the colour that
        // belonged to seat 0, and the opponent does the reverse.
        allPlayers[0].fillBar = playerFillBar1;
        allPlayers[0].fillBar.color = playerColor1;

        allPlayers[1].fillBar = playerFillBar2;
        allPlayers[1].fillBar.color = playerColor2;

        // Dice and panels swap seats 0 and 2 so that the index used for PLAYER2 in two-player
        // matches, 2, refers to the die now drawn at the opponent's position.
        GameObject swap = Dice[0];
        GameObject swap2 = Dice[2];
        Dice[0] = swap2;
        Dice[2] = swap;

        GameObject swap1 = PlayerDices[0];
        GameObject swap3 = PlayerDices[2];
        PlayerDices[0] = swap3;
        PlayerDices[2] = swap1;

        // Only the first seat's dice panel and timer bar start visible, matching the turn that
        // Start sets to PLAYER1.
        PlayerDices[0].SetActive(true);
        PlayerDices[2].SetActive(false);
        allPlayers[0].fillBar.gameObject.GetComponent<Image>().enabled = true;
        allPlayers[1].fillBar.gameObject.GetComponent<Image>().enabled = false;

        fillBar[0].color = ColorId[2];
        fillBar[2].color = ColorId[0];

    }

    /// <summary>
    /// Turns the PvP board so the local player, identified by roomPlayerId (1 to 4), sits in the
    /// first seat. The board turns by 0, 90, 180 or 270 degrees, tiles and glow children by the
    /// negative of that angle modulo 360 (board 90, tiles -90; board 270, tiles 90). Any other id
    /// leaves the board unchanged.
    /// </summary>
    public void RotateBoard()
    {
        switch (roomPlayerId)
        {
            // Room player 1 already sits in the first seat, so only the initial bar and dice
            // visibility is set.
            case 1:
                if (playerCount == PlayerCount.TWOPLAYERS)
                {
                    allPlayers[0].fillBar.gameObject.GetComponent<Image>().enabled = true;
                    allPlayers[1].fillBar.gameObject.GetComponent<Image>().enabled = false;
                }
                else
                {
                    allPlayers[0].fillBar.gameObject.GetComponent<Image>().enabled = true;
                    allPlayers[1].fillBar.gameObject.GetComponent<Image>().enabled = false;
                    allPlayers[2].fillBar.gameObject.GetComponent<Image>().enabled = false;
                    allPlayers[3].fillBar.gameObject.GetComponent<Image>().enabled = false;
                }
                PlayerDices[0].SetActive(true);
                break;

            case 2:
                // Two-player rooms have only seats 0 and 2, so the second player needs the half
                // turn of OnChangeBoard rather than a quarter turn.
                if (playerCount == PlayerCount.TWOPLAYERS)
                {
                    OnChangeBoard();

                }
                else
                {
                    gameBoard.GetComponent<RectTransform>().Rotate(0, 0, 90);
                    allPlayers[0].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 270);
                    allPlayers[1].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 270);
                    allPlayers[2].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 270);
                    allPlayers[3].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 270);

                    this.tilesRotate = GameObject.FindGameObjectsWithTag("Tile");
                    foreach (GameObject tilesR in tilesRotate)
                    {
                        tilesR.transform.GetComponent<RectTransform>().Rotate(0, 0, -90);
                    }
                    // Every player k takes the bar image of playerChar[(k + 3) % 4] but keeps the
                    // colour of playerChar[k]. All colours are read before any assignment, which
                    // keeps them from being overwritten mid-swap.
                    Image playerFillBar1 = playerChar[3].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

                    Color playerColor1 = playerChar[0].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;
                    Image playerFillBar2 = playerChar[0].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

                    Color playerColor2 = playerChar[1].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;
                    Image playerFillBar3 = playerChar[1].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

                    Color playerColor3 = playerChar[2].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;
                    Image playerFillBar4 = playerChar[2].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

                    Color playerColor4 = playerChar[3].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;

                    allPlayers[0].fillBar = playerFillBar1;
                    allPlayers[0].fillBar.color = playerColor1;

                    allPlayers[1].fillBar = playerFillBar2;
                    allPlayers[1].fillBar.color = playerColor2;

                    allPlayers[2].fillBar = playerFillBar3;
                    allPlayers[2].fillBar.color = playerColor3;

                    allPlayers[3].fillBar = playerFillBar4;
                    allPlayers[3].fillBar.color = playerColor4;

                    // Dice and panels shift one place: new[i] = old[(i + 3) % 4], so new index 0
                    // holds old index 3. The ColorId assignment below follows the matching pattern
                    // fillBar[i] = ColorId[(i + 1) % 4].
                    GameObject swap = Dice[0];
                    GameObject swap1 = Dice[1];
                    GameObject swap2 = Dice[2];
                    GameObject swap3 = Dice[3];
                    Dice[0] = swap3;
                    Dice[1] = swap;
                    Dice[2] = swap1;
                    Dice[3] = swap2;

                    GameObject swap4 = PlayerDices[0];
                    GameObject swap5 = PlayerDices[1];
                    GameObject swap6 = PlayerDices[2];
                    GameObject swap7 = PlayerDices[3];
                    PlayerDices[0] = swap7;
                    PlayerDices[1] = swap4;
                    PlayerDices[2] = swap5;
                    PlayerDices[3] = swap6;

                    PlayerDices[0].SetActive(true);
                    PlayerDices[1].SetActive(false);
                    PlayerDices[2].SetActive(false);
                    PlayerDices[3].SetActive(false);

                    fillBar[0].color = ColorId[1];
                    fillBar[1].color = ColorId[2];
                    fillBar[2].color = ColorId[3];
                    fillBar[3].color = ColorId[0];

                    allPlayers[0].fillBar.gameObject.GetComponent<Image>().enabled = true;
                    allPlayers[1].fillBar.gameObject.GetComponent<Image>().enabled = false;
                    allPlayers[2].fillBar.gameObject.GetComponent<Image>().enabled = false;
                    allPlayers[3].fillBar.gameObject.GetComponent<Image>().enabled = false;
                }
                break;

            // Half turn for room player 3. Bars map allPlayers[k] to playerChar[(k + 2) % 4], and
            // dice, panels and fillBar colours all shift by two: new[i] = old[(i + 2) % 4].
            case 3:

                gameBoard.GetComponent<RectTransform>().Rotate(0, 0, 180);
                allPlayers[0].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 180);
                allPlayers[1].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 180);
                allPlayers[2].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 180);
                allPlayers[3].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 180);

                this.tilesRotate = GameObject.FindGameObjectsWithTag("Tile");
                foreach (GameObject tilesR in tilesRotate)
                {
                    tilesR.transform.GetComponent<RectTransform>().Rotate(0, 0, 180);
                }
                Image FillBar1 = playerChar[2].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

                Color Color1 = playerChar[0].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;
                Image FillBar2 = playerChar[3].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

                Color Color2 = playerChar[1].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;
                Image FillBar3 = playerChar[0].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

                Color Color3 = playerChar[2].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;
                Image FillBar4 = playerChar[1].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

                Color Color4 = playerChar[3].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;

                allPlayers[0].fillBar = FillBar1;
                allPlayers[0].fillBar.color = Color1;

                allPlayers[1].fillBar = FillBar2;
                allPlayers[1].fillBar.color = Color2;

                allPlayers[2].fillBar = FillBar3;
                allPlayers[2].fillBar.color = Color3;

                allPlayers[3].fillBar = FillBar4;
                allPlayers[3].fillBar.color = Color4;

                GameObject swapR = Dice[0];
                GameObject swapR1 = Dice[1];
                GameObject swapR2 = Dice[2];
                GameObject swapR3 = Dice[3];
                Dice[0] = swapR2;
                Dice[1] = swapR3;
                Dice[2] = swapR;
                Dice[3] = swapR1;

                GameObject swapR4 = PlayerDices[0];
                GameObject swapR5 = PlayerDices[1];
                GameObject swapR6 = PlayerDices[2];
                GameObject swapR7 = PlayerDices[3];
                PlayerDices[0] = swapR6;
                PlayerDices[1] = swapR7;
                PlayerDices[2] = swapR4;
                PlayerDices[3] = swapR5;

                PlayerDices[0].SetActive(true);
                PlayerDices[1].SetActive(false);
                PlayerDices[2].SetActive(false);
                PlayerDices[3].SetActive(false);

                fillBar[0].color = ColorId[2];
                fillBar[1].color = ColorId[3];
                fillBar[2].color = ColorId[0];
                fillBar[3].color = ColorId[1];

                allPlayers[0].fillBar.gameObject.GetComponent<Image>().enabled = true;
                allPlayers[1].fillBar.gameObject.GetComponent<Image>().enabled = false;
                allPlayers[2].fillBar.gameObject.GetComponent<Image>().enabled = false;
                allPlayers[3].fillBar.gameObject.GetComponent<Image>().enabled = false;

                break;

            // Three-quarter turn for room player 4. The board turns 270 while tiles and glow
            // children turn 90. Bars map allPlayers[k] to playerChar[(k + 1) % 4], and dice and
            // panels take new[i] = old[(i + 1) % 4], for example new[3] = old[0].
            case 4:
                gameBoard.GetComponent<RectTransform>().Rotate(0, 0, 270);
                allPlayers[0].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 90);
                allPlayers[1].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 90);
                allPlayers[2].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 90);
                allPlayers[3].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 90);

                this.tilesRotate = GameObject.FindGameObjectsWithTag("Tile");
                foreach (GameObject tilesR in tilesRotate)
                {
                    tilesR.transform.GetComponent<RectTransform>().Rotate(0, 0, 90);
                }
                Image playerFillBarL1 = playerChar[1].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

                Color playerColorL1 = playerChar[0].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;
                Image playerFillBarL2 = playerChar[2].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

                Color playerColorL2 = playerChar[1].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;
                Image playerFillBarL3 = playerChar[3].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

                Color playerColorL3 = playerChar[2].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;
                Image playerFillBarL4 = playerChar[0].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>();

                Color playerColorL4 = playerChar[3].transform.GetChild(0).GetChild(2).transform.GetComponent<Image>().color;

                allPlayers[0].fillBar = playerFillBarL1;
                allPlayers[0].fillBar.color = playerColorL1;

                allPlayers[1].fillBar = playerFillBarL2;
                allPlayers[1].fillBar.color = playerColorL2;

                allPlayers[2].fillBar = playerFillBarL3;
                allPlayers[2].fillBar.color = playerColorL3;

                allPlayers[3].fillBar = playerFillBarL4;
                allPlayers[3].fillBar.color = playerColorL4;

                GameObject swapL = Dice[0];
                GameObject swapL1 = Dice[1];
                GameObject swapL2 = Dice[2];
                GameObject swapL3 = Dice[3];
                Dice[0] = swapL1;
                Dice[1] = swapL2;
                Dice[2] = swapL3;
                Dice[3] = swapL;

                GameObject swapL4 = PlayerDices[0];
                GameObject swapL5 = PlayerDices[1];
                GameObject swapL6 = PlayerDices[2];
                GameObject swapL7 = PlayerDices[3];
                PlayerDices[0] = swapL5;
                PlayerDices[1] = swapL6;
                PlayerDices[2] = swapL7;
                PlayerDices[3] = swapL4;

                PlayerDices[0].SetActive(true);
                PlayerDices[1].SetActive(false);
                PlayerDices[2].SetActive(false);
                PlayerDices[3].SetActive(false);

                fillBar[0].color = ColorId[3];
                fillBar[1].color = ColorId[0];
                fillBar[2].color = ColorId[1];
                fillBar[3].color = ColorId[2];

                allPlayers[0].fillBar.gameObject.GetComponent<Image>().enabled = true;
                allPlayers[1].fillBar.gameObject.GetComponent<Image>().enabled = false;
                allPlayers[2].fillBar.gameObject.GetComponent<Image>().enabled = false;
                allPlayers[3].fillBar.gameObject.GetComponent<Image>().enabled = false;

                break;

        }
    }

    /// <summary>
    /// Offline and bot seat setup keyed by the chosen colour DB.Instance.playerColor, 0 to 3. Each
    /// case rotates allPlayers so the chosen colour comes first and the board turns by 90 degrees
    /// per colour step. Pieces are then renumbered with ids 1 to 4 in the new order, and playerId
    /// is set (0 to 3, or 0 and 2 in two-player). Finally the destination arrows are aligned.
    /// </summary>
    public void OnChangeBoard1()
    {
        switch (DB.Instance.playerColor)
        {
            case 0:
                if (playerCount == PlayerCount.TWOPLAYERS)
                {
                    // In bot matches the first seat's timer bar starts visible and the opponent's
                    // hidden, since FixedUpdate runs the timer for bot games.
                    if (DB.Instance.isBot && playerCount == PlayerCount.TWOPLAYERS)
                    {
                        allPlayers[0].fillBar.gameObject.GetComponent<Image>().enabled = true;
                        allPlayers[1].fillBar.gameObject.GetComponent<Image>().enabled = false;

                    }
                    // Same trimming as ArrangeBoard: the list goes from [0,1,2,3] to [0,2], and
                    // the remaining opponent's pieces get id 2.
                    allPlayers[1].pointersHolder.SetActive(false);
                    allPlayers[3].pointersHolder.SetActive(false);
                    playerChar[1].SetActive(false);
                    playerChar[3].SetActive(false);
                    allPlayers.RemoveAt(1);
                    allPlayers.RemoveAt(2);
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[1].pointers[i].id = 2;
                    }

                    // The first player's colour is taken from its glow image, and its glow
                    // animation starts because the first turn is PLAYER1.
                    allPlayers[0].playerColor = allPlayers[0].GlowAnim.transform.GetComponent<Image>().color;
                    allPlayers[0].GlowAnim.transform.GetComponent<Animator>().enabled = true;
                    gameBoard.GetComponent<RectTransform>().Rotate(0, 0, 0);
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[0].pointers[i].gameObject.transform.parent.GetComponent<RectTransform>().Rotate(0, 0, 0);
                        allPlayers[1].pointers[i].gameObject.transform.parent.GetComponent<RectTransform>().Rotate(0, 0, 0);
                    }

                    // In two-player matches only timer bars 0 and 2 are used, so bars 1 and 3 keep
                    // their colours.
                    fillBar[0].color = ColorId[0];
                    fillBar[2].color = ColorId[2];

                }
                else
                {
                    allPlayers[0].playerColor = allPlayers[0].GlowAnim.transform.GetComponent<Image>().color;
                    allPlayers[0].GlowAnim.transform.GetComponent<Animator>().enabled = true;
                    gameBoard.GetComponent<RectTransform>().Rotate(0, 0, 0);
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[0].pointers[i].gameObject.GetComponent<RectTransform>().Rotate(0, 0, 0);
                        allPlayers[1].pointers[i].gameObject.GetComponent<RectTransform>().Rotate(0, 0, 0);
                        allPlayers[2].pointers[i].gameObject.GetComponent<RectTransform>().Rotate(0, 0, 0);
                        allPlayers[3].pointers[i].gameObject.GetComponent<RectTransform>().Rotate(0, 0, 0);
                    }

                    fillBar[0].color = ColorId[0];
                    fillBar[1].color = ColorId[1];
                    fillBar[2].color = ColorId[2];
                    fillBar[3].color = ColorId[3];
                }


                break;

            case 1:
                if (playerCount == PlayerCount.TWOPLAYERS)
                {
                    // Colour 1 in two-player keeps the original entries 1 and 3: RemoveAt(0) gives
                    // [1,2,3], and RemoveAt(1) then gives [1,3]. The seat characters 1 and 3 are
                    // still the ones hidden, because on screen the opponent always sits at seat 2.
                    allPlayers[0].pointersHolder.SetActive(false);
                    allPlayers[2].pointersHolder.SetActive(false);
                    playerChar[1].SetActive(false);
                    playerChar[3].SetActive(false);
                    allPlayers.RemoveAt(0);
                    allPlayers.RemoveAt(1);
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[0].pointers[i].id = 1;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[1].pointers[i].id = 2;
                    }

                    allPlayers[0].playerId = 0;
                    allPlayers[1].playerId = 2;

                    allPlayers[0].playerColor = allPlayers[0].GlowAnim.transform.GetComponent<Image>().color;
                    allPlayers[0].GlowAnim.transform.GetComponent<Animator>().enabled = true;

                    // Quarter turn for colour 1, with tiles and glow children turned back by 90.
                    gameBoard.GetComponent<RectTransform>().Rotate(0, 0, 90);
                    allPlayers[0].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 270);
                    allPlayers[1].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 270);

                    this.tilesRotate = GameObject.FindGameObjectsWithTag("Tile");
                    foreach (GameObject tilesR in tilesRotate)
                    {
                        tilesR.transform.GetComponent<RectTransform>().Rotate(0, 0, -90);
                    }
                    fillBar[0].color = ColorId[1];
                    fillBar[2].color = ColorId[3];
                }
                else
                {
                    // The list is copied first because writing into allPlayers while reading it
                    // would lose entries. The result is new[i] = old[(i + 1) % 4], so colour 1
                    // moves to index 0.
                    List<MyPlayer> mycolor = new List<MyPlayer>();

                    mycolor.Add(allPlayers[0]);
                    mycolor.Add(allPlayers[1]);
                    mycolor.Add(allPlayers[2]);
                    mycolor.Add(allPlayers[3]);

                    allPlayers[0] = mycolor[1];
                    allPlayers[1] = mycolor[2];
                    allPlayers[2] = mycolor[3];
                    allPlayers[3] = mycolor[0];

                    // Pieces are renumbered after the reorder so that ids 1 to 4 follow the new
                    // turn order rather than the original colours.
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[0].pointers[i].id = 1;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[1].pointers[i].id = 2;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[2].pointers[i].id = 3;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[3].pointers[i].id = 4;
                    }

                    allPlayers[0].playerId = 0;
                    allPlayers[1].playerId = 1;
                    allPlayers[2].playerId = 2;
                    allPlayers[3].playerId = 3;


                    allPlayers[0].playerColor = allPlayers[0].GlowAnim.transform.GetComponent<Image>().color;
                    allPlayers[0].GlowAnim.transform.GetComponent<Animator>().enabled = true;

                    gameBoard.GetComponent<RectTransform>().Rotate(0, 0, 90);
                    allPlayers[0].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 270);
                    allPlayers[1].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 270);
                    allPlayers[2].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 270);
                    allPlayers[3].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 270);

                    this.tilesRotate = GameObject.FindGameObjectsWithTag("Tile");
                    foreach (GameObject tilesR in tilesRotate)
                    {
                        tilesR.transform.GetComponent<RectTransform>().Rotate(0, 0, -90);
                    }
                    fillBar[0].color = ColorId[1];
                    fillBar[1].color = ColorId[2];
                    fillBar[2].color = ColorId[3];
                    fillBar[3].color = ColorId[0];
                }

                break;

            case 2:
                if (playerCount == PlayerCount.TWOPLAYERS)
                {
                    // Colour 2 in two-player: trimming leaves [0,2] and the swap makes it [2,0],
                    // so the chosen colour plays first.
                    allPlayers[1].pointersHolder.SetActive(false);
                    allPlayers[3].pointersHolder.SetActive(false);
                    playerChar[1].SetActive(false);
                    playerChar[3].SetActive(false);
                    allPlayers.RemoveAt(1);
                    allPlayers.RemoveAt(2);
                    List<MyPlayer> mycolor = new List<MyPlayer>();
                    mycolor.Add(allPlayers[0]);
                    mycolor.Add(allPlayers[1]);
                    allPlayers[0] = mycolor[1];
                    allPlayers[1] = mycolor[0];
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[0].pointers[i].id = 1;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[1].pointers[i].id = 2;
                    }

                    allPlayers[0].playerId = 0;
                    allPlayers[1].playerId = 2;

                    allPlayers[0].playerColor = allPlayers[0].GlowAnim.transform.GetComponent<Image>().color;
                    allPlayers[0].GlowAnim.transform.GetComponent<Animator>().enabled = true;

                    gameBoard.GetComponent<RectTransform>().Rotate(0, 0, 180);
                    allPlayers[0].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 180);
                    allPlayers[1].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 180);

                    this.tilesRotate = GameObject.FindGameObjectsWithTag("Tile");
                    foreach (GameObject tilesR in tilesRotate)
                    {
                        tilesR.transform.GetComponent<RectTransform>().Rotate(0, 0, 180);
                    }
                    fillBar[0].color = ColorId[2];
                    fillBar[2].color = ColorId[0];
                }
                else
                {
                    // Rotation by two: new[i] = old[(i + 2) % 4], for example the new index 1
                    // holds the old index 3.
                    List<MyPlayer> mycolor = new List<MyPlayer>();

                    mycolor.Add(allPlayers[0]);
                    mycolor.Add(allPlayers[1]);
                    mycolor.Add(allPlayers[2]);
                    mycolor.Add(allPlayers[3]);

                    allPlayers[0] = mycolor[2];
                    allPlayers[1] = mycolor[3];
                    allPlayers[2] = mycolor[0];
                    allPlayers[3] = mycolor[1];

                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[0].pointers[i].id = 1;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[1].pointers[i].id = 2;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[2].pointers[i].id = 3;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[3].pointers[i].id = 4;
                    }

                    allPlayers[0].playerId = 0;
                    allPlayers[1].playerId = 1;
                    allPlayers[2].playerId = 2;
                    allPlayers[3].playerId = 3;

                    allPlayers[0].playerColor = allPlayers[0].GlowAnim.transform.GetComponent<Image>().color;
                    allPlayers[0].GlowAnim.transform.GetComponent<Animator>().enabled = true;

                    gameBoard.GetComponent<RectTransform>().Rotate(0, 0, 180);
                    allPlayers[0].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 180);
                    allPlayers[1].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 180);
                    allPlayers[2].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 180);
                    allPlayers[3].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 180);

                    this.tilesRotate = GameObject.FindGameObjectsWithTag("Tile");
                    foreach (GameObject tilesR in tilesRotate)
                    {
                        tilesR.transform.GetComponent<RectTransform>().Rotate(0, 0, 180);
                    }
                    fillBar[0].color = ColorId[2];
                    fillBar[1].color = ColorId[3];
                    fillBar[2].color = ColorId[0];
                    fillBar[3].color = ColorId[1];
                }

                break;

            case 3:
                if (playerCount == PlayerCount.TWOPLAYERS)
                {
                    // Colour 3 in two-player: trimming leaves [1,3] and the swap turns it into
                    // [3,1].
                    allPlayers[0].pointersHolder.SetActive(false);
                    allPlayers[2].pointersHolder.SetActive(false);
                    playerChar[1].SetActive(false);
                    playerChar[3].SetActive(false);
                    allPlayers.RemoveAt(0);
                    allPlayers.RemoveAt(1);
                    List<MyPlayer> mycolor = new List<MyPlayer>();
                    mycolor.Add(allPlayers[0]);
                    mycolor.Add(allPlayers[1]);
                    allPlayers[0] = mycolor[1];
                    allPlayers[1] = mycolor[0];
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[0].pointers[i].id = 1;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[1].pointers[i].id = 2;
                    }

                    allPlayers[0].playerId = 0;
                    allPlayers[1].playerId = 2;

                    allPlayers[0].playerColor = allPlayers[0].GlowAnim.transform.GetComponent<Image>().color;
                    allPlayers[0].GlowAnim.transform.GetComponent<Animator>().enabled = true;

                    gameBoard.GetComponent<RectTransform>().Rotate(0, 0, 270);
                    allPlayers[0].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 90);
                    allPlayers[1].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 90);

                    this.tilesRotate = GameObject.FindGameObjectsWithTag("Tile");
                    foreach (GameObject tilesR in tilesRotate)
                    {
                        tilesR.transform.GetComponent<RectTransform>().Rotate(0, 0, 90);
                    }
                    fillBar[0].color = ColorId[3];
                    fillBar[2].color = ColorId[1];
                }
                else
                {
                    // Rotation by three: new[i] = old[(i + 3) % 4], so colour 3 comes first and
                    // colour 0 second.
                    List<MyPlayer> mycolor = new List<MyPlayer>();

                    mycolor.Add(allPlayers[0]);
                    mycolor.Add(allPlayers[1]);
                    mycolor.Add(allPlayers[2]);
                    mycolor.Add(allPlayers[3]);

                    allPlayers[0] = mycolor[3];
                    allPlayers[1] = mycolor[0];
                    allPlayers[2] = mycolor[1];
                    allPlayers[3] = mycolor[2];

                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[0].pointers[i].id = 1;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[1].pointers[i].id = 2;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[2].pointers[i].id = 3;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        allPlayers[3].pointers[i].id = 4;
                    }

                    allPlayers[0].playerId = 0;
                    allPlayers[1].playerId = 1;
                    allPlayers[2].playerId = 2;
                    allPlayers[3].playerId = 3;

                    allPlayers[0].playerColor = allPlayers[0].GlowAnim.transform.GetComponent<Image>().color;
                    allPlayers[0].GlowAnim.transform.GetComponent<Animator>().enabled = true;

                    gameBoard.GetComponent<RectTransform>().Rotate(0, 0, 270);
                    allPlayers[0].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 90);
                    allPlayers[1].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 90);
                    allPlayers[2].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 90);
                    allPlayers[3].GlowAnim.transform.GetChild(1).GetComponent<RectTransform>().Rotate(0, 0, 90);

                    this.tilesRotate = GameObject.FindGameObjectsWithTag("Tile");
                    foreach (GameObject tilesR in tilesRotate)
                    {
                        tilesR.transform.GetComponent<RectTransform>().Rotate(0, 0, 90);
                    }
                    fillBar[0].color = ColorId[3];
                    fillBar[1].color = ColorId[0];
                    fillBar[2].color = ColorId[1];
                    fillBar[3].color = ColorId[2];
                }

                break;
        }
        // Runs after every case because it derives the arrow angles from the board rotation just
        // applied.
        arrowDestinPos();
    }

    /// <summary>
    /// Entry point for the roll button and for the computer's scheduled roll. The sound plays
    /// before the PvP turn check, so a rejected press still sounds. A roll is accepted only in
    /// DICEROLL; it starts the dice animation, switches to POINTERMOVE and half a second later
    /// InvokingPerformAction shows the face and highlights the movable pieces.
    /// </summary>
    public void OnDiceRoll()
    {
        SoundManager.PlaySFX("dice throw");
        if (gameType == GameType.PVP)
        {
            if (Lobby.Instance.myGameClient.IsMyTurn == false)
            {
                return;
            }
        }

        if (gameState == GameState.DICEROLL)
        {
            currentDiceCount = UnityEngine.Random.Range(1, 7);
            diceAnimations();
            gameState = GameState.POINTERMOVE;
            // Marks the roll as manual; if the turn timer expires before the delayed action,
            // FixedUpdate then performs an automatic move instead of rolling again.
            isDiceRoll = true;
            if (gameType == GameType.PVP)
            {
                // In PvP the roll is passed to Board.Instance.SaveData with the marker 1 before
                // the delayed action runs.
                Board.Instance.SaveData(1, currentDiceCount);
            }
            Invoke("InvokingPerformAction", 0.5f);
            arrowPlayer.SetActive(false);
            diceText.text = currentDiceCount.ToString();
        }
    }

    /************Automatic dice roll*************/
    public void AutomaticDiceRoll()
    {
        // Timeout roll started by FixedUpdate. isDiceRoll is cleared rather than set, so a pending
        // InvokingPerformAction from an earlier manual roll does not also move. Bot matches skip
        // Board.Instance.SaveData; PvP sends the roll before the move is scheduled 0.1 seconds
        // later.
        isDiceRoll = false;
        currentDiceCount = UnityEngine.Random.Range(1, 7);
        diceAnimations();
        gameState = GameState.POINTERMOVE;
        if (DB.Instance.isBot)
        {
            Invoke("AutomaticPerformAction", 0.1f);
        }
        else
        {
            Board.Instance.SaveData(1, currentDiceCount);
            Invoke("AutomaticPerformAction", 0.1f);
        }

        arrowPlayer.SetActive(false);
        diceText.text = currentDiceCount.ToString();

    }

    /***************Automatic move for pointers****************/
    public void AutomaticPerformAction()
    {
        // isAutomaticMove is set before CheckPointer so that CheckPointer moves the first eligible
        // piece itself. In bot matches the seat comes from playerTurn (PLAYER2 gives index 1); in
        // PvP it comes from PlayerIdToMakeThisTurn, which is 1-based like the turn enum.
        isDiceRoll = false;
        int j = (int)playerTurn;
        diceoffAnimations();

        isAutomaticMove = true;
        if (DB.Instance.isBot)
        {

            CheckPointer(j - 1);
            allPlayers[j - 1].PerformAction();
        }
        else
        {
            CheckPointer(Lobby.Instance.myGameClient.PlayerIdToMakeThisTurn - 1);
            allPlayers[Lobby.Instance.myGameClient.PlayerIdToMakeThisTurn - 1].PerformAction();
        }
    }


    /// <summary>
    /// Offline counterpart of AutomaticDiceRoll: no Board.Instance.SaveData call, and
    /// AutomaticLocalAction handles the move and the strike counting.
    /// </summary>
    public void AutomaticLocalDiceRoll()
    {
        isDiceRoll = false;
        currentDiceCount = UnityEngine.Random.Range(1, 7);
        diceAnimations();
        gameState = GameState.POINTERMOVE;
        Invoke("AutomaticLocalAction", 0.1f);
        arrowPlayer.SetActive(false);
        diceText.text = currentDiceCount.ToString();

    }

    public void AutomaticLocalAction()
    {
        isDiceRoll = false;
        int j = (int)playerTurn;
        diceoffAnimations();
        // The first CheckPointer only highlights, because isAutomaticMove is still false; after
        // the flag is set, the second CheckPointer moves the first eligible piece.
        CheckPointer(j - 1);
        allPlayers[j - 1].PerformAction();

        isAutomaticMove = true;
        CheckPointer(j - 1);

        // Each automatic action costs the seat a strike. The first seat uses indicator and every
        // other seat shares indicator1; the new count minus one picks the dot to colour red, so
        // the fifth strike colours child 4 and shows the game over panel with "Lost".
        if (j == 1)
        {
            indicator++;
            dots[j - 1].gameObject.transform.GetChild(indicator - 1).GetComponent<Image>().color = new Color32(255, 0, 0, 255);

            if (indicator == 5)
            {
                gameOverPanel.SetActive(true);
                result.text = "Lost";
                playerResult[0].text = "Lost";
            }
        }
        else
        {
            indicator1++;
            // In two-player matches the opponent's dots are at seat 2, so PLAYER2 (j = 2) uses
            // dots[2]; four-player matches use dots[j - 1].
            dots[playerCount == PlayerCount.TWOPLAYERS ? j : j - 1].gameObject.transform.GetChild(indicator1 - 1).GetComponent<Image>().color = new Color32(255, 0, 0, 255);

            if (indicator1 == 5)
            {
                gameOverPanel.SetActive(true);
                result.text = "Lost";
                playerResult[j - 1].text = "Lost";
            }
        }
    }

    /// <summary>
    /// Delayed follow-up of OnDiceRoll. In PvP it moves only if isDiceRoll is still true, so when
    /// the timer already rolled or moved automatically (which clears that flag) this call changes
    /// nothing. Other game types show the face and highlight the current seat's pieces by
    /// playerTurn.
    /// </summary>
    private void InvokingPerformAction()
    {
        if (gameType == GameType.PVP)
        {
            if (isDiceRoll == true)
            {
                diceoffAnimations();
                CheckPointer(Lobby.Instance.myGameClient.PlayerIdToMakeThisTurn - 1);
                allPlayers[Lobby.Instance.myGameClient.PlayerIdToMakeThisTurn - 1].PerformAction();
            }
        }
        else
        {
            diceoffAnimations();
            switch (playerTurn)
            {
                case Turn.PLAYER1:
                    CheckPointer(0);
                    allPlayers[0].PerformAction();
                    break;

                case Turn.PLAYER2:
                    CheckPointer(1);
                    allPlayers[1].PerformAction();
                    break;

                case Turn.PLAYER3:
                    CheckPointer(2);
                    allPlayers[2].PerformAction();
                    break;



                case Turn.PLAYER4:
                    CheckPointer(3);
                    allPlayers[3].PerformAction();
                    break;
            }
        }

    }

    /// <summary>
    /// Ends the current turn and picks the next seat. Two-player matches check whether the seat
    /// that just moved finished and alternate between PLAYER1 and PLAYER2. Four-player matches
    /// update playerWin through GameOverFinal, mark the next seat in playerCheck when all its
    /// pieces are home, and call ChangeTurn again to skip it. For example, when PLAYER1 ends and
    /// seat 1 is finished, playerTurn becomes PLAYER2 and the recursive call moves on to PLAYER3.
    /// </summary>
    public void ChangeTurn()
    {
        isDiceRoll = false;
        // In PvP the dice face is shown by diceoffAnimations2 from the received roll, so it is not
        // reset here.
        if (gameType != GameType.PVP)
        {
            diceoffAnimations();
        }
        switch (Instance.playerTurn)
        {
            case Turn.NONE:
                Instance.playerTurn = Turn.PLAYER1;
                break;

            case Turn.PLAYER1:
                if (playerCount == PlayerCount.TWOPLAYERS)
                {
                    Gameover(0);
                    ChangeGlow(0, 1);
                    // The timer only runs in PvP and bot matches, so only those reset it and swap
                    // the visible bar.
                    if (gameType == GameType.PVP || DB.Instance.isBot)
                    {
                        OnChangeTimer(0, 1);
                    }
                    Instance.playerTurn = Turn.PLAYER2;
                }
                else
                {
                    GameOverFinal();
                    Gameover4Player(1);
                    if (playerCheck[1] == 1)
                    {
                        ChangeGlow(0, 1);
                        instance.playerTurn = Turn.PLAYER2;
                        ChangeTurn();
                    }
                    else
                    {
                        ChangeGlow(0, 1);
                        if (gameType == GameType.PVP)
                        {
                            OnChangeTimer(0, 1);
                        }
                        Instance.playerTurn = Turn.PLAYER2;
                    }
                }
                // After handing the turn to a computer seat, its roll is scheduled one second
                // later. No roll is scheduled when the turn returns to PLAYER1.
                if (ISComputer)
                {
                    Invoke("OnDiceRoll", 1f);
                }
                break;


            case Turn.PLAYER2:
                if (playerCount == PlayerCount.TWOPLAYERS)
                {
                    Gameover(1);
                    ChangeGlow(1, 0);
                    if (gameType == GameType.PVP || DB.Instance.isBot)
                    {
                        OnChangeTimer(1, 0);
                    }
                    Instance.playerTurn = Turn.PLAYER1;
                }
                else
                {
                    GameOverFinal();
                    Gameover4Player(2);
                    // playerCheck[2] is set by Gameover4Player(2) just above, so a finished seat
                    // is skipped in the same call.
                    if (playerCheck[2] == 1)
                    {
                        ChangeGlow(1, 2);
                        instance.playerTurn = Turn.PLAYER3;
                        ChangeTurn();
                    }
                    else
                    {
                        ChangeGlow(1, 2);
                        if (gameType == GameType.PVP)
                        {
                            OnChangeTimer(1, 2);
                        }
                        Instance.playerTurn = Turn.PLAYER3;
                    }
                    if (ISComputer)
                    {
                        Invoke("OnDiceRoll", 1f);
                    }
                }

                break;
            case Turn.PLAYER3:
                if (playerCount == PlayerCount.TWOPLAYERS)
                {
                    Gameover(2);
                    ChangeGlow(1, 0);
                    Instance.playerTurn = Turn.PLAYER1;
                }
                else
                {
                    GameOverFinal();
                    Gameover4Player(3);
                    if (playerCheck[3] == 1)
                    {
                        ChangeGlow(2, 3);
                        Instance.playerTurn = Turn.PLAYER4;
                        ChangeTurn();
                    }
                    else
                    {
                        ChangeGlow(2, 3);
                        if (gameType == GameType.PVP)
                        {
                            OnChangeTimer(2, 3);
                        }
                        Instance.playerTurn = Turn.PLAYER4;
                    }
                    if (ISComputer)
                    {
                        Invoke("OnDiceRoll", 1f);
                    }
                }

                break;

            case Turn.PLAYER4:
                // PLAYER4's turn wraps to PLAYER1 and schedules no computer roll, because the
                // first seat rolls by hand.
                GameOverFinal();
                Gameover4Player(0);
                if (playerCheck[0] == 1)
                {
                    ChangeGlow(3, 0);
                    Instance.playerTurn = Turn.PLAYER1;
                    ChangeTurn();
                }
                else
                {
                    ChangeGlow(3, 0);
                    if (gameType == GameType.PVP)
                    {
                        OnChangeTimer(3, 0);
                    }
                    Instance.playerTurn = Turn.PLAYER1;
                }
                break;


        }
    }
    /// <summary>
    /// Arguments are allPlayers indices: the first loses the glow and the second gains it.
    /// </summary>
    public void ChangeGlow(int p1Id, int p2Id)
    {
        allPlayers[p1Id].OnHandoveringTurn();
        allPlayers[p2Id].OnMyTurn();
    }

    /// <summary>
    /// Button ids: 0 local multiplayer, 1 against the computer, 2 a PvP match through
    /// Lobby.Instance.NewGameMsg(false), 3 a PvP match with friends. Only ids 0 and 1 remove the
    /// selection panel here; id 3 destroys it inside ActivatePlayWithFriends.
    /// </summary>
    public void OnGameSelectionBtn(int id)
    {
        switch (id)
        {
            case 0:
                gameType = GameType.LOCALMULTIPLAYER;
                break;

            case 1:
                gameType = GameType.VSCOMPUTER;
                break;

            case 2:
                gameType = GameController.GameType.PVP;
                Lobby.Instance.NewGameMsg(false);
                break;

            case 3:
                gameType = GameController.GameType.PVP;
                ActivatePlayWithFriends();
                break;
        }

        if (id < 2)
        {
            RemoveGSP();
        }

    }
    private void ActivatePlayWithFriends()
    {
        Destroy(gsp);
        playWithFirendsPanel.SetActive(true);
    }

    /// <summary>
    /// Destroys the selection panel; in PvP it also shows the waiting panel until LoadBoardData
    /// hides it.
    /// </summary>
    public void RemoveGSP()
    {
        Destroy(gsp);
        if (gameType == GameType.PVP)
        {
            waitingPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Roll received for display in PvP; diceoffAnimations2 reads it instead of currentDiceCount.
    /// </summary>
    int _diceNumber;
    /// <summary>
    /// Starts the dice animation, and half a second later DiceData writes the number and shows the
    /// face, matching the delay used by OnDiceRoll.
    /// </summary>
    public void PerformDiceActionForPvP(int diceNumber)
    {
        _diceNumber = diceNumber;
        diceAnimations();
        Invoke("DiceData", 0.5f);
    }

    void DiceData()
    {
        diceText.text = _diceNumber.ToString();
        diceoffAnimations2();
    }

    /// <summary>
    /// Two-player end check for allPlayers index n. In game mode 0 all four pieces must reach 57;
    /// the loop stops at the first piece that has not, so the count reaches 4 only when pieces 0 to
    /// 3 are all home. Any other mode ends the match at the first finished piece. Afterwards
    /// indices 0 and 1 are appended if missing, so a win by n = 1 gives playerWin [1, 0].
    /// </summary>
    void Gameover(int n)
    {
        int finishedCount = 0;
        if (DB.Instance.gameMode == 0)
        {
            for (int i = 0; i < 4; i++)
            {

                if (allPlayers[n].pointers[i].travelledPoints == 57)
                {
                    finishedCount++;
                    if ((finishedCount == 4) && (!playerWin.Contains(n)))
                    {
                        playerWin.Add(n);
                    }
                }
                else
                    break;

            }
            if (finishedCount == 4)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (!playerWin.Contains(i))
                    {
                        playerWin.Add(i);
                    }
                }
                gameOverPanel.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {

                // Counts until the first finished piece and then stops; for example, if only piece
                // 2 is at 57, the count becomes 1 at i = 2 and n is recorded.
                if (allPlayers[n].pointers[i].travelledPoints == 57)
                {
                    finishedCount++;
                }
                if (finishedCount == 1)
                {
                    if (!playerWin.Contains(n))
                    {
                        playerWin.Add(n);
                        break;
                    }
                    else
                        break;
                }
            }
            if (finishedCount == 1)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (!playerWin.Contains(i))
                    {
                        playerWin.Add(i);
                    }
                }
                gameOverPanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Unlike Gameover, this counts all four pieces without stopping early, and it only marks
    /// playerCheck; ChangeTurn reads the mark to skip the seat.
    /// </summary>
    void Gameover4Player(int n)
    {
        int finishedCount = 0;
        for (int i = 0; i < 4; i++)
        {
            if (allPlayers[n].pointers[i].travelledPoints == 57)
            {
                finishedCount++;
            }
        }
        if (finishedCount == 4)
        {
            playerCheck[n] = 1;
        }
    }

    /// <summary>
    /// Four-player result bookkeeping. In game mode 0 a seat counts as finished when its pieces 0
    /// to 3 are all at 57, checked in order. finishedCount adds 4 per finished seat, so 12 means
    /// three seats are done, and the remaining seat is then appended as last. In other modes the
    /// first finished piece decides the winner.
    /// </summary>
    void GameOverFinal()
    {
        int finishedCount = 0;
        if (DB.Instance.gameMode == 0)
        {
            List<int> pIndex = new List<int>();
            List<int> pScore = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                int total = 0;
                for (int j = 0; j < 4; j++)
                {
                    if (allPlayers[i].pointers[j].travelledPoints == 57)
                    {
                        total++;
                    }
                    else
                        break;
                }
                if (total == 4)
                {
                    finishedCount += total;
                    if (!playerWin.Contains(i))
                    {
                        // Local matches record finishers in the order they are detected.
                        if (gameType == GameType.LOCALMULTIPLAYER)
                        {
                            playerWin.Add(i);
                        }
                        else if (gameType == GameType.VSCOMPUTER)
                        {
                            // When the human seat 0 finishes against the computer, the match ends
                            // at once. The remaining seats are ranked by the sum of their pieces'
                            // travelledPoints, highest first: sums 100, 150 and 120 for seats 1, 2
                            // and 3 give playerWin [0, 2, 3, 1].
                            if (i == 0)
                            {
                                playerWin.Add(i);
                                for (int j = 0; j < 4; j++)
                                {
                                    if (!playerWin.Contains(j))
                                    {
                                        pIndex.Add(j);
                                    }
                                }
                                for (int j = 0; j < pIndex.Count; j++)
                                {
                                    int sum = 0;
                                    for (int h = 0; h < 4; h++)
                                    {
                                        sum += allPlayers[pIndex[j]].pointers[h].travelledPoints;
                                    }
                                    pScore.Add(sum);
                                }
                                for (int j = 0; j < pScore.Count; j++)
                                {
                                    if (pScore.Max() == pScore[j])
                                    {
                                        playerWin.Add(pIndex[j]);
                                        pScore.RemoveAt(j);
                                        pIndex.RemoveAt(j);
                                        // Setting j to -1 restarts the scan at 0 after a removal,
                                        // since the lists have shrunk and a new maximum must be
                                        // found.
                                        j = -1;
                                    }
                                }

                                gameOverPanel.SetActive(true);
                                return;
                            }
                            else
                            {
                                playerWin.Add(i);
                            }
                        }
                    }
                }
            }
            if (finishedCount == 12)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!playerWin.Contains(i))
                    {
                        playerWin.Add(i);
                    }
                }
                gameOverPanel.SetActive(true);
            }
        }
        else
        {
            // finishedCount is a running total over seats, not reset per seat; for example, with
            // no pieces home for seat 0 and one for seat 1, the total reaches 1 at seat 1, which
            // is recorded, and the other seats follow in index order 0, 2, 3.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (allPlayers[i].pointers[j].travelledPoints == 57)
                    {
                        finishedCount++;
                    }
                }
                if (finishedCount == 1)
                {
                    if (!playerWin.Contains(i))
                    {
                        playerWin.Add(i);
                        break;
                    }
                    else
                        break;
                }
            }
            if (finishedCount == 1)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!playerWin.Contains(i))
                    {
                        playerWin.Add(i);
                    }
                }
                gameOverPanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Marks which pieces of allPlayers index n may move with currentDiceCount. On a six, every
    /// OUTSIDE piece and every other piece with travelledPoints at most 51 (51 + 6 = 57) qualifies;
    /// on other rolls, only INSIDE pieces landing at most on 57 qualify, so with a 4 a piece at 53
    /// may move and one at 54 may not. Eligible pieces get their marker images and animator enabled
    /// and isRun set.
    /// </summary>
    void CheckPointer(int n)
    {
        isCanMove = false;
        List<GameObject> movingPointers = new List<GameObject>();
        if (currentDiceCount == 6)
            SoundManager.PlaySFX("six");
        for (int i = 0; i < 4; i++)
        {
            if (currentDiceCount == 6)
            {
                if (allPlayers[n].pointers[i].pointerState == PointerState.OUTSIDE)
                {
                    allPlayers[n].pointers[i].gameObject.transform.GetChild(0).GetComponent<Image>().enabled = true;
                    allPlayers[n].pointers[i].gameObject.transform.GetChild(0).GetChild(0).GetComponent<Image>().enabled = true;
                    allPlayers[n].pointers[i].gameObject.transform.GetChild(0).GetComponent<Animator>().enabled = true;
                    allPlayers[n].pointers[i].gameObject.GetComponent<Pointer>().isRun = true;
                    // Hides the current seat's dice arrow as soon as any piece is movable; it runs
                    // once per eligible piece.
                    PlayerDiceArrowOff();

                    movingPointers.Add(allPlayers[n].pointers[i].gameObject);
                    isCanMove = true;
                }
                else if (allPlayers[n].pointers[i].travelledPoints <= 51)
                {
                    allPlayers[n].pointers[i].gameObject.transform.GetChild(0).GetComponent<Image>().enabled = true;
                    allPlayers[n].pointers[i].gameObject.transform.GetChild(0).GetChild(0).GetComponent<Image>().enabled = true;
                    allPlayers[n].pointers[i].gameObject.transform.GetChild(0).GetComponent<Animator>().enabled = true;
                    allPlayers[n].pointers[i].gameObject.GetComponent<Pointer>().isRun = true;
                    PlayerDiceArrowOff();

                    movingPointers.Add(allPlayers[n].pointers[i].gameObject);
                    isCanMove = true;
                }
            }
            else if ((allPlayers[n].pointers[i].pointerState == PointerState.INSIDE) &&
                (allPlayers[n].pointers[i].travelledPoints + currentDiceCount <= 57))
            {
                allPlayers[n].pointers[i].gameObject.transform.GetChild(0).GetComponent<Image>().enabled = true;
                allPlayers[n].pointers[i].gameObject.transform.GetChild(0).GetChild(0).GetComponent<Image>().enabled = true;
                allPlayers[n].pointers[i].gameObject.transform.GetChild(0).GetComponent<Animator>().enabled = true;
                allPlayers[n].pointers[i].gameObject.GetComponent<Pointer>().isRun = true;
                PlayerDiceArrowOff();

                movingPointers.Add(allPlayers[n].pointers[i].gameObject);
                isCanMove = true;
            }
        }
        // For automatic moves, the first eligible piece in index order 0 to 3 is moved; with no
        // eligible piece nothing moves. The flag is cleared in every case, so it affects only this
        // one call.
        if (isAutomaticMove)
        {
            if (movingPointers.Count > 0)
            {
                movingPointers[0].GetComponent<Pointer>().MovePointer();
            }
        }
        isAutomaticMove = false;
    }

    /// <summary>
    /// Turn timer, active only while gameStart is true. Seats 1 and 2 count down in PvP and bot
    /// matches, seats 3 and 4 in PvP only. The running seat's bar shows timer / tempTimer. Once the
    /// timer drops to zero or below it is no longer above zero, so the timeout fires once until the
    /// timer is reset to 30.
    /// </summary>
    private void FixedUpdate()
    {
        if (gameStart)
        {
            switch (Instance.playerTurn)
            {
                case Turn.PLAYER1:
                    if (gameType == GameType.PVP || DB.Instance.isBot)
                    {
                        if (timer > 0)
                        {
                            timer -= Time.fixedDeltaTime;
                            allPlayers[0].fillBar.fillAmount = timer / tempTimer;
                            if (timer <= 0)
                            {
                                // On timeout, a seat that already rolled gets an automatic move
                                // and one that has not gets an automatic roll. In PvP only the
                                // client whose turn it is acts, so the timeout is not run twice;
                                // bot matches always act.
                                if (isDiceRoll)
                                {
                                    if (Lobby.Instance.myGameClient.IsMyTurn == true || DB.Instance.isBot)
                                    {
                                        AutomaticPerformAction();
                                    }
                                }
                                else
                                {
                                    if (Lobby.Instance.myGameClient.IsMyTurn == true || DB.Instance.isBot)
                                    {
                                        AutomaticDiceRoll();
                                    }
                                }
                            }
                        }
                    }
                    break;

                case Turn.PLAYER2:
                    if (gameType == GameType.PVP || DB.Instance.isBot)
                    {
                        if (timer > 0)
                        {
                            timer -= Time.fixedDeltaTime;
                            allPlayers[1].fillBar.fillAmount = timer / tempTimer;
                            if (timer <= 0)
                            {
                                if (isDiceRoll)
                                {
                                    if (Lobby.Instance.myGameClient.IsMyTurn == true || DB.Instance.isBot)
                                    {
                                        AutomaticPerformAction();
                                    }
                                }
                                else
                                {
                                    if (Lobby.Instance.myGameClient.IsMyTurn == true || DB.Instance.isBot)
                                    {
                                        AutomaticDiceRoll();
                                    }
                                }
                            }
                        }
                    }
                    break;

                case Turn.PLAYER3:
                    if (gameType == GameType.PVP)
                    {
                        if (timer > 0)
                        {
                            timer -= Time.fixedDeltaTime;
                            allPlayers[2].fillBar.fillAmount = timer / tempTimer;
                            if (timer <= 0)
                            {
                                if (isDiceRoll)
                                {
                                    if (Lobby.Instance.myGameClient.IsMyTurn == true)
                                    {
                                        AutomaticPerformAction();
                                    }
                                }
                                else
                                {
                                    if (Lobby.Instance.myGameClient.IsMyTurn == true)
                                    {
                                        AutomaticDiceRoll();
                                    }
                                }
                            }
                        }
                    }
                    break;

                case Turn.PLAYER4:
                    if (gameType == GameType.PVP)
                    {
                        if (timer > 0)
                        {
                            timer -= Time.fixedDeltaTime;
                            allPlayers[3].fillBar.fillAmount = timer / tempTimer;
                            if (timer <= 0)
                            {
                                if (isDiceRoll)
                                {
                                    if (Lobby.Instance.myGameClient.IsMyTurn == true)
                                    {
                                        AutomaticPerformAction();
                                    }
                                }
                                else
                                {
                                    if (Lobby.Instance.myGameClient.IsMyTurn == true)
                                    {
                                        AutomaticDiceRoll();
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Hands the timer from allPlayers index id1 to id2: 30 seconds again, the old bar hidden and
    /// the new one shown full. tempTimer is left unchanged, so the bar's fill ratio still divides
    /// by its current value.
    /// </summary>
    public void OnChangeTimer(int id1, int id2)
    {
        timer = 30;
        allPlayers[id1].fillBar.gameObject.GetComponent<Image>().enabled = false;
        allPlayers[id2].fillBar.gameObject.GetComponent<Image>().enabled = true;
        allPlayers[id2].fillBar.fillAmount = 1;
    }

    /// <summary>
    /// Clearing gameStart stops the whole FixedUpdate countdown, not only the bar of seat id.
    /// </summary>
    public void OnDisableTimer(int id)
    {
        gameStart = false;
        allPlayers[id].fillBar.gameObject.GetComponent<Image>().enabled = false;
    }

    /// <summary>
    /// Restarts the countdown with a full 30 seconds and shows the bar of allPlayers index id.
    /// </summary>
    public void OnEnableTimer(int id)
    {
        timer = 30;
        gameStart = true;
        allPlayers[id].fillBar.gameObject.GetComponent<Image>().enabled = true;
    }

    /// <summary>
    /// Adds a strike for the first seat. The check before the increment caps the counter at 5, so
    /// the coloured child index stays within 0 to 4.
    /// </summary>
    private void ChangeIndicators1()
    {
        int j = (int)playerTurn;
        if (indicator == 5)
            return;
        indicator++;

        dots[j - 1].gameObject.transform.GetChild(indicator - 1).GetComponent<Image>().color = new Color32(255, 0, 0, 255);

    }

    /// <summary>
    /// Same for the second seat; in two-player matches its dots sit at seat 2, so PLAYER2 (j = 2)
    /// uses dots[2].
    /// </summary>
    private void ChangeIndicators2()
    {
        int j = (int)playerTurn;
        if (indicator1 == 5)
            return;
        indicator1++;
        if (playerCount == PlayerCount.TWOPLAYERS)
        {
            dots[j].gameObject.transform.GetChild(indicator1 - 1).GetComponent<Image>().color = new Color32(255, 0, 0, 255);
        }
        else
        {
            dots[j - 1].gameObject.transform.GetChild(indicator1 - 1).GetComponent<Image>().color = new Color32(255, 0, 0, 255);

        }
    }
    /// <summary>
    /// Strike counter of the third seat, capped at 5 like the others.
    /// </summary>
    private void ChangeIndicators3()
    {
        int j = (int)playerTurn;
        if (indicator2 == 5)
            return;
        indicator2++;
        dots[j - 1].gameObject.transform.GetChild(indicator2 - 1).GetComponent<Image>().color = new Color32(255, 0, 0, 255);

    }

    /// <summary>
    /// Strike counter of the fourth seat, capped at 5 like the others.
    /// </summary>
    private void ChangeIndicators4()
    {
        int j = (int)playerTurn;
        if (indicator3 == 5)
            return;
        indicator3++;
        dots[j - 1].gameObject.transform.GetChild(indicator3 - 1).GetComponent<Image>().color = new Color32(255, 0, 0, 255);

    }

    public void ChangeProps()
    {
    }
    /**********Button on chat panel*************/
    public void OnChatButton()
    {
        SoundManager.PlaySFX("button");
        GameObject chatPanel = Instantiate(Resources.Load("Prefabs/ChatMessages")) as GameObject;
        chatPanel.transform.SetParent(canvas.transform, false);
    }

    /// <summary>
    /// Starts the roll animation for the current seat and disables its button so it can't be
    /// pressed mid-roll. PLAYER2 uses Dice[2] in two-player matches and Dice[1] in four-player
    /// ones. The arrow on other seats' panels is hidden only in local and PvP matches.
    /// </summary>
    public void diceAnimations()
    {
        switch (playerTurn)
        {
            case Turn.PLAYER1:
                Dice[0].transform.GetComponent<Animator>().enabled = true;
                Dice[0].GetComponent<Button>().interactable = false;
                PlayerDices[0].transform.GetChild(1).gameObject.SetActive(false);
                break;

            case Turn.PLAYER2:
                if (playerCount == PlayerCount.TWOPLAYERS)
                {
                    Dice[2].transform.GetComponent<Animator>().enabled = true;
                    Dice[2].GetComponent<Button>().interactable = false;
                    if (gameType == GameType.LOCALMULTIPLAYER || gameType == GameType.PVP)
                    {
                        PlayerDices[2].transform.GetChild(1).gameObject.SetActive(false);
                    }
                }
                else
                {
                    Dice[1].transform.GetComponent<Animator>().enabled = true;
                    Dice[1].GetComponent<Button>().interactable = false;
                    if (gameType == GameType.LOCALMULTIPLAYER || gameType == GameType.PVP)
                    {
                        PlayerDices[1].transform.GetChild(1).gameObject.SetActive(false);
                    }
                }

                break;
            case Turn.PLAYER3:
                Dice[2].transform.GetComponent<Animator>().enabled = true;
                Dice[2].GetComponent<Button>().interactable = false;

                if (gameType == GameType.LOCALMULTIPLAYER || gameType == GameType.PVP)
                {
                    PlayerDices[2].transform.GetChild(1).gameObject.SetActive(false);
                }
                break;

            case Turn.PLAYER4:
                Dice[3].transform.GetComponent<Animator>().enabled = true;
                Dice[3].GetComponent<Button>().interactable = false;

                if (gameType == GameType.LOCALMULTIPLAYER || gameType == GameType.PVP)
                {
                    PlayerDices[3].transform.GetChild(1).gameObject.SetActive(false);
                }
                break;

            case Turn.NONE:
                break;
        }
    }
    /// <summary>
    /// Stops the animation, resets rotation and scale, and shows the rolled face: a 6 uses
    /// diceImg[5]. currentDiceCount must already be between 1 and 6, since 0 would index -1. The
    /// seat mapping matches diceAnimations.
    /// </summary>
    public void diceoffAnimations()
    {
        switch (playerTurn)
        {
            case Turn.PLAYER1:
                Dice[0].transform.GetComponent<Animator>().enabled = false;
                Dice[0].transform.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                Dice[0].transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                Dice[0].transform.GetComponent<Image>().sprite = diceImg[currentDiceCount - 1];
                break;

            case Turn.PLAYER2:
                if (playerCount == PlayerCount.TWOPLAYERS)
                {
                    Dice[2].transform.GetComponent<Animator>().enabled = false;
                    Dice[2].transform.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                    Dice[2].transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    Dice[2].transform.GetComponent<Image>().sprite = diceImg[currentDiceCount - 1];
                }
                else
                {
                    Dice[1].transform.GetComponent<Animator>().enabled = false;
                    Dice[1].transform.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                    Dice[1].transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    Dice[1].transform.GetComponent<Image>().sprite = diceImg[currentDiceCount - 1];
                }
                break;

            case Turn.PLAYER3:
                Dice[2].transform.GetComponent<Animator>().enabled = false;
                Dice[2].transform.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                Dice[2].transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                Dice[2].transform.GetComponent<Image>().sprite = diceImg[currentDiceCount - 1];
                break;

            case Turn.PLAYER4:
                Dice[3].transform.GetComponent<Animator>().enabled = false;
                Dice[3].transform.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                Dice[3].transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                Dice[3].transform.GetComponent<Image>().sprite = diceImg[currentDiceCount - 1];
                break;


            case Turn.NONE:
                break;
        }
    }
    /// <summary>
    /// Same as diceoffAnimations but shows the face from _diceNumber set by
    /// PerformDiceActionForPvP, so PvP rolls received from the network display without touching
    /// currentDiceCount.
    /// </summary>
    public void diceoffAnimations2()
    {
        switch (playerTurn)
        {
            case Turn.PLAYER1:
                Dice[0].transform.GetComponent<Animator>().enabled = false;
                Dice[0].transform.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                Dice[0].transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                Dice[0].transform.GetComponent<Image>().sprite = diceImg[_diceNumber - 1];
                break;

            case Turn.PLAYER2:
                if (playerCount == PlayerCount.TWOPLAYERS)
                {
                    Dice[2].transform.GetComponent<Animator>().enabled = false;
                    Dice[2].transform.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                    Dice[2].transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    Dice[2].transform.GetComponent<Image>().sprite = diceImg[_diceNumber - 1];
                }
                else
                {
                    Dice[1].transform.GetComponent<Animator>().enabled = false;
                    Dice[1].transform.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                    Dice[1].transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    Dice[1].transform.GetComponent<Image>().sprite = diceImg[_diceNumber - 1];
                }
                break;

            case Turn.PLAYER3:
                Dice[2].transform.GetComponent<Animator>().enabled = false;
                Dice[2].transform.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                Dice[2].transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                Dice[2].transform.GetComponent<Image>().sprite = diceImg[_diceNumber - 1];
                break;

            case Turn.PLAYER4:
                Dice[3].transform.GetComponent<Animator>().enabled = false;
                Dice[3].transform.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                Dice[3].transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                Dice[3].transform.GetComponent<Image>().sprite = diceImg[_diceNumber - 1];
                break;


            case Turn.NONE:
                break;
        }
    }

    /// <summary>
    /// Asks for confirmation before leaving. Local and computer matches just leave, while online
    /// matches first send the abandon message through OnEndGame.
    /// </summary>
    public void OnBackButton()
    {
        SoundManager.PlaySFX("button");

        if (gameType == GameType.VSCOMPUTER || gameType == GameType.LOCALMULTIPLAYER)
        {
            AdsHelper.Instance.ShowAlert("", "Are you sure want to end the game", () => OnEnd());
        }
        else
        {
            AdsHelper.Instance.ShowAlert("", "Are you sure want to end the game", () => OnEndGame());
        }
    }
    /// <summary>
    /// SceneManager.LoadScene finishes on the next frame, so the save and the tween cleanup that
    /// follow it still run. KillAll(true) completes tweens before killing them.
    /// </summary>
    private void OnEnd()
    {
        DB.Instance.ExitInterAd = true;
        SceneManager.LoadScene("Menu");
        DB.Instance.SaveData();
        DOTween.KillAll(true);
    }
    private void OnEndGame()
    {
        // The lobby is told about the abandon before the scene changes.
        Lobby.Instance.AbandonGameMsg();
        DB.Instance.ExitInterAd = true;
        DB.Instance.SaveData();
        SceneManager.LoadScene("Menu");
        DOTween.KillAll(true);
    }

    /// <summary>
    /// Leaves without saving, confirming or notifying the lobby.
    /// </summary>
    public void OnHome()
    {
        SoundManager.PlaySFX("button");

        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Levels up once per call when playerPoints reaches the threshold. Points drop to 0,
    /// discarding any excess, and the threshold grows by a truncated quarter: 100 becomes 125, then
    /// 156, since 125 × 0.25 = 31.25 becomes 31.
    /// </summary>
    public void ProBar()
    {
        if (DB.Instance.playerPoints >= DB.Instance.Levelpercentage)
        {
            DB.Instance.LevelCount++;
            DB.Instance.playerPoints = 0;
            DB.Instance.Levelpercentage += (int)(DB.Instance.Levelpercentage * 0.25);
            DB.Instance.SaveData();
            DB.Instance.SaveServerData();
        }

    }
    /// <summary>
    /// Fills the seat labels and avatars for the game type. Local matches rotate the far seats'
    /// avatar frames and names by 180 and use the saved names. Computer matches use a random guest
    /// name and bot avatar in bot games and fixed labels otherwise. Online matches show levels and
    /// the reward banner. The first seat's avatar is always set last.
    /// </summary>
    void PlayerNames()
    {
        namesEnable();
        if (gameType == GameType.LOCALMULTIPLAYER)
        {
            playerLevels.SetActive(false);
            PlayerDices[0].SetActive(true);
            PlayerDices[0].transform.GetChild(1).gameObject.SetActive(true);
            if (playerCount == PlayerCount.TWOPLAYERS)
            {
                // Seat 2 is the only opposing seat in two-player local matches, so only its frame
                // and name are turned.
                playerChar[2].transform.GetChild(0).transform.GetComponent<RectTransform>().Rotate(0, 0, 180);
                playerName3.transform.GetComponent<RectTransform>().Rotate(0, 0, 180);
                playerName1.text = DB.Instance.PlayerNameDB[0];
                playerName3.text = DB.Instance.PlayerNameDB[2];
                playerChar[2].transform.GetChild(0).GetChild(0).transform.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                playerChar[2].transform.GetChild(0).GetChild(0).transform.GetComponent<Image>().sprite = LocalImage;
            }
            else
            {
                playerChar[1].transform.GetChild(0).transform.GetComponent<RectTransform>().Rotate(0, 0, 180);
                playerChar[2].transform.GetChild(0).transform.GetComponent<RectTransform>().Rotate(0, 0, 180);
                playerName2.transform.GetComponent<RectTransform>().Rotate(0, 0, 180);
                playerName3.transform.GetComponent<RectTransform>().Rotate(0, 0, 180);
                playerName1.text = DB.Instance.PlayerNameDB[0];
                playerName2.text = DB.Instance.PlayerNameDB[1];
                playerName3.text = DB.Instance.PlayerNameDB[2];
                playerName4.text = DB.Instance.PlayerNameDB[3];

                for (int i = 1; i < playerChar.Length; i++)
                {
                    playerChar[i].transform.GetChild(0).GetChild(0).transform.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                    playerChar[i].transform.GetChild(0).GetChild(0).transform.GetComponent<Image>().sprite = LocalImage;
                }
            }
        }
        else if (gameType == GameType.VSCOMPUTER)
        {
            playerLevels.SetActive(false);
            if (playerCount == PlayerCount.TWOPLAYERS)
            {
                if (DB.Instance.isBot)
                {
                    playerName1.text = DB.Instance.playerNameOnline;
                    playerName3.text = DemoNames();
                    demoBotImgs();
                }
                else
                {
                    playerName1.text = "You";
                    playerName3.text = "Computer 1";
                    playerChar[2].transform.GetChild(0).GetChild(0).transform.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                    playerChar[2].transform.GetChild(0).GetChild(0).transform.GetComponent<Image>().sprite = ComputerImage;
                }
            }
            else
            {
                playerName1.text = "You";
                playerName2.text = "Computer 1";
                playerName3.text = "Computer 2";
                playerName4.text = "Computer 3";
                for (int i = 1; i < playerChar.Length; i++)
                {
                    playerChar[i].transform.GetChild(0).GetChild(0).transform.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                    playerChar[i].transform.GetChild(0).GetChild(0).transform.GetComponent<Image>().sprite = ComputerImage;
                }
            }
            PlayerDices[0].SetActive(true);
            PlayerDices[0].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            playerLevels.SetActive(true);
            rewardOnline.SetActive(true);
            // The banner's child 1 hides after half a second via rewardOff; the amount text is
            // fixed at 950.
            StartCoroutine(rewardOff());

            rewardAmount.text = "950";
            if (playerCount == PlayerCount.TWOPLAYERS)
            {
                playerName1.text = DB.Instance.playerNameOnline;
                playerName3.text = DB.Instance.oppPlayerName[0];
                // Level children 1 and 3 belong to the unused side seats in two-player matches.
                playerLevels.transform.GetChild(1).gameObject.SetActive(false);
                playerLevels.transform.GetChild(3).gameObject.SetActive(false);
                PlayerLevelCount[0].text = "Lv." + DB.Instance.LevelCount.ToString();
            }
            else
            {
                NamesOnlineDisplay();
            }
        }

        // ProImageCount indexes profImageGame, whose slot 0 Start may replace with the Facebook
        // picture. That picture sits at the origin while the other avatars are shifted down by 9.
        playerChar[0].transform.GetChild(0).GetChild(0).transform.GetComponent<Image>().sprite = profImageGame[DB.Instance.ProImageCount];
        if (DB.Instance.FBLogin && (DB.Instance.ProImageCount == 0))
        {
            playerChar[0].transform.GetChild(0).GetChild(0).transform.localPosition = new Vector2(0, 0);
        }
        else
        {
            playerChar[0].transform.GetChild(0).GetChild(0).transform.localPosition = new Vector2(0, -9);
        }
    }

    /// <summary>
    /// Orders the three opponent names by the local Photon player ID. For ID 2 the seats get
    /// oppPlayerName[1], [2], [0]; for ID 3 they get [2], [0], [1]; IDs 1 and 4 use the order [0],
    /// [1], [2]. Other IDs leave the labels unchanged.
    /// </summary>
    void NamesOnlineDisplay()
    {
        switch (Lobby.Instance.myGameClient.LocalPlayer.ID)
        {
            case 1:
                playerName1.text = DB.Instance.playerNameOnline;
                playerName2.text = DB.Instance.oppPlayerName[0];
                playerName3.text = DB.Instance.oppPlayerName[1];
                playerName4.text = DB.Instance.oppPlayerName[2];
                PlayerLevelCount[0].text = "Lv." + DB.Instance.LevelCount.ToString();
                break;
            case 2:
                playerName1.text = DB.Instance.playerNameOnline;
                playerName2.text = DB.Instance.oppPlayerName[1];
                playerName3.text = DB.Instance.oppPlayerName[2];
                playerName4.text = DB.Instance.oppPlayerName[0];
                PlayerLevelCount[0].text = "Lv." + DB.Instance.LevelCount.ToString();
                break;
            case 3:
                playerName1.text = DB.Instance.playerNameOnline;
                playerName2.text = DB.Instance.oppPlayerName[2];
                playerName3.text = DB.Instance.oppPlayerName[0];
                playerName4.text = DB.Instance.oppPlayerName[1];
                PlayerLevelCount[0].text = "Lv." + DB.Instance.LevelCount.ToString();
                break;
            case 4:
                playerName1.text = DB.Instance.playerNameOnline;
                playerName2.text = DB.Instance.oppPlayerName[0];
                playerName3.text = DB.Instance.oppPlayerName[1];
                playerName4.text = DB.Instance.oppPlayerName[2];
                PlayerLevelCount[0].text = "Lv." + DB.Instance.LevelCount.ToString();
                break;
        }
    }

    /// <summary>
    /// Two-player matches show only names 1 and 3, matching the opposing seats 0 and 2.
    /// </summary>
    void namesEnable()
    {
        if (playerCount == PlayerCount.TWOPLAYERS)
        {
            playerName1.enabled = true;
            playerName3.enabled = true;
            playerName2.enabled = false;
            playerName4.enabled = false;
        }
        else
        {
            playerName1.enabled = true;
            playerName2.enabled = true;
            playerName3.enabled = true;
            playerName4.enabled = true;
        }
    }

    /// <summary>
    /// Sets the destination arrows from the board's z angle, truncated to an int. Each arrow's
    /// angle is (270 - 90 × index + board angle) mod 360: with the board at 90, arrow 1 gets 270
    /// and arrow 3 gets 90. An angle that matches no case leaves the arrows unchanged.
    /// </summary>
    void arrowDestinPos()
    {
        switch ((int)gameBoard.transform.eulerAngles.z)
        {
            case 0:

                destinationArrows[0].transform.localRotation = Quaternion.Euler(0, 0, 270);
                destinationArrows[1].transform.localRotation = Quaternion.Euler(0, 0, 180);
                destinationArrows[2].transform.localRotation = Quaternion.Euler(0, 0, 90);
                destinationArrows[3].transform.localRotation = Quaternion.Euler(0, 0, 0);

                break;

            case 90:

                destinationArrows[0].transform.localRotation = Quaternion.Euler(0, 0, 0);
                destinationArrows[1].transform.localRotation = Quaternion.Euler(0, 0, 270);
                destinationArrows[2].transform.localRotation = Quaternion.Euler(0, 0, 180);
                destinationArrows[3].transform.localRotation = Quaternion.Euler(0, 0, 90);

                break;

            case 180:

                destinationArrows[0].transform.localRotation = Quaternion.Euler(0, 0, 90);
                destinationArrows[1].transform.localRotation = Quaternion.Euler(0, 0, 0);
                destinationArrows[2].transform.localRotation = Quaternion.Euler(0, 0, 270);
                destinationArrows[3].transform.localRotation = Quaternion.Euler(0, 0, 180);

                break;
            case 270:

                destinationArrows[0].transform.localRotation = Quaternion.Euler(0, 0, 180);
                destinationArrows[1].transform.localRotation = Quaternion.Euler(0, 0, 90);
                destinationArrows[2].transform.localRotation = Quaternion.Euler(0, 0, 0);
                destinationArrows[3].transform.localRotation = Quaternion.Euler(0, 0, 270);

                break;
            case -90:

                destinationArrows[0].transform.localRotation = Quaternion.Euler(0, 0, 180);
                destinationArrows[1].transform.localRotation = Quaternion.Euler(0, 0, 90);
                destinationArrows[2].transform.localRotation = Quaternion.Euler(0, 0, 0);
                destinationArrows[3].transform.localRotation = Quaternion.Euler(0, 0, 270);

                break;
        }
    }

    /// <summary>
    /// PvP board setup once a room is ready. It starts the timer loop, hides the waiting panel,
    /// deducts betCoins from the balance, and copies room and local player data from the Photon
    /// client. roomPlayerId is taken before RotateBoard, which reads it. Local and server data are
    /// then saved.
    /// </summary>
    public void LoadBoardData()
    {
        Instance.gameStart = true;
        Instance.waitingPanel.SetActive(false);
        DB.Instance.coins = DB.Instance.coins - DB.Instance.betCoins;
        Instance.coinsText.text = DB.Instance.coins.ToString();
        Instance.roomName.text = Lobby.Instance.myGameClient.CurrentRoom.Name;
        Instance.playerId.text = Lobby.Instance.myGameClient.LocalPlayer.ID.ToString();
        Instance.playerName.text = Lobby.Instance.myGameClient.LocalPlayer.NickName;
        Instance.roomPlayerId = Lobby.Instance.myGameClient.LocalPlayer.ID;
        Instance.RotateBoard();
        DB.Instance.SaveData();
        DB.Instance.SaveServerData();
    }

    /// <summary>
    /// Flips sound and music flags separately, so if they differ before the press they still differ
    /// after it. The icon follows isSoundOn only, while Start needs both flags on to show the on
    /// sprite.
    /// </summary>
    public void OnSound()
    {
        SoundManager.PlaySFX("button");

        DB.Instance.isSoundOn = !DB.Instance.isSoundOn;
        DB.Instance.isMusicOn = !DB.Instance.isMusicOn;
        SoundManager.SetVolumeSFX(DB.Instance.isSoundOn ? 1 : 0);
        SoundManager.SetVolumeMusic(DB.Instance.isMusicOn ? 1 : 0);
        if (DB.Instance.isSoundOn)
        {
            SoundIcon.sprite = SoundImages[0];
        }
        else
        {
            SoundIcon.sprite = SoundImages[1];
        }
        DB.Instance.SaveData();
    }


    /// <summary>
    /// Hides the dice arrow of the current seat, using the same seat mapping as diceAnimations:
    /// PLAYER2 uses panel 2 in two-player matches and panel 1 otherwise. Seats after the first are
    /// affected only in local and PvP matches.
    /// </summary>
    public void PlayerDiceArrowOff()
    {
        switch (Instance.playerTurn)
        {
            case Turn.PLAYER1:
                Instance.PlayerDices[0].transform.GetChild(1).gameObject.SetActive(false);
                break;

            case Turn.PLAYER2:
                if ((gameType == GameType.LOCALMULTIPLAYER) || (gameType == GameType.PVP))
                {
                    if (Instance.playerCount == PlayerCount.TWOPLAYERS)
                    {
                        Instance.PlayerDices[2].transform.GetChild(1).gameObject.SetActive(false);
                    }
                    else
                    {
                        Instance.PlayerDices[1].transform.GetChild(1).gameObject.SetActive(false);
                    }
                }
                break;
            case Turn.PLAYER3:
                if ((gameType == GameType.LOCALMULTIPLAYER) || (gameType == GameType.PVP))
                {
                    Instance.PlayerDices[2].transform.GetChild(1).gameObject.SetActive(false);
                }
                break;

            case Turn.PLAYER4:
                if ((gameType == GameType.LOCALMULTIPLAYER) || (gameType == GameType.PVP))
                {
                    Instance.PlayerDices[3].transform.GetChild(1).gameObject.SetActive(false);
                }
                break;
        }
    }
    /// <summary>
    /// Random.Range(0, 10) picks an index from 0 to 9, one for each of the ten entries.
    /// </summary>
    public string DemoNames()
    {
        int demoName = UnityEngine.Random.Range(0, 10);
        string[] ArrayNames = new string[10] { "Guest123", "Guest124", "Guesta23", "Guest1b3", "Guest1D9", "Guestb23", "Guest1c5", "Guest15d", "Guestp84", "Guest3e4" };
        return ArrayNames[demoName];
    }

    public void demoBotImgs()
    {

        // The picked bot avatar replaces the opponent avatar at seat 2, the opponent's seat in
        // two-player bot matches.
        botCount = UnityEngine.Random.Range(0, 10);
        playerChar[2].transform.GetChild(0).GetChild(0).transform.GetComponent<Image>().sprite = botImages[botCount];

    }

    /// <summary>
    /// Hides the reward banner's child 1 half a second after PlayerNames shows it.
    /// </summary>
    IEnumerator rewardOff()
    {
        yield return new WaitForSeconds(0.5f);
        rewardOnline.transform.GetChild(1).gameObject.SetActive(false);

    }

    /// <summary>
    /// Shows the banner's child 1 for half a second, then hides it again.
    /// </summary>
    IEnumerator rewardOnoff()
    {
        rewardOnline.transform.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        rewardOnline.transform.GetChild(1).gameObject.SetActive(false);
    }

    /// <summary>
    /// Public entry point that starts the half-second reward flash as a coroutine on this
    /// component.
    /// </summary>
    public void RewardOn()
    {
        StartCoroutine(rewardOnoff());
    }
}
