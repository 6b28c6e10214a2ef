using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The first screen: guest and Facebook login through the store API, Facebook logout, share and score post.
public class LoginTests
{
    /// <summary>
    /// Compares by name, so it is true only once the scene switch has happened; the tests poll it
    /// through Until.
    /// </summary>
    static bool In(string scene) => SceneManager.GetActiveScene().name == scene;

    static Dictionary<string, object> Record(string id)
    {
        var www = new WWW("https://api.example/api/store/get/" + id);
        // Any WWW error, including the 404 of a device with no record, gives null, and so does a
        // reply that is not a JSON object.
        return www.error == null ? MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object> : null;
    }

    static string Text(Game game, string name) => game.Find(name).GetComponent<Text>().text;

    // First start: 404, a new guest is saved and loaded, the name cut to eight letters; the next start logs in by
    // itself, and with the store unreachable (another error than 404) it still goes to the menu with the kept data.
    [Fact]
    public void GuestLoginCreatesTheRecordAndTheNextStartLogsInByItself()
    {
        // Declared outside the first game so the second start can be given the first one's coins
        // and saved data.
        string data, coins;
        using (var game = Game.Start(device: "device1"))
        {
            game.Tap("GuestButton");
            Assert.True(game.Until(() => In("Menu"), 5));
            var record = Record("device1");
            Assert.Equal("Guestdevice1", record["guestName"]);
            Assert.Equal("2500", record["guestCoins"]);
            Assert.Equal("1", record["guestLevel"]);
            // Being on Menu does not mean its labels are set yet; every test here waits a little
            // before reading them.
            game.Wait(0.1f);
            // "Guestdevice1" cut to its first eight letters.
            Assert.Equal("Guestdev", Text(game, "MenuName"));
            Assert.Equal("2500", Text(game, "MenuCoins"));
            // Taken from DB rather than the label, since DB can already hold more coins than the
            // label shows (see the daily reward in MenuTests).
            coins = DB.Instance.coins.ToString();
            data = game.Data;
        }
        // With the store off, only the kept data can carry the login, so the guest button must not
        // be needed.
        using (var again = Game.Start(server: false, device: "device1", data: data))
        {
            // Checked right away: the first screen with a kept login never offers the button.
            Assert.Null(again.Find("GuestButton"));
            Assert.True(again.Until(() => In("Menu"), 5));
            again.Wait(0.1f);
            Assert.Equal("Guestdev", Text(again, "MenuName"));
            Assert.Equal(coins, Text(again, "MenuCoins"));
        }
    }

