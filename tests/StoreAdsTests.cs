/*
 * Xunit tests that drive the menu scene through a Game harness by tapping named objects, then
 * check DB.Instance state, on-screen text and lines written to Engine.log. The Menu helper starts
 * the scene and clears the daily reward popup if it shows, so most tests begin from a plain menu.
 * Purchases fail unless UnityPurchasing.approve is set, and a banner load fails while
 * AdView.loadError is set. Both are static flags, so the tests that change them reset them in
 * finally blocks, even when an assert throws.
 */
using AudienceNetwork;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreAdsTests
{
    /// <summary>
    /// Matches by prefix and skips null entries, so "AudienceNetwork: banner" counts both the shown
    /// and the removed lines.
    /// </summary>
    static int Count(string line) => Engine.log.Count(l => l != null && l.StartsWith(line));

    // The menu with the daily reward collected and out of the way.
    static Game Menu(string data = null)
    {
        // Passing saved data lets a second start reuse the state of an earlier game.
        var game = Game.Start(scene: "Menu", data: data);
        game.Wait(0.5f);
        // The reward popup does not show on every start, so a missing popup is not an error; the
        // three-second wait comes before the caller taps anything else.
        if (game.Find("RewardOk") != null) { game.Tap("RewardOk"); game.Tap("RewardCollect"); game.Wait(3); }
        return game;
    }

    [Fact]
    public void StoreShowsCoinsDeclinesEachPurchaseAndAnswersRestore()
    {
        using var game = Menu();
        game.Tap("StoreButton");
        // Read after the store opens, as the baseline that the declined purchases must leave
        // unchanged.
        int coins = DB.Instance.coins;
        Assert.Equal(coins.ToString(), game.Find("StoreCoins").GetComponent<Text>().text);
        Assert.NotNull(game.Find("NoAds"));
        // Approve is off here, so each of these five taps should log one failure line, which gives
        // the count of 5 below.
        foreach (string pack in new[] { "StorePack1", "StorePack2", "StorePack3", "StorePack4", "NoAds" }) game.Tap(pack);
        Assert.Equal(5, Count("OnPurchaseFailed: FAIL."));
        Assert.Equal(coins, DB.Instance.coins);
        Assert.True(DB.Instance.canShowAds);
        Assert.Null(game.Find("Alert"));
        game.Tap("StoreRestore");
        Assert.Equal(1, Count("RestorePurchases FAIL. Not supported on this platform."));
        game.Tap("StoreClose");
        Assert.Null(game.Find("Store"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ApprovedPacksAddTheirCoinsAndNoAdsTurnsAdsOffForGood()
    {
        string data;
        // Reset in the finally block, so a failed assert cannot leave purchases approved for later
        // tests.
        UnityPurchasing.approve = true;
        try
        {
            using (var game = Menu())
            {
                // Kept so the second start below reuses this game's data.
                data = game.Data;
                game.Tap("StoreButton");
                int coins = DB.Instance.coins;
                // Running total: from a start of c coins, the checks expect c+7500, c+32500,
                // c+107500 and then c+197500.
                foreach (var (pack, added) in new[] { ("StorePack1", 7500), ("StorePack2", 25000), ("StorePack3", 75000), ("StorePack4", 90000) })
                {
                    game.Tap(pack);
                    coins += added;
                    Assert.Equal(coins, DB.Instance.coins);
                    Assert.Equal(coins.ToString(), game.Find("StoreCoins").GetComponent<Text>().text);
                    Assert.Equal("Congratulations", game.Find("AlertMessage").GetComponent<Text>().text);
                    // A successful purchase alert offers only OK, with no Cancel button.
                    Assert.Null(game.Find("AlertCancel"));
                    game.Tap("AlertOk");
                    Assert.Null(game.Find("Alert"));
                }
                game.Tap("NoAds");
                Assert.False(DB.Instance.canShowAds);
                Assert.Null(game.Find("NoAds"));
                game.Tap("AlertOk");
            }
        }
        finally { UnityPurchasing.approve = false; }

        // A new start keeps ads off: no banner on a panel, no No Ads offer in the store.
        using var again = Menu(data);
        Assert.False(DB.Instance.canShowAds);
        again.Tap("ComputerButton");
        again.Tap("ComputerBack");
        again.Tap("StoreButton");
        Assert.Null(again.Find("NoAds"));
        // Panels were opened above, yet neither ad network may have logged a banner line after
        // this restart.
        Assert.Equal(0, Count("AudienceNetwork: banner") + Count("AppLovin: banner"));
    }

    [Fact]
    public void OpeningAPanelShowsTheBannerAndClosingRemovesIt()
    {
        using var game = Menu();
        foreach (var (open, close) in new[] { ("ComputerButton", "ComputerBack"), ("LocalButton", "LocalBack"), ("ProfileButton", "ProfileBack"), ("HelpButton", "HelpClose") })
        {
            game.Tap(open);
            // The button name is the assert message, so a failure shows which panel broke.
            Assert.True(FBAds.Instance.fbBanner, open);
            game.Tap(close);
            Assert.False(FBAds.Instance.fbBanner, close);
        }
        // One shown line and one removed line for each of the four open/close pairs.
        Assert.Equal(4, Count("AudienceNetwork: banner YOUR_BANNER_PLACEMENT_ID shown at TOP"));
        Assert.Equal(4, Count("AudienceNetwork: banner YOUR_BANNER_PLACEMENT_ID removed"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AFailedBannerLoadShowsAppLovinsBannerInstead()
    {
        using var game = Menu();
        // Reset in the finally block, so later tests load banners normally.
        AdView.loadError = "No fill";
        try
        {
            game.Tap("ComputerButton");
            Assert.Equal(1, Count("AppLovin: banner shown"));
            Assert.Equal(0, Count("AudienceNetwork: banner"));
            game.Tap("ComputerBack");
            Assert.Equal(1, Count("AppLovin: banner hidden"));
        }
        finally { AdView.loadError = null; }
    }

    [Fact]
    public void LeavingAGameForTheMenuAsksThenShowsAnInterstitial()
    {
        using var game = Menu();
        game.Tap("ComputerButton");
        game.Tap("ComputerPlay");
        // Polls for up to 5 for the game screen's back button, and fails if it never shows.
        Assert.True(game.Until(() => game.Find("BackButton") != null, 5));
        game.Tap("BackButton");
        Assert.Equal("Are you sure want to end the game", game.Find("AlertMessage").GetComponent<Text>().text);
        // Cancel must keep the game running; the second back tap then confirms with OK.
        game.Tap("AlertCancel");
        Assert.Null(game.Find("Alert"));
        game.Tap("BackButton");
        game.Tap("AlertOk");
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // A short wait before the interstitial line is counted.
        game.Wait(0.1f);
        Assert.Equal(1, Count("AudienceNetwork: interstitial YOUR_INTERSTITIAL_PLACEMENT_ID shown"));
        Assert.False(DB.Instance.ExitInterAd);
    }

    [Fact]
    public void DailyRewardsDoublePlaysAVideoThenGivesTheDaysCoinsAgain()
    {
        // Started directly rather than through Menu, because this test needs the reward popup.
        using var game = Game.Start(scene: "Menu");
        Assert.True(game.Until(() => game.Find("RewardOk") != null, 2));
        game.Wait(0.1f);
        // The day's 250 coins are already added before any tap; doubling adds the same 250 again,
        // which gives 500.
        Assert.Equal(250, DB.Instance.coins);
        game.Tap("RewardOk");
        game.Tap("RewardDouble");
        Assert.Equal(1, Count("UnityAds: rewardedVideo shown"));
        Assert.Equal(500, DB.Instance.coins);
        game.Wait(3);
        Assert.Null(game.Find("DailyRewardTitle"));
        Assert.Equal("500", game.Find("MenuCoins").GetComponent<Text>().text);
    }
}
