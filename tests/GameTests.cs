/*
 * Each test opens a fresh game from the menu through Open, which taps panel buttons, types names
 * and checks that GamePlay is up. It then reads the shared GameController.Instance, pawns found by
 * object name and the DB.Instance counters. Whole-game tests let PlayToEnd answer every turn until
 * the game-over panel shows. Rule tests build a position with Put and Finish, force counts with
 * Roll and walk pawns with Move, each running a fixed span of frames. These statics are shared
 * between tests, which run one at a time as tests/Game.cs sets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using GC = GameController;
using Random = UnityEngine.Random;
using State = GameController.PointerState;

// Games against the computer and on one device, opened through the menu's panels and played on the host's GamePlay
// scene to the game-over panel; then the rules the games rest on.
public class GameTests
{
    static GC Gc => GC.Instance;
    static bool Over => Gc.gameOverPanel.activeSelf;
    /// <summary>
    /// GameObject.Find gives null for a name not in the scene, so a wrong pawn or tile name fails
    /// here with a NullReferenceException.
    /// </summary>
    static Pointer Pawn(string name) => GameObject.Find(name).GetComponent<Pointer>();
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static string Scene => SceneManager.GetActiveScene().name;

    // Starts on the menu and opens a game through its panel: taps, and "Field=text" typed
    static Game Open(params string[] steps)
    {
        var game = Game.Start(scene: "Menu");
        game.Wait(0.1f);
        // An empty step is skipped, so callers pass "" for an optional tap; "LocalName1=Ann" types
        // Ann into LocalName1, and "LocalName1=" types an empty name.
        foreach (string step in steps)
            if (step.Contains('=')) game.Type(step.Split('=')[0], step.Split('=')[1]);
            else if (step != "") game.Tap(step);
        game.Wait(0.1f);
        Assert.Equal("GamePlay", Scene);
        return game;
    }

    // The dice in front of the player whose turn it is
    static string Dice => "Dice" + ((int)Gc.playerTurn - 1) * (Gc.playerCount == GC.PlayerCount.TWOPLAYERS ? 2 : 1);

    // Plays as the people at the device: taps the dice when it is up, then the first pawn that may move; the computer plays itself
    static void PlayToEnd(Game game, bool computer)
    {
        // The check runs between frames for at most 1000 seconds of game time; the assert fails if
        // the game-over panel has not come up by then.
        Assert.True(game.Until(() =>
        {
            if (Over) return true;
            // Against the computer, the test plays only the first seat; on other turns the loop
            // just lets frames run.
            if (computer && Gc.playerTurn != GC.Turn.PLAYER1) return false;
            // Turn values start at 1, so PLAYER1 indexes allPlayers[0]; the first pawn with isRun
            // set is the one tapped.
            var pawn = System.Array.Find(Gc.allPlayers[(int)Gc.playerTurn - 1].pointers, p => p.isRun);
            if (Gc.gameState == GC.GameState.POINTERMOVE && pawn != null) game.Tap(pawn.name);
            else if (Gc.gameState == GC.GameState.DICEROLL && game.Find(Dice)?.GetComponent<Button>().interactable == true) game.Tap(Dice);
            return false;
        }, 1000));
        // Any exception that Engine recorded during the frames fails the test, even when the game
        // reached its end.
        Assert.Empty(Engine.exceptions);
    }

    // Taps the dice of the player whose turn it is; the roll is set to the given count before the game reads it
    internal static void Roll(Game game, int count)
    {
        // Dice names the button of the player to move: with two players the seats are 0 and 2, so
        // PLAYER2 taps Dice2; with four, PLAYER3 taps Dice2 too.
        game.Tap(Dice);
        // No frame runs between the tap and this assignment; the second of frames then lets the
        // roll finish before the test checks turn or pawns.
        Gc.currentDiceCount = count;
        game.Wait(1);
    }

    internal static void Move(Game game, string pawn)
    {
        game.Tap(pawn);
        game.Wait(3);
    }

    // Puts a pawn on a tile as if it had walked there
    internal static void Put(string pawn, string tile, int travelled)
    {
        var p = Pawn(pawn);
        var t = GameObject.Find(tile);
        // With worldPositionStays false, the pawn keeps its local offset and so sits on the new
        // tile rather than at its old world position.
        p.transform.SetParent(t.transform, false);
        p.initialTile = t;
        p.travelledPoints = travelled;
        // Only a pawn coming from the yard adds to its player's inside count, so putting a pawn
        // that is already out again leaves the count unchanged.
        if (p.pointerState == State.OUTSIDE) p.parent.insidePointersCount++;
        p.pointerState = State.INSIDE;
    }

    internal static void Finish(params string[] pawns)
    {
        foreach (string pawn in pawns)
        {
            var p = Pawn(pawn);
            // The home tile is the player object's name with Player replaced by Destination, so
            // RedPlayer gives RedDestination; 57 is the count on arriving home, as 55 plus 2 shows
            // in the exact-count test.
            Put(pawn, p.parent.name.Replace("Player", "Destination"), 57);
            p.pointerState = State.ONHOME;
            // Put has left the pawn counted as inside, whether it came from the yard or the track,
            // so this moves it to the home count and keeps both counts matching the states.
            p.parent.insidePointersCount--;
            p.parent.homePointerCount++;
        }
    }

    static void AssertRanking(params string[] names)
    {
        for (int i = 0; i < names.Length; i++) Assert.Equal(names[i], Text("RankName" + (i + 1)));
    }

    [Theory]
    [InlineData(2, 0, 0, 11)]
    [InlineData(2, 1, 1, 4)]
    [InlineData(2, 2, 1, 11)]
    [InlineData(2, 3, 1, 11)]
    [InlineData(4, 1, 1, 10)]
    [InlineData(4, 3, 1, 10)]
    public void AgainstTheComputerTheGameIsPlayedToTheEnd(int players, int colour, int mode, int seed)
    {
        using var game = Open("ComputerButton", players == 4 ? "Computer4P" : "", colour > 0 ? "ComputerColor" + (colour + 1) : "",
            mode == 1 ? "ComputerQuick" : "", "ComputerPlay");
        // Seeding once the game is open makes each case's rolls repeat from run to run.
        Random.InitState(seed);
        Assert.Equal((GC.PlayerPosition)colour, Gc.allPlayers[0].playerPos);                     // the player's colour sits bottom-left
        // The board turns 90 degrees per colour index, so colour 2 shows it at 180.
        Assert.Equal(90 * colour, Mathf.RoundToInt(Gc.gameBoard.transform.eulerAngles.z));
        Assert.Equal(players, Gc.allPlayers.Count);
        Assert.Equal("You", Text("Name0"));
        Assert.Equal("Computer 1", Text(players == 2 ? "Name2" : "Name1"));

        PlayToEnd(game, true);
        int winner = Gc.playerWin[0];
        if (mode == 1) Assert.Contains(Gc.allPlayers[winner].pointers, p => p.pointerState == State.ONHOME);
        else Assert.All(Gc.allPlayers[winner].pointers, p => Assert.Equal(State.ONHOME, p.pointerState));
        Assert.Equal(players, Gc.playerWin.Count);
        Assert.Equal(winner == 0 ? "You" : "Computer " + winner, Text("RankName1"));
        // IndexOf counts from 0, so a player in second place reads RankName2.
        int you = Gc.playerWin.IndexOf(0) + 1;
        Assert.Equal("You", Text("RankName" + you));
        Assert.Equal("Avatar0", game.Find("RankAvatar" + you).GetComponent<Image>().sprite.name);
        // A win adds 50 points and a loss 10; only a win counts in computerWinCount.
        Assert.Equal(winner == 0 ? 50 : 10, DB.Instance.playerPoints);
        Assert.Equal(winner == 0 ? 1 : 0, DB.Instance.computerWinCount);

        game.Tap("RestartButton");
        game.Wait(0.1f);
        Assert.NotNull(game.Find("ComputerSelection"));
    }

    [Theory]
    [InlineData(2, 0, 0, 2, "Ann", "Bob")]
    [InlineData(4, 2, 1, 2, "", "")]
    public void OnOneDeviceEachPlayerRollsAndMovesInTurn(int players, int rotations, int mode, int seed, string name1, string name3)
    {
        string[] names = players == 2 ? new[] { name1, name3 } : new[] { "Player1", "Player2", "Player3", "Player4" };
        // Only a two-player case with an empty first name reaches this line: the seats keep their
        // default names, and the second is Player2 even though its field is LocalName3.
        if (names[0] == "") names = new[] { "Player1", "Player2" };
        using var game = Open(new[] { "LocalButton", players == 4 ? "Local4P" : "", "LocalName1=" + name1, "LocalName3=" + name3,
            mode == 1 ? "LocalQuick" : "" }.Concat(Enumerable.Repeat("LocalRotate", rotations)).Append("LocalPlay").ToArray());
        Random.InitState(seed);
        // Each rotation moves the starting colour one position back: no rotation gives 0, one
        // gives 3 and two give 2.
        Assert.Equal((GC.PlayerPosition)((4 - rotations) % 4), Gc.allPlayers[0].playerPos);      // the starting colour sits bottom-left
        // Seats run Name0 to Name3, so two players use Name0 and Name2 (i * 4 / 2), and four
        // players use all of them.
        for (int i = 0; i < players; i++) Assert.Equal(names[i], Text("Name" + i * 4 / players));

        PlayToEnd(game, false);
        int winner = Gc.playerWin[0];
        Assert.Equal(names[winner], Text("RankName1"));
        Assert.Equal(winner == 0 ? 1 : 0, DB.Instance.localWinCount);

        game.Tap("RestartButton");
        game.Wait(0.1f);
        Assert.NotNull(game.Find("LocalSelection"));
    }

    // Back from the panel the colour is the first again, and a rotation starts from it
    [Fact]
    public void AReopenedLocalPanelRotatesFromTheFirstColour()
    {
        // One rotation after reopening gives 3, the same as from the first colour; had the earlier
        // rotation stayed, the two together would give 2.
        using var game = Open("LocalButton", "LocalRotate", "LocalBack", "LocalButton", "LocalRotate", "LocalPlay");
        Assert.Equal((GC.PlayerPosition)3, Gc.allPlayers[0].playerPos);
    }

    [Fact]
    public void GameOverRaisesTheLevelWhenThePointsReachTheThreshold()
    {
        using var game = Open("ComputerButton", "ComputerQuick", "ComputerPlay");
        Random.InitState(11);
        // The points are ten short of the threshold: a loss adds 10 and a win 50, so either result
        // reaches it.
        DB.Instance.playerPoints = DB.Instance.Levelpercentage - 10;
        int threshold = DB.Instance.Levelpercentage;

        PlayToEnd(game, true);
        Assert.Equal(2, DB.Instance.LevelCount);
        Assert.Equal(0, DB.Instance.playerPoints);
        // The threshold grows by a quarter with integer division: 100 becomes 125, and 110 becomes
        // 137.
        Assert.Equal(threshold + threshold / 4, DB.Instance.Levelpercentage);

        game.Tap("HomeButton");
        game.Wait(0.1f);
        Assert.Equal("Menu", Scene);
        Assert.Equal("Lv.2", Text("MenuLevel"));
    }

    [Fact]
    public void SoundButtonSwitchesSoundAndMusic()
    {
        using var game = Open("ComputerButton", "ComputerPlay");
        game.Tap("SoundButton");
        Assert.False(DB.Instance.isSoundOn);
        Assert.False(DB.Instance.isMusicOn);
        Assert.Equal(0, SoundManager.volumeMusic);
        Assert.Equal("SoundOff", Gc.SoundIcon.sprite.name);
        game.Tap("SoundButton");
        Assert.True(DB.Instance.isMusicOn);
        Assert.Equal(1, SoundManager.volumeSFX);
        Assert.Equal("SoundOn", Gc.SoundIcon.sprite.name);
    }

    [Fact]
    public void LeavingTheYardTakesASixAndASixRollsAgain()
    {
        using var game = Open("LocalButton", "LocalPlay");
        // Red, the first seat, needs a six to leave the yard, so a 5 passes the turn to Yellow
        // while Red1 stays outside.
        Roll(game, 5);
        Assert.Equal(GC.Turn.PLAYER2, Gc.playerTurn);
        Assert.Equal(State.OUTSIDE, Pawn("Red1").pointerState);

        // Yellow's six brings Yellow1 onto its entry tile, Tile27, and keeps the turn; the next 3
        // takes it to Tile30 and hands the turn back to Red.
        Roll(game, 6);
        Assert.True(Pawn("Yellow1").isRun);
        Move(game, "Yellow1");
        Assert.Equal("Tile27", Pawn("Yellow1").transform.parent.name);
        Assert.Equal(GC.Turn.PLAYER2, Gc.playerTurn);

        Roll(game, 3);
        Move(game, "Yellow1");
        Assert.Equal("Tile30", Pawn("Yellow1").transform.parent.name);
        Assert.Equal(GC.Turn.PLAYER1, Gc.playerTurn);
    }

    [Fact]
    public void APawnNeedsTheExactCountToReachHome()
    {
        using var game = Open("LocalButton", "LocalPlay");
        // From 55 a 3 would pass 57, so Red cannot move and the turn passes; Yellow, with every
        // pawn in the yard, rolls a 1 and passes it back.
        Put("Red1", "RedLane4", 55);
        Roll(game, 3);
        Assert.Equal(GC.Turn.PLAYER2, Gc.playerTurn);
        Roll(game, 1);

        Roll(game, 2);
        Move(game, "Red1");
        Assert.Equal("RedDestination", Pawn("Red1").transform.parent.name);
        Assert.Equal(State.ONHOME, Pawn("Red1").pointerState);
        Assert.Equal(GC.Turn.PLAYER1, Gc.playerTurn);                  // home gives another roll
        Assert.False(Over);
    }

    [Fact]
    public void LandingOnAnOpponentSendsItBackExceptOnASafeTile()
    {
        using var game = Open("LocalButton", "LocalPlay");
        Put("Red1", "Tile1", 1);
        Put("Yellow1", "Tile5", 31);
        Put("Yellow2", "Tile9", 35);
        // A 4 takes Red1 from Tile1 to Tile5 and onto Yellow1, which goes back to its yard with
        // its count reset.
        Roll(game, 4);
        Move(game, "Red1");
        Assert.Equal(State.OUTSIDE, Pawn("Yellow1").pointerState);
        Assert.Equal("YellowYard1", Pawn("Yellow1").transform.parent.name);
        Assert.Equal(0, Pawn("Yellow1").travelledPoints);
        Assert.Equal(GC.Turn.PLAYER1, Gc.playerTurn);                  // a capture gives another roll

        // The second 4 lands on Tile9, a safe tile, so Yellow2 stays and the turn passes without
        // an extra roll.
        Roll(game, 4);
        Move(game, "Red1");
        Assert.Equal("Tile9", Pawn("Yellow2").transform.parent.name);
        Assert.Equal(GC.Turn.PLAYER2, Gc.playerTurn);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void QuickEndsWithTheFirstPawnHomeClassicWithTheFourth(int mode)
    {
        using var game = Open("LocalButton", mode == 1 ? "LocalQuick" : "", "LocalPlay");
        Put("Red1", "RedLane5", 56);
        Roll(game, 1);
        Move(game, "Red1");
        Assert.Equal(mode == 1, Over);
        if (mode == 0)
        {
            Finish("Red2", "Red3");
            Put("Red4", "RedLane5", 56);
            Roll(game, 1);
            Move(game, "Red4");
            Assert.True(Over);
        }
        AssertRanking("Player1", "Player2");
        Assert.Equal(1, DB.Instance.localWinCount);
    }

    [Fact]
    public void FourPlayerRankingAgainstTheComputerGoesByHowFarEachGot()
    {
        using var game = Open("ComputerButton", "Computer4P", "ComputerPlay");
        Finish("Red2", "Red3", "Red4");
        Put("Red1", "RedLane5", 56);
        Put("Green1", "Tile33", 20);
        // As the turn-skipping test shows, the seats run Red, Green, Yellow, Blue, so Yellow is
        // Computer 2; its two pawns at 15 make 30, ahead of Green's single 20 and Blue's 5.
        Put("Yellow1", "Tile41", 15);
        Put("Yellow2", "Tile41", 15);
        Put("Blue1", "Tile44", 5);
        Roll(game, 1);
        Move(game, "Red1");
        Assert.True(Over);
        AssertRanking("You", "Computer 2", "Computer 1", "Computer 3");
        Assert.Equal("Computer", game.Find("RankAvatar2").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TurnsSkipFinishedPlayersAndTheRankingFollowsTheFinishingOrder()
    {
        using var game = Open("LocalButton", "Local4P", "LocalPlay");
        // Green is the second seat, so once its pawns are all home, Red's 5 passes the turn
        // straight to the third seat.
        Finish("Green1", "Green2", "Green3", "Green4");
        Roll(game, 5);
        Assert.Equal(GC.Turn.PLAYER3, Gc.playerTurn);

        Finish("Blue1", "Blue2", "Blue3", "Blue4");
        Roll(game, 5);
        Assert.Equal(GC.Turn.PLAYER1, Gc.playerTurn);

        Finish("Red2", "Red3", "Red4");
        Put("Red1", "RedLane5", 56);
        Roll(game, 1);
        Move(game, "Red1");
        Assert.True(Over);
        // Green finished first and Blue second; Red ends the game in third place, and Yellow,
        // still on the board, is last.
        AssertRanking("Player2", "Player4", "Player1", "Player3");
    }
}