    // The first screen starts with both logins ready; with the terms off, the guest button does nothing.
    [Fact]
    public void FirstScreenStartsWithBothLoginsReadyAndWithTheTermsOffTheGuestButtonDoesNothing()
    {
        using var game = Game.Start(device: "device1");
        game.Wait(0.5f);
        Assert.Empty(Engine.exceptions);
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("Exception"));
        Assert.True(game.Find("GuestButton").GetComponent<Button>().interactable);
        Assert.True(game.Find("FacebookButton").GetComponent<Button>().interactable);
        Assert.Null(game.Find("LoadingBar"));
        // Switches the terms off, so the guest tap below must neither leave the first screen nor
        // create a store record.
        game.Tap("TermsToggle");
        game.Tap("GuestButton");
        game.Wait(1);
        Assert.True(In("DataDownload"));
        Assert.Null(game.Find("LoadingBar"));
        // Relies on Record turning the 404 for an unknown device into null.
        Assert.Null(Record("device1"));
    }

    // From the first screen the Facebook record is created with 2500 coins; logout from Settings goes back to the
    // first screen; the next Facebook login loads the record the server has.
    [Fact]
    public void FacebookLoginCreatesOrLoadsTheRecordAndLogoutGoesBack()
    {
        using var game = Game.Start(device: "device2");
        game.Tap("FacebookButton");
        Assert.True(game.Until(() => In("Menu"), 5));
        // The Facebook record is keyed by the Facebook id, not by the device.
        string id = FacebookManager.Instance.facebookId;
        Assert.Equal("2500", Record(id)["fbCoins"]);
        Assert.Equal("Stand-in Player", Record(id)["fbName"]);
        game.Wait(0.1f);
        Assert.Equal("Stand-in Player", Text(game, "MenuName"));
        Assert.Equal("2500", Text(game, "MenuCoins"));
        // Same object, not an equal one: the menu shows the manager's own sprite.
        Assert.Same(FacebookManager.Instance.ProfilePic, game.Find("MenuAvatar").GetComponent<Image>().sprite);

        game.Tap("SettingsButton");
        game.Tap("FbLogoutButton");
        Assert.True(game.Until(() => In("DataDownload"), 5));
        Assert.False(FB.IsLoggedIn);
        game.Wait(0.1f);
        Assert.True(game.Find("GuestButton").GetComponent<Button>().interactable);

        // Writes 4000 coins into the store for this id, so the next login shows 4000 only if it
        // loads the server record instead of making a new one with 2500.
        var form = new WWWForm();
        form.AddField("deviceId", id);
        form.AddField("fbCoins", 4000);
        new WWW("https://api.example/api/store/save", form);
        game.Tap("FacebookButton");
        Assert.True(game.Until(() => In("Menu"), 5));
        game.Wait(0.1f);
        Assert.Equal("4000", Text(game, "MenuCoins"));
    }

    // From Settings, a guest's menu takes the Facebook name and picture; the guest's device record is marked as
    // linked and the Facebook record made.
    [Fact]
    public void FacebookLoginFromSettingsReplacesTheGuest()
    {
        using var game = Game.Start(device: "device3");
        game.Tap("GuestButton");
        Assert.True(game.Until(() => In("Menu"), 5));
        game.Wait(0.5f);
        // Sets the name the next Facebook login reports; cleared in finally so later tests get the
        // default name even if a tap throws.
        Environment.SetEnvironmentVariable("STANDIN_FB_NAME", "Ann Example");
        try
        {
            game.Tap("SettingsButton");
            game.Tap("FbLoginButton");
            game.Wait(0.5f);
        }
        finally { Environment.SetEnvironmentVariable("STANDIN_FB_NAME", null); }
        Assert.Equal("Ann Example", Text(game, "MenuName"));
        Assert.Same(FacebookManager.Instance.ProfilePic, game.Find("MenuAvatar").GetComponent<Image>().sprite);
        Assert.Null(game.Find("FbWait"));
        Assert.NotNull(game.Find("FbLogoutButton"));
        // "1" in the guest's device record marks it as linked to Facebook.
        Assert.Equal("1", Record("device3")["fbLogin"]);
        Assert.Equal("Ann Example", Record(FacebookManager.Instance.facebookId)["fbName"]);
    }

    /// <summary>
    /// Each case starts a fresh game, because the login failure is armed on FB before the tap and
    /// applies to the next login.
    /// </summary>
    [Fact]
    public void AFailedOrCancelledFacebookLoginShowsItsAlert()
    {
        using (var game = Game.Start(device: "device4"))
        {
            FB.nextLoginError = "Network error";
            game.Tap("FacebookButton");
            Assert.Equal("Login Error !", Text(game, "AlertMessage"));
            Assert.True(In("DataDownload"));
        }
        using (var game = Game.Start(device: "device4"))
        {
            FB.nextLoginCancelled = true;
            game.Tap("FacebookButton");
            Assert.Equal("Login Cancelled", Text(game, "AlertMessage"));
            Assert.False(FB.IsLoggedIn);
        }
        // The store unreachable: the first screen goes on to the menu, Settings hides its wait, each saying so
        using (var game = Game.Start(server: false, device: "device4"))
        {
            game.Tap("FacebookButton");
            Assert.True(game.Until(() => In("Menu"), 5));
            Assert.Equal("Connection Error !", Text(game, "AlertMessage"));
        }
        // Starts straight on Menu, so Settings is reached without any login.
        using (var game = Game.Start(server: false, device: "device4", scene: "Menu"))
        {
            game.Tap("SettingsButton");
            game.Tap("FbLoginButton");
            Assert.Null(game.Find("FbWait"));
            Assert.Equal("Connection Error !", Text(game, "AlertMessage"));
        }
    }

    [Fact]
    public void PostScoreShareAndInviteReachFacebook()
    {
        using var game = Game.Start(device: "device5");
        game.Tap("FacebookButton");
        Assert.True(game.Until(() => In("Menu"), 5));
        Engine.log.Clear();
        game.Tap("SettingsButton");
        game.Tap("PostScoreButton");
        game.Tap("ShareButton");
        game.Tap("InviteButton");
        game.Tap("ChallengeButton");
        // The log was cleared after login, so the first two lines are the score post, then the
        // share, whose id is the Facebook id followed by "_1".
        Assert.Equal(new[] { "Facebook: {\"success\":true}", "Facebook: {\"id\":\"" + FacebookManager.Instance.facebookId + "_1\"}" },
            Engine.log.GetRange(0, 2));
        // Invite and challenge each send one request.
        Assert.Equal(2, Engine.log.FindAll(line => line.StartsWith("Facebook: {\"request\"")).Count);
    }

    [Fact]
    public void ThePrivacyPolicyButtonOpensItsUrl()
    {
        using var game = Game.Start();
        game.Tap("PrivacyButton");
        Assert.Contains("OpenURL http://games.example/privacy", Engine.log);
    }
}
