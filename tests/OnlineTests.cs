/*
 * Runs the test's game in this process and a second game, the Host program, in a child process,
 * and keeps both clocks at Speed game seconds per wall second. Until drives this game's frames and
 * sleeps so game time never runs ahead of the peer. Peer writes commands to the host's standard
 * input and collects its output lines, from which Show cuts one screen dump. A background thread
 * keeps feeding the peer half-second waits so it keeps running between commands. Login and
 * FriendsGame bring the games to a common start, and extra LoadBalancingClient instances, pumped
 * in each Until frame, fill, close or leave rooms.
 */
using System.Diagnostics;
using System.Globalization;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Online play: the test's game plays against a second game, the host program in its own process with its own device
// and data, fed commands on standard input; both run at Speed game seconds per wall second on the test's server.
public class OnlineTests : IDisposable
{
    /// <summary>
    /// The peer gets this value through STANDIN_SPEED, and Until uses it to turn game time into
    /// wall time; for example, 30 game seconds take about 10 wall seconds.
    /// </summary>
    const float Speed = 3;

    /// <summary>
    /// Login sets the shared Engine.speed, so each test puts it back to 0 here.
    /// </summary>
    public void Dispose() { Engine.speed = 0; }

    // The second player: the host program, kept running by a wait at a time, with its own device and data.
    sealed class Peer : IDisposable
    {
        readonly Process process;
        readonly List<string> output = new List<string>();
        /// <summary>
        /// Each peer has its own fresh temporary data directory, which Dispose deletes with all its
        /// contents.
        /// </summary>
        readonly string data = Directory.CreateTempSubdirectory("ludo-peer").FullName;
        /// <summary>
        /// Counts output lines that start with "commands:". It is read and written only under the
        /// output lock, and the keep-alive thread compares it before and after each wait it sends.
        /// </summary>
        int waits;

        public Peer(Game game, string device)
        {
            // Host is looked up next to the test assembly. Both streams are redirected so Do can
            // write commands and the handler can collect lines.
            var start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "Host")) { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.Environment["STANDIN_SERVER"] = "127.0.0.1:" + game.Server.Port;
            start.Environment["STANDIN_DEVICE"] = device;
            start.Environment["STANDIN_DATA"] = data;
            start.Environment["STANDIN_SPEED"] = Speed.ToString(CultureInfo.InvariantCulture);
            process = Process.Start(start);
            // The handler runs off the test thread. A null line, sent at end of stream, is stored
            // as an empty string, and PulseAll wakes the keep-alive thread parked in Monitor.Wait.
            process.OutputDataReceived += (_, e) =>
            {
                lock (output) { output.Add(e.Data ?? ""); if (e.Data != null && e.Data.StartsWith("commands:")) waits++; Monitor.PulseAll(output); }
            };
            process.BeginOutputReadLine();
            // While the peer runs, this thread sends "wait 0.5" and "?" and then blocks until
            // waits moves, checking for exit every 100 ms. Monitor.Wait releases the lock, so Do
            // and Show can write in the meantime. Do takes the same lock again here, which Monitor
            // allows on the owning thread.
            new Thread(() =>
            {
                try
                {
                    while (!process.HasExited)
                        lock (output)
                        {
                            int before = waits;
                            Do("wait 0.5", "?");
                            while (waits == before && !process.HasExited) Monitor.Wait(output, 100);
                        }
                }
                catch (IOException) { }                                     // the peer was stopped while it was told to wait
            }) { IsBackground = true }.Start();
            // The constructor returns only once the peer shows its menu, so every caller gets a
            // peer that is logged in as a guest.
            Do("tap GuestButton");
            Assert.True(Until(() => Show().StartsWith("scene Menu")));
        }

        public void Do(params string[] commands)
        {
            // Writing all of one call's commands under the lock keeps them together, so no
            // keep-alive wait lands between them.
            lock (output) foreach (string command in commands) process.StandardInput.WriteLine(command);
        }

