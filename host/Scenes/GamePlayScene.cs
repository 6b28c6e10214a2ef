using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Type = GameController.TileType;

// Builds the GamePlay scene in code: the board as GameController, MyPlayer, Pointer, MyTile, GameOver and Board read it,
// every field the scripts read set and every button wired; the art is blank placeholder sprites.
// Colours by yard: Red bottom-left (colour 0), Green top-left (1), Yellow top-right (2), Blue bottom-right (3); the board
// turns so that the player's colour sits bottom-left. Names to tap:
//   Dice0..Dice3       the dice in the screen's corners: 0 bottom-left (the player's own), 1 top-left, 2 top-right, 3 bottom-right;
//                      the one to roll shows "roll: tap DiceN"
//   Red1..Red4, Green1..Green4, Yellow1..Yellow4, Blue1..Blue4   the pawns (tap one to move it after a roll)
//   SoundButton, BackButton, ChatButton                          in the game
//   HomeButton, RestartButton                                    on the game-over panel (GameOverPanel)
// Tiles: ring Tile1..Tile52, home columns Red/Green/Yellow/BlueLane1..5, RedDestination.., yards RedYard1..4 ..
// The Board object (online moves and chat) is DataDownload's, kept across scenes.
public static class GamePlayScene
{
    static readonly string[] colours = { "Red", "Green", "Yellow", "Blue" };

