using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Menu scene's jobs: the menu and its panels, the daily reward, settings, profile and help; then their rules.
public class MenuTests
{
    static readonly DateTime today = DateTime.Today;

    // A start on the Menu scene with the player's data set as an earlier run left it.
    static Game Menu(Action<DB> before = null, string data = null)
    {
        if (data == null)
            using (var first = Game.Start(server: false))
            {
                before?.Invoke(DB.Instance);
                // Saved explicitly so the values set by before are in first.Data.
                DB.Instance.SaveData();
                data = first.Data;
            }
        // The server is off here too, so everything comes from the saved data.
        var game = Game.Start(server: false, scene: "Menu", data: data);
        game.Wait(0.1f);
        return game;
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so these helpers throw for hidden ones.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static string Tmp(string name) => GameObject.Find(name).GetComponent<TMPro.TextMeshProUGUI>().text;
    static string Sprite(string name) => GameObject.Find(name).GetComponent<Image>().sprite.name;

    [Fact]
    public void MenuShowsThePlayerAndOpensEveryPanel()
    {
        using var game = Game.Start(device: "menu-device");
        game.Tap("GuestButton");
        Assert.True(game.Until(() => game.Find("MenuCoins") != null));
        game.Wait(0.1f);
        Assert.Equal("2500", Text("MenuCoins"));
        // "Guest" plus "menu-device", cut to eight letters.
        Assert.Equal("Guestmen", Text("MenuName"));
        Assert.Equal("Lv.1", Text("MenuLevel"));
        Assert.Equal(0f, game.Find("MenuProgress").GetComponent<Image>().fillAmount);
        // Each button must open its panel and its back or close button must hide it again.
        foreach (var (button, panel, back) in new[] { ("ComputerButton", "ComputerSelection", "ComputerBack"),
            ("LocalButton", "LocalSelection", "LocalBack"), ("OnlineButton", "PlayerSelection", "OnlineBack"),
            ("FriendsButton", "PlayWithFriendsPanel", "FriendsBack"), ("ProfileButton", "Profile", "ProfileBack"),
            ("SettingsButton", "Settings", "SettingsBack"), ("StoreButton", "Store", "StoreClose"), ("HelpButton", "HelpTutorial", "HelpClose") })
        {
            game.Tap(button);
            Assert.NotNull(game.Find(panel));
            game.Tap(back);
            Assert.Null(game.Find(panel));
        }
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void RestartFlagOfAFinishedGameReopensItsPanel()
    {
        using var game = Menu();
        foreach (var (flag, panel) in new (Action, string)[] { (() => DB.Instance.computerGO = true, "ComputerSelection"),
            (() => DB.Instance.localGO = true, "LocalSelection"), (() => DB.Instance.onlineGO = true, "PlayerSelection"),
            (() => DB.Instance.friendsGO = true, "PlayWithFriendsPanel") })
        {
            flag();
            // Reloads Menu on the same DB, so the flag set just before decides which panel opens.
            Engine.Start("Menu");
            game.Wait(0.1f);
            Assert.NotNull(game.Find(panel));
        }
    }

    [Fact]
    public void DailyRewardIsAddedCollectedAndShownOnceADay()
    {
        // Starts with 100 coins; the day one reward of 250 makes DB hold 350 at once, while the
        // label keeps 100 until the reward is collected.
        var game = Menu(db => db.coins = 100);
        Assert.NotNull(game.Find("Day1Collected"));
        Assert.Null(game.Find("Day2Collected"));
        Assert.Equal(350, DB.Instance.coins);
        Assert.Equal("100", Text("MenuCoins"));
        game.Tap("RewardOk");
        game.Tap("RewardCollect");
        Assert.NotNull(game.Find("RewardCoinAnim"));
        Assert.Equal("350", Text("MenuCoins"));
        Assert.True(game.Until(() => game.Find("RewardStar") != null, 2));
        Assert.Null(game.Find("FlyingCoin1"));
        Assert.True(game.Until(() => game.Find("DailyRewardTitle") == null, 2));
        // Disposed by hand, not by using, so its Data can still be passed to the second run.
        game.Dispose();

        using var again = Menu(data: game.Data);
        again.Wait(1);
        // The same day again: no reward panel and no coins added.
        Assert.Null(again.Find("DailyRewardTitle"));
        Assert.Equal(350, DB.Instance.coins);
    }

    [Theory]
    [InlineData(3, 3, 1000, 4)]     // the fourth day in a row
    [InlineData(3, 4, 250, 1)]      // a day missed: day one again
    [InlineData(6, 6, 2500, 0)]     // the seventh day, then the streak starts over
    public void StreakDayFollowsTheDaysInARow(int count, int startedDaysAgo, int reward, int countAfter)
    {
        // Coins start at zero on this path, so the coins afterwards equal the reward. With oldDate
        // yesterday, a streak of 3 days begun 3 days ago goes on to day 4; begun 4 days ago it has
        // a gap and goes back to day 1.
        using var game = Menu(db => { db.calenderCount = count; db.startDay = today.AddDays(-startedDaysAgo); db.oldDate = today.AddDays(-1); });
        Assert.Equal(reward, DB.Instance.coins);
        Assert.Equal(countAfter, DB.Instance.calenderCount);
        // The marked day is count + 1, or day 1 after a gap.
        Assert.NotNull(game.Find("Day" + (reward == 250 ? 1 : count + 1) + "Collected"));
    }

    [Fact]
    public void SettingsSwitchSoundAndMusicKeepThemAndOpenTheLinks()
    {
        var game = Menu();
        game.Tap("SettingsButton");
        Assert.Equal("SoundOn", Sprite("SoundIcon"));
        game.Tap("SoundButton");
        game.Tap("MusicButton");
        Assert.Equal("SoundOff", Sprite("SoundIcon"));
        Assert.Equal("MusicOff", Sprite("MusicIcon"));
        Assert.Equal(0f, SoundManager.volumeSFX);
        Assert.Equal(0f, SoundManager.volumeMusic);
        foreach (var link in new[] { "AboutButton", "RateUsButton", "HelpSupportButton", "FeedbackButton" }) game.Tap(link);
        Assert.Equal(new[] { "OpenURL http://games-studio.example/games/", "OpenURL https://rate-link.example/app/",
            "OpenURL http://support@games-studio.example/", "OpenURL mailto:info@games-studio.example?subject=My%20Subject&body=" },
            Engine.log.Where(l => l.StartsWith("OpenURL")));
        game.Dispose();

        using var again = Menu(data: game.Data);
        // The volume is restored from the data before Settings is ever opened.
        Assert.Equal(0f, SoundManager.volumeSFX);
        again.Tap("SettingsButton");
        Assert.Equal("SoundOff", Sprite("SoundIcon"));
        again.Tap("SoundButton");
        Assert.Equal("SoundOn", Sprite("SoundIcon"));
        Assert.Equal(1f, SoundManager.volumeSFX);
    }

    [Fact]
    public void ProfileShowsTheGamesAndSavesAvatarAndName()
    {
        var game = Menu(db => { db.computerGameCount = 4; db.computerWinCount = 2; db.localGameCount = 3; db.localWinCount = 1;
            db.onlineGameCount = 2; db.friendsGameCount = 1; db.friendsWinCount = 1; db.LevelCount = 3; db.playerPoints = 30; });
        game.Tap("ProfileButton");
        // Games 4+3+2+1 = 10, wins 2+1+0+1 = 4, rate 4 of 10 = 40.
        Assert.Equal(new[] { "2 / 4", "1 / 3", "0 / 2", "1 / 1", "10", "4", "40" },
            new[] { "ProfileComputer", "ProfileLocal", "ProfileOnline", "ProfileFriends", "ProfileGames", "ProfileWins", "ProfileWinRate" }.Select(Tmp));
        Assert.Equal("Lv  3", Text("ProfileLevel"));
        // 30 points give a fill of 0.3.
        Assert.Equal(0.3f, game.Find("ProfileProgress").GetComponent<Image>().fillAmount, 3);
        game.Tap("ModifyButton");
        game.Tap("Avatar5");
        game.Type("ModifyName", "Alice");
        game.Tap("ModifySave");
        Assert.Null(game.Find("Modify"));
        Assert.Equal("Avatar5", Sprite("MenuAvatar"));
        Assert.Equal("Alice", Text("MenuName"));
        game.Dispose();

        using var again = Menu(data: game.Data);
        Assert.Equal("Avatar5", Sprite("MenuAvatar"));
        Assert.Equal("Alice", Text("MenuName"));
    }

    [Fact]
    public void HelpTabsSwitch()
    {
        using var game = Menu();
        game.Tap("HelpButton");
        Assert.NotNull(game.Find("ClassicHelp"));
        game.Tap("QuickHelpTab");
        Assert.Null(game.Find("ClassicHelp"));
        Assert.NotNull(game.Find("QuickHelp"));
        game.Tap("ClassicHelpTab");
        Assert.NotNull(game.Find("ClassicHelp"));
        Assert.Null(game.Find("QuickHelp"));
    }

    [Theory]
    [InlineData(75, 0.75f)]
    [InlineData(100, 0f)]      // the threshold reached: the bar empties for the next level
    public void LevelBarFillsUpToTheThreshold(int points, float fill)
    {
        using var game = Menu(db => { db.playerPoints = points; db.Levelpercentage = 100; });
        // The same fill shows on the menu and on the profile.
        Assert.Equal(fill, game.Find("MenuProgress").GetComponent<Image>().fillAmount, 3);
        game.Tap("ProfileButton");
        Assert.Equal(fill, game.Find("ProfileProgress").GetComponent<Image>().fillAmount, 3);
    }

    [Theory]
    [InlineData(0, 0, "")]       // no game yet: no rate
    [InlineData(3, 2, "66")]     // whole percent, rounded down
    public void WinRateIsTheWholePercentOfGamesWon(int games, int wins, string rate)
    {
        // The local counts alone make up all games and wins.
        using var game = Menu(db => { db.localGameCount = games; db.localWinCount = wins; });
        game.Tap("ProfileButton");
        Assert.Equal(rate, Tmp("ProfileWinRate"));
    }
}