        // What its screen shows once the commands given so far are done; the test's game runs meanwhile.
        public string Show()
        {
            // Only output after this point counts, so a screen dumped by an earlier Show is never
            // taken again.
            int from;
            lock (output) from = output.Count;
            Do("show");
            string seen = null;
            // Waits up to 60 game seconds, running this game's frames the whole time, because the
            // peer answers only after its queued commands.
            Assert.True(Until(() =>
            {
                lock (output)
                {
                    // The block starts at the first "scene " line. It ends at the first later line
                    // not indented by two spaces, so a dump still arriving is not taken. For
                    // example, "scene Menu", "  MenuName: Guestd2", "commands:" yields the first
                    // two lines.
                    int scene = output.FindIndex(from, line => line.StartsWith("scene "));
                    int end = scene < 0 ? -1 : output.FindIndex(scene + 1, line => !line.StartsWith("  "));
                    if (end > 0) seen = string.Join("\n", output.GetRange(scene, end - scene));
                    return end > 0;
                }
            }, 60));
            return seen;
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            // Waiting for the exit first lets the data directory be deleted after the process is
            // gone.
            process.WaitForExit();
            Directory.Delete(data, true);
        }
    }

    // Frames of the test's game, paced as the peer's, until done (false after maxSeconds of game time).
    static bool Until(Func<bool> done, float maxSeconds = 30)
    {
        float start = Time.time;
        var wall = Stopwatch.StartNew();
        while (!done())
        {
            // The limit is measured on the game clock, not the stopwatch. The check comes before
            // the frame, so a condition that is already true returns at once.
            if (Time.time >= start + maxSeconds) return false;
            Engine.Frame();
            // This is game milliseconds divided by Speed, minus wall milliseconds. For example, 3
            // game seconds at Speed 3 call for 1000 ms; if only 400 have passed, it sleeps 600.
            // When behind, frames run back to back.
            int ahead = (int)((Time.time - start) / Speed * 1000 - wall.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
        return true;
    }

    static Game Login(string device)
    {
        var game = Game.Start(device: device);
        // Pacing starts only after Game.Start, so the start itself is not slowed.
        Engine.speed = Speed;
        game.Tap("GuestButton");
        Assert.True(Until(() => Scene == "Menu"));
        Assert.True(Until(() => game.Find("RewardOk") != null));        // the daily reward of a new player
        game.Tap("RewardOk");
        return game;
    }

    static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    static LudoClient Client => Lobby.Instance.myGameClient;
    /// <summary>
    /// Yields null instead of throwing when the object or its Text is missing, so Until conditions
    /// can poll for it.
    /// </summary>
    static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>()?.text;

    // The test's game makes a private room, the peer joins it with the code on its keypad, the test's game starts it
    // and each shows the other's name.
    static (Game, Peer) FriendsGame()
    {
        Game game = Login("d1");
        // The names checked below are "Guest" followed by the device, such as Guestd1 and Guestd2.
        var peer = new Peer(game, "d2");
        game.Tap("FriendsButton");
        Assert.True(Until(() => Client.IsConnectedAndReady));
        game.Tap("FriendsCreate");
        string code = Text("MatchCodeLabel");
        Assert.Equal(DB.Instance.RoomId.ToString(), code);
        Assert.Matches("^[0-9]{6}$", code);
        game.Tap("MatchCode");
        Assert.Contains(Engine.log, line => line.Contains("Enter room name : " + code));
        Assert.False(game.Find("MatchStart").GetComponent<Button>().interactable);

        // The peer first dismisses its own daily reward. The Num9, delete, Num8 and clear taps
        // test the keypad edits: the join below only succeeds if clear left the field empty.
        peer.Do("wait 0.5", "tap RewardOk", "tap FriendsButton", "wait 1", "tap FriendsJoinTab", "tap Num9", "tap FriendsDelete", "tap Num8", "tap FriendsClear");
        // Each digit of the code becomes one "tap NumX" command.
        peer.Do(code.Select(digit => "tap Num" + digit).ToArray());
        peer.Do("tap FriendsJoin");
        // On the host's match screen the peer fills the third name slot.
        Assert.True(Until(() => Client.CurrentRoom?.PlayerCount == 2 && Text("MatchName3") == "Guestd2"));
        Assert.True(Until(() => peer.Show().Contains("FriendsWaitingText")));
        Assert.True(game.Find("MatchStart").GetComponent<Button>().interactable);

        game.Tap("MatchStart");
        Assert.True(Until(() => Scene == "GamePlay"));
        Assert.True(Until(() => peer.Show().StartsWith("scene GamePlay")));
        // The room maker is actor 1 and sees its opponent as playerName3.
        Assert.Equal(1, Client.LocalPlayer.ID);
        Assert.Equal("Guestd2", GameController.Instance.playerName3.text);
        Assert.Equal("Guestd1", Line(peer.Show(), "Name2"));
        return (game, peer);
    }

    static string Line(string screen, string name)
    {
        // First throws when no line has that name, which fails the test instead of returning a
        // value.
        return screen.Split('\n').Select(l => l.Trim()).First(l => l.StartsWith(name + ": ")).Substring(name.Length + 2);
    }

    [Fact]
    public void RandomMatchPlaysTwoGamesToTheEndAndPaysTheWinner()
    {
        using Game game = Login("d1");
        using var peer = new Peer(game, "d2");
        // Both games use the same list so they choose the same options; Substring(4) strips "tap "
        // for game.Tap.
        string[] pick = { "tap OnlineQuick", "tap OnlineAdd", "tap OnlineSub", "tap OnlinePlay" };
        peer.Do("wait 0.5", "tap RewardOk", "tap OnlineButton", "wait 1");
        peer.Do(pick);
        string screen = null;
        // The peer is already searching before this game starts to look, so this game should land
        // in the peer's room. Its coins are read from that screen.
        Assert.True(Until(() => (screen = peer.Show()).Contains("MatchTimerText: 00:2")));
        int peerCoins = int.Parse(Line(screen, "OnlineCoins"));
        game.Tap("OnlineButton");
        Assert.True(Until(() => Client.IsConnectedAndReady));
        int coins = DB.Instance.coins;
        foreach (string tap in pick) game.Tap(tap.Substring(4));
        Assert.True(Until(() => Text("MatchName3") == "Guestd2"));
        Assert.True(Until(() => Scene == "GamePlay" && peer.Show().StartsWith("scene GamePlay")));
        Assert.True(Until(() => Line(peer.Show(), "Name2") == "Guestd1"));  // seen on its board: its match screen goes in 0.5 s
        // The bet is taken once the match starts.
        Assert.Equal(coins - 500, DB.Instance.coins);

        // The peer (actor 1, red) rolls first and the roll shows here too
        peer.Do("tap Dice0");
        Assert.True(Until(() => Text("DiceText") != ""));
        Assert.Equal(Line(peer.Show(), "DiceText"), Text("DiceText"));

        // Then this game taps as soon as it may, the peer taps its dice and pawns now and then, till one pawn is home
        float next = 0;
        int myTurns = 0;
        // This game rolls only on its turn in the DICEROLL state and moves any pawn of
        // allPlayers[1] that is isRun. Every 1.5 game seconds the peer gets a dice tap and taps on
        // all four red pawns, so both sides move without knowing whose turn it is.
        Assert.True(Until(() =>
        {
            if (Client.IsMyTurn && GameController.Instance.gameState == GameController.GameState.DICEROLL && Click(game.Find("Dice0")))
                myTurns++;
            foreach (Pointer pawn in GameController.Instance.allPlayers[1].pointers) if (pawn.isRun) Click(pawn.gameObject);
            if (Time.time > next)
            {
                next = Time.time + 1.5f;
                peer.Do("tap Dice0", "wait 0.8", "tap Red1", "tap Red2", "tap Red3", "tap Red4");
            }
            return GameController.Instance.gameOverPanel.activeSelf;
        }, 600));
        Assert.True(myTurns > 0);
        Assert.True(Until(() => (screen = peer.Show()).Contains("GameOverTitle")));
        // Both boards must agree pawn for pawn at the end.
        Assert.Equal(Pawns(Commands.Show()), Pawns(screen));
        bool won = Line(screen, "RankName1") == "Guestd1";
        // The winner gets 950 after the 500 bet; for example, 2500 becomes 2000 and then 2950 on a
        // win.
        Assert.Equal(coins - 500 + (won ? 950 : 0), DB.Instance.coins);
        Assert.Equal(peerCoins - 500 + (won ? 0 : 950), int.Parse(Line(screen, "GameOverCoins")));
        Assert.Equal("Avatar0", game.Find("RankAvatar" + (won ? 1 : 2)).GetComponent<Image>().sprite?.name);   // actor 2: its own row
        Assert.True(Until(() => Client.CurrentRoom == null));                  // the game-over screen left the room
    }

    [Fact]
    public void FourPlayersAnswersThatRoomsAreFull()
    {
        using Game game = Login("d1");
        game.Tap("OnlineButton");
        game.Tap("Online4P");
        game.Tap("OnlinePlay");
        Assert.Equal("Rooms are full please try two player mode", Text("AlertMessage"));
        Assert.Null(game.Find("PlayerMatch"));
    }

    [Fact]
    public void NoOpponentIn30SecondsPlaysTheComputerForTheBet()
    {
        using Game game = Login("d1");
        game.Tap("OnlineButton");
        Assert.True(Until(() => Client.IsConnectedAndReady));
        int coins = DB.Instance.coins;
        game.Tap("OnlineAdd");
        game.Tap("OnlineSub");
        game.Tap("OnlinePlay");
        Assert.True(Until(() => Client.CurrentRoom != null));
        // Together with the next line, this places the switch to the computer between 29 and 32
        // game seconds after entering the room.
        Assert.False(Until(() => Scene == "GamePlay", 29));
        Assert.True(Until(() => Scene == "GamePlay", 3));
        game.Wait(0.1f);
        Assert.Null(Client.CurrentRoom);
        Assert.Equal(GameController.GameType.VSCOMPUTER, GameController.Instance.gameType);
        Assert.True(DB.Instance.isBot);
        Assert.Equal(coins - 500, DB.Instance.coins);

        // A win against the bot pays as an online win, and the bot keeps its name and picture
        GameTests.Finish("Red2", "Red3", "Red4");
        GameTests.Put("Red1", "RedLane5", 56);
        GameTests.Roll(game, 1);
        GameTests.Move(game, "Red1");
        Assert.True(GameController.Instance.gameOverPanel.activeSelf);
        Assert.Equal(coins - 500 + 950, DB.Instance.coins);
        Assert.Equal(1, DB.Instance.onlineWinCount);
        Assert.Equal(GameController.Instance.playerName3.text, Text("RankName2"));
        Assert.Equal("Bot" + GameController.Instance.botCount, game.Find("RankAvatar2").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void ChatMessagesShowOnBothGames()
    {
        var (game, peer) = FriendsGame();
        using (game)
        using (peer)
        {
            game.Tap("ChatButton");
            game.Tap("ChatHi");
            Assert.Equal("hi", Text("ChatMessage0"));
            Assert.True(Until(() => peer.Show().Contains("ChatMessage0: hi")));
            peer.Do("tap ChatButton", "tap ChatHello");
            // The second bubble is taken before the peer's message arrives, so the check reads
            // that same object.
            Text bubble = GameController.Instance.chatMessages[1];                  // the second player's bubble
            Assert.True(Until(() => bubble.text == "hello" && bubble.gameObject.activeSelf));
        }
    }

    [Fact]
    public void LeavingTheGameShowsTheOtherItsDisconnectPanel()
    {
        var (game, peer) = FriendsGame();
        using (game)
        using (peer)
        {
            Assert.DoesNotContain("DisconnectText", peer.Show());
            game.Tap("BackButton");
            game.Tap("AlertOk");
            Assert.True(Until(() => Scene == "Menu" && Client.CurrentRoom == null));
            Assert.True(Until(() => peer.Show().Contains("DisconnectText: Opponent left the game")));
        }
    }

    [Fact]
    public void TurnGoesToTheNextActorInTheRoomAndSkipsOneWhoLeft()
    {
        using Game game = Login("d1");
        game.Tap("FriendsButton");
        Assert.True(Until(() => Client.IsConnectedAndReady));
        game.Tap("Friends4P");
        game.Tap("FriendsCreate");
        var others = new[] { new LoadBalancingClient(), new LoadBalancingClient(), new LoadBalancingClient() };
        // Wraps a condition so that every frame also services the three extra clients, which
        // handle network traffic only inside Service.
        Func<bool> pumped(Func<bool> done) => () => { foreach (var c in others) c.Service(); return done(); };
        foreach (var c in others) c.Connect();
        Assert.True(Until(pumped(() => Client.CurrentRoom != null && others.All(c => c.IsConnectedAndReady))));
        Assert.Equal(1, Client.PlayerIdToMakeThisTurn);
        Assert.True(Client.IsMyTurn);
        foreach (var c in others) c.OpJoinRoom(DB.Instance.RoomId.ToString());
        Assert.True(Until(pumped(() => Client.CurrentRoom.PlayerCount == 4 && others.All(c => c.CurrentRoom != null))));
        // Each handover moves the turn to the next actor, wrapping from 4 back to 1. The other
        // clients must see it as the room property "turn".
        foreach (int next in new[] { 2, 3, 4, 1 })
        {
            Client.HandoverTurnToNextPlayer();
            Assert.Equal(next, Client.PlayerIdToMakeThisTurn);
            Assert.False(next != 1 && Client.IsMyTurn);
            Assert.True(Until(pumped(() => others.All(c => Equals(c.CurrentRoom.CustomProperties.GetValueOrDefault("turn"), next)))));
        }
        // With actor 3 gone, two handovers from actor 1 give 2 and then 4, skipping 3.
        others.First(c => c.LocalPlayer.ID == 3).OpLeaveRoom();
        Assert.True(Until(pumped(() => Client.CurrentRoom.PlayerCount == 3)));
        Client.HandoverTurnToNextPlayer();
        Client.HandoverTurnToNextPlayer();
        Assert.Equal(4, Client.PlayerIdToMakeThisTurn);
        foreach (var c in others) c.Disconnect();
    }

    [Fact]
    public void AWrongCodeAFullRoomAndAClosedRoomAreNotJoined()
    {
        using Game game = Login("d1");
        var others = new[] { new LoadBalancingClient(), new LoadBalancingClient(), new LoadBalancingClient() };
        Func<bool> pumped(Func<bool> done) => () => { foreach (var c in others) c.Service(); return done(); };
        foreach (var c in others) c.Connect();
        Assert.True(Until(pumped(() => others.All(c => c.IsConnectedAndReady))));
        // 111111 is hidden and is filled by the second client; 333333 is visible but closed after
        // creation.
        others[0].OpCreateRoom("111111", new RoomOptions { MaxPlayers = 2, IsVisible = false });
        others[2].OpCreateRoom("333333", new RoomOptions { MaxPlayers = 2 });
        Assert.True(Until(pumped(() => others[0].CurrentRoom != null && others[2].CurrentRoom != null)));
        others[1].OpJoinRoom("111111");
        others[2].CurrentRoom.IsOpen = false;
        Assert.True(Until(pumped(() => others[0].CurrentRoom.PlayerCount == 2)));

        game.Tap("FriendsButton");
        game.Tap("FriendsJoinTab");
        Assert.True(Until(() => Client.IsConnectedAndReady));
        // A five-digit code is not accepted as a room id, so no server answer is awaited; each
        // other code must log its Photon message.
        var answers = new Dictionary<string, string> { ["11111"] = null, ["123456"] = "Game does not exist", ["111111"] = "Game full", ["333333"] = "Game closed" };
        foreach (var code in answers)
        {
            game.Tap("FriendsClear");
            foreach (char digit in code.Key) game.Tap("Num" + digit);
            game.Tap("FriendsJoin");
            Assert.Equal(code.Value == null ? null : code.Key, DB.Instance.roomId);
            Assert.True(Until(() => game.Find("FriendsWaiting") == null && (code.Value == null || Engine.log.Contains("Photon: " + code.Value))));
            Assert.Null(Client.CurrentRoom);
        }
        Assert.Equal("Menu", Scene);

        // A random match neither finds the closed room nor the private one: it makes its own
        game.Tap("FriendsBack");
        game.Tap("OnlineButton");
        game.Tap("OnlinePlay");
        Assert.True(Until(() => Client.CurrentRoom != null));
        // The hidden room and the closed room are both passed over, so the random match makes a
        // fresh room with one player.
        Assert.DoesNotContain(Client.CurrentRoom.Name, new[] { "111111", "333333" });
        Assert.Equal(1, Client.CurrentRoom.PlayerCount);
        foreach (var c in others) c.Disconnect();
    }

    // A tap that leaves the frames to the paced loop, so this game's clock keeps the peer's pace.
    static bool Click(GameObject go)
    {
        // A missing object or a disabled button is not clicked, and the false result keeps myTurns
        // from counting it.
        Button button = go?.GetComponent<Button>();
        if (button == null || !button.interactable) return false;
        button.onClick.Invoke();
        return true;
    }

    // Where each pawn stands and how far it went, as the screen shows it.
    static string Pawns(string screen)
    {
        // Keeps lines containing "pawn " and turns each into its name before ':' plus everything
        // from " on ". Sorting makes the comparison independent of the order the two screens list
        // them.
        return string.Join("\n", screen.Split('\n').Where(l => l.Contains("pawn ")).Select(l => l.Trim().Split(':')[0] + l.Substring(l.IndexOf(" on "))).OrderBy(l => l));
    }
}