    public static void Build()
    {
        var gc = Ui.Obj("GameController").AddComponent<GameController>();
        var canvas = gc.canvas = Ui.Obj("Canvas");
        canvas.AddComponent<Canvas>();

        gc.ColorId = new[] { new Color(0.9f, 0.1f, 0.1f, 1), new Color(0.1f, 0.7f, 0.1f, 1), new Color(0.95f, 0.8f, 0.1f, 1), new Color(0.1f, 0.3f, 0.9f, 1) };
        gc.diceImg = new Sprite[6];
        for (int i = 0; i < 6; i++) gc.diceImg[i] = Ui.Blank("Dice" + (i + 1));
        gc.profImageGame = new Sprite[8];
        for (int i = 0; i < 8; i++) gc.profImageGame[i] = Ui.Blank("Avatar" + i);
        for (int i = 0; i < 10; i++) gc.botImages.Add(Ui.Blank("Bot" + i));
        gc.LocalImage = Ui.Blank("Local");
        gc.ComputerImage = Ui.Blank("Computer");
        gc.SoundImages = new[] { Ui.Blank("SoundOn"), Ui.Blank("SoundOff") };
        var defaultDice = Ui.Blank("DiceDefault");

        // The screen around the board: per corner the player's avatar frame (child 0: avatar, level, fill bar), name, dots, chat
        // message (on the canvas, shown whoever sits where) and dice (child 0: the dice, child 1: the arrow pointing at it)
        gc.playerChar = new GameObject[4];
        gc.fillBar = new Image[4];
        gc.dots = new GameObject[4];
        gc.Dice = new GameObject[4];
        gc.PlayerDices = new GameObject[4];
        var names = new TextMeshProUGUI[4];
        for (int i = 0; i < 4; i++)
        {
            var ch = gc.playerChar[i] = Ui.Obj("Seat" + i, canvas);
            var frame = Ui.Image("Frame" + i, ch).gameObject;
            Ui.Image("Avatar" + i, frame);
            Ui.Image("LevelBadge" + i, frame);
            gc.fillBar[i] = Ui.Image("FillBar" + i, frame);
            gc.fillBar[i].enabled = false;
            names[i] = Tmp("Name" + i, ch, "");
            gc.dots[i] = Ui.Obj("Dots" + i, ch);
            for (int d = 0; d < 5; d++) Ui.Image("Dot" + i + "_" + d, gc.dots[i]);
            var chat = Ui.Text("ChatMessage" + i, canvas);
            chat.gameObject.SetActive(false);
            gc.chatMessages.Add(chat);

            gc.PlayerDices[i] = Ui.Obj("PlayerDice" + i, canvas, i == 0);
            var dice = Ui.Button("Dice" + i, gc.PlayerDices[i], gc.OnDiceRoll);
            dice.gameObject.AddComponent<Animator>().enabled = false;
            dice.GetComponent<Image>().sprite = defaultDice;
            gc.Dice[i] = dice.gameObject;
            var arrow = Ui.Image("DiceArrow" + i, gc.PlayerDices[i]).gameObject;                 // on when it is this dice's roll
            Ui.Text("DiceArrowLabel" + i, arrow, "roll: tap Dice" + i);
            arrow.SetActive(false);
        }
        gc.playerName1 = names[0];
        gc.playerName2 = names[1];
        gc.playerName3 = names[2];
        gc.playerName4 = names[3];

        // The board: 52 ring tiles, four home columns, yards and destinations, the players and their pawns
        var board = gc.gameBoard = Ui.Obj("GameBoard", canvas);
        var ringGo = Ui.Obj("Ring", board);
        var ring = new MyTile[53];
        for (int id = 1; id <= 52; id++)
        {
            bool safe = (id - 1) % 13 == 0 || (id - 9) % 13 == 0;            // start tiles 1, 14, 27, 40 and stars 9, 22, 35, 48
            ring[id] = Tile("Tile" + id, ringGo, id, safe ? Type.Home : Type.General);
            ring[id].gameObject.tag = "Tile";
            if (safe || (id - 12) % 13 == 0)                                   // and the column entries 12, 25, 38, 51
                Ui.Image("Mark" + id, ring[id].gameObject);
        }
        for (int id = 1; id <= 52; id++)
        {
            ring[id].nextTile = ring[id % 52 + 1].gameObject;
            ring[id].previouseTile = ring[(id + 50) % 52 + 1].gameObject;
        }

        var center = Ui.Obj("Center", board);
        gc.destinationArrows = new GameObject[4];
        int[] laneIds = { 52, 58, 63, 68 };
        for (int k = 0; k < 4; k++)
        {
            string c = colours[k];
            int start = 13 * k + 1;
            var destination = Tile(c + "Destination", center, 0, Type.Destination);
            gc.destinationArrows[k] = Ui.Image(c + "DestinationArrow", center).gameObject;

            var lane = Ui.Obj(c + "Lane", board);
            GameObject previous = ring[(start + 49) % 52 + 1].gameObject;      // entered from 51, 12, 25, 38
            MyTile t = null;
            for (int j = 0; j < 5; j++)
            {
                t = Tile(c + "Lane" + (j + 1), lane, laneIds[k] + j, Type.Home);
                t.previouseTile = previous;
                if (j == 0) gc.turningTiles[k] = t.gameObject;
                else previous.GetComponent<MyTile>().nextTile = t.gameObject;
                previous = t.gameObject;
            }
            t.isLast = true;
            t.nextTile = destination.gameObject;

            var player = Ui.Obj(c + "Player", board).AddComponent<MyPlayer>();
            gc.allPlayers.Add(player);
            player.playerId = k;
            player.playerPos = (GameController.PlayerPosition)k;
            var glow = Ui.Image(c + "Glow", player.gameObject);                 // the yard's colour: child 0 light, child 1 upright crown
            glow.color = gc.ColorId[k];
            glow.gameObject.AddComponent<Animator>().enabled = false;
            player.GlowAnim = glow.gameObject;
            Ui.Image(c + "Light", glow.gameObject);
            Ui.Image(c + "Crown", glow.gameObject);
            player.dice = gc.Dice[k].GetComponent<Image>();
            player.defaultDice = defaultDice;
            player.fillBar = gc.fillBar[k];
            player.pointersHolder = Ui.Obj(c + "Yard", player.gameObject);
            for (int j = 0; j < 4; j++)
            {
                var yard = Tile(c + "Yard" + (j + 1), player.pointersHolder, 0, Type.Home);
                yard.nextTile = ring[start].gameObject;
                var pawn = Ui.Image(c + (j + 1), yard.gameObject).gameObject;    // Canvas, Button; child 0 the highlight with its ring
                pawn.AddComponent<Canvas>();
                var p = pawn.AddComponent<Pointer>();
                pawn.AddComponent<Button>().onClick.AddListener(p.MovePointer);
                var highlight = Ui.Image(c + (j + 1) + "Highlight", pawn);
                highlight.enabled = false;
                highlight.gameObject.AddComponent<Animator>().enabled = false;
                Ui.Image(c + (j + 1) + "Ring", highlight.gameObject).enabled = false;
                p.home = p.initialTile = yard.gameObject;
                p.parent = player;
                p.id = k + 1;
                p.localId = j;
                player.pointers[j] = p;
            }
        }

        // The rest of the screen
        gc.SoundIcon = Ui.Image("SoundIcon", Ui.Button("SoundButton", canvas, gc.OnSound).gameObject);
        Ui.Button("BackButton", canvas, gc.OnBackButton, "Back");
        Ui.Button("ChatButton", canvas, gc.OnChatButton, "Chat");
        gc.coinsText = Ui.Text("Coins", canvas);
        gc.diceText = Ui.Text("DiceText", canvas);
        gc.result = Ui.Text("Result", canvas);
        gc.roomName = Ui.Text("RoomName", canvas);
        gc.playerName = Ui.Text("RoomPlayerName", canvas);
        gc.playerId = Ui.Text("RoomPlayerId", canvas);
        gc.arrowPlayer = Ui.Image("ArrowPlayer", canvas).gameObject;
        gc.playerLevels = Ui.Obj("PlayerLevels", canvas);
        gc.PlayerLevelCount = new TextMeshProUGUI[4];
        for (int i = 0; i < 4; i++) gc.PlayerLevelCount[i] = Tmp("Level" + i, gc.playerLevels, "");
        gc.rewardOnline = Ui.Obj("RewardOnline", canvas, false);
        Ui.Image("RewardCoin", gc.rewardOnline);
        Ui.Image("RewardShine", gc.rewardOnline);
        gc.rewardAmount = Ui.Text("RewardAmount", gc.rewardOnline);
        gc.gsp = Ui.Obj("GameSelection", canvas, false);
        gc.playWithFirendsPanel = Ui.Obj("PlayWithFriends", canvas, false);
        gc.waitingPanel = Ui.Obj("WaitingPanel", canvas, false);
        Ui.Text("WaitingText", gc.waitingPanel, "Waiting for players...");
        gc.disconnectPanel = Ui.Obj("DisconnectPanel", canvas, false);
        Ui.Text("DisconnectText", gc.disconnectPanel, "Opponent left the game");

        // Game over: the ranking, one row per place (name, avatar, result, medal, reward), Home and Restart
        var over = gc.gameOverPanel = Ui.Obj("GameOverPanel", canvas, false);
        var g = over.AddComponent<GameOver>();
        Ui.Text("GameOverTitle", over, "Game Over");
        g.coinsText = Ui.Text("GameOverCoins", over);
        var rows = new GameObject[4];
        g.playerNames = new TextMeshProUGUI[4];
        g.playerresults = new TextMeshProUGUI[4];
        g.playerImage = new Image[4];
        g.Medals = new GameObject[4];
        g.rewards = new GameObject[4];
        string[] results = { "Winner", "Lost", "Lost", "Lost" };
        for (int r = 0; r < 4; r++)
        {
            rows[r] = Ui.Obj("Rank" + (r + 1), over);
            g.playerNames[r] = Tmp("RankName" + (r + 1), rows[r], "");
            g.playerImage[r] = Ui.Image("RankAvatar" + (r + 1), rows[r]);
            g.playerresults[r] = Tmp("RankResult" + (r + 1), rows[r], results[r]);
            g.Medals[r] = Ui.Image("Medal" + (r + 1), rows[r]).gameObject;
            g.Medals[r].SetActive(false);
            g.rewards[r] = Ui.Obj("Reward" + (r + 1), rows[r], false);
            Ui.Text("RewardCoins" + (r + 1), g.rewards[r], r == 0 ? "950" : "650");
        }
        g.player1 = rows[0];
        g.player2 = rows[1];
        g.player3 = rows[2];
        g.player4 = rows[3];
        g.playerNamesTemp = new string[4];
        g.playerImgstemp = new Sprite[4];
        gc.playerResult = g.playerresults;
        Ui.Button("HomeButton", over, g.OnHome, "Home");
        Ui.Button("RestartButton", over, g.OnRestart, "Restart");
    }

    static MyTile Tile(string name, GameObject parent, int id, Type type)
    {
        var t = Ui.Obj(name, parent).AddComponent<MyTile>();
        t.id = id;
        t.tileType = type;
        return t;
    }

    static TextMeshProUGUI Tmp(string name, GameObject parent, string text)
    {
        var t = Ui.Obj(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }
}
